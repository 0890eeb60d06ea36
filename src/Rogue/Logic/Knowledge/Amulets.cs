/*
 * Defines the amulet kinds as single-bit long flags, a static table of data for each kind, and
 * what each amulet does when used. A used amulet comes in through handleAmuletHit when aimed at a
 * tile or through handleAmuletHitOnItem when aimed at an item. Either way the cooldown resets, a
 * cursed amulet miscasts, and otherwise the effect flag picks one handler before handleAmuletBreak
 * rolls for wear. The lookup methods turn a flag into a table row through BitDefines.getBit, so
 * initStaticData must fill DATA before any of them runs. Equipment changes go through
 * checkAndUpdateArcaneSpells and checkAmuletOfNecromancy, which grant or withdraw the player's
 * imbued spell and their undead allies.
 */
using System;
using System.Collections.Generic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Jaldalin.Utils;

namespace Rogue.Logic.Knowledge
{
	/// <summary>
	/// Keeps a set of amulet flags through the BitStorage base, and holds all amulet rules as
	/// static members that work on a single flag value.
	/// </summary>
	public class Amulets: BitStorage
	{
		/// <summary>
		/// Each kind is one bit, and the bit positions follow the row order of the table built in
		/// initStaticData, so bit 0 is the Abjuration row and bit 29 is the Wizardry row.
		/// </summary>
		public const long ABJURATION = 1L << 0;
		public const long ASPHYXIA = 1L << 1;
		public const long CONJURATION = 1L << 2;
		public const long DIVINATION = 1L << 3;
		public const long ENCHANTMENT = 1L << 4;
		public const long EVOCATION = 1L << 5;
		public const long EXHAUSTION = 1L << 6;
		public const long FIRE_WARD = 1L << 7;
		public const long FREE_ACTION = 1L << 8;
		public const long FROST_WARD = 1L << 9;
		public const long GHOST_FORM = 1L << 10;
		public const long ILLUSION = 1L << 11;
		public const long NECROMANCY = 1L << 12;
		public const long NINE_LIVES = 1L << 13;
		public const long PESTILENCE = 1L << 14;
		public const long PROTECTION = 1L << 15;
		public const long REFLECTION = 1L << 16;
		public const long SEVEN_KEYS = 1L << 17;
		public const long SHOCK_WARD = 1L << 18;
		public const long STONE_FORM = 1L << 19;
		public const long TRANSMUTATION = 1L << 20;
		public const long YENDOR = 1L << 21;
		public const long BATTLEMAGE = 1L << 22;
		public const long DOMINATION = 1L << 23;
		public const long GEOMANCY = 1L << 24;
		public const long RADIANCE = 1L << 25;
		public const long SACRIFICE = 1L << 26;
		public const long SUBMISSION = 1L << 27;
		public const long UBERLYFT = 1L << 28;
		public const long WIZARDRY = 1L << 29;
		
		public const long AMULET_MASK = 0x3FFFFFFF;
		public const long SPELL_MASK  = 0x2110183D;
		public const long CURSE_MASK  = 0x08084042;
		
		/// <summary>
		/// Table size, set by initStaticData. It stays 0 until that runs.
		/// </summary>
		public static int ENTRIES;
		/// <summary>
		/// Stays null until initStaticData assigns it, so any lookup before then throws
		/// NullReferenceException.
		/// </summary>
		private static AmuletData[] DATA;
		
		/// <summary>
		/// Aura indices run from 0 to RADIANCE_TYPES - 1, one index for each aura constant below.
		/// </summary>
		public const int RADIANCE_TYPES = 5;
		public const int FIRE_AURA    = 0;
		public const int FROST_AURA   = 1;
		public const int SHOCK_AURA   = 2;
		public const int POISON_AURA  = 3;
		public const int DISEASE_AURA = 4;
		
		/// <summary>
		/// All three constructors pass straight to BitStorage: an empty set, a set from a raw bit
		/// value, or a set copied from another Amulets.
		/// </summary>
		public Amulets(): base() { }
		public Amulets(long known): base(known) { }
		public Amulets(Amulets amulets): base(amulets) { }
		
		/// <summary>
		/// Reports how many kinds the stored bits can cover, which is the table length after
		/// initStaticData.
		/// </summary>
		public override int getEntries()
		{
			return ENTRIES;
		}
		
