using System;
using System.Collections.Generic;

using UnityEngine;

using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;

namespace Jaldalin.Gfx {
	/**
	 * <summary>Abstract class <tt>AnimObject</tt> represents <em>Scene Graph Node Objects</em> featuring GameObjects, which are custom Unity assets, for visualization through an orthographic perspective (2D).</summary>
	 * <remarks>All animation classes derive from <tt>AnimObject</tt>.</remarks>
	 * <seealso cref="Sequencer"/>
	 */
	public abstract class AnimObject {

		/**
		 * <value>
		 * Permitted minimum font-size in pixels.
		 * </value>
		 */
		protected const int MINIMUM_FONT_SIZE = 16;

		/**
		 * <value>
		 * Default font-size in pixels.
		 * </value>
		 */
		protected const int DEFAULT_FONT_SIZE = 26;

		/**
		 * <value>
		 * Permitted maximum font-size in pixels.
		 * </value>
		 */
		protected const int MAXIMUM_FONT_SIZE = 64;

		/**
		 * <value>
		 * Global variable holding <tt>Sequencer</tt> instance.
		 * </value>
		 */
		public static Sequencer gfx = null;

		/**
		 * <summary>Signal for check-input sound event.</summary>
		 */
		protected static readonly String FOCUS_TRAVERSE_CHECK = "FOCUS_TRAVERSE_CHECK";

		/**
		 * <summary>Signal for escape-input sound event.</summary>
		 */
		protected static readonly String FOCUS_TRAVERSE_ESCAPE = "FOCUS_TRAVERSE_ESCAPE";

		/**
		 * <summary>Signal for forward-input sound event.</summary>
		 */
		protected static readonly String FOCUS_TRAVERSE_FORWARD = "FOCUS_TRAVERSE_FORWARD";

		/**
		 * <summary>Signal for backward-input sound event.</summary>
		 */
		protected static readonly String FOCUS_TRAVERSE_BACKWARD = "FOCUS_TRAVERSE_BACKWARD";

		/**
		 * <value>
		 * Asset containing the Source Code Pro Regular, monospace font.
		 * </value>
		 */
		protected static Font DEFAULT_CODE_FONT = Resources.Load("jaldalin/fonts/SourceCodePro-Regular") as Font;

		/**
		 * <value>
		 * Asset containing the Source Code Pro Semibold, monospace font.
		 * </value>
		 */
		protected static Font SEMIBOLD_CODE_FONT = Resources.Load("jaldalin/fonts/SourceCodePro-Semibold") as Font;

		/**
		 * <value>
		 * Asset containing the Source Sans Pro Regular, sans serif font.
		 * </value>
		 */
		protected static Font DEFAULT_SANS_FONT = Resources.Load("jaldalin/fonts/SourceSansPro-Regular") as Font;

		/**
		 * <value>
		 * Asset containing the Source Sans Pro Semibold, sans serif font.
		 * </value>
		 */
		protected static Font SEMIBOLD_SANS_FONT = Resources.Load("jaldalin/fonts/SourceSansPro-Semibold") as Font;

		/**
		 * <value>
		 * Asset containing the Source Sans Pro Italic, sans serif font.
		 * </value>
		 */
		protected static Font ITALIC_SANS_FONT = Resources.Load("jaldalin/fonts/SourceSansPro-Italic") as Font;

		/**
		 * <value>
		 * Asset containing the Source Serif Pro Regular, serif font.
		 * </value>
		 */
		protected static Font DEFAULT_SERIF_FONT = Resources.Load("jaldalin/fonts/SourceSerifPro-Regular") as Font;

		/**
		 * <value>
		 * Asset containing the Source Serif Pro Semibold, serif font.
		 * </value>
		 */
		protected static Font SEMIBOLD_SERIF_FONT = Resources.Load("jaldalin/fonts/SourceSerifPro-Semibold") as Font;

		/**
		 * <value>
		 * The default shader found in Unity's <code>Default.shader</code> file.
		 * </value>
		 */
		protected static Shader DEFAULT_SHADER = Shader.Find("Sprites/Default");

		/**
		 * <value>
		 * The default sound effect to play when an element of the user-interface is clicked.
		 * </value>
		 */
		public static AudioClip CLICK_SOUND = Resources.Load("jaldalin/sounds/interface/defaultClick") as AudioClip;

		/**
		 * <value>
		 * The default sound effect to play when a check-box or a similar element of the UI is marked/unmarked.
		 * </value>
		 */
		public static AudioClip CHECK_SOUND = Resources.Load("jaldalin/sounds/interface/defaultCheck") as AudioClip;

		/**
		 * <value>
		 * The default sound effect to play when an element of the user-interface is focused via the keyboard.
		 * </value>
		 */
		public static AudioClip FOCUS_SOUND = Resources.Load("jaldalin/sounds/interface/defaultFocus") as AudioClip;

		/**
		 * <value>
		 * The default sound effect to play when characters are entered on a text-input element of the user-interface.
		 * </value>
		 */
		public static AudioClip TYPE_SOUND = Resources.Load("jaldalin/sounds/interface/defaultType") as AudioClip;

		/**
		 * <value>
		 * Asset containing multi-states for <tt>ButtonAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_BUTTON = "jaldalin/images/interface/defaultButton";

		/**
		 * <value>
		 * Asset containing multi-states for <tt>CheckBoxAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_CHECK_BOX = "jaldalin/images/interface/defaultCheckBox";

		/**
		 * <value>
		 * Asset containing multi-states for <tt>InputAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_INPUT = "jaldalin/images/interface/defaultInput";

		/**
		 * <value>
		 * Asset containing multi-states for <tt>CaretAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_CARET = "jaldalin/images/interface/defaultCaret";

		/**
		 * <value>
		 * Asset containing multi-states for <tt>RangeAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_RANGE = "jaldalin/images/interface/defaultRange";

		/**
		 * <value>
		 * Asset containing multi-states for <tt>SelectAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_SELECT = "jaldalin/images/interface/defaultSelect";

		/**
		 * <value>
		 * Asset containing multi-states for <tt>WindowAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_WINDOW = "jaldalin/images/interface/defaultWindow";

		/**
		 * <value>
		 * Asset containing multi-states to be used if present by <tt>ToolTipAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_TOOL_TIP = "jaldalin/images/interface/defaultToolTip";

		/**
		 * <value>
		 * Asset containing multi-states to be used if present by <tt>LoadingAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_LOAD_ICON = "jaldalin/images/interface/defaultLoadIcon";

		/**
		 * <value>
		 * Asset containing multi-states for <tt>TextAreaAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_TEXT_AREA = "jaldalin/images/interface/defaultTextArea";

		/**
		 * <value>
		 * Asset containing multi-states for <tt>ScrollBarAnim</tt> (when horizontal orientation is used).
		 * </value>
		 */
		protected static string DEFAULT_HRZ_BAR = "jaldalin/images/interface/defaultHrzBar";

		/**
		 * <value>
		 * Asset containing multi-states for <tt>ScrollBarAnim</tt> (when vertical orientation is used).
		 * </value>
		 */
		protected static string DEFAULT_VRT_BAR = "jaldalin/images/interface/defaultVrtBar";

		/**
		 * <value>
		 * Asset containing multi-states for the scroll-button used for <tt>ScrollBarAnim</tt> (when "auto-constraint" is used with no asset).
		 * </value>
		 */
		protected static string DEFAULT_SCROLLER = "jaldalin/images/interface/defaultScroller";

		/**
		 * <value>
		 * Asset containing multi-states for <tt>IconAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_ICONS = "jaldalin/images/interface/defaultIcons";

		/**
		 * <value>
		 * Asset containing multi-states for <tt>MenuAnim</tt>, <tt>SubmenuAnim</tt>, and <tt>MenuItemAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_MENU = "jaldalin/images/interface/defaultMenu";

		/**
		 * <value>
		 * Asset containing multi-states for <tt>MenuAnim</tt> (when vertically-positioned, a.k.a. horizontal orientation).
		 * </value>
		 */
		protected static string DEFAULT_SEPARATOR = "jaldalin/images/interface/defaultSeparator";

