using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Jaldalin.XML;
using UnityEngine;

namespace Rogue.Gfx.Screens
{
	/// <summary>
	/// The editors' document bar: the shipped and the mod documents of one mods folder, one name
	/// input, the asset buttons and Return. Copy, rename, delete and verify are done here; open,
	/// new and save reach the editor that listens to this bar as an ACTION_EVENT whose text is
	/// OPEN, NEW or SAVE, and the editor answers with getDocument, create or save.
	/// </summary>
	public class DocumentBar : LayerAnim, InputListener
	{
		public const string OPEN = "OPEN";
		public const string NEW = "NEW";
		public const string SAVE = "SAVE";

		private static readonly string[] BUTTONS = { "Open", "New", "Save", "Copy", "Rename", "Delete", "Verify", "Return" };

		private string path;
		private XMLTree document;
		// The names behind the select's entries; shipped ones that no mod replaces come last.
		private List<string> names = new List<string>();

		//Widgets
		private SelectAnim documentSelect;
		private InputAnim nameInput;
		private ButtonAnim[] buttons = new ButtonAnim[BUTTONS.Length];
		private TextAnim statusText;
		private List<AnimObject> focusRing = new List<AnimObject>();

		public DocumentBar(string path)
				: base("DocumentBar", 0, 0, LayerType.Screen, Align.TopLeft)
		{
			this.path = path;
			//Documents
			documentSelect = new SelectAnim("DocumentSelect", null, 20, 40, 400, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			documentSelect.addInputListener(this);
			addChild(documentSelect);
			TextAnim anim0 = new TextAnim("DocumentLabel", 0, -32, Localization.getString(StrCat.Labels, "Documents"),
					FontDefines.DEFAULT_FONT, 26, Align.Top);
			anim0.setTintColor(ColorDefines.ORANGE);
			documentSelect.addChild(anim0);
			focusRing.Add(documentSelect);
			//Name
			nameInput = new InputAnim("NameInput", null, 440, 40, 480, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			nameInput.addInputListener(this);
			nameInput.setLimited(true);
			addChild(nameInput);
			TextAnim anim1 = new TextAnim("NameLabel", 0, -32, Localization.getString(StrCat.Labels, "Name"),
					FontDefines.DEFAULT_FONT, 26, Align.Top);
			anim1.setTintColor(ColorDefines.ORANGE);
			nameInput.addChild(anim1);
			focusRing.Add(nameInput);
			//Buttons
			for (int i = 0; i < BUTTONS.Length; i++)
			{
				buttons[i] = new ButtonAnim(BUTTONS[i] + "Button", null, 20 + i * 160, 120, 150, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
				buttons[i].addInputListener(this);
				buttons[i].setText(Localization.getString(StrCat.Buttons, BUTTONS[i]));
				addChild(buttons[i]);
				focusRing.Add(buttons[i]);
			}
			//Status
			statusText = new TextAnim("StatusText", 20, 160, null, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			statusText.setTintColor(ColorDefines.ORANGE);
			addChild(statusText);
			setEnabled(true, true);
		}

		/// <summary>
		/// The document that open read, or that create wrote.
		/// </summary>
		public XMLTree getDocument()
		{
			return document;
		}

		public string getName()
		{
			return nameInput.getText();
		}

		/// <summary>
		/// Lists the documents again, with the name input's document selected when it is listed.
		/// </summary>
		public void refresh()
		{
			XMLTree tree = new XMLTree("<documents>" + Singletons.listCustomAssets(path) + Singletons.listStaticAssets(path) + "</documents>");
			List<string> labels = new List<string>();
			names.Clear();
			for (XMLNode node = tree.getRoot().getChild(); node != null; node = node.getNext())
			{
				string name = node.getAttribute("name");
				if (!names.Contains(name))
				{
					names.Add(name);
					// Only listStaticAssets gives an icon.
					labels.Add(node.getAttribute("icon") != null ? Localization.getString(StrCat.Labels, "%s (shipped)", name) : name);
				}
			}
			documentSelect.setData(labels, getName() != null ? names.IndexOf(getName()) : 0);
		}

		/// <summary>
		/// Asks the focus for the first widget, or for the last one.
		/// </summary>
		public void focus(bool last = false)
		{
			gfx.requestFocus(focusRing[last ? focusRing.Count - 1 : 0]);
		}

		/// <summary>
		/// Writes the new document under the name, unless a document of that name exists, and opens it.
		/// </summary>
		public bool create(XMLTree tree)
		{
			return setStatus(BUTTONS[1], Singletons.createCustomAsset(getName(), path, tree) && open());
		}

		/// <summary>
		/// Signs the document and writes it over the one of that name.
		/// </summary>
		public bool save(XMLTree tree)
		{
			bool saved = Singletons.createCustomAsset(getName(), path, tree, true);
			refresh();
			return setStatus(BUTTONS[2], saved);
		}

		/// <summary>
		/// Reads the named document as the game reads it, after a shipped one is exported to the
		/// mods, and hands it to the editor.
		/// </summary>
		private bool open()
		{
			if (!FileManager.fileExists("mods/" + path + "/" + getName() + ".xml"))
				Singletons.exportModableData(getName(), path);
			refresh();
			document = Singletons.readModableData(getName(), path);
			if (document != null)
				processInputEvent(InputEvent.ACTION_EVENT, OPEN);
			return document != null;
		}

		private bool setStatus(string action, bool done)
		{
			statusText.setText(Localization.getString(StrCat.Labels, done ? "%s: done" : "%s: failed",
					Localization.getString(StrCat.Buttons, action) + " " + getName()));
			return done;
		}

		public override void setVisible(bool visible)
		{
			base.setVisible(visible);
			if (visible)
			{
				statusText.setText(null);
				refresh();
				focus();
			}
		}

		public void handleInputEvent(InputEvent e)
		{
			if (e.getID() == InputEvent.ACTION_EVENT)
			{
				string command = e.getText();
				int index = focusRing.IndexOf(e.getSource());
				if (command == null)
				{
					if (e.getSource() == documentSelect)
					{
						string name = names[documentSelect.getIndex()];
						nameInput.setText(name);
						nameInput.setCaretIndex(name.Length);
					}
					else if (getName() == null && index > 1 && index < focusRing.Count - 1)
					{
						setStatus(BUTTONS[index - 2], false);
					}
					else if (e.getSource() == buttons[0])
					{
						setStatus(BUTTONS[0], open());
					}
					else if (e.getSource() == buttons[1])
					{
						processInputEvent(InputEvent.ACTION_EVENT, NEW);
					}
					else if (e.getSource() == buttons[2])
					{
						processInputEvent(InputEvent.ACTION_EVENT, SAVE);
					}
					else if (e.getSource() == buttons[3] || e.getSource() == buttons[4])
					{
						// The selected document is copied or renamed to the name typed.
						string source = names.Count > 0 ? names[documentSelect.getIndex()] : null;
						bool done = e.getSource() == buttons[3] ? Singletons.copyCustomAsset(source, getName(), path)
								: Singletons.renameCustomAsset(source, getName(), path);
						refresh();
						setStatus(BUTTONS[index - 2], done);
					}
					else if (e.getSource() == buttons[5])
					{
						bool done = Singletons.deleteCustomAsset(getName(), path);
						refresh();
						setStatus(BUTTONS[5], done);
					}
					else if (e.getSource() == buttons[6])
					{
						setStatus(BUTTONS[6], Singletons.verifyCustomAsset(getName(), path));
					}
					else if (e.getSource() == buttons[7])
					{
						Singletons.client.handleGUIEvent(GUIEvent.Return);
					}
				}
				else if (command.CompareTo(FOCUS_TRAVERSE_FORWARD) == 0 || command.CompareTo(FOCUS_TRAVERSE_BACKWARD) == 0)
				{
					int next = index + (command.CompareTo(FOCUS_TRAVERSE_FORWARD) == 0 ? 1 : -1);
					// Past either end the editor takes the focus on, if it has widgets of its own.
					if (next >= 0 && next < focusRing.Count)
						gfx.requestFocus(focusRing[next]);
					else
						processInputEvent(InputEvent.ACTION_EVENT, command);
				}
				else if (command.CompareTo(FOCUS_TRAVERSE_ESCAPE) == 0)
				{
					Singletons.client.handleGUIEvent(GUIEvent.Return);
				}
			}
			else if (e.getID() == InputEvent.FOCUS_LOST)
			{
				// Clicking an input that owns the focus asks for nobody; the owner keeps it.
				if (gfx.getFocusRequester() == null)
					gfx.cancelFocusRequest();
			}
		}
	}
}
