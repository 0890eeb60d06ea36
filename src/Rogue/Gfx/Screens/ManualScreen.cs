/*
 * Shows the game manual as a two-page spread inside a window, and the player steps through 67
 * spreads with a horizontal scroll bar or by clicking the left or right page. The constructor
 * works out, for every spread, which texture each page shows. updatePages reads the scroll bar's
 * first line and loads the matching texture and frame into both pages. handleInputEvent sends page
 * clicks, scroll-bar events and forwarded scroll keys into that one update path. The Return button
 * is the only focus target, and both it and Escape send GUIEvent.Return to the client.
 */
using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Screens
{
    public class ManualScreen : LayerAnim, InputListener
    {
		private int PAGE_INDEXES;
		private int[] leftIndexes, rightIndexes;
		
        private ImageAnim leftPage, rightPage;
        private ScrollBarAnim scrollBar;
        private ButtonAnim returnButton;

        public ManualScreen() : base("ManualScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
        {
            // The hidden branch of the setVisible override only stops music and uses no child
            // fields, which is why the constructor can call it before the children are built.
            setVisible(false);

            WindowAnim windowAnim = new WindowAnim("WindowAnim", "rogue/images/interface/manualWindow", 0, -6, 1152, 824, AnimObject.Align.Center);
			addChild(windowAnim);
			ImageAnim imageAnim = new ImageAnim("WindowTitle", ImageDefines.getScreenTitles(), 0, -50, 1, 10, AnimObject.Align.Top);
			imageAnim.setImageIndex(4, 0);
			windowAnim.addChild(imageAnim);
			
			// Each texture holds three page frames and each spread shows two consecutive frames,
			// so spread i shows frames 2i and 2i+1 of the whole sequence, counted three frames per
			// texture.
			PAGE_INDEXES = 67;
			leftIndexes = new int[PAGE_INDEXES];
			rightIndexes = new int[PAGE_INDEXES];
			
			ImageAnim imageAnim2;
			int j = 0;
			// The left texture number advances except on spreads where i % 3 == 1, giving
			// 0,0,1,2,2,3,4,4…, so spread 1's left half stays on page0 (frame 2).
			for (int i = 0; i < PAGE_INDEXES; i++)
			{
				if (i > 0 && i % 3 != 1) { j++; }
				leftIndexes[i] = j;
			}
			
			int k = 0;
			// The right texture number advances except where i % 3 == 2, giving 0,1,1,2,3,3,4…;
			// spread 1's right half is page1 frame 0 and spread 2's is page1 frame 2.
			for (int i = 0; i < PAGE_INDEXES; i++)
			{
				if (i > 0 && i % 3 != 2) { k++; }
				rightIndexes[i] = k;
			}
			
			leftPage = new ImageAnim("LeftPage", Localization.isChinese() ? "rogue/manual/Chinese/page0" : "rogue/manual/page0", 32, 32, 3, 1, AnimObject.Align.TopLeft);
			leftPage.addInputListener(this);
			leftPage.setClickable(true);
			leftPage.setImageIndex(0, 0);
			windowAnim.addChild(leftPage);
			
			rightPage = new ImageAnim("RightPage", Localization.isChinese() ? "rogue/manual/Chinese/page0" : "rogue/manual/page0", 32, 32, 3, 1, AnimObject.Align.TopRight);
			rightPage.addInputListener(this);
			rightPage.setClickable(true);
			rightPage.setImageIndex(1, 0);
			windowAnim.addChild(rightPage);
			
			imageAnim2 = null;
			
			imageAnim2 = new ImageAnim("ManualPatch", "rogue/images/interface/manualPatch", 29, 50, 1, 1, AnimObject.Align.TopLeft);
			windowAnim.addChild(imageAnim2);
			
			imageAnim2 = new ImageAnim("ManualPatch", "rogue/images/interface/manualPatch", 563, 50, 1, 1, AnimObject.Align.TopLeft);
			windowAnim.addChild(imageAnim2);
			
			imageAnim2 = new ImageAnim("ManualPatch", "rogue/images/interface/manualPatch", 29, 50, 1, 1, AnimObject.Align.TopRight);
			windowAnim.addChild(imageAnim2);
			
			imageAnim2 = new ImageAnim("ManualPatch", "rogue/images/interface/manualPatch", 563, 50, 1, 1, AnimObject.Align.TopRight);
			windowAnim.addChild(imageAnim2);
			
			// There is one line per spread and the view range is one, so the first line is the
			// current spread index and the last valid line is 66.
			scrollBar = new ScrollBarAnim("ScrollBar", null, 0, 16, 1120, ScrollBarAnim.Axis.Horizontal, AnimObject.Align.Bottom);
			scrollBar.setLineCount(PAGE_INDEXES);
			scrollBar.setViewRange(1);
			scrollBar.setFirstLine(0);
			scrollBar.addInputListener(this);
			windowAnim.addChild(scrollBar);

			returnButton = new ButtonAnim("ReturnButton", null, 0, 442, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			returnButton.addInputListener(this);
			returnButton.setText(Localization.getString(StrCat.Buttons, "Return"));
			addChild(returnButton);
			
			if (Singletons.RETINA) setScale(1.5f, true);
        }
		
		public override void setEnabled(bool enabled)
		{
			setEnabled(enabled, true);
			setOpacity(enabled ? 1.0f : 0.5f, true);
		}

        public override void setVisible(bool visible)
        {
            base.setVisible(visible);
            
            if (visible)
			{
				setEnabled(true);
			    gfx.requestFocus(returnButton);
				SoundDefines.playMusic(Music.MenuScreen);
				Singletons.client.setBackground(Background.LoginScreen);
            }
            else
            {
				SoundDefines.stopMusic();
            }
        }
		
		private void updatePages()
		{
			int i = scrollBar.getFirstLine();
			// Frame picks by i % 3: 0 gives left 0 and right 1, 1 gives left 2 and right 0, 2
			// gives left 1 and right 2. With the texture tables, spread 4 shows page2 frame 2 and
			// page3 frame 0.
			int j = ((i % 3) == 0) ? 0 : ((i % 3) == 1) ? 2 : 1;
			int k = ((i % 3) == 0) ? 1 : ((i % 3) == 1) ? 0 : 2;
			string s = Localization.isChinese() ? "rogue/manual/Chinese/page" : "rogue/manual/page";
			
            leftPage.setTexture(s + leftIndexes[i], false);
            leftPage.setImageIndex(j, 0);
            rightPage.setTexture(s + rightIndexes[i], true);
            rightPage.setImageIndex(k, 0);
		}

        public void handleInputEvent(InputEvent e)
        {
            if (e.getID() == InputEvent.ACTION_EVENT)
            {
                string s = e.getText();
                if (s == null)
                {
                    if (e.getSource() == returnButton)
						Singletons.client.handleGUIEvent(GUIEvent.Return);
                }
                else if (s.CompareTo(FOCUS_TRAVERSE_FORWARD) == 0)
				{
					gfx.requestFocus(returnButton);
				}
                else if (s.CompareTo(FOCUS_TRAVERSE_BACKWARD) == 0)
				{
					gfx.requestFocus(returnButton);
				}
				else if (s.CompareTo(FOCUS_TRAVERSE_ESCAPE) == 0)
				{
					Singletons.client.handleGUIEvent(GUIEvent.Return);
				}
			}
            else if (e.getID() == InputEvent.BAR_SCROLLED)
            {
                updatePages();
            }
            else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_RELEASED)
            {
				// Scroll keys are passed to the scroll bar only while a button holds focus, and on
				// this screen that button is Return.
				if (gfx.getFocusOwner() is ButtonAnim && ScrollBarAnim.isScrollKey(e.getKey().keyCode))
				{
					scrollBar.handleInputEvent(e);
				}
			}
			else if (e.getID() == InputEvent.MOUSE_HELD_DOWN || e.getID() == InputEvent.MOUSE_RELEASED)
			{
				if (e.getButton() == InputEvent.LEFT_BUTTON)
				{
					if (e.getSource() == leftPage)
					{
						// A left-page click steps back one spread and a right-page click steps
						// forward one, kept between 0 and line count minus 1 (66); the pages are
						// then redrawn directly.
						if (scrollBar.getFirstLine() > 0)
						{
							scrollBar.setFirstLine(scrollBar.getFirstLine() - 1);
							updatePages();
						}
					}
					else if (e.getSource() == rightPage)
					{
						if (scrollBar.getFirstLine() < scrollBar.getLineCount() - 1)
						{
							scrollBar.setFirstLine(scrollBar.getFirstLine() + 1);
							updatePages();
						}
					}
				}
			}
            else if (e.getID() == InputEvent.MOUSE_RELEASED)
            {
				gfx.requestFocus(returnButton);
            }
			else if (e.getID() == InputEvent.FOCUS_LOST)
			{
				if (gfx.getFocusRequester() == null) gfx.cancelFocusRequest();
			}
        }
    }
}
