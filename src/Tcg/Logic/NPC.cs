/*
 * Holds one enemy's battle state: its kind, a position in that kind's cyclic intent list, health,
 * armour limited to 0–9, and a sixteen-slot array of status-effect counts limited to 0–99.
 * Construction from a kind applies starting health, armour and effects; copying and XML loading
 * restore the raw fields directly. Getters apply the Morph, Daze, Charm and slot-6 overrides, so
 * callers should read through them rather than the fields. Mutators notify registered listeners
 * with event 4, or 6 when health goes from positive to zero or below. The health, armour and
 * effect setters also show a status animation on the shared screen.
 */
using System;
using System.Collections.Generic;


using Jaldalin.XML;
using Jaldalin.Utils;

namespace Tcg.Logic
{
	public class NPC : Extensible
	{
		// Members ---------------------------------------------------------------

		private NPCType type = default(NPCType);
		/// <summary>
		/// Index into TcgData.INTENTS[(int)type]; setNextIntent wraps it back to 0.
		/// </summary>
		private int intent = default(int);
		private int health = default(int);
		private int armour = default(int);
		/// <summary>
		/// Indexed by (int)StatusEffect; slot 6 is read by getEffectCount as a switch that hides
		/// four other effects.
		/// </summary>
		private int[] effects = new int[16];
		
		/// <summary>
		/// Not copied by the copy constructor and not saved to XML, so every new instance starts
		/// with no listeners.
		/// </summary>
		private List<TcgListener> listeners = new List<TcgListener>();
		
		// Setup -----------------------------------------------------------------
		
