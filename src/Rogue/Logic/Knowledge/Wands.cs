/*
 * Holds the catalogue of thirty wand effects and carries out what each one does when zapped. Each
 * effect is one bit of a long. initStaticData builds a static table indexed by that bit's
 * position, and the lookup getters read names, descriptions, costs, probabilities and target types
 * from it. handleWandHit and handleWandHitOnItem pass a wand's effect to one private handler, then
 * mark the effect as known for the player and spend a charge. Several handlers set the shared
 * Spells.amplified and Spells.enlarged flags around calls into Spells and clear them afterwards.
 * An instance stores which wand bits a holder knows.
 */
using System;
using System.Collections.Generic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;

namespace Rogue.Logic.Knowledge
{
	/// <summary>
	/// Instances are bit sets of known wand effects held by the BitStorage base. The catalogue and
	/// every effect handler are static and need no instance.
	/// </summary>
	public class Wands : Jaldalin.Utils.BitStorage
	{
		/// <summary>
		/// Each constant has exactly one bit set, and the comment beside it gives its exponent.
		/// Bits 0 to 29 are used once each, out of alphabetical order, so a wand's effect can be
		/// stored, compared with == in switches, and OR-ed into a known-wands set.
		/// </summary>
		public const long BAFFLING       = 4194304;         // 2^22
		public const long BLIZZARD       = 1;               // 2^0
		public const long BLOODLETTING   = 8388608;         // 2^23
		public const long BURNING        = 2;               // 2^1
		public const long CHANNELING     = 4;               // 2^2
		public const long CHILLING       = 8;               // 2^3
		public const long CORRUPTION     = 16;              // 2^4
		public const long CRIPPLING      = 32;              // 2^5
		public const long CRUSHING       = 64;              // 2^6
		public const long DISARMING      = 16777216;        // 2^24
		public const long ENSNARING      = 33554432;        // 2^25
		public const long ENTRAPMENT     = 128;             // 2^7
		public const long EXCAVATION     = 256;             // 2^8
		public const long FREEZING       = 512;             // 2^9
		public const long GOBSMACKING    = 67108864;        // 2^26
		public const long INFECTION      = 1024;            // 2^10
		public const long INFERNO        = 2048;            // 2^11
		public const long KNOCKING       = 4096;            // 2^12
		public const long MAELSTROM      = 8192;            // 2^13
		public const long MELTING        = 16384;           // 2^14
		public const long POLLUTION      = 32768;           // 2^15
		public const long RITUALS        = 134217728;       // 2^27
		public const long SCRIPTING      = 268435456;       // 2^28
		public const long SHIFTING       = 65536;           // 2^16
		public const long SHOCKING       = 131072;          // 2^17
		public const long TEMPEST        = 262144;          // 2^18
		public const long TORTURE        = 536870912;       // 2^29
		/// <summary>
		/// All thirty bits from 2^0 to 2^29 are set, one for each wand constant above. A value
		/// ANDed with this keeps only bits that name a wand.
		/// </summary>
		public const long WAND_MASK      = 1073741823;      // (2^30)-1
		public const long WISHING        = 524288;          // 2^19
		public const long WONDERS        = 1048576;         // 2^20
		public const long ZAPPING        = 2097152;         // 2^21

		/// <summary>
		/// Number of rows in DATA. It is 0 until initStaticData runs, then 30. getEntries returns
		/// it so the bit storage knows how many wand bits exist.
		/// </summary>
		public static int ENTRIES;

		#region Static Data
		/// <summary>
		/// Catalogue rows. Row n describes the wand whose constant is 2^n. The field stays null
		/// until initStaticData runs, so every getter below depends on that call coming first.
		/// </summary>
		private static SpellData[] DATA;

