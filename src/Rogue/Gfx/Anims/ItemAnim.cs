/*
 * Shows an item's icon by picking a shared texture sheet, a grid size and a frame from the item's
 * type, size and image index. Six meshes, 1 or 2 cells wide by 1 to 3 tall, are built once, shared
 * by all instances and freed by destroyMeshes. setItem swaps texture, grid and mesh only when they
 * differ from the current ones, then chooses the frame. Stackable items pick the frame by count,
 * damaged items one frame past their index, and all others their index minus the sheet offset. A
 * null item hides the anim, and the world flag changes stack frames.
 */
using System;
using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Items;

namespace Rogue.Gfx.Anims
{
    public class ItemAnim : ImageAnim
    {
        private Item item;
        private bool world;

        /// <summary>
        /// Static and created on demand in the constructor, with 64 pixels per cell converted
        /// through gfx.getUnits.
        /// </summary>
        private static Mesh MESH_1X1;
        private static Mesh MESH_1X2;
        private static Mesh MESH_1X3;
        private static Mesh MESH_2X1;
        private static Mesh MESH_2X2;
        private static Mesh MESH_2X3;

        public ItemAnim(string name, int x, int y, Align align) : base(name, ImageDefines.ITEM_TEXTURES[0], x, y, 32, 32, align)
        {
            if (MESH_1X1 == null)
                MESH_1X1 = Modeller.createMesh("ItemAnim", gfx.getUnits(64), gfx.getUnits(64), Axis.Y);
            if (MESH_1X2 == null)
                MESH_1X2 = Modeller.createMesh("ItemAnim", gfx.getUnits(64), gfx.getUnits(128), Axis.Y);
            if (MESH_1X3 == null)
                MESH_1X3 = Modeller.createMesh("ItemAnim", gfx.getUnits(64), gfx.getUnits(192), Axis.Y);
            if (MESH_2X1 == null)
                MESH_2X1 = Modeller.createMesh("ItemAnim", gfx.getUnits(128), gfx.getUnits(64), Axis.Y);
            if (MESH_2X2 == null)
                MESH_2X2 = Modeller.createMesh("ItemAnim", gfx.getUnits(128), gfx.getUnits(128), Axis.Y);
            if (MESH_2X3 == null)
                MESH_2X3 = Modeller.createMesh("ItemAnim", gfx.getUnits(128), gfx.getUnits(192), Axis.Y);
        }
        /// <summary>
        /// Destroys the shared meshes and sets them to null, so the next ItemAnim constructed
        /// builds them again.
        /// </summary>
        public static void destroyMeshes()
        {
            if (MESH_1X1 != null) {
                UnityEngine.Object.Destroy(MESH_1X1);
                MESH_1X1 = null;
            }
            if (MESH_1X2 != null) {
                UnityEngine.Object.Destroy(MESH_1X2);
                MESH_1X2 = null;
            }
            if (MESH_1X3 != null) {
                UnityEngine.Object.Destroy(MESH_1X3);
                MESH_1X3 = null;
            }
            if (MESH_2X1 != null) {
                UnityEngine.Object.Destroy(MESH_2X1);
                MESH_2X1 = null;
            }
            if (MESH_2X2 != null) {
                UnityEngine.Object.Destroy(MESH_2X2);
                MESH_2X2 = null;
            }
            if (MESH_2X3 != null) {
                UnityEngine.Object.Destroy(MESH_2X3);
                MESH_2X3 = null;
            }
        }
        public Item getItem()
        {
            return item;
        }
        public bool isWorld()
        {
            return world;
        }
        public void setItem(Item item)
        {
            this.item = item;
            if (item != null) {
                Texture2D texture = ImageDefines.ITEM_TEXTURES[0];
                Mesh mesh = null;
                if (item.getWidth() == 2) {
                    if (item.getHeight() == 3)
                        mesh = MESH_2X3;
                    else if (item.getHeight() == 2)
                        mesh = MESH_2X2;
                    else
                        mesh = MESH_2X1;
                } else if (item.getHeight() == 3)
                    mesh = MESH_1X3;
                else if (item.getHeight() == 2)
                    mesh = MESH_1X2;
                else
                    mesh = MESH_1X1;
                int x = getX();
                int y = getY();
                Align align = getAlign();
                // Default grid: 2-wide items use 16 columns of the sheet and others 32; 2-tall
                // items use 16 rows and others 32.
                int hrz = item.getWidth() == 2 ? 16 : 32;
                int vrt = item.getHeight() == 2 ? 16 : 32;
                int offset = 0;
                // Arrows, bolts, other arrow items and coins each use their own sheet and grid,
                // overriding the size-based defaults.
                if (item is Arrow) {
                    if (((Arrow)item).isArrow()) {
                        texture = ImageDefines.ITEM_TEXTURES[4];
                        hrz = 10;
                        vrt = 8;
                    } else if (((Arrow)item).isBolt()) {
                        texture = ImageDefines.ITEM_TEXTURES[5];
                        hrz = 10;
                        vrt = 8;
                    } else {
                        texture = ImageDefines.ITEM_TEXTURES[3];
                        hrz = 4;
                        vrt = 3;
                    }
                } else if (item is Coin) {
                    texture = ImageDefines.ITEM_TEXTURES[6];
                    hrz = 10;
                    vrt = 6;
                } else if (item.getHeight() == 3) {
                    texture = ImageDefines.ITEM_TEXTURES[2];
                    vrt = 8;
                } else if (item.getWidth() == 2) {
                    if (item.getHeight() == 2) {
                        if (item.getImageIndex() >= 256) {
                            texture = ImageDefines.ITEM_TEXTURES[1];
                            offset = 256;
                        }
                    } else if (item.getImageIndex() >= 512) {
                        texture = ImageDefines.ITEM_TEXTURES[1];
                        offset = 512;
                    }
                } else if (item.getHeight() == 2) {
                    if (item.getImageIndex() >= 512) {
                        texture = ImageDefines.ITEM_TEXTURES[1];
                        offset = 512;
                    }
                } else if (item.getImageIndex() >= 1024) {
                    texture = ImageDefines.ITEM_TEXTURES[1];
                    offset = 1024;
                }
                // Rebuilds only when the texture or grid changes; each frame's size is the texture
                // size divided by the grid, for example a sheet 2048 wide with 32 columns gives
                // frames 64 wide.
                if (this.texture != texture || hrzImages != hrz || vrtImages != vrt) {
                    this.texture = texture;
                    hrzImages = hrz;
                    vrtImages = vrt;
                    setBounds(x, y, texture.width / hrz, texture.height / vrt, align);
                    meshRenderer.material.mainTexture = texture;
                    if (meshFilter.mesh != null)
                        UnityEngine.Object.Destroy(meshFilter.mesh);
                    meshFilter.mesh = mesh;
                }
                if (item is Stackable) {
                    // Stack frames run in a row of hrz frames per image index, and coins shown in
                    // the world start 50 frames later; the frame within the row is the count minus
                    // 1, capped at the image count minus 1. A world coin with index 2, hrz 10 and
                    // 7 coins over 5 images gives 50 + 20 + 4 = 74.
                    int top = ((item is Coin) && world) ? 50 : 0;
                    int itemCount = ((Stackable)item).getItemCount();
                    int imageCount = ((Stackable)item).getImageCount(world);
                    int index = itemCount >= imageCount ? imageCount - 1 : itemCount - 1;
                    setImageIndex(top + item.getImageIndex() * hrz + index, 0, 0);
                } else if (item.isDamagable() && item.isDamaged())
                    setImageIndex(item.getImageIndex() - offset + 1, 0, 0);
                else
                    setImageIndex(item.getImageIndex() - offset, 0, 0);
                setVisible(true);
            } else
                setVisible(false);
        }
        /// <summary>
        /// Takes effect only at the next setItem call, because the frame is chosen there.
        /// </summary>
        public void setWorld(bool world)
        {
            this.world = world;
        }
    }
}
