/*
 * Holds the table of scroll kinds and carries out what each scroll does when read. Each kind is
 * one bit of a long, and that bit's position also picks an entry in the static SpellData table
 * that initStaticData builds; the name, cost, probability and target getters read that table.
 * handleScrollHit sends a scroll read at a map cell, and handleScrollHitOnItem a scroll read on an
 * item, to one private handler per effect. Each handler branches on whether the scroll is blessed,
 * cursed or plain, and changes the shared state in Singletons (area, player, combat log,
 * animations). An instance, through BitStorage, records which kinds are known, and both
 * dispatchers mark a single-bit effect as known once the player reads it.
 */
using System;
using System.Collections.Generic;
using Jaldalin.Utils;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;

namespace Rogue.Logic.Knowledge
{
	/// <summary>
	/// An instance is a bit set of known scroll kinds, sized by getEntries; every other member is
	/// static and relies on initStaticData having filled DATA first.
	/// </summary>
	public class Scrolls : BitStorage
	{
		/// <summary>
		/// The flags run from bit 0 (0x1) to bit 29 (0x20000000) in the same order as the entries
		/// in initStaticData. The dispatchers compare Scroll.getEffect to these with ==, so a value
		/// with more than one bit set matches no case.
		/// </summary>
		public const long AGGRAVATION = 0x1L;
		public const long AMNESIA = 0x2L;
		public const long ANIMATION = 0x4L;
		public const long BANISHMENT = 0x8L;
		public const long BLESSING = 0x10L;
		public const long DARKNESS = 0x20L;
		public const long DETECTION = 0x40L;
		public const long DISLOCATION = 0x80L;
		public const long DISPEL = 0x100L;
		public const long ENCHANTING = 0x200L;
		public const long IDENTIFY = 0x400L;
		public const long INVISIBILITY = 0x800L;
		public const long KNOWLEDGE = 0x1000L;
		public const long LEVITATION = 0x2000L;
		public const long LIGHT = 0x4000L;
		public const long POLYMORPH = 0x8000L;
		public const long RECHARGING = 0x10000L;
		public const long SUMMONING = 0x20000L;
		public const long TELEPORT = 0x40000L;
		public const long TURNING = 0x80000L;
		public const long BOOMSHROOM = 0x100000L;
		public const long CULTIVATION = 0x200000L;
		public const long DISORDER = 0x400000L;
		public const long DISTRACTION = 0x800000L;
		public const long ENTANGLING = 0x1000000L;
		public const long FIRST_AID = 0x2000000L;
		public const long FORESTATION = 0x4000000L;
		public const long GIMMIEDAT = 0x8000000L;
		public const long SOOTHING = 0x10000000L;
		public const long TIME_WARP = 0x20000000L;
		/// <summary>
		/// Bits 0 to 29, one for each flag above. The Knowledge handler also uses it as the
		/// "everything known" test for amulets, rings, wands and potions as well as scrolls.
		/// </summary>
		public const long SCROLL_MASK = 0x3FFFFFFFL;
		/// <summary>
		/// Public subsets of the scroll bits; neither mask is read anywhere in this class.
		/// </summary>
		public const long NOVICE_MASK = 0x200417D7L;
		public const long CURSE_MASK = 0x23L;
		/// <summary>
		/// The low 60 bits; the Knowledge handler uses it as the "everything known" test for tomes
		/// and spells.
		/// </summary>
		private const long TOME_MASK = 0xFFFFFFFFFFFFFFFL;
		/// <summary>
		/// Kind indices handed to the effect collections (addMagicEffect, addPoisonEffect,
		/// addStatusEffect, findEffect); they must agree with the numbering those collections use.
		/// </summary>
		private const int MAGIC_DETECTION = 8;
		private const int MAGIC_INVISIBILITY = 9;
		private const int POISON_NAUSEA = 24;
		private const int POISON_DIZZINESS = 26;
		private const int POISON_POISON = 27;
		private const int STATUS_BLIND = 46;
		private const int STATUS_CONFUSION = 49;
		private const int STATUS_INVISIBLE = 57;
		private const int STATUS_LEVITATION = 58;
		private const int STATUS_POLYMORPH = 62;
		private const int STATUS_KAMIKAZE = 67;
		private const int STATUS_BLEED = 82;
		private const int STATUS_MOVE_FASTER = 84;
		/// <summary>
		/// Returned by every getter when a flag's bit position falls outside DATA, so a bad flag
		/// gives placeholder text and values instead of an index exception.
		/// </summary>
		private static SpellData BLANK_SCROLL = new SpellData("Blank Scroll", StrCat.ScrollNames, StrCat.ScrollDescs, 10, 5, TargetType.None, CastModifier.Stamina);
		/// <summary>
		/// Set from DATA.Length by initStaticData and 0 until then, so getEntries on any instance
		/// reports 0 if called before initialization.
		/// </summary>
		public static int ENTRIES;
		/// <summary>
		/// Entry k describes the flag 1L &lt;&lt; k. It is null until initStaticData runs, and
		/// every getter reads DATA.Length without a null check.
		/// </summary>
		private static SpellData[] DATA;

