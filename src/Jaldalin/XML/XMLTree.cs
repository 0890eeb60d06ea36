using System.Text;

namespace Jaldalin.XML {
	/** <summary>Parses XML text into XMLNodes and writes them back as text.</summary> */
	public class XMLTree {
		private XMLNode root;
		private string text;
		private int pos;

		/** <summary>Parses the text; null or text that does not parse leaves the root null.</summary> */
		public XMLTree(string xml) {
			text = xml;
			try {
				root = parseNode();
			} catch {
				root = null;
			}
			text = null;
		}

		/** <summary>A tree holding a copy of the node and its children.</summary> */
		public XMLTree(XMLNode node) {
			root = new XMLNode(node);
		}

		public XMLTree(XMLTree tree) : this(tree.root) {
		}

		public XMLNode getRoot() {
			return root;
		}

		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			root?.write(sb, "");
			return sb.ToString();
		}

		/** <summary>Reads one element and its children from pos; its text, trimmed, becomes the node's data.</summary> */
		private XMLNode parseNode() {
			pos = find('<', pos) + 1;
			int end = text.IndexOfAny(new[] { ' ', '\t', '\r', '\n', '/', '>' }, pos);
			XMLNode node = new XMLNode(text.Substring(pos, end - pos));
			pos = end;
			while (true) {
				while (char.IsWhiteSpace(text[pos]))
					pos++;
				if (text[pos] == '/') {
					pos = find('>', pos) + 1;
					return node;
				}
				if (text[pos] == '>') {
					pos++;
					break;
				}
				end = find('=', pos);
				string name = text.Substring(pos, end - pos).Trim();
				pos = find(text[end + 1], end + 2);
				node.addAttribute(name, parseEntities(text.Substring(end + 2, pos - end - 2)));
				pos++;
			}
			while (true) {
				int start = pos;
				pos = find('<', start);
				string data = text.Substring(start, pos - start).Trim();
				if (data.Length > 0)
					node.data += parseEntities(data);
				if (text[pos + 1] == '/')
					break;
				node.addChild(parseNode());
			}
			pos = find('>', pos) + 1;
			return node;
		}

		/** <summary>Index of c from the given index on; throws if it is missing, so cut off text does not parse.</summary> */
		private int find(char c, int from) {
			int i = text.IndexOf(c, from);
			return i >= 0 ? i : throw new System.FormatException("XML ends early");
		}

		/** <summary>Escapes &amp; &lt; &gt; " and ' for use in XML text.</summary> */
		public static string addEntities(string s) {
			return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
		}

		/** <summary>Decodes what addEntities wrote.</summary> */
		public static string parseEntities(string s) {
			return s.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
		}
	}
}
