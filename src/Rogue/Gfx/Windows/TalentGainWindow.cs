/*
 * Builds a pop-up in which the player picks one talent to learn from a trainer, laid out as up to
 * five checkboxes with connector images showing which talents hang under another. show() calls
 * setTrainer(), which resets every slot and then fills it through initCheckBox() according to the
 * trainer's subtype. After that, handleInputEvent() runs keyboard and mouse focus traversal,
 * checking and the two buttons. Accepting marks the chosen talent as known on the player and calls
 * hide(), which fades the window out. The mover and blender mutators drive the slide-in and
 * fade-out, and handleAnimEvent() reacts when either one reports back.
 */
namespace Rogue.Gfx.Windows {

	using Jaldalin.Gfx;
	using Jaldalin.Gfx.Anims;
	using Rogue;
	using Rogue.Logic.Dungeons;
	using Rogue.Logic.Knowledge;
	using Jaldalin.Utils;

	/*
	 * Window used to select which talent should be gained next.
	 */
	public class TalentGainWindow : WindowAnim, AnimListener, InputListener {

		/// <summary>
		/// Left edge of a top-level checkbox; initCheckBox() also uses it to reset a slot that was
		/// indented for an earlier trainer.
		/// </summary>
		private const int CHECKBOX_X = 40;
		/// <summary>
		/// Left edge for a checkbox drawn under a connector, so it sits to the right of the talent
		/// it depends on.
		/// </summary>
		private const int INDENTED_X = 85;
		/// <summary>
		/// Checkboxes sit at 90 + i * 45, so the fifth one is at 270 and the description starts
		/// below it at 324; setTrainer() raises it by 45 for each empty slot at the bottom.
		/// </summary>
		private const int DESCRIPTION_Y = 324;



		// Components:

		private CheckBoxAnim[] checkBoxes;
		/// <summary>
		/// connectors[i] sits between checkboxes i and i + 1 (y = 118 + i * 45), which is why
		/// initCheckBox() uses index - 1.
		/// </summary>
		private ImageAnim[] connectors;
		private TextAnim description;

		/// <summary>
		/// Shows the talent choices minus the known talents, and one fewer while a box is checked.
		/// </summary>
		private TextAnim remainingText;

		private ButtonAnim cancelButton;
		private ButtonAnim acceptButton;



		// Data:

		private Trainer trainer;



		// Animation:

		private Mutator mover;
		/// <summary>
		/// Fades the window out; handleAnimEvent() hides it once opacity reaches 0.
		/// </summary>
		private Mutator blender;