		/**
		 * <value>
		 * Asset containing no state for <tt>PrefabAnim</tt> -or- Asset prefab for <tt>PrefabAnim</tt>.
		 * </value>
		 */
		protected static string DEFAULT_PREFAB = "jaldalin/images/interface/defaultPrefab";

		/**
		 * <value>
		 * Asset containing inverted multi-states for <tt>CheckBoxAnim</tt>.
		 * </value>
		 */
		protected static string MIRRORED_CHECK_BOX = "jaldalin/images/interface/mirroredCheckBox";

		/**
		 * <value>
		 * Default tint-color for enabled text.
		 * </value>
		 */
		protected static Color ENABLED_TEXT_COLOR = new Color32(255, 255, 255, 255);

		/**
		 * <value>
		 * Default tint-color for disabled text.
		 * </value>
		 */
		protected static Color DISABLED_TEXT_COLOR = new Color32(191, 191, 191, 191);

		/**
		 * <value>
		 * Default tint-color for selected text.
		 * </value>
		 */
		protected static Color SELECTED_TEXT_COLOR = new Color32(255, 191, 0, 63);

		/**
		 * <summary>Enumeration of possible <em>alignment positions</em> that users can use with <tt>AnimObject</tt>.</summary>
		 */
		public enum Align {

			/**
			 * <summary>Represents a center <em>alignment position</em>, which is the default.</summary>
			 */
			Center,

			/**
			 * <summary>Represents a top <em>alignment position</em>.</summary>
			 */
			Top,

			/**
			 * <summary>Represents a left <em>alignment position</em>.</summary>
			 */
			Left,

			/**
			 * <summary>Represents a right <em>alignment position</em>.</summary>
			 */
			Right,

			/**
			 * <summary>Represents a bottom <em>alignment position</em>.</summary>
			 */
			Bottom,

			/**
			 * <summary>Represents a top left <em>alignment position</em>.</summary>
			 */
			TopLeft,

			/**
			 * <summary>Represents a top right <em>alignment position</em>.</summary>
			 */
			TopRight,

			/**
			 * <summary>Represents a bottom left <em>alignment position</em>.</summary>
			 */
			BottomLeft,

			/**
			 * <summary>Represents a bottom right <em>alignment position</em>.</summary>
			 */
			BottomRight
		};

		/**
		 * <value>
		 * Screen-width (a.k.a. resolution) of the display being used with this game logic.
		 * </value>
		 */
		public static int screenWidth = 1920;

		/**
		 * <value>
		 * Screen-height (a.k.a. resolution) of the display being used with this game logic.
		 * </value>
		 */
		public static int screenHeight = 1080;

		/**
		 * <value>
		 * Gameobject within the Unity game-engine that is a <em>auxiliary-part</em> of the Scene Graph Node.
		 * </value>
		 */
		protected GameObject gameObject;

		/**
		 * <value>
		 * Sound to play when user-interface element is clicked.
		 * </value>
		 */
		protected AudioClip clickSound;

		/**
		 * <value>
		 * Parent <tt>AnimObject</tt> instance of the Scene Graph Node.
		 * </value>
		 */
		private AnimObject parent;

		/**
		 * <value>
		 * First child <tt>AnimObject</tt> instance of the Scene Graph Node.
		 * </value>
		 */
		private AnimObject child;

		/**
		 * <value>
		 * Sibling <tt>AnimObject</tt> instance of the Scene Graph Node in counter-clockwise rotation towards the parent.
		 * </value>
		 */
		private AnimObject next;

		/**
		 * <value>
		 * Sibling <tt>AnimObject</tt> instance of the Scene Graph Node in clockwise rotation towards the parent.
		 * </value>
		 */
		private AnimObject prev;

		/**
		 * <value>
		 * Synchronized with Unity3D scale property value of X-axis.
		 * </value>
		 */
		private float scaleX;

		/**
		 * <value>
		 * Synchronized with Unity3D scale property value of Y-axis.
		 * </value>
		 */
		private float scaleY;

		/**
		 * <value>
		 * Flag for <tt>Sequencer.step()</tt> to dispatch <tt>AnimObject.update()</tt> to the Scene Graph Node.
		 * </value>
		 */
		protected bool enabled = false;

		/**
		 * <value>
		 * Flag used by user-interface logic to know that this component can be <em>focused</em>.
		 * </value>
		 */
		protected bool focusable = false;

		/**
		 * <value>
		 * Flag used by user-interface logic to know that this component can be <em>clicked</em>.
		 * </value>
		 */
		protected bool clickable = false;

		/**
		 * <value>
		 * Flag on chance to skip over an update by the sequencer entirely -or- let it process normally.
		 * </value>
		 */
		protected bool tickDelay = false;

		/**
		 * <value>
		 * Flag used for touch interfaces on when to dispatch InputEvent#ENTERED or InputEvent#EXITED instead of InputEvent#FOCUSED or InputEvent#UNFOCUSED.
		 * </value>
		 */
		protected bool mobileInput = false;

		/**
		 * <value>
		 * Screen-space <tt>AnimRect</tt> value for the screen position and dimensional size.
		 * </value>
		 */
		protected AnimRect bounds;

		/**
		 * <value>
		 * Flag used by user-input events to check if a click event is valid when released.
		 * </value>
		 */
		protected bool mousePressed = false;

		/**
		 * <value>
		 * Flag used by user-input events to <em>focus</em> only when mobile inputs are used.
		 * </value>
		 */
		protected bool focusGained = false;

		/**
		 * <value>
		 * Sequence of animation events applied for any customizable motion effects on the Scene Graph Node/subtrees.
		 * </value>
		 */
		private List<Mutator> mutators;

		/**
		 * <value>
		 * Collection of listeners that wish to <em>observe</em> a <tt>AnimEvent</tt>.
		 * </value>
		 */
		private List<AnimListener> animListeners;

		/**
		 * <value>
		 * Collection of listeners that wish to <em>observe</em> a <tt>InputEvent</tt>.
		 * </value>
		 */
		private List<InputListener> inputListeners;

		/**
		 * <value>
		 * Scene Graph Node z-axis offset value to make use of depth for this scene entity.
		 * </value>
		 */
		protected float zOffset;

		/**
		 * <summary>Creates a <tt>AnimObject</tt> with the given argument values.</summary>
		 * <param name="name">a string type value representing a name for <tt>GameObject</tt></param>
		 */
		public AnimObject(string name) {
			gameObject = new GameObject(name);
			clickSound = CLICK_SOUND;
			// A new node forms a ring with only itself, which is the state removeChild and
			// addChild expect for a single node.
			prev = next = this;
			scaleX = 1f;
			scaleY = 1f;
			bounds = new AnimRect(0, 0, 0, 0, Align.Center);
			mutators = new List<Mutator>();
			animListeners = new List<AnimListener>();
			inputListeners = new List<InputListener>();
		}

		/**
		 * <summary>Static utility to load a text asset.</summary>
		 * <param name="file">path where text asset file is located</param>
		 * <returns>the resulting string value</returns>
		 */
		protected static String getTextAsset(string file) {
			// Returns null if the asset is missing or is not a TextAsset.
			return ((TextAsset) Resources.Load(file))?.ToString();
		}

