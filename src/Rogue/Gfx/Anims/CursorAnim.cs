/*
 * Draws and manages the on-map targeting cursor that the player moves to pick a tile for an
 * attack, spell, item use, look or similar action. The cursor position is kept as an offset from
 * the player, so absolute coordinates are recomputed from the player's current tile on every read.
 * A caller arms it with setData or showAttackCursor, steers it with move, and commits with
 * finishCursorAction. That method dispatches on the stored CursorType to the matching Actions
 * call, advances the game state, remembers the chosen tile and disarms the cursor through
 * clearData. The image index tints the cursor for friendly, hostile or neutral tiles.
 */
namespace Rogue.Gfx.Anims
{
using System;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

public class CursorAnim: ImageAnim
{
	/// <summary>
	/// Tile chosen by the most recent committed action; setData reuses it to pre-aim the next
	/// cursor, and only clearData(true) drops it.
	/// </summary>
	private Target lastTarget;
	/// <summary>
	/// Offset from the player's tile, not an absolute map position; the reference is readonly, so
	/// only its x and y change.
	/// </summary>
	private readonly Location location;

	private CursorType type;
	/// <summary>
	/// Zero disables the range check in setLocation, so the cursor can move anywhere.
	/// </summary>
	private int maxRadius;
	private long talent;
	private long spell;
	private Item item;

	public CursorAnim(): base("CursorAnim","rogue/images/interface/targetCursor",0,0,3,1,AnimObject.Align.Center)
	{
		this.location = new Location(0,0);
	}

	/// <summary>
	/// True only when a Cast cursor's spell or a Scroll cursor's scroll effect reports
	/// TargetType.Select; every other cursor type yields false.
	/// </summary>
	public bool isTargetTypeSelect()
	{
		if(this.type==CursorType.Cast && Spells.getTargetType(this.spell)==TargetType.Select)
		{
			return true;
		}
		if(this.type==CursorType.Scroll && this.item is Scroll && Scrolls.getTargetType(((Scroll) this.item).getEffect())==TargetType.Select)
		{
			return true;
		}

		return false;
	}

	public Target getLastTarget()
	{
		return this.lastTarget;
	}

	/// <summary>
	/// Because the offset is relative, the absolute target shifts with the player if the player
	/// moves while the cursor is armed.
	/// </summary>
	public int getAbsoluteX()
	{
		return this.location.x+Singletons.player.getX();
	}
	public int getAbsoluteY()
	{
		return this.location.y+Singletons.player.getY();
	}
	public int getRelativeX()
	{
		return this.location.x;
	}
	public int getRelativeY()
	{
		return this.location.y;
	}
	public CursorType getType()
	{
		return this.type;
	}
	public int getMaxRadius()
	{
		return this.maxRadius;
	}
	public long getTalent()
	{
		return this.talent;
	}
	public long getSpell()
	{
		return this.spell;
	}
	public Item getItem()
	{
		return this.item;
	}

	/// <summary>
	/// A new offset is accepted only when its Euclidean distance, truncated to an int, is within
	/// maxRadius; otherwise the old offset stays, but the sprite and tint are still refreshed. With
	/// maxRadius 3, (3,2) gives sqrt 13 ≈ 3.6, truncated to 3, and is accepted; (3,3) gives sqrt 18
	/// ≈ 4.2, truncated to 4, and is rejected.
	/// </summary>
	public void setLocation(int dx, int dy)
	{
		if(this.maxRadius==0 || (int)Math.Sqrt(dx*dx+dy*dy)<=this.maxRadius)
		{
			if(this.maxRadius==0 || Math.Abs(dx)<=this.maxRadius)
			{
				this.location.x = dx;
			}
			if(this.maxRadius==0 || Math.Abs(dy)<=this.maxRadius)
			{
				this.location.y = dy;
			}
		}
		// Each tile of offset maps to 64 units of sprite position.
		this.setPosition(this.location.x*64,this.location.y*64);
		// With no area or player yet, the tint is left as it was.
		if(Singletons.area!=null && Singletons.player!=null)
		{
			int cx = Singletons.player.getX()+this.location.x;
			int cy = Singletons.player.getY()+this.location.y;
			Creature creature = Singletons.area.getCreature(cx,cy);
			// A creature affects the tint only if it is visible, its tile is known and the shadow
			// tile there is not 47; otherwise frame 0 is shown, so the tint gives away nothing
			// about hidden creatures.
			if(creature!=null && !creature.isInvisible() && Singletons.area.isKnown(cx,cy) && Singletons.area.getShadowTile(cx,cy)!=47)
			{
				// The player or a friend gives frame 1, an enemy gives frame 2, and anything else
				// gives frame 0.
				if(creature.isFriend(Singletons.player) || creature==Singletons.player)
				{
					this.setImageIndex(1);
				}
				else if(creature.isEnemy(Singletons.player))
				{
					this.setImageIndex(2);
				}
				else
				{
					this.setImageIndex(0);
				}
			}
			else
			{
				this.setImageIndex(0);
			}
		}
	}

