/*
 * Builds a popup menu window sized to its items: each MenuItem with a title becomes a focusable
 * row and each null-title item a separator image, stacked top to bottom inside a margin. Rows
 * raise an action event when clicked; the menu listens to every row, re-raises the event with the
 * row's action text and hides itself. Hovering moves focus between rows, and focus passing to
 * anything that is not a row hides the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Jaldalin.Utils;

namespace Jaldalin.Gfx.Anims {
    public class MenuAnim : WindowAnim, InputListener {
        public static MenuAnim defaultMenu;

        /// <summary>
        /// MARGIN insets rows from the window edge, TEXT_OFFSET pads text inside a row, and each
        /// row or separator adds 36 or 8 to the height.
        /// </summary>
        public static int MARGIN = 6;
        public static int MIN_WIDTH = 72;
        public static int MIN_HEIGHT = 48;
        public static int TEXT_OFFSET = 12;
        public static int MENU_ITEM_HEIGHT = 36;
        public static int SEPARATOR_HEIGHT = 8;

        private Font font;
        private int fontSize;
        private Texture2D separator;

        public MenuAnim(List<MenuItem> menuItems, string file,
                Align align = Align.Center) : this(menuItems, file, null, 26,
                align) {}

        /// <summary>
        /// Width and height come from static helpers because the base constructor needs them first;
        /// the layout loop below advances y by the same amounts getHeight sums, so the rows fit
        /// inside the window.
        /// </summary>
        public MenuAnim(List<MenuItem> menuItems, string file,
                Font font = null, int fontSize = 26, Align align = Align.Center)
                : base("MenuAnim", DEFAULT_WINDOW, 0, 0, getWidth(menuItems,
                font, fontSize), getHeight(menuItems), align) {
            Texture2D texture = (Texture2D) Resources.Load(DEFAULT_SEPARATOR);
            // The separator texture is stretched to the full window width and placed at x 0,
            // unlike rows, which are inset by MARGIN.
            separator = Texturer.expandTexture(texture, bounds.w);
            int w = bounds.w - 2 * MARGIN;
            int y = MARGIN;
            if (menuItems != null) {
                for (int i = 0; i < menuItems.Count; i++) {
                    if (menuItems[i].title != null) {
                        MenuItemAnim menuItemAnim = new MenuItemAnim("MenuItemAnim",
                            file, MARGIN, y, w, font, fontSize, Align.TopLeft);
                        menuItemAnim.setText(menuItems[i].title);
                        menuItemAnim.setAction(menuItems[i].action);
                        menuItemAnim.setEnabled(true);
                        addChild(menuItemAnim);
                        // The menu listens to each row so the row's action events reach
                        // handleInputEvent.
                        menuItemAnim.addInputListener(this);
                        y += MENU_ITEM_HEIGHT;
                    } else {
                        addChild(new ImageAnim("ImageAnim", separator, 0, y, 1,
                            1, Align.TopLeft));
                        y += SEPARATOR_HEIGHT;
                    }
                }
            }
            // The menu stays a listener of its rows but is removed as a listener of itself.
            removeInputListener(this);
        }

        /// <summary>
        /// Widest title plus text padding and margin on both sides, at least MIN_WIDTH; a widest
        /// title of 100 gives 100 + 24 + 12 = 136, and an empty list gives 36, raised to 72. A null
        /// font is measured with the default sans font.
        /// </summary>
        private static int getWidth(List<MenuItem> menuItems, Font font,
                int fontSize) {
            int width = 0;
            if (menuItems != null) {
                for (int i = 0; i < menuItems.Count; i++) {
                    int textWidth = TextAnim.getTextWidth(menuItems[i].title,
                        font ?? DEFAULT_SANS_FONT, fontSize);
                    if (textWidth > width) {
                        width = textWidth;
                    }
                }
            }
            width += 2 * TEXT_OFFSET + 2 * MARGIN;
            if (width < MIN_WIDTH) {
                width = MIN_WIDTH;
            }
            return width;
        }

        /// <summary>
        /// Sums 36 per titled item and 8 per separator plus both margins, at least MIN_HEIGHT;
        /// three items and one separator give 108 + 8 + 12 = 128.
        /// </summary>
        private static int getHeight(List<MenuItem> menuItems) {
            int height = 0;
            if (menuItems != null) {
                for (int i = 0; i < menuItems.Count; i++) {
                    if (menuItems[i].title != null) {
                        height += MENU_ITEM_HEIGHT;
                    } else {
                        height += SEPARATOR_HEIGHT;
                    }
                }
            }
            height += 2 * MARGIN;
            if (height < MIN_HEIGHT) {
                height = MIN_HEIGHT;
            }
            return height;
        }

        public AnimObject getFocusTarget() {
            // Falls back to the menu itself when getChild gives null.
            return getChild() ?? this;
        }

        public override void handleInputEvent(InputEvent e) {
            // An action from a row, not one the menu raised itself, is passed on with the event's
            // text, which is the row's action string, and the menu closes.
            if (e.getID() == InputEvent.ACTION_EVENT && e.getSource() != this) {
                processInputEvent(InputEvent.ACTION_EVENT, e.getText());
                setVisible(false);
            } else if (e.getID() == InputEvent.FOCUS_LOST) {
                // Focus moving to another row keeps the menu open; focus going anywhere else
                // closes it.
                if (!(gfx.getFocusRequester() is MenuItemAnim)) {
                    setVisible(false);
                }
            }
        }

        /// <summary>
        /// One clickable menu row; update switches its background between image indices 0, 1 and 2
        /// for idle, focused and pressed.
        /// </summary>
        private class MenuItemAnim : ImageAnim, InputListener {
            private string action;
            private TextAnim textAnim;

            public MenuItemAnim(string name, string file, int x, int y, int w,
                    Align align) : this(name, file, x, y, w, null, 26, align) {}

            public MenuItemAnim(string name, string file, int x, int y, int w,
                    Font font = null, int fontSize = 26, Align align =
                    Align.Center) : base(name, loadTexture(file, w), x, y, 1, 3,
                    align) {
                textAnim = new TextAnim("TextAnim", TEXT_OFFSET, 0, null, font,
                    fontSize, Align.Left);
                addChild(textAnim);
                addInputListener(this);
                setFocusable(true);
            }

            /// <summary>
            /// A null file selects DEFAULT_MENU; a width of zero or less keeps the texture's own
            /// width.
            /// </summary>
            private static Texture2D loadTexture(string file, int w) {
                Texture2D texture = file != null ? (Texture2D) Resources.Load(
                    file) : (Texture2D) Resources.Load(DEFAULT_MENU);
                return w <= 0 ? texture : Texturer.expandTexture(texture, w);
            }

            public string getAction() {
                return action;
            }

            public string getText() {
                return textAnim.getText();
            }

            public void setAction(string action) {
                this.action = action;
            }

            /// <summary>
            /// Tints the label to match the enabled state.
            /// </summary>
            public override void setEnabled(bool enabled) {
                base.setEnabled(enabled);
                if (enabled) {
                    textAnim.setTintColor(ENABLED_TEXT_COLOR);
                } else {
                    textAnim.setTintColor(DISABLED_TEXT_COLOR);
                }
            }

            public void setText(string text) {
                textAnim.setText(text);
            }

            /// <summary>
            /// Picks the image each update, pressed over focused over idle, and calls setImageIndex
            /// only when the index changes; a disabled row shows image 0.
            /// </summary>
            public override void update() {
                if (isEnabled()) {
                    if (mousePressed) {
                        if (imageIndex != 2) {
                            setImageIndex(2);
                        }
                    } else if (focusGained) {
                        if (imageIndex != 1) {
                            setImageIndex(1);
                        }
                    } else if (imageIndex != 0) {
                        setImageIndex(0);
                    }
                } else if (imageIndex != 0) {
                    setImageIndex(0);
                }
            }

            public void handleInputEvent(InputEvent e) {
                switch (e.getID()) {
                    // A press inside arms the row; a release inside while enabled fires the
                    // action, which the owning menu turns into its own action. The release check
                    // does not need the press to have started on this row.
                    case InputEvent.MOUSE_PRESSED:
                        if (e.getButton() == InputEvent.LEFT_BUTTON && bounds.isInside(
                                e.getX(), e.getY())) {
                            mousePressed = true;
                        }
                        break;
                    case InputEvent.MOUSE_RELEASED:
                        if (e.getButton() != InputEvent.LEFT_BUTTON) {
                            return;
                        } else if (isEnabled() && bounds.isInside(e.getX(),
                                e.getY())) {
                            processInputEvent(InputEvent.ACTION_EVENT, action);
                        }
                        mousePressed = false;
                        break;
                    case InputEvent.MOUSE_ENTERED:
                        // Hovering an enabled row of a visible menu requests focus, which moves
                        // the highlight between rows.
                        if (!isEnabled() || getParent() == null ||
                                !getParent().isVisible()) {
                        } else {
                            gfx.requestFocus(this);
                        }
                        break;
                    case InputEvent.FOCUS_GAINED:
                        focusGained = true;
                        break;
                    case InputEvent.FOCUS_LOST:
                        focusGained = false;
                        mousePressed = false;
                        // Same rule as the menu: focus going to something other than a row hides
                        // the whole menu.
                        if (!(gfx.getFocusRequester() is MenuItemAnim)) {
                            getParent().setVisible(false);
                        }
                        break;
                }
            }
        }
    }
}