		/// <summary>
		/// Builds the table anew on each call and replaces DATA and ENTRIES. The second value in
		/// each row is the same spell flag that getImbuedSpell returns for that kind, and 0L marks
		/// a kind with no imbued spell.
		/// </summary>
		public static void initStaticData()
		{
			AmuletData[] data = new AmuletData[] {
				new AmuletData("Amulet of Abjuration",     1L << 30,       250, 1, 120),
				new AmuletData("Amulet of Asphyxia",       0L,               0, 2,   0),
				new AmuletData("Amulet of Conjuration",    1L << 31,       250, 1, 120),
				new AmuletData("Amulet of Divination",     1L << 32,       250, 1,  30),
				new AmuletData("Amulet of Enchantment",    1L << 33,       250, 1, 120),
				new AmuletData("Amulet of Evocation",      1L << 34,       250, 1,  90),
				new AmuletData("Amulet of Exhaustion",     0L,               0, 2,   0),
				new AmuletData("Amulet of Fire Ward",      0L,             150, 3,   0),
				new AmuletData("Amulet of Free Action",    0L,             250, 1,   0),
				new AmuletData("Amulet of Frost Ward",     0L,             150, 3,   0),
				new AmuletData("Amulet of Ghost Form",     0L,             175, 2,   0),
				new AmuletData("Amulet of Illusion",       1L << 35,       150, 1,  60),
				new AmuletData("Amulet of Necromancy",     1L << 36,       250, 1, 120),
				new AmuletData("Amulet of Nine Lives",     0L,             200, 2,   0),
				new AmuletData("Amulet of Pestilence",     0L,               0, 2,   0),
				new AmuletData("Amulet of Protection",     0L,             125, 3,   0),
				new AmuletData("Amulet of Reflection",     0L,             200, 2,   0),
				new AmuletData("Amulet of Seven Keys",     0L,             200, 2,   0),
				new AmuletData("Amulet of Shock Ward",     0L,             150, 3,   0),
				new AmuletData("Amulet of Stone Form",     0L,               0, 2,   0),
				new AmuletData("Amulet of Transmutation",  1L << 37,       250, 1,  30),
				new AmuletData("Amulet of Yendor",         0L,             100, 5,   0),
				new AmuletData("Amulet of Battlemage",     0L,             200, 2,   0),
				new AmuletData("Amulet of Domination",     0L,             250, 2,   0),
				new AmuletData("Amulet of Geomancy",       1L << 38,       250, 1,  30),
				new AmuletData("Amulet of Radiance",       0L,             200, 2,   0),
				new AmuletData("Amulet of Sacrifice",      0L,             150, 1,   0),
				new AmuletData("Amulet of Submission",     0L,               0, 2,   0),
				new AmuletData("Amulet of Uberlyft",       0L,             250, 1,   0),
				new AmuletData("Amulet of Wizardry",       1L << 39,       250, 1,  30)
			};
			
			DATA = data;
			ENTRIES = data.Length;
		}
		
		/// <summary>
		/// If the flag maps to no row, this returns null. The same range check guards each lookup
		/// below, and the numeric lookups fall back to 0 instead of null.
		/// </summary>
		public static string getName(long amulet)
		{
			int eff = BitDefines.getBit(amulet);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].name;
			
			return null;
		}
		
		public static string getLocalizedName(long amulet)
		{
			int eff = BitDefines.getBit(amulet);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].localized;
			