		/*
		 * Creates a window at the specified location with all the components
		 * necessary to select a talent to learn.
		 *
		 * @param x the x position in pixels of this window
		 * @param y the y position in pixels of this window
		 */
		public TalentGainWindow( int x, int y ) : base( "TalentGainWindow", null, x, y, 480, 600, AnimObject.Align.Center ) {
			setFocusable( true );
			// The window ignores the x and y of its children when it is drawn.
			setZOffset( 0.7f );

			// Title:
			TextAnim title = new TextAnim( "TitleText", 0, 30, Localization.getString( StrCat.TalentGainWindow, "Select talent to learn:" ), FontDefines.DEFAULT_FONT, 32, AnimObject.Align.Top );
			addChild( title );

			// Checkboxes for each talent trainer choice:
			checkBoxes = new CheckBoxAnim[5];
			// There are always five slots, the largest number any trainer subtype fills; unused
			// slots are hidden by initCheckBox().
			for( int i = 0; i < checkBoxes.Length; i++ ) {
				checkBoxes[i] = new CheckBoxAnim( "CheckBox" + i, null, CHECKBOX_X, 90 + i * 45, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopLeft, true );
				checkBoxes[i].setTintColor( ColorDefines.ORANGE );
				// The window listens to its own children, so focus, check and click events from
				// each box reach handleInputEvent().
				checkBoxes[i].addInputListener( this );
				addChild( checkBoxes[i] );
			}

			// Connection lines between checkboxes:
			connectors = new ImageAnim[4];
			for( int i = 0; i < connectors.Length; i++ ) {
				// Image index 0 or 1 is chosen later in initCheckBox() from the connector code -1
				// or -2.
				connectors[i] = new ImageAnim( "Connector" + i, "rogue/images/interface/talentConnector", 49, 118 + i * 45, 2, 1, AnimObject.Align.TopLeft );
				connectors[i].setVisible( false );
				addChild( connectors[i] );
			}

			// Description for selected talent:
			description = new TextAnim( "Description", CHECKBOX_X, DESCRIPTION_Y, null, FontDefines.DEFAULT_FONT, 23, AnimObject.Align.TopLeft );
			description.setTintColor( ColorDefines.DESC );
			addChild( description );

			// Label for remaining talents:
			TextAnim remainingLabel = new TextAnim( "RemainingLabel", 120, 80, Localization.getString( StrCat.TalentGainWindow, "Points remaining:"), FontDefines.DEFAULT_FONT, 32, AnimObject.Align.BottomLeft );
			remainingLabel.setTintColor( ColorDefines.ORANGE );
			addChild( remainingLabel );

			// Current remaining talents label:
			remainingText = new TextAnim( "RemainingText", 120, 80, "0", FontDefines.DEFAULT_FONT, 32, AnimObject.Align.BottomRight );
			remainingText.setTintColor( ColorDefines.WHITE );
			addChild( remainingText );

			// Cancel button:
			cancelButton = new ButtonAnim( "CancelButton", null, 25, 25, 200, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomLeft );
			cancelButton.addInputListener( this );
			cancelButton.setText( Localization.getString( StrCat.Buttons, "Cancel" ) );
			cancelButton.setEnabled( true );
			addChild( cancelButton );

			// Accept button:
			acceptButton = new ButtonAnim( "CancelButton", null, 25, 25, 200, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomRight );
			acceptButton.addInputListener( this );
			acceptButton.setText( Localization.getString( StrCat.Buttons, "Accept" ) );
			addChild( acceptButton );

			// Set up the animation for the window sliding down:
			mover = new Mutator( this );
			// With RETINA the window is scaled by 1.5, so the start point above the screen and the
			// bounce offsets (24, -12, 6) are 1.5 times the normal ones (16, -8, 4).
			if( Singletons.RETINA ) {
				setScale(1.5f, false);
				mover.addMutation( new Mutation( 300, new Position( x, (int)(-AnimObject.screenHeight*1.5f) ), new Position( x, y + 24 ), Mutation.Movement.Linear ) );
				mover.addMutation( new Mutation( 100, new Position( x, y + 24 ), new Position( x, y - 12 ), Mutation.Movement.Linear ) );
				mover.addMutation( new Mutation(  50, new Position( x, y - 12 ), new Position( x, y +  6 ), Mutation.Movement.Linear ) );
				mover.addMutation( new Mutation(  50, new Position( x, y +  6 ), new Position( x, y      ), Mutation.Movement.Linear ) );
			} else {
				// The window drops from above the screen, overshoots to y + 16, bounces to y - 8
				// and then y + 4, and settles on y; the four steps last 300 + 100 + 50 + 50 = 500
				// time units.
				mover.addMutation( new Mutation( 300, new Position( x, -AnimObject.screenHeight ), new Position( x, y + 16 ), Mutation.Movement.Linear ) );
				mover.addMutation( new Mutation( 100, new Position( x, y + 16 ), new Position( x, y -  8 ), Mutation.Movement.Linear ) );
				mover.addMutation( new Mutation(  50, new Position( x, y -  8 ), new Position( x, y +  4 ), Mutation.Movement.Linear ) );
				mover.addMutation( new Mutation(  50, new Position( x, y +  4 ), new Position( x, y      ), Mutation.Movement.Linear ) );
			}

			// Set up the animation for the window becoming transparent:
			blender = new Mutator( this );
			blender.addMutation( new Mutation( 300, 1f, 0f ) );

			// Needed so handleAnimEvent() can play the stop sound and hide the window after a
			// fade.
			addAnimListener( this );
		}



		/*
		 * @return the last trainer passed to setTrainer()
		 */
		public Trainer getTrainer() {
			return trainer;
		}



		/*
		 * Sets the opacity of this window.
		 *
		 * @param opacity must be between [0,1] inclusive
		 */
		public override void setOpacity( float opacity ) {
			// The override passes the value to every descendant from listChildren(true), so a fade
			// dims the title, boxes and buttons along with the frame.
			base.setOpacity( opacity );
			System.Collections.Generic.List<AnimObject> children = listChildren( true );
			for( int i = 0; i < children.Count; i++ ) {
				children[i].setOpacity( opacity );
			}
		}



