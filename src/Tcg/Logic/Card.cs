/*
 * Models one card of the card game: an id, name, prerequisite id, cost, type, color (Common
 * through Legendary), up to three effect/value slots, a duration counter and a friction surcharge.
 * A card is built in one of three ways: from constructor arguments, by copying another card, or by
 * reading an XML node. toXMLTree writes the same fields back under the attribute names that
 * fromXMLNode reads. Query methods classify the card by its type and by the effects in its slots.
 * The cost and damage methods combine the card's own numbers with player state read from
 * TcgPlayer, upgrade rewrites the instance in place from a card fetched through TcgData, and the
 * getLocalized methods turn type, name and slots into display text through Localization.
 */
namespace Tcg.Logic
{
	using System;
	using System.Collections.Generic;
	using Jaldalin.XML;
	using Rogue;

	/// <summary>
	/// Every per-card number lives in the private fields below and is reached through the get/set
	/// methods. The three effect slots are addressed by index 0 to 2 and pair an effect with a
	/// value.
	/// </summary>
	public class Card : Extensible {
		/// <summary>
		/// The card's identity. upgrade can replace it, so the same instance can become a different
		/// card.
		/// </summary>
		private CardID id;
		/// <summary>
		/// The initializer sets Undefined, so a card read from XML without a prereq attribute has
		/// no prerequisite. isUpgradable allows an upgrade only while this is still Undefined.
		/// </summary>
		private CardID prereq = CardID.Undefined;
		private string name;
		/// <summary>
		/// Base cost before any modifiers. getPlayCost treats a negative value as 0, and upgrade
		/// only ever lowers it.
		/// </summary>
		private int cost;
		/// <summary>
		/// Drives the is* classification, the surcharges that apply in getPlayCost, the Strength or
		/// Focus bonus in getModifiedDamageToNPC, and the string category used by getLocalizedName.
		/// </summary>
		private CardType type;
		private CardColor color;
		/// <summary>
		/// Three effect slots. The main constructor fills unused slots with CardEffect.Undefined.
		/// </summary>
		private CardEffect effect0, effect1, effect2;
		/// <summary>
		/// The value paired with the effect of the same index. Its meaning depends on the effect: a
		/// damage amount, a percentage, a count, an every-Nth-attack interval, or an index into
		/// getEffectName.
		/// </summary>
		private int value0, value1, value2;
		/// <summary>
		/// The main constructor never sets this, so it starts at 0. A positive value replaces the
		/// Duration effect's value in getLocalizedDesc, and upgrade uses it as a step counter for
		/// RingOfOutcastsPlus.
		/// </summary>
		private int duration;
		/// <summary>
		/// A surcharge added to the base cost in getPlayCost. Like duration, the main constructor
		/// does not set it, and upgrade leaves it unchanged.
		/// </summary>
		private int friction;
		
		/// <summary>
		/// The last two effect slots are optional and default to Undefined with value 0, so a
		/// one-effect card needs only effect0 and value0. Duration and friction stay 0 and can only
		/// be set later through their setters or XML.
		/// </summary>
		public Card(CardID id, string name, CardID prereq, int cost, CardType type, CardColor color, CardEffect effect0, int value0, CardEffect effect1 = CardEffect.Undefined, int value1 = 0, CardEffect effect2 = CardEffect.Undefined, int value2 = 0) {
			this.id = id;
			this.name = name;
			this.prereq = prereq;
			this.cost = cost;
			this.type = type;
			this.color = color;
			this.effect0 = effect0;
			this.value0 = value0;
			this.effect1 = effect1;
			this.value1 = value1;
			this.effect2 = effect2;
			this.value2 = value2;
		}
		
		/// <summary>
		/// Copies every field of another card, field by field, including duration and friction,
		/// which the main constructor cannot set.
		/// </summary>
		public Card(Card card) {
			this.id = card.id;
			// A null source name is skipped, which leaves this name at its default null, so the
			// outcome is the same as copying it.
			if(card.name != null) this.name = card.name;
			this.prereq = card.prereq;
			this.cost = card.cost;
			this.type = card.type;
			this.color = card.color;
			this.effect0 = card.effect0;
			this.value0 = card.value0;
			this.effect1 = card.effect1;
			this.value1 = card.value1;
			this.effect2 = card.effect2;
			this.value2 = card.value2;
			// Because duration and friction are copied, a copy keeps a ring's upgrade step count
			// and any cost surcharge.
			this.duration = card.duration;
			this.friction = card.friction;
		}
		
		
		/// <summary>
		/// Fields missing from the node keep their field defaults, except prereq, which its
		/// initializer has already set to Undefined.
		/// </summary>
		public Card(XMLNode node) {
			this.fromXMLNode(node);
		}
		
		/// <summary>
		/// Returns the raw, unlocalized name. This can be null when no name was set or when the
		/// stored name was the text "null".
		/// </summary>
		public override string ToString() {
			string namestr = this.name;
			return namestr;
		}
		
		/// <summary>
		/// Writes every field, duration and friction included, as one self-closing card element.
		/// Enum fields are written as their integer values, so changing the numbers behind CardID,
		/// CardType, CardColor or CardEffect changes what earlier written data reads back as. The
		/// attribute names must stay in step with fromXMLNode.
		/// </summary>
		public virtual XMLTree toXMLTree() {
			XMLTree xmlTree = new XMLTree("<card" +
				XMLAttribute.toString("id", (int)this.id) +
				XMLAttribute.toString("name", this.name) +
				XMLAttribute.toString("prereq", (int)this.prereq) +
				XMLAttribute.toString("cost", this.cost) +
				XMLAttribute.toString("type", (int)this.type) +
				XMLAttribute.toString("color", (int)this.color) +
				XMLAttribute.toString("effect0", (int)this.effect0) +
				XMLAttribute.toString("value0", this.value0) +
				XMLAttribute.toString("effect1", (int)this.effect1) +
				XMLAttribute.toString("value1", this.value1) +
				XMLAttribute.toString("effect2", (int)this.effect2) +
				XMLAttribute.toString("value2", this.value2) +
				XMLAttribute.toString("duration", this.duration) +
				XMLAttribute.toString("friction", this.friction) +
			"/>\n");
			return xmlTree;
		}
		
		/// <summary>
		/// Overwrites only the fields whose attribute is present, so calling this on an existing
		/// card patches that card rather than resetting it. Name is the one exception: it is always
		/// reassigned.
		/// </summary>
		public virtual void fromXMLNode(XMLNode node) {
			// A null node leaves every field unchanged.
			if(node != null) {
				// Enum attributes are read as integers and cast back, so they must carry the
				// numbers toXMLTree wrote.
				if(node.getAttribute("id") != null) this.id = (CardID)node.getIntAttribute("id");
				// Runs even when the attribute is missing. setName turns that missing value, or
				// the text "null", into a null name, so a node without a name clears any existing
				// name.
				this.setName(node.getAttribute("name"));
				if(node.getAttribute("prereq") != null) this.prereq = (CardID)node.getIntAttribute("prereq");
				if(node.getAttribute("cost") != null) this.cost = node.getIntAttribute("cost");
				if(node.getAttribute("type") != null) this.type = (CardType)node.getIntAttribute("type");
				if(node.getAttribute("color") != null) this.color = (CardColor)node.getIntAttribute("color");
				if(node.getAttribute("effect0") != null) this.effect0 = (CardEffect)node.getIntAttribute("effect0");
				if(node.getAttribute("value0") != null) this.value0 = node.getIntAttribute("value0");
				if(node.getAttribute("effect1") != null) this.effect1 = (CardEffect)node.getIntAttribute("effect1");
				if(node.getAttribute("value1") != null) this.value1 = node.getIntAttribute("value1");
				if(node.getAttribute("effect2") != null) this.effect2 = (CardEffect)node.getIntAttribute("effect2");
				if(node.getAttribute("value2") != null) this.value2 = node.getIntAttribute("value2");
				// Duration and friction are read here too, so cards loaded from XML can carry
				// nonzero values that the main constructor cannot give.
				if(node.getAttribute("duration") != null) this.duration = node.getIntAttribute("duration");
				if(node.getAttribute("friction") != null) this.friction = node.getIntAttribute("friction");
			}
		}
		
