using System;
using System.Collections.Generic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Jaldalin.Utils;

namespace Rogue.Logic.Knowledge
{
	/// <summary>
	/// Known spells as one bit each, like Scrolls. The sixty spells come in six schools of ten
	/// bits: celestial 0-9, draconic 10-19, infernal 20-29, arcane 30-39, bestial 40-49 and
	/// abyssal 50-59, so a spell's school is its bit index divided by ten.
	/// </summary>
	public class Spells: BitStorage
	{
		public const long DIVINE_GRACE = 1L << 3;
		public const long DIVINE_MIGHT = 1L << 4;
		public const long DIVINE_REACH = 1L << 5;
		public const long RENEWING_TOUCH = 1L << 8;
		public const long AMPLIFY_MAGIC = 1L << 10;
		public const long ENLARGE_MAGIC_ORB = 1L << 12;
		public const long ILLUMINATION = 1L << 15;
		public const long MAGE_ARMOUR = 1L << 16;
		public const long MIRROR_IMAGE = 1L << 17;
		public const long CAPTURE_SOUL = 1L << 22;
		public const long DEMONIC_VISAGE = 1L << 23;
		public const long ENSLAVE_DAEMON = 1L << 24;
		public const long DIVINE_SHIELD = 1L << 30;
		
		/// <summary>
		/// Set by initStaticData; it stays zero until that runs.
		/// </summary>
		public static int ENTRIES;
		/// <summary>
		/// Indexed by the bit position of a spell, so row order must match the bit order.
		/// </summary>
		private static SpellData[] DATA;
		
		/// <summary>
		/// Set by wands around an orb call to make it hit harder or wider; they must be cleared
		/// after the call or every later spell inherits them. The Amplify Magic and Enlarge Orb
		/// effects on the caster do the same for spells.
		/// </summary>
		public static bool amplified;
		public static bool enlarged;
		
		public Spells(): base() { }
		public Spells(long known): base(known) { }
		public Spells(Spells spells): base(spells) { }
		
		public override int getEntries()
		{
			return ENTRIES;
		}
		
