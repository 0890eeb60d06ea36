/*
 * A gate tile, from XML or a copy, that blocks only while closed and shows image 20 when closed
 * and 21 when open. Closing it through setClosed drops it on any creature standing in its cell.
 * That creature is then passed through, steps aside or takes damage. Log lines appear only when
 * the player can see the gate's cell, except that the player stepping aside is always told.
 */
using Jaldalin.XML;
using Rogue.Logic.Creatures;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Gate : Tile
	{
		// ==========================================================================
		public Gate(Gate gate)
			: base(gate)
		{
		}

		// --------------------------------------------------------------------------
		public Gate(XMLNode node)
			: base(TileType.Gate)
		{
			fromXMLNode(node);
		}

		// --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			return new Gate(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			return isClosed() ? 20 : 21;
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			return isClosed() ?
				Localization.getString(StrCat.TileLogs, "You see a closed %s.", getLocalizedName().ToLower()) :
				Localization.getString(StrCat.TileLogs, "You see an open %s.", getLocalizedName().ToLower());
		}

		// --------------------------------------------------------------------------
		public override bool isImpassable()
		{
			return isClosed();
		}

		// --------------------------------------------------------------------------
		public override void setClosed(bool state)
		{
			// A gate coming down falls on whoever stands under it: an ethereal creature is
			// passed through, a quick one steps aside and any other is mangled.
			Creature creature = state && !isClosed() && Singletons.area != null ? Singletons.area.getCreature(getX(), getY()) : null;
			// The creature was read before this call because the open-to-closed test has to see
			// the old state.
			base.setClosed(state);

			if (creature != null)
			{
				// Visibility is taken once and used for the messages below.
				bool seen = AI.canSee(Singletons.player, getX(), getY());
				// A null result means there is no adjacent cell to move to, so a creature that is
				// not ethereal cannot step aside and is hit.
				Location aside = Singletons.area.getRandomAdjacentLocation(getX(), getY(), false);

				if (creature.isEthereal())
				{
					if (seen) Singletons.combatLog.println(Localization.getString(StrCat.TileLogs, Localization.GATE_FALLS_PASS_THROUGH, creature.getTheName(false)));
				}
				else if (aside != null && !creature.isImmobile() && Dice.isSuccess(Dice.reflexCheck(creature, 7)))
				{
					if (creature == Singletons.player) Singletons.combatLog.println(Localization.getString(StrCat.TileLogs, Localization.GATE_FALLS_STEP_ASIDE));
					else if (seen) Singletons.combatLog.println(Localization.getString(StrCat.TileLogs, Localization.GATE_FALLS_STEPS_ASIDE, creature.getTheName(true)));
					// After a passed reflex check against 7, the creature moves to the adjacent
					// cell, and tile entry handling runs there as it would for a move.
					creature.setLocation(aside.x, aside.y);
					Actions.handleTileEntry(creature, aside.x, aside.y);
				}
				else
				{
					if (seen) Singletons.combatLog.println(Localization.getString(StrCat.TileLogs, Localization.GATE_FALLS_AND_MANGLES, creature.getTheName(false)));
					// 2D6 is applied through environmental damage, with no attacker.
					Damage.applyDamageEffects(null, creature, Damage.getEnvironmentalDamage(creature, new Damage("2D6")));
					// Only the player gets a cause of death here.
					if (creature.isDead() && creature == Singletons.player)
					{
						Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_FALLING_GATE, Localization.getPronounString(Pronoun.He)));
					}
				}
			}
		}
	}
}