		/*
		 * Make this window visible and start the sliding animation.
		 *
		 * @param trainer the talent trainer to handle input for
		 */
		public void show( Trainer trainer ) {
			// The layout is rebuilt on every call, even when the window is already fully visible
			// and the animation, sounds and focus below are skipped.
			setTrainer( trainer );
			if( isVisible() == false || getOpacity() < 1 ) {
				// Stopping the blender and resetting opacity to 1 cancels a fade-out that is still
				// running, so handleAnimEvent() will not hide the window again.
				mover.stop();
				mover.start();
				blender.stop();
				setOpacity( 1 );
				setVisible( true );

				// Play sound:
				SoundDefines.playSound( Sound.ShowWindow, null, null );
				SoundDefines.playSound( Sound.StartGainTalent, null, null );

				// Focus on the first enabled checkbox if there is one:
				bool requested = false;
				for( int i = 0; i < checkBoxes.Length; i++ ) {
					if( checkBoxes[i].isEnabled() ) {
						gfx.requestFocus( checkBoxes[i] );
						requested = true;
						break;
					}
				}
				// If every box is known or locked, focus goes to Cancel and the description is
				// cleared, since no talent can be chosen.
				if( requested == false ) {
					gfx.requestFocus( cancelButton );
					description.setText( null, 0 );
				}
			}
		}



		/*
		 * Starts an animation to hide and then stop painting this window.
		 */
		public void hide() {
			// The guard keeps repeated calls from restarting the fade or playing the sound twice.
			if( blender.isRunning() == false ) {
				// Accept is turned off at once so a window that is still fading cannot teach a
				// talent.
				acceptButton.setEnabled( false );
				blender.start();

				// Play sound:
				SoundDefines.playSound( Sound.HideWindow, null, null );

				// Request focus from the parent game screen:
				gfx.requestFocus( Singletons.gameScreen.getFocusTarget( false ) );
			}
		}



		/*
		 * @param the index of the checkbox button that was passed in the
		 * input events this instance handles, between [0, checkBoxes.Length)
		 * @return the talent represented by the specified button index,
		 * or 0 if there is no talent for the button index
		 */
		private long getTalent( int index ) {
			if( index >= 0 && index < checkBoxes.Length ) {
				// The talent is found again by matching the box's text against the localized name
				// of each of the Talents.ENTRIES bit values in BitDefines.BITSL, the same name
				// initCheckBox() wrote.
				string text = checkBoxes[index].getText();
				for( int i = 0; i < Rogue.Logic.Knowledge.Talents.ENTRIES; i++ ) {
					if( text.CompareTo( Rogue.Logic.Knowledge.Talents.getLocalizedName( BitDefines.BITSL[i] ) ) == 0 ) {
						return BitDefines.BITSL[i];
					}
				}
			}
			return 0;
		}



		/*
		 * Update the description shown to the player based on the current
		 * checkbox that has focus.  This method is called when the focus
		 * changes for any checkbox, the description is cleared if there is
		 * no talent for the checkbox.
		 *
		 * @param index the index of the button that is currently being
		 * hovered over
		 */
		private void updateDescription( int index ) {
			long talent = getTalent( index );
			// getTalent() returns 0 when no name matches, so that case clears the description.
			if( talent > 0 ) {
				description.setText( Rogue.Logic.Knowledge.Talents.getDesc( talent ), 400 );
			} else {
				description.setText( null, 0 );
			}
		}



