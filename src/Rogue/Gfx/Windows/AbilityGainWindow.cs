/*
 * A modal window that lets the player raise one of four abilities by a point and then applies that
 * choice to the player. show() reads the player's strength, agility, stamina and charisma. It
 * opens a one-point range on each ability close enough to the lowest score, then animates the
 * window in. Each change to a field comes back through handleInputEvent, which either locks the
 * other fields and enables Accept or reopens the ranges. Accept calls hide(), which writes the
 * raised ability, raises a creature event, checks the resulting scores and fades the window out.
 * Move_N and Move_S keys become focus traversal between the fields and the button.
 */
using UnityEngine;
using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Logic;
using Rogue.Gfx;
namespace Rogue.Gfx.Windows
{
	
	/// <summary>
	/// Listens to its own mutators, to play sounds and to hide after the fade, and to input from
	/// its four fields and the button; the window is 520 by 400 and centred.
	/// </summary>
	public class AbilityGainWindow : WindowAnim, AnimListener, InputListener
	{
		
		/// <summary>
		/// Each ability field gets the player's current score as its minimum. A maximum one above
		/// it lets that ability be raised, while a maximum equal to it leaves no room to change it.
		/// Strength and agility share the row at 120, stamina and charisma the row at 230.
		/// </summary>
		private RangeAnim strengthRange;
		
		private RangeAnim agilityRange;
		
		private RangeAnim staminaRange;
		
		private RangeAnim charismaRange;
		
		/// <summary>
		/// Kept disabled while the field values do not use up exactly the available choices;
		/// pressing it closes the window through hide().
		/// </summary>
		private ButtonAnim acceptButton;
		
		/// <summary>
		/// Entry animation played on each show(). A first step holds the window at minus the screen
		/// height, then it drops to y + 16, swings to y - 8 and then y + 4, and settles at y. On
		/// retina the offsets are scaled by 1.5.
		/// </summary>
		private Mutator mover;
		
		/// <summary>
		/// Fade-out started by hide(), taking opacity from 1 to 0; its end event is what finally
		/// makes the window invisible.
		/// </summary>
		private Mutator blender;
		
		/// <summary>
		/// Guards show() and hide() so a repeated call does nothing until the state flips; reset()
		/// clears it without applying a choice.
		/// </summary>
		private bool shown;
		
