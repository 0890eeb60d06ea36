/*
 * Models a hidden trigger tile whose behaviour is the bit set held in action. That bit set is
 * filled from the sub type at construction and read or replaced through getTriggerAction and
 * setTriggerAction. An optional target cell is kept as tx and ty, where -1 in both means no
 * target, and a Location is built from them on demand. Action and target are saved as root
 * attributes, restored by fromXMLNode and carried over by the copy constructor. Entry, look and
 * disarm callbacks return localized texts by sub type. The static handleAlarmTrigger turns hostile
 * creatures of the current area against whoever set off an alarm.
 */
using Jaldalin.XML;
using Rogue.Logic.Creatures;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class Trigger : Tile, Usable, Triggerable
	{
		/// <summary>
		/// Sub types, in the order of the trigger texts: an alarm, a boulder dropper and a trigger
		/// that closes its target, such as a gate.
		/// </summary>
		public const int ALARM = 0;
		public const int CRUSH = 1;
		public const int GATE = 2;

		// ==========================================================================
		public Trigger(int subtype)
			: base(TileType.Trigger)
		{
			setName("trigger");
			setSubType(subtype);
			setTriggerable(true);
			setHidable(true);
			setHidden(true);
			// Passing null stores -1 in tx and ty, so getTriggerTarget returns null until a target
			// is set. For example, an ALARM gets action 524288 | 16384 = 540672 and a GATE gets 1
			// | 16384 = 16385. Any sub type other than ALARM or CRUSH gets the close bit.
			setTriggerTarget(null);
			// On entry an alarm sounds (524288), a boulder drops (65536) or the target closes (1);
			// a successful use disarms any of them (16384).
			action = (subtype == ALARM ? 524288 : (subtype == CRUSH ? 65536 : 1)) | 16384;
		}

		// --------------------------------------------------------------------------
		public Trigger(Trigger trigger)
			: base(trigger)
		{
			// Copies the bit set and both coordinates, so a duplicate acts on the same target
			// cell.
			this.action = trigger.action;
			this.tx = trigger.tx;
			this.ty = trigger.ty;
		}

		// --------------------------------------------------------------------------
		public Trigger(XMLNode node)
			: base(TileType.Trigger)
		{
			// None of the sub type set-up runs here; action and target come only from the node.
			fromXMLNode(node);
		}

		// --------------------------------------------------------------------------
		public override Tile duplicate()
		{
			return new Trigger(this);
		}

		// --------------------------------------------------------------------------
		public override int getImageIndex()
		{
			// Images 38, 39 and 40 belong to ALARM, CRUSH and GATE.
			return 38 + getSubType();
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			// A levitated player does not press the trigger and gets no message. These checks look
			// at the global player, not at any creature passed in.
			if (Singletons.player.isLevitated())
			{
				return null;
			}

			// Blindness swaps in the blind-step texts. In both switches the default arm covers
			// GATE and any other sub type.
			if (Singletons.player.isBlinded())
			{
				switch (getSubType())
				{
					case ALARM: return Localization.getString(StrCat.TileLogs, Localization.BLIND_STEP_ALARM_TRIGGER);
					case CRUSH: return Localization.getString(StrCat.TileLogs, Localization.BLIND_STEP_CRUSH_TRIGGER);
					default: return Localization.getString(StrCat.TileLogs, Localization.BLIND_STEP_GATE_TRIGGER);
				}
			}

			switch (getSubType())
			{
				case ALARM: return Localization.getString(StrCat.TileLogs, Localization.STEP_ON_ALARM_TRIGGER);
				case CRUSH: return Localization.getString(StrCat.TileLogs, Localization.STEP_ON_CRUSH_TRIGGER);
				default: return Localization.getString(StrCat.TileLogs, Localization.STEP_ON_GATE_TRIGGER);
			}
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			switch (getSubType())
			{
				case ALARM: return Localization.getString(StrCat.TileLogs, Localization.YOU_SEE_ALARM_TRIGGER);
				case CRUSH: return Localization.getString(StrCat.TileLogs, Localization.YOU_SEE_CRUSH_TRIGGER);
				default: return Localization.getString(StrCat.TileLogs, Localization.YOU_SEE_GATE_TRIGGER);
			}
		}

		// --------------------------------------------------------------------------
		public override XMLTree toXMLTree()
		{
			XMLTree result = base.toXMLTree();
			// All three attributes are always written, including -1 for a missing target, so
			// fromXMLNode reads back the same values.
			result.getRoot().addAttribute("action", action.ToString());
			result.getRoot().addAttribute("tx", tx.ToString());
			result.getRoot().addAttribute("ty", ty.ToString());

			return result;
		}

		// --------------------------------------------------------------------------
		public override void fromXMLNode(XMLNode node)
		{
			base.fromXMLNode(node);

			if (node != null)
			{
				// A missing attribute falls back to action 0, meaning no bits set, and to -1
				// coordinates, meaning no target. A null node leaves the current values untouched.
				action = node.getAttribute("action") != null ? node.getIntAttribute("action") : 0;
				tx = node.getAttribute("tx") != null ? node.getIntAttribute("tx") : -1;
				ty = node.getAttribute("ty") != null ? node.getIntAttribute("ty") : -1;
			}
		}

		// --------------------------------------------------------------------------
		public Damage getUseDamage()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public int getUseDifficulty(Creature creature)
		{
			// Every creature needs 8 to disarm a trigger, whatever the sub type.
			return 8;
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
			return Localization.getString(StrCat.TileLogs, "You disarm %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseFailure()
		{
			return Localization.getString(StrCat.TileLogs, "You fail to disarm %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseCriticalFailure()
		{
			return Localization.getString(StrCat.TileLogs, "You set off %s.", getTheName(false));
		}

		// --------------------------------------------------------------------------
		public string onUseCauseOfDeath()
		{
			// No cause of death is given for using a trigger.
			return null;
		}

		// --------------------------------------------------------------------------
		public int getTriggerAction()
		{
			return action;
		}

		// --------------------------------------------------------------------------
		public void setTriggerAction(int action)
		{
			this.action = action;
		}

		// --------------------------------------------------------------------------
		public Location getTriggerTarget()
		{
			// Builds a new Location on each call. Returns null if either coordinate is negative.
			return tx >= 0 && ty >= 0 ? new Location(tx, ty) : null;
		}

		// --------------------------------------------------------------------------
		public void setTriggerTarget(Location location)
		{
			if (location != null)
			{
				tx = location.x;
				ty = location.y;
			}
			else
			{
				tx = ty = -1;
			}
		}

		// --------------------------------------------------------------------------
		/// <summary>
		/// Every creature in the area that is hostile to the one who set off the alarm makes it an
		/// enemy and heads for it.
		/// </summary>
		public static void handleAlarmTrigger(Creature creature)
		{
			// Walks the creatures of Singletons.area by index. A creature is turned only if it is
			// not the one who set off the alarm, is not dead, is hostile towards it and is not its
			// friend. Such a creature both adds the setter as an enemy and targets it.
			for (int i = 0; i < Singletons.area.getCreatureCount(); i++)
			{
				Creature c = Singletons.area.getCreature(i);
				if (c != creature && !c.isDead() && c.isHostileTowards(creature) && !c.isFriend(creature))
				{
					c.addEnemy(creature);
					c.setTarget(new Target(creature));
				}
			}
		}

		// ==========================================================================
		private int action;
		private int tx;
		private int ty;
	}
}
