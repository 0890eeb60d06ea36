using System.Collections.Generic;

using UnityEngine;

using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;

using Rogue.Logic;
using Rogue.Logic.Knowledge;

namespace Rogue.Gfx.Windows {
    ///
    /// <summary>
    /// A GiftWindow displays the Player's skill tree and their progress towards
    /// understanding each of the Dark Matter gifts.
    /// </summary>
    /// <seealso cref="Rogue.Gfx.Windows.SpellbookWindow"/>
    /// <seealso cref="Jaldalin.Gfx.Anims.WindowAnim"/>
    /// <seealso cref="Jaldalin.Gfx.AnimObject"/>
    /// <seealso cref="Jaldalin.Gfx.AnimListener"/>
    /// <seealso cref="Jaldalin.Gfx.InputEvent"/>
    ///
    public class GiftWindow: WindowAnim, AnimListener, InputListener {

        ///
        /// <summary>
        /// The texture that is rendered for each gift link.
        /// </summary>
        
        public static Texture2D[] LINK_TEXTURES = AnimObject.loadTextures("rogue/images/interface/gifts/link", 20);

        ///
        /// <summary>
        /// The textures that are rendered for each small gift.
        /// </summary>
        
        public static Texture2D[] SMALL_TEXTURES = AnimObject.loadTextures("rogue/images/interface/gifts/smallGift", 5);

        ///
        /// <summary>
        /// The textures that are rendered for each large gift.
        /// </summary>
        
        public static Texture2D[] LARGE_TEXTURES = AnimObject.loadTextures("rogue/images/interface/gifts/largeGift",  17);

        ///
        /// <summary>
        /// A two-dimensional array of rows and columns.
        /// </summary>
        /// <term><description>Item</description></term>
        /// <term><description></description></term>
        /// <item><description>Texture</description><description>The index
        ///       of the link texture, or -1 for no link</description></item>
        /// <item><description>X</description><description>The x-position</description></item>
        /// <item><description>Y</description><description>The y-position</description></item>
        /// <item><description>Requirement</description>
        ///       <description>The gift that must be understood in order to
        ///       place this gift</description></item>
        /// <item><description>LeftOption</description>
        ///       <description>A gift that depends on this gift</description></item>
        /// <item><description>RightOption</description>
        ///       <description>A gift that depends on this gift</description></item>
        ///
        
        private static int[,] LINKS = {
            { -1, -1, -1, -1,  0, -1 },
            { 11, 730,  306,  0,  2, -1 },
            { 18, 668,  304,  1,  3, -1 },
            { 19, 644,  244,  2,  4,  6 },
            { 16, 668,  220,  3,  5, -1 },
            { 14, 702,  242,  4, -1, -1 },
            {  3, 602,  178,  3,  7,  8 },
            {  9, 602,  118,  6, -1, -1 },
            {  1, 514,  169,  6,  9, 10 },
            {  7, 446,  118,  8, -1, -1 },
            {  5, 446,  178,  8, 45, -1 },
            {  5, 798,  306,  0, 12, -1 },
            { 18, 860,  304, 11, 13, -1 },
            { 17, 920,  244, 12, 14, 16 },
            { 16, 860,  220, 13, 15, -1 },
            { 13, 858,  242, 14, -1, -1 },
            {  2, 922,  178, 13, 17, 18 },
            {  7, 926,  118, 16, -1, -1 },
            {  1, 994,  169, 16, 19, 20 },
            {  9, 1082,  118, 18, -1, -1 },
            { 11, 1082,  178, 18, 50, -1 },
            {  9, 730,  374,  0, 22, -1 },
            { 16, 668,  412, 21, 23, -1 },
            { 19, 644,  436, 22, 24, 26 },
            { 18, 668,  496, 23, 25, -1 },
            { 15, 702,  470, 24, -1, -1 },
            {  2, 602,  498, 23, 27, 28 },
            { 11, 602,  562, 26, -1, -1 },
            {  1, 514,  553, 26, 29, 30 },
            {  5, 446,  562, 28, -1, -1 },
            {  7, 446,  502, 28, 45, -1 },
            {  7, 798,  374,  0, 32, -1 },
            { 16, 860,  412, 31, 33, -1 },
            { 17, 920,  436, 32, 34, 36 },
            { 18, 860,  496, 33, 35, -1 },
            { 12, 858,  470, 34, -1, -1 },
            {  3, 922,  498, 33, 37, 38 },
            {  5, 926,  562, 36, -1, -1 },
            {  1, 994,  553, 36, 39, 40 },
            { 11, 1082,  562, 38, -1, -1 },
            {  9, 1082,  502, 38, 50, -1 },
            { 10, 705,  361,  0, 42, -1 },
            {  1, 610,  361, 41, 43, 44 },
            {  7, 542,  310, 42, 45, -1 },
            {  5, 542,  370, 42, 45, -1 },
            { -1, -1, -1, -1, -1, -1 }, // Placeholder for link number 45
            {  6, 807,  361,  0, 47, -1 },
            {  1, 898,  361, 46, 48, 49 },
            {  9, 986,  310, 47, 50, -1 },
            { 11, 986,  370, 47, 50, -1 },
            { -1, -1, -1, -1, -1, -1 }, // Placeholder for link number 50
            {  4, 784,  283, 0, 52, -1 },
            {  0, 784,  186, 51, 53, -1 },
            {  8, 784, 97, 52, -1, -1 },
            {  8, 784, 385,  0, 55, -1 },
            {  0, 784, 474, 54, 56, -1 },
            {  4, 784, 571, 55, -1, -1 }
        };