	/// <summary>
	/// Arms the cursor with maxRadius 0, so there is no range limit; the current offset and
	/// visibility are left unchanged.
	/// </summary>
	public void setData(CursorType type, Item item)
	{
		this.type = type;
		this.maxRadius = 0;
		this.talent = 0;
		this.spell = 0;
		this.item = item;
	}

	public void setData(CursorType type, int dx, int dy, int maxRadius, long talent, long spell, Item item=null)
	{
		this.type = type;
		this.maxRadius = maxRadius;
		this.talent = talent;
		this.spell = spell;
		this.item = item;

		// Auto-aim happens only for a zero offset with a range limit. It prefers the last target
		// if that target can still be targeted with this radius and spell. Otherwise it takes the
		// nearest target within maxRadius+1, which must pass the hostility filter for Cast and
		// Scroll cursors and lie within maxRadius on each axis.
		if(dx==0 && dy==0 && maxRadius>0)
		{
			if(this.lastTarget!=null && this.lastTarget.canBeTargeted(Singletons.player,maxRadius,spell))
			{
				dx = this.lastTarget.getX()-Singletons.player.getX();
				dy = this.lastTarget.getY()-Singletons.player.getY();
			}
			else
			{
				Creature creature = Singletons.area.getNearestPlayerTarget(maxRadius+1);
				if(creature!=null)
				{
					if(type!=CursorType.Cast || Spells.isHostileAgainst(spell,creature))
					{
						if(type!=CursorType.Scroll || Scrolls.isHostileAgainst(((Scroll) this.item).getEffect(),creature))
						{
							int cx = Math.Abs(creature.getX()-Singletons.player.getX());
							int cy = Math.Abs(creature.getY()-Singletons.player.getY());
							// This per-axis check is looser than the Euclidean one in setLocation.
							// With maxRadius 3, a creature at offset (3,3) passes here, but
							// setLocation rejects it and the cursor keeps its previous offset.
							if(cx<=maxRadius && cy<=maxRadius)
							{
								dx = creature.getX()-Singletons.player.getX();
								dy = creature.getY()-Singletons.player.getY();
							}
						}
					}
				}
			}
		}
		this.setLocation(dx,dy);
		// The cursor is shown only when it has a range limit; with maxRadius 0, visibility stays
		// as it was.
		if(maxRadius>0)
		{
			this.setVisible(true);
		}
	}

	/// <summary>
	/// Resets the type to Undefined, recenters the cursor on the player and hides it; lastTarget is
	/// forgotten only when the argument is true. setLocation runs before maxRadius is reset, but
	/// offset (0,0) passes the range check for any non-negative radius.
	/// </summary>
	public void clearData(bool lastTarget=false)
	{
		if(lastTarget)
		{
			this.lastTarget = null;
		}
		this.type = CursorType.Undefined;
		this.setLocation(0,0);
		this.maxRadius = 0;
		this.talent = 0;
		this.spell = 0;
		this.item = null;
		this.setVisible(false);
	}

	/// <summary>
	/// Steps relative to the current offset; setLocation keeps the old offset if the step leaves
	/// the range.
	/// </summary>
	public void move(int dx, int dy)
	{
		this.setLocation(this.location.x+dx,this.location.y+dy);
	}

