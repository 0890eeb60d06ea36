/*
 * Shows a full-screen terms-of-use and privacy text in a scrollable text area, with a single
 * return button. The screen is built hidden and is revealed through setVisible. The text is
 * assembled once in a static field whose initializer calls the two platform helpers, so
 * Singletons.client must exist before this class is first used; mobile and console clients get the
 * shorter wording. handleInputEvent routes action, key, mouse and focus events from both children.
 * The return button or an escape traversal sends GUIEvent.Return to the client, traversal swaps
 * focus between the two controls, and scroll input arriving while the button holds focus is passed
 * on to the text area.
 */
using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Gfx;

namespace Rogue.Gfx.Screens {
    public class TermsScreen : LayerAnim, InputListener {
        private TextAreaAnim textArea;
        private ButtonAnim returnButton;
        
        /// <summary>
        /// Evaluated once at class initialization, so the platform-dependent paragraphs reflect the
        /// client at that moment and are never rebuilt later.
        /// </summary>
        private static string TERMS_OF_USE = "All your pixels are belong to us!\n\n" +
            "By \"us\" we mean John Smith (john@studio.example), contributors and some other folks, " +
            "whom will be referred to as Jaldalin.org from now on.\n\n" + 
            "You acknowledge that this software is owned by Jaldalin.org and you are only granted a license to use " +
            "this software through the built-in user interface. " +
            "You may also publish, stream and monetize videos and screenshots captured from the game " +
            "but any other form of use is prohibited.\n" +
            getOnlineTerms() +
            "\nThis software is provided 'as is' and any express or implied warranties, including, but not limited " +
            "to, the implied warranties of merchantability and fitness for a particular purpose are disclaimed. " +
            "In no event shall Jaldalin.org be liable for any direct, indirect, incidental, special, exemplary, " +
            "or consequential damages (including, but not limited to, procurement of substitute goods or services; " +
            "loss of use, data, or profits; or business interruption) however caused and on any theory of liability, " +
            "whether in contract, strict liability, or tort (including negligence or otherwise) arising in any way " +
            "out of the use of this software, even if advised of the possibility of such damage.\n" + getPrivacyPolicy();
        
        /// <summary>
        /// Returns an empty string on mobile or console clients, which drops the online-server
        /// paragraph entirely. On other clients the paragraph begins and ends with a newline so it
        /// sits cleanly between the license and warranty paragraphs.
        /// </summary>
        private static string getOnlineTerms() {
            if (Singletons.client.isMobile() || Singletons.client.isConsole()) {
                return "";
            }
            return "\nThis software can be used to play online on a remote server " +
                "and when done so the admin of the server may delete or modify your account and character data that is stored " +
                "on the server for whatever reason.\n";
        }
        
        /// <summary>
        /// Both branches share the opening sentence. Mobile and console clients end it with a
        /// period, while other clients continue it with the offline qualifier and the server-log
        /// note.
        /// </summary>
        private static string getPrivacyPolicy() {
            string policy = "\nPrivacy Policy:\n\nPrivacy is important to Jaldalin.org and we do not collect any information while you play this game";
            if (Singletons.client.isMobile() || Singletons.client.isConsole()) {
                return policy + ".\n";
            } else {
                return policy +
                " offline. However, if you play this game on the Jaldalin.org server, your IP address is stored on the server logs when the game sends or receives data.\n";
            }
        }
        
        /// <summary>
        /// Starts hidden; setting focus and the background is left to setVisible(true), so it
        /// happens each time the screen is shown rather than at construction.
        /// </summary>
        public TermsScreen() : base("TermsScreen", 0, 0, Jaldalin.Gfx.Anims.LayerType.Screen, Align.TopLeft) {
            setVisible(false);
            
            // Image index 3 of the screen-title sheet, placed 360 units above the centre.
            ImageAnim titleImage = new ImageAnim("TitleImage", ImageDefines.getScreenTitles(), 0, -360, 1, 10, Align.Center);
            titleImage.setImageIndex(3, 0, 0);
            addChild(titleImage);

            // The screen registers as this area's listener so that the area's traversal events
            // come back here and can move focus to the button.
            textArea = new TextAreaAnim("TextArea", null, 0, 0, 800, 20, FontDefines.DEFAULT_FONT, 26, Align.Center);
            textArea.addInputListener(this);
            textArea.setTintColor(ColorDefines.CREDITS);
            textArea.setText(TERMS_OF_USE);
            textArea.setEnabled(true);
            addChild(textArea);
            
            returnButton = new ButtonAnim("ReturnButton", null, 0, 340, 300, FontDefines.DEFAULT_FONT, 26, Align.Center);
            returnButton.addInputListener(this);
            returnButton.setText(Localization.getString(StrCat.Buttons, "Return"));
            returnButton.setEnabled(true);
            addChild(returnButton);
            
            // Scales the whole layer, children included, by 1.5 on retina displays.
            if (Singletons.RETINA) {
                setScale(1.5f, true);
            }
        }
        
        /// <summary>
        /// Focus goes to the return button on every show, so scroll keys and mouse buttons 6 and 7
        /// are forwarded to the text area by handleInputEvent from the start.
        /// </summary>
        public override void setVisible(bool visible) {
            base.setVisible(visible);
            if (visible) {
                AnimObject.gfx.requestFocus(returnButton);
                Singletons.client.setBackground(Background.LoginScreen);
            }
        }
        
        public void handleInputEvent(InputEvent e) {
            if (e.getID() == InputEvent.ACTION_EVENT) {
                string actionCommand = e.getText();
                // A null command is a plain activation; only one coming from the return button
                // leaves the screen.
                if (actionCommand == null) {
                    if (e.getSource() == returnButton) {
                        Singletons.client.handleGUIEvent(GUIEvent.Return);
                    }
                } else if (actionCommand.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0) {
                    if (e.getSource() == textArea) {
                        AnimObject.gfx.requestFocus(returnButton);
                    } else if (e.getSource() == returnButton) {
                        AnimObject.gfx.requestFocus(textArea);
                    }
                } else if (actionCommand.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0) {
                    if (e.getSource() == textArea) {
                        AnimObject.gfx.requestFocus(returnButton);
                    } else if (e.getSource() == returnButton) {
                        AnimObject.gfx.requestFocus(textArea);
                    }
                } else if (actionCommand.CompareTo(AnimObject.FOCUS_TRAVERSE_ESCAPE) == 0) {
                    Singletons.client.handleGUIEvent(GUIEvent.Return);
                }
            } else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN) {
                // Scroll keys pressed or held while a button owns focus are forwarded, so the text
                // scrolls without the text area needing focus.
                if (AnimObject.gfx.getFocusOwner() is ButtonAnim && ScrollBarAnim.isScrollKey(e.getKey().keyCode)) {
                    textArea.handleInputEvent(e);
                }
            } else if (e.getID() == InputEvent.MOUSE_PRESSED) {
                // Mouse buttons 6 and 7 are forwarded under the same button-focus condition.
                if ((e.getButton() == 7 || e.getButton() == 6) && AnimObject.gfx.getFocusOwner() is ButtonAnim) {
                    textArea.handleInputEvent(e);
                }
            } else if (e.getID() == InputEvent.FOCUS_LOST) {
                if (AnimObject.gfx.getFocusRequester() == null) {
                    AnimObject.gfx.cancelFocusRequest();
                }
            }  
        }
    }
}