		/*
		 * Refresh the appearance of this window and resize based on the
		 * specified talent trainer.
		 *
		 * @param trainer the talent trainer to handle input for
		 */
		private void setTrainer( Trainer trainer ) {
			this.trainer = trainer;

			// Hide all checkboxes to start:
			for( int i = 0; i < checkBoxes.Length; i++ ) {
				checkBoxes[i].setVisible( false );
				checkBoxes[i].setChecked( false );
				checkBoxes[i].setEnabled( false );
			}

			// Hide all connectors to start:
			for( int i = 0; i < connectors.Length; i++ ) {
				connectors[i].setVisible( false );
			}

			// Setup the properties of this window:
			if( trainer != null ) {
				// Each subtype fixes which talent bit goes in each slot. A third argument of -1 or
				// -2 indents the slot under a connector, and a fourth names a prerequisite talent.
				// For example, in subtype 0 the box for 256 depends on 128.
				switch( trainer.getSubType() ) {
					case 0: {
						initCheckBox( 0, 16, 0 );
						initCheckBox( 1, 128, 0 );
						initCheckBox( 2, 256, -1, 128 );
						initCheckBox( 3, 512, -2, 128 );
						initCheckBox( 4, 1024, 0 );
						description.setY( DESCRIPTION_Y );
						break;
					}
					case 1: {
						initCheckBox( 0, 1, 0 );
						initCheckBox( 1, 2, -1, 1 );
						initCheckBox( 2, 4, -2, 1 );
						initCheckBox( 3, 8, 0 );
						initCheckBox( 4, 32, 0 );
						description.setY( DESCRIPTION_Y );
						break;
					}
					case 2: {
						initCheckBox( 0, 262144, 0 );
						initCheckBox( 1, 1048576, 0 );
						initCheckBox( 2, 131072, 0 );
						initCheckBox( 3, 2097152, 0 );
						initCheckBox( 4, 4194304, 0 );
						description.setY( DESCRIPTION_Y );
						break;
					}
					case 3: {
						initCheckBox( 0, 4096, 0 );
						initCheckBox( 1, 8192, -1, 4096 );
						initCheckBox( 2, 16384, -2, 4096 );
						initCheckBox( 3, 32768, -2, 4096 );
						initCheckBox( 4, 65536, 0 );
						description.setY( DESCRIPTION_Y );
						break;
					}
					case 4: {
						initCheckBox( 0, 524288, 0 );
						initCheckBox( 1, 64, 0 );
						initCheckBox( 2, 2048, 0 );
						initCheckBox( 3, 8388608, 0 );
						initCheckBox( 4, 0, -1 );
						// One empty slot at the bottom moves the description up one row, to 324 -
						// 45 = 279.
						description.setY( DESCRIPTION_Y - 45 );
						break;
					}
					case 5: {
						initCheckBox( 0, 16777216, 0 );
						initCheckBox( 1, 33554432, -1, 16777216 );
						initCheckBox( 2, 67108864, -2, 16777216 );
						initCheckBox( 3, 0, -1 );
						initCheckBox( 4, 0, -1 );
						// Two empty slots at the bottom move the description up two rows, to 324 -
						// 90 = 234.
						description.setY( DESCRIPTION_Y - 90 );
						break;
					}
					case 6: {
						initCheckBox( 0, 268435456, 0 );
						initCheckBox( 1, 0, -1 );
						initCheckBox( 2, 0, -1 );
						initCheckBox( 3, 0, -1 );
						initCheckBox( 4, 0, -1 );
						// Only the first slot is used here; 180 is four rows of 45, so the
						// description sits at 144, just below that box.
						description.setY( DESCRIPTION_Y - 180 );
						break;
					}
				}
			}
			// For example, with 5 choices and 3 known talents this shows 2.
			remainingText.setText( (Singletons.player.getTalentChoices() - Singletons.player.getNumberOfKnownTalents()) + "", 0 );
			cancelButton.setEnabled( true );
			// Accept stays off until the player checks a box, which the FOCUS_TRAVERSE_CHECK
			// branch handles.
			acceptButton.setEnabled( false );
		}



		/// <summary>
		/// A prerequisite of 0 means the talent can be chosen with no other talent known.
		/// </summary>
		private void initCheckBox( int index, long talent, int connector ) {
			initCheckBox( index, talent, connector, 0 );
		}