		public bool isCurse() {
			return this.type == CardType.Curse;
		}
		
		public bool isPoison() {
			return this.type == CardType.Poison;
		}
		
		public bool isDisease() {
			return this.type == CardType.Disease;
		}
		
		/// <summary>
		/// Curse, Poison and Disease count as effects along with Effect itself, so isUpgradable
		/// rejects all four types.
		/// </summary>
		public bool isEffect() {
			return this.type == CardType.Effect || this.type == CardType.Curse || this.type == CardType.Poison || this.type == CardType.Disease;
		}
		
		public bool isAttack() {
			return this.type == CardType.Attack;
		}
		
		public bool isDefense() {
			return this.type == CardType.Defense;
		}
		
		/// <summary>
		/// Amulets and rings count as enchants, so getPlayCost also charges EnchantsCostPlus on
		/// them.
		/// </summary>
		public bool isEnchant() {
			return this.type == CardType.Enchant || this.type == CardType.Amulet || this.type == CardType.Ring;
		}
		
		public bool isAmulet() {
			return this.type == CardType.Amulet;
		}
		
		public bool isRing() {
			return this.type == CardType.Ring;
		}
		
		public bool isSpell() {
			return this.type == CardType.Spell;
		}
		
		public bool isItem() {
			return this.type == CardType.Item;
		}
		
		/// <summary>
		/// Checks all three slots. A slot holding Undefined also matches, so asking for
		/// CardEffect.Undefined is true for any card with an unused slot.
		/// </summary>
		public bool hasEffect(CardEffect effect) {
			return (this.effect0 == effect || this.effect1 == effect || this.effect2 == effect);
		}
		
		/// <summary>
		/// True when any slot holds Duration or one of the listed SoT_ effects.
		/// </summary>
		public bool hasStartOfTurnEffect() {
			return (this.hasEffect(CardEffect.Duration) ||
				this.hasEffect(CardEffect.SoT_AddEntrapToHand) ||
				this.hasEffect(CardEffect.SoT_LoseXEnergy) ||
				this.hasEffect(CardEffect.SoT_DrawXCards) ||
				this.hasEffect(CardEffect.SoT_DealXDamage) ||
				this.hasEffect(CardEffect.SoT_DealXDamageToAll) ||
				this.hasEffect(CardEffect.SoT_TakeXDamage) ||
				this.hasEffect(CardEffect.SoT_RestoreXHealth) ||
				this.hasEffect(CardEffect.SoT_GainXArmour) ||
				this.hasEffect(CardEffect.SoT_GainXEvasion) ||
				this.hasEffect(CardEffect.SoT_GainXResist) ||
				this.hasEffect(CardEffect.SoT_GainXHidden) ||
				this.hasEffect(CardEffect.SoT_GainXDecoy) ||
				this.hasEffect(CardEffect.SoT_GainXSpikes) ||
				this.hasEffect(CardEffect.SoT_GainXPowerUp) ||
				this.hasEffect(CardEffect.SoT_GainXStrength) ||
				this.hasEffect(CardEffect.SoT_GainXFocus) ||
				this.hasEffect(CardEffect.SoT_GainXHealth) ||
				this.hasEffect(CardEffect.SoT_GainXEnergy)
			);
		}
		
		/// <summary>
		/// True when any slot holds one of the listed EoT_ effects. Cards whose only effects are
		/// plain, SoT_ or other kinds give false.
		/// </summary>
		public bool hasEndOfTurnEffect() {
			return (this.hasEffect(CardEffect.EoT_AddCurseToDeck) ||
				this.hasEffect(CardEffect.EoT_AddPoisonToDeck) ||
				this.hasEffect(CardEffect.EoT_AddDiseaseToDeck) ||
				this.hasEffect(CardEffect.EoT_AddEffectToDeck) ||
				this.hasEffect(CardEffect.EoT_LoseXEnergy) ||
				this.hasEffect(CardEffect.EoT_DrawXCards) ||
				this.hasEffect(CardEffect.EoT_ReturnToDeck) ||
				this.hasEffect(CardEffect.EoT_ReturnToHand) ||
				this.hasEffect(CardEffect.EoT_Discard) ||
				this.hasEffect(CardEffect.EoT_DiscardX) ||
				this.hasEffect(CardEffect.EoT_DiscardHand) ||
				this.hasEffect(CardEffect.EoT_Exhaust) ||
				this.hasEffect(CardEffect.EoT_ExhaustX) ||
				this.hasEffect(CardEffect.EoT_DealXDamage) ||
				this.hasEffect(CardEffect.EoT_DealXDamageToAll) ||
				this.hasEffect(CardEffect.EoT_TakeXDamage) ||
				this.hasEffect(CardEffect.EoT_RestoreXHealth) ||
				this.hasEffect(CardEffect.EoT_RestoreXHealthPE) ||
				this.hasEffect(CardEffect.EoT_GainXArmour) ||
				this.hasEffect(CardEffect.EoT_GainUpToXArmour) ||
				this.hasEffect(CardEffect.EoT_GainXEvasion) ||
				this.hasEffect(CardEffect.EoT_GainXResist) ||
				this.hasEffect(CardEffect.EoT_GainXHidden) ||
				this.hasEffect(CardEffect.EoT_GainXDecoy) ||
				this.hasEffect(CardEffect.EoT_GainXSpikes) ||
				this.hasEffect(CardEffect.EoT_GainXPowerUp) ||
				this.hasEffect(CardEffect.EoT_GainXStrength) ||
				this.hasEffect(CardEffect.EoT_GainXFocus) ||
				this.hasEffect(CardEffect.EoT_GainXHealth) ||
				this.hasEffect(CardEffect.EoT_GainXEnergy)
			);
		}
		
		/// <summary>
		/// Identifies cards that raise the cost of other cards. getPlayCost adds up the values of
		/// these same five effects across the list from TcgPlayer.hand.getCardCostEffects.
		/// </summary>
		public bool hasCardCostEffect() {
			return (this.hasEffect(CardEffect.AllCardsCostPlus) ||
				this.hasEffect(CardEffect.AttacksCostPlus) ||
				this.hasEffect(CardEffect.DefensesCostPlus) ||
				this.hasEffect(CardEffect.EnchantsCostPlus) ||
				this.hasEffect(CardEffect.SpellsCostPlus)
			);
		}
		
