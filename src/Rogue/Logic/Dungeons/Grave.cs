/*
 * Models a grave tile that blocks movement until it is defiled, can be read, can be looted once
 * for a random item and can be kicked to release an undead occupant. Construction writes an
 * epitaph through createRIPTitle, which may turn the grave into one of the hero subtypes ARNOLD
 * through SYLVIE. Those hero subtypes drive hero events in onUseFailure and getSpawn, and they
 * make spawnAlways true. The broken flag marks that the occupant has been spawned, and the
 * triggered flag marks looting or a critical kick failure; either flag switches the image and
 * messages to the defiled form. The title is saved and loaded as an XML attribute.
 */
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Creatures;
using static Rogue.Logic.Creatures.Player;
using Rogue.Logic.Items;

namespace Rogue.Logic.Dungeons
{
    // ==============================================================================
    public class Grave : Tile, Usable, Lootable, Breakable, Spawnable
    {
        // ==========================================================================
        public Grave()
            : base(TileType.Grave)
        {
            setName("grave");
            // Sub-data is what getBreakDifficulty returns, so a new grave starts with break
            // difficulty 10, the value of SYLVIE; the subtype itself is left to createRIPTitle.
            setSubData(SYLVIE);
            // Runs after the name and sub-data are set because it may change the subtype. The XML
            // constructor skips this step and restores the saved title, so a loaded grave keeps
            // its epitaph instead of rolling a new one.
            title = createRIPTitle();
        }

        // --------------------------------------------------------------------------
        public Grave(Grave grave)
            : base(grave)
		{
			// Only the epitaph is copied here; everything else comes from the base copy
			// constructor.
			title = grave.title;
		}

		// --------------------------------------------------------------------------
		public Grave(XMLNode node)
			: base(TileType.Grave)
		{
			fromXMLNode(node);
		}

        // --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			return new Grave(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			// Broken (occupant released) and triggered (looted or critically kicked) both select
			// the defiled image.
			return (isBroken() || isTriggered() ? 67 : 66);
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			// An intact grave and a blinded player both get no entry message; only a defiled grave
			// is announced.
			return (!Singletons.player.isBlinded() && (isBroken() || isTriggered()) ?
				Localization.getString(StrCat.TileLogs, "You see a defiled %s here.", getLocalizedName().ToLower()) : null);
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
            return isBroken() || isTriggered() ?
			    Localization.getString(StrCat.TileLogs, "You see a defiled %s.", getLocalizedName().ToLower()) :
				Localization.getString(StrCat.TileLogs, "You see %s.", getPrefixedName(false));
		}

		// --------------------------------------------------------------------------
		public override XMLTree toXMLTree()
		{
			XMLTree result = base.toXMLTree();
			// Written so that fromXMLNode can restore the epitaph.
			result.getRoot().addAttribute("title", title);

			return result;
		}

		// --------------------------------------------------------------------------
		public override void fromXMLNode(XMLNode node)
		{
			base.fromXMLNode(node);

			if (node != null)
			{
				// Restores the epitaph written by toXMLTree; with a null node the title keeps its
				// current value.
				title = node.getAttribute("title");
			}
		}

		// --------------------------------------------------------------------------
		public override bool isImpassable()
		{
			// A grave blocks movement until getSpawn marks it broken.
			return !isBroken();
		}

		// --------------------------------------------------------------------------
		public bool isFemale()
		{
			// Decides the gender of a generated name. FEMALE and the hero subtypes JEANNE and
			// SYLVIE count as female; every other subtype does not.
			switch (getSubType())
			{
				case FEMALE:
				case JEANNE:
				case SYLVIE:
					return true;
			}

			return false;
		}

		// --------------------------------------------------------------------------
		public Damage getUseDamage()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public int getUseDifficulty(Creature creature)
		{
			// The difficulty is fixed for any creature, and setUseDifficulty ignores its argument.
			return 16;
		}

		// --------------------------------------------------------------------------
		public void setUseDifficulty(int difficulty)
		{
		}

		// --------------------------------------------------------------------------
		public string onUseCriticalSuccess()
		{
			return onUseSuccess();
		}

		// --------------------------------------------------------------------------
		public string onUseSuccess()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public string onUseFailure()
		{
			// The epitaph comes from this failure handler, while onUseSuccess returns null. A
			// broken grave refuses with the defiled-tile text instead.
			if (isBroken())
			{
				return Localization.getString(StrCat.TileLogs, Localization.CANT_USE_DEFILED_TILE, getLocalizedName().ToLower());
			}
			else if (getSubType() >= ARNOLD)
			{
				// Maps the subtype to its hero event by offset. This needs the hero events to be
				// declared consecutively in the same order as ARNOLD through SYLVIE; for example,
				// BRUCE (3) gives ARNOLD_FOUND + 1, the same event getSpawn sets for BRUCE.
				GameEvent gameEvent = (GameEvent)(getSubType() - ARNOLD + (int)GameEvent.ARNOLD_FOUND);
				Singletons.player.setCompleted(gameEvent, true);
			}

			return title;
		}

