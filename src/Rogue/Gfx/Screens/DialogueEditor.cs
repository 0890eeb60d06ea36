using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.XML;
using Rogue.Gfx.Windows;

namespace Rogue.Gfx.Screens
{
	/// <summary>
	/// The editor build's screen for editing dialogues: the chosen node's id and title, and its
	/// replies' texts, next node and result, saved as a mod that the game's Dialogue reads.
	/// </summary>
	public class DialogueEditor : LayerAnim, InputListener
	{
		// The reply rows that fit below the node row; the shipped nodes hold at most four replies.
		private const int REPLIES = 4;
		// A reply's text attributes, their labels and where their inputs lie in a reply row.
		private static readonly string[] TEXTS = { "title", "response", "next", "success", "failure" };
		private static readonly string[] LABELS = { "Title", "Response", "Next", "Success", "Failure" };
		private static readonly int[,] PLACES = { { 20, 0, 600 }, { 640, 0, 600 }, { 1260, 0, 300 }, { 20, 100, 600 }, { 640, 100, 600 } };

		private List<string> results = DialogueWindow.getResultStrings();
		// The opened dialogue: each node's id and title, and each node's replies, in the game's order.
		private List<XMLNode> nodes = new List<XMLNode>();
		private List<List<XMLNode>> replies = new List<List<XMLNode>>();
		private int node;

		//Widgets
		private DocumentBar documentBar;
		private LayerAnim editLayer;
		private SelectAnim nodeSelect;
		private InputAnim idInput;
		private InputAnim titleInput;
		private ButtonAnim addNodeButton;
		private ButtonAnim removeNodeButton;
		private ButtonAnim addReplyButton;
		private LayerAnim[] replyRows = new LayerAnim[REPLIES];
		private InputAnim[,] replyInputs = new InputAnim[REPLIES, TEXTS.Length];
		private SelectAnim[] resultSelects = new SelectAnim[REPLIES];
		private ButtonAnim[] removeReplyButtons = new ButtonAnim[REPLIES];
		private List<AnimObject> focusRing = new List<AnimObject>();

