/*
 * Charm items: carried trinkets known by name, with an optional long effect code that selects
 * their description and loot tip. The effect is saved by toXMLTree and read by fromXMLNode, but
 * only when it is positive. getDesc and getLootTipString branch on the effect together with the
 * charm's name and whether it is identified. The cursed and blessed flags are forced off whatever
 * the caller passes. createCharmList builds the template list and adds some charms only when the
 * Singletons THE_HOARD or BLOODLINES switches are on.
 */
using System;
using Rogue.Logic.Knowledge;
using Jaldalin.XML;

namespace Rogue.Logic.Items {
	public class Charm : Item {
		/// <summary>
		/// Effect code that getDesc and getLootTipString compare with literal values and with
		/// Item's constants. A value of 0 means no effect.
		/// </summary>
		private long effect;

		public Charm () : base(ItemType.Charm) {
		}

		/// <summary>
		/// Copies through the base Item copy constructor, then copies the effect code.
		/// </summary>
		public Charm (Charm charm) : base((Item)charm) {
			this.effect = charm.effect;
		}

		/// <summary>
		/// Unlike Arrow and Coin, this constructor does not call setIdentified after loading.
		/// </summary>
		public Charm (XMLNode node) : base(ItemType.Charm) {
			this.fromXMLNode(node);
		}

		public override Item duplicate () {
			return new Charm(this);
		}

		/// <summary>
		/// The effect attribute is written only when positive, so zero and negative codes leave no
		/// trace in the tree. Reading such a tree back leaves the field unchanged, which is 0 for a
		/// new charm.
		/// </summary>
		public override XMLTree toXMLTree () {
			XMLTree tree = base.toXMLTree();
			if(this.effect > 0) {
				tree.getRoot().addAttribute("effect", this.effect.ToString());
			}
			return tree;
		}

		public override void fromXMLNode(XMLNode node) {
			base.fromXMLNode(node);
			if(node != null && node.getAttribute("effect") != null) {
				this.effect = node.getLongAttribute("effect");
			}
		}

		/// <summary>
		/// Every unidentified charm shows the name stored under the key "Charm", so the displayed
		/// name does not tell charms apart.
		/// </summary>
		public override string getLocalizedName () {
			if(this.isIdentified()) {
				return Localization.getString(StrCat.CharmNames, this.getName());
			} else {
				return Localization.getString(StrCat.CharmNames, "Charm");
			}
		}

		/// <summary>
		/// Three cases. Identified with a positive effect gives that effect's description.
		/// Identified without an effect gives the CharmEffects text for the name. Unidentified
		/// gives the CharmDescs text for the name.
		/// </summary>
		public override string getDesc () {
			if(this.isIdentified() && this.effect > 0) {
				// Effect values are matched against 128 and a run of Item constants. Each match
				// leads to a fixed key in RingDescs or CharmEffects. C# case labels must be
				// constants, so these Item members are compile-time constants.
				switch(this.effect) {
					case 128L:
						return Localization.getString(StrCat.RingDescs, "BlessedEvasion");
					case Item.CURSED:
						return Localization.getString(StrCat.CharmEffects, "BlessedFamiliar");
					case Item.UNIQUE:
						return Localization.getString(StrCat.RingDescs, "BlessedHaste");
					case Item.IDENTIFIED:
						return Localization.getString(StrCat.CharmEffects, "BlessedOutcasts");
					case Item.FRAGILE:
						return Localization.getString(StrCat.RingDescs, "BlessedBloodlust");
					case Item.BURNABLE:
						return Localization.getString(StrCat.RingDescs, "BlessedScholars");
					case Item.SHOCKABLE:
						return Localization.getString(StrCat.RingDescs, "BlessedSustenance");
					case Item.THROWABLE:
						return Localization.getString(StrCat.RingDescs, "BlessedCracking");
					case Item.SHOOTABLE:
						return Localization.getString(StrCat.RingDescs, "BlessedConversion");
					case Item.STACKABLE:
						return Localization.getString(StrCat.RingDescs, "BlessedNoobery");
					case Item.WIELDABLE:
						return Localization.getString(StrCat.RingDescs, "BlessedShadows");
					case Item.WEARABLE:
						return Localization.getString(StrCat.RingDescs, "BlessedShielding");
					case Item.READABLE:
						return Localization.getString(StrCat.RingDescs, "BlessedUnderdog");
					default:
						// Any other positive effect is passed to Rings.getDesc.
						return Rings.getDesc(this.effect);
				}
			} else if(this.isIdentified()) {
				return Localization.getString(StrCat.CharmEffects, this.getName());
			} else {
				return Localization.getString(StrCat.CharmDescs, this.getName());
			}
		}
		
