using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Gfx.Anims
{
	/// <summary>
	/// One flying spell, arrow, thrown item or meteor in the area's projectile layer. Like the
	/// MovementAnim, it flies only when the player can see it and resolves the hit when it lands;
	/// otherwise the hit is resolved at once and FinishAction is returned instead of WaitForAnim.
	/// </summary>
	public class ProjectileAnim : AnimObject, AnimListener
	{
		private ProjectileType type;
		private Creature source;
		private long spell;
		private Item item;
		private PrefabColor color;
		private int targetX, targetY;
		private int check;
		private int modifier;
		private long talent;
		private bool silenced;
		private bool printLog;

		private ItemAnim itemAnim;
		private ImageAnim missileAnim;
		private Mutator mover;

		public ProjectileAnim(string name, int x, int y, Align align) : base(name)
		{
			setBounds(x, y, 0, 0, align);

			itemAnim = new ItemAnim("ItemAnim", 0, 0, Align.Center);
			itemAnim.setWorld(true);
			addChild(itemAnim);

			missileAnim = new ImageAnim("MissileAnim", "rogue/images/interface/missile", 0, 0, Align.Center);
			addChild(missileAnim);

			mover = new Mutator(this);
			addAnimListener(this);
		}

		/// <summary>
		/// Casts a known spell; silenced marks a cast made while silenced, which makes no sound.
		/// </summary>
		public ActionState castSpellAt(Creature source, long spell, int x, int y, int check, int modifier, bool silenced)
		{
			this.spell = spell;
			this.modifier = modifier;
			this.silenced = silenced;
			return launch(ProjectileType.Spell, source, null, x, y, check, 0L, 0);
		}

		/// <summary>
		/// Casts the spell of a scroll, a wand or an amulet.
		/// </summary>
		public ActionState castSpellAt(Creature source, Item item, int x, int y, int check)
		{
			ProjectileType type = item is Scroll ? ProjectileType.Scroll : (item is Wand ? ProjectileType.Wand : ProjectileType.Amulet);
			return launch(type, source, item, x, y, check, 0L, 0);
		}

		/// <summary>
		/// The arrow leaves after delay, so the arrows of one multi shot can land together.
		/// </summary>
		public ActionState shootArrowAt(Creature source, Arrow arrow, int x, int y, int check, long talent, int delay)
		{
			return launch(ProjectileType.Arrow, source, arrow, x, y, check, talent, delay);
		}

		public ActionState throwItemAt(Creature source, Item item, int x, int y, int check, long talent)
		{
			return launch(ProjectileType.Item, source, item, x, y, check, talent, 0);
		}

		/// <summary>
		/// Drops a meteor of the given colour from above onto the location. It belongs to no
		/// creature's turn.
		/// </summary>
		public ActionState dropMeteorAt(PrefabColor color, int x, int y)
		{
			this.color = color;
			return launch(ProjectileType.Meteor, null, null, x, y, 0, 0L, 0);
		}

		private ActionState launch(ProjectileType type, Creature source, Item item, int x, int y, int check, long talent, int delay)
		{
			this.type = type;
			this.source = source;
			this.item = item;
			this.targetX = x;
			this.targetY = y;
			this.check = check;
			this.talent = talent;

			bool seen = AI.canSee(Singletons.player, x, y, false) || (source != null && AI.canSee(Singletons.player, source, false));
			printLog = source == Singletons.player || seen;

			if (!GameLogic.skipAnim && (source == Singletons.player || seen))
			{
				int toX = Singletons.areaAnim.getPixelPositionX(x);
				int toY = Singletons.areaAnim.getPixelPositionY(y);
				int fromX = toX;
				// A meteor falls eight tiles straight down; everything else starts at its source.
				int fromY = toY - 8 * AreaAnim.TILE_SIZE;
				int tiles = 8;
				if (source != null)
				{
					fromX = Singletons.areaAnim.getPixelPositionX(source.getX());
					fromY = Singletons.areaAnim.getPixelPositionY(source.getY());
					tiles = Actions.getDistance(source.getX(), source.getY(), x, y);
				}
				// 50 a tile, halved with faster animations, as the movement steps are.
				int time = (tiles > 0 ? tiles : 1) * (KeyConfig.isFasterAnims() ? 25 : 50);

				itemAnim.setItem(item);
				itemAnim.setVisible(item != null);
				missileAnim.setVisible(item == null);
				if (type == ProjectileType.Spell && !silenced)
				{
					SoundDefines.playSound(Sound.SpellCastBlast, source, null);
				}

				setPosition(fromX, fromY);
				setAngle(Mutator.getAngle(fromX, fromY, toX, toY));
				mover.stop();
				mover.clearMutations();
				if (delay > 0)
				{
					mover.addMutation(new Mutation(delay, new Position(fromX, fromY), new Position(fromX, fromY), Mutation.Movement.Linear));
				}
				mover.addMutation(new Mutation(time, new Position(fromX, fromY), new Position(toX, toY), Mutation.Movement.Linear));
				mover.start();
				setVisible(true);
				// The player's multi shot is cancelled for its caller, so the game waits for its
				// first arrow here.
				if (talent == Talents.MULTI_SHOT && type == ProjectileType.Arrow && source == Singletons.player)
				{
					GameLogic.setGameState(GameState.WaitForAnim);
				}
				return ActionState.WaitForAnim;
			}
			handleHit();
			finishTurn(true);
			return ActionState.FinishAction;
		}

		/// <summary>
		/// Resolves the projectile where it landed.
		/// </summary>
		private void handleHit()
		{
			switch (type)
			{
			case ProjectileType.Spell:
				Spells.handleSpellHit(source, spell, check, modifier, targetX, targetY, printLog);
				break;
			case ProjectileType.Scroll:
				Scrolls.handleScrollHit(source, (Scroll) item, targetX, targetY);
				break;
			case ProjectileType.Wand:
				Wands.handleWandHit(source, (Wand) item, targetX, targetY);
				break;
			case ProjectileType.Amulet:
				Amulets.handleAmuletHit(source, (Amulet) item, targetX, targetY);
				break;
			case ProjectileType.Arrow:
				Actions.handleRangedHit(source, (Arrow) item, check, targetX, targetY, talent, printLog);
				break;
			case ProjectileType.Item:
				Actions.handleThrownHit(source, item, check, targetX, targetY, talent);
				break;
			case ProjectileType.Meteor:
				ParticleEffects.showPrefab(targetX, targetY, 0, color, PrefabEffect.Meteor);
				break;
			}
			// Arrows and thrown items may now lie on the floor.
			Singletons.areaAnim.repaint();
		}

		/// <summary>
		/// Ends the action the projectile belongs to, as the MovementAnim does. After a played
		/// flight the player's turn ends here and another creature's action is finished; after an
		/// instant hit the caller goes on through FinishAction. A multi shot returns CancelAction
		/// to its caller, so its first arrow ends the player's turn either way and its extra arrows
		/// end nothing; a meteor belongs to no turn.
		/// </summary>
		private void finishTurn(bool instant)
		{
			if (source == null || talent == Talents.EXTRA_MULTI_SHOT)
			{
				return;
			}
			if (talent == Talents.MULTI_SHOT && type == ProjectileType.Arrow)
			{
				if (source == Singletons.player)
				{
					GameLogic.skipTurn(0);
				}
			}
			else if (!instant)
			{
				if (source == Singletons.player)
				{
					GameLogic.skipTurn(0);
				}
				else
				{
					GameLogic.handleAnimEnded(source);
				}
			}
		}

		public void handleAnimEvent(AnimEvent e)
		{
			if (e.getID() == AnimEvent.ANIM_ENDED && e.getMutator() == mover)
			{
				setVisible(false);
				itemAnim.setItem(null);
				handleHit();
				finishTurn(false);
			}
		}
	}
}