		public DialogueEditor() : base("DialogueEditor", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
			documentBar = new DocumentBar("dialogues");
			documentBar.addInputListener(this);
			addChild(documentBar);
			editLayer = new LayerAnim("EditLayer", 0, 0, LayerType.Screen, Align.TopLeft);
			addChild(editLayer);
			//Node
			nodeSelect = new SelectAnim("NodeSelect", null, 20, 240, 400, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			addWidget(editLayer, nodeSelect, "Node");
			idInput = new InputAnim("IdInput", null, 440, 240, 340, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			addWidget(editLayer, idInput, "Id");
			titleInput = new InputAnim("TitleInput", null, 800, 240, 500, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			addWidget(editLayer, titleInput, "Title");
			addNodeButton = createButton(editLayer, "AddNodeButton", 1320, 264, 190, "Add node");
			removeNodeButton = createButton(editLayer, "RemoveNodeButton", 1520, 264, 190, "Remove node");
			addReplyButton = createButton(editLayer, "AddReplyButton", 1720, 264, 190, "Add reply");
			//Replies, labelled above the first row
			for (int i = 0; i < REPLIES; i++)
			{
				replyRows[i] = new LayerAnim("ReplyRow" + i, 0, 340 + i * 180, LayerType.Screen, Align.TopLeft);
				editLayer.addChild(replyRows[i]);
				for (int j = 0; j < TEXTS.Length; j++)
				{
					replyInputs[i, j] = new InputAnim("Reply" + LABELS[j] + "Input", null, PLACES[j, 0], PLACES[j, 1], PLACES[j, 2],
							FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
					addWidget(replyRows[i], replyInputs[i, j], i == 0 ? LABELS[j] : null);
				}
				resultSelects[i] = new SelectAnim("ResultSelect", null, 1580, 0, 320, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
				addWidget(replyRows[i], resultSelects[i], i == 0 ? "Result" : null);
				removeReplyButtons[i] = createButton(replyRows[i], "RemoveReplyButton", 1260, 124, 300, "Remove reply");
			}
			editLayer.setEnabled(true, true);
			// Hidden until Main/Rogue.cs shows it; it checks isVisible to route Return.
			setVisible(false);
		}

		private void addWidget(AnimObject parent, AnimObject widget, string label)
		{
			widget.addInputListener(this);
			parent.addChild(widget);
			if (label != null)
			{
				TextAnim anim = new TextAnim("Label", 0, -32, Localization.getString(StrCat.Labels, label), FontDefines.DEFAULT_FONT, 26, Align.Top);
				anim.setTintColor(ColorDefines.ORANGE);
				widget.addChild(anim);
			}
		}

		private ButtonAnim createButton(AnimObject parent, string name, int x, int y, int w, string text)
		{
			ButtonAnim button = new ButtonAnim(name, null, x, y, w, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			button.setText(Localization.getString(StrCat.Buttons, text));
			addWidget(parent, button, null);
			return button;
		}

		/// <summary>
		/// Takes the nodes and replies of the dialogue the bar opened, and shows its first node.
		/// </summary>
		private void open(XMLTree tree)
		{
			nodes.Clear();
			replies.Clear();
			for (XMLNode child = tree.getRoot().getChild(); child != null; child = child.getNext())
			{
				XMLNode head = new XMLNode("node");
				setText(head, "id", child.getAttribute("id"));
				setText(head, "title", child.getAttribute("title"));
				nodes.Add(head);
				List<XMLNode> list = new List<XMLNode>();
				// Copies, which leave the document's sibling links behind.
				for (XMLNode reply = child.getChild(); reply != null; reply = reply.getNext())
					list.Add(new XMLNode(reply));
				replies.Add(list);
			}
			node = 0;
			showNode();
		}

		/// <summary>
		/// The dialogue as the game reads it, with what the inputs hold.
		/// </summary>
		private XMLTree toXMLTree()
		{
			storeNode();
			XMLNode root = new XMLNode("dialogue");
			for (int i = 0; i < nodes.Count; i++)
			{
				XMLNode child = new XMLNode(nodes[i]);
				foreach (XMLNode reply in replies[i])
					child.addChild(new XMLNode(reply));
				root.addChild(child);
			}
			return new XMLTree(root);
		}

		private static void setText(XMLNode xml, string name, string text)
		{
			if (string.IsNullOrEmpty(text))
				xml.removeAttribute(name);
			else
				xml.setAttribute(name, text);
		}

		/// <summary>
		/// Shows the text in the input; a text too wide for it is kept as it is, with the input disabled.
		/// </summary>
		private static void showText(InputAnim input, string text)
		{
			input.setText(null);
			input.setText(text);
			input.setEnabled(input.getText() == text);
		}

		private static void storeText(XMLNode xml, string name, InputAnim input)
		{
			if (input.isEnabled())
				setText(xml, name, input.getText());
		}

		/// <summary>
		/// Writes what the inputs of the shown node hold into its node and replies.
		/// </summary>
		private void storeNode()
		{
			storeText(nodes[node], "id", idInput);
			storeText(nodes[node], "title", titleInput);
			for (int i = 0; i < replies[node].Count && i < REPLIES; i++)
			{
				XMLNode reply = replies[node][i];
				for (int j = 0; j < TEXTS.Length; j++)
					storeText(reply, TEXTS[j], replyInputs[i, j]);
				setText(reply, "result", resultSelects[i].getIndex() > 0 ? resultSelects[i].getSelection() : null);
			}
		}

		/// <summary>
		/// Shows the chosen node's id, title and replies.
		/// </summary>
		private void showNode()
		{
			List<string> ids = new List<string>();
			foreach (XMLNode head in nodes)
				ids.Add(head.getAttribute("id"));
			nodeSelect.setData(ids, node);
			showText(idInput, nodes[node].getAttribute("id"));
			showText(titleInput, nodes[node].getAttribute("title"));
			focusRing.Clear();
			focusRing.AddRange(new AnimObject[] { nodeSelect, idInput, titleInput, addNodeButton, removeNodeButton, addReplyButton });
			for (int i = 0; i < REPLIES; i++)
			{
				replyRows[i].setVisible(i < replies[node].Count);
				if (i < replies[node].Count)
				{
					XMLNode reply = replies[node][i];
					for (int j = 0; j < TEXTS.Length; j++)
						showText(replyInputs[i, j], reply.getAttribute(TEXTS[j]));
					// A result that the list leaves out (the editor-only ones) stays choosable.
					string result = reply.getAttribute("result");
					List<string> data = new List<string>(results);
					if (result != null && !data.Contains(result))
						data.Add(result);
					resultSelects[i].setData(data, result != null ? data.IndexOf(result) : 0);
					focusRing.AddRange(new AnimObject[] { replyInputs[i, 0], replyInputs[i, 1], replyInputs[i, 2], resultSelects[i],
							replyInputs[i, 3], replyInputs[i, 4], removeReplyButtons[i] });
				}
			}
			editLayer.setVisible(true);
		}

		private void addNode()
		{
			string id = "node" + nodes.Count;
			for (int i = nodes.Count + 1; nodes.Exists(head => head.getAttribute("id") == id); i++)
				id = "node" + i;
			XMLNode xml = new XMLNode("node");
			xml.addAttribute("id", id);
			nodes.Add(xml);
			replies.Add(new List<XMLNode>());
			node = nodes.Count - 1;
		}

		public override void setVisible(bool visible)
		{
			base.setVisible(visible);
			// The constructor hides this screen before the bar is made.
			if (documentBar != null)
			{
				documentBar.setVisible(visible);
				// Nothing is edited until a dialogue is opened.
				editLayer.setVisible(false);
			}
		}

		public void handleInputEvent(InputEvent e)
		{
			if (e.getID() == InputEvent.ACTION_EVENT)
			{
				string command = e.getText();
				int row = System.Array.IndexOf(removeReplyButtons, e.getSource());
				if (command == null)
				{
					if (e.getSource() == nodeSelect)
					{
						storeNode();
						node = nodeSelect.getIndex();
						showNode();
					}
					else if (e.getSource() == addNodeButton)
					{
						storeNode();
						addNode();
						showNode();
					}
					else if (e.getSource() == removeNodeButton && nodes.Count > 1)
					{
						nodes.RemoveAt(node);
						replies.RemoveAt(node);
						node = System.Math.Min(node, nodes.Count - 1);
						showNode();
					}
					else if (e.getSource() == addReplyButton && replies[node].Count < REPLIES)
					{
						storeNode();
						replies[node].Add(new XMLNode("reply"));
						showNode();
					}
					else if (row >= 0)
					{
						storeNode();
						replies[node].RemoveAt(row);
						showNode();
						// The last row is gone with its button.
						if (row == replies[node].Count)
							gfx.requestFocus(addReplyButton);
					}
				}
				else if (command.CompareTo(DocumentBar.OPEN) == 0)
				{
					open(documentBar.getDocument());
				}
				else if (command.CompareTo(DocumentBar.NEW) == 0)
				{
					// The plainest dialogue: the intro node that every dialogue starts at.
					XMLNode root = new XMLNode("dialogue");
					XMLNode intro = new XMLNode("node");
					intro.addAttribute("id", "intro");
					root.addChild(intro);
					documentBar.create(new XMLTree(root));
				}
				else if (command.CompareTo(DocumentBar.SAVE) == 0)
				{
					if (editLayer.isVisible())
						documentBar.save(toXMLTree());
				}
				else if (command.CompareTo(FOCUS_TRAVERSE_FORWARD) == 0 || command.CompareTo(FOCUS_TRAVERSE_BACKWARD) == 0)
				{
					bool forward = command.CompareTo(FOCUS_TRAVERSE_FORWARD) == 0;
					// From the bar's ends into this screen's widgets, and past their ends back to the bar.
					int next = e.getSource() == documentBar ? (forward ? 0 : focusRing.Count - 1)
							: focusRing.IndexOf(e.getSource()) + (forward ? 1 : -1);
					if (editLayer.isVisible() && next >= 0 && next < focusRing.Count)
						gfx.requestFocus(focusRing[next]);
					else
						documentBar.focus(!forward);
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