		/// <summary>
		/// True for the single-target effects listed here. The ToAll variants, such as
		/// DealXDamageToAll and ApplyXBurnToAll, are not in the list and give false.
		/// </summary>
		public bool requiresTarget() {
			return (this.hasEffect(CardEffect.RemoveXStrength) ||
				this.hasEffect(CardEffect.RemoveXPowerUp) ||
				this.hasEffect(CardEffect.StealEnemyAction) ||
				this.hasEffect(CardEffect.DealXDamage) ||
				this.hasEffect(CardEffect.DealDamageEqualToX) ||
				this.hasEffect(CardEffect.InstantKill) ||
				this.hasEffect(CardEffect.InstantKillDaemon) ||
				this.hasEffect(CardEffect.InstantKillUndead) ||
				this.hasEffect(CardEffect.InstantKillHolyWater) ||
				this.hasEffect(CardEffect.BreakXArmour) ||
				this.hasEffect(CardEffect.ApplyXAgony) ||
				this.hasEffect(CardEffect.ApplyXBurn) ||
				this.hasEffect(CardEffect.ApplyXWound) ||
				this.hasEffect(CardEffect.ApplyXCharm) ||
				this.hasEffect(CardEffect.ApplyXDaze) ||
				this.hasEffect(CardEffect.ApplyXMorph)
			);
		}
		
		/// <summary>
		/// A card can be upgraded only when three things hold: it has no prerequisite, it is not
		/// one of the four effect types, and it is not Legendary. upgrade checks this before any
		/// lookup.
		/// </summary>
		public bool isUpgradable() {
			return (this.prereq == CardID.Undefined && !this.isEffect() && !(this.color == CardColor.Legendary));
		}
		
		public CardID getCardID() {return this.id;}
		public string getName() { return this.name;}
		public CardID getPrereq() {return this.prereq;}
		public int getCost() {return this.cost;}
		public CardType getType() { return this.type;}
		public CardColor getColor() {return this.color;}
		/// <summary>
		/// Maps slot index 0, 1 or 2 to its effect. Any other index gives Undefined instead of
		/// throwing.
		/// </summary>
		public CardEffect getEffect(int index) {
			switch(index) {
				case 0: return this.effect0;
				case 1: return this.effect1;
				case 2: return this.effect2;
				default: return CardEffect.Undefined;
			}
		}
		/// <summary>
		/// Uses the same slot mapping as getEffect. An index outside 0 to 2 gives 0.
		/// </summary>
		public int getValue(int index) {
			switch(index) {
				case 0: return this.value0;
				case 1: return this.value1;
				case 2: return this.value2;
				default: return 0;
			}
		}
		/// <summary>
		/// Returns the value of the first slot holding the given effect, checking slot 0, then 1,
		/// then 2. A card without that effect gets 0, which callers cannot tell apart from a stored
		/// value of 0.
		/// </summary>
		public int getValue(CardEffect effect) {
			if(this.effect0 == effect) return this.value0;
			if(this.effect1 == effect) return this.value1;
			if(this.effect2 == effect) return this.value2;
			return 0;
		}
		public int getDuration() {return this.duration;}
		public int getFriction() {return this.friction;}
		/// <summary>
		/// The price doubles with each color step: Common 20, Uncommon 40, Unique 80, Legendary
		/// 160.
		/// </summary>
		public int getUnlockCost() {
			switch(this.color) {
				case CardColor.Common: return 20;
				case CardColor.Uncommon: return 40;
				case CardColor.Unique: return 80;
				case CardColor.Legendary: return 160;
			}
			// Any color not named in the switch costs 0 to unlock.
			return 0;
		}
		/// <summary>
		/// The cost to play this card right now. It is the base cost floored at 0, plus friction,
		/// plus the surcharges from cost-raising cards, capped at 7.
		/// </summary>
		public int getPlayCost() {
			int add = 0;
			// Reads shared player state, so the result changes as cards enter or leave the hand. A
			// null list means there are no surcharges.
			List<Card> card_cost_effects = TcgPlayer.hand.getCardCostEffects();
			if(card_cost_effects != null) {
				for(int i = 0; i < card_cost_effects.Count; i++) {
					// Each listed card can add both an all-cards surcharge and a surcharge
					// matching this card's type. A card holding both AllCardsCostPlus 1 and
					// AttacksCostPlus 2 therefore adds 3 to an attack.
					if(card_cost_effects[i].hasEffect(CardEffect.AllCardsCostPlus)) add += card_cost_effects[i].getValue(CardEffect.AllCardsCostPlus);
					if(this.isAttack() && card_cost_effects[i].hasEffect(CardEffect.AttacksCostPlus)) add += card_cost_effects[i].getValue(CardEffect.AttacksCostPlus);
					if(this.isDefense() && card_cost_effects[i].hasEffect(CardEffect.DefensesCostPlus)) add += card_cost_effects[i].getValue(CardEffect.DefensesCostPlus);
					// isEnchant includes Amulet and Ring, so this surcharge applies to those types
					// as well.
					if(this.isEnchant() && card_cost_effects[i].hasEffect(CardEffect.EnchantsCostPlus)) add += card_cost_effects[i].getValue(CardEffect.EnchantsCostPlus);
					if(this.isSpell() && card_cost_effects[i].hasEffect(CardEffect.SpellsCostPlus)) add += card_cost_effects[i].getValue(CardEffect.SpellsCostPlus);
				}
			}
			// Example: a cost of -1 becomes 0. A cost of 2 on an attack, with friction 1 and
			// surcharges of AllCardsCostPlus 1 plus AttacksCostPlus 2, gives 2 + 1 + 3 = 6.
			int cost = (this.cost >= 0) ? this.cost : 0;
			// Friction and surcharges are added after the floor, so they still count for a card
			// whose base cost was negative.
			cost += this.friction + add;
			// Only an upper cap is applied after adding. With a base cost of 5 in the example
			// above, 5 + 1 + 3 = 9 is returned as 7.
			return (cost <= 7) ? cost : 7;
		}
		/// <summary>
		/// Adjusts a base damage number by the player's status effects and this card's multiplier
		/// effects. The damage lines in getLocalizedDesc also call this, passing a null target.
		/// </summary>
		public int getModifiedDamageToNPC(NPC target, int damage) {
			// When TcgPlayer.screen is not visible, the damage comes back unchanged.
			if(TcgPlayer.screen.isVisible()) {
				// The additive bonus comes first: each Strength stack adds 3 to an attack, and
				// each Focus stack adds 3 to a spell. Other card types get no bonus.
				if(this.type == CardType.Attack) damage += TcgPlayer.getEffectCount(StatusEffect.Strength)*3;
				else if(this.type == CardType.Spell) damage += TcgPlayer.getEffectCount(StatusEffect.Focus)*3;
				// Each PowerUp stack then doubles the damage, so two stacks multiply by 4. Because
				// addition happens first, base 5 on an attack with 2 Strength and 1 PowerUp gives
				// (5 + 6) × 2 = 22, not 5 × 2 + 6.
				if(TcgPlayer.getEffectCount(StatusEffect.PowerUp) > 0) {
					for(int i = 0; i < TcgPlayer.getEffectCount(StatusEffect.PowerUp); i++) damage *= 2;
				}
				// The target-dependent multipliers are skipped when target is null. That is why
				// the description text shows damage without them.
				if(target != null && TcgPlayer.getEffectCount(StatusEffect.Hidden) > 0) {
					// getValue gives 0 when the card lacks MultiIfHidden, and any value of 1 or
					// less counts as 1. So only a value above 1 changes the damage: continuing the
					// example, MultiIfHidden 3 turns 22 into 66.
					int hidden_multi = this.getValue(CardEffect.MultiIfHidden);
					damage *= (hidden_multi > 1 ? hidden_multi : 1);
				}
				// An unarmoured target applies MultiVsUnarmoured the same way, after the Hidden
				// multiplier, so the two can stack. With value 2, the 66 above would become 132.
				if(target != null && target.getArmour() == 0) {
					int unarmoured_multi = this.getValue(CardEffect.MultiVsUnarmoured);
					damage *= (unarmoured_multi > 1 ? unarmoured_multi : 1);
				}
			}
			// Returned as computed. No lower or upper bound is placed on the result.
			return damage;
		}
		