        ///
        /// <summary>
        /// A two-dimensional array of rows and columns.
        /// </summary>
        /// <term><description>Item</description></term>
        /// <term><description></description></term>
        /// <item><description>Size</description><description>(0 for small, 1
        ///       for large)</description></item>
        /// <item><description>Texture</description>
        ///       <description>The index of the small or large gift
        ///       texture</description></item>
        /// <item><description>X</description><description>The x-position</description></item>
        /// <item><description>Y</description><description>The y-position</description></item>
        ///
        
        private static int[,] SLOTS = {
            { 1, 0, 766, 342 },
            { 0, 0, 708, 284 },
            { 0, 0, 644, 284 },
            { 0, 0, 644, 220 },
            { 0, 0, 708, 220 },
            { 1, 5, 670, 246 },
            { 0, 1, 580, 156 },
            { 1, 6, 638, 86 },
            { 0, 4, 484, 156 },
            { 1, 7, 414, 86 },
            { 1, 4, 414, 214 },
            { 0, 0, 836, 284 },
            { 0, 0, 900, 284 },
            { 0, 0, 900, 220 },
            { 0, 0, 836, 220 },
            { 1, 8, 862, 246 },
            { 0, 1, 964, 156 },
            { 1, 9, 894, 86 },
            { 0, 0, 1060, 156 },
            { 1, 10, 1118, 86 },
            { 1, 4, 1118, 214 },
            { 0, 0, 708, 412 },
            { 0, 0, 644, 412 },
            { 0, 0, 644, 476 },
            { 0, 0, 708, 476 },
            { 1, 11, 670, 438 },
            { 0, 1, 580, 540 },
            { 1, 12, 638, 598 },
            { 0, 1, 484, 540 },
            { 1, 13, 414, 598 },
            { 1, 4, 414, 470 },
            { 0, 0, 836, 412 },
            { 0, 0, 900, 412 },
            { 0, 0, 900, 476 },
            { 0, 0, 836, 476 },
            { 1, 11, 862, 438 },
            { 0, 1, 964, 540 },
            { 1, 15, 894, 598 },
            { 0, 4, 1060, 540 },
            { 1, 16, 1118, 598 },
            { 1, 4, 1118, 470 },
            { 0, 2, 676, 348 },
            { 0, 2, 580, 348 },
            { 1, 1, 510, 278 },
            { 1, 14, 510, 406 },
            { 1, 2, 414, 342 },
            { 0, 3, 868, 348 },
            { 0, 3, 964, 348 },
            { 1, 1, 1022, 278 },
            { 1, 14, 1022, 406 },
            { 1, 3, 1118, 342 },
            { 0, 0, 772, 252 },
            { 0, 0, 772, 156 },
            { 1, 0, 766, 54 },
            { 0, 0, 772, 444 },
            { 0, 0, 772, 540 },
            { 1, 0, 766, 630 }
        };

        ///
        /// <summary>
        /// A two-dimensional array of rows and columns.
        /// </summary>
        /// <term><description>Item</description></term>
        /// <term><description></description></term>
        /// <item><description>Up-left</description><description>The index of
        ///       the slot to the north-west</description></item>
        /// <item><description>Up</description><description>The index of the
        ///       slot to the north</description></item>
        /// <item><description>Up-right</description><description>The index of
        ///       the slot to the north-east</description></item>
        /// <item><description>Right</description><description>The index of the
        ///       slot to the east</description></item>
        /// <item><description>Down-right</description><description>The index of
        ///       the slot to the south-east</description></item>
        /// <item><description>Down</description><description>The index of the
        ///       slot to the south</description></item>
        /// <item><description>Down-left</description><description>The index of
        ///       the slot to the south-west</description></item>
        /// <item><description>Left</description><description>The index of the
        ///       slot to the west</description></item>
        ///
        
        private static int[,] INDEXES = {
            {  1, 51, 11, 46, 31, 54, 21, 41 },
            {  5,  4, 51, 11,  0, 21, 41,  2 },
            { -1,  3,  5,  1, 41, 22, 42, 43 },
            {  6,  7, -1,  4,  5,  2, -1, 10 },
            { -1, -1, 52, 14, 51,  1,  5,  3 },
            {  3, -1,  4, 51,  1, 41,  2, -1 },
            { -1, -1,  7, 52,  3, 42, 43,  8 },
            { -1, -1, 53, 53, 52,  3,  6,  9 },
            {  9, -1, -1,  6, -1, 43, 10, -1 },
            { -1, -1, -1,  7,  8, 10, -1, -1 },
            { -1,  9,  8,  3, 43, 45, -1, -1 },
            { 51, 14, 15, 12, 46, 31,  0,  1 },
            { 15, 13, -1, 48, 47, 32, 46, 11 },
            { -1, 17, 16, 20, -1, 12, 15, 14 },
            { 52, -1, -1, 13, 15, 11, 51,  4 },
            { 14, -1, 13, -1, 12, 54, 11, 51 },
            { 17, -1, -1, 18, 48, 47, 13, 52 },
            { 53, -1, -1, 19, 16, 13, 52, 53 },
            { -1, -1, 19, -1, 20, 48, -1, 16 },
            { -1, -1, -1, -1, -1, 20, 18, 17 },
            { 18, 19, -1, -1, -1, 50, 48, 13 },
            { 41,  1,  0, 31, 54, 24, 25, 22 },
            { 42,  2, 41, 21, 25, 23, -1, 44 },
            { -1, 22, 25, 24, -1, 27, 26, 30 },
            { 25, 21, 54, 34, 55, -1, -1, 23 },
            { 22, 41, 21, 54, 24, -1, 23, -1 },
            { 44, 42, 23, 55, 27, -1, -1, 28 },
            { 26, 23, 55, 56, 56, -1, -1, 29 },
            { 30, 44, -1, 26, -1, -1, 29, -1 },
            { -1, 30, 28, 27, -1, -1, -1, -1 },
            { -1, 45, 44, 23, 28, 29, -1, -1 },
            {  0, 11, 46, 32, 35, 34, 54, 21 },
            { 46, 12, 47, 49, -1, 33, 35, 31 },
            { 35, 32, -1, 40, 36, 37, -1, 34 },
            { 54, 31, 35, 33, -1, -1, 55, 24 },
            { 31, 46, 32, -1, 33, -1, 34, 54 },
            { 33, 47, 49, 38, -1, -1, 37, 55 },
            { 55, 33, 36, 39, -1, -1, 56, 56 },
            { -1, 49, 40, -1, 39, -1, -1, 36 },
            { 38, 40, -1, -1, -1, -1, -1, 37 },
            { 49, 50, -1, -1, -1, 39, 38, 33 },
            {  2,  5,  1,  0, 21, 25, 22, 42 },
            { 43,  6,  2, 41, 22, 26, 44, 45 },
            { 10,  8,  6,  2, 42, 44, 45, -1 },
            { 45, 43, 42, 22, 26, 28, 30, -1 },
            { -1, 10, 43, 42, 44, 30, -1, -1 },
            { 11, 15, 12, 47, 32, 35, 31,  0 },
            { 12, 16, 48, 50, 49, 36, 32, 46 },
            { 16, 18, 20, -1, 50, 49, 47, 12 },
            { 47, 48, 50, -1, 40, 38, 36, 32 },
            { 48, 20, -1, -1, -1, 40, 49, 47 },
            {  4, 52, 14, 15, 11,  0,  1,  5 },
            {  7, 53, 17, 16, 14, 51,  4,  6 },
            { -1, -1, -1, 17, 17, 52,  7,  7 },
            { 21,  0, 31, 35, 34, 55, 24, 25 },
            { 24, 54, 34, 36, 37, 56, 27, 26 },
            { 27, 55, 37, 37, -1, -1, -1, 27 }
        };
        