		/// <summary>
		/// A talent of 0 clears the slot. A known talent is shown checked but left disabled, so it
		/// can neither be unchecked nor picked by Accept. An unknown talent is enabled only if it
		/// has no prerequisite or its prerequisite is known.
		/// </summary>
		private void initCheckBox( int index, long talent, int connector, long prereq ) {
			if( talent > 0 ) {
				checkBoxes[index].setVisible( true );
				checkBoxes[index].setText( Rogue.Logic.Knowledge.Talents.getLocalizedName( talent ), 8 );
				if( index > 0 ) {
					if( connector == -1 || connector == -2 ) {
						// This maps -1 to image 0 and -2 to image 1, the two connector shapes.
						connector = (-1 * connector) - 1;
						checkBoxes[index].setX( INDENTED_X );
						connectors[index - 1].setImageIndex( connector, 0, 0 );
						connectors[index - 1].setVisible( true );
					} else {
						checkBoxes[index].setX( CHECKBOX_X );
						connectors[index - 1].setVisible( false );
					}
					if( Singletons.player.isTalentKnown( talent ) ) {
						checkBoxes[index].setChecked( true );
					} else if( prereq == 0 || Singletons.player.isTalentKnown( prereq ) ) {
						checkBoxes[index].setEnabled( true );
					}
				} else {
					if( Singletons.player.isTalentKnown( talent ) ) {
						checkBoxes[index].setChecked( true );
					} else {
						checkBoxes[index].setEnabled( true );
					}
				}
			} else {
				checkBoxes[index].setVisible( false );
				checkBoxes[index].setEnabled( false );
				checkBoxes[index].setChecked( false );
				checkBoxes[index].setText( null, 8 );
				if( index > 0 ) {
					connectors[index - 1].setVisible( false );
				}
			}
		}



		public void handleAnimEvent( AnimEvent e ) {
			// The mover's report only plays the closing sound. The blender's report hides the
			// window only when opacity is 0, so a fade that show() interrupted leaves it visible.
			if( e.getID() == 4 ) {
				if( e.getMutator() == mover ) {
					SoundDefines.playSound( Sound.StopGainTalent, null, null );
				} else if( e.getMutator() == blender && getOpacity() == 0 ) {
					setVisible( false );
				}
			}
		}



