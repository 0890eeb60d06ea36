using System;
using Jaldalin.XML;

namespace Rogue.Logic.Items
{

	/// <summary>
	/// Base of every item. Subclasses pass their ItemType, or the item they copy, to the constructor.
	/// </summary>
	public abstract class Item
	{
		public Item(ItemType type)
		{
		}

		public Item(Item item)
		{
		}

		public virtual Item duplicate() => throw new NotImplementedException();

		public virtual XMLTree toXMLTree() => throw new NotImplementedException();

		public virtual void fromXMLNode(XMLNode node) => throw new NotImplementedException();

		public virtual string getLocalizedName() => throw new NotImplementedException();

		public virtual string getDesc() => throw new NotImplementedException();

		public virtual string getLootTipString() => throw new NotImplementedException();

		public virtual int getBaseCost() => throw new NotImplementedException();

		public virtual long getImbuedSpell() => throw new NotImplementedException();

		public virtual bool isCursed() => throw new NotImplementedException();

		public virtual bool isBlessed() => throw new NotImplementedException();

		public virtual bool isIdentified() => throw new NotImplementedException();

		public virtual void setCursed(bool state) => throw new NotImplementedException();

		public virtual void setBlessed(bool state) => throw new NotImplementedException();
	}

}