		// --------------------------------------------------------------------------
		public string onUseCriticalFailure()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public string onUseCauseOfDeath()
		{
			return null;
		}

        // --------------------------------------------------------------------------
        public Item getLootableItem()
        {
            // The triggered flag makes this a one-time drop, and it also switches the grave to its
            // defiled image and messages.
            if (!isTriggered())
            {
                setTriggered(true);
                item = Item.createRandomItem();

                // RNG.random(n) is used elsewhere as an index below n, so this test passes for 31
                // of the 100 values. A passing item is cursed and has any blessing cleared.
                if (RNG.random(100) <= 30)
                {
                    item.setBlessed(false);
                    item.setCursed(true);
                }

                return item;
            }

            return null;
        }

		// --------------------------------------------------------------------------
		public int getLootableItemCount()
		{
			// Kept in step with getLootableItem: one item before looting, none after.
			return isTriggered() ? 0 : 1;
		}

        // --------------------------------------------------------------------------
        public bool removeTileAfterLooting()
        {
            // The grave stays on the map after it has been looted.
            return false;
        }

		// --------------------------------------------------------------------------
		public Damage getBreakDamage()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public int getBreakDifficulty()
		{
			// Break difficulty is stored in sub-data. It is 10 by default from the constructor,
			// and setBreakDifficulty overwrites it.
			return getSubData();
		}

		// --------------------------------------------------------------------------
		public void setBreakDifficulty(int difficulty)
		{
			setSubData(difficulty);
		}