		/// <summary>
		/// Stores null both for a null argument and for the exact text "null", so the text "null"
		/// in data becomes no name.
		/// </summary>
		public void setName(string name) {
			if(name != null && name.CompareTo("null") != 0) this.name = name;
			else this.name = null;
		}
		public void setCost(int cost) {this.cost = cost;}
		public void setType(CardType type) {this.type = type;}
		public void setColor(CardColor color) {this.color = color;}
		/// <summary>
		/// Writes an effect and its value together into slot 0, 1 or 2. Any other index changes
		/// nothing.
		/// </summary>
		public void setEffect(int index, CardEffect effect, int value) {
			switch(index) {
				case 0:
					this.effect0 = effect;
					this.value0 = value;
					break;
				case 1:
					this.effect1 = effect;
					this.value1 = value;
					break;
				case 2:
					this.effect2 = effect;
					this.value2 = value;
					break;
			}
		}
		public void setDuration(int duration) {this.duration = duration;}
		public void setFriction(int friction) {this.friction = friction;}
		
		/// <summary>
		/// Turns this instance into another card in place and reports whether anything changed or
		/// advanced. Every holder of a reference to this card sees the new identity.
		/// </summary>
		public bool upgrade() {
			// Normal path: only cards passing isUpgradable look up a replacement, through
			// TcgData.getPrereq keyed on the current id.
			if(this.isUpgradable()) {
				// The returned card's fields are copied one by one below; the returned reference
				// itself is not kept.
				Card card = TcgData.getPrereq(this.id);
				// A null result means no replacement. Control then falls through to the final
				// return false, and the RingOfOutcastsPlus branch is not tried because it is the
				// else of this one.
				if(card != null) {
					this.id = card.id;
					this.name = card.name;
					this.prereq = card.prereq;
					// Cost only moves down: the lower of the current and the replacement cost is
					// kept. Duration and friction are not touched by either swap.
					if(card.cost < this.cost) this.cost = card.cost;
					this.type = card.type;
					this.color = card.color;
					this.effect0 = card.effect0;
					this.value0 = card.value0;
					this.effect1 = card.effect1;
					this.value1 = card.value1;
					this.effect2 = card.effect2;
					this.value2 = card.value2;
					return true;
				}
			} else if(this.id == CardID.RingOfOutcastsPlus) {
				// The pre-increment means that, starting from duration 0, the fourth call sees 4
				// and swaps in RingOfEbbin's fields. The first three calls only count.
				if(++this.duration == 4) {
					// RingOfEbbin is fetched with getCard. If that gives null, the card keeps its
					// fields, and later calls push duration past 4.
					Card card = TcgData.getCard(CardID.RingOfEbbin);
					if(card != null) {
						this.id = card.id;
						this.name = card.name;
						this.prereq = card.prereq;
						if(card.cost < this.cost) this.cost = card.cost;
						this.type = card.type;
						this.color = card.color;
						this.effect0 = card.effect0;
						this.value0 = card.value0;
						this.effect1 = card.effect1;
						this.value1 = card.value1;
						this.effect2 = card.effect2;
						this.value2 = card.value2;
					}
				}
				// Returns true for every call on this ring, whether or not the swap happened.
				return true;
			}
			// Reached when the card is neither upgradable nor the ring, or when getPrereq gave
			// null.
			return false;
		}
		
		/// <summary>
		/// Curse, Poison and Disease names are looked up in their own string categories. Every
		/// other type uses the general card-name category. In all cases the raw name is the key.
		/// </summary>
		public string getLocalizedName() {
			switch(this.type) {
				case CardType.Curse: return Localization.getString(StrCat.CurseNames, this.name);
				case CardType.Poison: return Localization.getString(StrCat.PoisonNames, this.name);
				case CardType.Disease: return Localization.getString(StrCat.DiseaseNames, this.name);
				default: return Localization.getString(StrCat.TcgCardNames, this.name);
			}
		}
		
		/// <summary>
		/// Maps each listed type to its localized label, using the type's English name as the key.
		/// </summary>
		public string getLocalizedType() {
			switch(this.type) {
				case CardType.Attack: return Localization.getString(StrCat.TcgCardTypes, "Attack");
				case CardType.Defense: return Localization.getString(StrCat.TcgCardTypes, "Defense");
				case CardType.Enchant: return Localization.getString(StrCat.TcgCardTypes, "Enchant");
				case CardType.Spell: return Localization.getString(StrCat.TcgCardTypes, "Spell");
				case CardType.Curse: return Localization.getString(StrCat.TcgCardTypes, "Curse");
				case CardType.Poison: return Localization.getString(StrCat.TcgCardTypes, "Poison");
				case CardType.Disease: return Localization.getString(StrCat.TcgCardTypes, "Disease");
				case CardType.Effect: return Localization.getString(StrCat.TcgCardTypes, "Effect");
				case CardType.Amulet: return Localization.getString(StrCat.TcgCardTypes, "Amulet");
				case CardType.Ring: return Localization.getString(StrCat.TcgCardTypes, "Ring");
				case CardType.Item: return Localization.getString(StrCat.TcgCardTypes, "Item");
				// Any type not listed above gives null, so callers receive null for it.
				default: return null;
			}
		}
		