        ///
        /// <summary>
        /// The width in pixels in which to wrap the description text.
        /// </summary>
        
        private const int WRAP_WIDTH = 340;

        ///
        /// <summary>
        /// An animation that displays the number of remaining SoulFragments
        /// that the PlayerEntity has to distribute.
        /// </summary>
        
        private TextAnim fragmentText;

        ///
        /// <summary>
        /// An animation containing the window's title image.
        /// </summary>
        
        private ImageAnim windowTitle;

        ///
        /// <summary>
        /// An animation containing the description of the gift that the mouse
        /// is hovering.
        /// </summary>
        
        private TextAnim description;

        ///
        /// <summary>
        /// ImageAnims for the links in the Gift tree.
        /// </summary>
        
        private ImageAnim[] links;

        ///
        /// <summary>
        /// ImageAnims for the clickable gifts in the Gift tree.
        /// </summary>
        
        private ImageAnim[] slots;

        ///
        /// <summary>
        /// The button that applies a status effect to the player and closes
        /// the window.
        /// </summary>

        private ButtonAnim flipButton;

        ///
        /// <summary>
        /// The button to reset the selected gifts back to what was previously
        /// saved.
        /// </summary>

        private ButtonAnim resetButton;

        ///
        /// <summary>
        /// The button to save the selected gifts.
        /// </summary>

        private ButtonAnim saveButton;
        
        ///
        /// <summary>
        /// A Mutator which moves the window from the top of the screen to the
        /// center.
        /// </summary>
        
        private Mutator mover;

        ///
        /// <summary>
        /// A Mutator which blends out the window.
        /// </summary>
        
        private Mutator blender;
        
        ///
        /// <summary>
        /// Whether or not this window is shown.
        /// </summary>
        
        private bool shown;

        ///
        /// <summary>
        /// The PlayerEntity's Gift tree.
        /// </summary>
        
        private Gifts gifts;

        ///
        /// <summary>
        /// The Gift tree slot that is being hovered over.
        /// </summary>
        
        private int slot;

        ///
        /// <summary>
        /// The slot that had keyboard focus before the flip, reset, or save
        /// button received keyboard focus.
        /// </summary>
        
        private int focusedSlot;
        
        
        ///
        /// <summary>
        /// Default constructor; creates a GiftWindow.
        /// </summary>
        /// <param name="x">    The x-coordinate of the window to show at	    </param>
        /// <param name="y">    The y-coordinate of the window to show at	    </param>
        ///
        /// <example>
        /// The following example creates a GiftWindow at position (200, 300)
        /// <code>
        /// GiftWindow gifts = new GiftWindow(200, 300);
        /// </code>
        /// </example>
        ///
        
