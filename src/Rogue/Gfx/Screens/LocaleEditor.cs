using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.XML;

namespace Rogue.Gfx.Screens
{
	/// <summary>
	/// The editor build's screen for translating the strings: one string of a category at a time,
	/// its English value shown and its translation typed into the "local" attribute, which
	/// getString reads first. A saved locale is put in use with Localization.setLocale.
	/// </summary>
	public class LocaleEditor : LayerAnim, InputListener
	{
		// The locale being edited, and the string shown.
		private XMLTree strings;
		private XMLNode str;
		private List<string> ids = new List<string>();

		//Widgets
		private DocumentBar documentBar;
		private ButtonAnim useButton;
		private SelectAnim categorySelect;
		private SelectAnim idSelect;
		private InputAnim findInput;
		private TextAnim englishText;
		private InputAnim translationInput;
		private List<AnimObject> focusRing = new List<AnimObject>();

		public LocaleEditor() : base("LocaleEditor", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
			documentBar = new DocumentBar("locales");
			documentBar.addInputListener(this);
			addChild(documentBar);
			useButton = new ButtonAnim("UseButton", null, 20 + 8 * 160, 120, 150, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			useButton.setText(Localization.getString(StrCat.Buttons, "Use"));
			addWidget(useButton, null);
			categorySelect = new SelectAnim("CategorySelect", null, 20, 280, 400, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			addWidget(categorySelect, "Category");
			idSelect = new SelectAnim("IdSelect", null, 440, 280, 1460, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			addWidget(idSelect, "Id");
			// Typing an id, or its start, jumps to it, or to the first id that begins with it.
			findInput = new InputAnim("FindInput", null, 20, 380, 880, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			addWidget(findInput, "Find id");
			englishText = new TextAnim("EnglishText", 20, 500, null, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			addLabel(englishText, "English");
			addChild(englishText);
			translationInput = new InputAnim("TranslationInput", null, 20, 900, 1880, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			addWidget(translationInput, "Translation");
			// Hidden until Main/Rogue.cs shows it; it checks isVisible to route Return.
			setVisible(false);
		}

		private void addWidget(AnimObject anim, string label)
		{
			if (label != null)
				addLabel(anim, label);
			anim.addInputListener(this);
			anim.setEnabled(true);
			addChild(anim);
			focusRing.Add(anim);
		}

		private static void addLabel(AnimObject anim, string label)
		{
			TextAnim text = new TextAnim(anim.getName() + "Label", 0, -32, Localization.getString(StrCat.Labels, label),
					FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			text.setTintColor(ColorDefines.ORANGE);
			anim.addChild(text);
		}

		/// <summary>
		/// Lists the ids of the chosen category and shows the first one.
		/// </summary>
		private void showCategory()
		{
			ids = new List<string>();
			for (XMLNode node = strings.getRoot().getChild(categorySelect.getIndex()).getChild(); node != null; node = node.getNext())
				ids.Add(node.getAttribute("id"));
			idSelect.setData(ids, 0);
			showString();
		}

		/// <summary>
		/// Shows the English value of the chosen id and its translation, ready to be typed.
		/// </summary>
		private void showString()
		{
			// No string takes the input's changes while the input shows the next one.
			str = null;
			translationInput.setText(null);
			XMLNode node = strings.getRoot().getChild(categorySelect.getIndex()).getChild(idSelect.getIndex());
			englishText.setText(node?.getAttribute("value"), 1880);
			translationInput.setText(node?.getAttribute("local"));
			translationInput.setCaretIndex(translationInput.getText()?.Length ?? 0);
			str = node;
		}

		public override void setVisible(bool visible)
		{
			base.setVisible(visible);
			// The constructor hides this screen before the bar is made.
			if (documentBar != null)
				documentBar.setVisible(visible);
		}

		public void handleInputEvent(InputEvent e)
		{
			if (e.getID() == InputEvent.ACTION_EVENT)
			{
				string command = e.getText();
				int index = focusRing.IndexOf(e.getSource());
				if (command == null)
				{
					if (e.getSource() == useButton && documentBar.getName() != null)
						Localization.setLocale(documentBar.getName());
					else if (e.getSource() == categorySelect && strings != null)
						showCategory();
					else if (e.getSource() == idSelect && strings != null)
						showString();
				}
				else if (command.CompareTo(DocumentBar.OPEN) == 0)
				{
					strings = documentBar.getDocument();
					List<string> categories = new List<string>();
					for (XMLNode node = strings.getRoot().getChild(); node != null; node = node.getNext())
						categories.Add(node.getName());
					categorySelect.setData(categories, categorySelect.getIndex());
					showCategory();
					gfx.requestFocus(categorySelect);
				}
				else if (command.CompareTo(DocumentBar.NEW) == 0)
				{
					documentBar.create(Localization.getStrings());
				}
				else if (command.CompareTo(DocumentBar.SAVE) == 0)
				{
					if (strings != null)
						documentBar.save(strings);
				}
				else if (command.CompareTo(FOCUS_TRAVERSE_FORWARD) == 0)
				{
					if (e.getSource() == documentBar)
						gfx.requestFocus(focusRing[0]);
					else if (index < focusRing.Count - 1)
						gfx.requestFocus(focusRing[index + 1]);
					else
						documentBar.focus();
				}
				else if (command.CompareTo(FOCUS_TRAVERSE_BACKWARD) == 0)
				{
					if (e.getSource() == documentBar)
						gfx.requestFocus(focusRing[focusRing.Count - 1]);
					else if (index > 0)
						gfx.requestFocus(focusRing[index - 1]);
					else
						documentBar.focus(true);
				}
				else if (command.CompareTo(FOCUS_TRAVERSE_ESCAPE) == 0)
				{
					Singletons.client.handleGUIEvent(GUIEvent.Return);
				}
			}
			else if (e.getID() == InputEvent.TEXT_CHANGED)
			{
				if (e.getSource() == findInput && findInput.getText() != null)
				{
					int index = ids.IndexOf(findInput.getText());
					if (index < 0)
						index = ids.FindIndex(id => id.StartsWith(findInput.getText()));
					if (index >= 0)
					{
						idSelect.setIndex(index);
						showString();
					}
				}
				else if (e.getSource() == translationInput && str != null)
				{
					// An emptied translation gives the English value back.
					if (translationInput.getText() != null)
						str.setAttribute("local", translationInput.getText());
					else
						str.removeAttribute("local");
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