		public NPC(NPCType type)
		{
			this.type = type;
			// The setters called below still trigger screen animations and events, but the
			// listener list is still empty here, so no listener receives those events.
			health = getMaxHealth();
			
			// Kinds not listed get no starting armour or effects.
			switch (type) {
				case NPCType.Dummy:
					setArmour(6);
					break;
					
				case NPCType.GiantRatL:
				case NPCType.GiantRatR:
				case NPCType.DreadBat:
				case NPCType.DireWolfL:
				case NPCType.DireWolfR:
				case NPCType.CaveCrabL:
				case NPCType.CaveCrabR:
				case NPCType.SnakeL:
				case NPCType.SnakeR:
				case NPCType.Spider:
					setArmour(3);
					break;
					
				case NPCType.BigMouthL:
				case NPCType.BigMouthR:
					setEffectCount(StatusEffect.Strength, 1);
					break;
					
					
				case NPCType.FireWurm:
					setArmour(5);
					setEffectCount(StatusEffect.Evasion, 2);
					break;
					
				case NPCType.Verman:
				case NPCType.Orc:
				case NPCType.Daemon:
				case NPCType.Undead:
				case NPCType.LivingAir:
				case NPCType.LivingEarth:
				case NPCType.LivingFire:
				case NPCType.LivingWater:
				case NPCType.Treeman:
					setArmour(3);
					setEffectCount(StatusEffect.Evasion, 2);
					break;
				case NPCType.Infernal:
				case NPCType.Bear:
				case NPCType.Drake:
				case NPCType.Mamalob:
				case NPCType.Glutopod:
					setArmour(3);
					break;
					
				case NPCType.Floater:
					setArmour(3);
					break;
					
				case NPCType.Troll:
					setArmour(3);
					break;
					
				case NPCType.Demonrat:
					setArmour(3);
					break;
					
				case NPCType.Banshee:
				case NPCType.Abomination:
					setArmour(3);
					break;
					
				case NPCType.HooklerL:
				case NPCType.HooklerR:
					setEffectCount(StatusEffect.Evasion, 1);
					setEffectCount(StatusEffect.Resist, 1);
					break;
					
				case NPCType.Bebe:
					setArmour(3);
					setEffectCount(StatusEffect.Evasion, 2);
					setEffectCount(StatusEffect.Resist, 2);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Copies fields directly instead of calling the setters, so no animation or event fires.
		/// </summary>
		public NPC(NPC npc)
		{
			type = npc.type;
			intent = npc.intent;
			health = npc.health;
			armour = npc.armour;
			
			for (int i = 0; i < npc.effects.Length; i++) {
				effects[i] = npc.effects[i];
			}
		}
		
		/// <summary>
		/// Attributes missing from the node keep their field defaults; health is not seeded from
		/// the maximum here.
		/// </summary>
		public NPC(XMLNode node)
		{
			fromXMLNode(node);
		}
		
		// Saving ----------------------------------------------------------------
		
		public virtual XMLTree toXMLTree()
		{
			// Writes the raw fields: the unmorphed type and the unfiltered effect counts, joined
			// with commas, so loading restores exactly what was saved.
			XMLTree tree = new XMLTree("<npc" + XMLAttribute.toString("type", (int)type) +
									   XMLAttribute.toString("intent", intent) +
									   XMLAttribute.toString("health", health) +
									   XMLAttribute.toString("armour", armour) +
									   XMLAttribute.toString("effects", ArrayUtils.arrayToString(effects, ',')) +
									   "/>\n");
			return tree;
		}
		
		/// <summary>
		/// A null node, or an absent attribute, leaves the current value in place; the effects
		/// array is replaced by one whose length comes from the parsed string.
		/// </summary>
		public virtual void fromXMLNode(XMLNode node)
		{
			if (node != null) {
				if (node.getAttribute("type") != null) {
					type = (NPCType)node.getIntAttribute("type");
				}
				if (node.getAttribute("intent") != null) {
					intent = node.getIntAttribute("intent");
				}
				if (node.getAttribute("health") != null) {
					health = node.getIntAttribute("health");
				}
				if (node.getAttribute("armour") != null) {
					armour = node.getIntAttribute("armour");
				}
				if (node.getAttribute("effects") != null) {
					effects = ArrayUtils.stringToArray(node.getAttribute("effects"), ',');
				}
			}
		}
		
		// Basic Data ------------------------------------------------------------
		
		public bool isDaemon()
		{
			// While Morph is active, this trait check and the similar checks below report false.
			if (getEffectCount(StatusEffect.Morph) > 0) {
				return false;
			}
			return (type == NPCType.WhelpL ||
					type == NPCType.WhelpR ||
					type == NPCType.BigMouthL ||
					type == NPCType.BigMouthR ||
					type == NPCType.Infernal ||
					type == NPCType.Abomination);
		}

		public bool isUndead()
		{
			if (getEffectCount(StatusEffect.Morph) > 0) {
				return false;
			}
			return (type == NPCType.DwarfL ||
					type == NPCType.DwarfR ||
					type == NPCType.Ghost ||
					type == NPCType.Undead ||
					type == NPCType.Banshee);
		}
		
		public bool ignoresEvasion()
		{
			if (getEffectCount(StatusEffect.Morph) > 0) {
				return false;
			}
			return (type == NPCType.Ghost ||
					type == NPCType.Banshee);
		}
		
		public bool ignoresArmour()
		{
			if (getEffectCount(StatusEffect.Morph) > 0) {
				return false;
			}
			return (type == NPCType.Ghost ||
					type == NPCType.Banshee);
		}
		
		public bool ignoresHidden()
		{
			if (getEffectCount(StatusEffect.Morph) > 0) {
				return false;
			}
			return (type == NPCType.Ghost ||
					type == NPCType.Banshee);
		}
		
		/// <summary>
		/// Unlike the neighbouring checks, this one ignores Morph.
		/// </summary>
		public bool ignoresSpikes() {
			return (type == NPCType.Ghost ||
					type == NPCType.Banshee);
		}
		
		public bool hasDamageAura()
		{
			if (getEffectCount(StatusEffect.Morph) > 0) {
				return false;
			}
			return (type == NPCType.LivingAir ||
		            type == NPCType.LivingEarth ||
		            type == NPCType.LivingFire ||
		            type == NPCType.LivingWater ||
					type == NPCType.Treeman ||
					type == NPCType.Abomination);
		}
		
		public bool isImmuneToAgony()
		{
			return false;
		}
		
		public bool isImmuneToBurn()
		{
			return (type == NPCType.LivingFire);
		}
		
		public bool isImmuneToWound()
		{
			return (type == NPCType.DwarfL ||
					type == NPCType.DwarfR ||
					type == NPCType.Ghost ||
					type == NPCType.Undead ||
					type == NPCType.Banshee);
		}
		
		public bool isImmuneToCharm()
		{
			return (type == NPCType.Infernal);
		}
		
		public bool isImmuneToDaze()
		{
			return (type == NPCType.Infernal);
		}
		
		public bool isImmuneToMorph()
		{
			return (type == NPCType.Infernal);
		}
		
		public bool isRegenerating()
		{
			return (type == NPCType.Troll);
		}

		public bool isImmuneToInstantDeath()
		{
			return (type == NPCType.Bebe);
		}
				
		// General ---------------------------------------------------------------
		
		public NPCType getType()
		{
			// Morphed NPCs report GiantRatL, but intent lookup and maximum health still use the
			// stored type.
			if (getEffectCount(StatusEffect.Morph) > 0) {
				return NPCType.GiantRatL;
			}
			return type;
		}
		
		/// <summary>
		/// Checked in order: Daze, then Charm, then Morph win outright. After that, an
		/// armour-granting intent at 6 or more armour, or an Evasion intent at 2 or more Evasion,
		/// becomes ATTACK_6.
		/// </summary>
		public Intent getIntent()
		{
			if (getEffectCount(StatusEffect.Daze) > 0) {
				return TcgData.SLEEP;
			}
			if (getEffectCount(StatusEffect.Charm) > 0) {
				return TcgData.DODGE;
			}
			if (getEffectCount(StatusEffect.Morph) > 0) {
				return TcgData.ATTACK_6;
			}
			// Example: the intent entry grants armour and the NPC already has 7 armour, so
			// ATTACK_6 is returned.
			if (TcgData.INTENTS[(int)type][intent].getArmour() > 0 && getArmour() >= 6) {
				return TcgData.ATTACK_6;
			}
			if (TcgData.INTENTS[(int)type][intent].getEffect() == StatusEffect.Evasion && getEffectCount(StatusEffect.Evasion) >= 2) {
				return TcgData.ATTACK_6;
			}
			return TcgData.INTENTS[(int)type][intent];
		}
						
		public int getHealth()
		{
			return health;
		}
			
		public int getMaxHealth()
		{
			return TcgData.getMaxHealth(type);
		}
			
		public int getArmour()
		{
			return armour;
		}
		
		public int getEffectCount(StatusEffect effect)
		{
			// While slot 6 is nonzero, Evasion, Hidden, Strength and PowerUp read as 0.
			// adjustEffectCount builds on this reading: with Strength stored at 2, adding 1 stores
			// 1.
			if (effects[6] > 0) {
				if (effect == StatusEffect.Evasion ||
					effect == StatusEffect.Hidden ||
					effect == StatusEffect.Strength ||
					effect == StatusEffect.PowerUp) {
					return 0;
				}
			}
			return effects[(int)effect];
		}
		
		// Mutators --------------------------------------------------------------
		
		public void setNextIntent()
		{
			// Example: with three intents, index 2 wraps to 0.
			intent++;
			if (intent >= TcgData.INTENTS[(int)type].Count) {
				intent = 0;
			}
			processTcgEvent(new TcgEvent(4));
		}
		
		public void adjustHealth(int change)
		{
			setHealth(health + change);
		}
		
		public void setHealth(int health)
		{
			// Only the top is clamped, so health may become negative.
			if (health > getMaxHealth()) {
				health = getMaxHealth();
			}
			
			if (health != this.health) {
				// Example: health 4 adjusted by −6 becomes −2. The NPC had health before, so
				// soul-gem bonuses apply and event 6 fires. A later hit from −2 fires only event
				// 4.
				bool hadHealthBeforeChange = (this.health > 0);
				TcgPlayer.screen.showStatusAnim(this, StatusEffect.Health, health - this.health);
				this.health = health;
				
				if (hadHealthBeforeChange && health <= 0) {
					// The soul-gem bonus sums the player's buffs and the card currently being
					// played, if there is one.
					int extraSoulGems = TcgPlayer.buffs.getCombinedCardValues(CardEffect.OK_GainXSoulGem);
					if (TcgPlayer.screen.getCurrentCard() != null) {
						extraSoulGems += TcgPlayer.screen.getCurrentCard().getValue(CardEffect.OK_GainXSoulGem);
					}
					if (extraSoulGems > 0) {
						TcgPlayer.adjustEffectCount(StatusEffect.SoulGem, extraSoulGems);
					}
					processTcgEvent(new TcgEvent(6));
				} 
				else {
					processTcgEvent(new TcgEvent(4));
				}
			}
		}
		
		public void adjustArmour(int change)
		{
			setArmour(armour + change);
		}
		
		public void setArmour(int armour)
		{
			// Example: adjustArmour(5) at 7 armour stores 9; the animation then shows +2.
			if (armour < 0) {
				armour = 0;
			} else if (armour > 9) {
				armour = 9;
			}
			if (armour != this.armour) {
				TcgPlayer.screen.showStatusAnim(this, StatusEffect.Armour, armour - this.armour);
				this.armour = armour;
				processTcgEvent(new TcgEvent(4));
			}
		}
		
		public void setEffectCount(StatusEffect effect, int count)
		{
			// Unlike setArmour, this always animates and fires event 4, even when the count is
			// unchanged. The change shown is measured against the raw stored count.
			count = (count < 0 ? 0 : count > 99 ? 99 : count);
			TcgPlayer.screen.showStatusAnim(this, effect, count - effects[(int)effect]);
			effects[(int)effect] = count;
			processTcgEvent(new TcgEvent(4));
		}
		
		public void adjustEffectCount(StatusEffect effect, int increment = 1)
		{
			// An active Resist absorbs one positive application of a harmful effect and is
			// decremented instead. This check comes before immunity, so an immune NPC still spends
			// Resist. Example: a Hookler with Resist 1 given Burn 2 ends with Resist 0 and no
			// Burn.
			if ((effect == StatusEffect.Agony ||
				 effect == StatusEffect.Burn ||
		         effect == StatusEffect.Wound ||
				 effect == StatusEffect.Charm ||
				 effect == StatusEffect.Daze ||
				 effect == StatusEffect.Morph) &&
				increment > 0 && getEffectCount(StatusEffect.Resist) > 0) {
				// The recursive call skips this branch because Resist is not one of the listed
				// effects.
				adjustEffectCount(StatusEffect.Resist, -1);
				return;
			}
			if ((effect == StatusEffect.Agony && isImmuneToAgony()) ||
				(effect == StatusEffect.Burn && isImmuneToBurn()) ||
				(effect == StatusEffect.Wound && isImmuneToWound()) ||
				(effect == StatusEffect.Charm && isImmuneToCharm()) ||
				(effect == StatusEffect.Daze && isImmuneToDaze()) ||
				(effect == StatusEffect.Morph && isImmuneToMorph())) {
				return;
			}
			setEffectCount(effect, getEffectCount(effect) + increment);
		}
		
		/// <summary>
		/// Strength adds 3 per stack, then each PowerUp stack doubles the total. Example: 5 damage
		/// with Strength 1 and PowerUp 2 gives (5+3)×4 = 32.
		/// </summary>
		public int getModifiedDamageToPlayer(int damage)
		{
			damage += getEffectCount(StatusEffect.Strength) * 3;
			if (getEffectCount(StatusEffect.PowerUp) > 0) {
				for (int i = 0; i < getEffectCount(StatusEffect.PowerUp); i++) {
					damage *= 2;
				}
			}
			return damage;
		}
		
		// TcgEvents --------------------------------------------------------------
		
		public void addTcgListener(TcgListener listener)
		{
			// Null and duplicate listeners are ignored.
			if (listener != null && !listeners.Contains(listener)) {
				listeners.Add(listener);
			}
		}
		
		public void removeTcgListener(TcgListener listener)
		{
			if (listener != null) {
				listeners.Remove(listener);
			}
		}
		
		public void processTcgEvent(TcgEvent e)
		{
			// Count is re-read on each pass, so a listener added during dispatch is also called.
			for (int i = 0; i < listeners.Count; i++) {
				listeners[i].handleTcgEvent(e);
			}
		}
		
	} // End of class
} // End of namespace