        public GiftWindow(int x, int y)
            : base("GiftWindow", null, x, y, 1220, 732, AnimObject.Align.Center) {
            this.setFocusable(true);
            this.setZOffset(0.7f);
            ImageAnim icon = new ImageAnim("FragmentIcon",
                "rogue/images/interface/gifts/fragmentIcon", 15, -45,
                AnimObject.Align.TopLeft);
            this.addChild(icon);
            this.fragmentText = new TextAnim("FragmentText", 60, 0, null,
                FontDefines.DEFAULT_FONT, 30, AnimObject.Align.Left);
            this.fragmentText.setTintColor(ColorDefines.GOLD);
            icon.addChild(this.fragmentText);
            this.windowTitle = new ImageAnim("WindowTitle",
                "rogue/images/interface/gifts/giftTitles", 92, 40, 1, 2,
                AnimObject.Align.TopLeft);
            this.addChild(this.windowTitle);
            this.description = new TextAnim("Description", 50, 150, null,
                FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopLeft);
            this.description.setTintColor(ColorDefines.ORANGE);
            this.addChild(this.description);
			int ix;
			
			// The link ImageAnim for row ix keeps index ix; rows with texture -1 are left null.
			int numLinks = LINKS.GetLength(0);
			this.links = new ImageAnim[numLinks];
			for (ix = 0; ix < numLinks; ++ix) {
				int index = LINKS[ix, 0];
				if (index >= 0) {
					int texture;
					// Link textures 1, 6, 10, 16 and 18 get the (1, 2) argument pair and all
					// others (2, 1). updateAnims switches links only between frames 0 and 1.
					switch (index) {
						case 1:
						case 6:
						case 10:
						case 16:
						case 18:
							texture = 1;
							break;
						default:
							texture = 2;
							break;
					}
					int imageIndex;
					switch (index) {
						case 1:
						case 6:
						case 10:
						case 16:
						case 18:
							imageIndex = 2;
							break;
						default:
							imageIndex = 1;
							break;
					}
					this.links[ix] = new ImageAnim("Link" + ix,
						LINK_TEXTURES[index], LINKS[ix, 1], LINKS[ix, 2], texture,
						imageIndex, AnimObject.Align.TopLeft);
					this.addChild(this.links[ix]);
				}
			}
			
			int numSlots = SLOTS.GetLength(0);
			this.slots = new ImageAnim[numSlots];
			for (ix = 0; ix < numSlots; ++ix) {
				Texture2D texture;
				if (SLOTS[ix, 0] == 1) {
					texture = LARGE_TEXTURES[SLOTS[ix, 1]];
				}
				else {
					texture = SMALL_TEXTURES[SLOTS[ix, 1]];
				}
				// Every slot is created with the (1, 4) arguments, which gives the four frames
				// that hiliteSlot and updateAnims switch between.
				this.slots[ix] = new ImageAnim("Slot" + ix, texture, SLOTS[ix, 2],
					SLOTS[ix, 3], 1, 4, AnimObject.Align.TopLeft);
				this.slots[ix].addInputListener(this);
				this.slots[ix].setClickable(true);
				this.addChild(this.slots[ix]);
			}
			
			this.flipButton = new ButtonAnim("FlipButton", null, 25, 135, 240,
				FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomLeft);
			this.flipButton.setText(Localization.getString(StrCat.Buttons,
				"Flip the finger"));
			this.flipButton.setArrowsDisabled(true);
			this.flipButton.addInputListener(this);
			this.addChild(this.flipButton);

			this.resetButton = new ButtonAnim("ResetButton", null, 25, 80, 240,
				FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomLeft);
			this.resetButton.setText(Localization.getString(StrCat.Buttons,
				"Reset changes"));
			this.resetButton.setArrowsDisabled(true);
			this.resetButton.addInputListener(this);
			this.addChild(this.resetButton);

			this.saveButton = new ButtonAnim("SaveButton", null, 25, 25, 240,
				FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomLeft);
			this.saveButton.setText(Localization.getString(StrCat.Buttons,
				"Save changes"));
			this.saveButton.setArrowsDisabled(true);
			this.saveButton.addInputListener(this);
			this.addChild(this.saveButton);

			this.mover = new Mutator(this);
			// With RETINA the window is scaled by 1.3, so the start height and the bounce offsets
			// are scaled too: 20, -10 and 5 instead of 16, -8 and 4.
			if (Singletons.RETINA) {
				this.setScale(1.3f, false);
				this.mover.addMutation(new Mutation(300L, new Position(x,
					(int) (-screenHeight * 1.3f)), new Position(0, y + 20),
					Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(100L, new Position(x,
					y + 20), new Position(0, y - 10), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(50L, new Position(x, y - 10),
					new Position(0, y + 5), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(50L, new Position(x, y + 5),
					new Position(0, y), Mutation.Movement.Linear));
			} else {
				// The window drops in from above the screen in 300 ms, overshoots by 16, springs
				// back 8 above the target, then settles through +4 to y, for 500 ms in all.
				this.mover.addMutation(new Mutation(300L, new Position(x,
					-screenHeight), new Position(0, y + 16),
					Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(100L, new Position(x, y + 16),
					new Position(0, y - 8), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(50L, new Position(x, y - 8),
					new Position(0, y + 4), Mutation.Movement.Linear));
				this.mover.addMutation(new Mutation(50L, new Position(x, y + 4),
					new Position(0, y), Mutation.Movement.Linear));
			}
			this.blender = new Mutator(this);
			// The fade runs from opacity 1 to 0 in 300 ms. Its end is handled in handleAnimEvent.
			this.blender.addMutation(new Mutation(300L, 1.0f, 0.0f));
            this.gifts = new Gifts();
            // -1 means no slot is highlighted, so the first hiliteSlot call has no old slot to
            // restore.
            this.slot = -1;
            this.addAnimListener(this);
        }
        
        ///
        /// <summary>
        /// Returns whether this GiftWindow is shown or hidden. Note that this
        /// should be checked instead of simply calling "isVisible()" because
        /// there may be a delay when hiding the window.
        /// </summary>
        /// <returns>	True if this GiftWindow is shown, false otherwise.	    </returns>
        ///
        
        public bool isShown() {
            return this.shown;
        }

        ///
        /// <summary>
        /// Sets the opacity of this and all nested child AnimObjects to that
        /// specified. Opacity is a percentage between 0 and 1, 0 is completely
        /// transparent, 1 is completely opaque.
        /// </summary>
        /// <value>	The opacity as a value between 0 and 1		    </value>
        ///
        /// <example>
        /// The following example sets the opacity of this animation to 50%.
        /// <code>
        /// AnimObject object;
        /// object.setOpacity(0.5f);
        /// </code>
        /// </example>
        ///
        
        public override void setOpacity(float opacity) {
            base.setOpacity(opacity);
            // The children are listed recursively, so nested animations such as the fragment text
            // inside its icon fade along with the window.
            List<AnimObject> children = this.listChildren(true);
            for (int ix = 0; ix < children.Count; ++ix) {
                children[ix].setOpacity(opacity);
            }
        }
        
        ///
        /// <summary>
        /// Hilites the given gift in the Gift tree.
        /// </summary>
        /// <param name="slot">    The index of the gift to hilite		    </param>
        ///
        
        public void hiliteSlot(int slot) {
            // Selecting the slot that is already highlighted does nothing, with no sound and no
            // redraw.
            if (this.slot != slot) {
                if (this.slot >= 0) {
                    // The old slot goes back to its plain frame, held or not held, before the
                    // highlight moves.
                    if (this.gifts.contains(BitDefines.BITSL[this.slot])) {
                        this.slots[this.slot].setImageIndex(2, 0, 0);
                    } else {
                        this.slots[this.slot].setImageIndex(0, 0, 0);
                    }
                }
                this.slot = slot;
                SoundDefines.playSound(Sound.SelectSpell);
                // -1 means a button has focus and no slot is highlighted. The description keeps
                // its last text in that case.
                if (slot == -1) {
                    return;
                }
                if (this.gifts.contains(BitDefines.BITSL[this.slot])) {
                    this.slots[this.slot].setImageIndex(3, 0, 0);
                } else {
                    this.slots[this.slot].setImageIndex(1, 0, 0);
                }
				if (this.slot >= 0) {
					this.description.setText(Gifts.getDesc(BitDefines.BITSL[this.slot]), WRAP_WIDTH);
				}
            }
        }
        
        ///
        /// <summary>
        /// Toggles the Gift that is currently slected.
        /// </summary>
        ///
        
        public void toggleGift() {
            // The slot index doubles as the row in LINKS, so both tables must keep the same row
            // order; SLOTS and LINKS each hold 57 rows.
            if (this.slot >= 0 && this.slot < this.slots.Length) {
                // Is this a slot that requires another gift to be known
                // before it can be added to the tree?
                int requirement = LINKS[slot, 3];
                if (requirement >= 0) {
                    // Yes its a requirement; is the requirement not
                    // understood? then we can't toggle it
                    if (!this.gifts.contains(BitDefines.BITSL[requirement])) {
                        return;
                    }
                } else
                // This slot has no requirement, is this slot requiring
                // the combo?
                if (this.slot == 45) {
                    // All four gifts leading to this slot must be understood
                    if (!this.gifts.contains(1024L) ||
                        !this.gifts.contains(1073741824L) ||
                        !this.gifts.contains(8796093022208L) ||
                        !this.gifts.contains(17592186044416L)) {
                        return;
                    }
                } else
                if (this.slot == 50) {
                    // All four gifts leading to this slot must be understood
                    if (!this.gifts.contains(1048576L) ||
                        !this.gifts.contains(1099511627776L) ||
                        !this.gifts.contains(281474976710656L) ||
                        !this.gifts.contains(562949953421312L)) {
                        return;
                    }
                }
                long bit = BitDefines.BITSL[slot];
                
                // Check if this is a slot we can flip, and whether we can
                // flip it while retaining our knowledge of gifts in the
                // gift tree
                
                if (this.gifts.contains(bit)) {
                    // This is one that we do currently possess
                    // Check that we do not already own it
                    if (!Achievements.getGifts().contains(bit)) {
                        // Get informormation about this gift from the Links
                        // array
                        int paired0 = LINKS[this.slot, 4];
                        int paired1 = LINKS[this.slot, 5];
                        if ((paired0 == -1 || !this.gifts.contains(
                                BitDefines.BITSL[paired0])) &&
                            (paired1 == -1 || !this.gifts.contains(
                                BitDefines.BITSL[paired1]))) {
                            // We do not have any other gifts that depend on
                            // this gift to provide understanding to them.  This
                            // is allowed to be given up.
                            this.gifts.setBit(bit, false);
                            SoundDefines.playSound(Sound.StopGainTalent);
                        }
                    }
                } else {
                    // We are adding a Gift to our tree; check that we have
                    // any remaining acquired Gifts to use with it
                    int count = Singletons.player.getSoulFragments();
                    // Points come from the fragment total, and every set bit spends one. A new
                    // gift is added only while at least one point is left; with none left the
                    // press is ignored, with no sound.
                    if (this.gifts.getPoints(count) - gifts.getBitCount() > 0) {
                        // Knowledge of this Gift may be given add it.
                        this.gifts.setBit(bit, true);
                        SoundDefines.playSound(Sound.StartGainTalent);
                    }
                }
                // This also runs when nothing changed, for example a rejected toggle, which simply
                // redraws the current state.
                this.updateAnims();
            }
        }
        
        ///
        /// <summary>
        /// Returns the amount of points from the PlayerEntity's remaining
        /// SoulFragments.
        /// </summary>
        /// <returns>	The amount of unused skill tree points    </returns>
        ///
        
        private int getUnusedPoints() {
            int count = Singletons.player.getSoulFragments();
            // Same sum as in toggleGift: points earned minus gifts held. It stays positive only
            // while a point remains to spend.
            return this.gifts.getPoints(count) - this.gifts.getBitCount();
        }
        
        ///
        /// <summary>
        /// Shows this GiftWindow.
        /// </summary>
        ///
        
        public void show() {
            // Set the shown flag
            this.shown = true;
            // Each opening starts again from the saved set, so unsaved changes from an earlier
            // visit are dropped.
            this.gifts.setValue(Achievements.getGifts().getValue());
            Singletons.spellbookWindow.updateMobileButtons();
            
            // A window that is still fading out has shown already false and an opacity below 1. It
            // is shown again here, and the blender is stopped so it cannot hide the window once
            // more.
            if (!this.isVisible() || this.getOpacity() < 1.0f) {
                // Not visible, make it so
                this.hiliteSlot(0);
                this.updateAnims();
                
                // Start a move tween
                this.mover.stop();
                this.mover.start();

                // Stop any blending
                this.blender.stop();
                this.setOpacity(1.0f);
                this.setVisible(true);
                
                SoundDefines.playSound(Sound.ShowWindow);
            }
        }
        
        ///
        /// <summary>
        /// Hides this GiftWindow.
        /// </summary>
        ///
        
        public void hide() {
            // Unset the shown flag
            this.shown = false;
            
            // Start the blender
            this.blender.start();
            
            SoundDefines.playSound(Sound.HideWindow);
            Singletons.spellbookWindow.updateMobileButtons();
        }

        ///
        /// <summary>
        /// Updates the fragment text, the links, the slots and the buttons.
        /// </summary>
        ///
        
        public void updateAnims() {
            int fragments = Singletons.player.getSoulFragments();
            int points = this.gifts.getPoints(fragments);
            int unused = points - this.gifts.getBitCount();
            int threshold = this.gifts.getThreshold(points);
            int nextThreshold = this.gifts.getThreshold(points + 1);
            // A next threshold of zero or less is taken as no further point to earn. Otherwise the
            // text shows progress inside the current step: with threshold 10, next threshold 25
            // and 18 fragments it reads "8/15".
            if (nextThreshold > 0) {
                this.fragmentText.setText(Localization.getString(StrCat.Labels,
                    "%d/%d (%d unused)", fragments - threshold,
                    nextThreshold - threshold, unused), 0);
            } else {
                this.fragmentText.setText(Localization.getString(StrCat.Labels,
                    "Maxed Out (%d unused)", unused), 0);
            }
            // links is indexed like slots. Rows with link texture -1 (rows 0, 45 and 50) have no
            // ImageAnim and stay null, so a null check is needed.
            for (int ix = 0; ix < this.slots.Length; ++ix) {
                long bit = BitDefines.BITSL[ix];
                if (this.gifts.contains(bit)) {
                    if (this.links[ix] != null) {
                        this.links[ix].setImageIndex(1, 0, 0);
                    }
                    // Slot frames: 0 not held, 1 not held and highlighted, 2 held, 3 held and
                    // highlighted. hiliteSlot uses the same numbering.
                    this.slots[ix].setImageIndex(this.slot == ix ? 3 : 2, 0, 0);
                } else {
                    if (this.links[ix] != null) {
                        this.links[ix].setImageIndex(0, 0, 0);
                    }
                    this.slots[ix].setImageIndex(this.slot == ix ? 1 : 0, 0, 0);
                }
            }
            // Reset and Save matter only when the working set differs from the saved one. Flip is
            // always enabled.
            bool enabled = this.gifts.getValue() !=
                Achievements.getGifts().getValue();
            this.flipButton.setEnabled(true);
            this.resetButton.setEnabled(enabled);
            this.saveButton.setEnabled(enabled);
        }

		///
		/// <summary>
		/// Handles the processing of a key as though one of the move keys had
		/// been pressed.
		/// </summary>
		/// <param name="direction">	The direction of the move button		</param>
		///

		public void handleMoveButton(int direction) {
			if (this.slot >= 0) {
				// The direction is the column in INDEXES: 0 NW, 1 N, 2 NE, 3 E, 4 SE, 5 S, 6 SW, 7
				// W. A cell of -1 means there is no neighbour, and the highlight stays put.
				int index = INDEXES[this.slot, direction];
				if (index >= 0) {
					this.hiliteSlot(index);
				}
			} else {
				if (direction == 1) {
					if (AnimObject.gfx.getFocusOwner() == this.flipButton) {
						if (this.saveButton.isEnabled()) {
							AnimObject.gfx.requestFocus(this.saveButton);
						}
					} else if (AnimObject.gfx.getFocusOwner() == this.resetButton) {
						AnimObject.gfx.requestFocus(this.flipButton);
					} else if (AnimObject.gfx.getFocusOwner() == this.saveButton) {
						AnimObject.gfx.requestFocus(this.resetButton);
					}
				} else if (direction == 5) {
					if (AnimObject.gfx.getFocusOwner() == this.flipButton) {
						if (this.resetButton.isEnabled()) {
							AnimObject.gfx.requestFocus(this.resetButton);
						}
					} else if (AnimObject.gfx.getFocusOwner() == this.resetButton) {
						AnimObject.gfx.requestFocus(this.saveButton);
					} else if (AnimObject.gfx.getFocusOwner() == this.saveButton) {
						AnimObject.gfx.requestFocus(this.flipButton);
					}
				}
			}
		}

        ///
        /// <summary>
        /// Processes an AnimEvent.
        /// </summary>
        /// <param name="e">	The event to process						</param>
        ///
        
        public void handleAnimEvent(AnimEvent e) {
			if (e.getID() == AnimEvent.ANIM_ENDED) {
				// Mover complete
				if (e.getMutator() == this.mover) {
					// Focus is taken only once the drop has finished, so keys are not handled
					// while the window is still moving.
					AnimObject.gfx.requestFocus(this);
				}
				// Blender complete
				else if (e.getMutator() == this.blender && this.getOpacity() == 0.0f) {
					this.setVisible(false);
					GameLogic.skipTurn(0);
					AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
				}
			}
		}
		
        ///
        /// <summary>
        /// Processes an InputEvent.
        /// </summary>
        /// <param name="e">	The event to process						</param>
        ///
        
        public override void handleInputEvent(InputEvent e) {
			int type = e.getID();
			if (type == InputEvent.ACTION_EVENT) {
				// A CLICK event here stands for a button press or a focus-traversal request. Its
				// own default sound is muted because each branch plays a sound of its own.
				e.setSoundMuted(true);
				string dir = e.getText();
				// Clicking on an object with has nothing to do with focus traversal
				if (dir == null) {
					// Check for buttons
					if (e.getSource() is ButtonAnim) {
						// Check for the flip button
						if (e.getSource() == this.flipButton) {
							// The Flip Slot button was pressed
							Singletons.player.getEffects().addStatusEffect(90,
								30, 5, null, false);
							ParticleEffects.showSpellEffect(
								134217728L,
								Singletons.player.getX(),
								Singletons.player.getY(), false);
							this.hide();
						} else
						// Check for the reset button
						if (e.getSource() == this.resetButton) {
							// The Reset All button was pressed
							this.gifts.setValue(Achievements.getGifts().getValue());
							SoundDefines.playSound(Sound.StopGainTalent);
							this.hiliteSlot(this.focusedSlot);
							AnimObject.gfx.requestFocus(this);
							this.updateAnims();
						} else
						// Check for the save button
						if (e.getSource() == this.saveButton) {
							Gifts achs = Achievements.getGifts();
							// The Save Changes button was pressed
							SoundDefines.playSound(Sound.TalentGained);
							// The saved set is replaced before the completion check and before the
							// save event, so both see the new value.
							achs.setValue(this.gifts.getValue());
							this.hiliteSlot(this.focusedSlot);
							AnimObject.gfx.requestFocus(this);
							this.updateAnims();
							if (achs.getValue() == 144115188075855871L) {
								// The player has understanding of all skill tree gifts,
								// the Grinder's Dream challenge is complete
								Achievements.setCompleted(Challenge.GRINDERS_DREAM,
									true, false);
							}
							// This is sent on every save, whether or not the challenge was
							// completed.
							Singletons.client.handleGUIEvent(GUIEvent.SaveAchievements);
						}
					}
				} else
				// Forward focus across the GiftWindow normally will shift focus
				// to the Flip Slot button
				if (dir.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0) {
					// The tab key has been pressed; move focus
					if (e.getSource() is ButtonAnim) {
						// Tab moves forward from Flip to Reset to Save and skips a disabled
						// button. After the last enabled button, focus goes back to the tree at
						// the remembered slot.
						if (e.getSource() == this.flipButton &&
							this.resetButton.isEnabled()) {
							AnimObject.gfx.requestFocus(this.resetButton);
						} else
						if (e.getSource() == this.resetButton &&
							this.saveButton.isEnabled()) {
							AnimObject.gfx.requestFocus(this.saveButton);
						} else {
							AnimObject.gfx.requestFocus(this);
							this.hiliteSlot(this.focusedSlot);
						}
					} else {
						// Request focus on the next lowest button if possible
						AnimObject.gfx.requestFocus(this.flipButton);
						// The highlighted slot is remembered before it is cleared so focus can
						// return to it. When nothing was highlighted, slot 0 is used.
						this.focusedSlot = this.slot >= 0 ? this.slot : 0;
						this.hiliteSlot(-1);
					}
				} else
				// Backward focus across the GiftWindow normally will shift focus
				// to the Save Changes button
				if (dir.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0) {
					// The shift+tab key has been pressed; move focus
					if (e.getSource() is ButtonAnim) {
						if (e.getSource() == this.saveButton &&
							this.resetButton.isEnabled()) {
							AnimObject.gfx.requestFocus(this.resetButton);
						} else if (e.getSource() == this.resetButton &&
							this.flipButton.isEnabled()) {
							AnimObject.gfx.requestFocus(this.flipButton);
						} else {
							AnimObject.gfx.requestFocus(this);
							this.hiliteSlot(this.focusedSlot);
						}
					} else {
						// Backward traversal from the tree goes to Save, or to Flip when there is
						// nothing to save.
						if (this.saveButton.isEnabled()) {
							AnimObject.gfx.requestFocus(this.saveButton);
						} else {
							AnimObject.gfx.requestFocus(this.flipButton);
						}
						this.focusedSlot = this.slot >= 0 ? this.slot : 0;
						this.hiliteSlot(-1);
					}
				}
			} else
			// Check for key presses
			if (type == InputEvent.KEY_PRESSED ||
				type == InputEvent.KEY_HELD_DOWN) {
				KeyCode code = e.getKey().keyCode;
				KeyConfig.Key key = KeyConfig.getKey(code);
				if (code == KeyCode.Space || code == KeyCode.Return ||
					code == KeyCode.KeypadEnter) {
					// The space, Enter, or keypad Enter key has been pressed;
					// toggle the selected Gift
					if (e.getSource() == this) {
						if (this.slot >= 0) {
							this.toggleGift();
						}
					}
				} else
				if (code == KeyCode.Escape) {
					// The Escape key was pressed; hide the Gift Window
					AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
					this.hide();
				}
				if (code == KeyCode.Tab) {
					// The tab key has been pressed; move focus
					if (e.getSource() == this) {
						// Tab is turned into a traversal CLICK so that Tab and the bumpers share
						// one path, the CLICK branch above.
						if (AnimObject.gfx.shiftPressed()) {
							this.processInputEvent(InputEvent.ACTION_EVENT, AnimObject.FOCUS_TRAVERSE_BACKWARD, false);
						} else {
							this.processInputEvent(InputEvent.ACTION_EVENT, AnimObject.FOCUS_TRAVERSE_FORWARD, false);
						}
					}
				} else if (AnimObject.gfx.getGamepadType() == GamepadType.Custom) {
					// Check for custom configured gamepad keys instead
					if (code == Gamepad.getKeyCode(Gamepad.B)) {
						// The close button has been pressed; hide this
						// GiftWindow
						AnimObject.gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
						this.hide();
					} else if (code == Gamepad.getKeyCode(Gamepad.A)) {
						// The accept key has been pressed; toggle the selected Gift
						if (e.getSource() == this) {
							if (this.slot >= 0) {
								this.toggleGift();
							}
						}
					} else if (code == Gamepad.getKeyCode(Gamepad.L)) {
						// The left bumper has been pressed; move focus backward
						if (e.getSource() == this) {
							this.processInputEvent(InputEvent.ACTION_EVENT, AnimObject.FOCUS_TRAVERSE_BACKWARD, false);
						}
					} else if (code == Gamepad.getKeyCode(Gamepad.R)) {
						// The right bumper has been pressed; move focus forward
						if (e.getSource() == this) {
							this.processInputEvent(InputEvent.ACTION_EVENT, AnimObject.FOCUS_TRAVERSE_FORWARD, false);
						}
					}
				}
				// The move keys are checked separately from the key branches above, so a key bound
				// both to a move and to another action does both.
				switch (key) {
					// Check for the move keys being pressed
					case KeyConfig.Key.Move_NW:
						this.handleMoveButton(0);
						break;
					case KeyConfig.Key.Move_N:
						this.handleMoveButton(1);
						break;
					case KeyConfig.Key.Move_NE:
						this.handleMoveButton(2);
						break;
					case KeyConfig.Key.Move_E:
						this.handleMoveButton(3);
						break;
					case KeyConfig.Key.Move_SE:
						this.handleMoveButton(4);
						break;
					case KeyConfig.Key.Move_S:
						this.handleMoveButton(5);
						break;
					case KeyConfig.Key.Move_SW:
						this.handleMoveButton(6);
						break;
					case KeyConfig.Key.Move_W:
						this.handleMoveButton(7);
						break;
					default:
						// Other key
						break;
				}
			} else
			// Check for gamepad button presses
			if (type == InputEvent.GAMEPAD_INPUT) {
				if (e.getButton() == InputEvent.LEFT_STICK ||
					e.getButton() == InputEvent.RIGHT_STICK) {
					// The gamepad's directional pad or analog stick has moved;
					// determine direction
					if (e.getStickForceY() <= -95) {
						this.handleMoveButton(1);
					} else if (e.getStickForceX() >= 95) {
						this.handleMoveButton(3);
					} else if (e.getStickForceY() >= 95) {
						this.handleMoveButton(5);
					} else if (e.getStickForceX() <= -95) {
						this.handleMoveButton(7);
					} else if (e.getStickForceX() <= -45 &&
						e.getStickForceY() <= -45) {
						this.handleMoveButton(0);
					} else if (e.getStickForceX() >= 45 &&
						e.getStickForceY() <= -45) {
						this.handleMoveButton(2);
					} else if (e.getStickForceX() >= 45 &&
						e.getStickForceY() >= 45) {
						this.handleMoveButton(4);
					} else if (e.getStickForceX() <= -45 &&
						e.getStickForceY() >= 45) {
						this.handleMoveButton(6);
					}
				}
			} else
			// Check for simple click events
			if (type == InputEvent.MOUSE_RELEASED) {
				// Was the click on an ImageAnim, and not while the window is moving?
				if (!this.mover.isRunning() && !Singletons.MOBILE &&
					e.getSource() is ImageAnim) {
					// Clicking on a Gift slot
					for (int ix = 0; ix < this.slots.Length; ++ix) {
						if (e.getSource() == this.slots[ix]) {
							AnimObject.gfx.requestFocus(this);
							this.hiliteSlot(ix);
							break;
						}
					}
				}
			} else
			// Check for focus events
			if (type == InputEvent.FOCUS_GAINED) {
				// Was this an Animation receiving focus, and will the
				// Animation accept focus?
				if (e.getSource() is ButtonAnim && e.getSource().isEnabled()) {
					if (AnimObject.gfx.getFocusOwner() != e.getSource()) {
						// Move focus to the button
						AnimObject.gfx.requestFocus(e.getSource());
						// The old slot is kept when none is highlighted, so a move between buttons
						// does not overwrite the slot to return to.
						this.focusedSlot = this.slot >= 0 ? this.slot : this.focusedSlot;
						this.hiliteSlot(-1);
					}
				}
			} else
			// Check for mouse button press
			if (type == InputEvent.MOUSE_PRESSED) {
				// Was the press on an ImageAnim?
				if (e.getSource() is ImageAnim) {
					// A press on the highlighted slot toggles it, so on mobile the first tap
					// highlights a slot and the second tap toggles it.
					if (this.slot >= 0 && e.getSource() == this.slots[this.slot]) {
						this.toggleGift();
					} else if (Singletons.MOBILE) {
						for (int ix = 0; ix < this.slots.Length; ++ix) {
							if (e.getSource() == this.slots[ix]) {
								AnimObject.gfx.requestFocus(this);
								this.hiliteSlot(ix);
								break;
							}
						}
					}
				}
			} else
			// Check for mouse release
			if (type == InputEvent.MOUSE_RELEASED) {
				if (e.getSource() is ImageAnim) {
					AnimObject.gfx.requestFocus(this);
				}
			} else
			// Check for mouse enter
			if (type == InputEvent.MOUSE_ENTERED) {
				// Hovering a button swaps in that button's description. Hovering a slot does not
				// do this; hiliteSlot sets slot descriptions.
				if (e.getSource() == this.flipButton) {
					this.description.setText(Localization.getString(StrCat.Labels,
						"FlipFingerDesc"), WRAP_WIDTH);
				} else if (e.getSource() == this.resetButton) {
					this.description.setText(Localization.getString(StrCat.Labels,
						"ResetGiftsDesc"), WRAP_WIDTH);
				} else if (e.getSource() == this.saveButton) {
					this.description.setText(Localization.getString(StrCat.Labels,
						"SaveGiftsDesc"), WRAP_WIDTH);
				}
			}
		}
    }
}