	/// <summary>
	/// Chooses the cursor type from the player's attack radius: 2 gives Attack, 6 gives Blast, and
	/// 8 gives Shoot unless the main-hand weapon is slowed. Any other radius only logs a message
	/// and does not arm the cursor.
	/// </summary>
	public void showAttackCursor(long talent)
	{
		int radius = Singletons.player.getAttackRadius(true);
		if(radius==2)
		{
			Singletons.combatLog.println(Localization.getString(StrCat.CursorAnim,"Select a target to attack at and press %s:","$7[Enter]$0"));
			this.setData(CursorType.Attack,0,0,radius,talent,0,null);
		}
		else if(radius==6)
		{
			Singletons.combatLog.println(Localization.getString(StrCat.CursorAnim,"Select a target to blast at and press %s:","$7[Enter]$0"));
			this.setData(CursorType.Blast,0,0,radius,talent,0,null);
		}
		else if(radius==8)
		{
			if(((Weapon) Singletons.player.getMainHandItem()).isSlowed())
			{
				Singletons.combatLog.println(Localization.getString(StrCat.CursorAnim,"You can't shoot with that before rearming."));
				SoundDefines.playSound(Sound.CantUse,null,null);
			}
			else
			{
				string verb = Localization.getString(StrCat.CursorAnim,"shoot");
				// Only talents 1, 2 and 8 append their lowercase name to the verb; any other
				// talent keeps the plain verb.
				if(talent==1L)
				{
					verb += " "+Talents.getLowerCaseName(1L);
				}
				else if(talent==2L)
				{
					verb += " "+Talents.getLowerCaseName(2L);
				}
				else if(talent==8L)
				{
					verb += " "+Talents.getLowerCaseName(8L);
				}
				Singletons.combatLog.println(Localization.getString(StrCat.CursorAnim,"Select a target to %s at and press %s:",verb,"$7[Enter]$0"));
				this.setData(CursorType.Shoot,0,0,radius,talent,0,null);
			}
		}
		else
		{
			Singletons.combatLog.println(Localization.getString(StrCat.CursorAnim,"You can't make ranged attacks without a ranged weapon."));
		}
	}

