/*
 * Draws the items lying on one dungeon tile as a stack of up to nine small item sprites centred on
 * that tile. The constructor builds a fixed pool of child ItemAnims once. setLocation then reads
 * the tile's item list and gives the first items to pool slots in a layout chosen by the item
 * count, hiding the unused slots. The stack remembers the tile it shows, or (-1, -1) when the tile
 * has no items and the stack is hidden.
 */
namespace Rogue.Gfx.Anims {

using System.Collections.Generic;

using Logic.Dungeons;
using Logic.Items;

using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

public class ItemStackAnim : LayerAnim {

    /// <summary>
    /// Size of the child pool, and so the most items drawn for one tile; any further items are not
    /// shown. The layouts in setLocation place at most this many, so changing it needs matching
    /// layout cases.
    /// </summary>
    public const int ITEM_ANIMS = 9;

    /** the location of this stack in the game */
    private Location location;
    /** the collection of all item animations */
    private ItemAnim[] itemAnims;


    /** Creates a new ItemStackAnim. */
    public ItemStackAnim() : base("ItemStackAnim", 0, 0, LayerType.Point, AnimObject.Align.Center) {
        // (-1, -1) marks that no tile is shown; setLocation restores it whenever the tile is
        // empty.
        location = new Location(-1, -1);

        itemAnims = new ItemAnim[ITEM_ANIMS];
        // Each child is created once at 0.4 scale and reused by every setLocation call, so items
        // are swapped into existing sprites rather than new ones.
        for (int i = 0; i < itemAnims.Length; i++) {
            itemAnims[i] = new ItemAnim("ItemAnim" + i, 0, 0, AnimObject.Align.Center);
            itemAnims[i].setScale(0.4f, false);
            addChild(itemAnims[i]);
        }
    }


    /** Returns the location for this item stack. */
    public Location getLocation() {
        return location;
    }


    /** Sets the location for this item stack. */
    public void setLocation(int x, int y) {
        // Moves the stack to the pixel position of tile (x, y); the children's offsets below are
        // relative to this point.
        setPosition(Singletons.areaAnim.getPixelPositionX(x),
            Singletons.areaAnim.getPixelPositionY(y));

        List<Item> items = Singletons.area.getItems(x, y);
        // Horizontal (n) and vertical (m) pixel offsets around the stack centre, forming a 3 by 3
        // grid of cells 20 pixels apart.
        int n = 20;
        int m = 20;
        if (items.Count > 0) {
            int itemCount = items.Count;
            // Each case picks a symmetric pattern for that many items. For example, 3 items form a
            // triangle: one at (0, -20) and two at (-20, +20) and (+20, +20). Nine or more items
            // fill all nine cells, so only the first nine list entries are drawn.
            switch (itemCount) {
                case 1: {
                    updateItem(0, items[0], 0, 0);
                    break;
                } case 2: {
                    updateItem(0, items[0], -n, 0);
                    updateItem(1, items[1], +n, 0);
                    break;
                } case 3: {
                    updateItem(0, items[0], 0, -m);
                    updateItem(1, items[1], -n, +m);
                    updateItem(2, items[2], +n, +m);
                    break;
                } case 4: {
                    updateItem(0, items[0], -n, -m);
                    updateItem(1, items[1], +n, -m);
                    updateItem(2, items[2], -n, +m);
                    updateItem(3, items[3], +n, +m);
                    break;
                } case 5: {
                    updateItem(0, items[0], -n, -m);
                    updateItem(1, items[1], +n, -m);
                    updateItem(2, items[2], 0, 0);
                    updateItem(3, items[3], -n, +m);
                    updateItem(4, items[4], +n, +m);
                    break;
                } case 6: {
                    updateItem(0, items[0], -n, -m);
                    updateItem(1, items[1], 0, -m);
                    updateItem(2, items[2], +n, -m);
                    updateItem(3, items[3], -n, +m);
                    updateItem(4, items[4], 0, +m);
                    updateItem(5, items[5], +n, +m);
                    break;
                } case 7: {
                    updateItem(0, items[0], -n, -m);
                    updateItem(1, items[1], 0, -m);
                    updateItem(2, items[2], +n, -m);
                    updateItem(3, items[3], 0, 0);
                    updateItem(4, items[4], -n, +m);
                    updateItem(5, items[5], 0, +m);
                    updateItem(6, items[6], +n, +m);
                    break;
                } case 8: {
                    updateItem(0, items[0], -n, -m);
                    updateItem(1, items[1], 0, -m);
                    updateItem(2, items[2], +n, -m);
                    updateItem(3, items[3], -n, 0);
                    updateItem(4, items[4], +n, 0);
                    updateItem(5, items[5], -n, +m);
                    updateItem(6, items[6], 0, +m);
                    updateItem(7, items[7], +n, +m);
                    break;
                } default: {
                    updateItem(0, items[0], -n, -m);
                    updateItem(1, items[1], 0, -m);
                    updateItem(2, items[2], +n, -m);
                    updateItem(3, items[3], -n, 0);
                    updateItem(4, items[4], +n, 0);
                    updateItem(5, items[5], 0, 0);
                    updateItem(6, items[6], -n, +m);
                    updateItem(7, items[7], +n, +m);
                    updateItem(8, items[8], 0, +m);
                    break;
                }
            }

            // Clears and hides slots left over from a larger earlier stack; with nine or more
            // items this loop does not run.
            for (int i = itemCount; i < itemAnims.Length; i++) {
                itemAnims[i].setItem(null);
                itemAnims[i].setVisible(false);
            }

            location.x = x;
            location.y = y;
            setVisible(true);
        } else {
            // Empty tile: every slot is cleared and the stack itself hidden, so nothing from a
            // previous tile stays on screen.
            for (int i = 0; i < itemAnims.Length; i++) {
                itemAnims[i].setItem(null);
                itemAnims[i].setVisible(false);
            }

            location.x = -1;
            location.y = -1;
            setVisible(false);
        }
    }

    /** Updates the data of the item animation with the given index
     *  to the given item at the given x- and y-offset. */
    private void updateItem(int index, Item item, int x, int y) {
        // Visibility is set after the item and offset so that a slot hidden by an earlier call
        // shows again when reused.
        itemAnims[index].setItem(item);
        itemAnims[index].setPosition(x, y);
        itemAnims[index].setVisible(true);
    }

} /* ItemStackAnim */
} /* Rogue.Gfx.Anims */
