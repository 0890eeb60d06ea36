/*
 * A boulder tile that blocks movement and can be pushed. As a Movable it supplies a fixed push
 * difficulty of 10, D3 push damage, and log text for push success, failure, critical failure and
 * death. The static dropBoulder resolves whatever is at a cell in a fixed order: a web stops the
 * boulder outright, then any creature there is handled, then a chasm or pit can swallow it, then a
 * crushable tile reacts. Only after all of that is a fresh Boulder added and the area animation
 * repainted.
 */
using Jaldalin.XML;
using Rogue.Logic.Creatures;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Boulder : Tile, Movable
	{
		// ==========================================================================
		public Boulder()
			: base(TileType.Boulder)
		{
			setName("boulder");
		}

		// --------------------------------------------------------------------------
		public Boulder(Boulder boulder)
			: base(boulder)
		{
		}

		// --------------------------------------------------------------------------
		public Boulder(XMLNode node)
			: base(TileType.Boulder)
		{
			fromXMLNode(node);
		}

		// --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			return new Boulder(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			return 24;
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			return Localization.getString(StrCat.TileLogs, "You see %s.", getPrefixedName(false));
		}

		// --------------------------------------------------------------------------
		public override bool isImpassable()
		{
			return true;
		}

		// --------------------------------------------------------------------------
		public Damage getPushDamage()
		{
			// A new Damage is built from the dice string "D3" on every call.
			return new Damage("D3");
		}

		// --------------------------------------------------------------------------
		public int getPushDifficulty()
		{
			return 10;
		}

		// --------------------------------------------------------------------------
		public void setPushDifficulty(int difficulty)
		{
		}

		// --------------------------------------------------------------------------
		public string onPushSuccess()
		{
			// Only a successful push plays a sound; the failure messages are silent.
			SoundDefines.playSound(Sound.MoveBoulder);
			return Localization.getString(StrCat.TileLogs, "You push %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onPushFailure()
		{
			return Localization.getString(StrCat.TileLogs, Localization.KICK_DOESNT_BUDGE, getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onPushCriticalFailure()
		{
			return Localization.getString(StrCat.TileLogs, "You strain yourself pushing %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onPushCauseOfDeath()
		{
			// Uses the same COD_BOULDER text and He pronoun that dropBoulder sets when a falling
			// boulder kills the player.
			return Localization.getString(StrCat.CauseOfDeath, Localization.COD_BOULDER, Localization.getPronounString(Pronoun.He));
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Drops a boulder on a cell. A web catches it, a chasm or pit swallows it, crushable tiles
		/// take its weight, and a creature below passes through it, steps aside or is flattened.
		/// </summary>
		public static void dropBoulder(int x, int y)
		{
			Area area = Singletons.area;
			Tile tile = area.getTile(x, y);
			Creature creature = area.getCreature(x, y);
			// Visibility is taken once, before anything moves. It gates every log line except the
			// player's own step-aside message.
			bool seen = AI.canSee(Singletons.player, x, y);
			SoundDefines.playSound(Sound.DropBoulder);

			// The web is checked before any creature, so a creature under a web is untouched and
			// no boulder is placed.
			if (tile is Trap && tile.getSubType() == Trap.SPIDER_WEB)
			{
				if (seen) Singletons.combatLog.println(Localization.getString(StrCat.TileLogs, Localization.BOULDER_FALLS_BUT_IS_CAUGHT, tile.getPrefixedName(false)));
				return;
			}

			if (creature != null)
			{
				// If this is null because no neighbour is free, a creature that is not ethereal
				// cannot dodge and falls through to the flattening branch.
				Location aside = area.getRandomAdjacentLocation(x, y, false);
				if (creature.isEthereal())
				{
					if (seen) Singletons.combatLog.println(Localization.getString(StrCat.TileLogs, Localization.BOULDER_FALLS_PASS_THROUGH, creature.getTheName(false)));
				}
				else if (aside != null && !creature.isImmobile() && Dice.isSuccess(Dice.reflexCheck(creature, 7)))
				{
					if (creature == Singletons.player) Singletons.combatLog.println(Localization.getString(StrCat.TileLogs, Localization.BOULDER_FALLS_STEP_ASIDE));
					else if (seen) Singletons.combatLog.println(Localization.getString(StrCat.TileLogs, Localization.BOULDER_FALLS_STEPS_ASIDE, creature.getTheName(true)));
					// The creature is moved first and then gets normal tile-entry handling, as if
					// it had walked to the new cell.
					creature.setLocation(aside.x, aside.y);
					Actions.handleTileEntry(creature, aside.x, aside.y);
				}
				else
				{
					if (seen) Singletons.combatLog.println(Localization.getString(StrCat.TileLogs, Localization.BOULDER_FALLS_AND_FLATTENS, creature.getTheName(false)));
					// The 2D6 is passed through getEnvironmentalDamage with a null attacker. A
					// cause of death is recorded only when the player is the one killed.
					Damage.applyDamageEffects(null, creature, Damage.getEnvironmentalDamage(creature, new Damage("2D6")));
					if (creature.isDead() && creature == Singletons.player)
					{
						Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_BOULDER, Localization.getPronounString(Pronoun.He)));
					}
				}
			}

			// The creature branch has already run, so a dodge or damage stands even if the boulder
			// then sinks. A Bridge keeps the boulder, as does a chasm type of None or lower.
			if (area.isChasm(x, y) && area.getChasmType() > ChasmType.None && !(tile is Bridge))
			{
				if (seen) Singletons.combatLog.println(Localization.getString(StrCat.TileLogs, Localization.BOULDER_FALLS_AND_SINKS));
				return;
			}

			if (tile is Snareable && ((Snareable)tile).requiresClimbCheck())
			{
				// A pit swallows the boulder and is filled in.
				if (seen) Singletons.combatLog.println(Localization.getString(StrCat.TileLogs, Localization.A_BOULDER_SINKS_TILE, tile.getPrefixedName(false)));
				// Because of the return, no boulder is added here; removing the pit tile is all
				// that happens.
				area.removeTile(tile);
				return;
			}

			if (tile is Crushable)
			{
				Crushable crushable = (Crushable)tile;
				// The Crushable decides separately whether the tile breaks, triggers and is
				// removed. Trigger actions run with the player passed as the actor.
				string log = crushable.onCrush(false);
				if (seen && log != null) Singletons.combatLog.println(log);
				if (crushable.breakOnCrush()) tile.setBroken(true);
				if (crushable.triggerOnCrush() && tile is Triggerable) Actions.handleTriggerActions(Singletons.player, (Triggerable)tile);
				// Removal comes after triggering, so the trigger acts on a tile still in the area.
				if (crushable.removeOnCrush()) area.removeTile(tile);
			}
			else if (creature == null && seen)
			{
				// This message appears only when nothing else was logged: no creature and no
				// crushable tile.
				Singletons.combatLog.println(Localization.getString(StrCat.TileLogs, Localization.BOULDER_FALLS_DOWN));
			}

			// Reached for crushable tiles and plain floor alike. The boulder is added even over an
			// ethereal creature or one that failed to dodge.
			area.addTile(new Boulder(), x, y, false);
			Singletons.areaAnim.repaint();
		}
	}
}
