using System;
using Jaldalin.XML;
using Rogue.Logic.Items;

namespace Rogue.Logic.Creatures
{
	/// <summary>
	/// Superclass of every creature: the player, the monsters and the non-player characters.
	/// </summary>
	public abstract class Creature : Extensible
	{
		public Creature(CreatureType type)
		{
		}

		public Creature(Creature creature)
		{
		}

		public abstract Creature duplicate();

		public virtual XMLTree toXMLTree() => throw new NotImplementedException();

		public virtual void fromXMLNode(XMLNode node) => throw new NotImplementedException();

		public virtual string getLocalizedName() => throw new NotImplementedException();

		public virtual string getTheName(bool uppercase) => throw new NotImplementedException();

		public virtual string getPrefixedName(bool uppercase) => throw new NotImplementedException();

		public virtual bool isFriendlyTowards(Creature creature) => throw new NotImplementedException();

		public virtual bool isHostileTowards(Creature creature) => throw new NotImplementedException();

		public virtual void addEnemy(Creature creature) => throw new NotImplementedException();

		public virtual bool isSentry() => throw new NotImplementedException();

		public virtual bool isImmuneToSnare() => throw new NotImplementedException();

		public virtual bool isImmuneToPolymorph() => throw new NotImplementedException();

		public virtual bool isBlessedGhostForm() => throw new NotImplementedException();

		public virtual bool isPureblooded() => throw new NotImplementedException();

		public virtual int getHealthMultiplier() => throw new NotImplementedException();

		public virtual int getKillExp() => throw new NotImplementedException();

		public virtual void gainExperience(int value) => throw new NotImplementedException();

		public virtual Item getMainHandItem() => throw new NotImplementedException();

		public virtual Item getOffhandItem() => throw new NotImplementedException();

		public virtual bool isSpellKnown(long spell) => throw new NotImplementedException();

		public virtual void setSpellKnown(long spell, bool state) => throw new NotImplementedException();

		public virtual void setTalentKnown(long talent, bool state) => throw new NotImplementedException();

		public virtual bool isScrollKnown(long scroll) => throw new NotImplementedException();

		public virtual bool isPotionKnown(long potion) => throw new NotImplementedException();

		public virtual bool hasBloodline(long bloodline) => throw new NotImplementedException();

		public virtual bool hasGift(long gift) => throw new NotImplementedException();

		public virtual void finishTurn() => throw new NotImplementedException();

		protected virtual long createChecksum() => throw new NotImplementedException();
	}
}
