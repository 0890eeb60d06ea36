/*
 * Draws one enemy NPC in a card battle at one of five fixed screen slots, with a health bar,
 * armour, intent icon and status-effect rows as child animations. setNPC swaps the shown NPC and
 * subscribes to its events, and each event makes updateAnims redraw everything from the NPC's
 * state. When the intent or attack animation ends, control passes to the screen to finish the
 * NPC's turn. When a death fade reaches zero opacity, the NPC is cleared and the screen checks for
 * victory.
 */
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using System.Collections.Generic;
using UnityEngine;
using Tcg.Logic;
using Rogue;
using Jaldalin;

namespace Tcg.Gfx.Anims
{
	public class NPCAnim : MutableAnim, AnimListener, TcgListener
	{
		/// <summary>
		/// Number of status effect kinds that are checked, which is also the number of icon and
		/// counter slots.
		/// </summary>
		private const int EFFECT_ICONS = 16;

		/// <summary>
		/// Loaded once for all instances; updateAnims picks an entry by casting the NPC type to
		/// int.
		/// </summary>
		private static Texture2D[] TEXTURES = loadNPCTextures();
		/// <summary>
		/// One row per slot index 0 to 4, holding x and y; ATTACK_COORDS holds the point each slot
		/// lunges toward during attackMover.
		/// </summary>
		private static int[,] SCREEN_COORDS = { {-538, -72}, {-266, -142}, {0, -172}, {266, -142}, {538, -72} };
		private static int[,] ATTACK_COORDS = { {-346, 96}, {-167, 59}, {0, 50}, {167, 59}, {346, 96} };

		private NPC npc;

		private ImageAnim healthBar;
		private ImageAnim healthValue;
		private TextAnim healthText;
		private ImageAnim armourValue;
		private ImageAnim intentIcon;
		private TextAnim intentText;
		private Mutator intentScaler;

		private Mutator attackMover;

		private MultiRectAnim statusEffects;
		private MultiRectAnim statusCounters;

		private static Texture2D[] loadNPCTextures()
		{
			Texture2D[] textures = new Texture2D[47];
			for (int i = 0; i < textures.Length; ++i)
			{
				// Loads npc0 to npc46; a missing resource leaves null because of the as cast.
				textures[i] = Resources.Load("tcg/images/npcs/npc" + i) as Texture2D;
			}
			return textures;
		}

		/// <summary>
		/// index must be 0 to 4 or the coordinate lookups throw; the first texture is shown until
		/// an NPC is set.
		/// </summary>
		public NPCAnim(string name, int index, AnimObject.Align align = Align.Center) :
			base(name, TEXTURES[0], SCREEN_COORDS[index, 0], SCREEN_COORDS[index, 1], 1, 1, align)
		{
			setClickable(true);
			addAnimListener(this);

			// Health bar.

			healthBar = new ImageAnim("HealthBar", "tcg/images/npcs/npcHealthBar", 0, -140, Align.Center);
			addChild(healthBar);

				// Health value.
			healthValue = new ImageAnim("HealthLevel", "tcg/images/npcs/npcHealthValue", 0, 0, Align.Center);
			// The shader's _Cutoff is driven by the health fraction in updateAnims.
			healthValue.setShader(Resources.Load("rogue/shaders/HealthShader") as Shader);
			healthBar.addChild(healthValue);

				// Health.
			healthText = new TextAnim("HealthText", 0, 0, null, null, 18, Align.Center);
			healthBar.addChild(healthText);

				// Armour value.
			armourValue = new ImageAnim("ArmourValue", "tcg/images/npcs/npcArmourValues", -110, 0, 5, 2, Align.Center);
			healthBar.addChild(armourValue);

				// Intent icon.
			intentIcon = new ImageAnim("IntentIcon", "tcg/images/npcs/npcIntentIcons", -145, -40, 4, 4, Align.Center);
			// intentScaler mutates intentIcon, so listening to the icon is how its end event
			// reaches handleAnimEvent.
			intentIcon.addAnimListener(this);
			intentIcon.setScale(0.625f);
			healthBar.addChild(intentIcon);

					// Intent damage value.
				intentText = new TextAnim("IntentText", 24, -28, null, FontDefines.DEFAULT_FONT, 24, Align.Center);
				intentIcon.addChild(intentText);

			intentScaler = new Mutator(intentIcon);
			// Grows to full size over 300 ms and shrinks back over 500 ms; its end finishes the
			// NPC's turn.
			intentScaler.addMutation(new Mutation(300, new Scale(0.625f), new Scale(1.0f)));
			intentScaler.addMutation(new Mutation(500, new Scale(1.0f), new Scale(0.625f)));

			// Attacking.

			attackMover = new Mutator(this);
			// Lunges to the attack point in 200 ms, returns in 280 ms, then holds at home for 20
			// ms before the end event fires.
			attackMover.addMutation(new Mutation(200, new Position(SCREEN_COORDS[index, 0], SCREEN_COORDS[index, 1]),
				new Position(ATTACK_COORDS[index, 0], ATTACK_COORDS[index, 1]), Mutation.Movement.Linear));
			attackMover.addMutation(new Mutation(280, new Position(ATTACK_COORDS[index, 0], ATTACK_COORDS[index, 1]),
				new Position(SCREEN_COORDS[index, 0], SCREEN_COORDS[index, 1]), Mutation.Movement.Linear));
			attackMover.addMutation(new Mutation(20, new Position(SCREEN_COORDS[index, 0], SCREEN_COORDS[index, 1]),
				new Position(SCREEN_COORDS[index, 0], SCREEN_COORDS[index, 1]), Mutation.Movement.Linear));

			// Status effects.

				// Status icons.
			List<AnimRect> rects = new List<AnimRect>();
			for (int i = 0; i < EFFECT_ICONS; ++i)
			{
				// Icons sit in a 32-pixel grid six wide, so i = 7 takes the rectangle at (32, 32).
				rects.Add(new AnimRect((i % 6) * 32, (i / 6) * 32, 32, 32));
			}
			statusEffects = new MultiRectAnim("StatusEffects", "tcg/images/interface/statusEffects", 6, -60, rects, 4, 4, Align.Center);
			healthBar.addChild(statusEffects);

				// Status counters.
			rects = new List<AnimRect>();
			for (int i = 0; i < EFFECT_ICONS; ++i)
			{
				// Counters use the same 32-spaced grid positions but only an 18x14 area of each.
				rects.Add(new AnimRect((i % 6) * 32, (i / 6) * 32, 18, 14));
			}
			statusCounters = new MultiRectAnim("StatusCounters", "tcg/images/interface/statusCounters", -3, -71, rects, 10, 10, Align.Center);
			healthBar.addChild(statusCounters);
		}