		public static void initStaticData()
		{
			// Columns are name, base cost, probability, target type and cast modifier. Celestial,
			// infernal and bestial spells are cast with charisma, the other schools with stamina.
			SpellData[] data = new SpellData[] {
				new SpellData("Cure Disease",       StrCat.SpellNames, StrCat.SpellDescs, 100, 5, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Cure Poison",        StrCat.SpellNames, StrCat.SpellDescs, 100, 5, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Dispel Magic",       StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Select, CastModifier.Charisma),
				new SpellData("Divine Grace",       StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Self,   CastModifier.Charisma),
				new SpellData("Divine Might",       StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Self,   CastModifier.Charisma),
				new SpellData("Divine Reach",       StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Self,   CastModifier.Charisma),
				new SpellData("Healing Touch",      StrCat.SpellNames, StrCat.SpellDescs, 100, 5, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Healing Wave",       StrCat.SpellNames, StrCat.SpellDescs, 200, 2, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Renewing Touch",     StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Turn Undead",        StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Cursor, CastModifier.Charisma),
				
				new SpellData("Amplify Magic",      StrCat.SpellNames, StrCat.SpellDescs, 200, 2, TargetType.Self,   CastModifier.Stamina),
				new SpellData("Electric Orb",       StrCat.SpellNames, StrCat.SpellDescs, 100, 5, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Enlarge Orb",        StrCat.SpellNames, StrCat.SpellDescs, 200, 2, TargetType.Self,   CastModifier.Stamina),
				new SpellData("Flaming Orb",        StrCat.SpellNames, StrCat.SpellDescs, 100, 5, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Frozen Orb",         StrCat.SpellNames, StrCat.SpellDescs, 100, 5, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Illumination",       StrCat.SpellNames, StrCat.SpellDescs, 100, 5, TargetType.Self,   CastModifier.Stamina),
				new SpellData("Mage Armour",        StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Self,   CastModifier.Stamina),
				new SpellData("Mirror Image",       StrCat.SpellNames, StrCat.SpellDescs, 200, 2, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Remove Curse",       StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Select, CastModifier.Stamina),
				new SpellData("Telekinesis",        StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Cursor, CastModifier.Stamina),
				
				new SpellData("Banish Daemon",      StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Bestow Curse",       StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Capture Soul",       StrCat.SpellNames, StrCat.SpellDescs, 200, 2, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Demonic Visage",     StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Self,   CastModifier.Charisma),
				new SpellData("Enslave Daemon",     StrCat.SpellNames, StrCat.SpellDescs, 200, 2, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Plane Shift",        StrCat.SpellNames, StrCat.SpellDescs, 150, 3, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Release Soul",       StrCat.SpellNames, StrCat.SpellDescs, 200, 2, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Summon Daemon",      StrCat.SpellNames, StrCat.SpellDescs, 200, 2, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Venomous Orb",       StrCat.SpellNames, StrCat.SpellDescs, 100, 5, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Virulent Orb",       StrCat.SpellNames, StrCat.SpellDescs, 100, 5, TargetType.Cursor, CastModifier.Charisma),
				
				// The arcane rows follow the amulets that carry them (Amulets.getImbuedSpell).
				new SpellData("Divine Shield",      StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Self,   CastModifier.Stamina),
				new SpellData("Conjure Daemon",     StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Identify Item",      StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Item,   CastModifier.Stamina),
				new SpellData("Enchant Item",       StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Item,   CastModifier.Stamina),
				new SpellData("Elemental Orb",      StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Clone Creature",     StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Animate Dead",       StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Transmute Item",     StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Item,   CastModifier.Stamina),
				new SpellData("Alter Terrain",      StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Arcane Missile",     StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				
				new SpellData("Big Bear Slap",      StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Command Beast",      StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Cure Bleeding",      StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Expose Roots",       StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Fairy Flight",       StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Self,   CastModifier.Charisma),
				new SpellData("Insect Swarm",       StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Raptor Strike",      StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Shroom Grenade",     StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Soothe Beast",       StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Charisma),
				new SpellData("Spirit Wolves",      StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Charisma),
				
				new SpellData("Abyssal Grasp",      StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Army of the Dead",   StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Corrupting Cloud",   StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Dancing Weapons",    StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Grounding Orb",      StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Mass Dismissal",     StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Self,   CastModifier.Stamina),
				new SpellData("Repelling Smite",    StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Self,   CastModifier.Stamina),
				new SpellData("Ritual Sacrifice",   StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Sacrificial Circle", StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina),
				new SpellData("Spectral Gateway",   StrCat.SpellNames, StrCat.SpellDescs, 250, 1, TargetType.Cursor, CastModifier.Stamina)
			};
			
			DATA = data;
			ENTRIES = data.Length;
		}
		
		public static string getName(long spell)
		{
			int bit = BitDefines.getBit(spell);
			
			if (bit >= 0 && bit < DATA.Length)
				return DATA[bit].name;
			
			return null;
		}
		
		public static string getLocalizedName(long spell)
		{
			int bit = BitDefines.getBit(spell);
			
			if (bit >= 0 && bit < DATA.Length)
				return DATA[bit].localized;
			
			return null;
		}
		
		public static string getUpperCaseName(long spell)
		{
			int bit = BitDefines.getBit(spell);
			
			if (bit >= 0 && bit < DATA.Length)
				return DATA[bit].uppercase;
			
			return null;
		}
		
		public static string getLowerCaseName(long spell)
		{
			int bit = BitDefines.getBit(spell);
			
			if (bit >= 0 && bit < DATA.Length)
				return DATA[bit].lowercase;
			
			return null;
		}
		
		public static string getDesc(long spell)
		{
			int bit = BitDefines.getBit(spell);
			
			if (bit >= 0 && bit < DATA.Length)
				return DATA[bit].desc;
			
			return null;
		}
		
		public static int getBaseCost(long spell)
		{
			int bit = BitDefines.getBit(spell);
			
			if (bit >= 0 && bit < DATA.Length)
				return DATA[bit].baseCost;
			
			return 0;
		}
		
		public static int getProbability(long spell)
		{
			int bit = BitDefines.getBit(spell);
			
			if (bit >= 0 && bit < DATA.Length)
				return DATA[bit].probability;
			
			return 0;
		}
		
		public static TargetType getTargetType(long spell)
		{
			int bit = BitDefines.getBit(spell);
			
			if (bit >= 0 && bit < DATA.Length)
				return DATA[bit].targetType;
			
			return TargetType.None;
		}
		
		public static CastModifier getCastModifier(long spell)
		{
			int bit = BitDefines.getBit(spell);
			
			if (bit >= 0 && bit < DATA.Length)
				return DATA[bit].castModifier;
			
			return CastModifier.Stamina;
		}
		
		/// <summary>
		/// Ten spells a school, in the order of SpellSchool: bit 23 gives 23 / 10 = 2, Infernal.
		/// </summary>
		public static SpellSchool getSchool(long spell)
		{
			int bit = BitDefines.getBit(spell);
			
			if (bit >= 0 && bit < DATA.Length)
				return (SpellSchool)(bit / 10);
			
			return SpellSchool.Undefined;
		}
		
		/// <summary>
		/// Whether casting at the creature counts as an attack. Spell 0 (no spell, a plain attack)
		/// is hostile, so only enemies can be targeted with it. Heals, cures, buffs, summons and
		/// moves are never hostile; the turning spells only against their own kind.
		/// </summary>
		public static bool isHostileAgainst(long spell, Creature creature)
		{
			if (creature == null)
				return false;
			
			switch (spell)
			{
				case 0L:
				case 1L << 11:	// Electric Orb
				case 1L << 13:	// Flaming Orb
				case 1L << 14:	// Frozen Orb
				case 1L << 19:	// Telekinesis
				case 1L << 21:	// Bestow Curse
				case CAPTURE_SOUL:
				case 1L << 26:	// Release Soul
				case 1L << 28:	// Venomous Orb
				case 1L << 29:	// Virulent Orb
				case 1L << 34:	// Elemental Orb
				case 1L << 39:	// Arcane Missile
				case 1L << 40:	// Big Bear Slap
				case 1L << 45:	// Insect Swarm
				case 1L << 46:	// Raptor Strike
				case 1L << 47:	// Shroom Grenade
				case 1L << 52:	// Corrupting Cloud
				case 1L << 54:	// Grounding Orb
				case 1L << 57:	// Ritual Sacrifice
				case 1L << 59:	// Spectral Gateway
					return true;
				case 1L << 2:	// Dispel Magic
					return creature.isBuffed();
				case 1L << 9:	// Turn Undead
					return creature.isUndead();
				case 1L << 20:	// Banish Daemon
				case ENSLAVE_DAEMON:
					return creature.isDaemon();
				case 1L << 41:	// Command Beast
				case 1L << 48:	// Soothe Beast
					return creature.isBeast();
			}
			
			return false;
		}
		
		/// <summary>
		/// A 2D6 check against 7 plus the range modifier, like the blast check, with the cast
		/// modifier's to-hit gift added. At most one reroll is made.
		/// </summary>
		public static int spellToHitCheck(Creature src, int modifier, int rangeModifier, long spell)
		{
			if (src != null)
			{
				modifier += getHitGift(src, spell);
				
				int result = Dice.abilityCheck(src, 7 + rangeModifier, modifier);
				
				if ((Dice.rerollFailedSpellToHitRolls(src, spell) && Dice.isFailure(result)) ||
					(Dice.rerollSuccessfulSpellToHitRolls(src, spell) && Dice.isSuccess(result)))
					result = Dice.abilityCheck(src, 7 + rangeModifier, modifier);
				
				return result;
			}
			
			return Dice.FAILURE;
		}
		
		private static int getHitGift(Creature src, long spell)
		{
			long gift = getCastModifier(spell) == CastModifier.Charisma ? Gifts.MOD_SPELL_HIT_CHA : Gifts.MOD_SPELL_HIT_STA;
			return src.hasGift(gift) ? 1 : 0;
		}
		
		private static int getPowerGift(Creature src, long spell)
		{
			long gift = getCastModifier(spell) == CastModifier.Charisma ? Gifts.MOD_SPELL_POWER_CHA : Gifts.MOD_SPELL_POWER_STA;
			return src.hasGift(gift) ? 1 : 0;
		}
		
		/// <summary>
		/// A roll of 12 on the to-hit check: the spell goes off in the caster's hands for D6
		/// damage. Cursed amulets miscast with spell 0.
		/// </summary>
		public static void handleMiscast(Creature src, long spell)
		{
			if (src != null)
			{
				ParticleEffects.showMiscastEffect(src.getX(), src.getY(), 0);
				
				if (src == Singletons.player)
					Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "The spell backfires."));
				
				src.adjustHealth(-Dice.roll("D6"), src.getID());
				
				if (src.isDead() && src == Singletons.player)
					Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_MISCAST,
						Localization.getPronounString(Pronoun.He), Localization.getPronounString(Pronoun.his)));
			}
		}
		
		/// <summary>
		/// Applies a spell that reached (x, y). The result is the to-hit roll: a critical success
		/// doubles damage and healing. The modifier is the caster's cast modifier, at least 0.
		/// </summary>
		public static void handleSpellHit(Creature src, long spell, int result, int modifier, int x, int y, bool printHits = true)
		{
			if (src == null || spell <= 0L)
				return;
			
			modifier += getPowerGift(src, spell);
			
			Creature dst = Singletons.area.getCreature(x, y);
			
			// Arcane spells are channelled through the worn amulet, which only lends its blessing.
			if (getSchool(spell) == SpellSchool.Arcane)
			{
				Amulet amulet = src.getEquippedItem(6) as Amulet ?? new Amulet();
				
				switch (spell)
				{
					case DIVINE_SHIELD: Amulets.handleDivineShield(src, amulet); break;
					case 1L << 31: Amulets.handleConjureDaemon(src, amulet, x, y); break;
					case 1L << 34: Amulets.handleElementalOrb(src, amulet, x, y); break;
					case 1L << 35: Amulets.handleCloneCreature(src, amulet, x, y); break;
					case 1L << 36: Amulets.handleAnimateDead(src, amulet, x, y); break;
					case 1L << 38: Amulets.handleAlterTerrain(src, amulet, x, y); break;
					case 1L << 39: Amulets.handleArcaneMissile(src, amulet, x, y); break;
				}
				
				return;
			}
			
			int duration = (Dice.roll("2D6") + modifier) * 10;
			
			switch (spell)
			{
				case 1L << 0:	// Cure Disease
					if (dst != null) cure(src, dst, spell, modifier, dst.getEffects().findDiseaseEffect());
					else Localization.printSpellHasNoEffect(src, spell, x, y);
					break;
				case 1L << 1:	// Cure Poison
					if (dst != null) cure(src, dst, spell, modifier, dst.getEffects().findPoisonEffect());
					else Localization.printSpellHasNoEffect(src, spell, x, y);
					break;
				case 1L << 2:	// Dispel Magic
					if (dst != null) cure(src, dst, spell, modifier, dst.getEffects().findEffect(Effects.POLYMORPHED) ?? dst.getEffects().findMagicEffect());
					else breakTile(src, spell, x, y, Singletons.area.getTile(x, y) != null && Singletons.area.getTile(x, y).isDispellable());
					break;
				case DIVINE_GRACE:	addMagicEffect(src, dst ?? src, spell, Effects.DIVINE_GRACE, duration, modifier); break;
				case DIVINE_MIGHT:	addMagicEffect(src, dst ?? src, spell, Effects.DIVINE_MIGHT, duration, modifier); break;
				case DIVINE_REACH:	addMagicEffect(src, dst ?? src, spell, Effects.DIVINE_REACH, duration, modifier); break;
				case 1L << 6:	// Healing Touch
					handleHealingTouch(src, modifier, result, x, y);
					break;
				case 1L << 7:	// Healing Wave: the target and every friend of the caster next to it
					List<Creature> healed = Singletons.area.getCreaturesWithin(x, y, 1);
					
					if (healed != null)
					{
						for (int i = 0; i < healed.Count; i++)
						{
							if (healed[i] == src || healed[i] == dst || src.isFriend(healed[i]))
								heal(src, healed[i], spell, Dice.roll("D6") + modifier);
						}
					}
					break;
				case RENEWING_TOUCH:
					handleRenewingTouch(src, modifier, result, x, y);
					break;
				case 1L << 9:	// Turn Undead
					handleTurnUndead(src, modifier, result, x, y, printHits, true);
					break;
				case AMPLIFY_MAGIC:	addMagicEffect(src, dst ?? src, spell, Effects.AMPLIFY_MAGIC, duration, modifier); break;
				case 1L << 11:	handleElectricOrb(src, modifier, result, x, y, printHits); break;
				// Enlarge Orb lasts only a few turns, enough for the next orbs.
				case ENLARGE_MAGIC_ORB:	addMagicEffect(src, dst ?? src, spell, Effects.ENLARGE_ORB, Dice.roll("D6") + modifier, modifier); break;
				case 1L << 13:	handleFlamingOrb(src, modifier, result, x, y, printHits); break;
				case 1L << 14:	handleFrozenOrb(src, modifier, result, x, y, printHits); break;
				case ILLUMINATION:	addMagicEffect(src, dst ?? src, spell, Effects.ILLUMINATION, duration, modifier); break;
				case MAGE_ARMOUR:	addMagicEffect(src, dst ?? src, spell, Effects.MAGE_ARMOUR, duration, modifier); break;
				case MIRROR_IMAGE:	handleMirrorImage(src, modifier, result, x, y); break;
				case 1L << 18:	// Remove Curse
					if (dst != null) cure(src, dst, spell, modifier, dst.getEffects().findCurseEffect());
					else breakTile(src, spell, x, y, Singletons.area.getTile(x, y) != null && Singletons.area.getTile(x, y).isDecursable());
					break;
				case 1L << 19:	// Telekinesis pushes the target back
					if (dst != null)
					{
						Damage.Result push = new Damage.Result();
						push.setKnockBackDamage(1 + modifier / 2);
						Damage.applyDamageEffects(src, dst, push);
						ParticleEffects.showSpellEffect(spell, x, y);
					}
					else Localization.printSpellHasNoEffect(src, spell, x, y);
					break;
				case 1L << 20:	// Banish Daemon
					handleBanishDaemon(src, modifier, result, x, y, printHits, true);
					break;
				case 1L << 21:	// Bestow Curse
					if (dst != null && !dst.isImmuneToCurse())
					{
						dst.getEffects().addCurseEffect(Effects.FIRST_CURSE + RNG.random(Effects.LAST_CURSE - Effects.FIRST_CURSE + 1), duration, modifier, src.getID());
						Localization.printCreatureIsAffectedBy(src, dst, spell);
						ParticleEffects.showSpellEffect(spell, x, y);
					}
					else noEffect(src, dst, spell, x, y);
					break;
				case CAPTURE_SOUL:
					// The soul is caught when the target dies before the effect runs out.
					if (dst != null && dst != src && !dst.isSummoned() && !dst.isIllusion())
						addMagicEffect(src, dst, spell, Effects.CAPTURE_SOUL, Dice.roll("2D6") + modifier, modifier);
					else noEffect(src, dst, spell, x, y);
					break;
				case DEMONIC_VISAGE:	addMagicEffect(src, dst ?? src, spell, Effects.DEMONIC_VISAGE, duration, modifier); break;
				case ENSLAVE_DAEMON:
					if (dst != null && dst.isDaemon() && !dst.isImmuneToCharm() && Dice.roll("2D6") + modifier >= 8 + dst.getLevelModifier())
						addMagicEffect(src, dst, spell, Effects.ENSLAVE_DAEMON, duration, modifier);
					else noEffect(src, dst, spell, x, y);
					break;
				case 1L << 25:	// Plane Shift moves the caster to the target square
					if (dst == null && Singletons.area.isPassable(x, y, false, false))
					{
						ParticleEffects.showSpellEffect(spell, src.getX(), src.getY());
						src.setLocation(x, y);
						Actions.handleTileEntry(src, x, y);
						ParticleEffects.showSpellEffect(spell, x, y);
					}
					else noEffect(src, dst, spell, x, y);
					break;
				case 1L << 26:	// Release Soul burns a soul gem into a magic blast
					if (useReagent(src, "Soul Gem"))
						handleOrb(src, spell, Resistance.Type.Magical, "magic", modifier, result, x, y, printHits, 1);
					else noEffect(src, dst, spell, x, y);
					break;
				case 1L << 27:	// Summon Daemon
					handleSummonDaemon(src, modifier, result, x, y, printHits, false);
					break;
				case 1L << 28:	handleVenomousOrb(src, modifier, result, x, y, printHits); break;
				case 1L << 29:	handleVirulentOrb(src, modifier, result, x, y, printHits); break;
				case 1L << 40:	// Big Bear Slap hits and knocks the target back
					if (dst != null)
					{
						if (damageCreature(src, dst, spell, Resistance.Type.Physical, "physical", critical(result, Dice.roll("2D6") + modifier)) > 0 && !dst.isDead())
						{
							Damage.Result slap = new Damage.Result();
							slap.setKnockBackDamage(1);
							Damage.applyDamageEffects(src, dst, slap);
						}
						ParticleEffects.showSpellEffect(spell, x, y);
					}
					else noEffect(src, dst, spell, x, y);
					break;
				case 1L << 41:	// Command Beast charms a beast into fighting for the caster
					if (dst != null && dst.isBeast() && !dst.isImmuneToCharm() && Dice.roll("2D6") + modifier >= 8 + dst.getLevelModifier())
					{
						dst.getEffects().addStatusEffect(Effects.CHARMED, Dice.roll("D6") + modifier, modifier, src.getID());
						Localization.printCreatureIsAffectedBy(src, dst, spell);
						ParticleEffects.showSpellEffect(spell, x, y);
					}
					else noEffect(src, dst, spell, x, y);
					break;
				case 1L << 42:	// Cure Bleeding
					if (dst != null) cure(src, dst, spell, modifier, dst.getEffects().findEffect(Effects.WOUNDED));
					else Localization.printSpellHasNoEffect(src, spell, x, y);
					break;
				case 1L << 43:	// Expose Roots wakes a shroom into a lasher
					Tile shroom = Singletons.area.getTile(x, y);
					
					if (dst == null && shroom is Shroom)
					{
						Singletons.area.removeTile(shroom);
						summon(src, "Lasher", x, y, spell);
					}
					else noEffect(src, dst, spell, x, y);
					break;
				case 1L << 44:	// Fairy Flight
					Creature flyer = dst ?? src;
					
					if (flyer.getEffects().addStatusEffect(Effects.LEVITATED, duration, modifier, src.getID()))
						Localization.printCreatureHasGainedEffect(src, flyer, spell);
					else
						Localization.printEffectHasRefreshed(src, flyer, spell);
					
					ParticleEffects.showSpellEffect(spell, flyer.getX(), flyer.getY());
					break;
				case 1L << 45:	// Insect Swarm
					handleOrb(src, spell, Resistance.Type.Poison, "poison", modifier, result, x, y, printHits, 1);
					break;
				case 1L << 46:	// Raptor Strike tears a bleeding wound
					if (dst != null)
					{
						if (damageCreature(src, dst, spell, Resistance.Type.Physical, "physical", critical(result, Dice.roll("2D6") + modifier)) > 0 && !dst.isDead() && !dst.isImmuneToBleed())
							dst.getEffects().addStatusEffect(Effects.WOUNDED, Dice.roll("D6"), modifier, src.getID());
						
						ParticleEffects.showSpellEffect(spell, x, y);
					}
					else noEffect(src, dst, spell, x, y);
					break;
				case 1L << 47:	// Shroom Grenade throws a blood cap that bursts into spores
					if (useReagent(src, "Blood Cap"))
						handleOrb(src, spell, Resistance.Type.Poison, "poison", modifier, result, x, y, printHits, 1);
					else noEffect(src, dst, spell, x, y);
					break;
				case 1L << 48:	// Soothe Beast ends the fight and puts the beast to sleep
					if (dst != null && dst.isBeast() && !dst.isImmuneToSleep())
					{
						src.removeEnemy(dst);
						dst.removeEnemy(src);
						dst.getEffects().addStatusEffect(Effects.ASLEEP, Dice.roll("D6") + modifier, modifier, src.getID());
						Localization.printCreatureIsAffectedBy(src, dst, spell);
						ParticleEffects.showSpellEffect(spell, x, y);
					}
					else noEffect(src, dst, spell, x, y);
					break;
				case 1L << 49:	summonGroup(src, "Spirit wolf", spell, result, x, y, dst); break;
				case 1L << 50:	summonGroup(src, "Abyssal claw", spell, Dice.SUCCESS, x, y, dst); break;
				case 1L << 51:	// Army of the Dead spends a soul gem to raise D3 undead warriors
					if (useReagent(src, "Soul Gem"))
					{
						int count = Dice.roll("D3") + (Dice.isCriticalSuccess(result) ? 1 : 0);
						
						for (int i = 0; i < count; i++)
						{
							Location location = Singletons.area.getRandomLocationWithin(x, y, 1, true);
							
							if (location != null)
								summon(src, "Undead warrior", location.x, location.y, spell);
						}
					}
					else noEffect(src, dst, spell, x, y);
					break;
				case 1L << 52:	// Corrupting Cloud
					handleOrb(src, spell, Resistance.Type.Disease, "disease", modifier, result, x, y, printHits, 1);
					break;
				case 1L << 53:	summonGroup(src, "Dancing weapon", spell, result, x, y, dst); break;
				case 1L << 54:	// Grounding Orb drains energy and silences around the target
					for (int j = y - 1; j <= y + 1; j++)
					{
						for (int i = x - 1; i <= x + 1; i++)
						{
							Creature grounded = Singletons.area.getCreature(i, j);
							
							if (grounded != null)
							{
								grounded.adjustEnergy(-(Dice.roll("D3") + modifier / 2));
								
								if (!grounded.isImmuneToSilence())
									grounded.getEffects().addStatusEffect(Effects.SILENCED, Dice.roll("D6"), modifier, src.getID());
							}
							
							ParticleEffects.showSpellEffect(spell, i, j);
						}
					}
					break;
				case 1L << 55:	// Mass Dismissal undoes every summoned enemy in sight
					List<Creature> seen = Singletons.area.getCreaturesWithinLineOfSight(src, false);
					
					if (seen != null)
					{
						for (int i = 0; i < seen.Count; i++)
						{
							Creature summoned = seen[i];
							
							if (summoned.isSummoned() && src.isEnemy(summoned) && Dice.roll("2D6") + modifier >= 8 + summoned.getLevelModifier())
							{
								ParticleEffects.showSpellEffect(spell, summoned.getX(), summoned.getY());
								summoned.killInstantly(src.getID());
							}
						}
					}
					break;
				case 1L << 56:	// Repelling Smite strikes and pushes back every adjacent enemy
					List<Creature> adjacent = Singletons.area.getCreaturesWithin(src.getX(), src.getY(), 1);
					
					if (adjacent != null)
					{
						for (int i = 0; i < adjacent.Count; i++)
						{
							Creature smitten = adjacent[i];
							
							if (smitten != src && src.isEnemy(smitten))
							{
								if (damageCreature(src, smitten, spell, Resistance.Type.Magical, "magic", critical(result, Dice.roll("D6") + modifier)) > 0 && !smitten.isDead())
								{
									Damage.Result smite = new Damage.Result();
									smite.setKnockBackDamage(1);
									Damage.applyDamageEffects(src, smitten, smite);
								}
								
								ParticleEffects.showSpellEffect(spell, smitten.getX(), smitten.getY());
							}
						}
					}
					break;
				case 1L << 57:	// Ritual Sacrifice
					if (canCastRitualSacrifice(src, x, y, false))
						handleRitualSacrifice(src, modifier, result, x, y, printHits);
					else noEffect(src, dst, spell, x, y);
					break;
				case 1L << 58:	// Sacrificial Circle draws the eight ritual decals around the target
					if (isCircleSpace(x, y))
					{
						int index = 0;
						
						for (int j = y - 1; j <= y + 1; j++)
						{
							for (int i = x - 1; i <= x + 1; i++)
							{
								if (i != x || j != y)
								{
									Singletons.area.addTile(new Decal(index++), i, j, false);
									ParticleEffects.showSpellEffect(spell, i, j);
								}
							}
						}
					}
					else noEffect(src, dst, spell, x, y);
					break;
				case 1L << 59:	// Spectral Gateway sends the target, or the caster on an empty square, elsewhere
					Creature traveller = dst ?? src;
					Location gate = Singletons.area.getRandomLocation();
					
					if (gate != null)
					{
						ParticleEffects.showSpellEffect(spell, traveller.getX(), traveller.getY());
						traveller.setLocation(gate.x, gate.y);
						Actions.handleTileEntry(traveller, gate.x, gate.y);
						ParticleEffects.showSpellEffect(spell, gate.x, gate.y);
						Localization.printCreatureIsAffectedBy(src, traveller, spell);
					}
					break;
			}
		}
		
		/// <summary>
		/// Item spells. Dispel Magic and Remove Curse destroy an item made of that magic, or take
		/// the blessing or the curse off it; the arcane ones go through the worn amulet.
		/// </summary>
		public static void handleSpellHitOnItem(Creature src, Item item, long spell, int result, int modifier)
		{
			if (src == null || item == null)
				return;
			
			Amulet amulet = src.getEquippedItem(6) as Amulet ?? new Amulet();
			
			switch (spell)
			{
				case 1L << 2:	// Dispel Magic
					if (item.isDispellable())
					{
						if (src.removeItem(item))
							Localization.printItemIsDestroyedBy(src, item, spell);
					}
					else if (item.isBlessed())
					{
						item.setBlessed(false);
						item.setIdentified(true);
						
						if (src == Singletons.player)
							Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s is no longer blessed.", item.getTheName(true)));
					}
					else Localization.printSpellHasNoEffect(src, item, spell);
					break;
				case 1L << 18:	// Remove Curse
					if (item.isDecursable())
					{
						if (src.removeItem(item))
							Localization.printItemIsDestroyedBy(src, item, spell);
					}
					else if (item.isCursed())
					{
						item.setCursed(false);
						item.setIdentified(true);
						
						if (src == Singletons.player)
							Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s is no longer cursed.", item.getTheName(true)));
					}
					else Localization.printSpellHasNoEffect(src, item, spell);
					break;
				case 1L << 32: Amulets.handleIdentifyItem(src, amulet, item); break;
				case 1L << 33: Amulets.handleEnchantItem(src, amulet, item); break;
				case 1L << 37: Amulets.handleTransmuteItem(src, amulet, item); break;
				default: Localization.printSpellHasNoEffect(src, item, spell); break;
			}
			
			ParticleEffects.showSpellEffect(spell, src.getX(), src.getY());
		}
		
		/// <summary>
		/// A weapon blast fires the weapon's imbued orb. A blast of Release Soul needs no gem.
		/// </summary>
		public static void handleBlastHit(Creature src, Weapon weapon, int modifier, int result, int x, int y, bool printHits)
		{
			if (src != null && weapon != null)
			{
				long spell = weapon.getImbuedSpell();
				
				if (spell == 1L << 26)
					handleOrb(src, spell, Resistance.Type.Magical, "magic", modifier, result, x, y, printHits, 1);
				else
					handleSpellHit(src, spell, result, modifier, x, y, printHits);
			}
		}
		
		#region Orbs
		
		public static void handleFlamingOrb(Creature src, int modifier, int result, int x, int y, bool printHits)
		{
			handleOrb(src, 1L << 13, Resistance.Type.Fire, "fire", modifier, result, x, y, printHits, 0);
		}
		
		public static void handleFrozenOrb(Creature src, int modifier, int result, int x, int y, bool printHits)
		{
			handleOrb(src, 1L << 14, Resistance.Type.Frost, "frost", modifier, result, x, y, printHits, 0);
		}
		
		public static void handleElectricOrb(Creature src, int modifier, int result, int x, int y, bool printHits)
		{
			handleOrb(src, 1L << 11, Resistance.Type.Shock, "shock", modifier, result, x, y, printHits, 0);
		}
		
		public static void handleVenomousOrb(Creature src, int modifier, int result, int x, int y, bool printHits)
		{
			handleOrb(src, 1L << 28, Resistance.Type.Poison, "poison", modifier, result, x, y, printHits, 0);
		}
		
		public static void handleVirulentOrb(Creature src, int modifier, int result, int x, int y, bool printHits)
		{
			handleOrb(src, 1L << 29, Resistance.Type.Disease, "disease", modifier, result, x, y, printHits, 0);
		}
		
		/// <summary>
		/// 2D6 plus the modifier, and another D6 when amplified (the flag or the Amplify Magic
		/// effect on the caster).
		/// </summary>
		public static int getOrbDamage(Creature src, int modifier)
		{
			int damage = Dice.roll("2D6") + modifier;
			
			if (amplified || (src != null && src.isAffectedBy(Effects.AMPLIFY_MAGIC)))
				damage += Dice.roll("D6");
			
			return damage;
		}
		
		/// <summary>
		/// Hits every square within the radius of (x, y), one more when enlarged. A creature takes
		/// the orb damage of the element and may catch its status; an empty square may lose a tile
		/// that the element breaks. Only the centre square reports no effect.
		/// </summary>
		private static void handleOrb(Creature src, long spell, Resistance.Type type, string typeName, int modifier, int result, int x, int y, bool printHits, int radius)
		{
			if (src == null)
				return;
			
			Creature target = Singletons.area.getCreature(x, y);
			
			if (printHits)
			{
				if (target != null)
					Localization.printSpellHits(src, target, spell, result);
				else
					Localization.printSpellHits(src, spell, result, x, y);
			}
			
			if (enlarged || src.isAffectedBy(Effects.ENLARGE_ORB))
				radius++;
			
			for (int j = y - radius; j <= y + radius; j++)
			{
				for (int i = x - radius; i <= x + radius; i++)
				{
					Creature dst = Singletons.area.getCreature(i, j);
					
					if (dst != null)
					{
						int damage = damageCreature(src, dst, spell, type, typeName, critical(result, getOrbDamage(src, modifier)));
						
						if (damage > 0 && !dst.isDead())
						{
							switch (type)
							{
								case Resistance.Type.Fire:
									if (Dice.roll("2D6") + damage >= 8 || dst.isVulnerableToFire()) applyOnFireEffect(src, dst, damage);
									break;
								case Resistance.Type.Frost:
									if (Dice.roll("2D6") + damage >= 8 || dst.isVulnerableToFrost()) applyChilledEffect(src, dst, damage);
									break;
								case Resistance.Type.Shock:
									if (Dice.roll("2D6") + damage >= 8 || dst.isVulnerableToShock()) applyShockedEffect(src, dst, damage);
									break;
								case Resistance.Type.Poison:
									applyPoisonEffect(src, dst, modifier);
									break;
								case Resistance.Type.Disease:
									if (!dst.isImmuneToDisease())
										dst.getEffects().addDiseaseEffect(Effects.FIRST_DISEASE + RNG.random(Effects.LAST_DISEASE - Effects.FIRST_DISEASE + 1), Dice.roll("D6") * 10, modifier, src.getID());
									break;
							}
						}
						else if (damage == 0 && i == x && j == y)
							Localization.printSpellHasNoEffect(src, dst, spell);
					}
					else
					{
						Tile tile = Singletons.area.getTile(i, j);
						
						if (tile != null && ((type == Resistance.Type.Fire && tile.isBurnable()) || (type == Resistance.Type.Frost && tile.isFreezable()) ||
							(type == Resistance.Type.Shock && tile.isShockable())) && Dice.roll("2D6") + modifier >= 8)
						{
							if (i == x && j == y)
								Localization.printTileIsDestroyedBy(src, tile, spell);
							
							handleTileBreak(src, tile, false);
						}
					}
					
					ParticleEffects.showSpellEffect(spell, i, j);
				}
			}
		}
		
		#endregion
		
		#region Damage
		
		private static int critical(int result, int damage)
		{
			return Dice.isCriticalSuccess(result) ? damage * 2 : damage;
		}
		
		/// <summary>
		/// Typed spell damage on one creature: doubled by a vulnerability, doubled for ethereal
		/// targets by the elements and magic (unless in blessed ghost form) and halved by the
		/// rest, then lowered by resistance and cancelled by a matching aura. Returns the damage
		/// taken after reflection, 0 when nothing got through.
		/// </summary>
		private static int damageCreature(Creature src, Creature dst, long spell, Resistance.Type type, string typeName, int damage)
		{
			bool vulnerable = false;
			bool aura = false;
			bool elemental = type != Resistance.Type.Physical && type != Resistance.Type.Poison && type != Resistance.Type.Disease;
			
			switch (type)
			{
				case Resistance.Type.Physical: vulnerable = dst.isVulnerableToPhysical(); break;
				case Resistance.Type.Fire: vulnerable = dst.isVulnerableToFire(); aura = dst.hasFireAura(); break;
				case Resistance.Type.Frost: vulnerable = dst.isVulnerableToFrost(); aura = dst.hasFrostAura(); break;
				case Resistance.Type.Shock: vulnerable = dst.isVulnerableToShock(); aura = dst.hasShockAura(); break;
				case Resistance.Type.Poison: vulnerable = dst.isVulnerableToPoison(); aura = dst.hasPoisonAura(); break;
				case Resistance.Type.Disease: vulnerable = dst.isVulnerableToDisease(); aura = dst.hasDiseaseAura(); break;
				case Resistance.Type.Magical: vulnerable = dst.isVulnerableToMagical(); break;
			}
			
			if (vulnerable)
				damage *= 2;
			
			if (dst.isEthereal())
			{
				if (!elemental)
					damage /= 2;
				else if (!dst.isBlessedGhostForm())
					damage *= 2;
			}
			
			damage -= dst.getModifiedResistance(src, type, false);
			
			if (damage <= 0 || aura)
				return 0;
			
			damage -= getReflectedDamage(src, dst, damage, typeName, getLowerCaseName(spell));
			
			// Anyone hit who is not the caster or a friend turns on the caster.
			if (dst != src && !dst.isFriend(src))
				dst.addEnemy(src);
			
			dst.adjustHealth(-damage, src.getID());
			
			if (dst.isDead() && dst == Singletons.player)
				Singletons.player.setCauseOfDeath(getDamageSpellCauseOfDeath(src, dst, Localization.getString(StrCat.DamageTypes, typeName), getLowerCaseName(spell)));
			
			return damage;
		}
		
		/// <summary>
		/// The part of the damage that the target's amulet of reflection sends back: all of it on
		/// a D6 of 6, half on a 5, or also half on a 4 when the amulet is blessed.
		/// </summary>
		public static int getReflectedDamage(Creature dst, int damage)
		{
			if (dst != null && damage > 0 && dst.getEquipment().hasAmuletEffect(Amulets.REFLECTION, false))
			{
				int roll = Dice.roll("D6");
				
				if (roll == 6)
					return damage;
				
				if (roll == 5 || (roll == 4 && dst.getEquippedItem(6) != null && dst.getEquippedItem(6).isBlessed()))
					return damage / 2;
			}
			
			return 0;
		}
		
		/// <summary>
		/// Works out the reflected part and deals it to the caster, who may die of it.
		/// </summary>
		public static int getReflectedDamage(Creature src, Creature dst, int damage, string type, string name)
		{
			int reflected = getReflectedDamage(dst, damage);
			
			if (reflected > 0 && src != null && src != dst)
			{
				if (src == Singletons.player || dst == Singletons.player)
					Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "%s reflects %d %s damage.", dst.getTheName(true), reflected,
						Localization.getString(StrCat.DamageTypes, type)));
				
				src.adjustHealth(-reflected, dst.getID());
				
				if (src.isDead() && src == Singletons.player)
					Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_REFLECTION,
						Localization.getPronounString(Pronoun.He), Localization.getPronounString(Pronoun.his), name));
			}
			
			return reflected;
		}
		
		/// <summary>
		/// Worded by whether the dead player cast the spell or another creature did.
		/// </summary>
		public static string getDamageSpellCauseOfDeath(Creature src, Creature dst, string damageType, string spellName)
		{
			if (src == null || src == dst)
				return Localization.getString(StrCat.CauseOfDeath, Localization.COD_SPELL_DAMAGE_1, Localization.getPronounString(Pronoun.He), damageType,
					Localization.getPronounString(Pronoun.his), spellName);
			
			return Localization.getString(StrCat.CauseOfDeath, Localization.COD_SPELL_DAMAGE_2, Localization.getPronounString(Pronoun.He), damageType,
				src.getPrefixedName(false), spellName);
		}
		
		public static string getInstantDeathCauseOfDeath(Creature src, Creature dst, string spellName)
		{
			if (src == null || src == dst)
				return Localization.getString(StrCat.CauseOfDeath, Localization.COD_INSTANT_DEATH_1, Localization.getPronounString(Pronoun.He),
					Localization.getPronounString(Pronoun.his), spellName);
			
			return Localization.getString(StrCat.CauseOfDeath, Localization.COD_INSTANT_DEATH_2, Localization.getPronounString(Pronoun.He),
				src.getPrefixedName(false), spellName);
		}
		
		/// <summary>
		/// The burn's power is a third of the damage, at most 5; it lasts D3 more turns than that.
		/// </summary>
		public static void applyOnFireEffect(Creature src, Creature dst, int damage)
		{
			if (dst != null && !dst.isImmuneToFire())
			{
				int power = Math.Min(damage / 3, 5);
				dst.getEffects().addStatusEffect(Effects.ON_FIRE, Dice.roll("D3") + power, power, src != null ? src.getID() : null);
			}
		}
		
		public static void applyChilledEffect(Creature src, Creature dst, int damage)
		{
			if (dst != null && !dst.isImmuneToFrost())
			{
				int power = Math.Min(damage / 3, 5);
				dst.getEffects().addStatusEffect(Effects.CHILLED, Dice.roll("D3") + power, power, src != null ? src.getID() : null);
			}
		}
		
		public static void applyShockedEffect(Creature src, Creature dst, int damage)
		{
			if (dst != null && !dst.isImmuneToShock())
			{
				int power = Math.Min(damage / 3, 5);
				dst.getEffects().addStatusEffect(Effects.SHOCKED, Dice.roll("D3") + power, power, src != null ? src.getID() : null);
			}
		}
		
		/// <summary>
		/// Deadly poison for D6 times 10 turns at the modifier's power.
		/// </summary>
		public static void applyPoisonEffect(Creature src, Creature dst, int modifier)
		{
			if (dst != null && !dst.isImmuneToPoison())
				dst.getEffects().addPoisonEffect(Effects.DEADLY_POISON, Dice.roll("D6") * 10, Math.Max(modifier, 0), src != null ? src.getID() : null);
		}
		
		#endregion
		
		#region Healing, turning and summoning
		
		/// <summary>
		/// Heals 2D6 plus the modifier, twice that on a critical success.
		/// </summary>
		public static void handleHealingTouch(Creature src, int modifier, int result, int x, int y)
		{
			if (src == null)
				return;
			
			Creature dst = Singletons.area.getCreature(x, y);
			
			if (dst != null)
				heal(src, dst, 1L << 6, critical(result, Dice.roll("2D6") + modifier));
			else
				Localization.printSpellHasNoEffect(src, 1L << 6, x, y);
		}
		
		/// <summary>
		/// Heals over D6 + 5 turns; each turn of the effect heals D3 plus the modifier.
		/// </summary>
		public static void handleRenewingTouch(Creature src, int modifier, int result, int x, int y)
		{
			if (src == null)
				return;
			
			Creature dst = Singletons.area.getCreature(x, y);
			
			if (dst != null)
				addMagicEffect(src, dst, RENEWING_TOUCH, Effects.RENEWING_TOUCH, Dice.roll("D6") + 5 + (Dice.isCriticalSuccess(result) ? 5 : 0), modifier);
			else
				Localization.printSpellHasNoEffect(src, RENEWING_TOUCH, x, y);
		}
		
		public static void handleTurnUndead(Creature src, int modifier, int result, int x, int y, bool printHits, bool canDestroy)
		{
			handleTurning(src, 1L << 9, false, modifier, result, x, y, printHits, canDestroy);
		}
		
		public static void handleBanishDaemon(Creature src, int modifier, int result, int x, int y, bool printHits, bool canDestroy)
		{
			handleTurning(src, 1L << 20, true, modifier, result, x, y, printHits, canDestroy);
		}
		
		/// <summary>
		/// An undead (or a daemon) is destroyed outright when 2D6 plus the modifier reaches 10
		/// plus its level modifier, which the Effective Turns gift ignores; otherwise it takes
		/// orb damage as magic.
		/// </summary>
		private static void handleTurning(Creature src, long spell, bool daemon, int modifier, int result, int x, int y, bool printHits, bool canDestroy)
		{
			if (src == null)
				return;
			
			Creature dst = Singletons.area.getCreature(x, y);
			
			if (dst != null && (daemon ? dst.isDaemon() : dst.isUndead()))
			{
				if (printHits)
					Localization.printSpellHits(src, dst, spell, result);
				
				int level = src.hasGift(Gifts.EFFECTIVE_TURNS) ? 0 : dst.getLevelModifier();
				
				if (canDestroy && !dst.isImmuneToInstantDeath() && Dice.roll("2D6") + modifier >= 10 + level)
				{
					if (dst == Singletons.player)
						Singletons.player.setCauseOfDeath(getInstantDeathCauseOfDeath(src, dst, getLowerCaseName(spell)));
					
					dst.killInstantly(src.getID());
				}
				else
					damageCreature(src, dst, spell, Resistance.Type.Magical, "magic", critical(result, getOrbDamage(src, modifier)));
				
				ParticleEffects.showSpellEffect(spell, x, y);
			}
			else
				noEffect(src, dst, spell, x, y);
		}
		
		/// <summary>
		/// Calls a daemon onto an empty, passable square, an infernal on a critical cast at
		/// modifier 5. A permanent daemon is not marked as summoned, so it stays and drops loot.
		/// </summary>
		public static void handleSummonDaemon(Creature src, int modifier, int result, int x, int y, bool printHits, bool permanent)
		{
			if (src == null)
				return;
			
			if (printHits)
				Localization.printSpellHits(src, 1L << 27, result, x, y);
			
			if (Singletons.area.getCreature(x, y) == null && Singletons.area.isPassable(x, y, false, false))
			{
				Creature daemon = summon(src, Dice.isCriticalSuccess(result) && modifier >= 5 ? "Infernal" : "Daemon", x, y, 1L << 27);
				
				if (daemon != null && permanent)
					daemon.setSummoned(false);
			}
			else
				Localization.printSpellHasNoEffect(src, 1L << 27, x, y);
		}
		
		/// <summary>
		/// An illusion of the caster on an empty square, fighting on the caster's side until its
		/// Mirror Image effect runs out.
		/// </summary>
		public static void handleMirrorImage(Creature src, int modifier, int result, int x, int y)
		{
			if (src == null)
				return;
			
			if (Singletons.area.getCreature(x, y) == null && Singletons.area.isPassable(x, y, false, false))
			{
				Illusion copy = new Illusion(src);
				
				copy.adjustEnergy(copy.getMaxEnergy());
				copy.adjustHealth(copy.getMaxHealth(), null);
				
				src.copyFriendsToFriend(copy);
				src.copyEnemiesToFriend(copy);
				src.addFriend(copy);
				
				copy.getEffects().addMagicEffect(Effects.MIRROR_IMAGE, critical(result, (Dice.roll("2D6") + modifier) * 10), modifier, src.getID());
				Singletons.area.addCreature(copy, x, y);
				
				ParticleEffects.showSpellEffect(MIRROR_IMAGE, x, y);
				Localization.printConjureCreature(src, copy);
			}
			else
				Localization.printSpellHasNoEffect(src, MIRROR_IMAGE, x, y);
		}
		
		/// <summary>
		/// The creature on the square dies when 2D6 plus the modifier reaches 10 plus its level
		/// modifier, and the caster takes its remaining health and one energy. A failed ritual
		/// takes 2D6 health from the caster instead.
		/// </summary>
		public static void handleRitualSacrifice(Creature src, int modifier, int result, int x, int y, bool printHits)
		{
			if (src == null)
				return;
			
			long spell = 1L << 57;
			Creature dst = Singletons.area.getCreature(x, y);
			
			if (printHits)
			{
				if (dst != null)
					Localization.printSpellHits(src, dst, spell, result);
				else
					Localization.printSpellHits(src, spell, result, x, y);
			}
			
			if (Dice.isFailure(result))
			{
				ParticleEffects.showMiscastEffect(src.getX(), src.getY(), 0);
				damageCreature(src, src, spell, Resistance.Type.Magical, "magic", Dice.roll("2D6"));
			}
			else if (dst != null && dst != src && !dst.isImmuneToInstantDeath() && Dice.roll("2D6") + modifier >= 10 + dst.getLevelModifier())
			{
				int health = dst.getHealth();
				
				if (dst == Singletons.player)
					Singletons.player.setCauseOfDeath(getInstantDeathCauseOfDeath(src, dst, getLowerCaseName(spell)));
				
				dst.killInstantly(src.getID());
				src.adjustHealth(health, src.getID());
				src.adjustEnergy(1);
				ParticleEffects.showSpellEffect(spell, x, y);
			}
			else
				noEffect(src, dst, spell, x, y);
		}
		
		/// <summary>
		/// An amulet of sacrifice always allows the ritual. Without one, unless only the amulet
		/// counts, the target square must lie inside a sacrificial circle: the eight squares
		/// around it hold the decals 0 to 7 in row order.
		/// </summary>
		public static bool canCastRitualSacrifice(Creature src, int x, int y, bool amuletOnly)
		{
			if (src == null)
				return false;
			
			if (src.getEquipment().hasAmuletEffect(Amulets.SACRIFICE, false))
				return true;
			
			if (amuletOnly)
				return false;
			
			int index = 0;
			
			for (int j = y - 1; j <= y + 1; j++)
			{
				for (int i = x - 1; i <= x + 1; i++)
				{
					if (i != x || j != y)
					{
						Tile tile = Singletons.area.getTile(i, j);
						
						if (!(tile is Decal) || tile.getSubType() != index++)
							return false;
					}
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// A circle needs a 2-square margin inside the map and eight empty plain floor squares
		/// around the centre, as the wand of rituals draws it.
		/// </summary>
		private static bool isCircleSpace(int x, int y)
		{
			if (x < 2 || y < 2 || x >= Singletons.area.getWidth() - 2 || y >= Singletons.area.getHeight() - 2)
				return false;
			
			for (int j = y - 1; j <= y + 1; j++)
			{
				for (int i = x - 1; i <= x + 1; i++)
				{
					if ((i != x || j != y) && (Singletons.area.getTile(i, j) != null || !Singletons.area.isFloor(i, j) || Singletons.area.isChasm(i, j)))
						return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Mage Armour does not hold under worn armour: putting armour on ends the effect.
		/// </summary>
		public static void checkAndRemoveMageArmour(Creature creature, Item oldItem, Item newItem)
		{
			if (creature != null && newItem is Armour)
			{
				Effect effect = creature.getEffects().findEffect(Effects.MAGE_ARMOUR);
				
				if (effect != null)
				{
					creature.getEffects().removeEffect(effect);
					Localization.printCreatureHasLostEffect(creature, creature, effect);
				}
			}
		}
		
		/// <summary>
		/// A tile broken by a spell explodes and disappears. Only a blessed source saves what the
		/// tile held; the rest is lost with it.
		/// </summary>
		public static void handleTileBreak(Creature src, Tile tile, bool blessed)
		{
			if (tile != null)
			{
				int x = tile.getX();
				int y = tile.getY();
				
				Singletons.areaAnim.explodeOverlayTile(x, y, tile.getImageIndex());
				
				if (blessed && tile is Browsable)
				{
					List<Item> items = ((Browsable)tile).getItems();
					
					for (int i = 0; i < items.Count; i++)
						Actions.checkWaterAndAddItem(items[i], x, y, src);
				}
				
				Singletons.area.removeTile(tile);
				Singletons.area.rebuild();
			}
		}
		
		#endregion
		
		#region Locations
		
		/// <summary>
		/// A random empty square within the radius of (x, y) for an image, or null.
		/// </summary>
		public static Location getMirrorImageLocation(int x, int y, int radius)
		{
			return Singletons.area.getRandomLocationWithin(x, y, radius, true);
		}
		
		/// <summary>
		/// The free square within the radius of the caster, in its sight, that lies farthest from
		/// (x, y); null when none is farther than where the caster stands.
		/// </summary>
		public static Location getPlaneShiftLocation(int srcX, int srcY, int x, int y, int radius)
		{
			List<Location> locations = Singletons.area.getLocationsWithinRadius(srcX, srcY, radius, true, false);
			Location best = null;
			int bestDistance = Math.Max(Math.Abs(srcX - x), Math.Abs(srcY - y));
			
			if (locations != null)
			{
				for (int i = 0; i < locations.Count; i++)
				{
					Location location = locations[i];
					int distance = Math.Max(Math.Abs(location.x - x), Math.Abs(location.y - y));
					
					if (distance > bestDistance && Singletons.area.getCreature(location.x, location.y) == null &&
						Singletons.area.isPassable(location.x, location.y, false, false) && Singletons.area.canBeSeen(srcX, srcY, location.x, location.y))
					{
						best = location;
						bestDistance = distance;
					}
				}
			}
			
			return best;
		}
		
		/// <summary>
		/// A random empty square within the radius of (x, y) that the summoner can see, or null.
		/// </summary>
		public static Location getSummonLocation(Creature src, int x, int y, int radius)
		{
			Location location = Singletons.area.getRandomLocationWithin(x, y, radius, true);
			
			if (location != null && src != null && Singletons.area.canBeSeen(src.getX(), src.getY(), location.x, location.y))
				return location;
			
			return null;
		}
		
		#endregion
		
		#region Helpers
		
		private static void noEffect(Creature src, Creature dst, long spell, int x, int y)
		{
			if (dst != null)
				Localization.printSpellHasNoEffect(src, dst, spell);
			else
				Localization.printSpellHasNoEffect(src, spell, x, y);
		}
		
		private static void addMagicEffect(Creature src, Creature dst, long spell, int effect, int duration, int modifier)
		{
			if (dst.getEffects().addMagicEffect(effect, duration, modifier, src.getID()))
				Localization.printCreatureHasGainedEffect(src, dst, spell);
			else
				Localization.printEffectHasRefreshed(src, dst, spell);
			
			ParticleEffects.showSpellEffect(spell, dst.getX(), dst.getY());
		}
		
		private static void heal(Creature src, Creature dst, long spell, int amount)
		{
			if (dst.getHealth() < dst.getMaxHealth())
			{
				dst.adjustHealth(amount, src.getID());
				Localization.printCreatureIsAffectedBy(src, dst, spell);
			}
			else
				Localization.printSpellHasNoEffect(src, dst, spell);
			
			ParticleEffects.showSpellEffect(spell, dst.getX(), dst.getY());
		}
		
		/// <summary>
		/// Removes the effect when 2D6 plus the modifier reaches 7 plus its power level, or always
		/// with the Effective Cures gift.
		/// </summary>
		private static void cure(Creature src, Creature dst, long spell, int modifier, Effect effect)
		{
			if (effect != null && (src.hasGift(Gifts.EFFECTIVE_CURES) || Dice.roll("2D6") + modifier >= 7 + effect.getPowerLevel()))
			{
				dst.getEffects().removeEffect(effect);
				Localization.printCreatureHasLostEffect(src, dst, effect);
			}
			else
				Localization.printSpellHasNoEffect(src, dst, spell);
			
			ParticleEffects.showSpellEffect(spell, dst.getX(), dst.getY());
		}
		
		private static void breakTile(Creature src, long spell, int x, int y, bool breaks)
		{
			if (breaks)
			{
				Tile tile = Singletons.area.getTile(x, y);
				Localization.printTileIsDestroyedBy(src, tile, spell);
				handleTileBreak(src, tile, false);
			}
			else
				Localization.printSpellHasNoEffect(src, spell, x, y);
		}
		
		/// <summary>
		/// Spends one carried item of that name; false when there is none.
		/// </summary>
		private static bool useReagent(Creature src, string name)
		{
			Item reagent = src.getItemArray().getFirstItem(name, false);
			return reagent != null && src.getItemArray().removeItem(reagent);
		}
		
		/// <summary>
		/// A summoned creature takes over the summoner's friends and enemies before becoming its
		/// friend; a player's summon follows the player.
		/// </summary>
		private static Creature summon(Creature src, string name, int x, int y, long spell)
		{
			Creature creature = Creature.createNamedCreature(name, true);
			
			if (creature != null)
			{
				creature.setSummoned(true);
				creature.setAllItemsStatic();
				Singletons.area.addCreature(creature, x, y);
				
				src.copyFriendsToFriend(creature);
				src.copyEnemiesToFriend(creature);
				src.addFriend(creature);
				
				if (src == Singletons.player)
				{
					creature.setHostile(false);
					creature.setTarget(new Target(src));
				}
				
				ParticleEffects.showSpellEffect(spell, x, y);
				Localization.printConjureCreature(src, creature);
			}
			
			return creature;
		}
		
		/// <summary>
		/// One creature on the empty target square, and a second one next to it on a critical
		/// success.
		/// </summary>
		private static void summonGroup(Creature src, string name, long spell, int result, int x, int y, Creature dst)
		{
			if (dst == null && Singletons.area.isPassable(x, y, false, false))
			{
				summon(src, name, x, y, spell);
				
				if (Dice.isCriticalSuccess(result))
				{
					Location location = Singletons.area.getRandomAdjacentLocation(x, y, false);
					
					if (location != null)
						summon(src, name, location.x, location.y, spell);
				}
			}
			else
				noEffect(src, dst, spell, x, y);
		}
		
		#endregion
	}
}