	/// <summary>
	/// Does nothing unless the cursor is visible. The chosen tile becomes lastTarget before the
	/// action runs, whatever the outcome, and the final clearData may drop it again.
	/// </summary>
	public void finishCursorAction()
	{
		if(this.isVisible())
		{
			ActionState action = ActionState.Undefined;
			this.lastTarget = new Target(this.getAbsoluteX(),this.getAbsoluteY());
			// Attack, Shadowstep, Shoot, Throw and Blast refuse the player's own tile with a
			// message and the CantUse sound. The action stays Undefined, so no turn passes.
			switch(this.type)
			{
			case CursorType.Attack:
				if(Singletons.player.getX()==this.getAbsoluteX() && Singletons.player.getY()==this.getAbsoluteY())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.CursorAnim,"You can't attack yourself."));
					SoundDefines.playSound(Sound.CantUse,null,null);
				}
				else
				{
					action = Actions.attackAt(Singletons.player,this.getAbsoluteX(),this.getAbsoluteY(),this.talent);
					if(action==ActionState.CancelAction)
					{
						Singletons.combatLog.println(Localization.getString(StrCat.CursorAnim,"You can't attack empty spaces."));
						SoundDefines.playSound(Sound.CantUse,null,null);
					}
				}
				break;
			case CursorType.Charge:
				action = Actions.chargeAt(Singletons.player,this.getAbsoluteX(),this.getAbsoluteY(),true);
				break;
			case CursorType.Shadowstep:
				if(Singletons.player.getX()==this.getAbsoluteX() && Singletons.player.getY()==this.getAbsoluteY())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.CursorAnim,"You can't shadowstep on yourself."));
					SoundDefines.playSound(Sound.CantUse,null,null);
				}
				else if(Math.Abs(this.getRelativeX())<=1 && Math.Abs(this.getRelativeY())<=1)
				{
					action = Actions.move(Singletons.player,this.getRelativeX(),this.getRelativeY(),2048L,true);
				}
				else
				{
					action = Actions.shadowstep(Singletons.player,this.getAbsoluteX(),this.getAbsoluteY(),true);
				}
				break;
			case CursorType.Shoot:
				if(Singletons.player.getX()==this.getAbsoluteX() && Singletons.player.getY()==this.getAbsoluteY())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.CursorAnim,"You can't shoot at yourself."));
					SoundDefines.playSound(Sound.CantUse,null,null);
				}
				else
				{
					action = Actions.shootAt(Singletons.player,this.getAbsoluteX(),this.getAbsoluteY(),this.talent,true);
				}
				break;
			case CursorType.Throw:
				if(Singletons.player.getX()==this.getAbsoluteX() && Singletons.player.getY()==this.getAbsoluteY())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.CursorAnim,"You can't throw at yourself."));
					SoundDefines.playSound(Sound.CantUse,null,null);
				}
				else
				{
					action = Actions.throwAt(Singletons.player,this.getAbsoluteX(),this.getAbsoluteY(),this.item,this.talent,true);
				}
				break;
			case CursorType.Blast:
				if(Singletons.player.getX()==this.getAbsoluteX() && Singletons.player.getY()==this.getAbsoluteY())
				{
					Singletons.combatLog.println(Localization.getString(StrCat.CursorAnim,"You can't blast at yourself."));
					SoundDefines.playSound(Sound.CantUse,null,null);
				}
				else
				{
					action = Actions.blastAt(Singletons.player,this.getAbsoluteX(),this.getAbsoluteY(),(Weapon) Singletons.player.getMainHandItem(),true);
				}
				break;
			case CursorType.Cast:
				// Cast, Amulet and Scroll use their self-cast variants on the player's own tile.
				// Cast takes its spell from the spellbook window's selection, not from the stored
				// spell field.
				if(Singletons.player.getX()==this.getAbsoluteX() && Singletons.player.getY()==this.getAbsoluteY())
				{
					action = Actions.selfCastSpell(Singletons.player,Singletons.spellbookWindow.getSelectedSpell(),false);
				}
				else
				{
					action = Actions.castSpellAt(Singletons.player,this.getAbsoluteX(),this.getAbsoluteY(),Singletons.spellbookWindow.getSelectedSpell(),true);
				}
				break;
			case CursorType.Look:
				action = Actions.lookAt(this.getAbsoluteX(),this.getAbsoluteY());
				break;
			case CursorType.Focus:
				action = Actions.focusAt(Singletons.player,this.getAbsoluteX(),this.getAbsoluteY());
				break;
			case CursorType.Amulet:
				if(Singletons.player.getX()==this.getAbsoluteX() && Singletons.player.getY()==this.getAbsoluteY())
				{
					action = Actions.selfCastAmulet(Singletons.player,(Amulet) this.item);
				}
				else
				{
					action = Actions.castAmuletAt(Singletons.player,(Amulet) this.item,this.getAbsoluteX(),this.getAbsoluteY(),true);
				}
				break;
			case CursorType.Scroll:
				if(Singletons.player.getX()==this.getAbsoluteX() && Singletons.player.getY()==this.getAbsoluteY())
				{
					action = Actions.selfCastScroll(Singletons.player,(Scroll) this.item);
				}
				else
				{
					action = Actions.castScrollAt(Singletons.player,(Scroll) this.item,this.getAbsoluteX(),this.getAbsoluteY(),true);
				}
				break;
			case CursorType.Wand:
				action = Actions.zapWandAt(Singletons.player,(Wand) this.item,this.getAbsoluteX(),this.getAbsoluteY(),true);
				break;
			case CursorType.Equalizer:
				action = Actions.shootEqualizerAt(Singletons.player,(Tool) this.item,this.getAbsoluteX(),this.getAbsoluteY(),true);
				break;
			}
			// WaitForAnim hands control to the animation state, and FinishAction ends the turn
			// through skipTurn(0). CancelAction and Undefined do neither, so the player can act
			// again.
			if(action==ActionState.WaitForAnim)
			{
				GameLogic.setGameState(GameState.WaitForAnim);
			}
			else if(action==ActionState.FinishAction)
			{
				GameLogic.skipTurn(0);
			}
			// The last target is kept for the next auto-aim only if its tile exists or holds a
			// creature; a spot with neither a tile nor a creature drops it.
			if(Singletons.area.getTile(this.getAbsoluteX(),this.getAbsoluteY())==null && Singletons.area.getCreature(this.getAbsoluteX(),this.getAbsoluteY())==null)
			{
				this.clearData(true);
			}
			else
			{
				this.clearData();
			}
		}
	}
}
}
