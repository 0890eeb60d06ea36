/*
 * A drop-down text console that slides between y = -height and y = 200 over 150 ms, takes focus
 * once it is in place, and gives focus back to the game screen when hidden. Typed lines go into a
 * history that Up and Down recall. Enter records a line, and an action event without text
 * broadcasts to the client. When show gets both a rune and a weapon, the console switches to a
 * naming mode: a hint label appears and the next action passes the trimmed text to
 * Enchants.handleRuneOfTheImp. The history cursor and the rune and weapon fields are shared
 * between show, the input handler and hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Gfx.Anims
{
    public class ConsoleAnim : InputAnim, AnimListener, InputListener
    {
        /// <summary>
        /// Shown position. handleAnimEvent compares against this value exactly to tell that the
        /// slide-in has finished.
        /// </summary>
        private static int getShowY()
        {
            return 200;
        }

        /// <summary>
        /// Hint label, visible only in naming mode. It is added as a child at offset (16, -26).
        /// </summary>
        private TextAnim legendary;
        /// <summary>
        /// Commands listed here are never stored in history.
        /// </summary>
        private List<string> omitted;
        private List<string> history;
        /// <summary>
        /// Cursor into history. A value of history.Count means past the newest entry, which shows a
        /// blank line.
        /// </summary>
        private int entry;
        Rogue.Logic.Items.Rune rune;
        Rogue.Logic.Items.Weapon weapon;
        Mutator mover;
		
		public ConsoleAnim()
            : base( "ConsoleAnim", ( String)null, 0, 0, 960, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Bottom)
        {
			setFocusable(true);
			setEnabled(true);
            setZOffset( 1.2f);
			setVisible(false);

            omitted = new List<string>();
            history = new List<string>();

            legendary = new TextAnim( "LegendaryText", 16, -26, null, FontDefines.DEFAULT_FONT, 20, AnimObject.Align.TopLeft);
            legendary.setTextColors( ColorDefines.TEXT_COLORS);
            if( Singletons.MOBILE)
                legendary.setText( "$6" + Localization.getString( StrCat.ConsoleAnim, "Type the name of your legendary weapon or tap the game area to cancel."), 0);
            else
                legendary.setText( "$6" + Localization.getString( StrCat.ConsoleAnim, "Type the name of your legendary weapon or press %s to cancel:", "$7[Escape]$6"), 0);
            legendary.setVisible( false);
            addChild( legendary);

            mover = new Mutator( this);

            addAnimListener( this);

            if( Singletons.MOBILE)
                setDoneActionEnabled( true);
		}
		
        public Rogue.Logic.Items.Rune getRune()
        {
            return rune;
        }

        public Rogue.Logic.Items.Weapon getWeapon()
        {
            return weapon;
        }

        public void addOmittedCommand( string command)
        {
            if( command != null)
            {
                omitted.Add( command);
            }
        }

        /// <summary>
        /// Null, empty and omitted entries are skipped, but repeats of earlier entries are still
        /// added.
        /// </summary>
        public void addHistoryEntry( string entry)
        {
            if( entry != null && entry.Length > 0 && !omitted.Contains( entry))
            {
                history.Add( entry);
            }
        }

        public void show(Rune rune = null, Weapon weapon = null)
		{
            this.rune = rune;
            this.weapon = weapon;

            // Naming mode needs both a rune and a weapon. The existing text is cleared only in the
            // other branch.
            if( rune != null && weapon != null)
            {
                legendary.setVisible( true);
            }
            else
            {
                legendary.setVisible( false);
                setText( null);
            }

            mover.stop();
            mover.clearMutations();
            // The slide starts from the current position, so a show called during a hide reverses
            // from wherever the console is.
            mover.addMutation( new Mutation( 150, new Position( getX(), getY()), new Position( getX(), getShowY()), Mutation.Movement.Linear));
            mover.start();

			setVisible(true);

            SoundDefines.playDefaultFocusSound();

			// The cursor is reset so the first Up recalls the newest entry.
			entry = history.Count;

            if( Singletons.MOBILE)
            {
                Singletons.combatLog.showHistory();
                Singletons.spellbookWindow.updateMobileButtons();
            }
        }
    
        public void hide()
		{
            mover.stop();
            mover.clearMutations();
            // The console slides to -height, and handleAnimEvent treats any y at or below that as
            // closed.
            mover.addMutation( new Mutation( 150, new Position( getX(), getY()), new Position( getX(), -getHeight()), Mutation.Movement.Linear));
            mover.start();

            // Focus goes back to the game screen only when gfx reports no focus requester.
            if( gfx.getFocusRequester() == null)
                gfx.requestFocus( Singletons.gameScreen.getFocusTarget( false));

            if( Singletons.MOBILE)
                Singletons.combatLog.hideHistory();
        }

        public void handleAnimEvent( AnimEvent e)
		{
            if( e.getID()==AnimEvent.ANIM_ENDED && e.getMutator()==mover)
            {
                // Reaching exactly y = 200 grants focus, and reaching -height or lower hides the
                // console. The mover's other end positions do neither.
                if( getY() == getShowY())
                {
                    gfx.requestFocus( this);
                }
                else if( getY() <= -getHeight())
                {
                    setVisible( false);

                    if( Singletons.MOBILE)
                        Singletons.spellbookWindow.updateMobileButtons();
                }
            }
		}
		
		public void handleInputEvent( InputEvent e)
		{
			if( e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN)
			{	
				if( isEnabled())
				{
                    KeyCode key = e.getKey().keyCode;

					if( key == KeyCode.Return || key == KeyCode.KeypadEnter)
					{
                        // Names typed in naming mode are not recorded in history.
                        if( !legendary.isVisible())
                        {
                            addHistoryEntry( getText());
						    entry = history.Count;
                        }
					}
					else if( key == KeyCode.UpArrow || key == KeyCode.Keypad8)
					{
						// With 3 entries and entry = 3, Up shows history[2] and sets entry to 2.
						// At 0 nothing happens. The caret moves to the end of the recalled text.
						if( entry > 0 && entry <= history.Count)
						{
							String command = history[ --entry];
							setText( command);
							setCaretIndex( command.Length);
						}
					}
					else if( key == KeyCode.DownArrow || key == KeyCode.Keypad2)
					{
						// With 3 entries and entry = 2, Down sets entry to 3 and clears the text.
						// At 3 nothing happens.
						if( entry >= 0 && entry < history.Count)
						{
							++entry;
							
							if( entry == history.Count)
							{
								setText(null);
							}
							else
							{
								String command = history[ entry];
								setText( command);
								setCaretIndex( command.Length);
							}
						}
					}
				}
			}
			
			// The key handling above runs before the base class, and the action and focus checks
			// below run after it.
			base.handleInputEvent(e);
	
            if( e.getID() == InputEvent.ACTION_EVENT)
            {
                String input = e.getText();

                // An action event with text closes the console only for the three traversal
                // strings. Any other text is ignored here.
                if( input != null)
                {
                    if( input.CompareTo( AnimObject.FOCUS_TRAVERSE_FORWARD) == 0 || input.CompareTo( AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0 || input.CompareTo( AnimObject.FOCUS_TRAVERSE_ESCAPE) == 0) // omit [Tab], [Shift+Tab] and [Escape]
                    {
                        hide();
                        return;
                    }
                }
                else if( legendary.isVisible())
                {
                    string name = getText();

                    if( name != null)
                        name = name.Trim();

                    // A blank name logs a message and plays a sound, and the console stays open
                    // for another try.
                    if( name == null || name.Length == 0)
                    {
                        Singletons.combatLog.println( Localization.getString( StrCat.ConsoleAnim, "You can't give a blank name to your weapon."), false);
                        SoundDefines.playSound( Sound.CantUse, null, null);
                        return;
                    }

                    Enchants.handleRuneOfTheImp( rune, weapon, name);
                    hide();
                    return;
                }
                else
                {
                    // Outside naming mode the console stays open after broadcasting.
                    Singletons.client.handleGUIEvent( GUIEvent.Broadcast);
                }
            }
            else if( e.getID() == InputEvent.FOCUS_LOST)
            {
                // Losing focus always starts the slide out.
                hide();
            }
		}
	}
}