		public long getEffect () {
			return this.effect;
		}
		
		public void setEffect (long effect) {
			this.effect = effect;
		}
		
		public override void setCursed (bool state) {
			//charms don't go wild
			base.setCursed(false);
		}
		
		public override void setBlessed (bool state) {
			//charms don't go bland
			base.setBlessed(false);
		}
		
		/// <summary>
		/// Only identified charms with a non-null name get a tip, and only three names have one.
		/// Anything else returns null, including a Third Leg whose effect matches no branch.
		/// </summary>
		public override string getLootTipString () {
			String name = this.getName();
			if(name != null && this.isIdentified()) {
				if(name.CompareTo("Third Leg of the Imp") == 0) {
					// Third Leg of the Imp shows a bonus chosen by its effect code. For example, 1
					// gives +1 Agility and 64 gives 2 to each of fire, frost and shock resistance.
					if(this.effect == 1L) {
						return Localization.getString(StrCat.LootTips, "+%d Agility", new object[]{1});
					} else if(this.effect == 4L) {
						return Localization.getString(StrCat.LootTips, "+%d Strength", new object[]{1});
					} else if(this.effect == 8L) {
						return Localization.getString(StrCat.LootTips, "+%d Stamina", new object[]{1});
					} else if(this.effect == 16L) {
						return Localization.getString(StrCat.LootTips, "+%d Charisma", new object[]{1});
					} else if(this.effect == 32L) {
						return Localization.getString(StrCat.LootTips, "Max Parry Modifier: +%d", new object[]{2});
					} else if(this.effect == 64L) {
						return Localization.getString(StrCat.LootTips, "Fire Resistance: %d", new object[]{2})+"\n"
							+Localization.getString(StrCat.LootTips, "Frost Resistance: %d", new object[]{2})+"\n"
							+Localization.getString(StrCat.LootTips, "Shock Resistance: %d", new object[]{2});
					} else if(this.effect == 128L) {
						return Localization.getString(StrCat.LootTips, "Max Block Modifier: +%d", new object[]{2})+"\n"
							+Localization.getString(StrCat.LootTips, "Max Dodge Modifier: +%d", new object[]{2})+"\n"
							+Localization.getString(StrCat.LootTips, "Max Parry Modifier: +%d", new object[]{2});
					} else if(this.effect == Item.BLESSED) {
						// The health bonus scales with the player and needs Singletons.player to
						// be set. A base health multiplier of 3 shows 6.
						return Localization.getString(StrCat.LootTips, "Increase Health: %d"
							, new object[]{2*Singletons.player.getBaseHealthMultiplier()});
					} else if(this.effect == Item.DAMAGED) {
						return Localization.getString(StrCat.LootTips, "Fire Resistance: %d", new object[]{1})+"\n"
							+Localization.getString(StrCat.LootTips, "Frost Resistance: %d", new object[]{1})+"\n"
							+Localization.getString(StrCat.LootTips, "Shock Resistance: %d", new object[]{1});
					} else if(this.effect == Item.INSPECTED) {
						return Localization.getString(StrCat.LootTips, "Disease Resistance: %d", new object[]{2})+"\n"
							+Localization.getString(StrCat.LootTips, "Poison Resistance: %d", new object[]{2});
					} else if(this.effect == Item.DAMAGABLE) {
						// Regeneration shows 2 plus twice the player's modifier, so a modifier of
						// 1 shows 4. This also needs Singletons.player.
						return Localization.getString(StrCat.LootTips, "Regeneration: %d"
							, new object[]{2+2*Singletons.player.getRegenerationModifier()});
					} else if(this.effect == Item.UNBREAKABLE) {
						return Localization.getString(StrCat.LootTips, "Disease Resistance: %d", new object[]{1})+"\n"
							+Localization.getString(StrCat.LootTips, "Poison Resistance: %d", new object[]{1});
					} else if(this.effect == Item.FREEZABLE) {
						return Localization.getString(StrCat.LootTips, "+%d Light Radius", new object[]{1})+"\n"
							+Localization.getString(StrCat.LootTips, "+%d Search Radius", new object[]{1});
					}
				} else if(name.CompareTo("Black Meistercard") == 0) {
					// The card's remaining credits are its subData, which createCharmList starts
					// at 3.
					return Localization.getString(StrCat.LootTips, "Credits remaining: %d", new object[]{this.getSubData()});
				} else if(name.CompareTo("Time Dilation Device") == 0) {
					// A subData of 1 reads as Odd; every other value, 0 included, reads as Even.
					if(this.getSubData() == 1) {
						return Localization.getString(StrCat.LootTips, "Current setting: Odd");
					} else {
						return Localization.getString(StrCat.LootTips, "Current setting: Even");
					}
				}
			}
			return null;
		}