		/**
		 * <summary>Destroy the current <tt>AnimObject</tt> and all of its child objects in the Scene Graph.</summary>
		 */
		public virtual void destroy() {
			// A node under a live parent leaves that parent's ring first. Children of a node that
			// is being destroyed are skipped, because their parent's GameObject is already null.
			if (parent != null && parent.gameObject != null) {
				parent.removeChild(this);
			}
			// The transform is detached before Destroy, because Unity's destroy is deferred and
			// the object would otherwise stay under the parent until the end of the frame.
			gameObject.transform.parent = null;
			GameObject.Destroy(gameObject);
			gameObject = null;
			if (child != null) {
				// The next sibling is saved before destroy, because destroy sets the child's own
				// links to null.
				AnimObject iter = child, next = null;
				do {
					next = iter.next;
					iter.destroy();
					iter = next;
				} while (iter != child);
			}
			parent = null;
			// Sibling links are set to null, and removeChild checks for that to ignore destroyed
			// nodes. A live parent's ring was relinked at the start.
			next = prev = child = null;
		}

		/**
		 * <summary>Gets the string representation of this object.</summary>
		 * <returns>the output value represented as a <tt>String</tt> type</returns>
		 */
		public override String ToString() {
			return ( getName() + " [" + bounds.x + "," + bounds.y + "," + bounds.w + "," + bounds.h + "," + bounds.align + "]" );
		}

		/**
		 * <summary>Returns the auxiliary part of this Scene Graph Node.</summary>
		 * <returns>a output value of type <tt>GameObject</tt> containing Unity mesh renderer</returns>
		 */
		public GameObject getGameObject() {
			return gameObject;
		}

		/**
		 * <summary>Returns the <tt>GameObject</tt> name string.</summary>
		 * <returns>a output value of type <tt>String</tt> containing the game object's name</returns>
		 */
		public String getName() {
			return gameObject?.name;
		}

		/**
		 * <summary>Returns the sibling <tt>AnimObject</tt> instance of the Scene Graph Node in counter-clockwise rotation towards the parent.</summary>
		 * <returns>a output value of type <tt>AnimObject</tt> containing the previous sibling in the scene graph</returns>
		 */	
		public AnimObject getPrev() {
			return prev;
		}

		/**
		 * <summary>Returns the sibling <tt>AnimObject</tt> instance of the Scene Graph Node in clockwise rotation towards the parent.</summary>
		 * <returns>a output value of type <tt>AnimObject</tt> containing the next sibling in the scene graph</returns>
		 */	
		public AnimObject getNext() {
			return next;
		}

		/**
		 * <summary>Returns the first child node <tt>AnimObject</tt> instance of the Scene Graph Node.</summary>
		 * <returns>a output value of type <tt>AnimObject</tt> containing the first child node in the scene graph</returns>
		 */
		public AnimObject getChild() {
			return child;
		}

		/**
		 * <summary>Get the child node <tt>AnimObject</tt> instance at the index value provided within the Scene Graph Node.</summary>
		 * <param name="index">the child argument value determines which child to use in relation to first-child</param>
		 * <returns>a output value of type <tt>AnimObject</tt> containing the child node in the scene graph</returns>
		 */
		public AnimObject getChild(int index) {
			// Negative indices count back from the last child: -1 is the last child, -2 the one
			// before it. Any index that wraps around past the first child gives null instead of
			// wrapping.
			AnimObject iter;
			if (child != null) {
				if (index < 0) {
					iter = child.prev;
					for (int i = -1; i > index; i--) {
						if (( iter = iter.prev ) == child) {
							return null;
						}
					}
					// A negative index that wraps past the first child returns null in the loop
					// above. With a single child, -1 gives that child.
					if (iter != child || index == -1) {
						return iter;
					}
				}
				if (index == 0) {
					return child;
				}
				iter = child;
				for (int i = 0; i < index; i++) {
					if (( iter = iter.next ) == child) {
						return null;
					}
				}
				if (iter != child) {
					return iter;
				}
			}
			return null;
		}

		/**
		 * <summary>Returns the last child node <tt>AnimObject</tt> instance of the Scene Graph Node.</summary>
		 * <returns>a output value of type <tt>AnimObject</tt> containing the last child node in the scene graph</returns>
		 */
		public AnimObject getLastChild() {
			return getChild(-1);
		}

		/**
		 * <summary>Returns the parent <tt>AnimObject</tt> instance of the Scene Graph Node.</summary>
		 * <returns>a output value of type <tt>AnimObject</tt> containing the parent node in the scene graph</returns>
		 */
		public AnimObject getParent() {
			return parent;
		}

		/**
		 * <summary>Get this game-components <tt>x</tt> position value in scene graph units.</summary>
		 * <returns>a output value of type <tt>int</tt> the x-value of this scene graph node object</returns>
		 */
		public int getX() {
			return bounds.x;
		}

		/**
		 * <summary>Get this game-components <tt>y</tt> position value in scene graph units.</summary>
		 * <returns>a output value of type <tt>int</tt> the y-value of this scene graph node object</returns>
		 */
		public int getY() {
			return bounds.y;
		}

		/**
		 * <summary>Get this game-components absolute screen-space <tt>x</tt> position value in scene graph units.</summary>
		 * <returns>a output value of type <tt>int</tt> the absolute screen-space x-value of this scene graph node object</returns>
		 */
		public int getScreenX() {
			bool xAlignLeft = bounds.align == Align.Left || bounds.align == Align.TopLeft || bounds.align == Align.BottomLeft;
			bool xAlignRight = bounds.align == Align.Right || bounds.align == Align.TopRight || bounds.align == Align.BottomRight;
			// Mirrors the alignment rules of updateLocalPosition in top-left pixel space. For
			// example, right alignment with tw=1920, w=200 and x=10 gives 1710.
			int tw = parent != null ? parent.bounds.w : screenWidth;
			int sx = 0;
			if (xAlignLeft) {
				sx = bounds.x;
			} else if (xAlignRight) {
				sx = tw - bounds.w - bounds.x;
			} else {
				sx = ( tw / 2 ) - ( bounds.w / 2 ) + bounds.x;
			}
			if (parent != null) {
				// The parent's screen position is added recursively, so the result is absolute.
				// Scale is not applied.
				sx += parent.getScreenX();
			}
			return sx;
		}

		/**
		 * <summary>Get this game-components absolute screen-space <tt>y</tt> position value in scene graph units.</summary>
		 * <returns>a output value of type <tt>int</tt> the absolute screen-space y-value of this scene graph node object</returns>
		 */
		public int getScreenY() {
			bool yAlignTop = bounds.align == Align.Top || bounds.align == Align.TopLeft || bounds.align == Align.TopRight;
			bool yAlignBottom = bounds.align == Align.Bottom || bounds.align == Align.BottomLeft || bounds.align == Align.BottomRight;
			int th = parent != null ? parent.bounds.h : screenHeight;
			int sy = 0;
			if (yAlignTop) {
				sy = bounds.y;
			} else if (yAlignBottom) {
				sy = th - bounds.h - bounds.y;
			} else {
				sy = ( th / 2 ) - ( bounds.h / 2 ) + bounds.y;
			}
			if (parent != null) {
				sy += parent.getScreenY();
			}
			return sy;
		}

		/**
		 * <summary>Get this game-components <tt>width</tt> value in scene graph units.</summary>
		 * <returns>a output value of type <tt>int</tt> a scaleless w-value of this scene graph node object</returns>
		 */
		public virtual int getWidth() {
			return bounds.w;
		}

		/**
		 * <summary>Get this game-components <tt>height</tt> value in scene graph units.</summary>
		 * <returns>a output value of type <tt>int</tt> a scaleless h-value of this scene graph node object</returns>
		 */
		public virtual int getHeight() {
			return bounds.h;
		}

		/**
		 * <summary>Get this game-components <tt>width</tt> value in scene graph units, including its scale.</summary>
		 * <returns>a output value of type <tt>int</tt> a scaled w-value of this scene graph node object</returns>
		 */
		public virtual int getScaledWidth() {
			return (int) ( bounds.w * getScreenScaleX() );
		}

		/**
		 * <summary>Get this game-components <tt>height</tt> value in scene graph units, including its scale.</summary>
		 * <returns>a output value of type <tt>int</tt> a scaled h-value of this scene graph node object</returns>
		 */
		public virtual int getScaledHeight() {
			return (int) ( bounds.h * getScreenScaleY() );
		}