		// --------------------------------------------------------------------------
		public string onBreakSuccess()
		{
			// A successful kick awards 1 experience point.
			Singletons.player.gainExperience(1);
			SoundDefines.playSound(Sound.BreakSolid);
			return Localization.getString(StrCat.TileLogs, Localization.KICK_PROPERLY_DEFILED, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onBreakFailure()
		{
			return Localization.getString(StrCat.TileLogs, Localization.KICK_DOESNT_BUDGE, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onBreakCriticalFailure()
		{
			// A critical failure marks the grave triggered. This drops the lootable count to 0,
			// shows the grave as defiled and plays the undead spawn sound.
			setTriggered(true);
			SoundDefines.playSound(Sound.SpawnUndead);
			return Localization.getString(StrCat.TileLogs, Localization.KICK_SPAWN_OCCUPANT, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onBreakCauseOfDeath()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public Creature getSpawn()
		{
			// Spawns at most once per grave, because the broken flag is set before any creature is
			// returned. It also needs the area to hold fewer than 64 creatures; otherwise it
			// returns null.
			if (!isBroken() && Singletons.area.getCreatureCount() < 64)
			{
				setBroken(true);
				int subtype = getSubType();

				// Each hero subtype marks its found event and returns a named ghost.
				switch (subtype)
				{
					case ARNOLD:
						Singletons.player.setCompleted(GameEvent.ARNOLD_FOUND, true);
						return new Undead("Ghost of Arnold");

					case BRUCE:
						Singletons.player.setCompleted(GameEvent.BRUCE_FOUND, true);
						return new Undead("Ghost of Bruce");

					case DOLPH:
						Singletons.player.setCompleted(GameEvent.DOLPH_FOUND, true);
						return new Undead("Ghost of Dolph");

					case JASON:
						Singletons.player.setCompleted(GameEvent.JASON_FOUND, true);
						return new Undead("Ghost of Jason");

					case JEANNE:
						Singletons.player.setCompleted(GameEvent.JEANNE_FOUND, true);
						return new Undead("Ghost of Jeanne");

					case LYMAN:
						Singletons.player.setCompleted(GameEvent.LYMAN_FOUND, true);
						return new Undead("Ghost of Lyman");

					case NORRIS:
						Singletons.player.setCompleted(GameEvent.NORRIS_FOUND, true);
						return new Undead("Ghost of Norris");

					case RANDY:
						Singletons.player.setCompleted(GameEvent.RANDY_FOUND, true);
						return new Undead("Ghost of Randy");

					case SYLVIE:
						Singletons.player.setCompleted(GameEvent.SYLVIE_FOUND, true);
						return new Undead("Ghost of Sylvie");

					default:
						// For non-hero subtypes, a black-shirt player whose getEquippedItem(5) is
						// null and who has not yet earned DEFILE_THIS gets a Wraith. The
						// achievement is set first, so this can happen only once.
						if (Singletons.player.isBlackShirt() && !Achievements.isCompleted(Heritage.DEFILE_THIS, false) &&
							Singletons.player.getEquippedItem(5) == null)
						{
							Achievements.setCompleted(Heritage.DEFILE_THIS, true, true);
							return new Monster("Wraith");
						}

						// Otherwise a 1 in 6 roll gives a plain Ghost.
						if (Dice.roll("D6") == 1)
						{
							return new Undead("Ghost");
						}

						// The remaining cases give an unnamed undead whose gender follows the
						// FEMALE subtype.
						Undead undead = new Undead();
						undead.setFemale(subtype == FEMALE);
						return undead;
				}
			}

			return null;
		}

		// --------------------------------------------------------------------------
		public bool spawnAlways()
		{
			// True only for intact hero graves, subtypes 2 to 10. Plain and FEMALE graves return
			// false, and so does any grave once broken.
			return !isBroken() && getSubType() > FEMALE;
		}

		// --------------------------------------------------------------------------
		public void handleTileEntry()
		{
		}

		// --------------------------------------------------------------------------
		public void handleEndOfTurn()
		{
		}

        // --------------------------------------------------------------------------
        private string createRIPTitle()
        {
            if (Singletons.player != null)
            {
                // A zero event skips the hero branch below.
                GameEvent heroEvent = Singletons.player.getRandomUnfoundHero();
                // The counter rises with each grave created and acts as a percentage chance. For
                // example, with a count of 20, random(100) < 20 passes for 20 of the 100 values.
                Statistics.inc(Statistic.GRAVES_CREATED);
                int gravesCreated = Statistics.get(Statistic.GRAVES_CREATED);

                if (RNG.random(100) < gravesCreated && heroEvent != 0 && !Achievements.isCompleted(Heritage.HEROES_OF_HALLWOOD, false))
                {
                    // Maps the event back to a subtype by the same offset that onUseFailure uses;
                    // for example, ARNOLD_FOUND + 2 becomes DOLPH (4).
                    int heroIndex = (int)heroEvent - (int)GameEvent.ARNOLD_FOUND;
                    setSubType(ARNOLD + heroIndex);
                    // Resetting the counter makes the next hero grave unlikely again.
                    Statistics.set(Statistic.GRAVES_CREATED, 0);
                    return Localization.getString(StrCat.RIPTitles, "Here lies %s.", Achievements.HEROES[heroIndex]);
                }

                // Set before any name is drawn, so isFemale gives a matching name. The test passes
                // for 34 of the 100 values.
                if (RNG.random(100) <= 33) setSubType(FEMALE);

                // Splits evenly between an occupation epitaph and an adjective-and-location
                // epitaph, with each part localized separately.
                if (RNG.random(100) < 50)
                {
                    return Localization.getString(StrCat.RIPTitles, "Here lies %s the %s.", Human.getRandomName(isFemale()),
                        Localization.getString(StrCat.RIPTitles, OCCUPATIONS[RNG.random(OCCUPATIONS.Length)]));
                }
                else
                {
                    return Localization.getString(StrCat.RIPTitles, "Here lies %s from %s %s.", Human.getRandomName(isFemale()),
                        Localization.getString(StrCat.RIPTitles, ADJECTIVES[RNG.random(ADJECTIVES.Length)]),
                        Localization.getString(StrCat.RIPTitles, LOCATIONS[RNG.random(LOCATIONS.Length)]));
                }
            }
            else
            {
                // Without a player there is no hero roll and no statistic change, and the subtype
                // is left as it was.
                return Localization.getString(StrCat.RIPTitles, "R.I.P.");
            }
        }

        // ==========================================================================
		private const int FEMALE = 1;
		/// <summary>
		/// The hero subtypes run consecutively from ARNOLD to SYLVIE, all above FEMALE.
		/// onUseFailure, createRIPTitle and spawnAlways rely on this order.
		/// </summary>
		private const int ARNOLD = 2;
		private const int BRUCE = 3;
		private const int DOLPH = 4;
		private const int JASON = 5;
		private const int JEANNE = 6;
		private const int LYMAN = 7;
		private const int NORRIS = 8;
		private const int RANDY = 9;
		private const int SYLVIE = 10;
		private static string[] ADJECTIVES = { "Broad", "Cold", "Dark", "Flat", "Great", "Grey", "High", "Misty", "Narrow", "New", "Old", "Rocky", "Steep", "Stony", "White", "Wide" };
		private static string[] LOCATIONS = { "Bridge", "Cliff", "Forest", "Grove", "Hill", "House", "Land", "Manor", "Meadow", "Mountain", "Plains", "River", "Stream", "Town", "Valley", "Well" };
		private static string[] OCCUPATIONS = { "Archer", "Bowman", "Champion", "Fighter", "Guardian", "Hunter", "Marksman", "Minstrel", "Paladin", "Priest", "Prophet", "Trainer", "Wanderer", "Warlock", "Warrior", "Wizard" };
		/// <summary>
		/// Epitaph text, persisted as an XML attribute.
		/// </summary>
		private string title;
        /// <summary>
        /// Holds the item last produced by getLootableItem.
        /// </summary>
        private Item item;
	}
}
