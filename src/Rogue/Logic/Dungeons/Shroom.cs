/*
 * Implements a mushroom patch that can be walked over, harvested through Usable and looted once
 * for a Blood Cap, after which the tile is removed. Its subtype, drawn at random from 0 to 3 on
 * creation, picks the image variant. The entry message depends on whether the player is levitating
 * and whether the player can see.
 */
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;

namespace Rogue.Logic.Dungeons
{
    // ==============================================================================
    public class Shroom : Tile, Usable, Lootable
    {
        // ==========================================================================
        public Shroom()
            : base(TileType.Shroom)
        {
            setName("mushroom patch");
            // Four variants, 0 to 3.
            setSubType(RNG.random(4));
        }

        // --------------------------------------------------------------------------
        public Shroom(Shroom shroom)
            : base(shroom)
        {
        }

        // --------------------------------------------------------------------------
        public Shroom(XMLNode node)
			: base(TileType.Shroom)
        {
            fromXMLNode(node);
        }

        // --------------------------------------------------------------------------
        public override Tile duplicate()
        {
			return new Shroom(this);
        }

        // --------------------------------------------------------------------------
        public override int getImageIndex()
        {
            // Variants sit 16 image indices apart; for example, subtype 2 gives 30 + 32 = 62.
            return 30 + getSubType() * 16;
        }

		// --------------------------------------------------------------------------
        public override string onEntry()
        {
			// A levitating player gets a message only when able to see. A walking player always
			// gets one, and the patch is named only if the player can see.
			if (Singletons.player.isLevitated())
			{
				return !Singletons.player.isBlinded() ? Localization.getString(StrCat.TileLogs, "You float over %s.",
					getPrefixedName(false)) : null;
			}
			else
			{
				return Singletons.player.isBlinded() ? Localization.getString(StrCat.TileLogs, "You step on %s.",
					Localization.getString(StrCat.TileNames, "something squishy")) : Localization.getString(StrCat.TileLogs,
						"You step on %s.", getPrefixedName(false));
			}
        }

        // --------------------------------------------------------------------------
        public override string onLook()
        {
			return Localization.getString(StrCat.TileLogs, "You see %s.", getPrefixedName(false));
        }

		// --------------------------------------------------------------------------
		public Damage getUseDamage()
		{
			// Harvest damage is a D3 roll, and onUseCauseOfDeath supplies the spore death text.
			return new Damage("D3", 16);
		}

		// --------------------------------------------------------------------------
		public int getUseDifficulty(Creature creature)
		{
			// The difficulty is fixed at 4 for any creature, and setUseDifficulty ignores its
			// argument.
			return 4;
		}

		// --------------------------------------------------------------------------
		public void setUseDifficulty(int difficulty)
		{
		}

		// --------------------------------------------------------------------------
		public string onUseCriticalSuccess()
		{
			// A critical success reads and sounds the same as a normal success.
			return onUseSuccess();
		}

		// --------------------------------------------------------------------------
		public string onUseSuccess()
		{
			SoundDefines.playSound(Sound.UseShrooms);
			return Localization.getString(StrCat.TileLogs, Localization.HARVEST_SUCCESS, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseFailure()
		{
			SoundDefines.playSound(Sound.UseShrooms);
			return Localization.getString(StrCat.TileLogs, Localization.HARVEST_FAILURE, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseCriticalFailure()
		{
			// Only the critical failure plays the failure sound; an ordinary failure plays the
			// harvest sound.
			SoundDefines.playSound(Sound.FailShrooms);
			return Localization.getString(StrCat.TileLogs, Localization.HARVEST_CRIT_FAILURE, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseCauseOfDeath()
		{
			return Localization.getString(StrCat.CauseOfDeath, Localization.COD_SHROOM_SPORES, Localization.getPronounString(Pronoun.He));
		}

        // --------------------------------------------------------------------------
        public Item getLootableItem()
        {
            // The triggered flag makes the Blood Cap a single drop.
            if (!isTriggered())
            {
                setTriggered(true);
                return Item.createItem("Blood Cap");
            }

            return null;
        }

        // --------------------------------------------------------------------------
		public int getLootableItemCount()
		{
			return isTriggered() ? 0 : 1;
		}

		// --------------------------------------------------------------------------
		public bool removeTileAfterLooting()
		{
			// The patch is removed once looted, unlike a grave, which stays.
			return true;
		}
	}
}
