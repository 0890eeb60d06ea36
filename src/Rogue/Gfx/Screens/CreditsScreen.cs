/*
 * Shows a fixed credits text in a scrollable text area with a return button below it, and focus
 * alternates between the two. Activating the return button, or any escape traversal, raises
 * GUIEvent.Return. Showing the screen focuses the return button and starts the credits music;
 * hiding it stops the music. While a button has focus, scroll keys and mouse button codes 6 and 7
 * are passed to the text area, so the text can scroll without focus leaving the button.
 */
using System;
using UnityEngine;
using Jaldalin;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Screens
{
    public class CreditsScreen : LayerAnim, InputListener
    {
        private TextAreaAnim textArea;
        private ButtonAnim returnButton;

        /// <summary>
        /// Fixed text, set once in the constructor; unlike the button label, it is not passed
        /// through Localization.
        /// </summary>
        private string CREDITS =
        "Game Design\n" +
        "- Alex Harmon\n" +
        "\n" +
        "Programming\n" +
        "- It's me again\n" +
        "\n" +
        "Painted Graphics\n" +
        "- Robin Vale\n" +
        "- You guessed it\n" +
        "\n" +
        "Throne Room Image\n" +
        "- Morgan Reed\n" +
		"\n" +
		"Chinese Translation\n" +
		"- Lin Chen\n" +
		"\n" +
        "Music & Sound Effects\n" +
        "- Partners In Rhyme Inc.\n" +
        "- Finnolia Productions Inc.\n" +
        "- Editing by the first guy\n" +
        "\n" +
        "3rd Party Software\n" +
        "- Steamworks.NET\n" +
        "\n" +
        "Unity Assets\n" +
        "- Fairytale Icons Megapack\n" +
        "- Fantasy Icons Megapack\n" +
        "- Fantasy Cards Pack\n" +
        "- Creature Cards\n" +
        "- Item Cards\n" +
        "- RPG Potion Pack\n" +
        "- Fantasy RPG Food Icons\n" +
        "- Dragons Card Game UI\n" +
        "- 2D Battle Background Pack\n" +
        "- 2D Dungeon Tile Pack\n" +
        "- Animated 2D Monster Pack 3\n" +
        "- Mega Sound FX Pack\n" +
        "- Pro Sound Collection\n" +
        "- Ultimate Game Music Collection\n" +
        "- Editing by the first guy\n" +
        "\n" +
        "Special Thanks\n" +
        "- Sam \"Tiny\" Porter\n" +
        "- Chris \"Kit\" Dalton";

        public CreditsScreen()
            : base("CreditsScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
        {
            // This runs the override's hide branch, so stopMusic is also called here.
            setVisible(false);

            ImageAnim image = new ImageAnim("TitleImage", ImageDefines.getScreenTitles(), 0, -360, 1, 10, AnimObject.Align.Center);
            image.setImageIndex(1);
            addChild(image);

            textArea = new TextAreaAnim("TextArea", null, 0, 0, 640, 20, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            textArea.addInputListener(this);
            textArea.setTintColor(ColorDefines.CREDITS);
            textArea.setText(CREDITS);
            textArea.setEnabled(true);
            addChild(textArea);

            returnButton = new ButtonAnim("ReturnButton", null, 0, 340, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
            returnButton.addInputListener(this);
            returnButton.setText(Localization.getString(StrCat.Buttons, "Return"));
            returnButton.setEnabled(true);
            addChild(returnButton);

            if (Singletons.RETINA)
                setScale(1.5f);
        }

        public override void setVisible(bool visible)
        {
            base.setVisible(visible);

            if (visible)
            {
                // Focus goes to the button, not the text area; scrolling still works through the
                // forwarding in handleInputEvent.
                gfx.requestFocus(returnButton);
                SoundDefines.playMusic(Music.CreditsScreen);
            }
            else
                SoundDefines.stopMusic();
        }

        public void handleInputEvent(InputEvent e)
        {
            if (e.getID() == InputEvent.ACTION_EVENT)
            {
                string type = e.getText();

                if (type == null)
                {
                    if (e.getSource() == returnButton)
                    {
                        Singletons.client.handleGUIEvent(GUIEvent.Return);
                    }
                }
                else
                {
                    // With only two focus stops, forward and backward traversal both just swap
                    // between them.
                    if (type.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0)
                    {
                        if (e.getSource() == textArea)
                            gfx.requestFocus(returnButton);
                        else if (e.getSource() == returnButton)
                            gfx.requestFocus(textArea);
                    }
                    else if (type.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0)
                    {
                        if (e.getSource() == textArea)
                            gfx.requestFocus(returnButton);
                        else if (e.getSource() == returnButton)
                            gfx.requestFocus(textArea);
                    }
                    else if (type.CompareTo(AnimObject.FOCUS_TRAVERSE_ESCAPE) == 0)
                    {
                        // Escape from either control leaves the screen, whatever the source.
                        Singletons.client.handleGUIEvent(GUIEvent.Return);
                    }
                }
            }
            else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN)
            {
                // Lets scroll keys move the text while the return button keeps focus.
                if (gfx.getFocusOwner() is ButtonAnim && ScrollBarAnim.isScrollKey(e.getKey().keyCode))
                    textArea.handleInputEvent(e);
            }
            else if (e.getID() == InputEvent.MOUSE_PRESSED)
            {
                // Mouse button codes 6 and 7 are forwarded under the same focus condition.
                if ((e.getButton() == 7 || e.getButton() == 6) && gfx.getFocusOwner() is ButtonAnim)
                    textArea.handleInputEvent(e);
            }
            else if (e.getID() == InputEvent.FOCUS_LOST)
            {
                if (gfx.getFocusRequester() == null)
                    gfx.cancelFocusRequest();
            }
        }
    }
}