		public AbilityGainWindow(int x, int y):base("AbilityGainWindow", null, x, y, 520, 400, AnimObject.Align.Center)
		{
			this.setFocusable(true);
			this.setZOffset(0.7f);
			TextAnim titleText = new TextAnim("TitleText", 0, 35, Localization.getString(StrCat.AbilityGainWindow, "Select ability to increase:"), FontDefines.DEFAULT_FONT, 32, AnimObject.Align.Top);
			this.addChild(titleText);
			this.strengthRange = new RangeAnim("StrengthField", null, 40, 120, 200, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopLeft);
			// Registering this window as listener routes every value change and traversal command
			// from the field into handleInputEvent.
			this.strengthRange.addInputListener(this);
			this.strengthRange.setEnabled(true);
			this.addChild(this.strengthRange);
			// Each label is added as a child of its field, 30 above it, so it is positioned
			// relative to the field rather than the window.
			TextAnim strengthLabel = new TextAnim("StrengthLabel", 0, - 30, Localization.getString(StrCat.Abilities, "Strength"), FontDefines.DEFAULT_FONT, 24, AnimObject.Align.Top);
			strengthLabel.setTintColor(ColorDefines.ORANGE);
			this.strengthRange.addChild(strengthLabel);
			this.agilityRange = new RangeAnim("AgilityField", null, 40, 120, 200, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopRight);
			this.agilityRange.addInputListener(this);
			this.agilityRange.setEnabled(true);
			this.addChild(this.agilityRange);
			TextAnim agilityLabel = new TextAnim("AgilityLabel", 0, - 30, Localization.getString(StrCat.Abilities, "Agility"), FontDefines.DEFAULT_FONT, 24, AnimObject.Align.Top);
			agilityLabel.setTintColor(ColorDefines.ORANGE);
			this.agilityRange.addChild(agilityLabel);
			this.staminaRange = new RangeAnim("StaminaField", null, 40, 230, 200, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopLeft);
			this.staminaRange.addInputListener(this);
			this.staminaRange.setEnabled(true);
			this.addChild(this.staminaRange);
			TextAnim staminaLabel = new TextAnim("StaminaLabel", 0, - 30, Localization.getString(StrCat.Abilities, "Stamina"), FontDefines.DEFAULT_FONT, 24, AnimObject.Align.Top);
			staminaLabel.setTintColor(ColorDefines.ORANGE);
			this.staminaRange.addChild(staminaLabel);
			this.charismaRange = new RangeAnim("CharismaField", null, 40, 230, 200, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopRight);
			this.charismaRange.addInputListener(this);
			this.charismaRange.setEnabled(true);
			this.addChild(this.charismaRange);
			TextAnim charismaLabel = new TextAnim("CharismaLabel", 0, - 30, Localization.getString(StrCat.Abilities, "Charisma"), FontDefines.DEFAULT_FONT, 24, AnimObject.Align.Top);
			charismaLabel.setTintColor(ColorDefines.ORANGE);
			this.charismaRange.addChild(charismaLabel);
			// The button is centred 35 from the bottom; show() disables it until a valid choice is
			// made.
			this.acceptButton = new ButtonAnim("AcceptButton", null, 0, 35, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Bottom);
			this.acceptButton.addInputListener(this);
			this.acceptButton.setText(Localization.getString(StrCat.Buttons, "Accept"));
			this.addChild(this.acceptButton);
			this.mover = new Mutator(this);
			if (Singletons.RETINA)
			{
				this.setScale(1.5f, false);
				// Start and end positions are equal, so this first step only delays the drop by
				// 900.
				this.mover.addMutation(new Mutation(900, new Position(x, (int) (- AnimObject.screenHeight * 1.5f)), new Position(x, (int) (- AnimObject.screenHeight * 1.5f)), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(300, new Position(x, (int) (- AnimObject.screenHeight * 1.5f)), new Position(0, y + 24), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(100, new Position(x, y + 24), new Position(0, y - 12), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(50, new Position(x, y - 12), new Position(0, y + 6), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(50, new Position(x, y + 6), new Position(0, y), Mutation.Movement.Linear));
			}
			else
			{
				this.mover.addMutation(new Mutation(900, new Position(x, - AnimObject.screenHeight), new Position(x, - AnimObject.screenHeight), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(300, new Position(x, - AnimObject.screenHeight), new Position(0, y + 16), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(100, new Position(x, y + 16), new Position(0, y - 8), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(50, new Position(x, y - 8), new Position(0, y + 4), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(50, new Position(x, y + 4), new Position(0, y), Mutation.Movement.Linear));
			}
			this.blender = new Mutator(this);
			// Opacity mutation from 1 to 0 over 300, started only by hide().
			this.blender.addMutation(new Mutation(300, 1f, 0f));
			// Lets handleAnimEvent see ANIM_ENDED from both mover and blender.
			this.addAnimListener(this);
		}
		
		public bool isShown()
		{
			return this.shown;
		}

		/// <summary>
		/// Prefers the Accept button when enabled, otherwise the first enabled field in strength,
		/// agility, stamina, charisma order, and falls back to Accept if none is.
		/// </summary>
		public AnimObject getFocusTarget ()
		{
			if (this.acceptButton.isEnabled())
				return this.acceptButton;
			else if (this.strengthRange.isEnabled())
				return this.strengthRange;
			else if (this.agilityRange.isEnabled())
				return this.agilityRange;
			else if (this.staminaRange.isEnabled())
				return this.staminaRange;
			else if (this.charismaRange.isEnabled())
				return this.charismaRange;
			return this.acceptButton;
		}

		/// <summary>
		/// Pushes the same opacity to the children returned by listChildren(true), so the blender's
		/// fade dims the fields, labels and button along with the frame.
		/// </summary>
		public override void setOpacity(float opacity)
		{
			base.setOpacity(opacity);
			List<AnimObject> children = this.listChildren(true);
			for (int i = 0; i < children.Count; ++i)
			{
				children[i].setOpacity(opacity);
			}
		}
		
		public void show()
		{
			// Only the first call after a hide or reset takes effect; a repeated show() does not
			// re-read the player's scores.
			if (!this.shown)
			{
				this.shown = true;
				int str = Singletons.player.getStrength();
				int agi = Singletons.player.getAgility();
				int sta = Singletons.player.getStamina();
				int cha = Singletons.player.getCharisma();
				// Lowest of the four scores; every eligibility test below measures an ability's
				// distance from it.
				int min = str;
				if (agi < min)
					min = agi;
				if (sta < min)
					min = sta;
				if (cha < min)
					min = cha;
				// An ability may go up when it is at most 2 above the lowest, or at most 3 above
				// it at level 20. For example, with str 10, agi 8, sta 9 and cha 12, min is 8:
				// strength, agility and stamina open, but charisma at 4 above does not.
				if ((Singletons.player.getLevel() == 20 && str - min <= 3) || (str - min <= 2))
					this.strengthRange.setRange(str, str + 1);
				else
					this.strengthRange.setRange(str, str);
				if (Singletons.player.getLevel() == 20 && agi - min <= 3 || (agi - min <= 2))
					this.agilityRange.setRange(agi, agi + 1);
				else
					this.agilityRange.setRange(agi, agi);
				if (Singletons.player.getLevel() == 20 && sta - min <= 3 || (sta - min <= 2))
					this.staminaRange.setRange(sta, sta + 1);
				else
					this.staminaRange.setRange(sta, sta);
				// Charisma has one extra case for a female player. It may be 3 above the lowest
				// when strength is the lowest and agility and stamina are both above it. With str
				// 8, agi 9, sta 10 and cha 11 this opens charisma.
				if (Singletons.player.getLevel() == 20 && cha - min <= 3 || (cha - min <= 2 || Singletons.player.isFemale() && cha - min <= 3 && str == min && agi > min && sta > min))
					this.charismaRange.setRange(cha, cha + 1);
				else
					this.charismaRange.setRange(cha, cha);
				// Values start at the current scores, which are also the range minimums, so no
				// ability counts as raised yet.
				this.strengthRange.setValue(str);
				this.agilityRange.setValue(agi);
				this.staminaRange.setValue(sta);
				this.charismaRange.setValue(cha);

				this.acceptButton.setEnabled(false);
				// Stopping before starting restarts the drop from its first step. Stopping the
				// blender and forcing opacity to 1 keeps a fade left over from an earlier hide
				// from dimming the new window.
				this.mover.stop();
				this.mover.start();
				this.blender.stop();
				this.setOpacity(1f);
				this.setVisible(true);
				// Initial focus goes to the first adjustable field in strength, agility, stamina,
				// charisma order; if none is adjustable, focus is left unchanged.
				if (this.strengthRange.isAdjustable())
					AnimObject.gfx.requestFocus(this.strengthRange);
				else if (this.agilityRange.isAdjustable())
					AnimObject.gfx.requestFocus(this.agilityRange);
				else if (this.staminaRange.isAdjustable())
					AnimObject.gfx.requestFocus(this.staminaRange);
				else if (this.charismaRange.isAdjustable())
					AnimObject.gfx.requestFocus(this.charismaRange);

				SoundDefines.playSound (Sound.StartGainAbility);

			}
		}
		
		public void hide()
		{
			if (this.shown)
			{
				this.shown = false;
				// Abilities are applied only when the choices are used up exactly. Otherwise the
				// window closes with the player's scores untouched.
				if (this.countRemaining() == 0)
				{
					// A raised field has value equal to its minimum plus one. Only the first such
					// field in strength, agility, stamina, charisma order is written to the
					// player.
					if (this.strengthRange.getValue() == this.strengthRange.getMinValue() + 1)
						Singletons.player.setStrength(this.strengthRange.getValue());
					else
						if (this.agilityRange.getValue() == this.agilityRange.getMinValue() + 1)
							Singletons.player.setAgility(this.agilityRange.getValue());
						else
							if (this.staminaRange.getValue() == this.staminaRange.getMinValue() + 1)
								Singletons.player.setStamina(this.staminaRange.getValue());
							else
								if (this.charismaRange.getValue() == this.charismaRange.getMinValue() + 1)
									Singletons.player.setCharisma(this.charismaRange.getValue());
					// Raised whenever the choices were used up, after the new score has been set.
					Singletons.player.processCreatureEvent(new CreatureEvent(CreatureEvent.ABILITY_GAINED, Singletons.player));
				}
				// Checked after the change is applied: a total above the player's maximum, or a
				// failed followsTheRuleOfThree(), sends PlayerCheat to the client.
				if (Singletons.player.getAbilityScore() > Singletons.player.getMaxAbilityScore() || !Singletons.player.followsTheRuleOfThree())
					Singletons.client.handleGUIEvent(GUIEvent.PlayerCheat);
				// The fade runs while the window is still visible; handleAnimEvent hides it when
				// the blender ends.
				this.blender.start();
				SoundDefines.playSound (Sound.HideWindow);

				// Focus returns to whatever the game screen reports as its focus target.
				AnimObject.gfx.requestFocus (Singletons.gameScreen.getFocusTarget (false));
			}
		}
		
		/// <summary>
		/// Hides at once, with no fade, no sound and no change to the player, and allows the next
		/// show() to run.
		/// </summary>
		public void reset()
		{
			this.setVisible(false);
			this.shown = false;
		}
		
		/// <summary>
		/// Available choice total minus the four field values. For example, with one choice and
		/// fields at 7, 7, 7 and 7, this gives 28 + 1 - 28 = 1; after raising agility to 8 it gives
		/// 0, which enables Accept.
		/// </summary>
		private int countRemaining()
		{
			return (28 + Singletons.player.getAbilityChoices()) - this.strengthRange.getValue() - this.agilityRange.getValue() - this.staminaRange.getValue() - this.charismaRange.getValue();
		}
		
		public void handleAnimEvent(AnimEvent e)
		{
			if (e.getID () == AnimEvent.ANIM_ENDED)
			{
				// End of the entry drop plays the stop sound for this window.
				if (e.getMutator () == this.mover)
				{
					SoundDefines.playSound (Sound.StopGainAbility);
				}
				else if (e.getMutator () == this.blender && this.getOpacity () == 0f)
				{
					// Reached only when the blender ends with opacity at 0, so the window
					// disappears after a completed fade.
					setVisible (false);
				}
			}
		}
		
		public override void handleInputEvent(InputEvent e)
		{
			if (e.getID() == InputEvent.ACTION_EVENT)
			{
				// Non-null text carries a focus traversal command; null text is a value change
				// from a field or a button press.
				if (e.getText() != null)
				{
					string command = e.getText();
					// Forward order is strength, agility, stamina, charisma and back to strength,
					// skipping fields that are not adjustable. Accept is the fallback when
					// enabled.
					if (command.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0)
					{
						if (e.getSource() == this.strengthRange)
						{
							if (this.agilityRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.agilityRange);
							else if (this.staminaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.staminaRange);
							else if (this.charismaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.charismaRange);
							else if (this.acceptButton.isEnabled())
								AnimObject.gfx.requestFocus(this.acceptButton);
						}
						else if (e.getSource() == this.agilityRange)
						{
							if (this.staminaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.staminaRange);
							else if (this.charismaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.charismaRange);
							else if (this.strengthRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.strengthRange);
							else if (this.acceptButton.isEnabled())
								AnimObject.gfx.requestFocus(this.acceptButton);
						}
						else if (e.getSource() == this.staminaRange)
						{
							if (this.charismaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.charismaRange);
							else if (this.strengthRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.strengthRange);
							else if (this.agilityRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.agilityRange);
							else if (this.acceptButton.isEnabled())
								AnimObject.gfx.requestFocus(this.acceptButton);
						}
						else if (e.getSource() == this.charismaRange)
						{
							if (this.strengthRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.strengthRange);
							else if (this.agilityRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.agilityRange);
							else if (this.staminaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.staminaRange);
							else if (this.acceptButton.isEnabled())
								AnimObject.gfx.requestFocus(this.acceptButton);
						}
						else if (e.getSource() == this.acceptButton)
						{
							// From Accept, forward traversal goes to the first adjustable field
							// from strength onward.
							if (this.strengthRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.strengthRange);
							else if (this.agilityRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.agilityRange);
							else if (this.staminaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.staminaRange);
							else if (this.charismaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.charismaRange);
						}
					}
					else if (command.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0)
					{
						// Backward order is the reverse: charisma, stamina, agility, strength,
						// with Accept as the fallback.
						if (e.getSource() == this.strengthRange)
						{
							if (this.charismaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.charismaRange);
							else if (this.staminaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.staminaRange);
							else if (this.agilityRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.agilityRange);
							else if (this.acceptButton.isEnabled())
								AnimObject.gfx.requestFocus(this.acceptButton);
						}
						else if (e.getSource() == this.agilityRange)
						{
							if (this.strengthRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.strengthRange);
							else if (this.charismaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.charismaRange);
							else if (this.staminaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.staminaRange);
							else if (this.acceptButton.isEnabled())
								AnimObject.gfx.requestFocus(this.acceptButton);
						}
						else if (e.getSource() == this.staminaRange)
						{
							if (this.agilityRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.agilityRange);
							else if (this.strengthRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.strengthRange);
							else if (this.charismaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.charismaRange);
							else if (this.acceptButton.isEnabled())
								AnimObject.gfx.requestFocus(this.acceptButton);
						}
						else if (e.getSource() == this.charismaRange)
						{
							if (this.staminaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.staminaRange);
							else if (this.agilityRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.agilityRange);
							else if (this.strengthRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.strengthRange);
							else if (this.acceptButton.isEnabled())
								AnimObject.gfx.requestFocus(this.acceptButton);
						}
						else if (e.getSource() == this.acceptButton)
						{
							// From Accept, backward traversal goes to the last adjustable field,
							// starting at charisma.
							if (this.charismaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.charismaRange);
							else if (this.staminaRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.staminaRange);
							else if (this.agilityRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.agilityRange);
							else if (this.strengthRange.isAdjustable())
								AnimObject.gfx.requestFocus(this.strengthRange);
						}
					}
				}
				else
				{
					// Pressing Accept applies the choice through hide().
					if (e.getSource() == this.acceptButton)
					{
						this.hide();
					}
					else if (e.getSource() == this.strengthRange || e.getSource() == this.agilityRange || e.getSource() == this.staminaRange || e.getSource() == this.charismaRange)
					{
						// A field changed, so the choice is recounted; reaching exactly zero
						// completes the selection.
						if (this.countRemaining() == 0)
						{
							this.acceptButton.setEnabled(true);
							// The raised field keeps its range while the other three are narrowed
							// to their minimum. Only that field can still change, for instance
							// back down, which reopens the others through the branch below.
							if (this.strengthRange.getValue() > this.strengthRange.getMinValue())
							{
								this.agilityRange.setRange(this.agilityRange.getMinValue(), this.agilityRange.getMinValue());
								this.staminaRange.setRange(this.staminaRange.getMinValue(), this.staminaRange.getMinValue());
								this.charismaRange.setRange(this.charismaRange.getMinValue(), this.charismaRange.getMinValue());
							}
							else if (this.agilityRange.getValue() > this.agilityRange.getMinValue())
							{
								this.strengthRange.setRange(this.strengthRange.getMinValue(), this.strengthRange.getMinValue());
								this.staminaRange.setRange(this.staminaRange.getMinValue(), this.staminaRange.getMinValue());
								this.charismaRange.setRange(this.charismaRange.getMinValue(), this.charismaRange.getMinValue());
							}
							else if (this.staminaRange.getValue() > this.staminaRange.getMinValue())
							{
								this.strengthRange.setRange(this.strengthRange.getMinValue(), this.strengthRange.getMinValue());
								this.agilityRange.setRange(this.agilityRange.getMinValue(), this.agilityRange.getMinValue());
								this.charismaRange.setRange(this.charismaRange.getMinValue(), this.charismaRange.getMinValue());
							}
							else if (this.charismaRange.getValue() > this.charismaRange.getMinValue())
							{
								this.strengthRange.setRange(this.strengthRange.getMinValue(), this.strengthRange.getMinValue());
								this.agilityRange.setRange(this.agilityRange.getMinValue(), this.agilityRange.getMinValue());
								this.staminaRange.setRange(this.staminaRange.getMinValue(), this.staminaRange.getMinValue());
							}
						}
						else
						{
							// With choices not used up, Accept goes off and every range is rebuilt
							// from the minimums. The minimums are the scores read in show(), so
							// the same eligibility rules apply again.
							this.acceptButton.setEnabled(false);
							int min = this.strengthRange.getMinValue();
							if (this.agilityRange.getMinValue() < min)
								min = this.agilityRange.getMinValue();
							if (this.staminaRange.getMinValue() < min)
								min = this.staminaRange.getMinValue();
							if (this.charismaRange.getMinValue() < min)
								min = this.charismaRange.getMinValue();
							// Same distance rule as in show(): at most 2 above the lowest minimum,
							// or 3 at level 20.
							if ((Singletons.player.getLevel() == 20 && this.strengthRange.getMinValue() - min <= 3) || (this.strengthRange.getMinValue() - min <= 2))
								this.strengthRange.setRange(this.strengthRange.getMinValue(), this.strengthRange.getMinValue() + 1);
							else
								this.strengthRange.setRange(this.strengthRange.getMinValue(), this.strengthRange.getMinValue());
							if (Singletons.player.getLevel() == 20 && this.agilityRange.getMinValue() - min <= 3 || (this.agilityRange.getMinValue() - min <= 2))
								this.agilityRange.setRange(this.agilityRange.getMinValue(), this.agilityRange.getMinValue() + 1);
							else
								this.agilityRange.setRange(this.agilityRange.getMinValue(), this.agilityRange.getMinValue());
							if (Singletons.player.getLevel() == 20 && this.staminaRange.getMinValue() - min <= 3 || (this.staminaRange.getMinValue() - min <= 2))
								this.staminaRange.setRange(this.staminaRange.getMinValue(), this.staminaRange.getMinValue() + 1);
							else
								this.staminaRange.setRange(this.staminaRange.getMinValue(), this.staminaRange.getMinValue());
							// Includes the same female charisma case as show(), tested against the
							// minimums.
							if (Singletons.player.getLevel() == 20 && this.charismaRange.getMinValue() - min <= 3 || (this.charismaRange.getMinValue() - min <= 2 || Singletons.player.isFemale() && this.charismaRange.getMinValue() - min <= 3 && this.strengthRange.getMinValue() == min && this.agilityRange.getMinValue() > min && this.staminaRange.getMinValue() > min))
								this.charismaRange.setRange(this.charismaRange.getMinValue(), this.charismaRange.getMinValue() + 1);
							else
								this.charismaRange.setRange(this.charismaRange.getMinValue(), this.charismaRange.getMinValue());
						}
					}
						
				}
			}
			else if (e.getID() == InputEvent.KEY_PRESSED || e.getID () == InputEvent.KEY_HELD_DOWN)
			{
				// Movement keys, pressed or held, drive focus: Move_N traverses backward and
				// Move_S forward.
				switch(KeyConfig.getKey(e.getKey().keyCode))
				{
				case KeyConfig.Key.Move_N:
					// Re-enters this handler with the traversal command as text and the same
					// source, so key and action traversal share one path.
					this.handleInputEvent (new InputEvent (17, e.getSource (), AnimObject.FOCUS_TRAVERSE_BACKWARD));
					break;
				case KeyConfig.Key.Move_S:
					this.handleInputEvent(new InputEvent(17, e.getSource(), AnimObject.FOCUS_TRAVERSE_FORWARD));
					break;
				}
			}
		}
	}
}
