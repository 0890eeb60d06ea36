/*
 * Presents an item grid as a layer of tile-sized item sprites with a selection cursor, and
 * connects pointer, keyboard and drag-and-drop input to the ItemArray model it wraps. Most
 * mutators forward to the model and then call updateItemAnims, which rebuilds every sprite from
 * the items' temp coordinates and usually redraws the cursor through setCursorLocation.
 * setCursorLocation in turn feeds the shared loot tooltip and hides the other window's cursor, so
 * the inventory and loot windows don't both show one. Drops inside the same grid rearrange items
 * by moving, stacking, swapping or nudging them. Drops from another grid dispatch on the inventory
 * window's mode to buy, craft, fetch, stash or loot helpers, which move the item between the loot
 * window's array and the player's array.
 */
using System;
using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Gfx.Anims.DnD;
using Jaldalin.Utils;
using Rogue.Gfx.Windows;
using Rogue.Logic;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;

namespace Rogue.Gfx.Anims
{
    /// <summary>
    /// Takes both drag-and-drop roles: drop handles the case where this grid is the target, and
    /// cancelDrag, finishDrag and rightClick react when this grid was the source of the drag.
    /// </summary>
    public class ItemArrayAnim : LayerAnim, DragAndDropSource, DragAndDropTarget
    {
        /// <summary>
        /// Tiles are square, 66 pixels a side. Bounds, sprite placement, cursor placement and
        /// pointer hit-testing all multiply or divide by these values, so a 7 by 7 grid spans 462
        /// by 462 pixels.
        /// </summary>
        public const int TILE_WIDTH = 66;
        public const int TILE_HEIGHT = 66;

        /// <summary>
        /// Holds one selection frame per entry in ImageDefines.ITEM_SELECT_TEXTURES.
        /// setCursorLocation hides them all and then shows at most one, chosen by the footprint of
        /// the item under the cursor.
        /// </summary>
        private ImageAnim[] cursorAnims;

        /// <summary>
        /// Holds one sprite per tile, hrzTiles times vrtTiles in all. updateItemAnims binds each
        /// item to the slot of its top-left tile, so slots covered by the rest of a larger item
        /// stay unbound and hidden.
        /// </summary>
        private ItemAnim[] itemAnims;

        /// <summary>
        /// Grid width in tiles. It bounds cursor x in setCursorLocation and the right edge in
        /// nudgeItem and getItemsAt.
        /// </summary>
        private int hrzTiles;

        /// <summary>
        /// Grid height in tiles, the vertical counterpart of hrzTiles.
        /// </summary>
        private int vrtTiles;

        /// <summary>
        /// Model behind the sprites. The constructor creates an empty one of the grid's size, and
        /// setItemArray can replace it with another instance.
        /// </summary>
        private ItemArray itemArray;

        /// <summary>
        /// Cursor position in tile coordinates, kept inside the grid by setCursorLocation. It may
        /// sit on any tile of a multi-tile item; getItem() resolves it through the model's
        /// getItemIndex.
        /// </summary>
        private Location cursor;

        public ItemArrayAnim(string name, int x, int y, int hrzTiles, int vrtTiles, AnimObject.Align align) : base(name, x, y, LayerType.Point, align)
        {
            // The base constructor's bounds are replaced by the full grid size in pixels, so
            // hit-testing in handleInputEvent covers every tile.
            setBounds(x, y, hrzTiles * TILE_WIDTH, vrtTiles * TILE_HEIGHT, align);
            this.cursorAnims = new ImageAnim[ImageDefines.ITEM_SELECT_TEXTURES.Length];
            for (int i = 0; i < this.cursorAnims.Length; i++)
            {
                // Selection textures 1, 2 and 5 are cut as two columns by one row, and all the
                // others as one column by two rows; setCursorLocation later picks a frame with
                // setImageIndex.
                int textureColumns = ((i == 1) || (i == 2) || (i == 5)) ? 2 : 1;
                int textureRows = ((i == 1) || (i == 2) || (i == 5)) ? 1 : 2;

                this.cursorAnims[i] = new ImageAnim("Cursor" + i, ImageDefines.ITEM_SELECT_TEXTURES[i], 0, 0, textureColumns, textureRows, AnimObject.Align.TopLeft);
                // Only the first frame starts visible, placed at the top-left tile.
                this.cursorAnims[i].setVisible((i == 0));
                this.addChild(this.cursorAnims[i]);
            }

            this.itemAnims = new ItemAnim[hrzTiles * vrtTiles];
            for (int i = 0; i < this.itemAnims.Length; i++)
            {
                // Starting position is one tile step per column plus a two-pixel inset.
                // updateItemAnims overwrites the position whenever it binds an item to the sprite,
                // so this only matters for sprites that never get one.
                this.itemAnims[i] = new ItemAnim("ItemAnim" + i, (1 + ((i % hrzTiles) * TILE_WIDTH)) + 1,
                                                (1 + ((i / vrtTiles) * TILE_HEIGHT)) + 1, AnimObject.Align.TopLeft);
                this.itemAnims[i].setVisible(false);
                this.addChild(this.itemAnims[i]);
            }

            this.hrzTiles = hrzTiles;
            this.vrtTiles = vrtTiles;
            // A fresh, empty model of the same size as the grid; sprites and model must agree on
            // hrzTiles for the slot index in updateItemAnims to land inside itemAnims.
            this.itemArray = new ItemArray(hrzTiles, vrtTiles);
            this.cursor = new Location(0, 0);
        }

        /// <summary>
        /// Rebuilds sprites in two passes. First every sprite is unbound, so sprites of items that
        /// moved or left don't linger. Then each present item is bound to the sprite of its
        /// top-left tile: on a 6-wide grid an item at temp (2,1) uses slot 1 * 6 + 2 = 8. When
        /// updateCursor is true the cursor is redrawn afterwards. In the inventory window this is
        /// skipped while an equipment slot is selected, which leaves the grid cursor as it was.
        /// </summary>
        public void updateItemAnims(bool updateCursor = true)
        {
            for (int i = 0; i < this.itemAnims.Length; i++)
            {
                this.itemAnims[i].setItem(null);
            }

            // Walks the model by index and skips empty entries, so gaps in the model's list cost
            // nothing.
            for (int i = 0; i < this.itemArray.getItemCount(); i++)
            {
                Item item = this.itemArray.getItem(i);
                if (item != null)
                {
                    int xp = item.getTempX();
                    int yp = item.getTempY();
                    // Pixel position is the tile origin plus one, plus the item's width and height
                    // values.
                    int xc = (1 + (xp * TILE_WIDTH)) + item.getWidth();
                    int yc = (1 + (yp * TILE_HEIGHT)) + item.getHeight();

                    // Row-major slot from the item's top-left tile; findItemAnim searches these
                    // same slots by item reference.
                    int index = (yp * this.hrzTiles) + xp;
                    this.itemAnims[index].setPosition(xc, yc);
                    this.itemAnims[index].setItem(item);
                }
            }

            if (updateCursor)
            {
                // Parent is compared by reference to the inventory window singleton; every other
                // parent always gets the cursor refreshed.
                if (this.getParent() == Singletons.inventoryWindow)
                {
                    if (Singletons.inventoryWindow.getSlot() == EquipmentSlot.Undefined)
                    {
                        this.setCursorLocation(this.cursor.x, this.cursor.y);
                    }
                }
                else
                {
                    this.setCursorLocation(this.cursor.x, this.cursor.y);
                }
            }
        }

        public int getItemCount()
        {
            return this.itemArray.getItemCount();
        }

        // Retrieve item at cursor
        public Item getItem()
        {
            // Converts the cursor tile to a model index and then fetches by index, so the result
            // is whatever the model reports at the cursor tile, possibly null.
            return this.itemArray.getItem(this.itemArray.getItemIndex(this.cursor.x, this.cursor.y));
        }

        public Item getItem(int index)
        {
            return this.itemArray.getItem(index);
        }

        public Item getItem(int x, int y)
        {
            return this.itemArray.getItem(x, y);
        }