		/**
		 * <summary>Get this game-components <tt>align</tt> location value.</summary>
		 * <returns>a output value of type <tt>Align</tt> align enum value typed of this scene graph node object</returns>
		 */
		public Align getAlign() {
			return bounds.align;
		}

		/**
		 * <summary>Gets this game-components <tt>x</tt> position and <tt>y</tt> position value in scene graph units.</summary>
		 * <returns>a output value of type <tt>Position</tt> containing x and y values of this scene graph node object</returns>
		 */
		public Position getPosition() {
			return new Position(bounds.x, bounds.y);
		}

		/**
		 * <summary>Gets this game-components rectangle bounding box containing a size and positional values.</summary>
		 * <returns>a output value of type <tt>AnimRect</tt> rectangle containing x, y, w, h, and angle valuesRectangle containing x and y values of this scene graph node object</returns>
		 */
		public AnimRect getBounds() {
			return new AnimRect(bounds);
		}

		/**
		 * <summary>Checks the unity game object's state for visibility of this scene graph node object.</summary>
		 * <returns>if true, <tt>GameObject</tt> is visible, otherwise false</returns>
		 */
		public bool isVisible() {
			return gameObject != null ? gameObject.activeSelf : false;
		}

		/**
		 * <summary>Checks the logical value for component enabled within this scene graph node object.</summary>
		 * <returns>if true, <tt>AnimObject</tt> is enabled, otherwise false</returns>
		 */
		public virtual bool isEnabled() {
			return enabled;
		}

		/**
		 * <summary>Checks the logical value for component focusable within this scene graph node object.</summary>
		 * <returns>if true, <tt>AnimObject</tt> is focusable, otherwise false</returns>
		 */
		public bool isFocusable() {
			return focusable;
		}

		/**
		 * <summary>Checks the logical value for component clickable within this scene graph node object.</summary>
		 * <returns>if true, <tt>AnimObject</tt> is clickable, otherwise false</returns>
		 */
		public bool isClickable() {
			return clickable;
		}

		/**
		 * <summary>Checks the logical value for component delayed updates within this scene graph node object.</summary>
		 * <returns>if true, <tt>AnimObject</tt> is delayed, otherwise false</returns>
		 */
		public bool usesTickDelay() {
			return tickDelay;
		}

		/**
		 * <summary>Checks the logical value for component as a touch interface within this scene graph node object.</summary>
		 * <returns>if true, <tt>AnimObject</tt> is a mobile component, otherwise false</returns>
		 */
		public bool usesMobileInput() {
			return mobileInput;
		}

		/**
		 * <summary>Gets the z-axis rotation angle value in scene graph units.</summary>
		 * <returns>a output value of type <tt>int</tt> containing its z-euler value</returns>
		 */
		public int getAngle() {
			return bounds.angle;
		}

		/**
		 * <summary>Gets the x-axis scale value of this scene graph node object.</summary>
		 * <returns>a output value of type <tt>float</tt> containing its x-dimensional scale</returns>
		 */
		public float getScaleX() {
			return scaleX;
		}

		/**
		 * <summary>Gets the x-axis cascading scale value of this scene graph node object, including different parents.</summary>
		 * <returns>a output value of type <tt>float</tt> containing its x-cascaded scale</returns>
		 */
		public float getScreenScaleX() {
			// Multiplies the scales of all ancestors. For example, a scale of 2 under a parent at
			// 0.5 gives 1.
			float s = scaleX;
			AnimObject p = parent;
			while (p != null) {
				s *= p.scaleX;
				p = p.parent;
			}
			return s;
		}

		/**
		 * <summary>Gets the y-axis scale value of this scene graph node object.</summary>
		 * <returns>a output value of type <tt>float</tt> containing its y-dimensional scale</returns>
		 */
		public float getScaleY() {
			return scaleY;
		}

		/**
		 * <summary>Gets the y-axis cascading scale value of this scene graph node object, including different parents.</summary>
		 * <returns>a output value of type <tt>float</tt> containing its y-cascaded scale</returns>
		 */
		public float getScreenScaleY() {
			float s = scaleY;
			AnimObject p = parent;
			while (p != null) {
				s *= p.scaleY;
				p = p.parent;
			}
			return s;
		}

		/**
		 * <summary>Gets the opacity or alpha of this scene graph node object.</summary>
		 * <returns>a output value of type <tt>float</tt> containing its alpha channel value</returns>
		 */
		public float getOpacity() {
			if (gameObject != null) {
				MeshRenderer mRenderer = gameObject.GetComponent<MeshRenderer>();
				if (mRenderer != null) {
					return mRenderer.material.color.a;
				}
			}
			// With no GameObject or renderer, opacity is 0 and the tint is Color.clear.
			return 0f;
		}

		/**
		 * <summary>Gets the tint a.k.a. color of this scene graph node object.</summary>
		 * <returns>a output value of type <tt>Color</tt> containing its color</returns>
		 */
		public Color getTintColor() {
			if (gameObject != null) {
				MeshRenderer mRenderer = gameObject.GetComponent<MeshRenderer>();
				if (mRenderer != null) {
					return mRenderer.material.color;
				}
			}
			return Color.clear;
		}

		/**
		 * <summary>Gets the z-axis depth value of this scene graph node object.</summary>
		 * <returns>a output value of type <tt>float</tt> containing its scene-space z-axis value</returns>
		 */
		public float getZOffset() {
			return zOffset;
		}

		/**
		 * <summary>Sets the sibling <tt>AnimObject</tt> instance of the Scene Graph Node in counter-clockwise rotation towards the parent.</summary>
		 * <param name="prev">the <tt>AnimObject</tt> which will be made sibling</param>
		 */	
		public void setPrev(AnimObject prev) {
			this.prev = prev;
		}

		/**
		 * <summary>Sets the sibling <tt>AnimObject</tt> instance of the Scene Graph Node in clockwise rotation towards the parent.</summary>
		 * <param name="next">the <tt>AnimObject</tt> which will be made sibling</param>
		 */	
		public void setNext(AnimObject next) {
			this.next = next;
		}

		/**
		 * <summary>Set the child node <tt>AnimObject</tt> instance of the Scene Graph Node.</summary>
		 * <param name="child">the <tt>AnimObject</tt> that references the new child</param>
		 */
		public void setChild(AnimObject child) {
			// Sets only the first-child pointer and the transform. The sibling ring and the
			// child's parent field are not updated.
			if (child != null && child.gameObject != null) {
				child.gameObject.transform.parent = gameObject.transform;
				child.updateLocalPosition();
			}
			this.child = child;
		}

		/**
		 * <summary>Set the parent node <tt>AnimObject</tt> instance of the Scene Graph Node.</summary>
		 * <param name="parent">the <tt>AnimObject</tt> that references the new parent</param>
		 */
		public void setParent(AnimObject parent) {
			// Reparents the transform only when both exist. The parent field is assigned first in
			// every case, including null, so the local position is taken in the new parent's frame.
			this.parent = parent;
			if (parent != null && gameObject != null) {
				gameObject.transform.parent = parent.gameObject.transform;
				updateLocalPosition();
			}
		}

		/**
		 * <summary>Sets this game-components <tt>x</tt> position value in scene graph units.</summary>
		 * <param name="x">a parameter of <tt>int</tt> representing a new x value</param>
		 */
		public virtual void setX(int x) {
			setBounds(x, bounds.y, bounds.w, bounds.h, bounds.align);
		}

		/**
		 * <summary>Sets this game-components <tt>y</tt> position value in scene graph units.</summary>
		 * <param name="y">a parameter of <tt>int</tt> representing a new y value</param>
		 */
		public virtual void setY(int y) {
			setBounds(bounds.x, y, bounds.w, bounds.h, bounds.align);
		}