		/*===============
		 * Static methods
		 ===============*/
		public static XMLTree createCharmList () {
			// This list has probability 0. Every template below that sets a probability uses 1.
			XMLTree list = new XMLTree("<list name=\"Charm list\" probability=\"0\"/>");
			
			// Each charm is serialized right after setup. None of them sets an effect or
			// properties, so every template has effect 0 and writes no effect attribute.
			Charm charm = null;
			
			charm = new Charm();
			charm.setName("Lucky Number Seven");
			charm.setImageIndex(128);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Fluffy Rabbit's Foot");
			charm.setImageIndex(129);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());

			charm = new Charm();
			charm.setName("Fragment of Volcanus");
			charm.setImageIndex(130);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Fragment of Aquarius");
			charm.setImageIndex(131);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Fragment of Aetherus");
			charm.setImageIndex(132);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Fragment of Terranus");
			charm.setImageIndex(133);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Eye of the Beholder");
			charm.setImageIndex(134);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());

			charm = new Charm();
			charm.setName("Crystal Tear of a Maiden");
			charm.setImageIndex(135);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());

			charm = new Charm();
			charm.setName("Misplaced Dragon Egg");
			charm.setImageIndex(136);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());

			charm = new Charm();
			charm.setName("Pulsating Daemon's Heart");
			charm.setImageIndex(137);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());

			charm = new Charm();
			charm.setName("Book of Fading Memories");
			charm.setImageIndex(138);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());

			charm = new Charm();
			charm.setName("Manuscript of Knowledge");
			charm.setImageIndex(139);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());

			charm = new Charm();
			charm.setName("High Capacity Quiver");
			charm.setImageIndex(140);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Third Leg of the Imp");
			charm.setImageIndex(141);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());

			charm = new Charm();
			charm.setName("Stone of Arcane Power");
			charm.setImageIndex(142);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Star Spangled Cap");
			charm.setImageIndex(143);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Glove of Liberalism");
			charm.setImageIndex(160);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Wristband of Liberalism");
			charm.setImageIndex(161);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Black Meistercard");
			charm.setImageIndex(162);
			charm.setProbability(1);
			// The only template with subData, which is the starting credit count shown by
			// getLootTipString.
			charm.setSubData(3);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Deadly Ghoul Tooth");
			charm.setImageIndex(163);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Mad Torque Slingshot");
			charm.setImageIndex(164);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Duelist's Wristbow");
			charm.setImageIndex(165);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Uberlyft's Lost Shoe");
			charm.setImageIndex(166);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Creepy Stone Face");
			charm.setImageIndex(167);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Golden Chastity Key");
			charm.setImageIndex(168);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Loose Weapon Chain");
			charm.setImageIndex(169);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Time Dilation Device");
			charm.setImageIndex(170);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Fishing Hook and Line");
			charm.setImageIndex(171);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			charm = new Charm();
			charm.setName("Fairy Jizzed Bull Horn");
			charm.setImageIndex(172);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());

			charm = new Charm();
			charm.setName("Engraved Pyramidion");
			charm.setImageIndex(173);
			charm.setProbability(1);
			charm.setSize(1, 1);
			list.getRoot().addChild(charm.toXMLTree().getRoot());
			
			// These two are added only when Singletons.THE_HOARD is true.
			if(Singletons.THE_HOARD) {
				charm = new Charm();
				charm.setName("Infinite Flask");
				charm.setImageIndex(174);
				charm.setProbability(1);
				charm.setSize(1, 1);
				list.getRoot().addChild(charm.toXMLTree().getRoot());
				
				charm = new Charm();
				charm.setName("Scribe's Tools");
				charm.setImageIndex(175);
				charm.setProbability(1);
				charm.setSize(1, 1);
				list.getRoot().addChild(charm.toXMLTree().getRoot());
			}
			
			// These three are added only when Singletons.BLOODLINES is true. They set no
			// probability, so they keep the base default.
			if(Singletons.BLOODLINES) {
				charm = new Charm();
				charm.setName("Dirty Diary");
				charm.setImageIndex(1152);
				charm.setSize(1, 1);
				list.getRoot().addChild(charm.toXMLTree().getRoot());
				
				charm = new Charm();
				charm.setName("Ernie's Hat");
				charm.setImageIndex(1153);
				charm.setSize(1, 1);
				list.getRoot().addChild(charm.toXMLTree().getRoot());
				
				charm = new Charm();
				charm.setName("Lesco's Boot");
				charm.setImageIndex(1154);
				charm.setSize(1, 1);
				list.getRoot().addChild(charm.toXMLTree().getRoot());
			}
			
			return list;
		}
	}
}