		/// <summary>
		/// Must run before any getter, handler that names a wand, or getEntries call. Calling it
		/// again replaces the table and recounts ENTRIES.
		/// </summary>
		public static void initStaticData()
		{
			// Row order is the bit order, not alphabetical. Blizzard is row 0 (2^0), Wishing is
			// row 19 (2^19), Baffling is row 22 (2^22) and Torture is row 29 (2^29). Lookups index
			// this array with BitDefines.getBit's result, so inserting or reordering a row shifts
			// every wand above it onto the wrong data.
			SpellData[] data = new SpellData[]
			{
				new SpellData("Wand of Blizzard",      StrCat.WandNames, StrCat.WandDescs, 200, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Burning",       StrCat.WandNames, StrCat.WandDescs, 100, 5, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Channeling",    StrCat.WandNames, StrCat.WandDescs,  75, 5, TargetType.Self,   CastModifier.Stamina),
				new SpellData("Wand of Chilling",      StrCat.WandNames, StrCat.WandDescs, 100, 5, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Corruption",    StrCat.WandNames, StrCat.WandDescs, 200, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Crippling",     StrCat.WandNames, StrCat.WandDescs, 100, 5, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Crushing",      StrCat.WandNames, StrCat.WandDescs, 150, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Entrapment",    StrCat.WandNames, StrCat.WandDescs, 200, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Excavation",    StrCat.WandNames, StrCat.WandDescs, 150, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Freezing",      StrCat.WandNames, StrCat.WandDescs, 150, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Infection",     StrCat.WandNames, StrCat.WandDescs, 200, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Inferno",       StrCat.WandNames, StrCat.WandDescs, 200, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Knocking",      StrCat.WandNames, StrCat.WandDescs, 200, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Maelstrom",     StrCat.WandNames, StrCat.WandDescs, 200, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Melting",       StrCat.WandNames, StrCat.WandDescs, 150, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Pollution",     StrCat.WandNames, StrCat.WandDescs, 200, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Shifting",      StrCat.WandNames, StrCat.WandDescs,  75, 5, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Shocking",      StrCat.WandNames, StrCat.WandDescs, 100, 5, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Tempest",       StrCat.WandNames, StrCat.WandDescs, 200, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Wishing",       StrCat.WandNames, StrCat.WandDescs, 500, 5, TargetType.Self,   CastModifier.Stamina),
				new SpellData("Wand of Wonders",       StrCat.WandNames, StrCat.WandDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Zapping",       StrCat.WandNames, StrCat.WandDescs, 150, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Baffling",      StrCat.WandNames, StrCat.WandDescs, 200, 3, TargetType.Self,   CastModifier.Stamina),
				new SpellData("Wand of Bloodletting",  StrCat.WandNames, StrCat.WandDescs, 200, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Disarming",     StrCat.WandNames, StrCat.WandDescs, 150, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Ensnaring",     StrCat.WandNames, StrCat.WandDescs, 100, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Gobsmacking",   StrCat.WandNames, StrCat.WandDescs, 100, 3, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Rituals",       StrCat.WandNames, StrCat.WandDescs, 100, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Wand of Scripting",     StrCat.WandNames, StrCat.WandDescs, 250, 2, TargetType.Item,   CastModifier.Stamina),
				new SpellData("Wand of Torture",       StrCat.WandNames, StrCat.WandDescs, 150, 2, TargetType.Cursor, CastModifier.Stamina)
			};

			// DATA and ENTRIES are assigned together from the same array, which keeps the range
			// checks in the getters consistent with getEntries.
			DATA = data;
			ENTRIES = data.Length;
		}

		/// <summary>
		/// Every getter below follows the same pattern: convert the effect bit to a row index with
		/// BitDefines.getBit, then read one field. An index outside 0..DATA.Length-1 gives a
		/// neutral fallback (null, 0 or TargetType.None) instead of throwing.
		/// </summary>
		public static string getName(long wand)
		{
			int bit = Jaldalin.Utils.BitDefines.getBit(wand);
			if (bit >= 0 && bit < DATA.Length) return DATA[bit].name;
			return null;
		}

		public static string getLocalizedName(long wand)
		{
			int bit = Jaldalin.Utils.BitDefines.getBit(wand);
			if (bit >= 0 && bit < DATA.Length) return DATA[bit].localized;
			return null;
		}

		public static string getUpperCaseName(long wand)
		{
			int bit = Jaldalin.Utils.BitDefines.getBit(wand);
			if (bit >= 0 && bit < DATA.Length) return DATA[bit].uppercase;
			return null;
		}

		public static string getLowerCaseName(long wand)
		{
			int bit = Jaldalin.Utils.BitDefines.getBit(wand);
			if (bit >= 0 && bit < DATA.Length) return DATA[bit].lowercase;
			return null;
		}

		public static string getDesc(long wand)
		{
			int bit = Jaldalin.Utils.BitDefines.getBit(wand);
			if (bit >= 0 && bit < DATA.Length) return DATA[bit].desc;
			return null;
		}

		/// <summary>
		/// An unknown or out-of-range effect costs 0 rather than failing, so price calculations
		/// still run for such a value.
		/// </summary>
		public static int getBaseCost(long wand)
		{
			int bit = Jaldalin.Utils.BitDefines.getBit(wand);
			if (bit >= 0 && bit < DATA.Length) return DATA[bit].baseCost;
			return 0;
		}

		/// <summary>
		/// Returns 0 for an out-of-range value, so such an entry adds no weight wherever
		/// probabilities are summed.
		/// </summary>
		public static int getProbability(long wand)
		{
			int bit = Jaldalin.Utils.BitDefines.getBit(wand);
			if (bit >= 0 && bit < DATA.Length) return DATA[bit].probability;
			return 0;
		}

		/// <summary>
		/// Works on a wand effect bit like the other getters, despite the parameter name. An
		/// unrecognised bit gives TargetType.None.
		/// </summary>
		public static TargetType getTargetType(long scroll)
		{
			int bit = Jaldalin.Utils.BitDefines.getBit(scroll);
			if (bit >= 0 && bit < DATA.Length) return DATA[bit].targetType;
			return TargetType.None;
		}

		/// <summary>
		/// Only null is treated as a non-target. Five effects are excluded by exact comparison:
		/// Channeling, Wishing, Gobsmacking, Rituals and Scripting. Any other value counts as
		/// hostile, including a value with several bits set, because it equals none of the
		/// exclusions. The creature's own state is not consulted.
		/// </summary>
		public static bool isHostileAgainst(long wand, Creature creature)
		{
			return (creature != null) &&
				wand != CHANNELING &&
				wand != WISHING &&
				wand != GOBSMACKING &&
				wand != RITUALS &&
				wand != SCRIPTING;
		}

		/// <summary>
		/// Maps sixteen effects to a localized damage-type word used in cause-of-death text.
		/// Burning, Inferno and Melting all give fire; Freezing, Blizzard and Chilling give frost;
		/// Zapping, Tempest and Shocking give shock. Any effect not listed here, such as Wonders or
		/// Shifting, returns null.
		/// </summary>
		public static string getDamageType(long wand)
		{
			switch (wand)
			{
			case KNOCKING:    return Localization.getString(StrCat.DamageTypes, "physical");
			case INFERNO:     return Localization.getString(StrCat.DamageTypes, "fire");
			case BURNING:     return Localization.getString(StrCat.DamageTypes, "fire");
			case MELTING:     return Localization.getString(StrCat.DamageTypes, "fire");
			case FREEZING:    return Localization.getString(StrCat.DamageTypes, "frost");
			case BLIZZARD:    return Localization.getString(StrCat.DamageTypes, "frost");
			case CHILLING:    return Localization.getString(StrCat.DamageTypes, "frost");
			case ZAPPING:     return Localization.getString(StrCat.DamageTypes, "shock");
			case TEMPEST:     return Localization.getString(StrCat.DamageTypes, "shock");
			case SHOCKING:    return Localization.getString(StrCat.DamageTypes, "shock");
			case POLLUTION:   return Localization.getString(StrCat.DamageTypes, "poison");
			case INFECTION:   return Localization.getString(StrCat.DamageTypes, "disease");
			case CRUSHING:    return Localization.getString(StrCat.DamageTypes, "crush");
			case EXCAVATION:  return Localization.getString(StrCat.DamageTypes, "fall");
			case BLOODLETTING:return Localization.getString(StrCat.DamageTypes, "bleed");
			case TORTURE:     return Localization.getString(StrCat.DamageTypes, "magic");
			}
			return null;
		}

		/// <summary>
		/// Entry point for a wand aimed at a map square. The handler runs first. Then the effect is
		/// marked known when the player zapped a single-bit effect. The charge is spent last,
		/// whatever the handler did, including when it only printed that there was no effect.
		/// </summary>
		public static void handleWandHit(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				long effect = wand.getEffect();
				// Matching is exact. Channeling and Wishing have no case here (Scripting is
				// handled on items), so zapping them at a square runs nothing, but the knowledge
				// and charge steps below still happen.
				switch (effect)
				{
				case BLIZZARD:      handleWandOfBlizzard(src, wand, x, y); break;
				case BURNING:       handleWandOfBurning(src, wand, x, y); break;
				case CHILLING:      handleWandOfChilling(src, wand, x, y); break;
				case CORRUPTION:    handleWandOfCorruption(src, wand, x, y); break;
				case CRIPPLING:     handleWandOfCrippling(src, wand, x, y); break;
				case CRUSHING:      handleWandOfCrushing(src, wand, x, y); break;
				case ENTRAPMENT:    handleWandOfEntrapment(src, wand, x, y); break;
				case EXCAVATION:    handleWandOfExcavation(src, wand, x, y); break;
				case FREEZING:      handleWandOfFreezing(src, wand, x, y); break;
				case INFECTION:     handleWandOfInfection(src, wand, x, y); break;
				case INFERNO:       handleWandOfInferno(src, wand, x, y); break;
				case KNOCKING:      handleWandOfKnocking(src, wand, x, y); break;
				case MAELSTROM:     handleWandOfMaelstrom(src, wand, x, y); break;
				case MELTING:       handleWandOfMelting(src, wand, x, y); break;
				case POLLUTION:     handleWandOfPollution(src, wand, x, y); break;
				case SHIFTING:	    handleWandOfShifting(src, wand, x, y); break;
				case SHOCKING:      handleWandOfShocking(src, wand, x, y); break;
				case TEMPEST:       handleWandOfTempest(src, wand, x, y); break;
				case WONDERS:       handleWandOfWonders(src, wand, x, y); break;
				case ZAPPING:       handleWandOfZapping(src, wand, x, y); break;
				// Baffling acts on everything the caster can see, so it receives no target
				// coordinates.
				case BAFFLING:      handleWandOfBaffling(src, wand); break;
				case BLOODLETTING:  handleWandOfBloodletting(src, wand, x, y); break;
				case DISARMING:     handleWandOfDisarming(src, wand, x, y); break;
				case ENSNARING:     handleWandOfEnsnaring(src, wand, x, y); break;
				case GOBSMACKING:   handleWandOfGobsmacking(src, wand, x, y); break;
				case RITUALS:       handleWandOfRituals(src, wand, x, y); break;
				case TORTURE:       handleWandOfTorture(src, wand, x, y); break;
				}
				
				// Knowledge is learned only by the player, and only for a value with one bit set.
				// A Wand of Wonders marks Wonders as known, not the effect it rolled.
				if (src == Singletons.player && Jaldalin.Utils.BitDefines.countBits(effect) == 1)
				{
					Singletons.player.setWandKnown(effect, true);
				}
				// The early returns inside handlers only leave the handler, so this line still
				// runs after a wand fizzles.
				wand.useCharge(src);
			}
		}

		/// <summary>
		/// Item-targeted counterpart of handleWandHit. Only Scripting has an item handler. Any
		/// other effect sent here does nothing itself but is still learned and still costs a
		/// charge.
		/// </summary>
		public static void handleWandHitOnItem(Creature src, Wand wand, Item item)
		{
			if (src != null && wand != null && item != null)
			{
				long effect = wand.getEffect();
				switch (effect)
				{
					case SCRIPTING: handleWandOfScripting(src, wand, item); break;
				}

				if (src == Singletons.player && Jaldalin.Utils.BitDefines.countBits(effect) == 1)
				{
					Singletons.player.setWandKnown(effect, true);
				}
				wand.useCharge(src);
			}
		}

