using Jaldalin.XML;

namespace Rogue.Logic.Creatures
{
	/// <summary>
	/// The conversation a creature holds, named by its key in the dialogue data. The entry is the
	/// id of the node the next talk starts at; the alias is the name the creature goes by once known.
	/// </summary>
	public class Dialogue
	{
		private string name;
		private string entry;
		private string alias;
		private XMLTree data;

		/// <summary>
		/// A named dialogue starts at its "intro" node; a null name holds only an alias.
		/// </summary>
		public Dialogue(string name)
		{
			this.name = name;
			entry = name != null ? "intro" : null;
		}

		/// <summary>
		/// Reads back what toXMLTree writes.
		/// </summary>
		public Dialogue(XMLNode node)
		{
			name = node.getAttribute("name");
			entry = node.getAttribute("entry");
			alias = node.getAttribute("alias");
		}

		/// <summary>
		/// The dialogue's nodes, read once from the "dialogues" data (mods first); null if it has none.
		/// </summary>
		public XMLTree getData()
		{
			if (data == null && name != null)
				data = Singletons.readModableData(name, "dialogues");
			return data;
		}

		/// <summary>
		/// True if the data holds a node with the given id.
		/// </summary>
		public bool contains(string id)
		{
			XMLTree tree = getData();
			return tree != null && tree.getRoot() != null && tree.getRoot().findChildByAttribute("id", id) != null;
		}

		public string getEntry()
		{
			return entry;
		}

		public void setEntry(string entry)
		{
			this.entry = entry;
		}

		public string getAlias()
		{
			return alias;
		}

		public void setAlias(string alias)
		{
			this.alias = alias;
		}

		public XMLTree toXMLTree()
		{
			XMLNode root = new XMLNode("dialogue");
			if (name != null)
				root.addAttribute("name", name);
			if (entry != null)
				root.addAttribute("entry", entry);
			if (alias != null)
				root.addAttribute("alias", alias);
			return new XMLTree(root);
		}
	}
}