		/// <summary>
		/// Builds the card text from the three slots in order, one line per used slot, passing each
		/// slot's value into a localized template.
		/// </summary>
		public string getLocalizedDesc() {
			// Starts empty, so a card with no known effects describes as an empty string.
			string str = "";
			// Exactly three passes, matching the three slots that getEffect and getValue expose.
			for(int i = 0; i < 3; i++) {
				CardEffect effect = this.getEffect(i);
				int value = this.getValue(i);
				// A newline goes before the text of slots 1 and 2, but only when that slot is
				// used. A card whose slot 0 is Undefined but whose slot 1 is used therefore starts
				// with a newline.
				if(effect != CardEffect.Undefined && i > 0) str += "\n";
				// Each case appends its text and then continues to the next slot. An effect with
				// no case here adds nothing beyond the newline above.
				switch(effect) {
					case CardEffect.Unplayable: str += Localization.getString(StrCat.TcgCardEffects, "Unplayable."); continue;//Can't be played.
					case CardEffect.IgnoreUnplayable: str += Localization.getString(StrCat.TcgCardEffects, "Ignore Unplayable."); continue;//Ignore Unplayable.
					case CardEffect.RandomPlay: str += Localization.getString(StrCat.TcgCardEffects, "Random Play."); continue;//Random Play.
					// A positive duration field takes precedence over the slot value, so a card
					// that has been counting its duration shows the live count.
					case CardEffect.Duration: str += Localization.getString(StrCat.TcgCardEffects, "Duration %d.", (this.duration > 0 ? this.duration : value)); continue;//Duration.
					case CardEffect.Innate: str += Localization.getString(StrCat.TcgCardEffects, "Innate."); continue;//Innate.
					case CardEffect.EoT_AddCurseToDeck: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Add %s\nto deck.", Localization.getString(StrCat.TcgCardTypes, "Curse")); continue;//EoT: Add a random Curse.
					case CardEffect.EoT_AddPoisonToDeck: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Add %s\nto deck.", Localization.getString(StrCat.TcgCardTypes, "Poison")); continue;//EoT: Add a random Poison.
					case CardEffect.EoT_AddDiseaseToDeck: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Add %s\nto deck.", Localization.getString(StrCat.TcgCardTypes, "Disease")); continue;//EoT: Add a random Disease.
					// Here value is not shown as a number. It is an index into getEffectName, and
					// the resulting name is then localized as a card name.
					case CardEffect.EoT_AddEffectToDeck: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Add %s\nto deck.", Localization.getString(StrCat.TcgCardNames, this.getEffectName(value))); continue;//EoT: Add a random Effect.
					case CardEffect.SoT_AddEntrapToHand: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Add %s\nto hand.", Localization.getString(StrCat.TcgCardNames, "Entrap")); continue;//SoT: Add an Entrap to hand.
					// The five cost lines show the raw surcharge value that getPlayCost adds to
					// the affected cards.
					case CardEffect.AllCardsCostPlus: str += Localization.getString(StrCat.TcgCardEffects, "All cards cost +%d.", value); continue;//All cards cost +X.
					case CardEffect.AttacksCostPlus: str += Localization.getString(StrCat.TcgCardEffects, "Attacks cost +%d.", value); continue;//Attacks cost +X.
					case CardEffect.DefensesCostPlus: str += Localization.getString(StrCat.TcgCardEffects, "Defenses cost +%d.", value); continue;//Defenses cost +X.
					case CardEffect.EnchantsCostPlus: str += Localization.getString(StrCat.TcgCardEffects, "Enchants cost +%d.", value); continue;//Enchants cost +X.
					case CardEffect.SpellsCostPlus: str += Localization.getString(StrCat.TcgCardEffects, "Spells cost +%d.", value); continue;//Spells cost +X.
					// A positive value reads as a reduction by that amount. Zero or less reads as
					// setting the costs of cards in hand to 0.
					case CardEffect.ReduceCardCostsByX: if(value > 0) str += Localization.getString(StrCat.TcgCardEffects, "Reduce card costs by %d.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Reduce the costs of\ncards in hand to 0.", value); continue;//Reduce card costs by X.
					case CardEffect.ImmuneToCurse: str += Localization.getString(StrCat.TcgCardEffects, "Immune to Curse."); continue;//Immune to Curse.
					case CardEffect.ImmuneToPoison: str += Localization.getString(StrCat.TcgCardEffects, "Immune to Poison."); continue;//Immune to Poison.
					case CardEffect.ImmuneToDisease: str += Localization.getString(StrCat.TcgCardEffects, "Immune to Disease."); continue;//Immune to Disease.
					case CardEffect.ImmuneToSilence: str += Localization.getString(StrCat.TcgCardEffects, "Immune to Silence."); continue;//Immune to Silence.
					case CardEffect.ImmuneToBurn: str += Localization.getString(StrCat.TcgCardEffects, "Immune to Burn."); continue;//Immune to X.
					case CardEffect.ImmuneToChill: str += Localization.getString(StrCat.TcgCardEffects, "Immune to Chill."); continue;//Immune to X.
					case CardEffect.ImmuneToShock: str += Localization.getString(StrCat.TcgCardEffects, "Immune to Shock."); continue;//Immune to X.
					case CardEffect.ImmuneToFear: str += Localization.getString(StrCat.TcgCardEffects, "Immune to Fear."); continue;//Immune to X.
					case CardEffect.ImmuneToStun: str += Localization.getString(StrCat.TcgCardEffects, "Immune to Stun."); continue;//Immune to X.
					case CardEffect.CantPlayCards: str += Localization.getString(StrCat.TcgCardEffects, "Can't Play Cards."); continue;//Can't Play Cards.
					case CardEffect.CantPlayAttacks: str += Localization.getString(StrCat.TcgCardEffects, "Can't Play Attacks."); continue;//Can't Play Attacks.
					case CardEffect.CantPlayDefenses: str += Localization.getString(StrCat.TcgCardEffects, "Can't Play Defenses."); continue;//Can't Play Defenses.
					case CardEffect.CantPlayEnchants: str += Localization.getString(StrCat.TcgCardEffects, "Can't Play Enchants."); continue;//Can't Play Enchants.
					case CardEffect.CantPlaySpells: str += Localization.getString(StrCat.TcgCardEffects, "Can't Play Spells."); continue;//Can't Play Spells.
					case CardEffect.MustPlayAttacks: str += Localization.getString(StrCat.TcgCardEffects, "Must Play Attacks."); continue;//Must Play Attacks.
					case CardEffect.MustPlayDefenses: str += Localization.getString(StrCat.TcgCardEffects, "Must Play Defenses."); continue;//Must Play Defenses.
					case CardEffect.MustPlayEnchants: str += Localization.getString(StrCat.TcgCardEffects, "Must Play Enchants."); continue;//Must Play Enchants.
					case CardEffect.MustPlaySpells: str += Localization.getString(StrCat.TcgCardEffects, "Must Play Spells."); continue;//Must Play Spells.
					case CardEffect.SoT_LoseXEnergy: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Lose %d Energy.", value); continue;//SoT: Lose X Energy.
					case CardEffect.EoT_LoseXEnergy: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Lose %d Energy.", value); continue;//EoT: Lose X Energy.
					case CardEffect.DrawXLessCards: str += Localization.getString(StrCat.TcgCardEffects, "Draw %d less cards.", value); continue;//Draw X less cards.
					case CardEffect.CantDrawCards: str += Localization.getString(StrCat.TcgCardEffects, "Can't Draw cards."); continue;//Can't Draw cards.
					// In this and the following count effects, only values above 1 use the numeric
					// template. A value of 1, 0 or below shows the singular text.
					case CardEffect.PeekXCards: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "Peek %d cards.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Peek 1 card."); continue;//Peek X cards.
					case CardEffect.DrawXCards: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "Draw %d cards.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Draw 1 card."); continue;//Draw X cards.
					case CardEffect.SoT_DrawXCards: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "SoT: Draw %d cards.", value); else str += Localization.getString(StrCat.TcgCardEffects, "SoT: Draw 1 card."); continue;//SoT: Draw X cards.
					case CardEffect.EoT_DrawXCards: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "EoT: Draw %d cards.", value); else str += Localization.getString(StrCat.TcgCardEffects, "EoT: Draw 1 card."); continue;//EoT: Draw X cards.
					case CardEffect.CopyXCards: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "Copy %d cards.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Copy 1 card."); continue;//Copy X cards.
					case CardEffect.UpgradeXCards: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "Upgrade %d cards.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Upgrade 1 card."); continue;//Upgrade X cards.
					case CardEffect.UpgradeAllCards: str += Localization.getString(StrCat.TcgCardEffects, "Upgrade all cards\nin your hand."); continue;//CardEffect: Upgrade all cards in your hand.
					case CardEffect.CopyAndUpgradeXCards: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "Copy and Upgrade\n%d cards.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Copy and Upgrade\n1 card."); continue;//Copy and Upgrade X cards.
					case CardEffect.EoT_ReturnToDeck: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Return to deck."); continue;//EoT: Return to deck.
					case CardEffect.EoT_ReturnToHand: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Return to hand."); continue;//EoT: Return to hand.
					case CardEffect.EoT_Discard: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Discard."); continue;//EoT: Discard.
					case CardEffect.DiscardX: str += Localization.getString(StrCat.TcgCardEffects, "Discard %d.", value); continue;//Discard X.
					case CardEffect.EoT_DiscardX: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Discard %d.", value); continue;//EoT: Discard X.
					case CardEffect.DiscardHand: str += Localization.getString(StrCat.TcgCardEffects, "Discard hand."); continue;//Discard hand.
					case CardEffect.EoT_DiscardHand: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Discard hand."); continue;//EoT: Discard hand.
					case CardEffect.ShuffleAllCards: str += Localization.getString(StrCat.TcgCardEffects, "Shuffle all cards."); continue;//Shuffle all cards.
					case CardEffect.TakeAnotherTurn: str += Localization.getString(StrCat.TcgCardEffects, "Take another turn."); continue;//Take another turn.
					case CardEffect.Exhaust: str += Localization.getString(StrCat.TcgCardEffects, "Exhaust."); continue;//Exhaust.
					case CardEffect.EoT_Exhaust: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Exhaust."); continue;//EoT: Exhaust.
					case CardEffect.ExhaustX: str += Localization.getString(StrCat.TcgCardEffects, "Exhaust %d.", value); continue;//Exhaust X.
					case CardEffect.EoT_ExhaustX: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Exhaust %d.", value); continue;//EoT: Exhaust X.
					// The exhaust counts have three cases: above 1 uses the plural with the
					// number, exactly 1 uses the singular, and 0 or less means all cards of that
					// kind.
					case CardEffect.ExhaustXCurses: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "Exhaust %d Curses.", value); else if(value == 1) str += Localization.getString(StrCat.TcgCardEffects, "Exhaust 1 Curse."); else str += Localization.getString(StrCat.TcgCardEffects, "Exhaust all Curses."); continue;//Exhaust X Curses.
					case CardEffect.ExhaustXPoisons: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "Exhaust %d Poisons.", value); else if(value == 1) str += Localization.getString(StrCat.TcgCardEffects, "Exhaust 1 Poison."); else str += Localization.getString(StrCat.TcgCardEffects, "Exhaust all Poisons."); continue;//Exhaust X Poisons.
					case CardEffect.ExhaustXDiseases: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "Exhaust %d Diseases.", value); else if(value == 1) str += Localization.getString(StrCat.TcgCardEffects, "Exhaust 1 Disease."); else str += Localization.getString(StrCat.TcgCardEffects, "Exhaust all Diseases."); continue;//Exhaust X Diseases.
					case CardEffect.ExhaustXEffects: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "Exhaust %d Effects.", value); else if(value == 1) str += Localization.getString(StrCat.TcgCardEffects, "Exhaust 1 Effect."); else str += Localization.getString(StrCat.TcgCardEffects, "Exhaust all Effects."); continue;//Exhaust X Effects.
					case CardEffect.ExhaustDiscards: str += Localization.getString(StrCat.TcgCardEffects, "Exhaust discards."); continue;//Exhaust discards.
					// A positive value removes that much Strength. Zero or less reads as removing
					// all of it.
					case CardEffect.RemoveXStrength: if(value > 0) str += Localization.getString(StrCat.TcgCardEffects, "Remove %d Strength.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Remove all Strength.", value); continue;//Remove X Strength.
					// Power Up follows the three-way pattern: above 1 plural, 1 singular, 0 or
					// less all.
					case CardEffect.RemoveXPowerUp: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "Remove %d Power Ups.", value); else if(value == 1) str += Localization.getString(StrCat.TcgCardEffects, "Remove 1 Power Up.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Remove all Power Ups.", value); continue;//Remove X Power Up.
					case CardEffect.StealEnemyAction: str += Localization.getString(StrCat.TcgCardEffects, "Steal enemy Action.", value); continue;//Steal enemy Action.
					// Unlike the SoT_ and EoT_ damage lines, this value passes through
					// getModifiedDamageToNPC with a null target. While the screen is visible, it
					// therefore includes Strength or Focus and PowerUp, but not the Hidden or
					// unarmoured multipliers. Example: value 4 on an attack with 1 Strength and no
					// PowerUp shows 7.
					case CardEffect.DealXDamage: str += Localization.getString(StrCat.TcgCardEffects, "Deal %d damage.", this.getModifiedDamageToNPC(null, value)); continue;//Deal X damage.
					case CardEffect.SoT_DealXDamage: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Deal %d damage.", value); continue;//SoT: Deal X damage.
					case CardEffect.EoT_DealXDamage: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Deal %d damage.", value); continue;//EoT: Deal X damage.
					// Value here is a percentage of the target's Health. In the printf-style
					// template, %% stands for a literal percent sign.
					case CardEffect.DealDamageEqualToX: str += Localization.getString(StrCat.TcgCardEffects, "Deal damage equal to\n%d%% of target's Health.", value); continue;//Deal damage equal to X% of target's Health.
					// Uses the same modified damage as the single-target line, so the text for
					// hitting all enemies reflects the player's current bonuses.
					case CardEffect.DealXDamageToAll: str += Localization.getString(StrCat.TcgCardEffects, "Deal %d damage to all.", this.getModifiedDamageToNPC(null, value)); continue;//Deal X damage to all.
					case CardEffect.SoT_DealXDamageToAll: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Deal %d damage\nto all.", value); continue;//SoT: Deal X damage to all.
					case CardEffect.EoT_DealXDamageToAll: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Deal %d damage\nto all.", value); continue;//EoT: Deal X damage to all.
					case CardEffect.TakeXDamage: str += Localization.getString(StrCat.TcgCardEffects, "Take %d damage.", value); continue;//Take X damage.
					case CardEffect.SoT_TakeXDamage: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Take %d damage.", value); continue;//SoT: Take X damage.
					case CardEffect.EoT_TakeXDamage: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Take %d damage.", value); continue;//EoT: Take X damage.
					case CardEffect.RestoreXHealth: if(value > 0) str += Localization.getString(StrCat.TcgCardEffects, "Restore %d Health.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Restore Health.", value); continue;//Restore X Health.
					case CardEffect.RestoreXHealthPE: str += Localization.getString(StrCat.TcgCardEffects, "Restore %d Health\nper enemy.", value); continue;//Restore X Health per enemy.
					case CardEffect.SoT_RestoreXHealth: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Restore %d Health.", value); continue;//SoT: Restore X Health.
					case CardEffect.EoT_RestoreXHealth: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Restore %d Health.", value); continue;//EoT: Restore X Health.
					case CardEffect.EoT_RestoreXHealthPE: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Restore %d Health\nper unused Energy.", value); continue;//EoT: Restore X Health per unused Energy.
					case CardEffect.RestoreXHealthOnAttack: str += Localization.getString(StrCat.TcgCardEffects, "Restore %d Health on\nAttack.", value); continue;//Restore X Health on Attack.
					// Value is the percentage of Max Health restored on death.
					case CardEffect.OD_RestoreXHealth: str += Localization.getString(StrCat.TcgCardEffects, "OD: Restore %d%% of\nMax Health.", value); continue;//On Death: Restore X% of Health.
					case CardEffect.RestoreXEnergy: if(value > 0) str += Localization.getString(StrCat.TcgCardEffects, "Restore %d Energy.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Restore Energy.", value); continue;//Restore X Energy.
					// Value is the number of cards needed per Energy restored, so 3 reads as 1
					// Energy for every 3 cards. The four type-specific lines below work the same
					// way.
					case CardEffect.CardsRestoreEnergy: str += Localization.getString(StrCat.TcgCardEffects, "Restore 1 Energy for\nevery %d cards.", value); continue;//Restore 1 Energy for every X cards.
					case CardEffect.AttacksRestoreEnergy: str += Localization.getString(StrCat.TcgCardEffects, "Restore 1 Energy for\nevery %d Attacks.", value); continue;//Restore 1 Energy for every X Attacks.
					case CardEffect.DefensesRestoreEnergy: str += Localization.getString(StrCat.TcgCardEffects, "Restore 1 Energy for\nevery %d Defenses.", value); continue;//Restore 1 Energy for every X Defenses.
					case CardEffect.EnchantsRestoreEnergy: str += Localization.getString(StrCat.TcgCardEffects, "Restore 1 Energy for\nevery %d Enchants.", value); continue;//Restore 1 Energy for every X Enchants.
					case CardEffect.SpellsRestoreEnergy: str += Localization.getString(StrCat.TcgCardEffects, "Restore 1 Energy for\nevery %d Spells.", value); continue;//Restore 1 Energy for every X Spells.
					// These two lines describe the factors that getModifiedDamageToNPC applies,
					// such as 3 for triple damage. A factor of 1 or less has no effect there.
					case CardEffect.MultiIfHidden: str += Localization.getString(StrCat.TcgCardEffects, "%dx if Hidden.", value); continue;//Multi if Hidden.
					case CardEffect.MultiVsUnarmoured: str += Localization.getString(StrCat.TcgCardEffects, "%dx vs Unarmoured.", value); continue;//Multi vs Unarmoured.
					case CardEffect.ExtraAttacks: str += Localization.getString(StrCat.TcgCardEffects, "Extra Attacks."); continue;//Extra Attacks.
					// A positive value is shown as a Health percentage threshold for the kill.
					// Zero or less shows an unconditional kill. The other InstantKill lines use
					// the same rule.
					case CardEffect.InstantKill: if(value > 0) str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill at %d%%.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill."); continue;//Instant Kill.
					case CardEffect.InstantKillDaemon: if(value > 0) str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill Daemon\nat %d%%.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill Daemon."); continue;//Instant Kill Daemon.
					case CardEffect.InstantKillUndead: if(value > 0) str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill Undead\nat %d%%.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill Undead."); continue;//Instant Kill Undead.
					case CardEffect.InstantKillHolyWater: if(value > 0) str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill Undead\n or Daemon at %d%%.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill Undead\n or Daemon."); continue;//Instant Kill Undead or Daemon.
					case CardEffect.InstantKillAll: if(value > 0) str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill all at %d%%.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill all."); continue;//Instant Kill all.
					case CardEffect.InstantKillDaemons: if(value > 0) str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill all\nDaemons at %d%%.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill all\nDaemons."); continue;//Instant Kill all Daemons.
					case CardEffect.InstantKillUndeads: if(value > 0) str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill all\nUndeads at %d%%.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Instant Kill all\nUndeads."); continue;//Instant Kill all Undeads.
					case CardEffect.RequiresSoulGem: str += Localization.getString(StrCat.TcgCardEffects, "Requires Soul Gem.", value); continue;//Requires Soul Gem.
					// Above 1 shows the number of Soul Gems gained. Any other value shows one.
					case CardEffect.OK_GainXSoulGem: if(value > 1) str += Localization.getString(StrCat.TcgCardEffects, "On Kill: Gain %d\nSoul Gems.", value); else str += Localization.getString(StrCat.TcgCardEffects, "On Kill: Gain 1\nSoul Gem."); continue;//On Kill: Gain Soul Gem.
					// A positive value breaks that much Armour. Zero or less shows the plain text
					// without a number.
					case CardEffect.BreakXArmour: if(value > 0) str += Localization.getString(StrCat.TcgCardEffects, "Break %d Armour.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Break Armour.", value); continue;//Break X Armour.
					case CardEffect.ReflectXDamage: str += Localization.getString(StrCat.TcgCardEffects, "Reflect %d%% damage.", value); continue;//Reflect X% damage.
					case CardEffect.GainXArmour: str += Localization.getString(StrCat.TcgCardEffects, "Gain %d Armour.", value); continue;//Gain X Armour.
					case CardEffect.SoT_GainXArmour: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Gain %d Armour.", value); continue;//SoT: Gain X Armour.
					case CardEffect.EoT_GainXArmour: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Gain %d Armour.", value); continue;//EoT: Gain X Armour.
					case CardEffect.EoT_GainUpToXArmour: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Gain up to %d\nArmour, the lower\nyour Health.", value); continue;//EoT: Gain up to X Armour, the lower your Health.
					case CardEffect.GainXEvasion: str += Localization.getString(StrCat.TcgCardEffects, "Gain %d Evasion.", value); continue;//Gain X Evasion.
					case CardEffect.SoT_GainXEvasion: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Gain %d Evasion.", value); continue;//SoT: Gain X Evasion.
					case CardEffect.EoT_GainXEvasion: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Gain %d Evasion.", value); continue;//EoT: Gain X Evasion.
					case CardEffect.GainXResist: str += Localization.getString(StrCat.TcgCardEffects, "Gain %d Resist.", value); continue;//Gain X Resist.
					case CardEffect.SoT_GainXResist: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Gain %d Resist.", value); continue;//SoT: Gain X Resist.
					case CardEffect.EoT_GainXResist: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Gain %d Resist.", value); continue;//EoT: Gain X Resist.
					case CardEffect.GainXHidden: str += Localization.getString(StrCat.TcgCardEffects, "Gain %d Hidden.", value); continue;//Gain X Hidden.
					case CardEffect.SoT_GainXHidden: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Gain %d Hidden.", value); continue;//SoT: Gain X Hidden.
					case CardEffect.EoT_GainXHidden: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Gain %d Hidden.", value); continue;//EoT: Gain X Hidden.
					case CardEffect.GainXDecoy: str += Localization.getString(StrCat.TcgCardEffects, "Gain %d Decoy.", value); continue;//Gain X Decoy.
					case CardEffect.SoT_GainXDecoy: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Gain %d Decoy.", value); continue;//SoT: Gain X Decoy.
					case CardEffect.EoT_GainXDecoy: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Gain %d Decoy.", value); continue;//EoT: Gain X Decoy.
					case CardEffect.GainXSpikes: str += Localization.getString(StrCat.TcgCardEffects, "Gain %d Spikes.", value); continue;//Gain X Spikes.
					case CardEffect.SoT_GainXSpikes: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Gain %d Spikes.", value); continue;//SoT: Gain X Spikes.
					case CardEffect.EoT_GainXSpikes: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Gain %d Spikes.", value); continue;//EoT: Gain X Spikes.
					case CardEffect.GainXPowerUp: str += Localization.getString(StrCat.TcgCardEffects, "Gain %d Power Up.", value); continue;//Gain X Power Up.
					case CardEffect.SoT_GainXPowerUp: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Gain %d Power Up.", value); continue;//SoT: Gain X Power Up.
					case CardEffect.EoT_GainXPowerUp: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Gain %d Power Up.", value); continue;//EoT: Gain X Power Up.
					case CardEffect.GainXStrength: str += Localization.getString(StrCat.TcgCardEffects, "Gain %d Strength.", value); continue;//Gain X Strength.
					case CardEffect.SoT_GainXStrength: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Gain %d Strength.", value); continue;//SoT: Gain X Strength.
					case CardEffect.EoT_GainXStrength: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Gain %d Strength.", value); continue;//EoT: Gain X Strength.
					case CardEffect.GainXFocus: str += Localization.getString(StrCat.TcgCardEffects, "Gain %d Focus.", value); continue;//Gain X Focus.
					case CardEffect.SoT_GainXFocus: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Gain %d Focus.", value); continue;//SoT: Gain X Focus.
					case CardEffect.EoT_GainXFocus: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Gain %d Focus.", value); continue;//EoT: Gain X Focus.
					case CardEffect.GainXHealth: str += Localization.getString(StrCat.TcgCardEffects, "Gain %d Health.", value); continue;//Gain X Health.
					case CardEffect.SoT_GainXHealth: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Gain %d Health.", value); continue;//SoT: Gain X Health.
					case CardEffect.EoT_GainXHealth: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Gain %d Health.", value); continue;//EoT: Gain X Health.
					case CardEffect.GainXEnergy: str += Localization.getString(StrCat.TcgCardEffects, "Gain %d Energy.", value); continue;//Gain X Energy.
					case CardEffect.SoT_GainXEnergy: str += Localization.getString(StrCat.TcgCardEffects, "SoT: Gain %d Energy.", value); continue;//SoT: Gain X Energy.
					case CardEffect.EoT_GainXEnergy: str += Localization.getString(StrCat.TcgCardEffects, "EoT: Gain %d Energy.", value); continue;//EoT: Gain X Energy.
					case CardEffect.IgnoreDefenses: str += Localization.getString(StrCat.TcgCardEffects, "Ignore Defenses."); continue;//Ignore Defenses.
					case CardEffect.IgnoreArmour: str += Localization.getString(StrCat.TcgCardEffects, "Ignore Armour."); continue;//Ignore Armour.
					case CardEffect.IgnoreEvasion: str += Localization.getString(StrCat.TcgCardEffects, "Ignore Evasion."); continue;//Ignore Evasion.
					case CardEffect.IgnoreHidden: str += Localization.getString(StrCat.TcgCardEffects, "Ignore Hidden."); continue;//Ignore Hidden.
					case CardEffect.IgnoreSpikes: str += Localization.getString(StrCat.TcgCardEffects, "Ignore Spikes."); continue;//Ignore Spikes.
					case CardEffect.AttacksIgnoreArmour: str += Localization.getString(StrCat.TcgCardEffects, "Attacks Ignore Armour."); continue;//Attacks Ignore Armour.
					case CardEffect.AttacksIgnoreEvasion: str += Localization.getString(StrCat.TcgCardEffects, "Attacks Ignore Evasion."); continue;//Attacks Ignore Evasion.
					case CardEffect.AttacksIgnoreHidden: str += Localization.getString(StrCat.TcgCardEffects, "Attacks Ignore Hidden."); continue;//Attacks Ignore Hidden.
					case CardEffect.AttacksIgnoreSpikes: str += Localization.getString(StrCat.TcgCardEffects, "Attacks Ignore Spikes."); continue;//Attacks Ignore Spikes.
					case CardEffect.SpellsIgnoreArmour: str += Localization.getString(StrCat.TcgCardEffects, "Spells Ignore Armour."); continue;//Spells Ignore Armour.
					case CardEffect.SpellsIgnoreEvasion: str += Localization.getString(StrCat.TcgCardEffects, "Spells Ignore Evasion."); continue;//Spells Ignore Evasion.
					case CardEffect.SpellsIgnoreHidden: str += Localization.getString(StrCat.TcgCardEffects, "Spells Ignore Hidden."); continue;//Spells Ignore Hidden.
					case CardEffect.OrbSpellsHitAll: str += Localization.getString(StrCat.TcgCardEffects, "Orb spells hit all."); continue;//Orb spells hit all.
					case CardEffect.ApplyXAgony: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Agony.", value); continue;//Apply X Agony.
					case CardEffect.ApplyXAgonyToAll: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Agony to all.", value); continue;//Apply X Agony to all.
					// The on-attack apply effects read value as an interval: 3 shows every 3rd
					// attack, 2 shows every 2nd, and any other value shows every attack.
					case CardEffect.ApplyAgonyOnAttack: if(value == 3) str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Agony on\nevery 3rd Attack.", value); else if(value == 2) str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Agony on\nevery 2nd Attack.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Agony on\nAttack.", value); continue;//Apply 1 Agony on Attack.
					case CardEffect.ApplyXBurn: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Burn.", value); continue;//Apply X Burn.
					case CardEffect.ApplyXBurnToAll: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Burn to all.", value); continue;//Apply X Burn to all.
					case CardEffect.ApplyBurnOnAttack: if(value == 3) str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Burn on\nevery 3rd Attack.", value); else if(value == 2) str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Burn on\nevery 2nd Attack.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Burn on\nAttack.", value); continue;//Apply 1 Burn on Attack.
					case CardEffect.ApplyXWound: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Wound.", value); continue;//Apply X Wound.
					case CardEffect.ApplyXWoundToAll: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Wound to all.", value); continue;//Apply X Wound to all.
					case CardEffect.ApplyWoundOnAttack: if(value == 3) str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Wound on\nevery 3rd Attack.", value); else if(value == 2) str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Wound on\nevery 2nd Attack.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Wound on\nAttack.", value); continue;//Apply 1 Wound on Attack.
					case CardEffect.ApplyXCharm: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Charm.", value); continue;//Apply X Charm.
					case CardEffect.ApplyXCharmToAll: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Charm to all.", value); continue;//Apply X Charm to all.
					case CardEffect.ApplyXCharmToDaemon: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Charm to\nDaemon.", value); continue;//Apply X Charm to Daemon.
					case CardEffect.ApplyCharmOnAttack: if(value == 3) str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Charm on\nevery 3rd Attack.", value); else if(value == 2) str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Charm on\nevery 2nd Attack.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Charm on\nAttack.", value); continue;//Apply 1 Charm on Attack.
					case CardEffect.ApplyXDaze: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Daze.", value); continue;//Apply X Daze.
					case CardEffect.ApplyXDazeToAll: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Daze to all.", value); continue;//Apply X Daze to all.
					case CardEffect.ApplyDazeOnAttack: if(value == 3) str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Daze on\nevery 3rd Attack.", value); else if(value == 2) str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Daze on\nevery 2nd Attack.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Daze on\nAttack.", value); continue;//Apply 1 Daze on Attack.
					case CardEffect.ApplyXMorph: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Morph.", value); continue;//Apply X Morph.
					case CardEffect.ApplyXMorphToAll: str += Localization.getString(StrCat.TcgCardEffects, "Apply %d Morph to all.", value); continue;//Apply X Morph to all.
					case CardEffect.ApplyMorphOnAttack: if(value == 3) str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Morph on\nevery 3rd Attack.", value); else if(value == 2) str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Morph on\nevery 2nd Attack.", value); else str += Localization.getString(StrCat.TcgCardEffects, "Apply 1 Morph on\nAttack.", value); continue;//Apply 1 Morph on Attack.
				}
			}
			return str;
		}
		
		/// <summary>
		/// Maps indexes 0 to 10 to fixed status names, used as card-name keys by the
		/// EoT_AddEffectToDeck description.
		/// </summary>
		private string getEffectName(int index) {
			switch(index) {
				case 0: return "Burn";
				case 1: return "Chill";
				case 2: return "Deform";
				case 3: return "Fear";
				case 4: return "Enfeeble";
				case 5: return "Shock";
				case 6: return "Sleep";
				case 7: return "Stun";
				case 8: return "Swell";
				case 9: return "Weaken";
				case 10: return "Wound";
				// Any index outside 0 to 10 gives null.
				default: return null;
			}
		}
		
	}//Card
}