		/**
		 * <summary>Sets this game-components <tt>x</tt>+<tt>y</tt> position values in scene graph units.</summary>
		 * <param name="x">a parameter of <tt>int</tt> representing a new x value</param>
		 * <param name="y">a parameter of <tt>int</tt> representing a new y value</param>
		 */
		public virtual void setPosition(int x, int y) {
			setBounds(x, y, bounds.w, bounds.h, bounds.align);
		}

		/**
		 * <summary>Sets this game-components <tt>align</tt> location value.</summary>
		 * <param name="align">a parameter of type <tt>Align</tt> align enum value typed</param>
		 */
		public virtual void setAlign(Align align) {
			setBounds(bounds.x, bounds.y, bounds.w, bounds.h, align);
		}

		/**
		 * <summary>Sets this game-components rectangle bounding box containing a size and positional values.</summary>
		 * <param name="x">a parameter of type <tt>int</tt> by default represents local x position</param>
		 * <param name="y">a parameter of type <tt>int</tt> by default represents local y position</param>
		 * <param name="w">a parameter of type <tt>int</tt> by default represents width</param>
		 * <param name="h">a parameter of type <tt>int</tt> by default represents height</param>
		 * <param name="align">a parameter of type <tt>Align</tt> by default represents it's location enum value typed</param>
		 */
		protected virtual void setBounds(int x, int y, int w, int h, Align align) {
			bounds.x = x;
			bounds.y = y;
			bounds.w = w;
			bounds.h = h;
			bounds.align = align;
			updateLocalPosition();
		}

		/**
		 * <summary>Sets this game-components rectangle bounding box containing a size and positional values.</summary>
		 * <param name="bounds">a parameter of type <tt>AnimRect</tt> by representing rectangle containing x, y, w, h, and angle values</param>
		 */
		protected virtual void setBounds(AnimRect bounds) {
			this.bounds.x = bounds.x;
			this.bounds.y = bounds.y;
			this.bounds.w = bounds.w;
			this.bounds.h = bounds.h;
			this.bounds.align = bounds.align;
			updateLocalPosition();
		}

		/**
		 * <summary>Updates this game-components positioning based on scene aspect ratio.</summary>
		 */
		public virtual void updateLocalPosition() {
			// The gfx Sequencer must be assigned before any position update, because every branch
			// below calls it.
			bool yAlignTop = bounds.align == Align.Top || bounds.align == Align.TopLeft || bounds.align == Align.TopRight;
			bool xAlignLeft = bounds.align == Align.Left || bounds.align == Align.TopLeft || bounds.align == Align.BottomLeft;
			bool xAlignRight = bounds.align == Align.Right || bounds.align == Align.TopRight || bounds.align == Align.BottomRight;
			bool yAlignBottom = bounds.align == Align.Bottom || bounds.align == Align.BottomLeft || bounds.align == Align.BottomRight;
			float ux = 0f, uy = 0f;
			// The parent's unscaled bounds size is the reference frame. A root node uses the
			// static screen size.
			int tw = parent != null ? parent.bounds.w : screenWidth, th = parent != null ? parent.bounds.h : screenHeight;
			if (yAlignTop) {
				// Top alignment turns the top-left offset into a centre-based unit offset, with y
				// pointing down. For example, with th=1080, h=100 and y=20: -20-50+540 = 470
				// pixels before conversion to units.
				uy = gfx.getUnits(-bounds.y-(bounds.h/2)+(th/2));
			} else if (yAlignBottom) {
				uy = gfx.getUnits(bounds.y+(bounds.h/2)-(th/2));
			} else {
				// With centre alignment, x and y are offsets from the parent's centre. Only y is
				// negated, because screen y grows downward and world y grows upward.
				uy = gfx.getUnits(-bounds.y);
			}
			if (xAlignLeft) {
				// Left alignment: x=10, w=200 and tw=1920 give 10+100-960 = -850 pixels from the
				// centre.
				ux = gfx.getUnits(bounds.x+(bounds.w/2)-(tw/2));
			} else if (xAlignRight) {
				ux = gfx.getUnits(-bounds.x-(bounds.w/2)+(tw/2));
			} else {
				ux = gfx.getUnits(bounds.x);
			}

			int i = 0;
			if (parent != null) {
				AnimObject c = parent.getChild();
				// Counts this node's position among its siblings by walking from the parent's
				// first child. It relies on this node being in the parent's sibling ring; if it is
				// not, the loop never ends.
				while (c != this) {
					c = c.next;
					++i;
				}
			}

			if (gameObject != null) {
				if (this == ToolTipAnim.defaultToolTip) {
					// The default tooltip and the default menu sit 5 units toward the camera and
					// the default dialog sits 4, so they draw above ordinary elements at the same
					// zOffset.
					gameObject.transform.localPosition = new Vector3(ux, uy, -zOffset-5f-i*0.0001f);
				} else if (this == MenuAnim.defaultMenu) {
					gameObject.transform.localPosition = new Vector3(ux, uy, -zOffset-5f-i*0.0001f);
				} else if (this == DialogAnim.defaultDialog) {
					gameObject.transform.localPosition = new Vector3(ux, uy, -zOffset-4f-i*0.0001f);
				} else {
					// Each sibling index pushes the node 0.0001 closer to the camera, so later
					// siblings draw over earlier ones at the same zOffset. For example, zOffset 0
					// and index 3 give z = -0.0103.
					gameObject.transform.localPosition = new Vector3(ux, uy, -zOffset-0.0100f-i*0.0001f);
				}
			}

		}

		/**
		 * <summary>Sets the unity game object's active state for visibility of this scene graph node object.</summary>
		 * <param name="visible">if true, <tt>GameObject</tt> is visible, otherwise false</param>
		 */
		public virtual void setVisible(bool visible) {
			if (gameObject != null) {
				gameObject.SetActive(visible);
			}
		}

		/**
		 * <summary>Sets the logical value for component enabled within this scene graph node object.</summary>
		 * <param name="enabled">if true, <tt>AnimObject</tt> is enabled, otherwise false</param>
		 */
		public virtual void setEnabled(bool enabled) {
			this.enabled = enabled;
		}

		/**
		 * <summary>Sets the logical value for component focusable within this scene graph node object.</summary>
		 * <param name="focusable">if true, <tt>AnimObject</tt> is focusable, otherwise false</param>
		 */
		public virtual void setFocusable(bool focusable) {
			this.focusable = focusable;
		}

		/**
		 * <summary>Sets the logical value for component clickable within this scene graph node object.</summary>
		 * <param name="clickable">if true, <tt>AnimObject</tt> is clickable, otherwise false</param>
		 */
		public virtual void setClickable(bool clickable) {
			this.clickable = clickable;
		}

		/**
		 * <summary>Sets the logical value for component delayed updates within this scene graph node object.</summary>
		 * <param name="tickDelay">if true, <tt>AnimObject</tt> is delayed, otherwise false</param>
		 */
		public virtual void setTickDelay(bool tickDelay) {
			this.tickDelay = tickDelay;
		}

		/**
		 * <summary>Sets the logical value for component as a touch interface within this scene graph node object.</summary>
		 * <param name="mobileInput">if true, <tt>AnimObject</tt> is a mobile component, otherwise false</param>
		 */
		public virtual void setMobileInput(bool mobileInput) {
			this.mobileInput = mobileInput;
		}

		/**
		 * <summary>Sets the z-axis rotation angle value in scene graph units for this game-component.</summary>
		 * <param name="angle">a parameter containing its new z-euler value with a of <tt>int</tt> type</param>
		 */
		public virtual void setAngle(int angle) {
			if (gameObject != null) {
				// Keeps the angle in the range 0 to 359. For example, -30 becomes 330 and 370
				// becomes 10. A multiple of 360 below zero, such as -360, gives 360 rather than 0.
				bounds.angle = angle >= 0 ? angle % 360 : 360 + ( angle % 360 );
				// The angle is negated, so a positive angle turns the node clockwise on screen.
				gameObject.transform.rotation = Quaternion.Euler(0f, 0f, -bounds.angle);
			}
		}