		/// <summary>
		/// Area frost attack delegated to Spells.handleFrozenOrb at the target square, with the
		/// shared amplify and enlarge flags raised for the duration of the call.
		/// </summary>
		private static void handleWandOfBlizzard(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				// These flags are static state in Spells that the orb code reads. They must be
				// cleared again afterwards, or later spells cast through Spells would also come
				// out amplified and enlarged.
				Spells.amplified = Spells.enlarged = true;
				Creature dst = Singletons.area.getCreature(x, y);
				if (dst != null) Localization.printWandHits(src, wand, dst); else Localization.printWandHits(src, wand, x, y);
				// The blessed state only changes the third argument to the orb call, 3 instead of
				// 1. Mastery is passed through unchanged.
				if (wand.isBlessed()) Spells.handleFrozenOrb(src, wand.getMastery(), 3, x, y, false); else Spells.handleFrozenOrb(src, wand.getMastery(), 1, x, y, false);
				// Only the player's death is given a cause here. It applies when isAt(x, y, 1)
				// holds and the player is dead after the orb. dst may be null when the square was
				// empty.
				if (Singletons.player.isAt(x, y, 1) && Singletons.player.isDead()) Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, dst, getDamageType(BLIZZARD), getLowerCaseName(wand.getEffect())));
				Spells.amplified = Spells.enlarged = false;
			}
		}

		/// <summary>
		/// A fire line from the caster to the target. Every square the path yields is processed in
		/// order: a creature on it takes a flaming orb, and an empty square may have its burnable
		/// tile destroyed.
		/// </summary>
		private static void handleWandOfBurning(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				// The 0 argument and the caster's own coordinates are what define the line. A null
				// or empty result means the handler prints that the wand had no effect.
				List<Location> path = Singletons.area.getLocationsWithinPath(src.getX(), src.getY(), x, y, 0);
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null) Localization.printWandHits(src, wand, target); else Localization.printWandHits(src, wand, x, y);

				if (path != null && path.Count > 0)
				{
					Spells.amplified = true;
					for (int i = 0; i < path.Count; i++)
					{
						Location location = path[i];
						// The caster's own square is skipped unless the wand is cursed or the path
						// has only that one square. A cursed wand therefore also strikes whatever
						// stands where the caster is, and a zero-length path still acts on its
						// only square.
						if (location.x != src.getX() || location.y != src.getY() || wand.isCursed() || path.Count == 1)
						{
							Creature dst = Singletons.area.getCreature(location.x, location.y);
							if (dst != null)
							{
								if (wand.isBlessed()) Spells.handleFlamingOrb(src, wand.getMastery(), 3, location.x, location.y, false); else Spells.handleFlamingOrb(src, wand.getMastery(), 1, location.x, location.y, false);
								if (dst.isDead() && dst == Singletons.player) Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, dst, getDamageType(INFERNO), getLowerCaseName(wand.getEffect())));
							}
							else
							{
								// Tile destruction needs 2D6 + mastery to reach 6 when blessed or
								// 8 otherwise. For example, mastery 2 on an uncursed, unblessed
								// wand needs a 2D6 roll of 6 or more; the same wand blessed needs
								// 4 or more.
								int maxRoll = wand.isBlessed() ? 6 : 8;
								Tile tile = Singletons.area.getTile(location.x, location.y);
								if (tile != null && tile.isBurnable() && (Dice.roll("2D6") + wand.getMastery() >= maxRoll))
								{
									// The destruction message is printed only for the target
									// square, so a long line of breaking tiles does not flood the
									// log. Intermediate tiles break silently.
									if (location.x == x && location.y == y) Localization.printTileIsDestroyedBy(src, wand, tile);
									Spells.handleTileBreak(src, tile, wand.isBlessed());
								}
							}
							// Blast particles are drawn on every processed square except the
							// target. The delay argument grows by 100 per step (i * 100), so the
							// blast appears to travel along the line.
							if (location.x != x || location.y != y) ParticleEffects.showPrefab(location.x, location.y, i * 100, PrefabColor.Fire, PrefabEffect.Blast, Variation.Default, false);
						}
					}
					// Cleared only after the whole line is processed, so every orb on the path is
					// amplified. Enlarged is not set for line wands.
					Spells.amplified = false;
				}
				else Localization.printWandHasNoEffect(src, wand);
			}
		}

		/// <summary>
		/// Same line-walking scheme as Burning, with frost orbs, freezable tiles and frost
		/// particles.
		/// </summary>
		private static void handleWandOfChilling(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				List<Location> path = Singletons.area.getLocationsWithinPath(src.getX(), src.getY(), x, y, 0);
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null) Localization.printWandHits(src, wand, target); else Localization.printWandHits(src, wand, x, y);

				if (path != null && path.Count > 0)
				{
					Spells.amplified = true;
					for (int i = 0; i < path.Count; i++)
					{
						Location location = path[i];
						if (location.x != src.getX() || location.y != src.getY() || wand.isCursed() || path.Count == 1)
						{
							Creature dst = Singletons.area.getCreature(location.x, location.y);
							if (dst != null)
							{
								if (wand.isBlessed()) Spells.handleFrozenOrb(src, wand.getMastery(), 3, location.x, location.y, false); else Spells.handleFrozenOrb(src, wand.getMastery(), 1, location.x, location.y, false);
								if (dst.isDead() && dst == Singletons.player) Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, dst, getDamageType(CHILLING), getLowerCaseName(wand.getEffect())));
							}
							else
							{
								int maxRoll = wand.isBlessed() ? 6 : 8;
								Tile tile = Singletons.area.getTile(location.x, location.y);
								if (tile != null && tile.isFreezable() && (Dice.roll("2D6") + wand.getMastery() >= maxRoll))
								{
									if (location.x == x && location.y == y) Localization.printTileIsDestroyedBy(src, wand, tile);
									Spells.handleTileBreak(src, tile, wand.isBlessed());
								}
							}
							if (location.x != x || location.y != y) ParticleEffects.showPrefab(location.x, location.y, i * 100, PrefabColor.Frost, PrefabEffect.Blast, Variation.Default, false);
						}
					}
					Spells.amplified = false;
				}
				else Localization.printWandHasNoEffect(src, wand);
			}
		}

		/// <summary>
		/// Curses every creature in a radius around the target. Particles are drawn on every
		/// location in the radius, whether or not anything was cursed.
		/// </summary>
		private static void handleWandOfCorruption(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null) Localization.printWandHits(src, wand, target); else Localization.printWandHits(src, wand, x, y);

				// The radius grows with mastery through integer division: mastery 0 or 1 gives 1,
				// mastery 2 or 3 gives 2, and mastery 4 gives 3. The caster is affected too if it
				// stands inside.
				List<Location> locationsAroundCenter = Singletons.area.getLocationsWithinRadius(x, y, wand.getMastery() / 2 + 1, true, true);
				if (locationsAroundCenter != null)
				{
					int mastery = wand.getMastery();
					for (int i = 0; i < locationsAroundCenter.Count; i++)
					{
						Location location = locationsAroundCenter[i];
						Creature dst = Singletons.area.getCreature(location.x, location.y);
						if (dst != null && !dst.isImmuneToCurse())
						{
							// Duration is (2D6 + mastery) * 10. A roll of 7 with mastery 2 gives
							// 90. Creatures immune to curses are skipped entirely, including the
							// blessed extras.
							dst.getEffects().addCurseEffect(Effects.CURSE_OF_PRIDE, (Dice.roll("2D6") + mastery) * 10, mastery, src.getID(), false);
							if (wand.isBlessed())
							{
								dst.getEffects().addCurseEffect(Effects.CURSE_OF_AGONY, (Dice.roll("2D6") + mastery) * 10, mastery, src.getID(), false);
								// A blessed wand adds two more curses, each with its own fresh
								// duration roll, so the three curses usually end at different
								// times.
								dst.getEffects().addCurseEffect(Effects.CURSE_OF_SLOTH, (Dice.roll("2D6") + mastery) * 10, mastery, src.getID(), false);
							}
						}
						ParticleEffects.showWandEffect(CORRUPTION, location.x, location.y, 0);
					}
				}
			}
		}

		/// <summary>
		/// A line wand that applies random status effects instead of damage. It uses the same path
		/// walk and caster-square rule as Burning but touches no tiles.
		/// </summary>
		private static void handleWandOfCrippling(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				List<Location> path = Singletons.area.getLocationsWithinPath(src.getX(), src.getY(), x, y, 0);
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null) Localization.printWandHits(src, wand, target); else Localization.printWandHits(src, wand, x, y);

				if (path != null && path.Count > 0)
				{
					Spells.amplified = true;
					int mastery = wand.getMastery();
					for (int i = 0; i < path.Count; i++)
					{
						Location location = path[i];
						if (location.x != src.getX() || location.y != src.getY() || wand.isCursed() || path.Count == 1)
						{
							Creature dst = Singletons.area.getCreature(location.x, location.y);
							if (dst != null)
							{
								// A creature receives 1 to 3 picks, or 2 to 6 when the wand is
								// blessed.
								int debuffCount = Dice.roll("D3");
								if (wand.isBlessed()) debuffCount += Dice.roll("D3");
								for (int j = 0; j < debuffCount; j++)
								{
									// Each pick rolls D6 independently, so the same effect can be
									// chosen twice and an immune creature simply loses that pick.
									// Blindness lasts a flat 2D6 turns; the other five effects add
									// mastery to their duration.
									switch (Dice.roll("D6"))
									{
										case 1: if (!dst.isImmuneToBlind())      dst.getEffects().addStatusEffect(Effects.BLINDED,       Dice.roll("2D6"),          mastery, src.getID(), false); break;
										case 2: if (!dst.isImmuneToConfusion())  dst.getEffects().addStatusEffect(Effects.CONFUSED,    Dice.roll("2D6") + mastery, mastery, src.getID(), false); break;
										case 3: if (!dst.isImmuneToDeafen())     dst.getEffects().addStatusEffect(Effects.DEAFENED,    Dice.roll("2D6") + mastery, mastery, src.getID(), false); break;
										case 4: if (!dst.isImmuneToParalysis())  dst.getEffects().addStatusEffect(Effects.PARALYSED,   Dice.roll("2D6") + mastery, mastery, src.getID(), false); break;
										case 5: if (!dst.isImmuneToSilence())    dst.getEffects().addStatusEffect(Effects.SILENCED,    Dice.roll("2D6") + mastery, mastery, src.getID(), false); break;
										case 6: if (!dst.isImmuneToSleep())      dst.getEffects().addStatusEffect(Effects.ASLEEP,    Dice.roll("2D6") + mastery, mastery, src.getID(), false); break;
									}
								}
							}
							if (location.x != x || location.y != y) ParticleEffects.showPrefab(location.x, location.y, i * 100, PrefabColor.Poison, PrefabEffect.Blast, Variation.Default, false);
						}
					}
					Spells.amplified = false;
				}
				else Localization.printWandHasNoEffect(src, wand);
			}
		}

		/// <summary>
		/// Drops a boulder on the target square. Whatever damage or crushing follows happens inside
		/// Boulder.dropBoulder.
		/// </summary>
		private static void handleWandOfCrushing(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Tile targetTile = Singletons.area.getTile(x, y);
				// The square must be passable or hold a Crushable tile. Otherwise the wand reports
				// no effect and no boulder appears.
				if (Singletons.area.isPassable(x, y, false, false) || (targetTile != null && targetTile is Crushable))
				{
					Boulder.dropBoulder(x, y);
					// Checked only for the player standing exactly on the square, after the
					// boulder has landed.
					if (Singletons.player.isAt(x, y) && Singletons.player.isDead()) Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, Singletons.player, getDamageType(CRUSHING), getLowerCaseName(wand.getEffect())));
				}
				else Localization.printWandHasNoEffect(src, wand, x, y);
			}
		}

		/// <summary>
		/// Surrounds the target area with visible traps, using the same mastery-based radius as
		/// Corruption.
		/// </summary>
		private static void handleWandOfEntrapment(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null) Localization.printWandHits(src, wand, target); else Localization.printWandHits(src, wand, x, y);

				List<Location> locationsAroundCenter = Singletons.area.getLocationsWithinRadius(x, y, wand.getMastery() / 2 + 1, true, false);
				if (locationsAroundCenter != null)
				{
					for (int i = 0; i < locationsAroundCenter.Count; i++)
					{
						Location location = locationsAroundCenter[i];

						Tile targetTile = Singletons.area.getTile(location.x, location.y);
						// Traps go only on non-wall squares that are empty or covered only by
						// Blood. The Blood tile is passed to addTile along with the trap, and any
						// other existing tile blocks placement on that square.
						if (!Singletons.area.isWall(location.x, location.y) && (targetTile == null || targetTile is Blood))
						{
							Trap trap = new Trap(2);
							Singletons.area.addTile(trap, location.x, location.y, true);
							// Traps are revealed after being added, so they are visible to
							// everyone from the start.
							trap.setHidden(false);
							
							ParticleEffects.showWandEffect(ENTRAPMENT, location.x, location.y, 0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Either tunnels through walls and hidden passages or turns a floor square into a spiked
		/// pit. Each early return here ends only this handler; the caller still records knowledge
		/// and spends the charge.
		/// </summary>
		private static void handleWandOfExcavation(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				// The wand does nothing once Player.GameEvent.FINAL_PHASE_1 is completed, while an
				// encounter is in progress, or when the target square is a chasm.
				if (!Singletons.player.isCompleted(Player.GameEvent.FINAL_PHASE_1) && !Singletons.player.isEncounterInProgress() && !Singletons.area.isChasm(x, y))
				{
					if (Singletons.area.isWall(x, y) || Singletons.area.isHidden(x, y))
					{
						// Picks the explosion graphic from the wall tile plus an offset for the
						// square's parity. For example, x = 5 and y = 4 gives the wall tile + 64;
						// x = 5 and y = 7 gives the wall tile + 192.
						int tilesetIndex = Singletons.area.getWallTile(x, y) + (((x % 2) * 64) + ((y % 2) * 128));
						// The outermost ring of the map is never dug, so the area always keeps its
						// boundary walls.
						if (x > 0 && y > 0 && x < Singletons.area.getWidth() - 1 && y < Singletons.area.getHeight() - 1)
						{
							Singletons.areaAnim.explodeTerrainTile(x, y, tilesetIndex);

							// A hidden square is checked before the wall-to-floor conversion.
							// Revealing it is followed by rebuild so the map reflects the opened
							// room.
							if (Singletons.area.isHidden(x, y))
							{
								Singletons.area.revealHiddenRoom(x, y);
								Singletons.area.rebuild();

								if (src == Singletons.player)
								{
									// The tile is read after the reveal. A Door there selects the
									// hidden-door message; anything else selects the passage
									// message.
									Tile revealedTile = Singletons.area.getTile(x, y);
									if (revealedTile != null && revealedTile is Door)
										Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "The wall crumbles and reveals a hidden door."), false);
									else Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "The wall crumbles and reveals a hidden passage."), false);
								}
							}
							else
							{
								// An ordinary wall becomes floor, the map is rebuilt, and a
								// Boulder is placed on the new floor, so the square is not left
								// open.
								Singletons.area.setFloor(x, y, true);
								Singletons.area.rebuild();
								Singletons.area.addTile(new Boulder(), x, y, false);
								if (src == Singletons.player) Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "The wall crumbles and breaks into a boulder."), false);
							}
						}
						else
						{
							Localization.printWandHasNoEffect(src, wand, x, y);
							return;
						}
					}
					else
					{
						// The floor branch: an existing overlay tile is removed first, then a
						// spiked pit is dug.
						Tile tile = Singletons.area.getTile(x, y);
						if (tile != null)
						{
							// Trap subtype 3 is the pit this method creates further down, so
							// excavating an existing pit changes nothing.
							if (tile is Trap && (tile as Trap).getSubType() == 3)
							{
								Localization.printWandHasNoEffect(src, wand, x, y);
								return;
							}

							Singletons.area.removeTile(tile);

							// A boulder is only destroyed. The method returns before the pit is
							// dug, so the floor under it stays intact.
							if (tile is Boulder)
							{
								if (src == Singletons.player) Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "%s crumbles to dust.", tile.getTheName(true)), false);
								Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());
								return;
							}
							else
							{
								if (src == Singletons.player)
								{
									if (!tile.isHidden()) Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "%s collapses into a spiked pit.", tile.getTheName(true)), false);
									else Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "The floor collapses into a spiked pit."), false);
								}
							}
						}
						else if (src == Singletons.player) Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "The floor collapses into a spiked pit."), false);

						// remove corpses
						Creature corpse = null;
						while ((corpse = Singletons.area.getDeadCreature(x, y)) != null) Singletons.area.removeCreature(corpse);

						// Dead creatures were cleared just above, and the pit is then added and
						// revealed. Its explosion graphic plays on the now-empty square.
						Trap pit = new Trap(3);
						Singletons.area.addTile(pit, x, y, true);
						pit.setHidden(false);
						Singletons.areaAnim.explodeOverlayTile(x, y, pit.getImageIndex());

						// A living creature on the square falls in unless levitated.
						// handleTileEntry applies the pit's effect, and the player's cause of
						// death is recorded afterwards if that killed them.
						Creature creature = Singletons.area.getCreature(x, y);
						if (creature != null && !creature.isLevitated())
						{
							if (src == Singletons.player)
							{
								if (creature == Singletons.player) Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "You fall down into the spiked pit."), false);
								else Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "%s falls down into the spiked pit.", creature.getTheName(true)), false);
							}
							Actions.handleTileEntry(creature, x, y);

							if (creature.isDead() && creature == Singletons.player)
								Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, creature, getDamageType(EXCAVATION), getLowerCaseName(wand.getEffect())));
						}
					}
				}
				else
				{
					Localization.printWandHasNoEffect(src, wand, x, y);
					return;
				}
			}
		}

		/// <summary>
		/// Single-target frost bolt. A creature takes damage and may be chilled or slain outright.
		/// With no creature, a freezable tile may shatter.
		/// </summary>
		private static void handleWandOfFreezing(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null)
				{
					// Base damage is D6 + mastery / 2 rounded up. A roll of 4 at mastery 3 gives 4
					// + 2 = 6. Frost vulnerability doubles it, and an ethereal target not in
					// blessed ghost form doubles it again, so 6 can become 24.
					int damage = Dice.roll("D6") + (int)Math.Ceiling(wand.getMastery() / 2.0);
					if (target.isVulnerableToFrost()) damage *= 2;
					if (target.isEthereal() && !target.isBlessedGhostForm()) damage *= 2;

					// Resistance is subtracted before the aura test, so a result of 0 or less, or
					// a target with a frost aura, makes the bolt fizzle with a no-effect message.
					int resistance = target.getModifiedResistance(src, Resistance.Type.Frost, false);
					damage -= resistance;

					if (damage > 0 && !target.hasFrostAura())
					{
						Localization.printWandHits(src, wand, target);
						// Whatever getReflectedDamage returns is taken off the hit before health
						// is adjusted.
						int shieldReceivesDamage = Spells.getReflectedDamage(src, target, damage, "frost", getLowerCaseName(wand.getEffect()));
						damage -= shieldReceivesDamage;

						target.adjustHealth(-damage, src.getID());

						// A dead player gets the wand cause of death. Otherwise the remaining
						// damage feeds the instant-death roll, which can kill a target that
						// survived the hit.
						if (target.isDead() && target == Singletons.player)
							Singletons.player.setCauseOfDeath(getWandCauseOfDeath(src, wand));
						else handleWandInstantDeath(src, target, wand, damage);

						// Chill applies when 2D6 + damage reaches 8 + resistance, or always
						// against a frost-vulnerable target. With 3 damage and resistance 2, a 2D6
						// roll of 7 or more is needed.
						if (Dice.roll("2D6") + damage >= 8 + resistance || target.isVulnerableToFrost())
							Spells.applyChilledEffect(src, target, damage);
					}
					else
					{
						Localization.printWandHasNoEffect(src, wand, target);
						return;
					}
				}
				else
				{
					// Uses the same blessed 6 / unblessed 8 threshold on 2D6 + mastery as the line
					// wands.
					Tile tile = Singletons.area.getTile(x, y);
					int maxRoll = wand.isBlessed() ? 6 : 8;
					if (tile != null && tile.isFreezable() && (Dice.roll("2D6") + wand.getMastery() >= maxRoll))
					{
						Localization.printWandHits(src, wand, x, y);
						Localization.printTileIsDestroyedBy(src, wand, tile);
						Spells.handleTileBreak(src, tile, wand.isBlessed());
					}
					else Localization.printWandHasNoEffect(src, wand, x, y);
				}
			}
		}

		/// <summary>
		/// Area disease attack via Spells.handleVirulentOrb, with the same flag handling and player
		/// cause-of-death check as Blizzard.
		/// </summary>
		private static void handleWandOfInfection(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Spells.amplified = Spells.enlarged = true;
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null) Localization.printWandHits(src, wand, target); else Localization.printWandHits(src, wand, x, y);
				if (wand.isBlessed()) Spells.handleVirulentOrb(src, wand.getMastery(), 3, x, y, false); else Spells.handleVirulentOrb(src, wand.getMastery(), 1, x, y, false);
				if (Singletons.player.isAt(x, y, 1) && Singletons.player.isDead())
					Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, target, getDamageType(INFECTION), getLowerCaseName(wand.getEffect())));
				Spells.amplified = Spells.enlarged = false;
			}
		}

		/// <summary>
		/// Area fire attack via Spells.handleFlamingOrb, structured exactly like Blizzard.
		/// </summary>
		private static void handleWandOfInferno(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Spells.amplified = Spells.enlarged = true;
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null) Localization.printWandHits(src, wand, target); else Localization.printWandHits(src, wand, x, y);
				if (wand.isBlessed()) Spells.handleFlamingOrb(src, wand.getMastery(), 3, x, y, false); else Spells.handleFlamingOrb(src, wand.getMastery(), 1, x, y, false);
				if (Singletons.player.isAt(x, y, 1) && Singletons.player.isDead()) Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, target, getDamageType(INFERNO), getLowerCaseName(wand.getEffect())));
				Spells.amplified = Spells.enlarged = false;
			}
		}

		/// <summary>
		/// Physical bolt that damages a single creature and then knocks it back. An empty square is
		/// a no-effect.
		/// </summary>
		private static void handleWandOfKnocking(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Creature dst = Singletons.area.getCreature(x, y);
				if (dst != null)
				{
					// Base damage is 2D6 + mastery. A physically vulnerable target takes double,
					// and an ethereal one half with integer division. Mastery 1 with a roll of 7
					// gives 8, or 4 against an ethereal target.
					int damage = Dice.roll("2D6") + wand.getMastery();
					if (dst.isVulnerableToPhysical()) damage *= 2;
					if (dst.isEthereal()) damage /= 2;

					int resistance = dst.getModifiedResistance(src, Resistance.Type.Physical, false);
					damage -= resistance;

					if (damage > 0)
					{
						int shieldReceivesDamage = Spells.getReflectedDamage(src, dst, damage, "physical", getLowerCaseName(wand.getEffect()));
						damage -= shieldReceivesDamage;
						dst.adjustHealth(-damage, src.getID());
						if (dst.isDead() && dst == Singletons.player)
							Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, dst, getDamageType(KNOCKING), getLowerCaseName(wand.getEffect())));

						// Knockback goes through Damage.applyDamageEffects with a result whose
						// knock-back damage is 1, after health has been adjusted, so a target that
						// just died is still passed in.
						Damage.Result result = new Damage.Result();
						result.setKnockBackDamage(1);
						Damage.applyDamageEffects(src, dst, result);
					}
					else
					{
						Localization.printWandHasNoEffect(src, wand, dst);
						return;
					}
				}
				else Localization.printWandHasNoEffect(src, wand, x, y);
			}
		}

		/// <summary>
		/// Instant-death burst over the mastery-based radius. It deals no ordinary damage, and the
		/// caster is also rolled against if inside the radius.
		/// </summary>
		private static void handleWandOfMaelstrom(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Creature dst = Singletons.area.getCreature(x, y);
				if (dst != null) Localization.printWandHits(src, wand, dst); else Localization.printWandHits(src, wand, x, y);

				List<Location> locationsAroundCenter = Singletons.area.getLocationsWithinRadius(x, y, wand.getMastery() / 2 + 1, true, true);
				if (locationsAroundCenter != null)
				{
					int mastery = wand.getMastery();
					for (int i = 0; i < locationsAroundCenter.Count; i++)
					{
						Location location = locationsAroundCenter[i];
						Creature creature = Singletons.area.getCreature(location.x, location.y);
						if (creature != null && !creature.isImmuneToInstantDeath())
						{
							// Mastery is used as the damage term of the instant-death roll. At
							// mastery 2 against size modifier 0, a 2D6 roll of 6 or more kills.
							handleWandInstantDeath(src, creature, wand, mastery);
						}
					}
				}
			}
		}

		/// <summary>
		/// Fire counterpart of Freezing: fire vulnerability, fire resistance and fire aura, a
		/// burning effect instead of chill, and burnable tiles when the square is empty.
		/// </summary>
		private static void handleWandOfMelting(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null)
				{
					int damage = Dice.roll("D6") + (int)Math.Ceiling(wand.getMastery() / 2.0);
					if (target.isVulnerableToFire()) damage *= 2;
					if (target.isEthereal() && !target.isBlessedGhostForm()) damage *= 2;

					int resistance = target.getModifiedResistance(src, Resistance.Type.Fire, false);
					damage -= resistance;

					if (damage > 0 && !target.hasFireAura())
					{
						Localization.printWandHits(src, wand, target);
						int shieldReceivesDamage = Spells.getReflectedDamage(src, target, damage, "fire", getLowerCaseName(wand.getEffect()));
						damage -= shieldReceivesDamage;

						target.adjustHealth(-damage, src.getID());

						if (target.isDead() && target == Singletons.player)
							Singletons.player.setCauseOfDeath(getWandCauseOfDeath(src, wand));
						else handleWandInstantDeath(src, target, wand, damage);

						if (Dice.roll("2D6") + damage >= 8 + resistance || target.isVulnerableToFire())
							Spells.applyOnFireEffect(src, target, damage);
					}
					else
					{
						Localization.printWandHasNoEffect(src, wand, target);
						return;
					}
				}
				else
				{
					Tile tile = Singletons.area.getTile(x, y);
					int maxRoll = wand.isBlessed() ? 6 : 8;
					if (tile != null && tile.isBurnable() && (Dice.roll("2D6") + wand.getMastery() >= maxRoll))
					{
						Localization.printWandHits(src, wand, x, y);
						Localization.printTileIsDestroyedBy(src, wand, tile);
						Spells.handleTileBreak(src, tile, wand.isBlessed());
					}
					else Localization.printWandHasNoEffect(src, wand, x, y);
				}
			}
		}

		/// <summary>
		/// Area poison attack via Spells.handleVenomousOrb, structured exactly like Blizzard.
		/// </summary>
		private static void handleWandOfPollution(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Spells.amplified = Spells.enlarged = true;
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null) Localization.printWandHits(src, wand, target); else Localization.printWandHits(src, wand, x, y);
				if (wand.isBlessed()) Spells.handleVenomousOrb(src, wand.getMastery(), 3, x, y, false); else Spells.handleVenomousOrb(src, wand.getMastery(), 1, x, y, false);
				if (Singletons.player.isAt(x, y, 1) && Singletons.player.isDead()) Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, target, getDamageType(POLLUTION), getLowerCaseName(wand.getEffect())));
				Spells.amplified = Spells.enlarged = false;
			}
		}

		/// <summary>
		/// Teleport wand with three outcomes. Aimed at the caster, it moves the caster to a random
		/// spot. Aimed at another creature, the two swap places. Aimed at an empty passable square,
		/// the caster moves there. Every creature moved ends up disoriented.
		/// </summary>
		private static void handleWandOfShifting(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null) // self or another creature
				{
					if (src == target)
					{
						// If no random location is found, nothing happens and no message is
						// printed.
						Location newLocation = Singletons.area.getRandomLocation(false, false);
						if (newLocation != null)
						{
							if (src == Singletons.player)
								Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "Poof, you have been dislocated."), false);
							src.setLocation(newLocation.x, newLocation.y);

							Actions.handleTileEntry(src, newLocation.x, newLocation.y);
							ParticleEffects.showWandEffect(SHIFTING, newLocation.x, newLocation.y, 0);
							// Disorientation lasts D3+2 turns for a creature with at least one
							// haste effect, otherwise a flat 2.
							src.getEffects().addStatusEffect(Effects.DISORIENTED, src.getNumberOfHasteEffects() > 0 ? Dice.roll("D3+2") : 2, wand.getMastery(), src.getID(), false);
						}
					}
					else
					{
						// The caster's position is saved before either creature moves, since
						// setLocation overwrites it.
						int sx = src.getX();
						int sy = src.getY();

						Localization.printWandHits(src, wand, target);
						if (src == Singletons.player)
							Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "You switch places with %s.", target.getTheName(false)), false);

						src.setLocation(x, y);
						target.setLocation(sx, sy);

						// Tile entry runs only after both creatures are in place, so traps at
						// either square trigger on the swapped occupant.
						Actions.handleTileEntry(src, x, y);
						Actions.handleTileEntry(target, sx, sy);

						ParticleEffects.showWandEffect(SHIFTING, x, y, 0);
						ParticleEffects.showWandEffect(SHIFTING, sx, sy, 0);
						src.getEffects().addStatusEffect(Effects.DISORIENTED, src.getNumberOfHasteEffects() > 0 ? Dice.roll("D3+2") : 2, wand.getMastery(), src.getID(), false);
						target.getEffects().addStatusEffect(Effects.DISORIENTED, target.getNumberOfHasteEffects() > 0 ? Dice.roll("D3+2") : 2, wand.getMastery(), src.getID(), false);
					}
				}
				else
				{
					if (Singletons.area.isPassable(x, y, false, false))
					{
						Localization.printWandHits(src, wand, x, y);
						if (src == Singletons.player)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "You shift to a new location."), false);
							// For the player, the cursor animation data is cleared, since the
							// player has just jumped to the cursor's square.
							Singletons.cursorAnim.clearData(true);
						}
						src.setLocation(x, y);

						Actions.handleTileEntry(src, x, y);
						ParticleEffects.showWandEffect(SHIFTING, x, y, 0);
						src.getEffects().addStatusEffect(Effects.DISORIENTED, src.getNumberOfHasteEffects() > 0 ? Dice.roll("D3+2") : 2, wand.getMastery(), src.getID(), false);
					}
					else
					{
						Localization.printWandHits(src, wand, x, y);
						Localization.printWandHasNoEffect(src, wand, x, y);
					}
				}
			}
		}

		/// <summary>
		/// Same line-walking scheme as Burning, with electric orbs, shockable tiles and shock
		/// particles.
		/// </summary>
		private static void handleWandOfShocking(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				List<Location> path = Singletons.area.getLocationsWithinPath(src.getX(), src.getY(), x, y, 0);
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null) Localization.printWandHits(src, wand, target); else Localization.printWandHits(src, wand, x, y);

				if (path != null && path.Count > 0)
				{
					Spells.amplified = true;
					for (int i = 0; i < path.Count; i++)
					{
						Location location = path[i];
						if (location.x != src.getX() || location.y != src.getY() || wand.isCursed() || path.Count == 1)
						{
							Creature dst = Singletons.area.getCreature(location.x, location.y);
							if (dst != null)
							{
								if (wand.isBlessed()) Spells.handleElectricOrb(src, wand.getMastery(), 3, location.x, location.y, false); else Spells.handleElectricOrb(src, wand.getMastery(), 1, location.x, location.y, false);
								if (dst.isDead() && dst == Singletons.player) Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, dst, getDamageType(SHOCKING), getLowerCaseName(wand.getEffect())));
							}
							else
							{
								int maxRoll = wand.isBlessed() ? 6 : 8;
								Tile tile = Singletons.area.getTile(location.x, location.y);
								if (tile != null && tile.isShockable() && (Dice.roll("2D6") + wand.getMastery() >= maxRoll))
								{
									if (location.x == x && location.y == y) Localization.printTileIsDestroyedBy(src, wand, tile);
									Spells.handleTileBreak(src, tile, wand.isBlessed());
								}
							}
							if (location.x != x || location.y != y) ParticleEffects.showPrefab(location.x, location.y, i * 100, PrefabColor.Shock, PrefabEffect.Blast, Variation.Default, false);
						}
					}
					Spells.amplified = false;
				}
				else Localization.printWandHasNoEffect(src, wand);
			}
		}

		/// <summary>
		/// Area shock attack via Spells.handleElectricOrb, the same orb Shocking uses per square,
		/// here centred on the target with the enlarged flag also set.
		/// </summary>
		private static void handleWandOfTempest(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Spells.amplified = Spells.enlarged = true;
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null) Localization.printWandHits(src, wand, target); else Localization.printWandHits(src, wand, x, y);
				if (wand.isBlessed()) Spells.handleElectricOrb(src, wand.getMastery(), 3, x, y, false); else Spells.handleElectricOrb(src, wand.getMastery(), 1, x, y, false);
				if (Singletons.player.isAt(x, y, 1) && Singletons.player.isDead()) Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, target, getDamageType(TEMPEST), getLowerCaseName(wand.getEffect())));
				Spells.amplified = Spells.enlarged = false;
			}
		}

		/// <summary>
		/// Picks one of nineteen other effects uniformly and runs its handler with this same wand,
		/// so that effect's blessed and cursed rules and mastery apply.
		/// </summary>
		private static void handleWandOfWonders(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				// Wonders, Wishing, Channeling and the later wands from Baffling to Torture are
				// not in this list, so Wonders cannot call itself.
				long[] effects = new long[]{ BLIZZARD, BURNING, CHILLING, CORRUPTION, CRIPPLING, CRUSHING, ENTRAPMENT, EXCAVATION, FREEZING, INFECTION, INFERNO, KNOCKING, MAELSTROM, MELTING, POLLUTION, SHIFTING, SHOCKING, TEMPEST, ZAPPING };
				// The roll is used directly as an index, so it must fall in 0..effects.Length-1
				// for the lookup to succeed.
				int roll = Jaldalin.Utils.RNG.random(effects.Length);
				long effect = effects[roll];
				switch (effect)
				{
					case BLIZZARD:    handleWandOfBlizzard(src, wand, x, y); break;
					case BURNING:     handleWandOfBurning(src, wand, x, y); break;
					case CHILLING:    handleWandOfChilling(src, wand, x, y); break;
					case CORRUPTION:  handleWandOfCorruption(src, wand, x, y); break;
					case CRIPPLING:   handleWandOfCrippling(src, wand, x, y); break;
					case CRUSHING:    handleWandOfCrushing(src, wand, x, y); break;
					case ENTRAPMENT:  handleWandOfEntrapment(src, wand, x, y); break;
					case EXCAVATION:  handleWandOfExcavation(src, wand, x, y); break;
					case FREEZING:    handleWandOfFreezing(src, wand, x, y); break;
					case INFECTION:   handleWandOfInfection(src, wand, x, y); break;
					case INFERNO:     handleWandOfInferno(src, wand, x, y); break;
					case KNOCKING:    handleWandOfKnocking(src, wand, x, y); break;
					case MAELSTROM:   handleWandOfMaelstrom(src, wand, x, y); break;
					case MELTING:     handleWandOfMelting(src, wand, x, y); break;
					case POLLUTION:   handleWandOfPollution(src, wand, x, y); break;
					case SHIFTING:    handleWandOfShifting(src, wand, x, y); break;
					case SHOCKING:    handleWandOfShocking(src, wand, x, y); break;
					case TEMPEST:     handleWandOfTempest(src, wand, x, y); break;
					case ZAPPING:     handleWandOfZapping(src, wand, x, y); break;
				}
			}
		}

		/// <summary>
		/// Shock counterpart of Freezing: shock vulnerability, shock resistance and shock aura,
		/// with a shocked effect instead of chill.
		/// </summary>
		private static void handleWandOfZapping(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null)
				{
					// Same formula as Freezing: D6 plus mastery / 2 rounded up, doubled for shock
					// vulnerability and again for non-blessed ethereal targets.
					int damage = Dice.roll("D6") + (int)Math.Ceiling(wand.getMastery() / 2.0);
					if (target.isVulnerableToShock()) damage *= 2;
					if (target.isEthereal() && !target.isBlessedGhostForm()) damage *= 2;

					int resistance = target.getModifiedResistance(src, Resistance.Type.Shock, false);
					damage -= resistance;

					if (damage > 0 && !target.hasShockAura())
					{
						Localization.printWandHits(src, wand, target);
						int shieldReceivesDamage = Spells.getReflectedDamage(src, target, damage, "shock", getLowerCaseName(wand.getEffect()));
						damage -= shieldReceivesDamage;

						target.adjustHealth(-damage, src.getID());

						if (target.isDead() && target == Singletons.player)
							Singletons.player.setCauseOfDeath(getWandCauseOfDeath(src, wand));
						else handleWandInstantDeath(src, target, wand, damage);

						if (Dice.roll("2D6") + damage >= 8 + resistance || target.isVulnerableToShock())
							Spells.applyShockedEffect(src, target, damage);
					}
					else
					{
						Localization.printWandHasNoEffect(src, wand, target);
						return;
					}
				}
				else
				{
					Tile tile = Singletons.area.getTile(x, y);
					int maxRoll = wand.isBlessed() ? 6 : 8;
					if (tile != null && tile.isBurnable() && (Dice.roll("2D6") + wand.getMastery() >= maxRoll))
					{
						Localization.printWandHits(src, wand, x, y);
						Localization.printTileIsDestroyedBy(src, wand, tile);
						Spells.handleTileBreak(src, tile, wand.isBlessed());
					}
					else Localization.printWandHasNoEffect(src, wand, x, y);
				}
			}
		}

		/// <summary>
		/// Shuffles the positions of every creature the caster can see, then confuses and
		/// disorients them all.
		/// </summary>
		private static void handleWandOfBaffling(Creature src, Wand wand)
		{
			List<Creature> creatures = Singletons.area.getCreaturesWithinLineOfSight(src, false);
			if (creatures != null)
			{
				// All target locations are gathered before anyone moves, so no creature reads a
				// position already overwritten. With A, B and C at a, b and c and shuffled indices
				// [2, 0, 1], A moves to c, B to a and C to b.
				int[] shuffledIndices = Jaldalin.Utils.ArrayUtils.getRandomizedArray(creatures.Count);
				Location[] locations = new Location[creatures.Count];

				for (int i = 0; i < creatures.Count; i++)
				{
					locations[i] = creatures[shuffledIndices[i]].getLocation();
				}

				for (int i = 0; i < creatures.Count; i++)
				{
					creatures[i].setLocation(locations[i].x, locations[i].y);
				}

				// Tile entry and the status effects run in a separate pass after everyone has
				// moved, so traps trigger on the final arrangement.
				for (int i = 0; i < creatures.Count; i++)
				{
					Actions.handleTileEntry(creatures[i], locations[i].x, locations[i].y);
					// Confusion lasts D3 + mastery turns with no source creature, while
					// disorientation is credited to the caster.
					creatures[i].getEffects().addStatusEffect(Effects.CONFUSED, Dice.roll("D3") + wand.getMastery(), wand.getMastery(), null, false);
					creatures[i].getEffects().addStatusEffect(Effects.DISORIENTED, creatures[i].getNumberOfHasteEffects() > 0 ? Dice.roll("D3+2") : 2, wand.getMastery(), src.getID(), false);
					ParticleEffects.showWandEffect(BAFFLING, locations[i].x, locations[i].y, 0);
				}
			}
			else Localization.printWandHasNoEffect(src, wand);
		}

		/// <summary>
		/// A bleed attack on one creature. A blessed wand also drains health into the caster. An
		/// empty square prints only the hit message.
		/// </summary>
		private static void handleWandOfBloodletting(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null)
				{
					Localization.printWandHits(src, wand, target);
					if (!target.isImmuneToBleed())
					{
						if (wand.isBlessed())
						{
							// 3D6, so 3 to 18, is taken from the target and the same amount is
							// given to the caster with no source. Health is not capped by what the
							// target actually had.
							int damage = Dice.roll("3D6");
							target.adjustHealth(-damage, src.getID());
							src.adjustHealth(damage, (string)null);

							if (target == Singletons.player && Singletons.player.isDead())
								Singletons.player.setCauseOfDeath(Spells.getDamageSpellCauseOfDeath(src, target, getDamageType(BLOODLETTING), getLowerCaseName(wand.getEffect())));
						}

						// The wound lasts mastery * 6 turns, with mastery 0 treated as 1. Mastery
						// 0 gives 6 turns and mastery 3 gives 18.
						int turns = wand.getMastery() > 0 ? wand.getMastery() : 1;
						target.getEffects().addStatusEffect(Effects.WOUNDED, turns * 6, wand.getMastery(), src.getID(), false);
					}
					else Localization.printWandHasNoEffect(src, wand, target);
				}
				else
				{
					Localization.printWandHits(src, wand, x, y);
				}
			}
		}

		/// <summary>
		/// Strips equipment from a humanoid target. Non-humanoids and empty squares are a
		/// no-effect.
		/// </summary>
		private static void handleWandOfDisarming(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null && target.isHumanoid())
				{
					if (!target.isImmuneToDisarm())
					{
						Localization.printWandHits(src, wand, target);

						bool disarmiedArmor = false;
						// Only a blessed wand makes the extra disarmItem call with true, before
						// the ordinary one.
						if (wand.isBlessed()) disarmiedArmor = Actions.disarmItem(src, target, true);
						// The false-argument disarm is always attempted, even after the blessed
						// attempt succeeded, because it comes first in the && expression.
						// No-effect is printed only when both attempts fail.
						if (!Actions.disarmItem(src, target, false) && !disarmiedArmor)
						{
							Localization.printWandHasNoEffect(src, wand, target);
							return;
						}
					}
					else Localization.printWandHasNoEffect(src, wand, target);
				}
				else
				{
					Localization.printWandHasNoEffect(src, wand, x, y);
				}
			}
		}

		/// <summary>
		/// Summons stunned beasts around the target and leaves a visible trap on the target square
		/// if the square has no tile.
		/// </summary>
		private static void handleWandOfEnsnaring(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				if (Singletons.area.getTile(x, y) == null)
				{
					Trap trap = new Trap(0);
					trap.setHidden(false);
					Singletons.area.addTile(trap, x, y, false);
				}

				// Summons mastery + 1 creatures, so at least one at mastery 0. Each iteration
				// draws its own adjacent spot, and an iteration with no spot summons nothing.
				int creatureCount = wand.getMastery() + 1;
				for (int i = 0; i < creatureCount; i++)
				{
					Location location = Singletons.area.getRandomAdjacentLocation(x, y, false);
					if (location != null)
					{
						// An unblessed wand always summons Dire wolves. A blessed wand makes each
						// summon a Cave bear on a D6 roll of 6.
						Creature creature = Creature.createNamedCreature(wand.isBlessed() && Dice.roll("D6") == 6 ? "Cave bear" : "Dire wolf", true);
						if (creature != null)
						{
							creature.setSummoned(true);
							// The 1-turn stun keeps freshly summoned creatures from acting right
							// away.
							creature.getEffects().addStatusEffect(Effects.STUNNED, 1, 0, null, false);

							Singletons.area.addCreature(creature, location.x, location.y);
							ParticleEffects.showWandEffect(ENSNARING, location.x, location.y, 0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Stuns one creature, for durations that depend on the relationship between caster and
		/// target.
		/// </summary>
		private static void handleWandOfGobsmacking(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null)
				{
					Localization.printWandHits(src, wand, target);
					// The branches are tried in order. A blessed wand stuns a non-friend for 60. A
					// friend is stunned for 6000, blessed or not. The self branch (12) is reached
					// only when isFriend(target) is false. An unblessed wand aimed at another
					// non-friend has no effect.
					if (wand.isBlessed() && !src.isFriend(target)) target.getEffects().addStatusEffect(Effects.STUNNED, 60, wand.getMastery(), src.getID(), false);
					else if (src.isFriend(target)) target.getEffects().addStatusEffect(Effects.STUNNED, 6000, wand.getMastery(), src.getID(), false);
					else if (src == target) target.getEffects().addStatusEffect(Effects.STUNNED, 12, wand.getMastery(), src.getID(), false);
					else Localization.printWandHasNoEffect(src, wand, target);
				}
				else
				{
					Localization.printWandHasNoEffect(src, wand, x, y);
				}
			}
		}

		/// <summary>
		/// Cursed wands perform a ritual sacrifice at the target. Otherwise the wand paints an
		/// eight-piece decal ring around the target square.
		/// </summary>
		private static void handleWandOfRituals(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Localization.printWandHits(src, wand, x, y);

				// The cursed path skips every placement check below.
				if (wand.isCursed())
				{
					Spells.handleRitualSacrifice(src, wand.getMastery(), 12, x, y, true);
				}
				else
				{
					// The target must be at least two squares from every map edge, which keeps all
					// eight ring squares, and one more square, inside the map.
					if (x >= 2 && x < Singletons.area.getWidth() - 2 && y >= 2 && y < Singletons.area.getHeight() - 2)
					{
						// Every one of the eight neighbours is validated before anything is
						// placed: no tile, floor, and not a chasm. A single bad square aborts the
						// whole ring, so a partial ring is never drawn.
						for (int tempY = y - 1; tempY <= y + 1; tempY++)
						for (int tempX = x - 1; tempX <= x + 1; tempX++)
						{
							if (tempX != x || tempY != y)
							{
								if (Singletons.area.getTile(tempX, tempY) != null || !Singletons.area.isFloor(tempX, tempY) || Singletons.area.isChasm(tempX, tempY))
								{
									Localization.printWandHasNoEffect(src, wand, x, y);
									return;
								}
							}
						}

						// Decal indices run row by row from the top-left, skipping the centre: 0,
						// 1 and 2 on the top row, 3 and 4 at the sides, 5, 6 and 7 on the bottom
						// row.
						Singletons.area.addTile(new Decal(0), x - 1, y - 1, false);
						Singletons.area.addTile(new Decal(1), x, y - 1, false);
						Singletons.area.addTile(new Decal(2), x + 1, y - 1, false);
						Singletons.area.addTile(new Decal(3), x - 1, y, false);
						Singletons.area.addTile(new Decal(4), x + 1, y, false);
						Singletons.area.addTile(new Decal(5), x - 1, y + 1, false);
						Singletons.area.addTile(new Decal(6), x, y + 1, false);
						Singletons.area.addTile(new Decal(7), x + 1, y + 1, false);

						ParticleEffects.showPrefab(x - 1, y - 1, 0, PrefabColor.Blood, PrefabEffect.Blast, Variation.Default, false);
						ParticleEffects.showPrefab(x,     y - 1, 0, PrefabColor.Blood, PrefabEffect.Blast, Variation.Default, false);
						ParticleEffects.showPrefab(x + 1, y - 1, 0, PrefabColor.Blood, PrefabEffect.Blast, Variation.Default, false);
						ParticleEffects.showPrefab(x - 1, y,     0, PrefabColor.Blood, PrefabEffect.Blast, Variation.Default, false);
						ParticleEffects.showPrefab(x + 1, y,     0, PrefabColor.Blood, PrefabEffect.Blast, Variation.Default, false);
						ParticleEffects.showPrefab(x - 1, y + 1, 0, PrefabColor.Blood, PrefabEffect.Blast, Variation.Default, false);
						ParticleEffects.showPrefab(x,     y + 1, 0, PrefabColor.Blood, PrefabEffect.Blast, Variation.Default, false);
						ParticleEffects.showPrefab(x + 1, y + 1, 0, PrefabColor.Blood, PrefabEffect.Blast, Variation.Default, false);
					}
					else Localization.printWandHasNoEffect(src, wand, x, y);
				}
			}
		}

		/// <summary>
		/// Duplicates a scroll into the caster's inventory, or destroys it when the wand is cursed.
		/// Anything other than a scroll with an effect above 0 is a no-effect.
		/// </summary>
		private static void handleWandOfScripting(Creature src, Wand wand, Item item)
		{
			if (src != null && wand != null && item != null)
			{
				ParticleEffects.showWandEffect(ENSNARING, src.getX(), src.getY(), 0);
				
				Localization.printWandHits(src, wand, item);
				if (item is Scroll && (item as Scroll).getEffect() > 0)
				{
					// The shatter message appears only if removeItem succeeded and the caster is
					// the player.
					if (wand.isCursed())
					{
						if (src.removeItem(item) && src == Singletons.player)
							Singletons.combatLog.println(Localization.getString(StrCat.ScrollLogs, "%s shimmers brightly before shattering to pieces.", item.getTheName(true)), false);
					}
					else
					{
						Scroll scroll = (Scroll)item;
						SoundDefines.playLootSound(scroll);

						// A blessed wand makes two copies, an ordinary one makes one.
						int duplicates = wand.isBlessed() ? 2 : 1;
						for (int i = 0; i < duplicates; i++)
						{
							Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "You create a duplicate of %s.", scroll.getTheName(false)), false);
							// A scroll whose effect equals the KNOCKING value produces a Scroll of
							// Amnesia instead of a copy. Every other scroll is recreated from its
							// own name.
							Scroll dupe = scroll.getEffect() == KNOCKING ? (Scroll)Item.createItem("Scroll of Amnesia", true) : (Scroll)Item.createItem(scroll.getName(), true);
							// Copies are worth nothing and take over the original's mastery and
							// identified state.
							dupe.setBaseCost(0);
							dupe.setMastery(scroll.getMastery());
							dupe.setIdentified(scroll.isIdentified());
							// When the inventory refuses the copy, it is placed at the caster's
							// square through checkWaterAndAddItem instead of being lost.
							if (!src.getItemArray().addItem(dupe))
							{
								Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "You don't have room for the duplicated %s.", dupe.getLowerCaseName()), false);
								Actions.checkWaterAndAddItem(dupe, src.getX(), src.getY(), src);
							}
						}
					}
				}
				else Localization.printWandHasNoEffect(src, wand, item);
			}
		}

		/// <summary>
		/// Removes a fraction of a creature's maximum health without ever killing it. Diabolical
		/// creatures, Bosses and Kings are unaffected.
		/// </summary>
		private static void handleWandOfTorture(Creature src, Wand wand, int x, int y)
		{
			if (src != null && wand != null)
			{
				Creature target = Singletons.area.getCreature(x, y);
				if (target != null)
				{
					Localization.printWandHits(src, wand, target);
					// Damage is a quarter of max health when blessed or a sixth otherwise, plus
					// max health / 20 per mastery point. For 120 max health, unblessed, mastery 2:
					// 20 + 6 * 2 = 32.
					int damage = wand.isBlessed() ? target.getMaxHealth() / 4 : target.getMaxHealth() / 6;
					damage += ((target.getMaxHealth() / 20) * wand.getMastery());
					// Damage is capped at one below current health. A target at 30 health takes
					// 29, and a target at 1 health drops to 0 damage, which reports no effect.
					if (damage >= target.getHealth()) damage = target.getHealth() - 1;
					if (damage > 0 && !target.isDiabolical() && !(target is Boss) && !(target is King))
						target.adjustHealth(-damage, src.getID());
					else Localization.printWandHasNoEffect(src, wand, target);
				}
				else Localization.printWandHits(src, wand, x, y);
			}
		}

		/// <summary>
		/// Shared roll for the bolt wands and Maelstrom. The slaying chance rises with damage and
		/// falls with target size.
		/// </summary>
		private static void handleWandInstantDeath(Creature src, Creature dst, Wand wand, int damage)
		{
			// Kills when 2D6 + damage reaches 8 + size modifier. With 5 damage and size modifier
			// 0, a roll of 3 or more kills; with 0 damage, 8 or more is needed.
			if (!dst.isImmuneToInstantDeath() && Dice.roll("2D6") + damage >= 8 + dst.getSizeModifier())
			{
				// The cause of death is set before killInstantly, so it is already recorded when
				// the death is processed.
				if (dst == Singletons.player) Singletons.player.setCauseOfDeath(getWandCauseOfDeath(src, wand, true));
				dst.killInstantly(src.getID());
			}
		}

		/// <summary>
		/// Builds the player's death text from one of four templates. Player-caused deaths use
		/// pronoun forms only, while deaths caused by others name the source creature. The damage
		/// variants also include the wand's damage type, which is null for effects getDamageType
		/// does not list.
		/// </summary>
		private static string getWandCauseOfDeath(Creature src, Wand wand, bool instant = false)
		{
			if (src == Singletons.player)
			{
				if (instant) return Localization.getString(StrCat.CauseOfDeath, Localization.COD_INSTANT_DEATH_1, Localization.getPronounString(Pronoun.He), Localization.getPronounString(Pronoun.his), wand.getLowerCaseName());
				else return Localization.getString(StrCat.CauseOfDeath, Localization.COD_SPELL_DAMAGE_1, Localization.getPronounString(Pronoun.He), getDamageType(wand.getEffect()), Localization.getPronounString(Pronoun.his), wand.getLowerCaseName());
			}
			// Reached only for a non-player source.
			if (instant) return Localization.getString(StrCat.CauseOfDeath, Localization.COD_INSTANT_DEATH_2, Localization.getPronounString(Pronoun.He), src.getPrefixedName(false), wand.getLowerCaseName());
			else return Localization.getString(StrCat.CauseOfDeath, Localization.COD_SPELL_DAMAGE_2, Localization.getPronounString(Pronoun.He), getDamageType(wand.getEffect()), src.getPrefixedName(false), wand.getLowerCaseName());
		}
		#endregion

		#region Runtime Methods
		/// <summary>
		/// The three constructors forward to the BitStorage base: empty, from a known-wands bit
		/// value, or from another Wands instance.
		/// </summary>
		public Wands() : base() {}
		public Wands(long known) : base(known) {}
		public Wands(Wands wands) : base(wands) {}

		/// <summary>
		/// Returns the static table size, so it is 0 before initStaticData runs.
		/// </summary>
		public override int getEntries() { return ENTRIES; }
		#endregion
	}
}
