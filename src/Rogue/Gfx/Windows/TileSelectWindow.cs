namespace Rogue.Gfx.Windows {

	using Jaldalin.Gfx;
	using Jaldalin.Gfx.Anims;
	using Rogue.Gfx.Screens;
	using Rogue.Logic.Dungeons;

	/*
	 * Window that displays a dungeon tileset and handles mouse interaction for
	 * painting it.  The paint mode is stored in the parent dungeon editor when
	 * a new tile is selected.
	 */
	public class TileSelectWindow : ImageAnim, AnimListener, InputListener {

		/// <summary>
		/// There are 24 tileset image indices, one per palette cell in row-major order across 3
		/// rows of 8, so paint modes 0 to 23 map to these cells.
		/// </summary>
		private static readonly int[] IMAGES = { 10, 11, 207, 255, 160,   2,  62, 63,
		                                        3,  7,   8,   43,   9,   26,  66, 98,
		                                        4,  5,   6,   40,  41,  42,  64, 107 };



		// Components:
		private TextAnim titleText;
		private MultiRectAnim tiles;
		private ImageAnim selection;



		// Animation:
		private Mutator scaler;



		// Data:
		private bool shown;
		private PaintMode paintMode;



		/*
		 * Creates this window and all child components.
		 */
		public TileSelectWindow() : base( "TileSelectWindow", "rogue/images/interface/tileSelectWindow", 0, 0, AnimObject.Align.TopLeft ) {
			setClickable( true );
			setVisible( false );
			setZOffset( 1.2f );

			// Title:
			titleText = new TextAnim( "TitleText", 24, 10, "Select tile:", FontDefines.DEFAULT_FONT, 32, AnimObject.Align.TopLeft );
			titleText.setTintColor( ColorDefines.ORANGE );
			addChild( titleText );

			// Palette:
			System.Collections.Generic.List<AnimRect> rects = new System.Collections.Generic.List<AnimRect>();
			// Rows are added with descending y offsets (198, 132, 66), so rect order is the
			// reverse of the loop's y. Cells are 64 px on a 66 px pitch, leaving a 2 px gap.
			for( int y = 0; y < 66 * 3; y += 66 ) {
				for( int x = 0; x < 66 * 8; x += 66 ) {
					rects.Add( new AnimRect( x, 198 - y, 64, 64, AnimObject.Align.Center ) );
				}
			}
			tiles = new MultiRectAnim( "Tiles", "rogue/images/interface/defaultTileset", 27, 58, rects, 32, 16, AnimObject.Align.TopLeft );
			for( int i = 0; i < IMAGES.Length; i++ ) {
				tiles.setImageIndex( i, IMAGES[i], false );
			}
			// All indices are set with the UV update deferred, then applied once here.
			tiles.updateUVCoords();
			addChild( tiles );

			// Selection border:
			selection = new ImageAnim( "Selection", "rogue/images/interface/tileSelection", 25, 56, AnimObject.Align.TopLeft );
			selection.setVisible( false );
			addChild( selection );

			// Set up the animation for the window popping in:
			scaler = new Mutator( this );

			// Set up this class as a listener:
			addInputListener( this );
			addAnimListener( this );

			// Set default scale:
			setScale( 0, false );
		}



		/*
		 * @return true if this window has received a "show" message that has
		 * not been stopped by a "hide" message
		 */
		public bool isShown() {
			return shown;
		}



		/*
		 * @return the current mode for painting the dungeon
		 */
		public PaintMode getPaintMode() {
			return paintMode;
		}



		/*
		 * Sets the opacity of this window.
		 *
		 * @param opacity must be between [0,1] inclusive
		 */
		public override void setOpacity( float opacity ) {
			base.setOpacity( opacity );
			System.Collections.Generic.List<AnimObject> children = listChildren( true );
			for( int i = 0; i < children.Count; i++ ) {
				children[i].setOpacity( opacity );
			}
		}



		/*
		 * Sets the paint mode to be used when mouse down occurs in the dungeon
		 * window.
		 *
		 * @param paintMode the mode to paint in
		 */
		public void setPaintMode( PaintMode paintMode ) {
			this.paintMode = paintMode;
			((DungeonEditor)getParent()).setPaintMode( paintMode );
			// Modes outside 0 to 23 have no palette cell and hide the border. For example, mode 10
			// is column 2, row 1, placing the border at (25 + 132, 56 + 66) = (157, 122).
			if( paintMode >= 0 && paintMode <= (PaintMode)23 ) {
				selection.setPosition( 25 + ((int)paintMode % 8) * 66, 56 + ((int)paintMode / 8) * 66 );
				selection.setVisible( true );
			} else {
				selection.setVisible( false );
			}
		}



		/*
		 * Make this window visible and start the animation for it popping in.
		 *
		 * @param x the x position of the window when it is done "popping" in
		 * @param y the y position of the window when it is done "popping" in
		 */
		public void show( int x, int y ) {
			// The window is centred on the given point.
			setPosition( x - getWidth()/2, y - getHeight()/2 );
			shown = true;
			// The grow animation only runs when the window is not already at full size. It starts
			// from the current scale, so a half-finished shrink reverses smoothly.
			if( getScaleX() < 1) {
				scaler.stop();
				scaler.clearMutations();
				scaler.addMutation( new Mutation( 150, new Scale( getScaleX(), getScaleY() ), new Scale( 1, 1 ) ) );
				scaler.start();
			}
			setVisible( true );
			SoundDefines.playSound( Sound.ShowWindow, null, null );
		}



		/*
		 * Starts an animation to hide and then stop painting this window.
		 */
		public void hide() {
			if( shown ) {
				shown = false;
				scaler.stop();
				scaler.clearMutations();
				scaler.addMutation( new Mutation( 150, new Scale( getScaleX(), getScaleY() ), new Scale( 0, 0 ) ) );
				scaler.start();
				// The window stays visible during the shrink. handleAnimEvent hides it once the
				// scale reaches 0.
				setVisible( true );
				SoundDefines.playSound( Sound.HideWindow, null, null );
			}
		}



		public void handleAnimEvent( AnimEvent e ) {
			if( e.getID() == 4 ) {
				if( getScaleX() == 0 ) {
					setVisible( false );
				}
			}
		}



		public void handleInputEvent( InputEvent e ) {
			int x = e.getX();
			int y = e.getY();
			const int START_X = 26;
			const int START_Y = 57;
			const int ROW_WIDTH = 66;
			const int ROW_HEIGHT = 66;
			const int ROW_MAX = 8;
			const int COL_MAX = 3;
			// Only a press of button 1 inside the 528 × 198 grid changes the mode. The 2 px gaps
			// between tiles count as part of the cell to their left or above.
			if( x >= START_X
				&& x < START_X + (ROW_WIDTH * ROW_MAX)
				&& y >= START_Y
				&& y < START_Y + (ROW_HEIGHT * COL_MAX)
				&& e.getID() == 4
				&& e.getButton() == 1 ) {
				// For example, a click at (100, 130) gives xi = 74 / 66 = 1 and yi = 73 / 66 = 1,
				// which is mode 1 × 8 + 1 = 9.
				int xi = (x - START_X) / ROW_WIDTH;
				int yi = (y - START_Y) / ROW_HEIGHT;
				setPaintMode( (PaintMode)(yi * 8 + xi) );
			}
		}
	}
}