		public override void handleInputEvent( InputEvent e ) {
			// Events with ID 17 carry a focus-traversal command in their text. Without text they
			// are button activations, handled in the else branch below.
			if( e.getID() == 17 ) {
				string command = e.getText();
				if( command != null ) {
					// Forward order runs through the enabled checkboxes from top to bottom, then
					// Cancel, then Accept if it is enabled, then back to the first enabled
					// checkbox.
					if( command.CompareTo( FOCUS_TRAVERSE_FORWARD ) == 0 ) {
						if( e.getSource() == cancelButton ) {
							if( acceptButton.isEnabled() ) {
								gfx.requestFocus( acceptButton );
							} else {
								for( int i = 0; i < checkBoxes.Length; i++ ) {
									if( checkBoxes[i].isEnabled() ) {
										gfx.requestFocus( checkBoxes[i] );
										break;
									}
								}
							}
						} else if( e.getSource() == acceptButton ) {
							bool requested = false;
							for( int i = 0; i < checkBoxes.Length; i++ ) {
								if( checkBoxes[i].isEnabled() ) {
									gfx.requestFocus( checkBoxes[i] );
									requested = true;
									break;
								}
							}
							if( requested == false ) {
								gfx.requestFocus( cancelButton );
							}
						} else {
							int position = -1;
							for( int i = 0; i < checkBoxes.Length; i++ ) {
								if( checkBoxes[i] == e.getSource() ) {
									position = i;
									break;
								}
							}
							bool requested = false;
							// From the last box, or when no later box is enabled, focus drops to
							// Cancel.
							if( position >= 0 && position < checkBoxes.Length - 1 ) {
								for( int i = position + 1; i < checkBoxes.Length; i++ ) {
									if( checkBoxes[i].isEnabled() ) {
										gfx.requestFocus( checkBoxes[i] );
										requested = true;
										break;
									}
								}
							}
							if( requested == false ) {
								gfx.requestFocus( cancelButton );
							}
						}
					} else if( command.CompareTo( FOCUS_TRAVERSE_BACKWARD ) == 0 ) {
						if( e.getSource() == cancelButton ) {
							for( int i = checkBoxes.Length - 1; i >= 0; i-- ) {
								if( checkBoxes[i].isEnabled() ) {
									gfx.requestFocus( checkBoxes[i] );
									break;
								}
							}
						} else if( e.getSource() == acceptButton ) {
							gfx.requestFocus( cancelButton );
						} else {
							int position = -1;
							for( int i = checkBoxes.Length - 1; i >= 0; i-- ) {
								if( checkBoxes[i] == e.getSource() ) {
									position = i;
									break;
								}
							}
							bool requested = false;
							if( position > 0 && position < checkBoxes.Length ) {
								for( int i = position - 1; i >= 0; i-- ) {
									if( checkBoxes[i].isEnabled() ) {
										gfx.requestFocus( checkBoxes[i] );
										requested = true;
										break;
									}
								}
							}
							if( requested == false ) {
								if( acceptButton.isEnabled() ) {
									gfx.requestFocus( acceptButton );
								} else {
									gfx.requestFocus( cancelButton );
								}
							}
						}
					} else if( command.CompareTo( FOCUS_TRAVERSE_CHECK ) == 0 ) {
						CheckBoxAnim box = e.getSource() as CheckBoxAnim;
						if( box != null ) {
							// Checking a box locks every other slot, so at most one new talent is
							// chosen at a time. The remaining count is previewed one lower.
							if( box.isChecked() ) {
								// Disable all other boxes:
								for( int i = 0; i < checkBoxes.Length; i++ ) {
									if( checkBoxes[i] != box ) {
										checkBoxes[i].setEnabled( false );
									}
								}
								remainingText.setText( (Singletons.player.getTalentChoices() - Singletons.player.getNumberOfKnownTalents() - 1) + "", 0 );
								acceptButton.setEnabled( true );
							} else {
								// Unchecking rebuilds the whole layout from the trainer, which
								// re-enables every box whose prerequisite is met and turns Accept
								// off again.
								setTrainer( trainer );
							}
						}
					} else if( command.CompareTo( FOCUS_TRAVERSE_ESCAPE ) == 0 ) {
						hide();
					}
				} else {
					if( e.getSource() == cancelButton ) {
						hide();
					} else if( e.getSource() == acceptButton ) {
						// The chosen box is the one that is both enabled and checked. Boxes for
						// known talents are checked but disabled, so they are skipped.
						for( int i = 0; i < checkBoxes.Length; i++ ) {
							if( checkBoxes[i].isEnabled() && checkBoxes[i].isChecked() ) {
								long talent = getTalent( i );
								if( talent > 0 ) {
									Singletons.player.setTalentKnown( talent, true );
									Singletons.combatLog.println( "$6" + Localization.getString( StrCat.SpellLogs, "You have learned a new talent."), false );
									SoundDefines.playSound( Sound.TalentGained, null, null );
									// Trainers of subtypes 2 and 6 are not marked as triggered
									// after a talent is learned.
									if( trainer.getSubType() != 2 && trainer.getSubType() != 6 ) {
										trainer.setTriggered( true );
									}
									Singletons.areaAnim.repaint();
									break;
								}
							}
						}
						// The window closes after Accept even if no checked box was found.
						hide();
					}
				}
			} else if( e.getID() == 7 ) {
				// Only enabled checkboxes take focus from this event, so known or locked talents
				// cannot be focused.
				if( e.getSource() is CheckBoxAnim && e.getSource().isEnabled() ) {
					gfx.requestFocus( e.getSource() );
				}
			} else if( e.getID() == 1 || e.getID() == 3 ) {
				// Move_N and Move_S keys are sent back into this method as backward and forward
				// traversal commands, so arrows follow the same order as focus traversal.
				switch( KeyConfig.getKey( e.getKey().keyCode ) ) {
					case KeyConfig.Key.Move_N: handleInputEvent( new InputEvent( 17, e.getSource(), AnimObject.FOCUS_TRAVERSE_BACKWARD ) ); break;
					case KeyConfig.Key.Move_S: handleInputEvent( new InputEvent( 17, e.getSource(), AnimObject.FOCUS_TRAVERSE_FORWARD ) ); break;
				}
			} else if( e.getID() == 19 ) {
				// Only events from a checkbox update the description; events from the buttons
				// leave it as it is.
				for( int i = 0; i < checkBoxes.Length; i++ ) {
					if( checkBoxes[i] == e.getSource() ) {
						updateDescription( i );
						break;
					}
				}
			} else if( e.getID() == 20 ) {
				// We have to handle the case where "forward" focus traversal
				// has cancelled a focus request, AND it requested focus for
				// this window already:
				if( gfx.getFocusRequester() == this ) {
					gfx.cancelFocusRequest();
				} else if( isChild( gfx.getFocusRequester(), true ) == false ) {
					hide();
				} else if( gfx.getFocusRequester() is ButtonAnim == false ) {
					description.setText( null, 0 );
				}
			}
		}
	}
}
