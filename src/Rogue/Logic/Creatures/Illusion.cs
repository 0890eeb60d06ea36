using System;
using Jaldalin.XML;
using Rogue.Logic.Items;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Creatures
{
	/// <summary>
	/// An Illusion is a special breed of Creature, with creatures of an Illusion type
	/// being mirror images of provided parent-creature.
	/// 
	/// For example, the getKillExp method is always 1 for illusions, regardless of
	/// the creature used as parent.
	/// </summary>
	public class Illusion : Creature
	{
		/// <summary>
		/// The default Evil Genie illusion.
		/// </summary>
		public static Illusion EVIL_GENIE = new Illusion("Evil Genie");
		
		// The parent-creature used to construct it.
		private Creature parent;
		
		// The ID of the parent-creature, used in serialization.
		private string parentID;
		
		private Illusion(string name) : base(CreatureType.Illusion)
		{
			setName(name);
			
			// Only the Evil Genie gets a dialogue; other names built through this constructor have
			// none.
			if (name.CompareTo("Evil Genie")== 0) {
				setDialogue(new Dialogue("sideQuestEvilGenie"));
			}
		}
		
		public Illusion(Creature parent) : base(CreatureType.Illusion)
		{
			setName("Illusion");
			this.parent = parent;
			parentID = parent.getID();
			
			// Make exact equipment from parent
			for (int i = 0; i < 13; i++) {
				Item item = parent.getEquipment().getItem(i);
				if (item != null) {
					Item newItem = item.duplicate();
					
					if (newItem != null) {
						newItem.setStatic(true);
						
						getEquipment().setItem(i, newItem);
					}
				}
			}
			
			// Set stats
			setLevel(parent.getLevel());
			setStrength(parent.getStrength());
			setAgility(parent.getAgility());
			setStamina(parent.getStamina());
			setCharisma(parent.getCharisma());
			// Energy and health are filled after the stats are set, so the maximums reflect the
			// parent's stats.
			setEnergy(getMaxEnergy());
			setHealth(getMaxHealth(), null);
			
			// Set other properties
			setProperties(parent.getProperties());
			setKnownSpells(parent.getKnownSpells().getValue());
			setKnownTalents(parent.getKnownTalents().getValue());
			setLightRadius(parent.getLightRadius());
			
			// Only a player parent with the ranged talent makes the illusion a ranged caster.
			if (parent == Singletons.player && isTalentKnown(RANGED)) {
				setCaster(true);
				setRanged(true);
			}
			
			// Set defaults
			setDeadened(false);
			setIllusion(true);
			// No dialogue
		}
		
		public Illusion(Illusion illusion) : base(illusion)
		{
			this.parent = illusion.parent;
			this.parentID = illusion.parentID;
		}
		
		
		/// <summary>
		/// The parent itself is not restored here, only its ID, so getParent has to resolve it
		/// later.
		/// </summary>
		public Illusion(XMLNode node) : base(CreatureType.Illusion)
		{
			fromXMLNode(node);
		}
		
		
		public override XMLTree toXMLTree()
		{
			XMLTree tree = base.toXMLTree();
			
			if (parentID != null) {
				tree.getRoot().addAttribute("parent", parentID.ToString());
			}
			
			return tree;
		}
		
		
		public override void fromXMLNode(XMLNode node)
		{
			base.fromXMLNode(node);
			
			if (node != null) {
				if (node.getAttribute("parent") != null) {
					// Only a present attribute overwrites parentID, so a node without one leaves
					// it unchanged.
					parentID = System.Convert.ToString(node.getAttribute("parent"));
				}
			}
		}
		
		
		public override Creature duplicate()
		{
			return new Illusion(this);
		}
		
		
		public override int getKillExp()
		{
			return 1;
		}
		
		
		public override bool isFriendlyTowards(Creature creature)
		{
			if (base.isFriendlyTowards(creature)) {
				return true;
			}
			
			if (creature != null) {
				if (isFriend(Singletons.player) && creature.isFriend(Singletons.player)) {
					return true;
				}
			}
			
			return false;
		}
		
		
		public override bool isHostileTowards(Creature creature)
		{
			if (base.isHostileTowards(creature)) {
				return true;
			}
			
			if (creature != null) {
				// These creature kinds are never treated as hostile, whatever the other rules say.
				if (creature.isInstanceOf("dog") || creature.isInstanceOf("loot hoarder") || creature.isInstanceOf("winged statue")) {
					return false;
				}
				
				// Friendly towards player unless player is hostile.
				if (creature is Player && !isHostile()) {
					return false;
				}
				
				if (isFriend(Singletons.player) && creature.isFriend(Singletons.player)) {
					return false;
				}
				
				// Humans are spared when their face-cover state matches the illusion's, which lets
				// disguised players and disguised illusions get along.
				if (creature is Human && hasFaceCover() == creature.hasFaceCover()) {
					return false;
				}
				
				return true;
			}
			
			return false;
		}
		
		
		public override bool isImmuneToPolymorph()
		{
			return true;
		}
		
		
		/// <summary>
		/// Checks if player knows the specified spell.
		/// This Illusion-specific implementation always return false for CASTER spells, preventing
		/// illusions from casting such spells.
		/// </summary>
		/// <returns>
		/// True if player knows the spell.
		/// </returns>
		/// <param name='spell'>
		/// A spell.
		/// </param>
		public override bool isSpellKnown(long spell)
		{
			// The CASTER spell is always reported unknown, so illusions can never cast it even if
			// the parent knew it.
			if (spell == CASTER) {
				return false;
			}
			
			return base.isSpellKnown(spell);
		}
		
		
		// Lazy-loads parent if this Illusion has been constructed from a XMLNode rather than a Creature.
		public Creature getParent()
		{
			// The lookup is repeated on every call while it returns null or while no area is
			// loaded.
			if (parent == null && Singletons.area != null) {
				parent = Singletons.area.getCreature(parentID);
			}
			
			return parent;
		}
	}
}