		/**
		 * <summary>Sets the uniform scale a.k.a dimensional size value for this scene graph node object.</summary>
		 * <param name="scale">a parameter of <tt>float</tt> by default represents uniform scaling value</param>
		 * <param name="reposition">a parameter of if true, positions the child <tt>AnimObject</tt> via pivot points</param>
		 */
		public virtual void setScale(float scale, bool reposition = false) {
			setScale(scale, scale, reposition);
		}

		/**
		 * <summary>Sets the x-axis a.k.a width-dimensional scale a.k.a width size value for this scene graph node object.</summary>
		 * <param name="scaleX">a parameter of <tt>float</tt> representing x-dimensional scaling value</param>
		 * <param name="scaleY">a parameter of <tt>float</tt> representing y-dimensional scaling value</param>
		 * <param name="reposition">a parameter of if true, positions the child <tt>AnimObject</tt> via pivot points</param>
		 */
		public virtual void setScale(float scaleX, float scaleY, bool reposition = false) {
			// Without a GameObject, scale is not stored at all, so the cached scale values and the
			// transform stay in agreement.
			if (gameObject != null) {
				this.scaleX = scaleX;
				this.scaleY = scaleY;
				gameObject.transform.localScale = new Vector3(scaleX, scaleY, 1f); // Z is unused in w/ orthographic set
				if (reposition) {
					this.reposition(scaleX, scaleY);
				}
			}
		}

		/**
		 * <summary>Sets the opacity or alpha value for this scene graph node object.</summary>
		 * <param name="opacity">a parameter of <tt>float</tt> for opacity value, defaulted to <tt>1.0f</tt></param>
		 */
		public virtual void setOpacity(float opacity) {
			// Values outside 0 to 1 are ignored, not clamped.
			if (gameObject != null && opacity >= 0f && opacity <= 1f) {
				MeshRenderer mRenderer = gameObject.GetComponent<MeshRenderer>();
				// Reading renderer.material gives this renderer its own material instance, so the
				// change affects only this node.
				if (mRenderer != null && mRenderer.material != null) {
					Color c = mRenderer.material.color;
					mRenderer.material.color = new Color(c.r, c.g, c.b, opacity);
				}
			}
		}

		/**
		 * <summary>Sets the tint a.k.a. color which retains the current alpha channel of this scene graph node object.</summary>
		 * <param name="color">a parameter of <tt>Color</tt> for the new color-tint value</param>
		 */
		public virtual void setTintColor(Color color) {
			if (gameObject != null) {
				MeshRenderer mRenderer = gameObject.GetComponent<MeshRenderer>();
				if (mRenderer != null && mRenderer.material != null) {
					Color c = mRenderer.material.color;
					mRenderer.material.color = new Color(color.r, color.g, color.b, c.a);
				}
			}
		}

		/**
		 * <summary>Sets the z-depth value of this scene graph node object.</summary>
		 * <param name="zOffset">the depth argument value of the game component, this z-depth amount</param>
		 */
		public virtual void setZOffset(float zOffset) {
			this.zOffset = zOffset;
			updateLocalPosition();
		}

		/**
		 * <summary>Repositions this game-components <tt>x</tt>+<tt>y</tt> position values in scene graph units, by pivoting the origin on a scale difference.</summary>
		 * <param name="scaleX">a parameter of the width scale of the game component</param>
		 * <param name="scaleY">a parameter of the height scale of the game component</param>
		 */
		protected void reposition(float scaleX, float scaleY) {
			// Only scales above 1 move the node. Shrinking leaves the position unchanged.
			if (scaleX > 1f) {
				if (this is LayerAnim || ( bounds.align == Align.Top || bounds.align == Align.Center || bounds.align == Align.Bottom )) {
					setX((int) ( bounds.x * scaleX ));
				} else {
					// For edge-anchored nodes the edge offset also moves by half the growth. For
					// example, x=10, w=100 and scale 2 give 20+50 = 70.
					setX((int) ( ( bounds.x * scaleX ) + ( bounds.w * ( scaleX - 1f ) / 2f ) ));
				}
			}
			if (scaleY > 1f) {
				if (this is LayerAnim || ( bounds.align == Align.Left || bounds.align == Align.Center || bounds.align == Align.Right )) {
					setY((int) ( bounds.y * scaleY ));
				} else {
					setY((int) ( ( bounds.y * scaleY ) + ( bounds.h * ( scaleY - 1f ) / 2f ) ));
				}
			}
		}