			return null;
		}
		
		public static string getUpperCaseName(long amulet)
		{
			int eff = BitDefines.getBit(amulet);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].uppercase;
			
			return null;
		}
		
		public static string getLowerCaseName(long amulet)
		{
			int eff = BitDefines.getBit(amulet);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].lowercase;
			
			return null;
		}
		
		public static string getDesc(long amulet)
		{
			int eff = BitDefines.getBit(amulet);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].desc;
			
			return null;
		}
		
		/// <summary>
		/// Matches exact values only, so a value that holds more than one amulet bit, or a kind
		/// with no imbued spell, gets 0L. For example, WIZARDRY (1L &lt;&lt; 29) returns 1L
		/// &lt;&lt; 39, the same flag as the Wizardry row of the table.
		/// </summary>
		public static long getImbuedSpell(long amulet)
		{
			switch (amulet)
			{
				case ABJURATION: return 1L << 30;
				case CONJURATION: return 1L << 31;
				case DIVINATION: return 1L << 32;
				case ENCHANTMENT: return 1L << 33;
				case EVOCATION: return 1L << 34;
				case ILLUSION: return 1L << 35;
				case NECROMANCY: return 1L << 36;
				case TRANSMUTATION: return 1L << 37;
				case GEOMANCY: return 1L << 38;
				case WIZARDRY: return 1L << 39;
			}
			
			return 0L;
		}
		
		public static int getBaseCooldown(long amulet)
		{
			int eff = BitDefines.getBit(amulet);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].cooldown;
			
			return 0;
		}
		
		public static int getBaseCost(long amulet)
		{
			int eff = BitDefines.getBit(amulet);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].baseCost;
			
			return 0;
		}
		
		public static int getProbability(long amulet)
		{
			int eff = BitDefines.getBit(amulet);
			
			if (eff >= 0 && eff < DATA.Length)
				return DATA[eff].probability;
			
			return 0;
		}
		
		/// <summary>
		/// The cooldown is set before the curse check, so a cursed amulet still goes on cooldown. A
		/// cursed amulet skips the break roll. Item-only effects such as DIVINATION fall through
		/// the switch here and do nothing, yet they still reach the break roll.
		/// </summary>
		public static void handleAmuletHit(Creature src, Amulet amulet, int x, int y)
		{
			if (src != null && amulet != null)
			{
				amulet.setBaseCooldown();
				
				if (amulet.isCursed())
					Spells.handleMiscast(src, 0L);
				else
				{
					long effect = amulet.getEffect();
					
					switch (effect)
					{
						case ABJURATION: handleDivineShield(src, amulet); break;
						case CONJURATION: handleConjureDaemon(src, amulet, x, y); break;
						case EVOCATION: handleElementalOrb(src, amulet, x, y); break;
						case ILLUSION: handleCloneCreature(src, amulet, x, y); break;
						case NECROMANCY: handleAnimateDead(src, amulet, x, y); break;
						case GEOMANCY: handleAlterTerrain(src, amulet, x, y); break;
						case WIZARDRY: handleArcaneMissile(src, amulet, x, y); break;
					}
					
					handleAmuletBreak(src, amulet);
				}
			}
		}
		
		/// <summary>
		/// The cast message and the particle effect happen for any uncursed amulet before the
		/// switch, so an effect outside the three item cases still logs the cast and can wear the
		/// amulet.
		/// </summary>
		public static void handleAmuletHitOnItem(Creature src, Amulet amulet, Item item)
		{
			if (src != null && amulet != null && item != null)
			{
				amulet.setBaseCooldown();
				
				if (amulet.isCursed())
					Spells.handleMiscast(src, 0L);
				else
				{
					long effect = amulet.getEffect();
					long spl = getImbuedSpell(effect);
					
					// With no imbued spell, spl is 0L, and that value is what gets passed to
					// Spells.getLowerCaseName.
					if (ReferenceEquals(src, Singletons.player))
						Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You cast %s on %s.", new object[] {
							Spells.getLowerCaseName(spl), item.getPrefixedName(false)
						}));
					
					ParticleEffects.showAmuletEffect(effect, src.getX(), src.getY());
					
					switch (effect)
					{
						case DIVINATION: handleIdentifyItem(src, amulet, item); break;
						case ENCHANTMENT: handleEnchantItem(src, amulet, item); break;
						case TRANSMUTATION: handleTransmuteItem(src, amulet, item); break;
					}
					
					handleAmuletBreak(src, amulet);
				}
			}
		}
		
		/// <summary>
		/// Only the player's amulets wear. An amulet goes down one step per failed roll: blessed
		/// becomes plain, plain becomes damaged, and damaged shatters. A roll fails when 2D6 minus
		/// the critical failure modifier is at most 2. At modifier 0 that takes a roll of 2 (1 in
		/// 36), and at modifier 1 a roll of 2 or 3 (3 in 36).
		/// </summary>
		public static void handleAmuletBreak(Creature src, Amulet amulet)
		{
			if (src != null && ReferenceEquals(src, Singletons.player) && amulet != null)
			{
				// Unbreakable amulets only log and play the sound, and never lose a step.
				if (amulet.isUnbreakable())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s lost its shine for a second before lighting up again.", new object[] {
						amulet.getLocalizedName()
					}));
					
					SoundDefines.playSound(Sound.BreakItem, src, null);
					return;
				}
				
				if (amulet.isBlessed())
				{
					if (Dice.roll("2D6") - src.getCriticalFailureModifier() <= 2)
					{
						amulet.setBlessed(false);
						
						Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s has lost its shine.", new object[] {
							getUpperCaseName(amulet.getEffect())
						}));
						
						SoundDefines.playSound(Sound.BreakItem, src, null);
					}
				}
				else if (!amulet.isDamaged())
				{
					if (Dice.roll("2D6") - src.getCriticalFailureModifier() <= 2)
					{
						amulet.setDamaged(true);
						
						Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s is stained by the spell.", new object[] {
							getUpperCaseName(amulet.getEffect())
						}));
						
						SoundDefines.playSound(Sound.BreakItem, src, null);
					}
				}
				else
				{
					if (Dice.roll("2D6") - src.getCriticalFailureModifier() <= 2)
					{
						// Shattering removes the amulet from equipment and then fires
						// SPELL_FORGOTTEN with the amulet's imbued spell. The necromancy check
						// runs with a null new item so that undead allies can turn hostile.
						src.getEquipment().removeItem(amulet);
						
						Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s shatters to pieces.", new object[] {
							getUpperCaseName(amulet.getEffect())
						}));
						
						ParticleEffects.showPrefab(src.getX(), src.getY(), 0,
							PrefabColor.Magic, PrefabEffect.Blast, Variation.Default, true);
						
						SoundDefines.playSound(Sound.BreakItem, src, null);
						
						if (ReferenceEquals(src, Singletons.player))
							src.processCreatureEvent(new CreatureEvent(CreatureEvent.SPELL_FORGOTTEN, src, amulet.getImbuedSpell()));
						
						checkAmuletOfNecromancy(src, amulet, null);
					}
				}
			}
		}
		
		/// <summary>
		/// Gives DIVINE_SHIELD for 120 + 3D6 * 10 turns, which is 150 to 300 and is doubled to 300
		/// to 600 when the amulet is blessed. A blessed amulet also gives DIVINE_MIGHT and
		/// DIVINE_GRACE for 720 turns each. A true result from addMagicEffect is logged as gained
		/// and a false result as refreshed.
		/// </summary>
		public static void handleDivineShield(Creature src, Amulet amulet)
		{
			if (src != null && amulet != null)
			{
				ParticleEffects.showAmuletEffect(ABJURATION, src.getX(), src.getY());
				
				// The game event is checked before any effect is added, using the player's health
				// at the moment of casting.
				if (ReferenceEquals(src, Singletons.player) && src.getHealth() == 1)
					Singletons.player.setCompleted(Player.GameEvent.THE_BUBBLE_BOY, true);
				
				int duration = 120 + Dice.roll("3D6") * 10;
				
				if (amulet.isBlessed())
				{
					duration *= 2;
					
					if (src.getEffects().addMagicEffect(Effects.DIVINE_MIGHT, 12 * 60, 5, src.getID()))
					{
						if (ReferenceEquals(src, Singletons.player))
							Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "You have gained %s.", new object[] {
								Spells.getLowerCaseName(ENCHANTMENT)
							}));
					}
					else
					{
						if (ReferenceEquals(src, Singletons.player))
							Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "Your %s is refreshed.", new object[] {
								Spells.getLowerCaseName(ENCHANTMENT)
							}));
					}
					
					if (src.getEffects().addMagicEffect(Effects.DIVINE_GRACE, 12 * 60, 5, src.getID()))
					{
						if (ReferenceEquals(src, Singletons.player))
							Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "You have gained %s.", new object[] {
								Spells.getLowerCaseName(8L)
							}));
					}
					else
					{
						if (ReferenceEquals(src, Singletons.player))
							Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "Your %s is refreshed.", new object[] {
								Spells.getLowerCaseName(8L)
							}));
					}
				}
				
				if (src.getEffects().addMagicEffect(Effects.DIVINE_SHIELD, duration, 5, src.getID()))
				{
					if (ReferenceEquals(src, Singletons.player))
						Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "You have gained %s.", new object[] {
							Spells.getLowerCaseName(1L << 30)
						}));
				}
				else
				{
					if (ReferenceEquals(src, Singletons.player))
						Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "Your %s is refreshed.", new object[] {
							Spells.getLowerCaseName(1L << 30)
						}));
				}
				
				// If the player is at or below a quarter of max health with an enemy inside radius
				// 1, the Death Proof legendary effect is imbued. The loop stops at the first
				// enemy, so this happens at most once per cast.
				if (ReferenceEquals(src, Singletons.player) && src.getHealth() <= src.getMaxHealth() / 4)
				{
					List<Creature> creatures = Singletons.area.getCreaturesWithin(src.getX(), src.getY(), 1, true, false);
					
					if (creatures != null && creatures.Count > 0)
					{
						for (int i = 0; i < creatures.Count; i++)
						{
							Creature creature = creatures[i];
							
							if (src.isEnemy(creature))
							{
								Enchants.imbueLegendaryEffect(Challenge.DEATH_PROOF, "Death Proof");
								break;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Triggers only for a Legendary item that has the Death Proof effect and a cooldown of
		/// zero. The cooldown then takes Abjuration's base cooldown from the table, and the shield
		/// lasts 5D6 * 10 turns, which is 50 to 300.
		/// </summary>
		public static void handleDeathProof(Creature src, Item item)
		{
			if (src != null && item is Legendary)
			{
				Legendary legendary = (Legendary)item;
				
				if (legendary.hasLegendaryEffect("Death Proof") && legendary.getCooldown() == 0)
				{
					legendary.setCooldown(getBaseCooldown(ABJURATION));
					
					ParticleEffects.showPrefab(src.getX(), src.getY(), 0,
						PrefabColor.Divine, PrefabEffect.Buff1, Variation.Default, false);
					
					int duration = Dice.roll("5D6") * 10;
					
					if (src.getEffects().addMagicEffect(Effects.DIVINE_SHIELD, duration, 5, src.getID()))
					{
						if (ReferenceEquals(src, Singletons.player))
							Singletons.combatLog.println("$4" + Localization.getString(StrCat.SpellLogs, "You have gained %s.", new object[] {
								Spells.getLowerCaseName(1L << 30)
							}));
					}
					else
					{
						if (ReferenceEquals(src, Singletons.player))
							Singletons.combatLog.println("$4" + Localization.getString(StrCat.SpellLogs, "Your %s is refreshed.", new object[] {
								Spells.getLowerCaseName(1L << 30)
							}));
					}
				}
			}
		}
		
		/// <summary>
		/// A daemon is summoned only on an empty, passable tile. An occupied tile reports no effect
		/// on that creature, and an impassable tile reports no effect at the location.
		/// </summary>
		public static void handleConjureDaemon(Creature src, Amulet amulet, int x, int y)
		{
			if (src != null && amulet != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				
				if (target == null)
				{
					if (Singletons.area.isPassable(x, y, false, false))
						Spells.handleSummonDaemon(src, 5, 3, x, y, false, false);
					else
						Localization.printSpellHasNoEffect(src, 1L << 31, x, y);
				}
				else
					Localization.printSpellHasNoEffect(src, target, 1L << 31);
			}
		}
		
		/// <summary>
		/// An already identified item gets no effect. The old name is read before identifyItem so
		/// that the log can show the name before and after. Tools are identified without that log
		/// line.
		/// </summary>
		public static void handleIdentifyItem(Creature src, Amulet amulet, Item item)
		{
			if (src != null && amulet != null && item != null)
			{
				if (!item.isIdentified())
				{
					string name = item.getTheName(false);
					
					Actions.identifyItem(src, item);
					
					if (ReferenceEquals(src, Singletons.player) && !(item is Tool))
						Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "You have identified %s as %s.", new object[] {
							name, item.getPrefixedName(false)
						}));
					
					// A blessed amulet adds one bonus, tried in this order. A blessed item gets
					// enchanted if D6 is at least 5 (1 in 3). Otherwise a cursed item loses its
					// curse. Otherwise a D6 of 6 (1 in 6) clears damage and curse and makes the
					// item blessed.
					if (amulet != null && amulet.isBlessed())
					{
						if (item.isBlessed() && Dice.roll("D6") >= 5)
							handleEnchantItem(src, amulet, item);
						else if (item.isCursed())
						{
							item.setCursed(false);
							
							if (ReferenceEquals(src, Singletons.player))
								Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s is no longer cursed.", new object[] {
									item.getTheName(true)
								}));
						}
						else if (Dice.roll("D6") == 6)
						{
							if (ReferenceEquals(src, Singletons.player))
								Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s radiates divine light for a moment.", new object[] {
									item.getTheName(true)
								}));
							
							item.setDamaged(false);
							item.setCursed(false);
							item.setBlessed(true);
						}
					}
				}
				else
					Localization.printSpellHasNoEffect(src, item, 1L << 32);
			}
		}
		
		/// <summary>
		/// The item must be Enchantable and have a positive enchant cost. Blessing is passed on so
		/// that Enchants.enchantItem can strengthen the result.
		/// </summary>
		public static void handleEnchantItem(Creature src, Amulet amulet, Item item)
		{
			if (src != null && amulet != null && item != null)
			{
				if (item is Enchantable && item.getEnchantCost() > 0)
					Enchants.enchantItem(src, item, amulet.isBlessed());
				else
					Localization.printSpellHasNoEffect(src, item, 1L << 33);
			}
		}
		
		/// <summary>
		/// Covers the 3x3 square around the target. Each creature there takes fire, frost and shock
		/// parts that are computed separately. Each empty square may lose a tile that burns,
		/// freezes or takes a shock.
		/// </summary>
		public static void handleElementalOrb(Creature src, Amulet amulet, int x, int y)
		{
			if (src != null && amulet != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				
				if (target != null)
					Localization.printSpellHits(src, target, amulet);
				else
					Localization.printSpellHits(src, amulet, x, y);
				
				for (int j = y - 1; j <= y + 1; j++)
				{
					for (int i = x - 1; i <= x + 1; i++)
					{
						Creature creature = Singletons.area.getCreature(i, j);
						
						// Half the stamina modifier, rounded up and clamped to 0..3, with a
						// blessed amulet forcing 5. A modifier of 5 gives ceil(2.5) = 3, one of 7
						// gives 4 and clamps to 3, and one of -3 gives ceil(-1.5) = -1 and clamps
						// to 0.
						int mod = (int)System.Math.Ceiling(src.getStaminaModifier(false) / 2.0f);
						
						if (mod < 0)
							mod = 0;
						
						if (mod > 3)
							mod = 3;
						
						if (amulet.isBlessed())
							mod = 5;
						
						if (creature != null)
						{
							int damage0 = Spells.getOrbDamage(src, mod);
							// Each part is the base damage minus that element's resistance and can
							// go negative. Vulnerability doubles a part, and an ethereal creature
							// without blessed ghost form doubles all three.
							int damage1 = damage0 - creature.getModifiedResistance(src, Resistance.Type.Fire, false);
							int damage2 = damage0 - creature.getModifiedResistance(src, Resistance.Type.Frost, false);
							int damage3 = damage0 - creature.getModifiedResistance(src, Resistance.Type.Shock, false);
							
							if (creature.isVulnerableToFire())
								damage1 *= 2;
							
							if (creature.isVulnerableToFrost())
								damage2 *= 2;
							
							if (creature.isVulnerableToShock())
								damage3 *= 2;
							
							if (creature.isEthereal() && !creature.isBlessedGhostForm())
							{
								damage1 *= 2;
								damage2 *= 2;
								damage3 *= 2;
							}
							
							// Negative parts are summed, so they lower the total. With base 6 and
							// resistances of 2, 0 and 10, the parts are 4, 6 and -4, for a total
							// of 6.
							int damage = damage1 + damage2 + damage3;
							
							if (damage > 0)
							{
								// Reflection is worked out from the unresisted base damage and is
								// subtracted from the total before health is adjusted.
								int refl = Spells.getReflectedDamage(src, creature, damage0, "elemental", Spells.getLowerCaseName(1L << 34));
								
								damage -= refl;
								
								creature.adjustHealth(-damage, src.getID());
								
								if (creature.isDead() && ReferenceEquals(creature, Singletons.player))
									Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, creature,
										Localization.getString(StrCat.DamageTypes, "elemental"), Spells.getLowerCaseName(1L << 34)));
								
								// A status effect is applied when 2D6 plus that part's damage
								// reaches 10 (8 if blessed), or always when the creature is
								// vulnerable to that element. Parts of zero or less never apply a
								// status.
								int threshold = amulet.isBlessed() ? 8 : 10;
								
								if (damage1 > 0)
								{
									if (Dice.roll("2D6") + damage1 >= threshold || creature.isVulnerableToFire())
										Spells.applyOnFireEffect(src, creature, damage1);
								}
								
								if (damage2 > 0)
								{
									if (Dice.roll("2D6") + damage2 >= threshold || creature.isVulnerableToFrost())
										Spells.applyChilledEffect(src, creature, damage2);
								}
								
								if (damage3 > 0)
								{
									if (Dice.roll("2D6") + damage3 >= threshold || creature.isVulnerableToShock())
										Spells.applyShockedEffect(src, creature, damage3);
								}
							}
						}
						else
						{
							// Empty squares use a lower threshold of 8 (6 if blessed). The ||
							// short-circuits, so only the first property that passes its roll
							// counts, and each square breaks at most once.
							int threshold = amulet.isBlessed() ? 6 : 8;
							Tile tile = Singletons.area.getTile(i, j);
							
							if (tile != null && (
								(tile.isBurnable() && Dice.roll("2D6") >= threshold) ||
								(tile.isFreezable() && Dice.roll("2D6") >= threshold) ||
								(tile.isShockable() && Dice.roll("2D6") >= threshold)))
							{
								// The destruction message is printed only for the center square.
								// Surrounding squares break silently.
								if (i == x && j == y)
									Localization.printTileIsDestroyedBy(src, tile, amulet);
								
								Spells.handleTileBreak(src, tile, amulet.isBlessed());
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Fails on an empty square, a huge creature or an existing Illusion. It also fails when
		/// the area already holds 64 creatures, or when a player caster already has 8 friends.
		/// Other casters skip the friend limit.
		/// </summary>
		public static void handleCloneCreature(Creature src, Amulet amulet, int x, int y)
		{
			if (src != null && amulet != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				
				if (target != null && !target.isHuge() && !(target is Illusion) &&
					(!ReferenceEquals(src, Singletons.player) || Singletons.player.getFriendCount() < 8) && Singletons.area.getCreatureCount() < 64)
				{
					Location loc = Singletons.area.getRandomAdjacentLocation(x, y, false);
					
					if (loc != null)
					{
						// Each copy starts at full energy and health and takes over the caster's
						// friend and enemy lists before being added as the caster's friend. It
						// carries MIRROR_IMAGE for 5D6 * 10 turns.
						Illusion copy = new Illusion(target);
						
						copy.setProperty(1L << 50, true);
						copy.adjustEnergy(copy.getMaxEnergy());
						copy.adjustHealth(copy.getMaxHealth(), null);
						
						src.copyFriendsToFriend(copy);
						src.copyEnemiesToFriend(copy);
						src.addFriend(copy);
						
						copy.getEffects().addMagicEffect(Effects.MIRROR_IMAGE, Dice.roll("5D6") * 10, 5, null);
						Singletons.area.addCreature(copy, loc.x, loc.y);
						
						ParticleEffects.showAmuletEffect(ILLUSION, loc.x, loc.y);
						Localization.printConjureCreature(src, copy);
						
						// A blessed amulet tries for a second copy at another random adjacent
						// location. The friend and creature caps are not checked again, and the
						// second copy is skipped quietly if there is no free location.
						if (amulet.isBlessed())
						{
							loc = Singletons.area.getRandomAdjacentLocation(x, y, false);
							
							if (loc != null)
							{
								copy = new Illusion(target);
								
								copy.setProperty(1L << 50, true);
								copy.adjustEnergy(copy.getMaxEnergy());
								copy.adjustHealth(copy.getMaxHealth(), null);
								
								src.copyFriendsToFriend(copy);
								src.copyEnemiesToFriend(copy);
								src.addFriend(copy);
								
								copy.getEffects().addMagicEffect(Effects.MIRROR_IMAGE, Dice.roll("5D6") * 10, 5, null);
								Singletons.area.addCreature(copy, loc.x, loc.y);
								
								ParticleEffects.showAmuletEffect(ILLUSION, loc.x, loc.y);
								Localization.printConjureCreature(src, copy);
							}
						}
					}
					else
						Localization.printSpellHasNoEffect(src, target, 1L << 35);
				}
				else
					Localization.printSpellHasNoEffect(src, 1L << 35, x, y);
			}
		}
		
		/// <summary>
		/// A living creature on the square blocks the spell. Only a dead Human can be raised. Its
		/// corpse is removed and a new Undead built from it is placed on the same square.
		/// </summary>
		public static void handleAnimateDead(Creature src, Amulet amulet, int x, int y)
		{
			if (src != null && amulet != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				
				if (target != null)
					Localization.printSpellHasNoEffect(src, target, 1L << 36);
				else
				{
					target = Singletons.area.getDeadCreature(x, y);
					
					if (target != null)
					{
						if (target is Human)
						{
							Singletons.area.removeCreature(target);
							
							Undead undead = new Undead((Human)target);
							
							if (ReferenceEquals(src, Singletons.player))
								undead.setHostile(false);
							
							Localization.printAnimateCreature(src, target, undead);
							Singletons.area.addCreature(undead, x, y);
							
							// Any caster except the king makes the undead its friend and sets the
							// undead's target to the caster. The king leaves its undead with no
							// target. Items on the square are cleared either way.
							if (!ReferenceEquals(src, Singletons.king))
							{
								src.copyFriendsToFriend(undead);
								src.copyEnemiesToFriend(undead);
								src.addFriend(undead);
								undead.setTarget(new Target(src));
								Singletons.cursorAnim.clearData();
							}
							else
								undead.setTarget(null);
							
							Singletons.area.removeAllItems(x, y);
						}
						else
							Localization.printSpellHasNoEffect(src, target, 1L << 36);
					}
					else
						Localization.printSpellHasNoEffect(src, 1L << 36, x, y);
				}
			}
		}
		
		/// <summary>
		/// Only items that are not dispellable, not decursable and not cursed can be transmuted. A
		/// blessed amulet turns on the doubled value in transmuteItem.
		/// </summary>
		public static void handleTransmuteItem(Creature src, Amulet amulet, Item item)
		{
			if (src != null && amulet != null && item != null)
			{
				if (!item.isDispellable() && !item.isDecursable() && !item.isCursed())
					transmuteItem(src, item, amulet.isBlessed());
				else
					Localization.printSpellHasNoEffect(src, item, 1L << 37);
			}
		}
		
		/// <summary>
		/// Gold is a quarter of the base cost, at least 1, doubled for a master transmuter. It is
		/// paid in stacks of 50 plus one remainder stack. A base cost of 250 gives 62, or 124 when
		/// doubled, which is two stacks of 50 and one of 24. Each stack is dropped at the
		/// creature's feet and then looted.
		/// </summary>
		public static void transmuteItem(Creature creature, Item item, bool masterTransmuter = false)
		{
			if (creature != null && item != null)
			{
				int value = item.getBaseCost() / 4;
				
				// Integer division makes any base cost below 4 come out as 0, so the floor keeps
				// the payout at one coin or more.
				if (value == 0)
					value = 1;
				
				if (masterTransmuter)
					value *= 2;
				
				if (creature.removeItem(item))
				{
					if (ReferenceEquals(creature, Singletons.player))
					{
						if (value > 1)
							Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "You transmute %s into %d gold coins.", new object[] {
								item.getPrefixedName(false), value
							}));
						else
							Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "You transmute %s into a gold coin.", new object[] {
								item.getPrefixedName(false)
							}));
					}
					
					int amt1 = value / 50;
					int amt2 = value % 50;
					
					for (int i = 0; i < amt1; i++)
					{
						Coin coins = (Coin)Item.createItem("Gold Coin");
						
						coins.setItemCount(50);
						Singletons.area.addStack(coins, creature.getX(), creature.getY());
						Actions.lootItem(creature, coins);
					}
					
					if (amt2 > 0)
					{
						Coin coins = (Coin)Item.createItem("Gold Coin");
						
						coins.setItemCount(amt2);
						Singletons.area.addStack(coins, creature.getX(), creature.getY());
						Actions.lootItem(creature, coins);
					}
				}
				else if (ReferenceEquals(creature, Singletons.player))
				{
					Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "You transmute some of your chest hairs into gold particles."));
					
					creature.adjustHealth(-Dice.roll("D3"), null);
					
					if (creature.isDead())
						Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_TRANSMUTE_FAIL, new object[] {
							Localization.getPronounString(Pronoun.He)
						}));
				}
			}
		}
		
		/// <summary>
		/// When a Necromancy amulet is taken off or replaced by a different item, every Undead
		/// friend becomes an enemy, unless the player knows Animate Dead natively. Passing the same
		/// item as old and new does nothing.
		/// </summary>
		public static void checkAmuletOfNecromancy(Creature creature, Item oldItem, Item newItem)
		{
			if (creature != null && oldItem is Amulet)
			{
				if ((((Amulet)oldItem).getEffect() & Amulets.NECROMANCY) > 0 &&
					!ReferenceEquals(oldItem, newItem) && !Singletons.player.getKnownSpells().contains(1L << 36))
				{
					// The loop runs backwards because removeFriend shrinks the friend list while
					// it is being walked.
					for (int i = creature.getFriendCount() - 1; i >= 0; i--)
					{
						Creature friend = Singletons.area.getCreature(creature.getFriend(i));
						
						if (friend != null && friend is Undead)
						{
							creature.removeFriend(friend);
							creature.addEnemy(friend);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Refused during final phase 1, during an encounter or quest, on an overlay square, on the
		/// outer border, or on an occupied square. The checks x &gt; 0 and x &lt; width - 1 keep
		/// the one-tile frame around the area intact.
		/// </summary>
		public static void handleAlterTerrain(Creature src, Amulet amulet, int x, int y)
		{
			Creature target = Singletons.area.getCreature(x, y);
			
			if (src != null && amulet != null)
			{
				if (!Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_1) &&
					!Singletons.player.isEncounterInProgress() &&
					!Singletons.player.isQuestInProgress() &&
					!Singletons.area.isOverlay(x, y) && x > 0 && y > 0 &&
					x < Singletons.area.getWidth() - 1 &&
					y < Singletons.area.getHeight() - 1 && target == null)
				{
					Tile tile = Singletons.area.getTile(x, y);
					
					if (tile != null)
						Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());
					
					// Tiles, items and corpses are cleared before the wall and chasm checks. A
					// cast that then reports no effect has still cleared the square.
					Singletons.area.removeAllTiles(x, y);
					Singletons.area.removeAllItems(x, y);
					Singletons.area.removeAllDeadCreatures(x, y);
					
					// The parity of the turn picks the direction. Even turns fill a chasm, or
					// raise a floor as the log describes, and refuse on a wall. Odd turns open a
					// wall into floor or a floor into a chasm, and refuse on a chasm.
					if (Statistics.isEvenTurn())
					{
						if (Singletons.area.isWall(x, y))
						{
							Localization.printSpellHasNoEffect(src, 1L << 38, x, y);
							return;
						}
						else if (Singletons.area.isChasm(x, y))
						{
							Singletons.area.setChasm(x, y, false);
							Singletons.area.rebuild();
							
							if (ReferenceEquals(src, Singletons.player))
								Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "The chasm fills up and becomes a floor."));
						}
						else
						{
							Singletons.area.setFloor(x, y);
							Singletons.area.rebuild();
							
							if (ReferenceEquals(src, Singletons.player))
								Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "The floor rises up and becomes a wall."));
						}
					}
					else
					{
						if (Singletons.area.isWall(x, y))
						{
							// Picks the debris image from the wall tile with offsets for odd x
							// (64) and odd y (128). Wall tile 3 at (5,4) gives 3 + 64 + 0 = 67.
							int variation = Singletons.area.getWallTile(x, y) + x % 2 * 64 + y % 2 * 128;
							Singletons.areaAnim.explodeTerrainTile(x, y, variation);
							Singletons.area.setFloor(x, y, true);
							
							if (Singletons.area.isHidden(x, y))
								Singletons.area.revealHiddenRoom(x, y);
							
							Singletons.area.rebuild();
							
							if (ReferenceEquals(src, Singletons.player))
								Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "The wall crumbles and reveals a floor."));
						}
						else if (Singletons.area.isChasm(x, y))
						{
							Localization.printSpellHasNoEffect(src, 1L << 38, x, y);
							return;
						}
						else
						{
							// An area with no chasm type is set to Water before its first chasm is
							// opened.
							if (Singletons.area.getChasmType() == ChasmType.None)
								Singletons.area.setChasmType(ChasmType.Water);
							
							Singletons.area.setChasm(x, y, true);
							Singletons.area.rebuild();
							
							if (ReferenceEquals(src, Singletons.player))
								Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "The floor crumbles and reveals a chasm."));
						}
					}
				}
				else
				{
					if (target != null)
						Localization.printSpellHasNoEffect(src, target, 1L << 38);
					else
						Localization.printSpellHasNoEffect(src, 1L << 38, x, y);
				}
			}
		}
		
		/// <summary>
		/// Hits only the target square. Unlike the orb, it uses the unclamped stamina modifier (5
		/// if blessed) and applies both doublings before subtracting magical resistance. A base of
		/// 5 against a vulnerable target with resistance 3 gives 10 - 3 = 7.
		/// </summary>
		public static void handleArcaneMissile(Creature src, Amulet amulet, int x, int y)
		{
			if (src != null && amulet != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				
				if (target != null)
					Localization.printSpellHits(src, target, amulet);
				else
					Localization.printSpellHits(src, amulet, x, y);
				
				Creature creature = Singletons.area.getCreature(x, y);
				int mod = src.getStaminaModifier(false);
				
				if (amulet.isBlessed())
					mod = 5;
				
				if (creature != null)
				{
					int damage0 = Spells.getOrbDamage(src, mod);
					
					if (creature.isVulnerableToMagical())
						damage0 *= 2;
					
					if (creature.isEthereal() && !creature.isBlessedGhostForm())
						damage0 *= 2;
					
					damage0 -= creature.getModifiedResistance(src, Resistance.Type.Magical, false);
					
					if (damage0 > 0)
					{
						int refl = Spells.getReflectedDamage(src, creature, damage0, "magic", Spells.getLowerCaseName(1L << 39));
						
						damage0 -= refl;
						
						creature.adjustHealth(-damage0, src.getID());
						
						if (creature.isDead())
						{
							if (ReferenceEquals(creature, Singletons.player))
								Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, creature,
									Localization.getString(StrCat.DamageTypes, "magic"), Spells.getLowerCaseName(1L << 39)));
						}
						else if (!creature.isImmuneToInstantDeath())
						{
							// A survivor that is not immune to instant death is killed outright
							// when 2D6 plus mod reaches 10 plus its level modifier. With mod 2 and
							// level 3 that needs 11 or more, a 3 in 36 chance.
							int level = creature.getLevelModifier();
							
							if (Dice.roll("2D6") + mod >= 10 + level)
							{
								if (ReferenceEquals(creature, Singletons.player))
									Singletons.player.setCauseOfDeath(Spells.getInstantDeathCauseOfDeath(src, creature, Spells.getLowerCaseName(1L << 39)));
								
								creature.killInstantly(src.getID());
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Acts only for the player. The old amulet is handled first, so a swap logs the forget
		/// before the learn.
		/// </summary>
		public static void checkAndUpdateArcaneSpells(Creature creature, Item oldItem, Item newItem)
		{
			if (creature != null && ReferenceEquals(creature, Singletons.player))
			{
				if (oldItem != null && oldItem is Amulet)
				{
					Amulet amulet = (Amulet)oldItem;
					long spell = getImbuedSpell(amulet.getEffect());
					
					// The imbued spell is forgotten only when the amulet slot is now empty and the
					// spell is not already known. With a new amulet in the slot, the old spell is
					// not forgotten here.
					if (spell != 0 && creature.getEquippedItem((int)EquipmentSlots.Amulet) == null &&
						!Singletons.player.getKnownSpells().contains(getImbuedSpell(amulet.getEffect())))
					{
						Singletons.combatLog.println("$6" + Localization.getString(StrCat.SpellLogs, "You forget how to cast %s.", new object[] {
							Spells.getLowerCaseName(spell)
						}));
						
						creature.processCreatureEvent(new CreatureEvent(CreatureEvent.SPELL_FORGOTTEN, creature, spell));
					}
				}
				
				if (newItem != null && newItem is Amulet)
				{
					Amulet amulet = (Amulet)newItem;
					long spell = getImbuedSpell(amulet.getEffect());
					
					// The imbued spell is learned only when it is not already among the known
					// spells, so equipping it again does not fire a second SPELL_LEARNED.
					if (spell != 0 && !Singletons.player.getKnownSpells().contains(getImbuedSpell(amulet.getEffect())))
					{
						Singletons.combatLog.println("$6" + Localization.getString(StrCat.SpellLogs, "You learn how to cast %s.", new object[] {
							Spells.getLowerCaseName(spell)
						}));
						
						creature.processCreatureEvent(new CreatureEvent(CreatureEvent.SPELL_LEARNED, creature, spell));
					}
				}
			}
		}
		
		/// <summary>
		/// Builds a fresh Amulet with the given effect and subtype and fixed name, image, cost,
		/// size, properties and legendary effect. It does not look at the static table.
		/// </summary>
		public static Amulet createAmuletOfTakisse(long effect, int subtype)
		{
			Amulet amulet = new Amulet();
			
			amulet.setEffect(effect);
			amulet.setSubType(subtype);
			
			amulet.setName("Amulet of Takisse");
			amulet.setImageIndex(1100);
			amulet.setBaseCost(500);
			amulet.setSize(1, 1);
			amulet.setProperties(268603904L);
			amulet.setLegendaryEffect("Blessed Twins");
			
			return amulet;
		}
	}
}