        /// <summary>
        /// Scans the w by h rectangle row by row, left to right, and returns the first item found,
        /// or null when every tile is empty. nudgeItem passes one-tile-thick strips to test just
        /// the cells an item would move into.
        /// </summary>
        public Item getItem(int x, int y, int w, int h)
        {
            for (int yc = 0; yc < h; yc++)
            {
                for (int xc = 0; xc < w; xc++)
                {
                    Item item = this.itemArray.getItem(x + xc, y + yc);
                    if (item != null)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same row-major scan, but an occupied tile holding itemToIgnore is skipped. drop uses
        /// this with the dragged item, so the item's own old cells under the new footprint are not
        /// mistaken for a blocker.
        /// </summary>
        public Item getItemIgnoringItem(int x, int y, int w, int h, Item itemToIgnore)
        {
            for (int yc = 0; yc < h; yc++)
            {
                for (int xc = 0; xc < w; xc++)
                {
                    Item item = this.itemArray.getItem(x + xc, y + yc);
                    if (item != null)
                    {
                        if (item != itemToIgnore)
                        {
                            return item;
                        }
                    }
                }
            }

            return null;
        }

        public int getItemIndex(int x, int y)
        {
            return this.itemArray.getItemIndex(x, y);
        }

        // Retrieve index of item under cursor
        public int getItemIndex()
        {
            // Index of the item at the cursor tile, as reported by the model.
            return this.itemArray.getItemIndex(this.cursor.x, this.cursor.y);
        }

        public ItemArray getItemArray()
        {
            return this.itemArray;
        }

        /// <summary>
        /// Forwards to the model, which decides where the item would fit.
        /// </summary>
        public Location getVacantLocation(Item item)
        {
            return this.itemArray.getVacantLocation(item);
        }

        public bool isVacantLocation(int x, int y, int width, int height)
        {
            return this.itemArray.isVacantLocation(x, y, width, height);
        }

        public Location getVacantLocationIgnoringItem(Item item, Item itemToIgnore)
        {
            return this.itemArray.getVacantLocationIgnoringItem(item, itemToIgnore);
        }

        /// <summary>
        /// drop calls this with the dragged item as itemToIgnore, so a short move that overlaps the
        /// item's current cells can still count as vacant.
        /// </summary>
        public bool isVacantLocationIgnoringItem(int x, int y, int width, int height, Item itemToIgnore)
        {
            return this.itemArray.isVacantLocationIgnoringItem(x, y, width, height, itemToIgnore);
        }

        /// <summary>
        /// True when any selection frame is shown. On mobile, handleInputEvent uses this so that a
        /// tap on a grid whose cursor is hidden first brings the cursor back.
        /// </summary>
        public bool isCursorVisible()
        {
            for (int i = 0; i < this.cursorAnims.Length; i++)
            {
                if (this.cursorAnims[i].isVisible())
                {
                    return true;
                }
            }

            return false;
        }

        public int getCursorX()
        {
            return this.cursor.x;
        }

        public int getCursorY()
        {
            return this.cursor.y;
        }

        /// <summary>
        /// Membership test delegated to the model.
        /// </summary>
        public bool contains(Item item)
        {
            return this.itemArray.contains(item);
        }

        /// <summary>
        /// The sprites are refreshed even when the same array is passed again, so a caller can use
        /// this to resync the view after changing the model directly.
        /// </summary>
        public void setItemArray(ItemArray itemArray)
        {
            if (itemArray != this.itemArray)
            {
                this.itemArray = itemArray;
            }

            this.updateItemAnims();
        }

        /// <summary>
        /// Both single-axis setters route through setCursorLocation, so range checks, frame choice
        /// and the tooltip update apply to them as well.
        /// </summary>
        public void setCursorX(int x)
        {
            this.setCursorLocation(x, this.cursor.y);
        }

        public void setCursorY(int y)
        {
            this.setCursorLocation(this.cursor.x, y);
        }

        /// <summary>
        /// Each axis is checked on its own. An out-of-range value leaves that coordinate unchanged,
        /// so setCursorLocation(-1, 3) on a 6 by 4 grid keeps x and moves to row 3. moveCursor and
        /// showCursor rely on this: a step past an edge just leaves the cursor where it was, and
        /// the frame is still redrawn.
        /// </summary>
        public void setCursorLocation(int x, int y)
        {
            if ((x >= 0) && (x < this.hrzTiles))
            {
                this.cursor.x = x;
            }

            if ((y >= 0) && (y < this.vrtTiles))
            {
                this.cursor.y = y;
            }

            // All frames are hidden first, so at most one is visible once this method returns.
            for (int i = 0; i < this.cursorAnims.Length; i++)
            {
                this.cursorAnims[i].setVisible(false);
            }

            Item item = this.getItem();
            if (item != null)
            {
                // The frame index comes from the item's footprint. Width 2 gives 5 for height 3, 4
                // for height 2 and 3 for any other height. Any other width gives 2, 1 or 0 in the
                // same way. A 2 by 3 item therefore uses frame 5, and a 1 by 1 item frame 0.
                int cursorAnim = 0;
                if (item.getWidth() == 2)
                {
                    if (item.getHeight() == 3)
                    {
                        cursorAnim = 5;
                    }
                    else if (item.getHeight() == 2)
                    {
                        cursorAnim = 4;
                    }
                    else
                    {
                        cursorAnim = 3;
                    }
                }
                else
                {
                    if (item.getHeight() == 3)
                    {
                        cursorAnim = 2;
                    }
                    else if (item.getHeight() == 2)
                    {
                        cursorAnim = 1;
                    }
                    else
                    {
                        cursorAnim = 0;
                    }
                }

                // The frame is anchored at the item's top-left tile rather than the cursor tile,
                // so moving the cursor within one large item doesn't shift the frame.
                this.cursorAnims[cursorAnim].setPosition(item.getTempX() * TILE_WIDTH, item.getTempY() * TILE_HEIGHT);
                // Items use image index 0, while an empty tile uses index 1 of frame 0.
                this.cursorAnims[cursorAnim].setImageIndex(0, 0, 0);

                // A frame is made visible only while the parent is fully opaque. In a faded window
                // the cursor still moves and the frame is still positioned, but nothing shows.
                if (this.getParent().getOpacity() == 1f)
                {
                    this.cursorAnims[cursorAnim].setVisible(true);
                }
            }
            else
            {
                // With no item under the cursor, frame 0 marks the single cursor tile.
                this.cursorAnims[0].setPosition(this.cursor.x * TILE_WIDTH, this.cursor.y * TILE_HEIGHT);
                this.cursorAnims[0].setImageIndex(1, 0, 0);

                if (this.getParent().getOpacity() == 1f)
                {
                    this.cursorAnims[0].setVisible(true);
                }
            }

            // Only a fully opaque window updates the loot tooltip, passing null for an empty tile.
            // The same window also hides the cursor of its counterpart: the inventory grid hides
            // the loot window's cursor, and any other parent hides the inventory window's cursor.
            if (this.getParent().getOpacity() == 1f)
            {
                Singletons.lootTipWindow.setItem(item);

                if (this.getParent() == Singletons.inventoryWindow)
                {
                    Singletons.lootWindow.hideCursor();
                }
                else
                {
                    Singletons.inventoryWindow.hideCursor();
                }
            }
        }

        /// <summary>
        /// Re-applies the current location, which shows the right frame again and refreshes the
        /// tooltip.
        /// </summary>
        public void showCursor()
        {
            this.setCursorLocation(this.cursor.x, this.cursor.y);
        }

        /// <summary>
        /// Hides the frames only. The cursor coordinates are kept, so a later showCursor returns to
        /// the same tile.
        /// </summary>
        public void hideCursor()
        {
            for (int i = 0; i < this.cursorAnims.Length; i++)
            {
                this.cursorAnims[i].setVisible(false);
            }
        }

        public void addItem(Item item)
        {
            // Model change first, then a full sprite and cursor refresh.
            this.itemArray.addItem(item);
            this.updateItemAnims();
        }

        public void addItem(Item item, bool relocate)
        {
            // The relocate flag is handed to the model unchanged.
            this.itemArray.addItem(item, relocate);
            this.updateItemAnims();
        }

        /// <summary>
        /// Places the item at the given tile through the model and returns whatever the model's
        /// setItem returned, after the sprites are refreshed.
        /// </summary>
        public Item setItem(Item item, int x, int y)
        {
            Item prev = this.itemArray.setItem(item, x, y);
            this.updateItemAnims();
            return prev;
        }

        /// <summary>
        /// Removes by model index. Sprites and tooltip are refreshed only when something was
        /// actually removed, and the tooltip is then set to whatever now sits under the cursor,
        /// which may be null.
        /// </summary>
        public Item removeItem(int item)
        {
            Item rem = this.itemArray.removeItem(item);
            if (rem != null)
            {
                this.updateItemAnims();
                Singletons.lootTipWindow.setItem(this.getItem());
            }

            return rem;
        }

        /// <summary>
        /// Besides removing the item from the grid, this mirrors the removal into the world when an
        /// area is loaded and the loot window has a loot location. A Browsable tile at that
        /// location gets removeItem. Any other tile falls back to removing the item from the area
        /// and repainting it. The world is touched only when the model removal succeeded.
        /// </summary>
        public bool removeItem(Item item)
        {
            if (this.itemArray.removeItem(item))
            {
                this.updateItemAnims();
                Singletons.lootTipWindow.setItem(this.getItem());

                // Both conditions are required: with no area or no loot location, only the grid
                // and the tooltip change.
                if ((Singletons.area != null) && (Singletons.lootWindow.getLootLocation() != null))
                {
                    Location loc = Singletons.lootWindow.getLootLocation();
                    Tile tile = Singletons.area.getTile(loc.x, loc.y);

                    if (tile is Browsable)
                    {
                        ((Browsable)tile).removeItem(item);
                    }
                    else
                    {
                        Singletons.area.removeItem(item);
                        Singletons.areaAnim.repaint();
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Empties the model and refreshes, which also resets the tooltip through the cursor
        /// redraw.
        /// </summary>
        public void removeAllItems()
        {
            this.itemArray.removeAllItems();
            this.updateItemAnims();
        }

        /// <summary>
        /// lostItems, when given, is passed to the model's sort. The sprites are refreshed whether
        /// or not sorting succeeded, and the model's result is returned.
        /// </summary>
        public bool sortItems(List<Item> lostItems = null)
        {
            bool sorted = this.itemArray.sortItems(lostItems);
            this.updateItemAnims();
            return sorted;
        }

        public bool stackItem(Item item)
        {
            // Stacking result comes from the model; the sprites are refreshed either way.
            bool stacked = this.itemArray.stackItem(item);
            this.updateItemAnims();
            return stacked;
        }

        /// <summary>
        /// Moves an item one tile in the working temp layout, in the direction given by the signs
        /// of dx and dy. A delta of 3 still moves a single tile. Straight moves test only the strip
        /// of tiles the item would enter: an item at (2,3) of height 2 moving down checks row 5
        /// across its width and, if that row is free, moves to (2,4). When a straight move or a
        /// diagonal move of a thin item is blocked, the first blocking item becomes toppleItem and
        /// is stacked onto or swapped with the moving item further down.
        /// </summary>
        public void nudgeItem(Item item, int dx, int dy)
        {
            if (item != null)
            {
                // A zero delta on both axes does nothing at all, not even a refresh or a sound.
                if ((dx != 0) || (dy != 0))
                {
                    int xt = item.getTempX();
                    int yt = item.getTempY();
                    int width = item.getWidth();
                    int height = item.getHeight();
                    Item toppleItem = null;

                    // Straight vertical move. Moving up requires a row above (yt > 0); moving down
                    // requires the bottom edge yt + height to stay inside vrtTiles.
                    if (dx == 0)
                    {
                        if (dy < 0)
                        {
                            if (yt > 0)
                            {
                                toppleItem = this.getItem(xt, yt - 1, width, 1);
                                if (toppleItem == null)
                                {
                                    item.setTempLocation(xt, yt - 1);
                                }
                            }
                        }
                        else if ((yt + height) < this.vrtTiles)
                        {
                            // The strip just below the item is tested, but the item moves by only
                            // one row, so for a tall item the entered row is the one at yt +
                            // height.
                            toppleItem = this.getItem(xt, yt + height, width, 1);
                            if (toppleItem == null)
                            {
                                item.setTempLocation(xt, yt + 1);
                            }
                        }
                    }
                    else if (dy == 0)
                    {
                        // Straight horizontal move, mirroring the vertical case: left requires xt
                        // > 0, right requires xt + width < hrzTiles.
                        if (dx < 0)
                        {
                            if (xt > 0)
                            {
                                toppleItem = this.getItem(xt - 1, yt, 1, height);
                                if (toppleItem == null)
                                {
                                    item.setTempLocation(xt - 1, yt);
                                }
                            }
                        }
                        else if ((xt + width) < this.hrzTiles)
                        {
                            toppleItem = this.getItem(xt + width, yt, 1, height);
                            if (toppleItem == null)
                            {
                                item.setTempLocation(xt + 1, yt);
                            }
                        }
                    }
                    else if (dx < 0 && dy < 0)
                    {
                        // Up-left diagonal. Thin items, one tile wide or one tall, test the whole
                        // destination rectangle, which can never overlap their own cells on a
                        // diagonal. Larger items instead test the new top row and the new left
                        // column and never set toppleItem, so a blocked diagonal of a big item
                        // simply does nothing.
                        if ((xt > 0) && (yt > 0))
                        {
                            if ((width == 1) || (height == 1))
                            {
                                toppleItem = this.getItem(xt - 1, yt - 1, width, height);
                                if (toppleItem == null)
                                {
                                    item.setTempLocation(xt - 1, yt - 1);
                                }
                            }
                            else if ((this.getItem(xt - 1, yt - 1, width, 1) == null) && (this.getItem(xt - 1, yt - 1, 1, height) == null))
                            {
                                item.setTempLocation(xt - 1, yt - 1);
                            }
                        }
                    }
                    else if (dx > 0 && dy < 0)
                    {
                        // Up-right diagonal. For larger items the new top row starts at xt + 1,
                        // and the new right column is at xt + width.
                        if (((xt + width) < this.hrzTiles) && (yt > 0))
                        {
                            if ((width == 1) || (height == 1))
                            {
                                toppleItem = this.getItem(xt + 1, yt - 1, width, height);
                                if (toppleItem == null)
                                {
                                    item.setTempLocation(xt + 1, yt - 1);
                                }
                            }
                            else if ((this.getItem(xt + 1, yt - 1, width, 1) == null) && (this.getItem(xt + width, yt - 1, 1, height) == null))
                            {
                                item.setTempLocation(xt + 1, yt - 1);
                            }
                        }
                    }
                    else if (dx < 0 && dy > 0)
                    {
                        // Down-left diagonal. For larger items the new bottom row is at yt +
                        // height, and the new left column is at xt - 1.
                        if ((xt > 0) && ((yt + height) < this.vrtTiles))
                        {
                            if ((width == 1) || (height == 1))
                            {
                                toppleItem = this.getItem(xt - 1, yt + 1, width, height);
                                if (toppleItem == null)
                                {
                                    item.setTempLocation(xt - 1, yt + 1);
                                }
                            }
                            else if ((this.getItem(xt - 1, yt + height, width, 1) == null) && (this.getItem(xt - 1, yt + 1, 1, height) == null))
                            {
                                item.setTempLocation(xt - 1, yt + 1);
                            }
                        }
                    }
                    else if (dx > 0 && dy > 0)
                    {
                        // Down-right diagonal. For larger items the new bottom row is at yt +
                        // height, and the new right column is at xt + width.
                        if (((xt + width) < this.hrzTiles) && ((yt + height) < this.vrtTiles))
                        {
                            if ((width == 1) || (height == 1))
                            {
                                toppleItem = this.getItem(xt + 1, yt + 1, width, height);
                                if (toppleItem == null)
                                {
                                    item.setTempLocation(xt + 1, yt + 1);
                                }
                            }
                            else if ((this.getItem(xt + 1, yt + height, width, 1) == null) && (this.getItem(xt + width, yt + 1, 1, height) == null))
                            {
                                item.setTempLocation(xt + 1, yt + 1);
                            }
                        }
                    }

                    // A blocker was found, so the move is turned into a merge or a swap. If
                    // neither rule applies, both items stay where they are.
                    if (toppleItem != null)
                    {
                        // Merging needs both items to be Stackable and the moving item to report
                        // that it stacks with the blocker.
                        if ((item is Stackable) && (toppleItem is Stackable))
                        {
                            if (((Stackable)item).stacksWith((Stackable)toppleItem))
                            {
                                Stackable baseStack = (Stackable)item;
                                Stackable toppleStack = (Stackable)toppleItem;

                                // A full target stack skips merging and falls through to the swap
                                // rules. If the combined count fits, the target absorbs the whole
                                // count, and the emptied moving item is removed and the method
                                // returns. Otherwise the target is filled to its stack size and
                                // the rest stays behind: with a target at 15 of 20 and 8 moving,
                                // 23 exceeds 20, so 5 move over, leaving 3 and 20.
                                if (toppleStack.getItemCount() < toppleStack.getStackSize())
                                {
                                    if (((baseStack.getItemCount() + toppleStack.getItemCount()) <= toppleStack.getStackSize()))
                                    {
                                        toppleStack.setItemCount(toppleStack.getItemCount() + baseStack.getItemCount());
                                        baseStack.setItemCount(0);

                                        SoundDefines.playLootSound(item);
                                        this.removeItem(item);
                                        // The moved item is gone, so the tooltip is cleared rather
                                        // than left showing it.
                                        Singletons.lootTipWindow.setItem(null);
                                        return;
                                    }
                                    else
                                    {
                                        int count = toppleStack.getStackSize() - toppleStack.getItemCount();
                                        if (count > 0)
                                        {
                                            baseStack.setItemCount(baseStack.getItemCount() - count);
                                            toppleStack.setItemCount(toppleStack.getStackSize());

                                            SoundDefines.playLootSound(item);
                                            this.updateItemAnims();
                                            // Both items remain with new counts, so the tooltip is
                                            // refreshed in place instead of being cleared.
                                            Singletons.lootTipWindow.refresh();
                                            return;
                                        }
                                    }
                                }
                            }
                        }

                        // The blocker's original tile is read before any move, because both swaps
                        // below overwrite temp locations.
                        int x = toppleItem.getTempX();
                        int y = toppleItem.getTempY();
                        // Same-size items simply trade top-left tiles.
                        if ((toppleItem.getWidth() == width) && (toppleItem.getHeight() == height))
                        {
                            toppleItem.setTempLocation(xt, yt);
                            item.setTempLocation(x, y);
                        }
                        else if ((dx == 0) && (dy != 0))
                        {
                            if ((toppleItem.getTempX() == xt) && (toppleItem.getWidth() == width))
                            {
                                if (yt > toppleItem.getTempY())
                                {
                                    item.setTempLocation(x, y);
                                    toppleItem.setTempLocation(x, y + height);
                                }
                                else
                                {
                                    toppleItem.setTempLocation(xt, yt);
                                    item.setTempLocation(xt, yt + toppleItem.getHeight());
                                }
                            }
                        }
                        else if ((dx != 0) && (dy == 0))
                        {
                            if ((toppleItem.getTempY() == yt) && (toppleItem.getHeight() == height))
                            {
                                if (xt > toppleItem.getTempX())
                                {
                                    item.setTempLocation(x, y);
                                    toppleItem.setTempLocation(x + width, y);
                                }
                                else
                                {
                                    toppleItem.setTempLocation(xt, yt);
                                    item.setTempLocation(xt + toppleItem.getWidth(), yt);
                                }
                            }
                        }
                    }

                    // Refresh, cursor placement and the loot sound run for every non-zero nudge
                    // that gets this far, including one that was blocked and moved nothing. The
                    // cursor follows the item's top-left tile.
                    this.updateItemAnims();
                    this.setCursorLocation(item.getTempX(), item.getTempY());
                    SoundDefines.playLootSound(item);
                }
            }
        }

        /// <summary>
        /// Steps the cursor by dx, dy tiles. With Ctrl held in Fetch or BagFetch mode, the item
        /// under the cursor is nudged instead. In the inventory window, an upward step from the top
        /// row can leave the grid for an equipment slot. Otherwise the step starts from the edge of
        /// the item under the cursor, so a multi-tile item is crossed in one step.
        /// </summary>
        public void moveCursor(int dx, int dy)
        {
            if (gfx.ctrlPressed())
            {
                if (Singletons.inventoryWindow.getMode() == InventoryMode.Fetch || Singletons.inventoryWindow.getMode() == InventoryMode.BagFetch)
                {
                    this.nudgeItem(this.getItem(), dx, dy);
                    return;
                }
            }

            Item cursorItem = this.getItem();

            // The top row also counts when the cursor sits lower inside an item that starts in row
            // 0: for a 3-tall item at row 0 with the cursor in row 2, 2 - (3 - 1) = 0 qualifies.
            bool topRow = (cursor.y == 0);
            if (!topRow && (cursorItem != null) && (cursorItem.getTempY() == 0))
            {
                topRow = (cursor.y - (cursorItem.getHeight() - 1)) <= 0;
            }
            
            // Leaving upward maps grid columns onto Ring_1, Boots and Ring_2. The grid cursor is
            // hidden, so the inventory window's selected slot takes over the selection.
            if ((this.getParent() == Singletons.inventoryWindow) && topRow && (dy < 0))
            {
                // For 2-wide items the target depends on the item's left column and on dx.
                // Combinations not listed fall through to ordinary movement, for example a
                // straight up step from column 0, or column 1 with dx < 0. At the top row that
                // ordinary movement leaves the row unchanged.
                if ((cursorItem != null) && (cursorItem.getWidth() == 2))
                {
                    if (cursorItem.getTempX() == 0)
                    {
                        if (dx > 0)
                        {
                            Singletons.inventoryWindow.setSlot(EquipmentSlot.Ring_1);
                            this.hideCursor();
                            return;
                        }
                    }
                    else if (cursorItem.getTempX() == 5)
                    {
                        if (dx < 0)
                        {
                            Singletons.inventoryWindow.setSlot(EquipmentSlot.Ring_2);
                            this.hideCursor();
                            return;
                        }
                    }
                    else if (cursorItem.getTempX() == 1)
                    {
                        if (dx == 0)
                        {
                            Singletons.inventoryWindow.setSlot(EquipmentSlot.Ring_1);
                            this.hideCursor();
                            return;
                        }
                        else if (dx > 0)
                        {
                            Singletons.inventoryWindow.setSlot(EquipmentSlot.Boots);
                            this.hideCursor();
                            return;
                        }
                    }
                    else if (cursorItem.getTempX() == 2)
                    {
                        if (dx < 0)
                        {
                            Singletons.inventoryWindow.setSlot(EquipmentSlot.Ring_1);
                            this.hideCursor();
                            return;
                        }
                        else if (dx >= 0)
                        {
                            Singletons.inventoryWindow.setSlot(EquipmentSlot.Boots);
                            this.hideCursor();
                            return;
                        }
                    }
                    else if (cursorItem.getTempX() == 3)
                    {
                        if (dx <= 0)
                        {
                            Singletons.inventoryWindow.setSlot(EquipmentSlot.Boots);
                            this.hideCursor();
                            return;
                        }
                        else if (dx > 0)
                        {
                            Singletons.inventoryWindow.setSlot(EquipmentSlot.Ring_2);
                            this.hideCursor();
                            return;
                        }
                    }
                    else if (cursorItem.getTempX() == 4)
                    {
                        if (dx < 0)
                        {
                            Singletons.inventoryWindow.setSlot(EquipmentSlot.Boots);
                            this.hideCursor();
                            return;
                        }
                        else if (dx == 0)
                        {
                            Singletons.inventoryWindow.setSlot(EquipmentSlot.Ring_2);
                            this.hideCursor();
                            return;
                        }
                    }
                }
                else
                {
                    // For other tiles the cursor column decides. Column 1 with dx >= 0, or column
                    // 2 with dx < 0, goes to Ring_1. Column 5 with dx <= 0, or column 4 with dx >
                    // 0, goes to Ring_2. The remaining columns 2 to 4 go to Boots. Columns 0 and 6
                    // fall through to ordinary movement.
                    if ((cursor.x == 1 && dx >= 0) || (cursor.x == 2 && dx < 0))
                    {
                        Singletons.inventoryWindow.setSlot(EquipmentSlot.Ring_1);
                        this.hideCursor();
                        return;
                    }
                    else if ((cursor.x == 5 && dx <= 0) || (cursor.x == 4 && dx > 0))
                    {
                        Singletons.inventoryWindow.setSlot(EquipmentSlot.Ring_2);
                        this.hideCursor();
                        return;
                    }
                    else if ((cursor.x >= 2) && (cursor.x <= 4))
                    {
                        Singletons.inventoryWindow.setSlot(EquipmentSlot.Boots);
                        this.hideCursor();
                        return;
                    }
                }
            }

            if (cursorItem != null)
            {
                // The step starts from the item's far edge when moving right or down: a 2-wide
                // item at (2,1) stepping right gives tx = 2 + 1 + (2 - 1) = 4.
                int tx = cursorItem.getTempX() + dx;
                int ty = cursorItem.getTempY() + dy;
                if (dx > 0)
                {
                    tx += cursorItem.getWidth() - 1;
                }

                if (dy > 0)
                {
                    ty += cursorItem.getHeight() - 1;
                }

                // Diagonal steps go straight to the computed tile; setCursorLocation ignores any
                // axis that left the grid.
                if ((dx != 0) && (dy != 0))
                {
                    this.setCursorLocation(tx, ty);
                    return;
                }
                else if ((dx != 0) && (dy == 0))
                {
                    // A horizontal step tries each row beside the item, top to bottom, and takes
                    // the first tile where getItemIndex is non-negative. The cursor therefore
                    // lands on a neighbouring item even if that item does not share the top row.
                    // When every row is empty, the step takes the top row.
                    for (int i = 0; i < cursorItem.getHeight(); i++)
                    {
                        if (this.getItemIndex(tx, ty + i) >= 0)
                        {
                            this.setCursorLocation(tx, ty + i);
                            return;
                        }
                    }

                    this.setCursorLocation(tx, ty);
                    return;
                }
                else if ((dx == 0) && (dy != 0))
                {
                    // A vertical step does the same across the item's columns, left to right, and
                    // falls back to the leftmost column.
                    for (int i = 0; i < cursorItem.getWidth(); i++)
                    {
                        if (this.getItemIndex(tx + i, ty) >= 0)
                        {
                            this.setCursorLocation(tx + i, ty);
                            return;
                        }
                    }

                    this.setCursorLocation(tx, ty);
                    return;
                }
            }
            else
            {
                // With an empty tile under the cursor, the step is a plain offset; any axis that
                // leaves the grid is ignored.
                this.setCursorLocation(this.cursor.x + dx, this.cursor.y + dy);
            }
        }

        /// <summary>
        /// Collects the distinct items overlapping the rectangle, in the order the row-major scan
        /// first meets them. It returns null both when the rectangle leaves the grid and when it
        /// holds no item, so callers treat null as empty.
        /// </summary>
        protected List<Item> getItemsAt(int x, int y, int w, int h)
        {
            // A rectangle touching the right or bottom edge exactly is allowed: x + w == hrzTiles
            // passes.
            if ((x < 0) || (y < 0) || ((x + w) > this.hrzTiles) || ((y + h) > this.vrtTiles))
            {
                return null;
            }

            List<Item> itemList = new List<Item>();

            for (int yc = y; yc < (y + h); yc++)
            {
                for (int xc = x; xc < (x + w); xc++)
                {
                    Item item = this.getItem(xc, yc);
                    // A multi-tile item is met on several tiles, so the Contains check keeps it in
                    // the list only once.
                    if ((item != null) && (!itemList.Contains(item)))
                    {
                        itemList.Add(item);
                    }
                }
            }

            if (itemList.Count > 0)
            {
                return itemList;
            }

            return null;
        }

        /// <summary>
        /// Same collection, but every tile holding itemToIgnore is skipped, so the dragged item
        /// itself never appears in the result.
        /// </summary>
        protected List<Item> getItemsAtIgnoringItem(int x, int y, int w, int h, Item itemToIgnore)
        {
            if ((x < 0) || (y < 0) || ((x + w) > this.hrzTiles) || ((y + h) > this.vrtTiles))
            {
                return null;
            }

            List<Item> itemList = new List<Item>();

            for (int yc = y; yc < (y + h); yc++)
            {
                for (int xc = x; xc < (x + w); xc++)
                {
                    Item item = this.getItem(xc, yc);
                    if ((item != null) && (item != itemToIgnore) && (!itemList.Contains(item)))
                    {
                        itemList.Add(item); 
                    }
                }
            }

            if (itemList.Count > 0)
            {
                return itemList;
            }

            return null;
        }

        /// <summary>
        /// True only when every listed item lies wholly inside the rectangle, using the temp
        /// location plus width and height of each item; a null list gives false. drop uses this to
        /// require that everything under a dropped item fits inside its footprint before swapping
        /// those items out.
        /// </summary>
        protected bool itemsAreInside(List<Item> itemArray, int x, int y, int w, int h)
        {
            if (itemArray != null)
            {
                for (int i = 0; i < itemArray.Count; i++)
                {
                    Item item = itemArray[i];
                    if ((item.getTempX() < x) || ((item.getTempX() + item.getWidth()) > (x + w)) || (item.getTempY() < y) || ((item.getTempY() + item.getHeight()) > (y + h)))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        protected int getWidthOfContainedItems(List<Item> itemArray)
        {
            // Starts from hrzTiles, so the first item's x always becomes the left edge.
            return this.getWidthOfContainedItems(itemArray, this.hrzTiles);
        }

        /// <summary>
        /// Measures the horizontal span of the items from left. The left edge is lowered to any
        /// smaller item x met so far, and the span is the largest x - left + width. With left 3 and
        /// two 1-wide items at x 3 and 4, the span is (4 - 3) + 1 = 2. Returns 0 for a null or
        /// empty list.
        /// </summary>
        protected int getWidthOfContainedItems(List<Item> itemArray, int left)
        {
            int retWidth = 0;

            if (itemArray != null)
            {
                for (int i = 0; i < itemArray.Count; i++)
                {
                    Item item = itemArray[i];
                    if (item.getTempX() < left)
                    {
                        left = item.getTempX();
                    }

                    if ((item.getTempX() - left) + item.getWidth() > retWidth)
                    {
                        retWidth = (item.getTempX() - left) + item.getWidth();
                    }
                }
            }

            return retWidth;
        }

        protected int getHeightOfContainedItems(List<Item> itemArray)
        {
            // Starts from vrtTiles, so the first item's y always becomes the top edge.
            return this.getHeightOfContainedItems(itemArray, this.vrtTiles);
        }

        /// <summary>
        /// Vertical counterpart of the width measure: the top edge is lowered to any smaller item y
        /// met so far, and the result is the largest y - top + height, or 0 for a null or empty
        /// list.
        /// </summary>
        protected int getHeightOfContainedItems(List<Item> itemArray, int top)
        {
            int retHeight = 0;

            if (itemArray != null)
            {
                for (int i = 0; i < itemArray.Count; i++)
                {
                    Item item = itemArray[i];
                    if (item.getTempY() < top)
                    {
                        top = item.getTempY();
                    }

                    if ((item.getTempY() - top) + item.getHeight() > retHeight)
                    {
                        retHeight = (item.getTempY() - top) + item.getHeight();
                    }
                }
            }

            return retHeight;
        }

        /// <summary>
        /// Converts the dragged sprite's screen position into a tile of this grid. The local
        /// variables named width and height hold positions, not sizes. Normally 32 is added to the
        /// sprite's offset from the grid, 1 is subtracted, and the result is divided by the tile
        /// size: a sprite 100 pixels right of the grid's origin gives (132 - 1) / 66 = 1. Any tile
        /// outside the grid becomes (-1, -1), which callers check before using.
        /// </summary>
        private Location getDragAndDropLocation(DragAndDropData data)
        {
            ItemAnim sourceAnim = (ItemAnim) data.anim;
            Item dndItem = sourceAnim.getItem();

            int xp = data.anim.getScreenX() - this.getScreenX();
            int yp = data.anim.getScreenY() - this.getScreenY();

            int width = xp + 32;
            int height = yp + 32;

            int tileX = (width - 1) / TILE_WIDTH;
            int tileY = (height - 1) / TILE_HEIGHT;

            // On RETINA the offsets, the added 40 and the 82.5 tile pitch replace the values
            // above, and 7 by 7 grids get their own offsets.
            if (Singletons.RETINA)
            {
                if ((this.hrzTiles == 7) && (this.vrtTiles == 7))
                {
                    xp = (data.anim.getScreenX() - this.getScreenX()) + 47;
                    yp = (data.anim.getScreenY() - this.getScreenY()) - 14;
                }
                else
                {
                    xp = (data.anim.getScreenX() - this.getScreenX()) + 89;
                    yp = (data.anim.getScreenY() - this.getScreenY()) + 11;
                }

                width = xp + 40;
                height = yp + 40;

                tileX = (int) ((width - 1) / 82.5f);
                tileY = (int) ((height - 1) / 82.5f);
            }

            if ((tileX >= 0) && (tileX < this.hrzTiles) && (tileY >= 0) && (tileY < this.vrtTiles))
            {
                return new Location(tileX, tileY);
            }
            else
            {
                return new Location(-1, -1);
            }
        }

        /// <summary>
        /// Called on this grid as the drag source when the drop was not accepted. Focus goes back
        /// to the game screen. If the drag came out of the inventory window's grid and landed
        /// nowhere, or on the grid named LootWindow, the current mode's action is applied to the
        /// item. Whenever that action fails, or the mode has none, the hidden sprite is shown again
        /// so the item reappears in place.
        /// </summary>
        public void cancelDrag(DragAndDropData data)
        {
            Debugger.debug("ItemArrayAnim.cancelDrag (src=" + data.source + ", trg=" + data.target + ")");
            if (data.anim is ItemAnim)
            {
                if (Singletons.gameScreen.isVisible())
                {
                    gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
                }

                // data.anim is the drag sprite, not one of this grid's sprites, so the grid's own
                // sprite for the item is looked up to restore its visibility.
                ItemAnim sourceAnim = this.findItemAnim(((ItemAnim) data.anim).getItem());

                bool unequip = false;

                // The target is identified by the name LootWindow, not by reference, which is why
                // the cast to ItemArrayAnim comes first.
                if ((data.target is ItemArrayAnim) && ((ItemArrayAnim)data.target).getName().CompareTo("LootWindow") == 0)
                {
                    unequip = true;
                }

                // Equip, Drop and Throw modes drop the item whether it landed nowhere or on the
                // loot grid. Sell, Stash and BagStash drop it when it landed nowhere and sell or
                // stash it when it landed on the loot grid. Store and Repair store or donate it.
                if (((data.source == this) && (data.target == null || unequip)) && (this.getParent() == Singletons.inventoryWindow))
                {
                    if ((Singletons.inventoryWindow.getMode() == InventoryMode.Equip) ||
                        (Singletons.inventoryWindow.getMode() == InventoryMode.Drop) ||
                        (Singletons.inventoryWindow.getMode() == InventoryMode.Throw))
                    {
                        if (!Singletons.inventoryWindow.dropItem(sourceAnim.getItem()))
                        {
                            sourceAnim.setVisible(true);
                        }
                    }
                    else if (Singletons.inventoryWindow.getMode() == InventoryMode.Sell)
                    {
                        if (data.target == null)
                        {
                            if (!Singletons.inventoryWindow.dropItem(sourceAnim.getItem()))
                            {
                                sourceAnim.setVisible(true);
                            }
                        }
                        else
                        {
                            if (!Singletons.inventoryWindow.sellItem(sourceAnim.getItem()))
                            {
                                sourceAnim.setVisible(true);
                            }
                        }
                    }
                    else if (Singletons.inventoryWindow.getMode() == InventoryMode.Store)
                    {
                        if (!Singletons.inventoryWindow.storeItem(sourceAnim.getItem()))
                        {
                            sourceAnim.setVisible(true);
                        }
                    }
                    else if (Singletons.inventoryWindow.getMode() == InventoryMode.Repair)
                    {
                        if (!Singletons.inventoryWindow.donateItem(sourceAnim.getItem()))
                        {
                            sourceAnim.setVisible(true);
                        }
                    }
                    else if (Singletons.inventoryWindow.getMode() == InventoryMode.Stash)
                    {
                        if (data.target == null)
                        {
                            if (!Singletons.inventoryWindow.dropItem(sourceAnim.getItem()))
                            {
                                sourceAnim.setVisible(true);
                            }
                        }
                        else
                        {
                            if (!Singletons.inventoryWindow.stashItem(sourceAnim.getItem()))
                            {
                                sourceAnim.setVisible(true);
                            }
                        }
                    }
                    else if (Singletons.inventoryWindow.getMode() == InventoryMode.BagStash)
                    {
                        if (data.target == null)
                        {
                            if (!Singletons.inventoryWindow.dropItem(sourceAnim.getItem()))
                            {
                                sourceAnim.setVisible(true);
                            }
                        }
                        else
                        {
                            if (!Singletons.inventoryWindow.stashItemToBag(sourceAnim.getItem()))
                            {
                                sourceAnim.setVisible(true);
                            }
                        }
                    }
                    else
                    {
                        sourceAnim.setVisible(true);
                    }
                }
                else if (sourceAnim != null)
                {
                    sourceAnim.setVisible(true);
                }
            }
        }

        /// <summary>
        /// Runs on the source grid after a drop elsewhere was accepted. The item leaves this grid
        /// through removeItem(Item), which also mirrors the removal into the world. A drop back
        /// onto this same grid keeps the item.
        /// </summary>
        public void finishDrag(DragAndDropData data)
        {
            Debugger.debug("ItemArrayAnim.finishDrag (src=" + data.source + ", trg=" + data.target + ")");
            if (data.anim is ItemAnim)
            {
                if (data.target != this)
                {
                    Item item = ((ItemAnim) data.anim).getItem();
                    this.removeItem(item);

                    // Coins make the town window recompute its status texts.
                    if (item is Coin)
                    {
                        Singletons.townWindow.updateStatusTexts();
                    }
                }
            }
        }

        /// <summary>
        /// A right click on an item in the inventory window's grid applies the mode's quick action:
        /// sell, store, donate, stash or stash to bag. A failure shows the sprite again. In any
        /// other mode the item is thrown. Outside the inventory window the sprite is just shown
        /// again.
        /// </summary>
        public void rightClick(DragAndDropData data)
        {
            Debugger.debug("ItemArrayAnim.rightClick");
            if (data.anim is ItemAnim)
            {
                ItemAnim sourceAnim = this.findItemAnim(((ItemAnim) data.anim).getItem());
                if (sourceAnim != null)
                {
                    if (this.getParent() == Singletons.inventoryWindow)
                    {
                        if (Singletons.inventoryWindow.getMode() == InventoryMode.Sell)
                        {
                            if (!Singletons.inventoryWindow.sellItem(sourceAnim.getItem()))
                            {
                                sourceAnim.setVisible(true);
                            }
                        }
                        else if (Singletons.inventoryWindow.getMode() == InventoryMode.Store)
                        {
                            // In Store mode a coin is not stored singly: the sprite is restored
                            // and storeAllCoins handles every coin.
                            if (sourceAnim.getItem() is Coin)
                            {
                                sourceAnim.setVisible(true);
                                Singletons.inventoryWindow.storeAllCoins();
                            }
                            else if (!Singletons.inventoryWindow.storeItem(sourceAnim.getItem()))
                            {
                                sourceAnim.setVisible(true);
                            }
                        }
                        else if (Singletons.inventoryWindow.getMode() == InventoryMode.Repair)
                        {
                            if (!Singletons.inventoryWindow.donateItem(sourceAnim.getItem()))
                            {
                                sourceAnim.setVisible(true);
                            }
                        }
                        else if (Singletons.inventoryWindow.getMode() == InventoryMode.Stash)
                        {
                            if (!Singletons.inventoryWindow.stashItem(sourceAnim.getItem()))
                            {
                                sourceAnim.setVisible(true);
                            }
                        }
                        else if (Singletons.inventoryWindow.getMode() == InventoryMode.BagStash)
                        {
                            if (!Singletons.inventoryWindow.stashItemToBag(sourceAnim.getItem()))
                            {
                                sourceAnim.setVisible(true);
                            }
                        }
                        else
                        {
                            sourceAnim.setVisible(true);
                            Singletons.inventoryWindow.throwItem(sourceAnim.getItem());
                        }
                    }
                    else
                    {
                        sourceAnim.setVisible(true);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a drop when this grid is the target. A drag from this same grid rearranges items
        /// here. A drag from elsewhere first needs the target footprint to be vacant and then
        /// dispatches on the source grid's name and the inventory window's mode. Each handled
        /// branch returns its own result, and every path not handled falls through to false at the
        /// end.
        /// </summary>
        public bool drop(DragAndDropData data)
        {
            Debugger.debug("ItemArrayAnim.drop (src=" + data.source + ", trg=" + data.target + ")");
            if (data.anim is ItemAnim)
            {
                if (Singletons.gameScreen.isVisible())
                {
                    gfx.requestFocus(Singletons.gameScreen.getFocusTarget(false));
                }

                if (data.source == this)
                {
                    // The grid's own sprite for the dragged item is required; without it the drop
                    // is ignored.
                    ItemAnim sourceAnim = this.findItemAnim(((ItemAnim) data.anim).getItem());
                    if (sourceAnim != null)
                    {
                        Item item = ((ItemAnim) data.anim).getItem();

                        // A sprite released within pad pixels of its own sprite counts as a click,
                        // not a move, and triggers the window's enter action, except for the first
                        // touch on mobile.
                        int pad = Singletons.RETINA ? 2 : 1;
                        if (DragAndDropLayer.positionsMatch(sourceAnim, data.anim, pad))
                        {
                            if (!Singletons.MOBILE || !data.firstTouch)
                            {
                                if (this.getParent() == Singletons.inventoryWindow)
                                {
                                    Singletons.inventoryWindow.handleEnterButton();
                                }
                                else if (this.getParent() == Singletons.lootWindow)
                                {
                                    Singletons.lootWindow.handleEnterButton(true);
                                }
                            }
                        }
                        else
                        {
                            Location dndLocation = this.getDragAndDropLocation(data);
                            if ((dndLocation.x >= 0) && (dndLocation.y >= 0))
                            {
                                // Dropping an item onto its own top-left tile changes nothing.
                                if ((dndLocation.x != item.getTempX()) || (dndLocation.y != item.getTempY()))
                                {
                                    // Plain move: the footprint is free apart from the item's own
                                    // cells, so only the temp location, cursor and sprites change.
                                    if (this.isVacantLocationIgnoringItem(dndLocation.x, dndLocation.y, item.getWidth(), item.getHeight(), item))
                                    {
                                        item.setTempLocation(dndLocation.x, dndLocation.y);
                                        this.setCursorLocation(dndLocation.x, dndLocation.y);

                                        SoundDefines.playLootSound(item);
                                        this.updateItemAnims();
                                        return false;
                                    }
                                    else
                                    {
                                        // The blocker is the first other item in the footprint, in
                                        // row-major order; the stack and food rules below apply
                                        // only to it.
                                        Item topple = this.getItemIgnoringItem(dndLocation.x, dndLocation.y, item.getWidth(), item.getHeight(), item);
                                        if (topple != null)
                                        {
                                            if (topple is Stackable && item is Stackable)
                                            {
                                                if (((Stackable)topple).stacksWith((Stackable)item))
                                                {
                                                    Stackable baseStack = (Stackable)item;
                                                    Stackable toppleStack = (Stackable)topple;

                                                    // Same merge rule as nudgeItem. A full merge removes
                                                    // the dragged item and returns true. A partial merge
                                                    // fills the target and keeps the remainder: a target
                                                    // at 18 of 20 with 5 arriving leaves 3 behind and
                                                    // returns false.
                                                    if (toppleStack.getItemCount() < toppleStack.getStackSize())
                                                    {
                                                        if (((baseStack.getItemCount() + toppleStack.getItemCount()) <= toppleStack.getStackSize()))
                                                        {
                                                            toppleStack.setItemCount(toppleStack.getItemCount() + baseStack.getItemCount());
                                                            baseStack.setItemCount(0);

                                                            SoundDefines.playLootSound(item);
                                                            this.removeItem(item);
                                                            return true;
                                                        }
                                                        else
                                                        {
                                                            int count = toppleStack.getStackSize() - toppleStack.getItemCount();
                                                            if (count > 0)
                                                            {
                                                                baseStack.setItemCount(baseStack.getItemCount() - count);
                                                                toppleStack.setItemCount(toppleStack.getStackSize());

                                                                SoundDefines.playLootSound(item);
                                                                if (Singletons.MOBILE)
                                                                {
                                                                    Singletons.lootTipWindow.refresh();
                                                                }
                                                                this.updateItemAnims();
                                                                return false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else if ((topple is Food) && (item is Food))
                                            {
                                                if (((Food)topple).stacksWith((Food)item))
                                                {
                                                    SoundDefines.playLootSound(item);
                                                    // combine reports whether the dragged food was fully
                                                    // absorbed. Only then is it removed; otherwise both
                                                    // stay and the sprites are refreshed.
                                                    if (((Food)topple).combine((Food)item))
                                                    {
                                                        this.removeItem(item);
                                                        return true;
                                                    }
                                                    else
                                                    {
                                                        if (Singletons.MOBILE)
                                                        {
                                                            Singletons.lootTipWindow.refresh();
                                                        }
                                                        this.updateItemAnims();
                                                        return false;
                                                    }
                                                }
                                            }

                                            // Items under the new footprint are swapped out to the
                                            // item's old place only when they lie wholly inside
                                            // the footprint, their combined span fits the item's
                                            // size, and the move is at least a full width or
                                            // height away, so old and new footprints cannot
                                            // overlap. Each is shifted by the same offset.
                                            // Example: a 2 by 2 item at (0,0) dropped at (2,0)
                                            // over two 1 by 2 items at x 2 and 3 gives |2 - 0| >=
                                            // 2 and dx = -2, so they move to x 0 and 1.
                                            int width = item.getWidth();
                                            int height = item.getHeight();
                                            List<Item> itemList = this.getItemsAt(dndLocation.x, dndLocation.y, width, height);

                                            if ((itemList != null) && this.itemsAreInside(itemList, dndLocation.x, dndLocation.y, width, height))
                                            {
                                                if (this.getWidthOfContainedItems(itemList, dndLocation.x) <= width)
                                                {
                                                    if (this.getHeightOfContainedItems(itemList, dndLocation.y) <= height)
                                                    {
                                                        if (Math.Abs(dndLocation.x - item.getTempX()) >= width || Math.Abs(dndLocation.y - item.getTempY()) >= height)
                                                        {
                                                            int dx = item.getTempX() - dndLocation.x;
                                                            int dy = item.getTempY() - dndLocation.y;

                                                            for (int i = 0; i < itemList.Count; i++)
                                                            {
                                                                Item tempItem = itemList[i];
                                                                tempItem.setTempLocation(tempItem.getTempX() + dx, tempItem.getTempY() + dy);
                                                            }

                                                            item.setTempLocation(dndLocation.x, dndLocation.y);
                                                            this.setCursorLocation(dndLocation.x, dndLocation.y);

                                                            SoundDefines.playLootSound(item);
                                                            this.updateItemAnims();
                                                            return true;
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // When the footprint is blocked by an item that
                                                // sticks out of it, a drop exactly one tile away,
                                                // horizontally or vertically, falls back to
                                                // nudgeItem, which may stack or swap in its turn.
                                                // Any other distance rejects the drop.
                                                if ((Math.Abs(dndLocation.x - item.getTempX()) == 1) && (dndLocation.y == item.getTempY()))
                                                {
                                                    this.nudgeItem(item, dndLocation.x - item.getTempX(), 0);
                                                    return true;
                                                }
                                                else if ((dndLocation.x == item.getTempX()) && (Math.Abs(dndLocation.y - item.getTempY()) == 1))
                                                {
                                                    this.nudgeItem(item, 0, dndLocation.y - item.getTempY());
                                                    return true;
                                                }
                                                else
                                                {
                                                    return false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }                
                }
                else
                {
                    Item item = ((ItemAnim) data.anim).getItem();
                    // For a foreign source the tile is computed from this grid's own position, so
                    // (-1, -1) comes back when the sprite was released outside it.
                    Location dndLocation = getDragAndDropLocation(data);
                    
                    // Every foreign drop needs the whole footprint free; no swapping or stacking
                    // is attempted across grids.
                    if (this.isVacantLocation(dndLocation.x, dndLocation.y, item.getWidth(), item.getHeight()))
                    {
                        if (data.source == Singletons.inventoryWindow)
                        {
                            // Unequipping needs all of these at once: this is the grid named
                            // Backpack, the inventory window is in an equippable mode, and the
                            // item may be equipped in town. The temp location is set before
                            // unequipItem is called. Success clears the selected slot and passes a
                            // turn with skipTurn(0).
                            if ((data.target == this) && (this.getName().CompareTo("Backpack") == 0) && Singletons.inventoryWindow.isEquippableMode() && Singletons.inventoryWindow.canBeEquippedInTown(item))
                            {
                                item.setTempLocation(dndLocation.x, dndLocation.y);
                                if (Actions.unequipItem(Singletons.player, item, true, true))
                                {
                                    Singletons.inventoryWindow.setSlot(EquipmentSlot.Undefined);
                                    this.setCursorLocation(dndLocation.x, dndLocation.y);
                                    Singletons.lootTipWindow.refresh();
                                    this.updateItemAnims();
                                    GameLogic.skipTurn(0);
                                    return true;
                                }
                            }
                        }
                        else if (data.source is ItemArrayAnim && ((ItemArrayAnim)data.source).getName().CompareTo("LootWindow") == 0)
                        {
                            if (Singletons.inventoryWindow.getMode() == InventoryMode.Buy)
                            {
                                return this.dragAndBuyItem(item, dndLocation);
                            }
                            else if (Singletons.inventoryWindow.getMode() == InventoryMode.Craft)
                            {
                                return this.dragAndCraftItem(item, dndLocation);
                            }
                            else if (Singletons.inventoryWindow.getMode() == InventoryMode.Fetch)
                            {
                                return this.dragAndFetchItem(item, dndLocation);
                            }
                            else if (Singletons.inventoryWindow.getMode() == InventoryMode.BagFetch)
                            {
                                return this.dragAndFetchItemFromBag(item, dndLocation);
                            }
                            else if (Singletons.inventoryWindow.isEquippableMode() || this.getParent() == Singletons.lootWindow)
                            {
                                return this.dragAndLootItem(item, dndLocation);
                            }
                        }
                        else if (data.source is ItemArrayAnim && ((ItemArrayAnim)data.source).getName().CompareTo("Backpack") == 0)
                        {
                            if (Singletons.inventoryWindow.getMode() == InventoryMode.Stash)
                            {
                                return this.dragAndStashItem(item, dndLocation);
                            }
                            else if (Singletons.inventoryWindow.getMode() == InventoryMode.BagStash)
                            {
                                return this.dragAndStashItemToBag(item, dndLocation);
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Loot location falls back to the player's own tile when the loot window has none. On
        /// success both grids are refreshed, the inventory cursor moves to the drop tile, and a
        /// turn passes with skipTurn(0).
        /// </summary>
        private bool dragAndLootItem(Item item, Location dndLocation)
        {
            Location loc = Singletons.lootWindow.getLootLocation();
            if (loc == null)
            {
                loc = new Location(Singletons.player.getX(), Singletons.player.getY());
            }

            if (Actions.dragAndLootItem(Singletons.player, item, loc, dndLocation.x, dndLocation.y, true))
            {
                Singletons.lootWindow.updateItemAnims();
                // updateCursor is false here because setCursorLocation is called explicitly on the
                // next line with the drop tile.
                Singletons.inventoryWindow.updateItemAnims(false);
                Singletons.inventoryWindow.setCursorLocation(dndLocation.x, dndLocation.y);

                if (Singletons.MOBILE)
                {
                    Singletons.lootTipWindow.setItem(Singletons.inventoryWindow.getItem());
                }

                GameLogic.skipTurn(0);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Two currencies are used. Tragical items are paid with dust tracked by Achievements and
        /// then lose their base cost and their tradable and tragical flags. Other items are paid
        /// with gold coins taken from the player's array and lose only the tradable flag. In both
        /// cases the item leaves the loot array before it is identified and placed at the drop
        /// tile, and being unable to pay prints a message and returns false.
        /// </summary>
        private bool dragAndBuyItem(Item item, Location dndLocation)
        {
            if (item != null && dndLocation != null)
            {
                ItemArray lootItemArray = Singletons.lootWindow.getItemArray();
                ItemArray invItemArray = Singletons.player.getItemArray();
                int cost = item.getTradeCost();

                if (lootItemArray != null && invItemArray != null)
                {
                    if (item.isTragical())
                    {
                        // The dust balance must cover the whole trade cost; nothing is deducted
                        // otherwise.
                        if (Achievements.getTcgDust() >= cost)
                        {
                            Achievements.setTcgDust(Achievements.getTcgDust() - cost);
                            Statistics.inc(Statistic.TCG_DUST_SPENT, cost);

                            SoundDefines.playSound(Sound.SpellHitDispel, null, null);
                            SoundDefines.playSound(Sound.LootItem, null, null);

                            // Removal from the loot array comes before placement, so the item is
                            // never held by both arrays at once.
                            lootItemArray.removeItem(item);

                            item.setBaseCost(0);
                            item.setTradable(false);
                            item.setTragical(false);

                            Actions.identifyItem(Singletons.player, item);
                            invItemArray.setItem(item, dndLocation.x, dndLocation.y);
                            Localization.printYouBuyString(item, cost, true);

                            Singletons.townWindow.updateStatusTexts();
                            Singletons.lootWindow.updateItemAnims();
                            Singletons.inventoryWindow.updateItemAnims(false);
                            Singletons.inventoryWindow.setCursorLocation(dndLocation.x, dndLocation.y);

                            // On mobile the inventory switches to Sell mode after a purchase.
                            if (Singletons.MOBILE)
                            {
                                Singletons.inventoryWindow.setMode(InventoryMode.Sell);
                            }

                            Singletons.itemsChanged = true;
                            Achievements.checkCurioVendorItems(item);

                            return true;
                        }
                        else
                        {
                            Localization.printYouCantAffordString(item);
                        }
                    }
                    else
                    {
                        // removeGoldCoins both checks and deducts; a false result means nothing
                        // was paid.
                        if (invItemArray.removeGoldCoins(cost))
                        {
                            Statistics.inc(Statistic.GOLD_SPENT, cost);
                            SoundDefines.playSound(Sound.UseCoins, null, null);

                            lootItemArray.removeItem(item);

                            item.setTradable(false);

                            Actions.identifyItem(Singletons.player, item);
                            invItemArray.setItem(item, dndLocation.x, dndLocation.y);
                            Localization.printYouBuyString(item, cost, false);

                            Singletons.townWindow.updateStatusTexts();
                            Singletons.lootWindow.updateItemAnims();
                            Singletons.inventoryWindow.updateItemAnims(false);
                            Singletons.inventoryWindow.setCursorLocation(dndLocation.x, dndLocation.y);

                            if (Singletons.MOBILE)
                            {
                                Singletons.inventoryWindow.setMode(InventoryMode.Sell);
                            }

                            Singletons.itemsChanged = true;

                            return true;
                        }
                        else
                        {
                            Localization.printYouCantAffordString(item);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Achievements.craftItem produces a new item from the dragged one, or null. The new item,
        /// not the dragged one, is placed at the drop tile, and the dragged item stays in the loot
        /// array. The trade window's stored items are refreshed along with both grids, and on
        /// mobile the mode switches to Store.
        /// </summary>
        private bool dragAndCraftItem(Item item, Location dndLocation)
        {
            if (item != null && dndLocation != null)
            {
                ItemArray invItemArray = Singletons.player.getItemArray();

                Item craft = Achievements.craftItem(item);
                if (craft != null)
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.LootWindow, "You ask the artisans to craft you %s.", new object[1]
                    {
                        item.getPrefixedName(false)
                    }), false);

                    invItemArray.setItem(craft, dndLocation.x, dndLocation.y);

                    Singletons.townWindow.updateStatusTexts();
                    Singletons.townWindow.getTradeWindow().updateStoredItems(false);
                    Singletons.lootWindow.updateItemAnims();
                    Singletons.inventoryWindow.updateItemAnims(false);
                    Singletons.inventoryWindow.setCursorLocation(dndLocation.x, dndLocation.y);

                    if (Singletons.MOBILE)
                    {
                        Singletons.inventoryWindow.setMode(InventoryMode.Store);
                    }

                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves an item from the loot array into the player's array at the drop tile, logs the
        /// fetch, refreshes both grids and, on mobile, switches to Stash mode.
        /// </summary>
        private bool dragAndFetchItem(Item item, Location dndLocation)
        {
            if (item != null && dndLocation != null)
            {
                ItemArray lootItemArray = Singletons.lootWindow.getItemArray();
                ItemArray mainItemArray = Singletons.player.getItemArray();

                if (lootItemArray != null && mainItemArray != null)
                {
                    lootItemArray.removeItem(item);
                    mainItemArray.setItem(item, dndLocation.x, dndLocation.y);

                    Singletons.combatLog.println(Localization.getString(StrCat.InventoryWindow, "You fetch %s.", new object[1]
                    {
                        item.getPrefixedName(false)
                    }), false);

                    Singletons.lootWindow.updateItemAnims();
                    Singletons.inventoryWindow.updateItemAnims(false);
                    Singletons.inventoryWindow.setCursorLocation(dndLocation.x, dndLocation.y);

                    if (Singletons.MOBILE)
                    {
                        Singletons.inventoryWindow.setMode(InventoryMode.Stash);
                    }

                    SoundDefines.playLootSound(item);
                    Singletons.itemsChanged = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reverse of fetch: the item leaves the player's array for the loot array at the drop
        /// tile, and collection achievements are checked against the loot array afterwards. The
        /// cursor is set in the loot window, since that is where the item lands.
        /// </summary>
        private bool dragAndStashItem(Item item, Location dndLocation)
        {
            if (item != null && dndLocation != null)
            {
                ItemArray mainItemArray = Singletons.player.getItemArray();
                ItemArray lootItemArray = Singletons.lootWindow.getItemArray();

                if (lootItemArray != null && mainItemArray != null)
                {
                    mainItemArray.removeItem(item);
                    lootItemArray.setItem(item, dndLocation.x, dndLocation.y);

                    Singletons.combatLog.println(Localization.getString(StrCat.InventoryWindow, "You stash %s.", new object[1]
                    {
                        item.getPrefixedName(false)
                    }), false);

                    Singletons.inventoryWindow.updateItemAnims(false);
                    Singletons.lootWindow.updateItemAnims();
                    Singletons.lootWindow.setCursorLocation(dndLocation.x, dndLocation.y);

                    SoundDefines.playLootSound(item);

                    Achievements.checkCollections(lootItemArray);
                    Singletons.itemsChanged = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same move as dragAndFetchItem, except that on mobile the mode switches to BagStash, so
        /// the next action returns items to the bag.
        /// </summary>
        private bool dragAndFetchItemFromBag(Item item, Location dndLocation)
        {
            if (item != null && dndLocation != null)
            {
                ItemArray lootItemArray = Singletons.lootWindow.getItemArray();
                ItemArray mainItemArray = Singletons.player.getItemArray();

                if (lootItemArray != null && mainItemArray != null)
                {
                    lootItemArray.removeItem(item);
                    mainItemArray.setItem(item, dndLocation.x, dndLocation.y);

                    Singletons.combatLog.println(Localization.getString(StrCat.InventoryWindow, "You fetch %s.", new object[1]
                    {
                        item.getPrefixedName(false)
                    }), false);

                    Singletons.lootWindow.updateItemAnims();
                    Singletons.inventoryWindow.updateItemAnims(false);
                    Singletons.inventoryWindow.setCursorLocation(dndLocation.x, dndLocation.y);

                    if (Singletons.MOBILE)
                    {
                        Singletons.inventoryWindow.setMode(InventoryMode.BagStash);
                    }

                    SoundDefines.playLootSound(item);
                    Singletons.itemsChanged = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Refuses to put a Tool named Soulhunter's Bag into the bag, playing the CantUse sound
        /// instead. Otherwise it moves the item from the player's array into the loot array like
        /// dragAndStashItem, without the collection check.
        /// </summary>
        private bool dragAndStashItemToBag(Item item, Location dndLocation)
        {
            if (item != null && dndLocation != null)
            {
                if ((item is Tool) && (item.getName().CompareTo("Soulhunter's Bag") == 0))
                {
                    SoundDefines.playSound(Sound.CantUse, null, null);
                    return false;
                }
                else
                {
                    ItemArray invItemArray = Singletons.player.getItemArray();
                    ItemArray lootItemArray = Singletons.lootWindow.getItemArray();

                    if (lootItemArray != null && invItemArray != null)
                    {
                        invItemArray.removeItem(item);
                        lootItemArray.setItem(item, dndLocation.x, dndLocation.y);

                        Singletons.combatLog.println(Localization.getString(StrCat.InventoryWindow, "You stash %s.", new object[1]
                        {
                            item.getPrefixedName(false)
                        }), false);

                        Singletons.inventoryWindow.updateItemAnims(false);
                        Singletons.lootWindow.updateItemAnims();
                        Singletons.lootWindow.setCursorLocation(dndLocation.x, dndLocation.y);

                        SoundDefines.playLootSound(item);
                        Singletons.itemsChanged = true;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Linear search of the sprites by item reference. Returns null for a null item or when no
        /// sprite is bound to it, for example right after the item left this grid.
        /// </summary>
        private ItemAnim findItemAnim(Item item)
        {
            if (item != null)
            {
                for (int i = 0; i < this.itemAnims.Length; i++)
                {
                    if (this.itemAnims[i].getItem() == item)
                    {
                        return this.itemAnims[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Event coordinates are made relative to this grid, and only points inside the one-pixel
        /// border select a tile: xp = 67 gives tile (67 - 1) / 66 = 1. While the enchant window is
        /// shown the pointer doesn't move the cursor, but presses and releases are still handled
        /// below.
        /// </summary>
        public void handleInputEvent(InputEvent e)
        {
            int xp = e.getX() - this.getX();
            int yp = e.getY() - this.getY();

            bool updateCursor = false;

            if ((xp >= 1) && (xp < (this.getWidth() - 2)) && (yp >= 1) && (yp < (this.getHeight() - 2)))
            {
                int tileX = (xp - 1) / TILE_WIDTH;
                int tileY = (yp - 1) / TILE_HEIGHT;

                if (!Singletons.enchantWindow.isShown())
                {
                    // On mobile only a left press moves the cursor, and only when the tile's item
                    // differs from the cursor's item or the cursor is hidden. A second tap on the
                    // selected item therefore keeps updateCursor false, and that flag is passed on
                    // to the drag.
                    if (Singletons.MOBILE)
                    {
                        Item itemtmp = this.getItem(tileX, tileY);
                        if (e.getID() == InputEvent.MOUSE_PRESSED)
                        {
                            if (e.getButton() == InputEvent.LEFT_BUTTON)
                            {
                                if ((itemtmp == null) || (itemtmp != this.getItem()) || !this.isCursorVisible())
                                {
                                    this.setCursorLocation(tileX, tileY);
                                    updateCursor = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // On desktop the cursor follows every event inside the grid, including
                        // plain pointer movement.
                        this.setCursorLocation(tileX, tileY);
                    }
                }
            }

            if (e.getID() == InputEvent.MOUSE_PRESSED)
            {
                // A left press starts a drag of the item under the cursor, either when the
                // inventory window is in an equippable mode or when this is the fully opaque loot
                // window.
                if ((Singletons.inventoryWindow.isEquippableMode() || (this.getParent() == Singletons.lootWindow && this.getParent().getOpacity() == 1f)) && e.getButton() == InputEvent.LEFT_BUTTON)
                {
                    ItemAnim anim = findItemAnim(this.getItem());
                    // Only a visible sprite is picked up. The grid's sprite is hidden, and the
                    // shared drag sprite takes the item and the same world position. The grab
                    // offset inside the sprite is passed to the drag layer.
                    if (anim != null && anim.isVisible())
                    {
                        anim.setVisible(false);
                        Singletons.dndItem.setItem(anim.getItem());
                        Singletons.dndItem.getGameObject().transform.position = anim.getGameObject().transform.position;
                        Singletons.dndLayer.drag(this, Singletons.dndItem, xp - anim.getX(), yp - anim.getY(), updateCursor);
                    }
                }
            }
            else if (e.getID() == InputEvent.MOUSE_RELEASED)
            {
                // Releases are handled only in the inventory window's grid.
                if (this.getParent() == Singletons.inventoryWindow)
                {
                    if (e.getButton() == InputEvent.LEFT_BUTTON)
                    {
                        // In select mode a left release confirms the choice through the enter
                        // action.
                        if (Singletons.inventoryWindow.isSelectMode())
                        {
                            Singletons.inventoryWindow.handleEnterButton();
                        }
                    }

                    // A right release throws when the town window is hidden and the mode's numeric
                    // value is below 5.
                    if (e.getButton() == InputEvent.RIGHT_BUTTON && !Singletons.townWindow.isShown() && ((int)Singletons.inventoryWindow.getMode()) < 5)
                    {
                        Singletons.inventoryWindow.rightButtonThrow();
                    }
                }
            }
        }
    }
}