		/**
		 * <summary>Destroy the current mesh's material and recreate it with the provided settings.</summary>
		 * <param name="shader">a parameter for the material construction to use for the mesh renderer</param>
		 * <param name="meshRenderer">a parameter for the material construction to use for the live texture</param>
		 * <param name="texture">a parameter for the material construction to use for the texture of the shader effect</param>
		 */
		protected void updateMaterial(Shader shader, MeshRenderer meshRenderer, Texture texture) {
			Material old = meshRenderer.material;
			// A null shader falls back to Sprites/Default. The old material is destroyed after the
			// swap, so its instance is released.
			meshRenderer.material = new Material(shader ?? DEFAULT_SHADER);
			meshRenderer.material.mainTexture = texture;
			meshRenderer.material.SetOverrideTag("RenderType", "Transparent");
			// The blend is set up for premultiplied alpha (One, OneMinusSrcAlpha), with no depth
			// writes, in the transparent queue at 3000. Textures are expected to be premultiplied.
			meshRenderer.material.SetInt("_SrcBlend", (int) UnityEngine.Rendering.BlendMode.One);
			meshRenderer.material.SetInt("_DstBlend", (int) UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			meshRenderer.material.SetInt("_ZWrite", 0);
			meshRenderer.material.DisableKeyword("_ALPHATEST_ON");
			meshRenderer.material.DisableKeyword("_ALPHABLEND_ON");
			meshRenderer.material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
			meshRenderer.material.renderQueue = 3000;
			if (old != null) {
				GameObject.Destroy(old);
			}
		}

		/**
		 * <summary>Adds a child node to the Scene Graph in the "next" position for this <tt>AnimObject</tt> instance.</summary>
		 * <param name="node">a parameter from this game-components <tt>node</tt> as a <tt>AnimObject</tt></param>
		 */
		public void addChild(AnimObject node) {
			addChild(node, -1);
		}

		/**
		 * <summary>Adds a child node to the Scene Graph at an arbitrary position for this <tt>AnimObject</tt> instance.</summary>
		 * <param name="node">a parameter from this game-components <tt>node</tt> as a <tt>AnimObject</tt></param>
		 * <param name="index">a parameter that provides child node counting <tt>int</tt> type value</param>
		 */
		public void addChild(AnimObject node, int index) {
			// The node is not unlinked from any earlier parent first. It should be removed from
			// another parent before being added here.
			if (child == null) {
				// The Unity transform parent is set before updateLocalPosition, because
				// localPosition is relative to it.
				node.gameObject.transform.parent = gameObject.transform;
				node.parent = this;
				node.next = node.prev = node;
				this.child = node;
				node.updateLocalPosition();
			} else if (index <= 0) {
				node.gameObject.transform.parent = gameObject.transform;
				node.parent = this;
				node.next = child;
				node.prev = child.prev;
				child.prev.next = node;
				child.prev = node;
				if (index == 0) {
					child = node;
				}
				updateChildPositions();
			} else {
				AnimObject n = child;
				for (int idx = 0; idx < index; idx++) {
					// The walk came back to the first child, so index is at least the child count.
					// The node is appended at the end instead.
					if (( n = n.next ) == child) {
						node.gameObject.transform.parent = gameObject.transform;
						node.parent = this;
						node.next = child;
						node.prev = child.prev;
						child.prev.next = node;
						child.prev = node;
						updateChildPositions();
						return;
					}
				}
				node.gameObject.transform.parent = gameObject.transform;
				node.parent = this;
				// Inserts before the node at position index, so the new node ends up at that
				// index.
				node.next = n;
				node.prev = n.prev;
				n.prev.next = node;
				n.prev = node;
				updateChildPositions();
			}
		}

		/**
		 * <summary>Removes a child node in the Scene Graph for this <tt>AnimObject</tt> instance.</summary>
		 * <param name="node">a parameter from this game-components <tt>node</tt> as a <tt>AnimObject</tt></param>
		 */
		public void removeChild(AnimObject node) {
			// A null link means the node was destroyed or never joined a ring. Such a node is
			// ignored.
			if (node != null && node.next != null && node.prev != null) {
				// Focus is cleared before unlinking, so the Sequencer does not keep focus on a
				// node that is no longer in this tree.
				if (gfx.getFocusOwner() == node) {
					gfx.requestFocus(null);
				}
				node.gameObject.transform.parent = null;
				node.parent = null;
				// A node linked to itself is the only child, so the list becomes empty. The
				// removed node is left in a ring of its own with no parent.
				if (node.next == node && node.prev == node) {
					child = null;
				} else {
					// The first-child pointer moves on before the splice, so it never points at
					// the removed node.
					if (child == node) {
						child = node.next;
					}
					node.prev.next = node.next;
					node.next.prev = node.prev;
					node.next = node.prev = node;
					// The sibling indices after the removed node shift down by one, so depths are
					// recomputed.
					updateChildPositions();
				}
			}
		}

		/**
		 * <summary>Removes an existing child node in the Scene Graph for this <tt>AnimObject</tt> instance by name.</summary>
		 * <param name="name">a parameter for a child node to locate the <tt>AnimObject</tt> to remove</param>
		 * <returns><tt>AnimObject</tt> if found removed child node, otherwise null</returns>
		 */
		public AnimObject removeChild(string name) {
			AnimObject node = findChild(name);
			removeChild(node);
			return node;
		}

		/**
		 * <summary>Removes an existing child node in the Scene Graph for this <tt>AnimObject</tt> instance by index location.</summary>
		 * <param name="index">the parameter used to count the child node with a <tt>int</tt> type value</param>
		 * <returns><tt>AnimObject</tt> if found removed child node, otherwise null</returns>
		 */
		public AnimObject removeChild(int index) {
			AnimObject node = getChild(index);
			removeChild(node);
			return node;
		}

		/**
		 * <summary>Removes the first child node in the Scene Graph for this <tt>AnimObject</tt> instance.</summary>
		 * <returns><tt>AnimObject</tt> if found removed child node, otherwise null</returns>
		 */
		public AnimObject removeFirstChild() {
			return removeChild(0);
		}

		/**
		 * <summary>Removes the last child node in the Scene Graph for this <tt>AnimObject</tt> instance.</summary>
		 * <returns><tt>AnimObject</tt> if found removed child node, otherwise null</returns>
		 */
		public AnimObject removeLastChild() {
			return removeChild(-1);
		}

		/**
		 * <summary>Finds a child node in the Scene Graph for this <tt>AnimObject</tt> instance.</summary>
		 * <returns><tt>AnimObject</tt> if found child node, otherwise null</returns>
		 */
		public AnimObject findChild(string name) {
			if (child != null) {
				AnimObject iterator = child;
				do {
					if (String.Compare(iterator.getName(), name) == 0) {
						return iterator;
					}
					iterator = iterator.next;
				} while (iterator != child);
			}
			return null;
		}

		/**
		 * <summary>Is the provided test value as "anim" a child node in the Scene Graph for this <tt>AnimObject</tt> instance.</summary>
		 * <param name="anim">a parameter of <tt>AnimObject</tt> type for an existing child node as animation object</param>
		 * <param name="recursive">a parameter containing base-value for starting level of recursive data</param>
		 * <returns>if true, is a node, otherwise false</returns>
		 */
		public bool isChild(AnimObject anim, bool recursive = false) {
			if (child != null) {
				if (recursive) {
					// Iterative depth-first walk. Before descending, it pushes the pair (ring
					// start, resume node) so it can go back to the parent level. Entries are read
					// from index 0 in pairs: nx first, then itr.
					List<AnimObject> stk = new List<AnimObject>();
					AnimObject itr = child, nx = itr;
					while (itr != null) {
						if (itr == anim) {
							return true;
						}
						// When next equals nx, the ring has wrapped back to its first node, so
						// this level is finished.
						if (itr.getNext() != nx) {
							if (itr.getChild() != null) {
								// The sibling is pushed first and nx second, so that after the two
								// inserts nx is at index 0 and is popped first.
								stk.Insert(0, itr.getNext());
								stk.Insert(0, nx);
								itr = itr.getChild();
								nx = itr;
							} else {
								itr = itr.getNext();
							}
						} else if (itr.getChild() != null) {
							itr = itr.getChild();
							nx = itr;
						} else if (stk.Count > 0) {
							nx = stk[0];
							stk.RemoveAt(0);
							itr = stk[0];
							stk.RemoveAt(0);
						} else {
							break;
						}
					}
				} else {
					AnimObject itr = child;
					do {
						if (itr == anim) {
							return true;
						}
						itr = itr.next;
					} while (itr != child);
				}
			}
			return false;
		}

		/**
		 * <summary>Gets a child node in the Scene Graph for this <tt>AnimObject</tt> instance.</summary>
		 * <param name="recursive">a parameter containing base-value for starting level of recursive data</param>
		 * <returns>a <tt>List&lt;AnimObject&gt;</tt> containing list of children in order, null if unfound</returns>
		 */
		public List<AnimObject> listChildren(bool recursive = false) {
			List<AnimObject> list = new List<AnimObject>();
			if (child != null) {
				if (recursive) {
					List<AnimObject> stk = new List<AnimObject>();
					// Same walk as isChild. Every visited node is added in depth-first pre-order,
					// with each node placed before its children.
					AnimObject itr = child, nx = itr;
					while (itr != null) {
						list.Add(itr);
						if (itr.getNext() != nx) {
							if (itr.getChild() != null) {
								stk.Insert(0, itr.getNext());
								stk.Insert(0, nx);
								itr = itr.getChild();
								nx = itr;
							} else {
								itr = itr.getNext();
							}
						} else if (itr.getChild() != null) {
							itr = itr.getChild();
							nx = itr;
						} else if (stk.Count > 0) {
							nx = stk[0];
							stk.RemoveAt(0);
							itr = stk[0];
							stk.RemoveAt(0);
						} else {
							break;
						}
					}
				} else {
					AnimObject iterator = child;
					do {
						list.Add(iterator);
						iterator = iterator.next;
					} while (iterator != child);
				}
			}
			return list;
		}

		/**
		 * <summary>Gets a total count of child nodes in the Scene Graph for this <tt>AnimObject</tt> instance.</summary>
		 * <returns>a <tt>int</tt> value containing the total children count, 0 if unfound</returns>
		 */
		public int countChildren() {
			if (child != null) {
				AnimObject iterator = child;
				int count = 0;
				do {
					count++;
					iterator = iterator.next;
				} while (iterator != child);
				return count;
			}
			return 0;
		}

		/**
		 * <summary>Gets a total count of parent nodes in the Scene Graph for this <tt>AnimObject</tt> instance.</summary>
		 * <returns>a <tt>int</tt> value containing the total siblings count, 0 if unfound</returns>
		 */
		public int countSiblings() {
			// A root node counts itself as its only sibling.
			return ( parent != null ? parent.countChildren() : 1 );
		}

		/**
		 * <summary>Gets a total count of parent nodes in the Scene Graph for this <tt>AnimObject</tt> instance.</summary>
		 * <returns>a <tt>int</tt> value containing the total parents count, 0 if unfound</returns>
		 */
		public int countParents() {
			// The count includes this node, so a root returns 1.
			AnimObject p = this;
			int count = 0;
			do {
				count++;
				p = p.parent;
			} while (p != null);
			return count;
		}

		/**
		 * <summary>Moves the game-component to the "top-most" in the parent's scene graph node for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void moveTopMost() {
			if (parent != null) {
				// getLastChild is read before relinking, because the splice below needs the old
				// last child.
				AnimObject last = parent.getLastChild();
				if (last != this) {
					// When this node is the first child, moving the ring's start to next is
					// enough. The ring order stays the same and this node becomes the last child.
					if (this == parent.child) {
						parent.child = next;
					} else {
						// Unlinks this node from its place and splices it in between the last
						// child and the first child, so it becomes the last child.
						next.prev = prev;
						prev.next = next;
						next = parent.child;
						next.prev = this;
						prev = last;
						last.next = this;
					}
				}
				// Positions are recomputed because each sibling's depth depends on its index in
				// the ring.
				parent.updateChildPositions();
			}
		}

		/**
		 * <summary>Utility to apply positioning in the Scene Graph for this <tt>AnimObject</tt> instance.</summary>
		 */
		private void updateChildPositions() {
			if (child != null) {
				AnimObject itr = child;
				do {
					itr.updateLocalPosition();
					itr = itr.next;
				} while (itr != child);
			}
		}

		/**
		 * <summary>Adds an animation event <tt>AnimObjectMutator</tt> to the queue for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void addMutator(Mutator mutator) {
			// Null values and duplicates are ignored, so each mutator appears at most once.
			if (( mutator != null ) && ! mutators.Contains(mutator)) {
				mutators.Add(mutator);
			}
		}

		/**
		 * <summary>Removes an animation event <tt>AnimObjectMutator</tt> to the queue for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void removeMutator(Mutator mutator) {
			if (mutator != null) {
				mutators.Remove(mutator);
			}
		}

		/**
		 * <summary>Clears all animation events <tt>AnimObjectMutator</tt> to the queue for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void clearMutators() {
			mutators.Clear();
		}

		/**
		 * <summary>Gets the animation event for this <tt>AnimObject</tt> instance from the index.</summary>
		 * <returns>an <tt>Mutator</tt> value containing the abstraction class for mutators</returns>
		 */
		public Mutator getMutator(int index) {
			if ((index >= 0) && (index < mutators.Count)) {
				return mutators[index];
			}
			return null;
		}

		/**
		 * <summary>Gets a total count of animation events <tt>AnimObjectMutator</tt> in the queue for this <tt>AnimObject</tt> instance.</summary>
		 * <returns>a <tt>int</tt> value containing the total mutator count</returns>
		 */
		public int getMutatorCount() {
			return mutators.Count;
		}

		/**
		 * <summary>Adds an animation event listener <tt>AnimListener</tt> to the collection for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void addAnimListener(AnimListener listener) {
			if (( listener != null ) && ! animListeners.Contains(listener)) {
				animListeners.Add(listener);
			}
		}

		/**
		 * <summary>Removes an animation event listener <tt>AnimListener</tt> to the collection for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void removeAnimListener(AnimListener listener) {
			if (listener != null) {
				animListeners.Remove(listener);
			}
		}

		/**
		 * <summary>Clears all animation event listeners <tt>AnimListener</tt> to the collection for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void clearAnimListeners() {
			animListeners.Clear();
		}

		/**
		 * <summary>Processes a proc'd AnimEvent#PRE_ANIMATE, AnimEvent#POST_ANIMATE, or AnimEvent#ON_ANIMATE event to the anim-event listeners for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void processAnimEvent(int id, Mutator mutator) {
			AnimEvent evt = new AnimEvent(id, this, mutator);
			AnimListener[] listeners = animListeners.ToArray();
			// The listeners are copied once, so listeners added during dispatch are not called for
			// this event, and listeners removed during dispatch still receive it.
			for (int i = 0; i < listeners.Length; i++) {
				listeners[i].handleAnimEvent(evt);
			}
			Debugger.flood(evt.ToString());
		}

		/**
		 * <summary>Adds an input event listener <tt>InputListener</tt> to the collection for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void addInputListener(InputListener listener) {
			if (( listener != null ) && ! inputListeners.Contains(listener)) {
				inputListeners.Add(listener);
			}
		}

		/**
		 * <summary>Removes an input event listener <tt>InputListener</tt> to the collection for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void removeInputListener(InputListener listener) {
			if (listener != null) {
				inputListeners.Remove(listener);
			}
		}

		/**
		 * <summary>Clears all input event listeners <tt>InputListener</tt> to the collection for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void clearInputListeners() {
			inputListeners.Clear();
		}

		/**
		 * <summary>Processes a proc'd InputEvent to the input-event listeners for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void processInputEvent(int id) {
			InputEvent evt = new InputEvent(id, this);
			InputListener[] listeners = inputListeners.ToArray();
			for (int i = 0; i < listeners.Length; i++) {
				listeners[i].handleInputEvent(evt);
			}
			Debugger.flood(evt.ToString());
		}

		/**
		 * <summary>Processes a proc'd InputTextEvent to the input-event listeners for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void processInputEvent(int id, string text, bool ignoreThis = false) {
			InputEvent evt = new InputEvent(id, this, text);
			InputListener[] listeners = inputListeners.ToArray();
			for (int i = 0; i < listeners.Length; i++) {
				// With ignoreThis set, this object is skipped when it is registered as its own
				// listener, so it does not handle its own event again.
				if (!ignoreThis || (object) listeners[i] != this) {
					listeners[i].handleInputEvent(evt);
				}
			}
			Debugger.flood(evt.ToString());
			// Id 17 gets a sound after listeners run, so a listener can mute it. Focus-traversal
			// texts play the check or focus sound, and any other text plays this node's click
			// sound.
			if (id == 17 && !evt.isSoundMuted()) {
				string s = evt.getText();
				if (s != null && s.StartsWith("FOCUS_TRAVERSE_")) {
					if (s.EndsWith("CHECK")) {
						gfx.playSound(CHECK_SOUND, 0);
					} else {
						gfx.playSound(FOCUS_SOUND, 0);
					}
				} else {
					gfx.playSound(clickSound, 0);
				}
			}
		}

		/**
		 * <summary>Processes a proc'd InputKeyEvent to the input-event listeners for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void processInputEvent(int id, InputKey key) {
			InputEvent evt = new InputEvent(id, this, key);
			InputListener[] listeners = inputListeners.ToArray();
			for (int i = 0; i < listeners.Length; i++) {
				listeners[i].handleInputEvent(evt);
			}
			Debugger.flood(evt.ToString());
		}

		/**
		 * <summary>Processes a proc'd InputPointerEvent to the input-event listeners for this <tt>AnimObject</tt> instance.</summary>
		 */
		public void processInputEvent(int id, int button, int x, int y) {
			InputEvent evt = new InputEvent(id, this, button, x, y);
			InputListener[] listeners = inputListeners.ToArray();
			for (int i = 0; i < listeners.Length; i++) {
				listeners[i].handleInputEvent(evt);
			}
			Debugger.flood(evt.ToString());
		}

		/**
		 * <summary>Main logic tick method for every game-component present in the scene per tick, this flags enabled for this <tt>AnimObject</tt> instance.</summary>
		 */
		public virtual void update() {
		}

		/**
		 * <summary>Utility to quickly collate the number of requested texture loads <tt>AnimObject</tt> instance, at the <tt>0,1,...N</tt> range suffix.</summary>
		 * <returns>a <tt>Texture2D[]</tt> value containing the resulting asset loads</returns>
		 */
		protected static Texture2D[] loadTextures(string asset, int count) {
			Texture2D[] tex = new Texture2D[count];
			for (int a = 0; a < count; a++) {
				// Textures are loaded from asset0 up to asset(count-1). An asset that is missing
				// leaves null in its slot.
				tex[a] = (Texture2D) Resources.Load(asset + a);
			}
			return tex;
		}

	}
}