		public void updateAnims()
		{
			if (npc != null)
			{
				setTexture(TEXTURES[(int)npc.getType()], false);
				setVisible(true);

				// The float cast avoids integer division, so 30 of 40 gives 0.75 rather than 0;
				// negative health is clamped to 0 below.
				float healthLevel = (float)npc.getHealth()/npc.getMaxHealth();
				healthValue.getMaterial().SetFloat("_Cutoff", healthLevel > 0 ? healthLevel : 0);

				healthText.setText(npc.getHealth() + "/" + npc.getMaxHealth());
				armourValue.setImageIndex(npc.getArmour());

				intentIcon.setImageIndex((int)npc.getIntent().getIcon());
				// A damage number is shown only for intents that deal damage, adjusted by the
				// NPC's modifiers; other intents clear the text.
				if (npc.getIntent().getDamage() > 0)
				{
					intentText.setText(npc.getModifiedDamageToPlayer(npc.getIntent().getDamage()) + "");
				}
				else
				{
					intentText.setText(null);
				}

				// Active effects are packed into the leading slots; with effects 2 and 5 active,
				// slot 0 shows icon 2 and slot 1 shows icon 5.
				int effectIndex = 0;
				for (int i = 0; i < EFFECT_ICONS; ++i)
				{
					int count = npc.getEffectCount((StatusEffect)i);
					if (count > 0)
					{
						statusEffects.setImageIndex(effectIndex, i);
						statusCounters.setImageIndex(effectIndex, count);
						effectIndex++;
					}
				}

				// The remaining slots are reset to frame 0 so no stale effects stay visible.
				for (int i = effectIndex; i < EFFECT_ICONS; ++i)
				{
					statusEffects.setImageIndex(i, 0);
					statusCounters.setImageIndex(i, 0);
				}
			}
			else
			{
				setVisible(false);
			}
		}

		public bool isAlive()
		{
			// A dying NPC fails this check while its fade is still running, even before its health
			// is read.
			return isVisible() && !getBlender().isRunning() && npc != null && npc.getHealth() > 0;
		}

		public NPC getNPC()
		{
			return npc;
		}

		public void setNPC(NPC npc)
		{
			if (this.npc != null)
			{
				// Unsubscribing stops the old NPC's events from redrawing this slot.
				this.npc.removeTcgListener(this);
			}
			this.npc = npc;
			if (this.npc != null)
			{
				this.npc.addTcgListener(this);
				setVisible(true);
			}
			else
			{
				setVisible(false);
			}
			// Restores full opacity, which a finished death fade leaves at 0.
			setOpacity(1.0f);
			updateAnims();
		}

		public override void setOpacity(float opacity)
		{
			base.setOpacity(opacity);
			healthBar.setOpacity(opacity);
			healthValue.setOpacity(opacity);
			healthText.setOpacity(opacity);
			armourValue.setOpacity(opacity);
			statusEffects.setOpacity(opacity);
			statusCounters.setOpacity(opacity);
		}

			public void showIntentAnim()
			{
				intentScaler.start();
			}

			public void showAttackAnim()
			{
				// Requires an NPC to be set, because the sound is looked up from its type.
				SoundDefines.playSound(TcgData.getMoveSound(npc.getType()), null, null);
				attackMover.start();
			}

		public override void handleAnimEvent(AnimEvent e)
		{
			if (e.getID() == AnimEvent.ANIM_ENDED)
			{
				// The blender ending at zero opacity marks the end of the death fade started in
				// handleTcgEvent.
				if (e.getMutator() == getBlender() && getOpacity() == 0.0f)
				{
					setNPC(null);
					TcgPlayer.screen.checkVictoryConditions();
				}
				else if (e.getMutator() == intentScaler ||
					e.getMutator() == attackMover)
				{
					// Either the intent pulse or the attack lunge has finished, so the screen can
					// move on.
					TcgPlayer.screen.finishNPCTurn(this);
				}
			}
		}

		/*****************
		 * TcgListener methods.
		 *****************/

		public void handleTcgEvent(TcgEvent e)
		{
			// Every event triggers a full redraw before the death check.
			updateAnims();

			if (e.getID() == TcgEvent.NPC_HAS_DIED)
			{
				// Fades from 1 to 0 over 500 ms; handleAnimEvent clears the slot once it ends.
				blend(500, 1.0f, 0.0f, 0, false);
			}
		}
	}
}