		/// <summary>
		/// Builds the scroll table. It must run before any getter or getEntries is used, and a
		/// second call swaps in a new array. Entry order matters: entry k belongs to the flag with
		/// bit k set, so inserting or reordering entries shifts every lookup and every name in the
		/// combat log.
		/// </summary>
		public static void initStaticData()
		{
			var array = new SpellData[]
			{
				new SpellData("Scroll of Aggravation", StrCat.ScrollNames, StrCat.ScrollDescs, 10, 2, TargetType.Self, CastModifier.Stamina),
				new SpellData("Scroll of Amnesia", StrCat.ScrollNames, StrCat.ScrollDescs, 0, 2, TargetType.Self, CastModifier.Stamina),
				new SpellData("Scroll of Animation", StrCat.ScrollNames, StrCat.ScrollDescs, 100, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of Banishment", StrCat.ScrollNames, StrCat.ScrollDescs, 75, 3, TargetType.Self, CastModifier.Stamina),
				new SpellData("Scroll of Blessing", StrCat.ScrollNames, StrCat.ScrollDescs, 50, 5, TargetType.Select, CastModifier.Stamina),
				new SpellData("Scroll of Darkness", StrCat.ScrollNames, StrCat.ScrollDescs, 0, 2, TargetType.Self, CastModifier.Stamina),
				new SpellData("Scroll of Detection", StrCat.ScrollNames, StrCat.ScrollDescs, 25, 2, TargetType.Self, CastModifier.Stamina),
				new SpellData("Scroll of Dislocation", StrCat.ScrollNames, StrCat.ScrollDescs, 50, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of Dispel", StrCat.ScrollNames, StrCat.ScrollDescs, 40, 5, TargetType.Select, CastModifier.Stamina),
				new SpellData("Scroll of Enchanting", StrCat.ScrollNames, StrCat.ScrollDescs, 40, 1, TargetType.Item, CastModifier.Stamina),
				new SpellData("Scroll of Identify", StrCat.ScrollNames, StrCat.ScrollDescs, 10, 5, TargetType.Item, CastModifier.Stamina),
				new SpellData("Scroll of Invisibility", StrCat.ScrollNames, StrCat.ScrollDescs, 75, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of Knowledge", StrCat.ScrollNames, StrCat.ScrollDescs, 100, 1, TargetType.Self, CastModifier.Stamina),
				new SpellData("Scroll of Levitation", StrCat.ScrollNames, StrCat.ScrollDescs, 25, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of Light", StrCat.ScrollNames, StrCat.ScrollDescs, 10, 5, TargetType.Self, CastModifier.Stamina),
				new SpellData("Scroll of Polymorph", StrCat.ScrollNames, StrCat.ScrollDescs, 50, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of Recharging", StrCat.ScrollNames, StrCat.ScrollDescs, 100, 1, TargetType.Item, CastModifier.Stamina),
				new SpellData("Scroll of Summoning", StrCat.ScrollNames, StrCat.ScrollDescs, 50, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of Teleport", StrCat.ScrollNames, StrCat.ScrollDescs, 50, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of Turning", StrCat.ScrollNames, StrCat.ScrollDescs, 75, 3, TargetType.Self, CastModifier.Stamina),
				new SpellData("Scroll of Boomshroom", StrCat.ScrollNames, StrCat.ScrollDescs, 75, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of Cultivation", StrCat.ScrollNames, StrCat.ScrollDescs, 75, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of Disorder", StrCat.ScrollNames, StrCat.ScrollDescs, 75, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of Distraction", StrCat.ScrollNames, StrCat.ScrollDescs, 75, 2, TargetType.Self, CastModifier.Stamina),
				new SpellData("Scroll of Entangling", StrCat.ScrollNames, StrCat.ScrollDescs, 75, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of First Aid", StrCat.ScrollNames, StrCat.ScrollDescs, 50, 5, TargetType.Self, CastModifier.Stamina),
				new SpellData("Scroll of Forestation", StrCat.ScrollNames, StrCat.ScrollDescs, 100, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of Gimmiedat", StrCat.ScrollNames, StrCat.ScrollDescs, 100, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Scroll of Soothing", StrCat.ScrollNames, StrCat.ScrollDescs, 50, 3, TargetType.Self, CastModifier.Stamina),
				new SpellData("Scroll of Time Warp", StrCat.ScrollNames, StrCat.ScrollDescs, 100, 1, TargetType.Self, CastModifier.Stamina)
			};
			DATA = array;
			// ENTRIES comes from the array itself. A new entry also needs a matching flag constant
			// and a wider SCROLL_MASK, or the Knowledge handler will never see it as missing.
			ENTRIES = array.Length;
		}

		/// <summary>
		/// Looks up the entry through the flag's bit position from BitDefines.getBit. Example:
		/// TELEPORT is 0x40000 = 1L &lt;&lt; 18, and entry 18 is the teleport entry. A negative or
		/// too-large position returns the blank scroll's name.
		/// </summary>
		public static string getName(long scroll)
		{
			var bit = BitDefines.getBit(scroll);
			return bit >= 0 && bit < DATA.Length ? DATA[bit].name : BLANK_SCROLL.name;
		}

		/// <summary>
		/// Same lookup and fallback as getName, returning the localized text.
		/// </summary>
		public static string getLocalizedName(long scroll)
		{
			var bit = BitDefines.getBit(scroll);
			return bit >= 0 && bit < DATA.Length ? DATA[bit].localized : BLANK_SCROLL.localized;
		}

		/// <summary>
		/// Same lookup and fallback as getName, returning the upper-case form.
		/// </summary>
		public static string getUpperCaseName(long scroll)
		{
			var bit = BitDefines.getBit(scroll);
			return bit >= 0 && bit < DATA.Length ? DATA[bit].uppercase : BLANK_SCROLL.uppercase;
		}

		/// <summary>
		/// Same lookup and fallback as getName, returning the lower-case form.
		/// </summary>
		public static string getLowerCaseName(long scroll)
		{
			var bit = BitDefines.getBit(scroll);
			return bit >= 0 && bit < DATA.Length ? DATA[bit].lowercase : BLANK_SCROLL.lowercase;
		}

		/// <summary>
		/// Same lookup and fallback as getName, returning the description text.
		/// </summary>
		public static string getDesc(long scroll)
		{
			var bit = BitDefines.getBit(scroll);
			return bit >= 0 && bit < DATA.Length ? DATA[bit].desc : BLANK_SCROLL.desc;
		}

		/// <summary>
		/// Same lookup as getName; the blank scroll's baseCost is the fallback.
		/// </summary>
		public static int getBaseCost(long scroll)
		{
			var bit = BitDefines.getBit(scroll);
			return bit >= 0 && bit < DATA.Length ? DATA[bit].baseCost : BLANK_SCROLL.baseCost;
		}

		/// <summary>
		/// Same lookup as getName; the blank scroll's probability is the fallback.
		/// </summary>
		public static int getProbability(long scroll)
		{
			var bit = BitDefines.getBit(scroll);
			return bit >= 0 && bit < DATA.Length ? DATA[bit].probability : BLANK_SCROLL.probability;
		}

		/// <summary>
		/// Same lookup as getName; the blank scroll's target type (TargetType.None) is the
		/// fallback.
		/// </summary>
		public static TargetType getTargetType(long scroll)
		{
			var bit = BitDefines.getBit(scroll);
			return bit >= 0 && bit < DATA.Length ? DATA[bit].targetType : BLANK_SCROLL.targetType;
		}

		/// <summary>
		/// True when reading this scroll at the creature counts as hostile: dislocation, polymorph,
		/// entangling and gimmiedat always do, and dispel does only when the creature is buffed. A
		/// null creature gives false. The check uses exact equality, so a combined flag is never
		/// hostile.
		/// </summary>
		public static bool isHostileAgainst(long scroll, Creature creature)
		{
			return creature != null && ((creature.isBuffed() && scroll == DISPEL) || scroll == DISLOCATION || scroll == POLYMORPH || scroll == ENTANGLING || scroll == GIMMIEDAT);
		}

		/// <summary>
		/// Entry point for a scroll read at map cell (x, y). It runs the effect's handler and then
		/// teaches the effect to the player if the player read it. Handlers that act only around
		/// the reader ignore x and y.
		/// </summary>
		public static void handleScrollHit(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			// ENCHANTING, IDENTIFY and RECHARGING have no case here; they act only through
			// handleScrollHitOnItem. Here they, and any value with several bits set, fall through
			// with no effect.
			var effect = scroll.getEffect();
			switch (effect)
			{
				case AGGRAVATION:
					handleAggravationScroll(src, scroll);
					break;
				case AMNESIA:
					handleAmnesiaScroll(src, scroll);
					break;
				case ANIMATION:
					handleAnimationScroll(src, scroll, x, y);
					break;
				case BANISHMENT:
					handleBanishmentScroll(src, scroll);
					break;
				case BLESSING:
					handleBlessingScroll(src, scroll, x, y);
					break;
				case DARKNESS:
					handleDarknessScroll(src, scroll);
					break;
				case DETECTION:
					handleDetectionScroll(src, scroll);
					break;
				case DISLOCATION:
					handleDislocationScroll(src, scroll, x, y);
					break;
				case DISPEL:
					handleDispelScroll(src, scroll, x, y);
					break;
				case INVISIBILITY:
					handleInvisibilityScroll(src, scroll, x, y);
					break;
				case KNOWLEDGE:
					handleKnowledgeScroll(src, scroll);
					break;
				case LEVITATION:
					handleLevitationScroll(src, scroll, x, y);
					break;
				case LIGHT:
					handleLightScroll(src, scroll);
					break;
				case POLYMORPH:
					handlePolymorphScroll(src, scroll, x, y);
					break;
				case SUMMONING:
					handleSummoningScroll(src, scroll, x, y);
					break;
				case TELEPORT:
					handleTeleportScroll(src, scroll, x, y);
					break;
				case TURNING:
					handleTurningScroll(src, scroll);
					break;
				// Only this top-level call passes printLog as true. The chain reactions the
				// handler starts on nearby cells use the default false, so only the cell actually
				// aimed at can print a no-effect line.
				case BOOMSHROOM:
					handleBoomshroomScroll(src, scroll, x, y, true);
					break;
				case CULTIVATION:
					handleCultivationScroll(src, scroll, x, y);
					break;
				case DISORDER:
					handleDisorderScroll(src, scroll, x, y);
					break;
				case DISTRACTION:
					handleDistractionScroll(src, scroll);
					break;
				case ENTANGLING:
					handleEntanglingScroll(src, scroll, x, y);
					break;
				case FIRST_AID:
					handleFirstAidScroll(src, scroll, x, y);
					break;
				case FORESTATION:
					handleForestationScroll(src, scroll, x, y, true);
					break;
				case GIMMIEDAT:
					handleGimmiedatScroll(src, scroll, x, y);
					break;
				case SOOTHING:
					handleSoothingScroll(src, scroll);
					break;
				case TIME_WARP:
					handleTimeWarpScroll(src, scroll);
					break;
			}

			// Runs after the handler, so it overrides anything the handler did to this scroll's
			// own known bit, such as Amnesia clearing it. An effect with no case above is still
			// marked known here when the player reads it.
			if (src == Singletons.player && BitDefines.countBits(effect) == 1)
			{
				Singletons.player.setScrollKnown(effect, true);
			}
		}

		/// <summary>
		/// Entry point for a scroll read on an item. It logs the cast for the player, shows the
		/// scroll's particle effect at the reader's cell, then runs one of five item handlers. Any
		/// other effect has no result beyond the log line, the particles and being learned.
		/// </summary>
		public static void handleScrollHitOnItem(Creature src, Scroll scroll, Item item)
		{
			if (src == null || scroll == null || item == null)
			{
				return;
			}

			var effect = scroll.getEffect();
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(Localization.getString(StrCat.CastLogs, "You cast %s on %s.", scroll.getTheName(), item.getPrefixedName()));
			}

			ParticleEffects.showScrollEffect(effect, src.getX(), src.getY());

			switch (effect)
			{
				case BLESSING:
					handleBlessingScroll(src, scroll, item);
					break;
				case DISPEL:
					handleDispelScroll(src, scroll, item);
					break;
				case ENCHANTING:
					handleEnchantingScroll(src, scroll, item);
					break;
				case IDENTIFY:
					handleIdentifyScroll(src, scroll, item);
					break;
				case RECHARGING:
					handleRechargingScroll(src, scroll, item);
					break;
			}

			// Same learning rule as handleScrollHit: only the player learns, and only when the
			// effect is a single bit.
			if (src == Singletons.player && BitDefines.countBits(effect) == 1)
			{
				Singletons.player.setScrollKnown(effect, true);
			}
		}

		/// <summary>
		/// Changes how other living creatures in the area relate to the reader. Blessed clears
		/// their hostility, cursed breaks friendships and makes enemies of neutrals, and plain only
		/// makes enemies of neutrals. Each creature changed gets a particle effect. A no-effect
		/// message is printed only when the reader is the player.
		/// </summary>
		private static void handleAggravationScroll(Creature src, Scroll scroll)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			// Blessed: every creature that has the reader as an enemy drops it, whoever the reader
			// is.
			if (scroll.isBlessed())
			{
				var hasEffect = false;
				var area = Singletons.area;
				for (int i = 0, max = area.getCreatureCount(); i < max; i++)
				{
					var creature = area.getCreature(i);
					if (src != creature && !creature.isDead() && creature.isEnemy(src))
					{
						creature.removeEnemy(src);
						hasEffect = true;
						ParticleEffects.showScrollEffect(AGGRAVATION, creature.getX(), creature.getY());
					}
				}

				if (src == Singletons.player)
				{
					if (hasEffect)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "You feel less threatened for some reason."));
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll);
					}
				}

				// Unlike the cursed and plain branches, this branch shows the effect on the reader
				// even when the reader is not the player.
				ParticleEffects.showScrollEffect(AGGRAVATION, src.getX(), src.getY());
			}
			else if (scroll.isCursed())
			{
				// Cursed: the two flags pick one of four log lines below, so a reader who both
				// lost friends and gained enemies sees the combined message.
				var newEnemies = false;
				var upsetFriends = false;
				var area = Singletons.area;
				for (int i = 0, max = area.getCreatureCount(); i < max; i++)
				{
					var creature = area.getCreature(i);
					if (src != creature && !creature.isDead())
					{
						// A friend loses its friendship but is not made an enemy in this pass.
						// Only a creature that was neither friend nor enemy gains the reader as an
						// enemy.
						if (creature.isFriend(src))
						{
							creature.removeFriend(src);
							upsetFriends = true;
							ParticleEffects.showScrollEffect(AGGRAVATION, creature.getX(), creature.getY());
						}
						else if (!creature.isEnemy(src))
						{
							creature.addEnemy(src);
							newEnemies = true;
							ParticleEffects.showScrollEffect(AGGRAVATION, creature.getX(), creature.getY());
						}
					}
				}

				if (src == Singletons.player)
				{
					if (newEnemies && upsetFriends)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "You feel that you have upset your friends and made new enemies."));
					}
					else if (newEnemies)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "You feel that you have made new enemies."));
					}
					else if (upsetFriends)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "You feel that you have upset your friends."));
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll);
					}

					ParticleEffects.showScrollEffect(AGGRAVATION, src.getX(), src.getY());
				}
			}
			else
			{
				// Plain: friends and existing enemies are left alone; only neutral creatures gain
				// the reader as an enemy.
				var hasEffect = false;
				var area = Singletons.area;
				for (int i = 0, max = area.getCreatureCount(); i < max; i++)
				{
					var creature = area.getCreature(i);
					if (src != creature && !creature.isDead() && !creature.isFriend(src) && !creature.isEnemy(src))
					{
						creature.addEnemy(src);
						hasEffect = true;
						ParticleEffects.showScrollEffect(AGGRAVATION, creature.getX(), creature.getY());
					}
				}

				if (src == Singletons.player)
				{
					if (hasEffect)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "You feel that you have made new enemies."));
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll);
					}

					ParticleEffects.showScrollEffect(AGGRAVATION, src.getX(), src.getY());
				}
			}
		}

		/// <summary>
		/// Makes the player forget one thing. Blessed forgets a talent, cursed forgets a spell, and
		/// plain forgets one known amulet, ring, wand, scroll, potion or tome kind. Readers other
		/// than the player get nothing at all, not even a message.
		/// </summary>
		private static void handleAmnesiaScroll(Creature src, Scroll scroll)
		{
			if (src != null && scroll != null && src == Singletons.player)
			{
				// Clearing this bit first means the plain branch's random pick from known scrolls
				// can never land on Amnesia itself. When the player reads through handleScrollHit,
				// the dispatcher sets the bit again after this method returns.
				Singletons.player.setScrollKnown(AMNESIA, false);
				ParticleEffects.showScrollEffect(AMNESIA, src.getX(), src.getY());

				// A blessed scroll forgets a talent only when some talent is known. With none
				// known, this test fails and control reaches the plain branch below, so an item
				// kind is forgotten instead.
				if (scroll.isBlessed() && Singletons.player.getKnownTalents().getValue() > 0L)
				{
					var effect = Singletons.player.getKnownTalents().getRandomBit();
					// A result that is not positive counts as nothing found and prints the
					// no-effect message.
					if (effect > 0L)
					{
						Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You feel that you have forgotten something."));
						Singletons.player.setTalentKnown(effect, false);
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll);
					}
				}

				else if (scroll.isCursed() && Singletons.player.getKnownSpells().getValue() > 0L)
				{
					// Cursed with at least one known spell: forget one spell at random. A cursed
					// scroll with no known spells goes to the plain branch instead.
					var effect = Singletons.player.getKnownSpells().getRandomBit();
					if (effect > 0L)
					{
						Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You feel that you have forgotten something."));
						Singletons.player.setSpellKnown(effect, false);
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll);
					}
				}
				else
				{
					// Only kinds with at least one known bit become candidates, so the random bit
					// taken below comes from a non-empty set.
					var candidates = new List<BitStorage>();
					if (Singletons.player.getKnownAmulets().getValue() > 0L)
					{
						candidates.Add(Singletons.player.getKnownAmulets());
					}
					if (Singletons.player.getKnownRings().getValue() > 0L)
					{
						candidates.Add(Singletons.player.getKnownRings());
					}
					if (Singletons.player.getKnownWands().getValue() > 0L)
					{
						candidates.Add(Singletons.player.getKnownWands());
					}
					if (Singletons.player.getKnownScrolls().getValue() > 0L)
					{
						candidates.Add(Singletons.player.getKnownScrolls());
					}
					if (Singletons.player.getKnownPotions().getValue() > 0L)
					{
						candidates.Add(Singletons.player.getKnownPotions());
					}
					if (Singletons.player.getKnownTomes().getValue() > 0L)
					{
						candidates.Add(Singletons.player.getKnownTomes());
					}

					if (candidates.Count > 0)
					{
						// The kind is chosen first and the bit within it second, so the chance is
						// not weighted by how many entries each kind has known.
						var index = RNG.random(candidates.Count);
						var storage = candidates[index];
						var effect = storage.getRandomBit();
						if (effect > 0L)
						{
							Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You feel that you have forgotten something."));
							// The chosen storage is matched by reference against the player's
							// getters, which relies on those getters returning the same objects on
							// each call.
							if (storage == Singletons.player.getKnownAmulets())
							{
								Singletons.player.setAmuletKnown(effect, false);
							}
							else if (storage == Singletons.player.getKnownRings())
							{
								Singletons.player.setRingKnown(effect, false);
							}
							else if (storage == Singletons.player.getKnownWands())
							{
								Singletons.player.setWandKnown(effect, false);
							}
							else if (storage == Singletons.player.getKnownScrolls())
							{
								Singletons.player.setScrollKnown(effect, false);
							}
							else if (storage == Singletons.player.getKnownPotions())
							{
								Singletons.player.setPotionKnown(effect, false);
							}
							else if (storage == Singletons.player.getKnownTomes())
							{
								Singletons.player.setTomeKnown(effect, false);
							}
						}
						else
						{
							Localization.printScrollHasNoEffect(src, scroll);
						}
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll);
					}
				}
			}
		}

		/// <summary>
		/// Raises a Human corpse at (x, y). Blessed brings back a new creature of the same name as
		/// a friendly follower. Cursed or plain turns the corpse into an Undead that is the
		/// reader's enemy (cursed) or friend (plain). A living creature, a non-Human corpse, one
		/// named corpse, or an empty cell gives a no-effect message.
		/// </summary>
		private static void handleAnimationScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}
			
			var creature = Singletons.area.getCreature(x, y);
			if (creature != null)
			{
				// A living occupant blocks the scroll. The particle effect is still shown when the
				// reader aimed at itself.
				if (src == creature)
				{
					ParticleEffects.showScrollEffect(ANIMATION, x, y);
				}
				Localization.printScrollHasNoEffect(src, scroll, creature);
			}
			else
			{
				creature = Singletons.area.getDeadCreature(x, y);
				if (creature != null)
				{
					if (creature is Human)
					{
						// One particular named corpse can never be raised.
						if (creature.getName().CompareTo("Shaydana") == 0)
						{
							Localization.printScrollHasNoEffect(src, scroll, creature);
						}
						else
						{
							if (scroll.isBlessed())
							{
								// The corpse and every item on its cell are removed before a new
								// creature is built from the corpse's name. The second argument to
								// createNamedCreature is true here, as at every call in this
								// class.
								Singletons.area.removeCreature(creature);
								Singletons.area.removeAllItems(x, y);

								var animated = Creature.createNamedCreature(creature.getName(), true);
								// If the fresh creature cannot be built or is not a Human, the
								// corpse and items are already gone, and only the no-effect
								// message follows.
								if (animated != null && animated is Human)
								{
									Localization.printResurrectCreature(src, animated);

									Singletons.area.addCreature(animated, x, y);
									// The raised creature starts non-hostile, unmasked and with
									// all items static.
									animated.setAllItemsStatic();
									animated.setFaceCover(false);
									animated.setHostile(false);
									
									var dialogue = new Dialogue("npcHumanFollower");
									// Naming: a unique character keeps its own name as dialogue
									// alias; one named non-unique corpse gets a fixed alias, an
									// achievement for the player, the deadened flag cleared and a
									// health boost; any other corpse gets a random human name
									// matching its gender.
									if (((Human)animated).isUniqueCharacter())
									{
										dialogue.setAlias(animated.getName());
										if (animated.getName().CompareTo("Ryan the Trickster") == 0)
										{
											// For one unique character, equipment slot 6 is
											// cleared.
											animated.setEquippedItem(6, null);
										}
									}
									else if (creature.getName().CompareTo("Ken'nih") == 0)
									{
										if (src == Singletons.player)
										{
											Achievements.setCompleted(Challenge.HOWDY_HO, true, true);
										}

										dialogue.setAlias("Ken'nih");
										animated.setDeadened(false);
										animated.adjustHealth(creature.getMaxHealth());
									}
									else
									{
										dialogue.setAlias(Human.getRandomName(animated.isFemale()));
									}

									animated.setDialogue(dialogue);
									animated.setKnown(true);
									// Copying the reader's friend and enemy lists before adding
									// the friendship gives the raised creature the same allies and
									// foes as the reader; its target is then set to the reader.
									src.copyFriendsToFriend(animated);
									src.copyEnemiesToFriend(animated);
									src.addFriend(animated);
									animated.setTarget(new Target(src));

									// Clears the cursor animation's data, as the teleport handler
									// does after moving the player.
									Singletons.cursorAnim.clearData(true);
								}
								else
								{
									Localization.printScrollHasNoEffect(src, scroll, creature);
								}
							}
							else
							{
								// Non-blessed path: the corpse is taken out of the area and
								// wrapped in a new Undead built from it, placed on the same cell.
								Singletons.area.removeCreature(creature);

								var undead = new Undead((Human) creature);
								undead.setHostile(false);

								Localization.printAnimateCreature(src, creature, undead);
								Singletons.area.addCreature(undead, x, y);
								// A cursed scroll makes the new undead the reader's enemy. A plain
								// one makes it a friend that shares the reader's alliances and
								// targets the reader.
								if (scroll.isCursed())
								{
									src.addEnemy(undead);
								}
								else
								{
									src.copyFriendsToFriend(undead);
									src.copyEnemiesToFriend(undead);
									src.addFriend(undead);
									undead.setTarget(new Target(src));

									Singletons.cursorAnim.clearData(true);
								}
							}
						}
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll, creature);
					}
				}
				else
				{
					Localization.printScrollHasNoEffect(src, scroll, x, y);
				}
			}
		}

		/// <summary>
		/// Harms daemons the reader can see. Power comes from the scroll's mastery; blessed uses
		/// power 5 and strikes twice. A cursed scroll first turns the effect on a non-daemon
		/// reader.
		/// </summary>
		private static void handleBanishmentScroll(Creature src, Scroll scroll)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			var hasEffect = false;
			// Mastery is used as it is here, so a scroll with mastery 0 banishes at power 0. Other
			// handlers raise 0 to 1, but this one does not.
			var level = scroll.getMastery();

			if (scroll.isCursed() && !src.isDaemon())
			{
				if (src == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "You feel daemon blood in your veins."));
				}

				// The reader is flagged as a daemon only for the length of this one call, so
				// handleBanishDaemon treats it as a valid target at its own cell. The flag is then
				// cleared.
				src.setDaemon(true);
				Spells.handleBanishDaemon(src, level, 1, src.getX(), src.getY(), true, true);
				src.setDaemon(false);
				hasEffect = true;
			}

			var area = Singletons.area;
			for (int i = 0, max = area.getCreatureCount(); i < max; i++)
			{
				var creature = area.getCreature(i);
				// Because && binds tighter than ||, this reads as "is a daemon, OR has bloodline
				// bit 0x1 without the gift for the DISLOCATION bit". The reader is not excluded by
				// this test.
				if (creature.isDaemon() || creature.hasBloodline(0x1L) && !creature.hasGift(DISLOCATION))
				{
					if (!creature.isDead() && area.canBeSeen(src.getX(), src.getY(), creature.getX(), creature.getY()))
					{
						ParticleEffects.showScrollEffect(BANISHMENT, creature.getX(), creature.getY());
						// Blessed: power 5, and a second strike only if the first left the
						// creature alive.
						if (scroll.isBlessed())
						{
							Spells.handleBanishDaemon(src, 5, 1, creature.getX(), creature.getY(), true, true);
							if (!creature.isDead())
							{
								Spells.handleBanishDaemon(src, 5, 1, creature.getX(), creature.getY(), true, true);
							}
						}
						else
						{
							Spells.handleBanishDaemon(src, level, 1, creature.getX(), creature.getY(), true, true);
						}
						hasEffect = true;
					}
				}
			}

			// The no-effect message and the reader's particle effect appear only for the player,
			// and only if nothing was banished.
			if (src == Singletons.player && !hasEffect)
			{
				Localization.printScrollHasNoEffect(src, scroll);
				ParticleEffects.showScrollEffect(BANISHMENT, src.getX(), src.getY());
			}
		}

		/// <summary>
		/// Blessing aimed at a cell: strips every curse effect from the creature there, or, if the
		/// cell has no creature, breaks a decursable tile. The creature case does not depend on
		/// whether the scroll itself is blessed or cursed.
		/// </summary>
		private static void handleBlessingScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			var creature = Singletons.area.getCreature(x, y);
			if (creature != null)
			{
				if (src == creature)
				{
					ParticleEffects.showScrollEffect(BLESSING, x, y);
				}

				var effects = creature.getEffects();
				// The first curse found triggers the hit message once; the loop then removes the
				// rest by searching again after each removal.
				var effect = effects.findCurseEffect();
				if (effect != null)
				{
					Localization.printScrollHits(src, scroll, creature);
					effects.removeEffect(effect);
					while ((effect = effects.findCurseEffect()) != null)
					{
						effects.removeEffect(effect);
					}
				}
				else
				{
					Localization.printScrollHasNoEffect(src, scroll, creature);
				}
			}
			else
			{
				var tile = Singletons.area.getTile(x, y);
				if (tile != null && tile.isDecursable())
				{
					Localization.printTileIsDestroyedBy(src, scroll, tile);
					// The tile break is given the scroll's blessed state.
					Spells.handleTileBreak(src, tile, scroll.isBlessed());
				}
				else
				{
					Localization.printScrollHasNoEffect(src, scroll, x, y);
				}
			}
		}

		/// <summary>
		/// Blessing read on an item applies exactly one change, the first that fits, in this order:
		/// destroy a dispellable or decursable item, lift a curse, repair damage, bless unblessed
		/// gear, make a weak potion potent. Anything else gets the no-effect message.
		/// </summary>
		private static void handleBlessingScroll(Creature src, Scroll scroll, Item item)
		{
			if (src == null || scroll == null || item == null)
			{
				return;
			}

			if (item.isDispellable() || item.isDecursable())
			{
				// The destruction message appears only if removeItem reports that the reader
				// actually held and lost the item.
				if (src.removeItem(item))
				{
					Localization.printItemIsDestroyedBy(src, scroll, item);
				}
			}
			else if (item.isCursed())
			{
				// Lifting the curse also identifies the item.
				item.setCursed(false);
				item.setIdentified(true);

				if (src == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s is no longer cursed.", item.getTheName(true)));
				}
			}
			else if (item.isDamaged())
			{
				Localization.printShinesAndRepairsItself(src, item);
				item.setDamaged(false);
			}
			else if (!item.isBlessed() && (item is Weapon || item is Armour || item is Shield || item is Addon))
			{
				Localization.printRadiatesDivineLight(src, item);
				item.setBlessed(true);
			}
			else if (item is Potion && !((Potion)item).isPotent())
			{
				// Potency becomes 4 or 5, picked by RNG.random(100) < 50.
				Localization.printRadiatesDivineLight(src, item);
				((Potion)item).setPotency(RNG.random(100) < 50 ? 4 : 5);
			}
			else
			{
				Localization.printScrollHasNoEffect(src, scroll, item);
			}
		}

		/// <summary>
		/// Darkness always harms the reader, never a target. A blessed scroll does nothing beyond
		/// its particle effect. Cursed adds confusion, and cursed or plain adds blindness, each
		/// skipped if the reader is immune.
		/// </summary>
		private static void handleDarknessScroll(Creature src, Scroll scroll)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			ParticleEffects.showScrollEffect(DARKNESS, src.getX(), src.getY());

			if (scroll.isBlessed())
			{
				Localization.printScrollHasNoEffect(src, scroll);
				return;
			}

			var hasEffect = false;
			// Mastery 0 is raised to 1. Durations are (level)D6 × 10: at level 2, 2D6 gives 2..12,
			// so 20..120.
			var level = scroll.getMastery();
			if (level == 0)
			{
				level = 1;
			}

			if (scroll.isCursed())
			{
				if (!src.isImmuneToConfusion())
				{
					src.getEffects().addStatusEffect(STATUS_CONFUSION, Dice.roll(level.ToString() + "D6") * 10, level, src.getID());
					hasEffect = true;
				}
			}

			// Blindness applies to both cursed and plain scrolls. The no-effect message appears
			// only when both effects were blocked by immunity.
			if (!src.isImmuneToBlind())
			{
				src.getEffects().addStatusEffect(STATUS_BLIND, Dice.roll(level.ToString() + "D6") * 10, level, src.getID());
				hasEffect = true;
			}

			if (!hasEffect)
			{
				Localization.printScrollHasNoEffect(src, scroll);
			}
		}

		/// <summary>
		/// Reveals what is hidden in the area, and only when the player reads it; other readers get
		/// just the particle effect. Cursed does the opposite and hides and locks tiles. Once the
		/// FINAL_PHASE_1 event is complete, the scroll instead polymorphs the player and scatters
		/// items.
		/// </summary>
		private static void handleDetectionScroll(Creature src, Scroll scroll)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			ParticleEffects.showScrollEffect(DETECTION, src.getX(), src.getY());

			if (src == Singletons.player)
			{
				// After FINAL_PHASE_1, the blessed and cursed state is ignored. The player is
				// polymorphed for (level)D6 × 10 turns, with level at least 1, and twelve tries
				// are made to drop a "Cheese" item on a random adjacent cell.
				if (Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_1))
				{
					var level = scroll.getMastery();
					if (level == 0)
					{
						level = 1;
					}

					src.getEffects().addStatusEffect(STATUS_POLYMORPH, Dice.roll(level.ToString() + "D6") * 10, level, src.getID());

					for (var i = 0; i < 12; i++)
					{
						// A try that finds no location is skipped, so fewer than twelve items can
						// appear.
						var location = Singletons.area.getRandomAdjacentLocation(src.getX(), src.getY(), true);
						if (location != null)
						{
							ParticleEffects.showScrollEffect(DETECTION, location.x, location.y);
							Singletons.area.addItem(Item.createItem("Cheese"), location.x, location.y);
						}
					}
				}
				else
				{
					var blessed = scroll.isBlessed();
					if (scroll.isCursed())
					{
						// Cursed: every hideable tile is hidden and every lockable tile is locked,
						// across the whole area, not just near the reader.
						var area = Singletons.area;
						for (int i = 0, max = area.getTileCount(); i < max; i++)
						{
							var tile = area.getTile(i);
							if (tile.isHidable())
							{
								tile.setHidden(true);
							}
							if (tile.isLockable())
							{
								tile.setLocked(true);
							}
						}

						Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "You feel that everything is hidden."));
					}
					else
					{
						// Plain or blessed: hidden rooms are revealed and every hidden tile is
						// shown with a particle effect. A blessed scroll also unlocks every locked
						// tile.
						Singletons.area.revealHiddenRooms();

						var area = Singletons.area;
						for (int i = 0, max = area.getTileCount(); i < max; i++)
						{
							var tile = area.getTile(i);
							if (tile.isHidden())
							{
								tile.setHidden(false);
								ParticleEffects.showScrollEffect(DETECTION, tile.getX(), tile.getY());
							}
							if (blessed && tile.isLocked())
							{
								tile.setLocked(false);
							}
						}

						// Any invisible creature is made visible and loses its invisibility status
						// effect, if it has one. A magic invisibility effect is not removed here.
						for (int i = 0, max = area.getCreatureCount(); i < max; i++)
						{
							var creature = area.getCreature(i);
							if (creature.isInvisible())
							{
								creature.setHidden(false);

								var effects = creature.getEffects();
								var invisible = effects.findEffect(STATUS_INVISIBLE);
								if (invisible != null)
								{
									effects.removeEffect(invisible);
								}

								ParticleEffects.showScrollEffect(DETECTION, creature.getX(), creature.getY());
							}
						}

						Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "You feel that nothing is hidden anymore."));
					}
				}
			}
		}

		/// <summary>
		/// Sends the creature at (x, y) to a random location in the area and gives it a short
		/// haste. Blessed on someone else makes it drop one gold stack first. Cursed makes that
		/// creature dislocate every other creature it can see instead.
		/// </summary>
		private static void handleDislocationScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			var creature = Singletons.area.getCreature(x, y);
			if (creature != null)
			{
				// preventPlunder needs a blessed scroll and a target other than the reader.
				var preventPlunder = false;
				if (scroll.isBlessed() && src != creature)
				{
					preventPlunder = true;
				}

				if (scroll.isCursed())
				{
					// Prevent infinite recurse
					scroll.setCursed(false);

					var hasEffect = false;
					var area = Singletons.area;
					for (int i = 0, max = area.getCreatureCount(); i < max; i++)
					{
						var target = area.getCreature(i);
						if (creature != target && area.canBeSeen(x, y, target.getX(), target.getY()))
						{
							// The recursive call uses the creature at (x, y) as its source, not
							// the original reader, so haste and log lines are attributed to that
							// creature. Since the scroll is now uncursed, each call takes the
							// plain path. The scroll stays uncursed after this method returns.
							handleDislocationScroll(creature, scroll, target.getX(), target.getY());
							hasEffect = true;
						}
					}

					if (!hasEffect)
					{
						Localization.printScrollHasNoEffect(src, scroll);
					}
				}
				else
				{
					// If getRandomLocation finds nothing, the creature stays put and no message is
					// printed.
					var location = Singletons.area.getRandomLocation();
					if (location != null)
					{
						if (preventPlunder && creature.getItemArray().contains("Gold Coins"))
						{
							// Only one random "Gold Coins" stack is removed. It is left on the
							// creature's starting cell, because the move happens afterwards.
							var item = creature.getItemArray().getRandomItem("Gold Coins");
							if (item != null)
							{
								creature.removeItem(item);
								Singletons.area.addItem(item, x, y);
							}
						}

						if (src == Singletons.player && creature != Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "Poof, %s has been dislocated.", creature.getTheName()));
						}
						else if (creature == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "Poof, you have been dislocated."));
						}
						// The location is set before tile entry is handled, so whatever the
						// destination tile does on entry applies at the new cell.
						creature.setLocation(location.x, location.y);
						Actions.handleTileEntry(creature, location.x, location.y);
						ParticleEffects.showScrollEffect(DISLOCATION, location.x, location.y);
						// The haste lasts D3+2 turns (3..5) if the creature already has haste
						// effects, otherwise a flat 2, and its level is the scroll's mastery.
						creature.getEffects().addStatusEffect(STATUS_MOVE_FASTER, creature.getNumberOfHasteEffects() > 0 ? Dice.roll("D3+2") : 2, scroll.getMastery(), src.getID());
					}
				}
			}
			else
			{
				Localization.printScrollHasNoEffect(src, scroll, x, y);
			}
		}

		/// <summary>
		/// Dispel aimed at a cell: strips every magic effect from the creature there, or breaks a
		/// dispellable tile on an empty cell. Like Blessing, the creature case does not depend on
		/// the scroll's own state.
		/// </summary>
		private static void handleDispelScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			var creature = Singletons.area.getCreature(x, y);
			if (creature != null)
			{
				if (src == creature)
				{
					ParticleEffects.showScrollEffect(DISPEL, x, y);
				}

				var effects = creature.getEffects();
				// The first magic effect found triggers the hit message once; the loop then
				// removes the rest.
				var effect = effects.findMagicEffect();
				if (effect != null)
				{
					Localization.printScrollHits(src, scroll, creature);
					effects.removeEffect(effect);
					while ((effect = effects.findMagicEffect()) != null)
					{
						effects.removeEffect(effect);
					}
				}
				else
				{
					Localization.printScrollHasNoEffect(src, scroll, creature);
				}
			}
			else
			{
				var tile = Singletons.area.getTile(x, y);
				if (tile != null && tile.isDispellable())
				{
					Localization.printTileIsDestroyedBy(src, scroll, tile);
					Spells.handleTileBreak(src, tile, scroll.isBlessed());
				}
				else if (src == Singletons.player)
				{
					Localization.printScrollHasNoEffect(src, scroll, x, y);
				}
			}
		}

		/// <summary>
		/// Dispel read on an item: destroys a dispellable item, otherwise removes a blessing and
		/// identifies the item, otherwise does nothing. Only one of these applies.
		/// </summary>
		private static void handleDispelScroll(Creature src, Scroll scroll, Item item)
		{
			if (src == null || scroll == null || item == null)
			{
				return;
			}

			if (item.isDispellable())
			{
				// As with Blessing, the destruction message appears only if removeItem succeeded.
				if (src.removeItem(item))
				{
					Localization.printItemIsDestroyedBy(src, scroll, item);
				}
			}
			else if (item.isBlessed())
			{
				item.setBlessed(false);
				item.setIdentified(true);

				if (src == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s is no longer blessed.", item.getTheName(true)));
				}
			}
			else
			{
				Localization.printScrollHasNoEffect(src, scroll, item);
			}
		}

		/// <summary>
		/// Works only on an Enchantable item with a positive enchant cost. Cursed resets its
		/// enchantment and curses it. Otherwise it is enchanted through Enchants.enchantItem, after
		/// a blessed scroll first repairs, uncurses and blesses it.
		/// </summary>
		private static void handleEnchantingScroll(Creature src, Scroll scroll, Item item)
		{
			if (src == null || scroll == null || item == null)
			{
				return;
			}

			if (item is Enchantable && item.getEnchantCost() > 0)
			{
				// Cursed: the item becomes cursed and unblessed, and its enchantment is set to 0.
				if (scroll.isCursed())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s glows black for a moment.", item.getTheName(true)));
					item.setBlessed(false);
					item.setCursed(true);
					((Enchantable) item).setEnchant(0);
				}
				else
				{
					// The blessing step runs only when the item is not already blessed.
					// enchantItem is still told the scroll is blessed either way.
					if (scroll.isBlessed() && !item.isBlessed())
					{
						Localization.printRadiatesDivineLight(src, item);
						item.setDamaged(false);
						item.setCursed(false);
						item.setBlessed(true);
					}
					Enchants.enchantItem(src, item, scroll.isBlessed());
				}
			}
			else
			{
				Localization.printScrollHasNoEffect(src, scroll, item);
			}
		}

		/// <summary>
		/// Identifies the item through Actions.identifyItem. An item that is already identified
		/// gets the no-effect message. This handler has no null guard of its own and relies on the
		/// dispatcher's.
		/// </summary>
		private static void handleIdentifyScroll(Creature src, Scroll scroll, Item item)
		{
			if (!item.isIdentified())
			{
				// The name is taken before identification so the log can show both the old name
				// and the identified one.
				var lower = item.getTheName();
				Actions.identifyItem(src, item);
				
				// Tools are identified but get no "identified as" line here.
				if (src == Singletons.player && !(item is Tool))
				{
					Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "You have identified %s as %s.", lower, item.getPrefixedName()));
				}
			}
			else
			{
				Localization.printScrollHasNoEffect(src, scroll, item);
			}
		}

		/// <summary>
		/// Makes the creature at (x, y) invisible for (level)D6 × 10 turns, with level at least 1.
		/// Blessed adds a magic invisibility effect on top. Cursed hits the reader instead, trying
		/// blindness, then polymorph, then dropping a boulder on it.
		/// </summary>
		private static void handleInvisibilityScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			var creature = Singletons.area.getCreature(x, y);
			if (creature != null)
			{
				if (src == creature)
				{
					ParticleEffects.showScrollEffect(INVISIBILITY, x, y);
				}

				var level = scroll.getMastery();
				if (level == 0)
				{
					level = 1;
				}

				var invisible = false;
				// The cursed fallbacks depend on the reader's immunities: blind if possible,
				// otherwise polymorph, otherwise a boulder at the reader's cell. The creature at
				// (x, y) is untouched.
				if (scroll.isCursed())
				{
					if (!src.isImmuneToBlind())
					{
						src.getEffects().addStatusEffect(STATUS_BLIND, Dice.roll(level.ToString() + "D6") * 10, level, src.getID());
					}
					else if (!src.isImmuneToPolymorph())
					{
						src.getEffects().addStatusEffect(STATUS_POLYMORPH, Dice.roll(level.ToString() + "D6") * 10, level, src.getID());
					}
					else
					{
						Boulder.dropBoulder(src.getX(), src.getY());
					}
				}
				else
				{
					// During the final phase with the king alive, the player's scroll is refused
					// with a message and nothing else happens. Other readers are not affected by
					// this check.
					if (Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_3) && src == Singletons.player && !Singletons.king.isDead())
					{
						Singletons.combatLog.println("$1" + Localization.getString(StrCat.ScrollLogs, "%s yells: Your trickery is useless here!", Singletons.king.getTheName(true)));
						return;
					}

					if (scroll.isBlessed())
					{
						// The magic effect is added whether or not the status effect below
						// succeeds.
						creature.getEffects().addMagicEffect(MAGIC_INVISIBILITY, Dice.roll(level.ToString() + "D6") * 10, level, src.getID());
					}

					var name = creature.getTheName(true);
					// addStatusEffect reports whether the effect was applied. The name is captured
					// before this call so the log uses the name from before the change.
					invisible = creature.getEffects().addStatusEffect(STATUS_INVISIBLE, Dice.roll(level.ToString() + "D6") * 10, level, src.getID());
					if (invisible)
					{
						// The "turns invisible" line appears only when the player can see the
						// creature's cell and the creature is not the player.
						if (creature != Singletons.player && Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), creature.getX(), creature.getY()))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "%s turns invisible.", name));
						}
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll, creature);
					}
				}
			}
			else
			{
				Localization.printScrollHasNoEffect(src, scroll, x, y);
			}
		}

		/// <summary>
		/// Gives the player new knowledge, and does nothing at all for other readers. Cursed
		/// forgets a talent. Blessed, or a player who already knows every item kind, may gain one
		/// fixed talent or else a random spell. Plain teaches one unknown amulet, ring, wand,
		/// scroll, potion or tome kind.
		/// </summary>
		private static void handleKnowledgeScroll(Creature src, Scroll scroll)
		{
			if (src != null && scroll != null && src == Singletons.player)
			{
				ParticleEffects.showScrollEffect(KNOWLEDGE, src.getX(), src.getY());

				// hasAll is true only when the first five kinds are full across bits 0..29 and
				// tomes are full across bits 0..59.
				var hasAll = true;
				if ((Singletons.player.getKnownAmulets().getValue() & SCROLL_MASK) != SCROLL_MASK ||
					(Singletons.player.getKnownRings().getValue() & SCROLL_MASK) != SCROLL_MASK ||
					(Singletons.player.getKnownWands().getValue() & SCROLL_MASK) != SCROLL_MASK ||
					(Singletons.player.getKnownScrolls().getValue() & SCROLL_MASK) != SCROLL_MASK ||
					(Singletons.player.getKnownPotions().getValue() & SCROLL_MASK) != SCROLL_MASK ||
					(Singletons.player.getKnownTomes().getValue() & TOME_MASK) != TOME_MASK)
				{
					hasAll = false;
				}

				// Cursed with at least one known talent: forget one at random. A cursed scroll
				// with no talents goes on to the next tests.
				if (scroll.isCursed() && Singletons.player.getKnownTalents().getValue() > 0L)
				{
					var effect = Singletons.player.getKnownTalents().getRandomBit();
					if (effect > 0L)
					{
						Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You feel that you have forgotten something."));
						Singletons.player.setTalentKnown(effect, false);
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll);
					}
				}
				else if (scroll.isBlessed() || hasAll)
				{
					// The fixed talent is granted only if not yet known, and then certainly when
					// hasAll is true, otherwise on a D6 roll of 6 (one in six). Gaining it also
					// sends a creature event to the player.
					if (!Singletons.player.isTalentKnown(0x4000000000000000L) && (hasAll || Dice.roll("D6") == 6))
					{
						Singletons.player.setTalentKnown(0x4000000000000000L, true);
						Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "You suddenly feel more talented than ever."));
						Singletons.player.processCreatureEvent(new CreatureEvent(20, Singletons.player, 0L));
					}
					else
					{
						// Otherwise an unknown spell in the low 60 bits is learned. The same bit
						// is marked known as a tome, so the spell and its tome stay in step.
						if ((Singletons.player.getKnownSpells().getValue() & TOME_MASK) != TOME_MASK)
						{
							var effect = Singletons.player.getKnownSpells().getRandomZeroBit();
							if (effect > 0L)
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.SpellLogs, "You learn how to cast %s.", Spells.getLowerCaseName(effect)));
								Singletons.player.setSpellKnown(effect, true);
								Singletons.player.setTomeKnown(effect, true);
							}
							else
							{
								Localization.printScrollHasNoEffect(src, scroll);
							}
						}
						else
						{
							Localization.printScrollHasNoEffect(src, scroll);
						}
					}
				}
				else
				{
					// Plain: only kinds that still have an unknown bit in their mask become
					// candidates, and one is picked at random.
					var candidates = new List<BitStorage>();
					if ((Singletons.player.getKnownAmulets().getValue() & SCROLL_MASK) != SCROLL_MASK)
					{
						candidates.Add(Singletons.player.getKnownAmulets());
					}
					if ((Singletons.player.getKnownRings().getValue() & SCROLL_MASK) != SCROLL_MASK)
					{
						candidates.Add(Singletons.player.getKnownRings());
					}
					if ((Singletons.player.getKnownWands().getValue() & SCROLL_MASK) != SCROLL_MASK)
					{
						candidates.Add(Singletons.player.getKnownWands());
					}
					if ((Singletons.player.getKnownScrolls().getValue() & SCROLL_MASK) != SCROLL_MASK)
					{
						candidates.Add(Singletons.player.getKnownScrolls());
					}
					if ((Singletons.player.getKnownPotions().getValue() & SCROLL_MASK) != SCROLL_MASK)
					{
						candidates.Add(Singletons.player.getKnownPotions());
					}
					if ((Singletons.player.getKnownTomes().getValue() & TOME_MASK) != TOME_MASK)
					{
						candidates.Add(Singletons.player.getKnownTomes());
					}

					if (candidates.Count > 0)
					{
						var index = RNG.random(candidates.Count);
						var storage = candidates[index];

						// getRandomZeroBit picks a bit not yet known; a non-positive result counts
						// as nothing found.
						var effect = storage.getRandomZeroBit();
						if (effect > 0L)
						{
							if (storage == Singletons.player.getKnownAmulets())
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", Amulets.getLowerCaseName(effect)));
								Singletons.player.setAmuletKnown(effect, true);
							}
							else if (storage == Singletons.player.getKnownRings())
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", Rings.getLowerCaseName(effect)));
								Singletons.player.setRingKnown(effect, true);
							}
							else if (storage == Singletons.player.getKnownWands())
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", Wands.getLowerCaseName(effect)));
								Singletons.player.setWandKnown(effect, true);
							}
							else if (storage == Singletons.player.getKnownScrolls())
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", getLowerCaseName(effect)));
								Singletons.player.setScrollKnown(effect, true);
							}
							else if (storage == Singletons.player.getKnownPotions())
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", Potions.getLowerCaseName(effect)));
								Singletons.player.setPotionKnown(effect, true);
							}
							else if (storage == Singletons.player.getKnownTomes())
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You gain knowledge about %s.", Spells.getLowerCaseName(effect)));
								Singletons.player.setTomeKnown(effect, true);
							}
						}
						else
						{
							Localization.printScrollHasNoEffect(src, scroll);
						}
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll);
					}
				}
			}
		}

		/// <summary>
		/// Makes the creature at (x, y) levitate for (level)D6 × 10 turns, with level at least 1.
		/// Cursed drops a boulder on the reader instead. Blessed also levitates every other
		/// creature visible from (x, y).
		/// </summary>
		private static void handleLevitationScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			var creature = Singletons.area.getCreature(x, y);
			if (creature != null)
			{
				if (src == creature)
				{
					ParticleEffects.showScrollEffect(LEVITATION, x, y);
				}

				var level = scroll.getMastery();
				if (level == 0)
				{
					level = 1;
				}

				if (scroll.isCursed())
				{
					// Cursed: the boulder falls at the reader's cell, not the target's.
					Boulder.dropBoulder(src.getX(), src.getY());
				}
				else
				{
					if (scroll.isBlessed())
					{
						// The blessing is removed before the recursive calls so each of them takes
						// the single-target path instead of fanning out again. The scroll stays
						// unblessed after this method returns.
						scroll.setBlessed(false);
						var area = Singletons.area;
						for (int i = 0, max = area.getCreatureCount(); i < max; i++)
						{
							var target = area.getCreature(i);
							if (creature != target && area.canBeSeen(x, y, target.getX(), target.getY()))
							{
								handleLevitationScroll(src, scroll, target.getX(), target.getY());
							}
						}
					}
					
					// addStatusEffect reports whether levitation took hold. The log line appears
					// only if the player can see the target and the target is not the player.
					var levitating = creature.getEffects().addStatusEffect(STATUS_LEVITATION, Dice.roll(level.ToString() + "D6") * 10, level, src.getID());
					if (levitating)
					{
						if (creature != Singletons.player && Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), creature.getX(), creature.getY()))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "%s starts to levitate.", creature.getTheName(true)));
						}
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll, creature);
					}
				}
			}
			else
			{
				Localization.printScrollHasNoEffect(src, scroll, x, y);
			}
		}

		/// <summary>
		/// Changes light across the whole area. Cursed puts out lamps and confuses the reader.
		/// Otherwise every living creature gets a detection effect, lamps light, and untriggered
		/// torches are triggered. The area prefabs are redrawn in either case.
		/// </summary>
		private static void handleLightScroll(Creature src, Scroll scroll)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			if (scroll.isCursed())
			{
				var area = Singletons.area;
				for (int i = 0, max = area.getTileCount(); i < max; i++)
				{
					var tile = area.getTile(i);
					// Cursed: lamps get radius 0, while torches get only a particle effect.
					if (tile is Lamp)
					{
						tile.setLightRadius(0);
					}
					else if (tile is Torch)
					{
						ParticleEffects.showScrollEffect(LIGHT, tile.getX(), tile.getY());
					}
				}

				if (src == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "The world seems somewhat stranger now."));
				}

				// Confusion lasts 5D6 turns (5..30), using the raw mastery as its level, and is
				// applied without an immunity check.
				src.getEffects().addStatusEffect(STATUS_CONFUSION, Dice.roll("5D6"), scroll.getMastery(), src.getID());
			}
			else
			{
				var level = scroll.getMastery();
				// Mastery below 1 is raised to 1 for the lines below.
				if (level < 1)
				{
					level = 1;
				}

				var area = Singletons.area;
				for (int i = 0, max = area.getCreatureCount(); i < max; i++)
				{
					var creature = area.getCreature(i);
					if (creature != null && !creature.isDead())
					{
						// Detection lasts (D6 + level) × 10 turns. At level 1 that is 20..70.
						creature.getEffects().addMagicEffect(MAGIC_DETECTION, (Dice.roll("D6") + level) * 10, level, src.getID());
						ParticleEffects.showScrollEffect(LIGHT, creature.getX(), creature.getY());
					}
				}
				
				for (int i = 0, max = area.getTileCount(); i < max; i++)
				{
					var tile = area.getTile(i);
					if (tile is Lamp)
					{
						// Any lamp is relit to radius 2, and lighting one marks the player's
						// DARK_PASSENGER_FAILED event complete whoever read the scroll.
						tile.setLightRadius(2);
						Singletons.player.setCompleted(Player.GameEvent.DARK_PASSENGER_FAILED, true);
					}
					else if (tile is Torch)
					{
						ParticleEffects.showScrollEffect(LIGHT, tile.getX(), tile.getY());
						// Each torch is triggered once. Every newly triggered torch gives the
						// reader 1 experience, unless the reader has the bloodline for the
						// BOOMSHROOM bit.
						if (!tile.isTriggered())
						{
							tile.setTriggered(true);
							if (!src.hasBloodline(BOOMSHROOM))
							{
								src.gainExperience(1);
							}
						}
					}
				}

				// This message is printed whoever the reader is.
				Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "The world seems somewhat brighter now."));

				// At level 4 or more, a player reader gets the legendary imbue for this challenge.
				if (level > 3 && src == Singletons.player)
				{
					Enchants.imbueLegendaryEffect(Challenge.FLASHLIGHT, "Flashlight");
				}
			}
			Singletons.areaAnim.showPrefabs();
		}

		/// <summary>
		/// Polymorphs the creature at (x, y) for (level)D6 × 10 turns, with level at least 1.
		/// Cursed hits the reader instead, with blindness as a fallback. Blessed adds a detection
		/// effect on the target.
		/// </summary>
		private static void handlePolymorphScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}
			
			var creature = Singletons.area.getCreature(x, y);
			if (creature != null)
			{
				if (src == creature)
				{
					ParticleEffects.showScrollEffect(POLYMORPH, x, y);
				}

				var level = scroll.getMastery();
				if (level == 0)
				{
					level = 1;
				}

				if (scroll.isCursed())
				{
					if (!src.isImmuneToPolymorph())
					{
						// A player reader with the bloodline for the LEVITATION bit, and with
						// talent choices to spare, learns a talent and completes an achievement
						// before being polymorphed.
						if (src == Singletons.player && src.hasBloodline(LEVITATION) && src.getTalentChoices() > src.getNumberOfKnownTalents())
						{
							Singletons.player.setTalentKnown(0x80000000L, true);
							Singletons.combatLog.println("$6" + Localization.getString(StrCat.SpellLogs, "You have learned a new talent."));
							Achievements.setCompleted(Heritage.SCAVENGER, true, true);
						}
						src.getEffects().addStatusEffect(STATUS_POLYMORPH, Dice.roll(level.ToString() + "D6") * 10, level, src.getID());
					}
					else if (!src.isImmuneToBlind())
					{
						// A reader immune to polymorph is blinded instead; if immune to both, the
						// no-effect message is printed.
						src.getEffects().addStatusEffect(STATUS_BLIND, Dice.roll(level.ToString() + "D6") * 10, level, src.getID());
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll);
					}
				}
				else
				{
					if (scroll.isBlessed())
					{
						// The blessed detection effect is added even if the polymorph below fails.
						creature.getEffects().addMagicEffect(MAGIC_DETECTION, Dice.roll(level.ToString() + "D6") * 10, level, src.getID());
					}

					// Short-circuit: an immune creature never reaches addStatusEffect, so no roll
					// is made for it.
					var polymorphed = !creature.isImmuneToPolymorph() && creature.getEffects().addStatusEffect(STATUS_POLYMORPH, Dice.roll(level.ToString() + "D6") * 10, level, src.getID());
					if (polymorphed)
					{
						if (creature != Singletons.player && Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), creature.getX(), creature.getY()))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "%s is polymorphed.", creature.getTheName(true)));
						}

						// When one particular named creature polymorphs the player, another named
						// creature is placed at a random location, unless one by that name is
						// already in the area.
						if (src.getName().CompareTo("Ryan the Trickster") == 0 && creature == Singletons.player)
						{
							var location = Singletons.area.getRandomLocation();
							if (location != null && !Singletons.area.containsNamedCreature("Ken'nih"))
							{
								var kenneh = Creature.createNamedCreature("Ken'nih", true);
								if (kenneh != null)
								{
									Singletons.area.addCreature(kenneh, location.x, location.y);
								}
							}
						}
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll, creature);
					}
				}
			}
			else
			{
				Localization.printScrollHasNoEffect(src, scroll, x, y);
			}
		}

		/// <summary>
		/// Recharges a wand using the scroll's mastery, at least 1. A blessed scroll also blesses,
		/// repairs and uncurses an unblessed wand first. A cursed scroll destroys the item whatever
		/// its type.
		/// </summary>
		private static void handleRechargingScroll(Creature src, Scroll scroll, Item item)
		{
			if (src == null || scroll == null || item == null)
			{
				return;
			}

			// Cursed: the item is removed from the reader and the method returns even if removal
			// failed. The message appears only for a player reader when removal succeeded.
			if (scroll.isCursed())
			{
				if (src.removeItem(item))
				{
					if (src == Singletons.player)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "%s shimmers brightly before shattering to pieces.", item.getTheName(true)));
					}
				}
				return;
			}
			
			if (item is Wand)
			{
				var mastery = scroll.getMastery();
				if (mastery == 0)
				{
					mastery = 1;
				}

				var wand = (Wand)item;
				if (scroll.isBlessed() && !wand.isBlessed())
				{
					Localization.printRadiatesDivineLight(src, wand);
					wand.setDamaged(false);
					wand.setCursed(false);
					wand.setBlessed(true);
				}
					
				// The recharge amount is left to Wand.recharge, which receives the reader and the
				// level.
				wand.recharge(src, mastery);
			}
			else
			{
				Localization.printScrollHasNoEffect(src, scroll, item);
			}
		}

		/// <summary>
		/// Summons a daemon onto an empty, passable cell, at power 5 when blessed and otherwise at
		/// the scroll's mastery. An occupied or impassable cell gets the no-effect message.
		/// </summary>
		private static void handleSummoningScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			var creature = Singletons.area.getCreature(x, y);
			if (creature == null)
			{
				if (Singletons.area.isPassable(x, y, false))
				{
					// The last argument passes the blessed state to handleSummonDaemon as well.
					Spells.handleSummonDaemon(src, scroll.isBlessed() ? 5 : scroll.getMastery(), 3, x, y, false, scroll.isBlessed());
				}
				else
				{
					Localization.printScrollHasNoEffect(src, scroll, x, y);
				}
			}
			else
			{
				if (src == creature)
				{
					ParticleEffects.showScrollEffect(SUMMONING, x, y);
				}

				Localization.printScrollHasNoEffect(src, scroll, creature);
			}
		}

		/// <summary>
		/// Moves the reader to (x, y). Any other creature standing there is dislocated first.
		/// Blessed clears a trap or trigger on the destination, while cursed places a visible trap
		/// there, or dislocates the reader at random when it cannot. An impassable destination
		/// leaves the reader where it is.
		/// </summary>
		private static void handleTeleportScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			var creature = Singletons.area.getCreature(x, y);
			if (creature != null && creature != src)
			{
				// The occupant goes through the dislocation handler with this same scroll, so a
				// blessed scroll also makes it drop gold. If no random location is found, the
				// occupant stays.
				handleDislocationScroll(src, scroll, x, y);
			}

			if (scroll.isBlessed())
			{
				var tile = Singletons.area.getTile(x, y);
				if (Singletons.area.isPassable(x, y, false))
				{
					// Only a Trap or Trigger on a passable cell is removed. The message is shown
					// to the player only for a tile that was not hidden.
					if (tile is Trap || tile is Trigger)
					{
						Singletons.area.removeTile(tile);

						if (src == Singletons.player && !tile.isHidden())
						{
							Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "%s vanishes before you teleport on it.", tile.getTheName(true)));
						}
					}
				}
			}

			if (scroll.isCursed())
			{
				// The new trap is placed only on a passable cell that has no tile. Because tile
				// entry is handled after the move below, the reader lands on it.
				if (Singletons.area.isPassable(x, y, false) && Singletons.area.getTile(x, y) == null)
				{
					var trap = new Trap();
					trap.setHidden(false);
					Singletons.area.addTile(trap, x, y, true);

					if (src == Singletons.player)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "%s appears before you teleport on it.", trap.getPrefixedName(true)));
					}
				}
				else
				{
					// Otherwise the scroll is uncursed and the reader is dislocated from its own
					// cell to a random location; the scroll stays uncursed afterwards.
					scroll.setCursed(false);
					handleDislocationScroll(src, scroll, src.getX(), src.getY());
					return;
				}
			}

			if (Singletons.area.isPassable(x, y, false))
			{
				if (src == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "You teleport to a new location."));
					Singletons.cursorAnim.clearData(true);
				}
				// The location is set before tile entry runs. Haste follows the same rule as
				// Dislocation: D3+2 turns with existing haste effects, otherwise 2.
				src.setLocation(x, y);
				Actions.handleTileEntry(src, x, y);
				ParticleEffects.showScrollEffect(TELEPORT, x, y);
				src.getEffects().addStatusEffect(STATUS_MOVE_FASTER, src.getNumberOfHasteEffects() > 0 ? Dice.roll("D3+2") : 2, scroll.getMastery(), src.getID());
			}
			else
			{
				Localization.printScrollHasNoEffect(src, scroll);
				ParticleEffects.showScrollEffect(TELEPORT, x, y);
			}
		}

		/// <summary>
		/// Turns every other undead the reader can see. Power comes from the scroll's mastery;
		/// blessed uses power 5 and strikes twice. A cursed scroll first turns the effect on a
		/// living reader. Unlike Banishment, the reader is excluded from the loop.
		/// </summary>
		private static void handleTurningScroll(Creature src, Scroll scroll)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			var hasEffect = false;
			var level = scroll.getMastery();

			// The reader counts as undead only for the duration of this one call, so
			// handleTurnUndead treats it as a target.
			if (scroll.isCursed() && !src.isUndead())
			{
				if (src == Singletons.player)
				{
					Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "You feel death chill in your bones."));
				}

				src.setUndead(true);
				Spells.handleTurnUndead(src, level, 1, src.getX(), src.getY(), true, true);
				src.setUndead(false);
				hasEffect = true;
			}

			var area = Singletons.area;
			for (int i = 0, max = area.getCreatureCount(); i < max; i++)
			{
				var creature = area.getCreature(i);
				if (src != creature && creature.isUndead() && !creature.isDead() && area.canBeSeen(src.getX(), src.getY(), creature.getX(), creature.getY()))
				{
					ParticleEffects.showScrollEffect(TURNING, creature.getX(), creature.getY());
					// Blessed: power 5, and a second strike only if the first did not kill.
					if (scroll.isBlessed())
					{
						Spells.handleTurnUndead(src, 5, 1, creature.getX(), creature.getY(), true, true);
						if (!creature.isDead())
						{
							Spells.handleTurnUndead(src, 5, 1, creature.getX(), creature.getY(), true, true);
						}
					}
					else
					{
						Spells.handleTurnUndead(src, level, 1, creature.getX(), creature.getY(), true, true);
					}
					hasEffect = true;
				}
			}

			// The no-effect message and particles appear only for a player reader when nothing was
			// turned.
			if (src == Singletons.player && !hasEffect)
			{
				Localization.printScrollHasNoEffect(src, scroll);
				ParticleEffects.showScrollEffect(TURNING, src.getX(), src.getY());
			}
		}

		/// <summary>
		/// Makes a mushroom tile at (x, y) explode, setting off chain explosions in nearby
		/// mushrooms and poisoning the creatures around each blast. A cursed scroll poisons the
		/// reader instead.
		/// </summary>
		private static void handleBoomshroomScroll(Creature src, Scroll scroll, int x, int y, bool printLog = false)
		{
			// The bounds check lets the recursive calls below sweep the square around a cell near
			// the map edge without going outside the area.
			if (src == null || scroll == null || x < 0 || x >= Singletons.area.getWidth() || y < 0 || y >= Singletons.area.getHeight())
			{
				return;
			}
			
			if (src.getX() == x && src.getY() == y)
			{
				ParticleEffects.showScrollEffect(BOOMSHROOM, x, y);
			}

			if (scroll.isCursed())
			{
				if (!src.isImmuneToPoison())
				{
					// Cursed: the reader gets poison, nausea and dizziness, each lasting level ×
					// 60 turns, with level at least 1. At mastery 2 that is 120 turns each.
					var level = scroll.getMastery() > 0 ? scroll.getMastery() : 1;
					src.getEffects().addPoisonEffect(POISON_POISON, level * 60, level, src.getID());
					src.getEffects().addPoisonEffect(POISON_NAUSEA, level * 60, level, src.getID());
					src.getEffects().addPoisonEffect(POISON_DIZZINESS, level * 60, level, src.getID());
				}
				else
				{
					Localization.printScrollHasNoEffect(src, scroll, src);
				}
			}
			else
			{
				var tile = Singletons.area.getTile(x, y);
				if (tile is Shroom)
				{
					// The tile is removed before the recursive sweep, so the sweep's call on this
					// same cell finds no mushroom and stops. Without this the chain would never
					// end.
					Singletons.area.removeTile(tile);
					ParticleEffects.showScrollEffect(BOOMSHROOM, x, y);

					// Blessed blasts cover a 5×5 square (radius 2), and plain ones a 3×3 square.
					var radius = scroll.isBlessed() ? 2 : 1;
					for (var y0 = y - radius; y0 <= y + radius; y0++)
					{
						for (var x0 = x - radius; x0 <= x + radius; x0++)
						{
							// Nearby mushrooms explode, and deal their damage, before this blast
							// deals its own. A creature inside several overlapping blasts is hit
							// once by each of them.
							handleBoomshroomScroll(src, scroll, x0, y0);
						}
					}

					for (var y0 = y - radius; y0 <= y + radius; y0++)
					{
						for (var x0 = x - radius; x0 <= x + radius; x0++)
						{
							var target = Singletons.area.getCreature(x0, y0);
							if (target != null)
							{
								// Damage is (radius + mastery)D6 + mastery, rolled for each
								// creature. Example: plain, mastery 2 gives 3D6 + 2 = 5..20. It is
								// doubled for poison-vulnerable targets and then halved, rounding
								// down, for ethereal ones.
								var damage = Dice.roll((radius + scroll.getMastery()) + "D6") + scroll.getMastery();
								// Any hit creature that is not the reader and not its friend gains
								// the reader as an enemy, even if the damage is later fully
								// resisted.
								if (target != src && !target.isFriend(src))
								{
									target.addEnemy(src);
								}
								if (target.isVulnerableToPoison())
								{
									damage *= 2;
								}
								if (target.isEthereal())
								{
									damage /= 2;
								}

								// Resistance is subtracted next. A creature with a poison aura
								// takes nothing at all.
								var resist = target.getModifiedResistance(src, Resistance.Type.Poison, scroll.isBlessed());
								damage -= resist;
								if (damage > 0 && !target.hasPoisonAura())
								{
									// Reflected damage is taken off what the target receives; this
									// handler applies nothing to the reader for it.
									var reflected = Spells.getReflectedDamage(target, damage);
									if (reflected > 0)
									{
										damage -= reflected;
									}

									target.adjustHealth(-damage, src.getID());
									if (target.isDead() && target == Singletons.player)
									{
										// The cause of death is recorded only for the player.
										Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_BOOMSHROOM, Localization.getPronounString(Pronoun.He)));
									}

									// Poison is applied only if some damage got through.
									if (damage > 0)
									{
										Spells.applyPoisonEffect(src, target, scroll.getMastery());
									}
								}
							}
						}
					}
				}
				else if (printLog)
				{
					Localization.printScrollHasNoEffect(src, scroll, x, y);
				}
			}
		}

		/// <summary>
		/// Grows mushroom tiles around (x, y). A cursed scroll instead removes every mushroom in
		/// the area.
		/// </summary>
		private static void handleCultivationScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}
			
			if (src.getX() == x && src.getY() == y)
			{
				ParticleEffects.showScrollEffect(CULTIVATION, x, y);
			}

			if (scroll.isCursed())
			{
				var area = Singletons.area;
				// The tile list is walked from the end, so if removeTile shrinks that list, the
				// indices still to be visited do not shift.
				for (var i = area.getTileCount() - 1; i >= 0; i--)
				{
					var tile = area.getTile(i);
					if (tile is Shroom)
					{
						Singletons.area.removeTile(tile);
						ParticleEffects.showScrollEffect(CULTIVATION, tile.getX(), tile.getY());
					}
				}
				return;
			}

			var creature = Singletons.area.getCreature(x, y);
			if (creature != null)
			{
				Localization.printScrollHits(src, scroll, creature);
			}
			else
			{
				Localization.printScrollHits(src, scroll, x, y);
			}

			// Blessed covers radius 3, plain radius 2. A null result leaves nothing grown, and the
			// hit message has already been printed.
			var locations = Singletons.area.getLocationsWithinRadius(x, y, scroll.isBlessed() ? 3 : 2, true, false);
			if (locations != null)
			{
				for (var i = 0; i < locations.Count; i++)
				{
					var location = locations[i];
					var tile = Singletons.area.getTile(location.x, location.y);
					// A mushroom can grow only on a non-wall cell that is empty or holds Blood.
					if (!Singletons.area.isWall(location.x, location.y) && (tile == null || tile is Blood))
					{
						var roll = Dice.roll("D6");
						// Plain grows on a D6 roll of 4 or more (3 in 6 cells), blessed on 3 or
						// more (4 in 6).
						if (roll >= 4 || (scroll.isBlessed() && roll >= 3))
						{
							var shroom = new Shroom();
							Singletons.area.addTile(shroom, location.x, location.y, true);
							ParticleEffects.showScrollEffect(CULTIVATION, location.x, location.y);
						}
					}
				}
			}
		}

		/// <summary>
		/// Summons snakes. Cursed places mastery + 1 of them around the reader. Otherwise, on a
		/// floor cell, a spawner tile is placed if the cell is free and mastery-many snakes appear
		/// around the target.
		/// </summary>
		private static void handleDisorderScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			if (src.getX() == x && src.getY() == y)
			{
				ParticleEffects.showScrollEffect(DISORDER, x, y);
			}

			if (scroll.isCursed())
			{
				// Cursed: mastery 0 still brings one snake. These snakes get no friendship with
				// the reader.
				var amount = scroll.getMastery() + 1;
				for (var i = 0; i < amount; i++)
				{
					var location = Singletons.area.getRandomAdjacentLocation(src.getX(), src.getY());
					if (location != null)
					{
						var summon = Creature.createNamedCreature("Snake", true);
						if (summon != null)
						{
							summon.setSummoned(true);
							// Each summon gets the kamikaze status for 1 turn at level 0 with no
							// source, the same as in the other summoning handlers.
							summon.getEffects().addStatusEffect(STATUS_KAMIKAZE, 1, 0, null);
							Singletons.area.addCreature(summon, location.x, location.y);
							ParticleEffects.showScrollEffect(DISORDER, location.x, location.y);
						}
					}
				}
				return;
			}

			// A cell that is not floor gets the no-effect message, and nothing is spawned.
			if (!Singletons.area.isFloor(x, y))
			{
				Localization.printScrollHasNoEffect(src, scroll, x, y);
				return;
			}

			var spawned = false;
			var creature = Singletons.area.getCreature(x, y);
			// The spawner is placed only when the cell has neither a creature nor a tile.
			if (creature == null && Singletons.area.getTile(x, y) == null)
			{
				var spawner = new Spawner();
				Singletons.area.addTile(spawner, x, y, false);
			}

			// Mastery 0 gives no snakes here, unlike the cursed branch.
			for (var i = 0; i < scroll.getMastery(); i++)
			{
				var location = Singletons.area.getRandomAdjacentLocation(x, y);
				if (location != null)
				{
					var summon = Creature.createNamedCreature("Snake", true);
					if (summon != null)
					{
						summon.setSummoned(true);
						summon.getEffects().addStatusEffect(STATUS_KAMIKAZE, 1, 0, null);
						// A blessed scroll read by the player makes the snakes non-hostile friends
						// of the player.
						if (scroll.isBlessed() && src == Singletons.player)
						{
							summon.setHostile(false);
							summon.addFriend(src);
						}
						Singletons.area.addCreature(summon, location.x, location.y);
						ParticleEffects.showScrollEffect(DISORDER, location.x, location.y);
					}
				}
			}

			// With mastery 0 and no snakes, the no-effect message names the occupant if there is
			// one, otherwise the cell.
			if (!spawned && scroll.getMastery() == 0)
			{
				if (creature != null)
				{
					Localization.printScrollHasNoEffect(src, scroll, creature);
				}
				else
				{
					Localization.printScrollHasNoEffect(src, scroll, x, y);
				}
			}
		}

		/// <summary>
		/// Distracts foes around the reader. Cursed confuses the reader. Otherwise the reader gets
		/// mastery + 1 mirror images and chameleon, and a blessed scroll also blinds visible
		/// enemies.
		/// </summary>
		private static void handleDistractionScroll(Creature src, Scroll scroll)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			ParticleEffects.showScrollEffect(DISTRACTION, src.getX(), src.getY());

			if (scroll.isCursed())
			{
				if (!src.isImmuneToConfusion())
				{
					// Confusion lasts 5D6 turns (5..30) unless the reader is immune.
					src.getEffects().addStatusEffect(STATUS_CONFUSION, Dice.roll("5D6"), scroll.getMastery(), src.getID());
				}
				else
				{
					Localization.printScrollHasNoEffect(src, scroll);
				}
			}
			else
			{
				if (scroll.isBlessed())
				{
					// Blessed: each enemy of the reader in line of sight is blinded for D6 + 5
					// turns (6..11), unless immune, and is removed from the reader's enemy list.
					var creatures = Singletons.area.getCreaturesWithinLineOfSight(src, false);
					if (creatures != null)
					{
						for (var i = 0; i < creatures.Count; i++)
						{
							var creature = creatures[i];
							if (src.isEnemy(creature) && !creature.isImmuneToBlind())
							{
								creature.getEffects().addStatusEffect(STATUS_BLIND, Dice.roll("D6") + 5, scroll.getMastery(), src.getID());
								src.removeEnemy(creature);
							}
						}
					}
				}

				var amount = scroll.getMastery() + 1;
				for (var i = 0; i < amount; i++)
				{
					// Each image is placed at a random cell within radius 2 of the reader; a try
					// that finds no location is skipped.
					var location = Singletons.area.getRandomLocationWithin(src.getX(), src.getY(), 2, true, false);
					if (location != null)
					{
						Spells.handleMirrorImage(src, scroll.getMastery(), 1, location.x, location.y);
						ParticleEffects.showSpellEffect(SUMMONING, location.x, location.y);
					}
				}

				// Chameleon is set only on a reader that is not already hidden.
				if (!src.isHidden())
				{
					src.setChameleon(true);
				}
			}
		}

		/// <summary>
		/// Places a web at (x, y) and summons mastery + 1 spiders around it. A blessed scroll gives
		/// each summon a 1-in-6 chance to be a different creature. A cursed scroll centers
		/// everything on the reader instead.
		/// </summary>
		private static void handleEntanglingScroll(Creature src, Scroll scroll, int x, int y, bool cursed = false)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			if (scroll.isCursed())
			{
				// The scroll is uncursed, so the recursive call takes the normal path at the
				// reader's cell. The scroll stays uncursed afterwards.
				scroll.setCursed(false);
				handleEntanglingScroll(src, scroll, src.getX(), src.getY(), true);
				return;
			}

			if (src.getX() == x && src.getY() == y)
			{
				ParticleEffects.showScrollEffect(ENTANGLING, x, y);
			}
			
			// The web trap is placed only on a cell with no tile; summoning goes ahead either way.
			if (Singletons.area.getTile(x, y) == null)
			{
				var web = new Trap(2);
				web.setHidden(false);
				Singletons.area.addTile(web, x, y, false);
			}

			var amount = scroll.getMastery() + 1;
			for (var i = 0; i < amount; i++)
			{
				var location = Singletons.area.getRandomAdjacentLocation(x, y);
				if (location != null)
				{
					var summon = Creature.createNamedCreature(scroll.isBlessed() && Dice.roll("D6") == 6 ? "Mamalob" : "Spider", true);
					if (summon != null)
					{
						summon.setSummoned(true);
						summon.getEffects().addStatusEffect(STATUS_KAMIKAZE, 1, 0, null);
						Singletons.area.addCreature(summon, location.x, location.y);
						ParticleEffects.showScrollEffect(ENTANGLING, location.x, location.y);
					}
				}
			}
		}

		/// <summary>
		/// Tends the creature at (x, y): removes bleeding, applies Renewing Touch, and, if blessed,
		/// Healing Touch as well. A cursed scroll makes the reader bleed instead.
		/// </summary>
		private static void handleFirstAidScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			if (scroll.isCursed())
			{
				if (!src.isImmuneToBleed())
				{
					// Bleeding lasts level × 10 turns with level at least 1, but the effect's own
					// level is the raw mastery. Mastery 0 gives 10 turns at level 0.
					var level = scroll.getMastery() > 0 ? scroll.getMastery() : 1;
					src.getEffects().addStatusEffect(STATUS_BLEED, level * 10, scroll.getMastery(), src.getID());
				}
				else
				{
					Localization.printScrollHasNoEffect(src, scroll, src);
				}
			}
			else
			{
				var creature = Singletons.area.getCreature(x, y);
				if (creature != null)
				{
					var effects = creature.getEffects();
					// Only a single bleed effect is removed, and the removal message is shown only
					// to a player reader.
					var effect = effects.findEffect(STATUS_BLEED);
					if (effect != null)
					{
						if (src == Singletons.player)
						{
							Singletons.combatLog.println(Effects.getRemoveString(creature, effect.getType()));
						}
						ParticleEffects.showScrollEffect(FIRST_AID, x, y);

						effects.removeEffect(effect);
					}

					if (scroll.isBlessed())
					{
						ParticleEffects.showSpellEffect(DETECTION, x, y);
						Spells.handleHealingTouch(src, scroll.getMastery(), 1, x, y);
					}
					// Renewing Touch runs for any creature at the cell, bleeding or not.
					ParticleEffects.showSpellEffect(DISPEL, x, y);
					Spells.handleRenewingTouch(src, scroll.getMastery(), 1, x, y);
				}
				else
				{
					Localization.printScrollHasNoEffect(src, scroll, x, y);
				}
			}
		}

		/// <summary>
		/// Turns a mushroom at (x, y) into trees by a chain reaction like Boomshroom's, spawning
		/// Treemen. A cursed scroll summons Treemen around the reader instead.
		/// </summary>
		private static void handleForestationScroll(Creature src, Scroll scroll, int x, int y, bool printLog = false)
		{
			if (src == null || scroll == null || x < 0 || x >= Singletons.area.getWidth() || y < 0 || y >= Singletons.area.getHeight())
			{
				return;
			}

			if (scroll.isCursed())
			{
				// Cursed count is mastery / 2 + 1 with integer division: mastery 0 or 1 gives 1, 2
				// or 3 gives 2, 5 gives 3.
				var amount = scroll.getMastery() / 2 + 1;
				for (var i = 0; i < amount; i++)
				{
					var location = Singletons.area.getRandomAdjacentLocation(src.getX(), src.getY());
					if (location != null)
					{
						var summon = Creature.createNamedCreature("Treeman", true);
						if (summon != null)
						{
							summon.setSummoned(true);
							summon.setAllItemsStatic();
							summon.getEffects().addStatusEffect(STATUS_KAMIKAZE, 1, 0, null);
							Singletons.area.addCreature(summon, location.x, location.y);
							ParticleEffects.showScrollEffect(FORESTATION, location.x, location.y);
						}
					}
				}
			}
			else
			{
				var tile = Singletons.area.getTile(x, y);
				if (tile is Shroom)
				{
					// As with Boomshroom, the tile is removed before the recursive sweep so the
					// chain ends.
					Singletons.area.removeTile(tile);
					ParticleEffects.showScrollEffect(FORESTATION, x, y);

					var radius = scroll.isBlessed() ? 2 : 1;
					for (var y0 = y - radius; y0 <= y + radius; y0++)
					{
						for (var x0 = x - radius; x0 <= x + radius; x0++)
						{
							handleForestationScroll(src, scroll, x0, y0);
						}
					}

					// The aimed cell, where printLog is true, always tries to spawn a Treeman.
					// Chained cells spawn on a D6 roll of 5 or more (2 in 6), or 4 or more when
					// blessed (3 in 6).
					var roll = Dice.roll("D6");
					if (printLog || roll >= 5 || (scroll.isBlessed() && roll >= 4))
					{
						var treeman = Creature.createNamedCreature("Treeman", true);
						if (treeman != null)
						{
							Singletons.area.addCreature(treeman, x, y);
							// Unlike the cursed branch, these Treemen are not marked as summoned.
							treeman.getEffects().addStatusEffect(STATUS_KAMIKAZE, 1, 0, null);

							if (printLog)
							{
								SoundDefines.playSound(Sound.SpawnTreeman);
							}
						}
						else
						{
							Localization.printScrollHasNoEffect(src, scroll, x, y);
						}
					}
				}
				else if (printLog)
				{
					Localization.printScrollHasNoEffect(src, scroll, x, y);
				}
			}
		}

		/// <summary>
		/// Takes weapons. Plain steals the target's main-hand item into the reader's empty main
		/// hand, and blessed also takes the off-hand item into an empty off hand. Cursed disarms
		/// the reader and forces a damaged, cursed club into its main hand.
		/// </summary>
		private static void handleGimmiedatScroll(Creature src, Scroll scroll, int x, int y)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			ParticleEffects.showScrollEffect(GIMMIEDAT, src.getX(), src.getY());

			if (scroll.isCursed())
			{
				// A reader immune to disarming gets the no-effect message and keeps its gear.
				if (!src.isImmuneToDisarm())
				{
					if (src.getMainHandItem() != null)
					{
						Actions.disarmItem(src, src);
					}

					if (src.getOffhandItem() != null)
					{
						Actions.disarmItem(src, src, true);
					}

					// The club is identified, damaged and cursed before it is equipped.
					var club = Item.createItem("Club");
					club.setIdentified(true);
					club.setDamaged(true);
					club.setCursed(true);
					src.getEquipment().setMainHandItem(club);

					if (src == Singletons.player)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You equip %s.", club.getPrefixedName()));
					}
				}
				else
				{
					Localization.printScrollHasNoEffect(src, scroll, src);
				}
			}
			else
			{
				var creature = Singletons.area.getCreature(x, y);
				if (creature != null && src != creature)
				{
					if (!creature.isImmuneToDisarm())
					{
						var mainhand = creature.getMainHandItem();
						var offhand = creature.getOffhandItem();
						var affected = false;

						// A slot is stolen only when the reader's matching hand is empty. If both
						// of the reader's hands are full, nothing is taken and the no-effect
						// message is printed.
						if (scroll.isBlessed() && offhand != null && src.getOffhandItem() == null)
						{
							if (creature == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s slips from your hand and is stolen by %s.", offhand.getLowerCaseName(), src.getTheName()));
							}
							else if (src == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s slips and is stolen by you", creature.getTheName(true), offhand.getLowerCaseName()));
							}

							creature.removeItem(offhand);
							src.getEquipment().setOffhandItem(offhand);
							affected = true;
						}

						if (mainhand != null && src.getMainHandItem() == null)
						{
							if (creature == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "Your %s slips from your hand and is stolen by %s.", mainhand.getLowerCaseName(), src.getTheName()));
							}
							else if (src == Singletons.player)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s's %s slips and is stolen by you", creature.getTheName(true), mainhand.getLowerCaseName()));
							}

							creature.removeItem(mainhand);
							src.getEquipment().setMainHandItem(mainhand);
							affected = true;
						}

						if (!affected)
						{
							Localization.printScrollHasNoEffect(src, scroll, creature);
						}
					}
					else
					{
						Localization.printScrollHasNoEffect(src, scroll, creature);
					}
				}
				else
				{
					Localization.printScrollHasNoEffect(src, scroll, x, y);
				}
			}
		}

		/// <summary>
		/// Calms creatures the player can see: beasts if plain, any creature but a Boss if blessed.
		/// They become non-hostile, unmasked and no longer enemies of the reader. Non-player
		/// readers get no effect.
		/// </summary>
		private static void handleSoothingScroll(Creature src, Scroll scroll)
		{
			if (src == null || scroll == null)
			{
				return;
			}

			if (scroll.isCursed())
			{
				// The cursed scroll is passed on unchanged, so it runs Aggravation's cursed
				// branch.
				handleAggravationScroll(src, scroll);
				return;
			}
			
			if (src == Singletons.player)
			{
				var area = Singletons.area;
				for (int i = 0, max = area.getCreatureCount(); i < max; i++)
				{
					var creature = area.getCreature(i);
					if (src != creature && !(creature is Boss) && (creature.isBeast() || scroll.isBlessed()))
					{
						// AI.canSee decides visibility here, where other handlers use
						// area.canBeSeen.
						if (AI.canSee(src, creature))
						{
							ParticleEffects.showScrollEffect(SOOTHING, creature.getX(), creature.getY());
							creature.setHostile(false);
							creature.setFaceCover(false);
							creature.removeEnemy(src);
						}
					}
				}
			}
		}

		/// <summary>
		/// Sends the player back to town and resets the dungeon. Blessed finishes the current
		/// quest, while plain and cursed cancel it. Cursed also wipes the reader's talents if the
		/// reader is the player. Once FINAL_PHASE_1 is complete, only the no-effect message is
		/// printed.
		/// </summary>
		private static void handleTimeWarpScroll(Creature src, Scroll scroll)
		{
			// The quest, encounter and town steps act on Singletons.player whoever the reader is.
			if (src != null && scroll != null && !Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_1))
			{
				// The CRUMBLING_ABYSS statistic is zeroed before the town window is shown.
				Statistics.set(Statistic.CRUMBLING_ABYSS, 0);
				Singletons.townWindow.show();
				Singletons.townWindow.updateButtonStates();

				if (scroll.isCursed() && src == Singletons.player)
				{
					Singletons.combatLog.println("$6" + Localization.getString(StrCat.ItemLogs, "You feel that you have forgotten something."));
					Singletons.player.forgetAllTalents();
				}

				if (scroll.isBlessed())
				{
					Singletons.combatLog.println("$6" + Localization.getString(StrCat.ScrollLogs, "You suddenly feel as if you've traveled 88 mph."));
					Singletons.player.finishEncounter();
					Singletons.player.finishQuest(false);
				}
				else
				{
					Singletons.combatLog.println("$6" + Localization.getString(StrCat.ScrollLogs, "You suddenly get a strange deja vu feeling."));
					Singletons.player.finishEncounter();
					Singletons.player.cancelQuest();
				}
				
				// The dungeon reset comes after the quest is settled, and finishAction ends the
				// current game-screen action.
				Singletons.resetDungeon();
				Singletons.gameScreen.finishAction();
			}
			else
			{
				Localization.printScrollHasNoEffect(src, scroll);
			}
		}

		/// <summary>
		/// Starts with no known bits.
		/// </summary>
		public Scrolls()
		{
			
		}
		
		/// <summary>
		/// Wraps an existing bit value of known scroll kinds.
		/// </summary>
		public Scrolls(long known) : base(known)
		{
			
		}
		
		/// <summary>
		/// Copies another known-scroll set through BitStorage's copy constructor.
		/// </summary>
		public Scrolls(Scrolls scrolls) : base(scrolls)
		{

		}

		/// <summary>
		/// Reports the static ENTRIES count, which is 0 until initStaticData has run.
		/// </summary>
		public override int getEntries()
		{
			return ENTRIES;
		}
	}
}
