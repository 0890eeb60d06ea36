using System;
using System.Collections.Generic;
using System.Text;

namespace Jaldalin.XML {
	/** <summary>An element: a name, attributes in order, text data, and children as a linked list (getChild, getNext).</summary> */
	public class XMLNode {
		private string name;
		internal string data;
		private List<XMLAttribute> attributes = new List<XMLAttribute>();
		private XMLNode child;
		private XMLNode last;
		private XMLNode next;

		public XMLNode(string name) {
			this.name = name;
		}

		/** <summary>Deep copy of the node and its children, without its siblings.</summary> */
		public XMLNode(XMLNode node) : this(node.name) {
			data = node.data;
			foreach (XMLAttribute a in node.attributes)
				addAttribute(a.name, a.value);
			for (XMLNode c = node.child; c != null; c = c.next)
				addChild(new XMLNode(c));
		}

		public string getName() {
			return name;
		}

		/** <summary>The text inside the element, or null if it has none.</summary> */
		public string getData() {
			return data;
		}

		public XMLNode getNext() {
			return next;
		}

		public XMLNode getChild() {
			return child;
		}

		/** <summary>The child at the given position, or null.</summary> */
		public XMLNode getChild(int index) {
			XMLNode c = child;
			for (int i = 0; i < index && c != null; i++)
				c = c.next;
			return c;
		}

		public XMLNode getLastChild() {
			return last;
		}

		public int countChildren() {
			int count = 0;
			for (XMLNode c = child; c != null; c = c.next)
				count++;
			return count;
		}

		/** <summary>Appends the node after the last child.</summary> */
		public void addChild(XMLNode node) {
			if (child == null)
				child = node;
			else
				last.next = node;
			last = node;
		}

		/** <summary>The first child whose attribute has the given value, or null.</summary> */
		public XMLNode findChildByAttribute(string name, string value) {
			for (XMLNode c = child; c != null; c = c.next)
				if (value == c.getAttribute(name))
					return c;
			return null;
		}

		public void addAttribute(string name, string value) {
			attributes.Add(new XMLAttribute(name, value));
		}

		/** <summary>Changes the value in place, or adds the attribute at the end.</summary> */
		public void setAttribute(string name, string value) {
			XMLAttribute a = attributes.Find(x => x.name == name);
			if (a != null)
				a.value = value;
			else
				addAttribute(name, value);
		}

		/** <summary>Removes the attribute and gives its value, or null if there was none.</summary> */
		public string removeAttribute(string name) {
			string value = getAttribute(name);
			attributes.RemoveAll(x => x.name == name);
			return value;
		}

		public string getAttribute(string name) {
			XMLAttribute a = attributes.Find(x => x.name == name);
			return a == null ? null : a.value;
		}

		public int getIntAttribute(string name) {
			return int.Parse(getAttribute(name));
		}

		public long getLongAttribute(string name) {
			return long.Parse(getAttribute(name));
		}

		/** <summary>True only for a value reading "true" in any case; false when absent.</summary> */
		public bool getBooleanAttribute(string name) {
			return string.Equals(getAttribute(name), "true", StringComparison.OrdinalIgnoreCase);
		}

		/** <summary>Writes the node and its children, one element a line, two spaces of indent a level; data follows the start tag.</summary> */
		internal void write(StringBuilder sb, string indent) {
			sb.Append(indent).Append('<').Append(name);
			foreach (XMLAttribute a in attributes)
				sb.Append(XMLAttribute.toString(a.name, a.value));
			if (child == null && data == null) {
				sb.Append("/>\n");
				return;
			}
			sb.Append('>').Append(data == null ? "" : XMLTree.addEntities(data));
			if (child != null) {
				sb.Append('\n');
				for (XMLNode c = child; c != null; c = c.next)
					c.write(sb, indent + "  ");
				sb.Append(indent);
			}
			sb.Append("</").Append(name).Append(">\n");
		}
	}
}
