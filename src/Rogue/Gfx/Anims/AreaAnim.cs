/*
 * Draws a dungeon area as stacked layers over a fixed 63 by 63 tile grid and keeps them in step
 * with the game state held in Singletons. The base tile map holds wall and overlay images, and
 * child tile maps hold the ground (tileset), the fog and shadow (fogset) and the editor selection.
 * The constructor builds fixed pools of child anims for shatters, item stacks, floor and wall
 * prefabs, creatures, projectiles and movement, and puts each group on its own z offset. repaint
 * rebuilds all three index maps from the current area and then places item stacks and shows or
 * hides creatures, while updateCreatureAnims binds creatures to pool slots. Position helpers turn
 * tile coordinates into pixel offsets around centre tile 31, and an earthquake runs a jitter
 * Mutator whose end event knocks creatures back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Events;

using Jaldalin.Gfx;
using Jaldalin.Utils;
using Jaldalin.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Creatures;


namespace Rogue.Gfx.Anims
{
    /// <summary>
    /// Also acts as its own AnimListener, so it receives the end event of the earthquake Mutator.
    /// </summary>
    public class AreaAnim : TileMapAnim, AnimListener
    {

        /// <summary>
        /// Pixels per tile. Several methods below use a literal 64 instead of this constant, so
        /// those values must change together with it.
        /// </summary>
        public const int TILE_SIZE = 64;

        /// <summary>
        /// Sets the size of the shatter pool and also the number of random jitter steps that
        /// earthquake queues.
        /// </summary>
        private const int MAX_SHATTERS = 10;
        /// <summary>
        /// Sets the size of the item stack pool and of both prefab pools.
        /// </summary>
        private const int MAX_ITEM_STACKS = 64;
        private const int MAX_CREATURES = 64;
        private const int MAX_PARTICLES = 64;
        private const int MAX_PROJECTILES = 16;

        /// <summary>
        /// When true, repaint draws every cell whether or not it is known, draws an editor grid
        /// instead of fog, and shows all creatures.
        /// </summary>
        private bool editable = false;

        private TileMapAnim tileset;
        private ShatterAnim[] shatterAnims;
        private LayerAnim prefabSpawner;
        private ItemStackAnim[] itemStackAnims;
        private PrefabAnim[] floorPrefabs;
        private CreatureAnim bossAnim;
        private CreatureAnim[] creatureAnims;
        private PrefabAnim[] wallPrefabs;
        private TileMapAnim fogset;
        private ProjectileAnim[] projectileAnims;
        private MovementAnim movementAnimA;
        private MovementAnim movementAnimB;
        private TileMapAnim selection;

        /// <summary>
        /// Moves this anim's position during an earthquake. handleAnimEvent recognises its
        /// ANIM_ENDED event by comparing the mutator reference.
        /// </summary>
        private Mutator mover;
        
        /// <summary>
        /// The base map uses the same 63 by 63 grid as the child maps, so a cell index pos = y * 63
        /// + x addresses the same cell in every layer.
        /// </summary>
        public AreaAnim() : base("AreaAnim", "rogue/images/interface/defaultFloorset",
            0, 0, 32, 32, 63, 63, Align.Center)
        {
            // The overridden setVisible calls updateCreatureAnims. That method returns at once
            // here because creatureAnims is still null.
            setVisible(false);

            // Create tileset layer
            tileset = new TileMapAnim("TileLayer", "rogue/images/interface/defaultTileset",
                                      0, 0, 32, 16, 63, 63, Align.Center);
            // Children are added in build order, and layering comes from z offsets: items 0, floor
            // prefabs 0.05, creatures 0.1, wall prefabs 0.2, selection 0.25, fog 0.3, projectiles
            // 0.4 and movement 0.5.
            addChild(tileset);

            // Create the ShatterAnims
            shatterAnims = new ShatterAnim[MAX_SHATTERS];
            for (int i = 0; i < shatterAnims.Length; i++)
            {
                shatterAnims[i] = new ShatterAnim("ShatterAnim" + i, 16, 16, 30);
                addChild(shatterAnims[i]);
            }

            // Create PrefabSpawner
            prefabSpawner = new LayerAnim("PrefabSpawner", 0, 0, 
                                          LayerType.Point, Align.Center);
            // Kept invisible and only repositioned by movePrefabSpawnerTo. getPrefabSpawner
            // exposes it to callers.
            prefabSpawner.setVisible(false);
            addChild(prefabSpawner);

            // Create ItemStackAnim LayerAnim
            LayerAnim itemLayer = new LayerAnim("ItemLayer", 0, 0, 
	                                            LayerType.Point, Align.Center);
	        addChild(itemLayer);
	        
            // Create ItemStackAnims
            itemStackAnims = new ItemStackAnim[MAX_ITEM_STACKS];
            for (int i = 0; i < itemStackAnims.Length; i++)
            {
                itemStackAnims[i] = new ItemStackAnim();
                itemStackAnims[i].setVisible(false);
                // Each stack sits 0.001 above the previous one, so stacks that overlap draw in a
                // fixed order. The 64 stacks span offsets 0 to 0.063.
                itemStackAnims[i].setZOffset(i * 0.001f);
                itemLayer.addChild(itemStackAnims[i]);
            }

            // Create floor prefab layer
            LayerAnim floorPrefabLayer = new LayerAnim("PrefabLayer", 0, 0, 
	                                                   LayerType.Point, Align.Center);
            floorPrefabLayer.setZOffset(0.05f);
	        addChild(floorPrefabLayer);

            // Create PrefabAnims
            floorPrefabs = new PrefabAnim[MAX_ITEM_STACKS];
            for (int i = 0; i < floorPrefabs.Length; i++)
            {
                floorPrefabs[i] = new PrefabAnim("FloorPrefab" + i, null, 0, 0, Align.Center);
                floorPrefabs[i].setVisible(false);
                floorPrefabLayer.addChild(floorPrefabs[i]);
            }

            // Create CreatureLayer
            LayerAnim creatureLayer = new LayerAnim("CreatureLayer", 0, 0, 
	                                                LayerType.Point, Align.Center);
	        creatureLayer.setZOffset(0.1f);
	        addChild(creatureLayer);
	        
            // Create creature anims
            bossAnim = new CreatureAnim("BossAnim", 0, 0, 320, 320, Align.Center);
            bossAnim.setVisible(false);
            creatureLayer.addChild(bossAnim);
            // These slots are bound to creatures by list position in updateCreatureAnims. repaint
            // only finds and shows the bound ones.
            creatureAnims = new CreatureAnim[MAX_CREATURES];
            for (int i = 0; i < creatureAnims.Length; i++)
            {
                creatureAnims[i] = new CreatureAnim("CreatureAnim" + i, 0, 0, Align.Center);
                creatureAnims[i].setVisible(false);
                creatureLayer.addChild(creatureAnims[i]);
            }

            // Create wall prefab layer
            LayerAnim wallPrefabLayer = new LayerAnim("PrefabLayer", 0, 0, 
	                                                  LayerType.Point, Align.Center);
            wallPrefabLayer.setZOffset(0.2f);
	        addChild(wallPrefabLayer);

            // Create PrefabAnims
            wallPrefabs = new PrefabAnim[MAX_ITEM_STACKS];
            for (int i = 0; i < wallPrefabs.Length; i++)
            {
                wallPrefabs[i] = new PrefabAnim("WallPrefab" + i, null, 0, 0, Align.Center);
                wallPrefabs[i].setVisible(false);
                wallPrefabLayer.addChild(wallPrefabs[i]);
            }

            // Create fog layer
            fogset = new TileMapAnim("FogLayer", "rogue/images/interface/defaultFogset",
                                      0, 0, 16, 16, 63, 63, Align.Center);
            // Each fog cell holds either a fog edge image or a shadow image. Index 47 is also what
            // fillVoid and the blinded branch write.
            fogset.setZOffset(0.3f);
            addChild(fogset);

            // Create projectile layer
            LayerAnim projectileLayer = new LayerAnim("ProjectileLayer", 0, 0, 
	                                                  LayerType.Point, Align.Center);
            projectileLayer.setZOffset(0.4f);
	        addChild(projectileLayer);
	        
            // Create new ProjectileAnims
            projectileAnims = new ProjectileAnim[MAX_PROJECTILES];
            for (int i = 0; i < projectileAnims.Length; i++)
            {
                projectileAnims[i] = new ProjectileAnim("ProjectileAnim" + i, 0, 0, Align.Center);
                projectileAnims[i].setVisible(false);
                projectileLayer.addChild(projectileAnims[i]);
            }

            // Create movementAnims
            movementAnimA = new MovementAnim("MovementAnimA", 204, 256);
            movementAnimA.setZOffset(0.5f);
            addChild(movementAnimA);
            // The larger movement anim is the one getMovementAnim returns for a Boss, and it
            // matches the boss anim size.
            movementAnimB = new MovementAnim("MovementAnimB", 320, 320);
            movementAnimB.setZOffset(0.5f);
            addChild(movementAnimB);
            
            // Create selection
            selection = new TileMapAnim("SelectionLayer", "rogue/images/interface/mapSelection",
                                        0, 0, 4, 4, 63, 63, Align.Center);
            // Hidden until setEditable(true). setEditable clears its indexes each time it is
            // called.
            selection.setZOffset(0.25f);
            selection.setVisible(false);
            addChild(selection);

            // Create mover
            mover = new Mutator(this);

            // Add listener
            addAnimListener(this);
        }

        /// <summary>
        /// Writes void values into a rectangle of cells in all three maps: 0 for walls and ground,
        /// 47 for fog. For example, (31, 0, 32, 31) covers columns 31 to 62 of rows 0 to 30.
        /// </summary>
        private void fillVoid(int x, int y, int w, int h)
        {
            for (int dy = y; dy < y + h; dy++)
            {
                for (int dx = x; dx < x + w; dx++)
                {
                    // Uses row-major order with a 63-cell stride, the same as repaint.
                    int pos = dy * 63 + dx;
                    setImageIndex(pos, 0, false);
                    tileset.setImageIndex(pos, 0, false);
                    fogset.setImageIndex(pos, 47, false);
                }
            }
        }

        /// <summary>
        /// Rebuilds the wall, ground and fog indexes for every cell inside the area bounds, then
        /// places items and creatures. Creatures must already be bound by updateCreatureAnims, or
        /// they are skipped.
        /// </summary>
        public void repaint()
        {
            Debugger.flood("AreaAnim.repaint();");

            // Reset index anims
            clearImageIndexes();
            tileset.clearImageIndexes();
            fogset.clearImageIndexes();
            
            // Make sure we have tiles to paint
            if (Singletons.area != null)
            {
                // Expand size if displaying 32x32
                if (getScaleX() == 1 && getScaleY() == 1)
                {
                    switch(Singletons.area.getMapSize())
                    {
                        case MapSize.Small:
                            fillVoid(31, 0, 32, 31);
                            fillVoid(0, 31, 63, 32);
                            break;

                        case MapSize.Wide:
                            fillVoid(0, 31, 63, 32);
                            break;
                            
                        case MapSize.Tall:
                            fillVoid(31, 0, 32, 63);
                            break;
                    }
                }

                // Get bounds
                int w = Singletons.area.getWidth();
                int h = Singletons.area.getHeight();
                
                // When the player is blinded, the whole grid loop is skipped: the fog layer goes
                // fully to 47, and items and creatures are hidden further down.
                if (!Singletons.player.isBlinded())
                {
                    // Create ambient light
                    Singletons.area.createShadows();

                    // Create fog of war
                    Singletons.area.createFogOfWar();

                    // Init overlay offset
                    int overlayOffset = Singletons.area.getOverlayType() == OverlayType.Glacial ? 608 : 192;
                    int revealedOffset = Singletons.area.getOverlayType() == OverlayType.Glacial ? 800 : 384;

                    // Loop thru tile map
                    for (int y = 0; y < h; y++)
                    {
                        for (int x = 0; x < w; x++)
                        {
                            // Calc pos
                            int pos = y * 63 + x;

                            // Get fow
                            int fog = Singletons.area.getFogOfWarTile(x, y);

                            // Paint overlay
                            if (editable || Singletons.area.isKnown(x, y) || fog > 0)
                            {
                                // Set hidden flag
                                bool hidden = !Singletons.area.isRevealed() && Singletons.area.isHidden(x, y);
                                
                                // Get wall/overlay index
                                int wallIndex = Singletons.area.getWallTile(x, y);
                                // Only wall indexes 1 to 47 are drawn here. A value of 0 or above
                                // 47 sends the cell to the undefined branch, which writes 0.
                                if (wallIndex > 0 && wallIndex <= 47)
                                {
                                    // Get overlay tile
                                    int overlayTile = Singletons.area.getOverlayTile(x, y);

                                    // Check if hidden and space is between overlays
                                    bool overlayIsHidden = false;
                                    // A hidden cell that lies between two overlay cells, either
                                    // horizontally or vertically, is drawn as an overlay too. The
                                    // bounds checks keep the neighbour lookups inside the area.
                                    if (hidden)
                                    {
                                        // Check horizontal
                                        if (x > 0 && x < (Singletons.area.getWidth()-1) && 
	                                        Singletons.area.isOverlay(x-1, y) && Singletons.area.isOverlay(x+1, y))
                                        {
                                            overlayIsHidden = true;
                                        }
                                        
                                        // Check vertical
                                        if (y > 0 && y < (Singletons.area.getHeight()-1) && 
	                                        Singletons.area.isOverlay(x, y-1) && Singletons.area.isOverlay(x, y+1))
                                        {
                                            overlayIsHidden = true;
                                        }
                                    }

                                    // Paint overlay tile as is
                                    if (overlayTile > 47)
                                    {
                                        setImageIndex(pos, overlayTile, false);
                                    }

                                    // Revealed overlay
                                    else if (overlayTile > 0 && overlayTile < 47 && !hidden)
                                    {
                                        // Slightly different if not editable
                                        overlayTile += revealedOffset;

                                        // Offsets for wonky alignment
                                        overlayTile += (x%2)*48;
                                        // An odd x adds 48 and an odd y adds 96, which picks one
                                        // of four variants of each base index. For example,
                                        // overlay tile 5 at (3,3) outside Glacial becomes 5 + 384
                                        // + 48 + 96 = 533.
                                        overlayTile += (y%2)*96;
	                                    
                                        // Set revealed flag
	                                    setImageIndex(pos, overlayTile, false);
                                    }
                                    
                                    // Paint overlays
                                    else if (Singletons.area.isOverlay(x, y) || overlayIsHidden)
                                    {
                                        // Slightly different if not editable
                                        wallIndex += overlayOffset;

                                        // Offsets for wonky alignment
                                        wallIndex += (x%2)*48;
                                        // For example, wall 5 drawn as an overlay at (3,2) outside
                                        // Glacial becomes 5 + 192 + 48 + 0 = 245.
                                        wallIndex += (y%2)*96;
	                                    
	                                    // Set overlay and overlay flag
	                                    setImageIndex(pos, wallIndex, false);
	                                }
	                                
	                                // Paint tilesets
                                    else
                                    {
                                        // Offsets for wonky alignment
                                        wallIndex += (x%2)*48;
                                        // A plain wall only gets the parity offsets. For example,
                                        // wall 5 at (3,2) becomes 53.
                                        wallIndex += (y%2)*96;
	                                    
	                                    // Set overlay and overlay flag
	                                    setImageIndex(pos, wallIndex, false);
	                                }
                                }
                                else
                                {
                                    // Tile is undefined
                                    setImageIndex(pos, 0, false);
                                }

                                // Paint tileset
                                Tile groundTile = Singletons.area.getTile(x, y);
                                int chasmTile = Singletons.area.getChasmTile(x, y);
                                
                                // Paint chasm tiles
                                if (Singletons.area.getChasmType() == ChasmType.Lava &&
                                    chasmTile > 0 && !(groundTile is Bridge))
                                {
	                                tileset.setImageIndex(pos, 160 + chasmTile, false);
                                }
                                else if (Singletons.area.getChasmType() == ChasmType.Water &&
                                         chasmTile > 0 && !(groundTile is Bridge))
                                {
                                    tileset.setImageIndex(pos, 208 + chasmTile, false);
                                }
                                
                                // Paint tile
                                else if (groundTile != null && !hidden)
                                {
                                    int tileIndex = groundTile.getImageIndex();
                                    tileset.setImageIndex(pos, tileIndex, false);
                                }
                                
                                // Paint grid
                                else
                                {
                                    // While editing, cells get grid image 12, except where x or y
                                    // modulo 16 is 15. For example, x = 15 or x = 31 gives 0,
                                    // which leaves a gap line every 16 cells.
                                    tileset.setImageIndex(pos, editable && x%16 != 15 && y%16 != 15 ? 12 : 0, false);
                                }
                            }
                            else                        
                            {
                                // Tile is undefined
                                setImageIndex(pos, 0, false);
                                tileset.setImageIndex(pos, editable && x%16 != 15 && y%16 != 15 ? 12 : 0, false);
                            }
                            
                            // Paint fog of war layer
                            if (!editable && fog > 0 && fog < 47)
                            {
                                // Draw derezzing edge
                                fogset.setImageIndex(pos, fog + 64 + (x%2)*48 + (y%2)*96, false);
                            }
                            else
                            {
                                // Set shadow map
                                int shadow = editable ? 0 : Singletons.area.getShadowTile(x, y);
                                fogset.setImageIndex(pos, shadow, false);
                            }
                        }
                    }
                }
                else
                {
                    // Blinded: every fog cell gets 47.
                    fogset.setImageIndexes(47, false);
                }

                // Update tile maps
                updateUVCoords();
                tileset.updateUVCoords();
                fogset.updateUVCoords();

                // Count items
                int itemCount = 0;
                
                // Paint items
                if (!Singletons.player.isBlinded())
                {
                    // Get location list
                    List<Location> itemList = Singletons.area.getItemRepaintList();
                    // Stacks are filled in list order and only for known, visible tiles. Any
                    // locations beyond the 64-stack pool are not drawn.
                    for (int i = 0; i < itemList.Count && itemCount < itemStackAnims.Length; i++)
                    {
                        // Get location
                        Location loc = itemList[i];
                        if (isKnownAndVisibleTile(loc.x, loc.y))
                        {
                            // Set location
                            itemStackAnims[itemCount++].setLocation(loc.x, loc.y);
                        }
                    }
                }

                // Hide all remaining item anims
                for (int i = itemCount; i < itemStackAnims.Length; i++)
                {
                    // Unused stacks are parked at (-1, -1).
                    itemStackAnims[i].setLocation(-1, -1);
                }
                
                // Paint creatures
                if (!Singletons.player.isBlinded())
                {
                    // Get creature list
                    List<Creature> creatureList = Singletons.area.getCreatureRepaintList();
                    
                    // Paint sprites
                    for (int i = 0, zOffset = 1; i < creatureList.Count && i < creatureAnims.Length; i++)
                    {
                        // Get creature
                        Creature creature = creatureList[i];
                        // A null result means the creature has no bound slot yet, so it is left as
                        // it is.
                        CreatureAnim creatureAnim = getCreatureAnim(creature);
                        
                        if (creatureAnim != null)
                        {
                            // The player is shown even while invisible, as long as its tile is
                            // known and visible. Editing shows every bound creature.
                            if (editable || 
                                (isKnownAndVisibleTile(creature.getX(), creature.getY()) && 
                                (creature == Singletons.player || !creature.isInvisible())))
                            {
                                creatureAnim.setZOffset(zOffset++ * 0.01f);
                                creatureAnim.setVisible(true);
                            }
                            else
                            {
                                creatureAnim.setVisible(false);
                            }
                        }
                    }
                }
                else
                {
                    bossAnim.setVisible(false);
                    for (int i = 0; i < creatureAnims.Length; i++)
                    {
                        creatureAnims[i].setVisible(false);
                    }
                }
            }
        }

        /// <summary>
        /// Binds each creature in the repaint list to a slot by its list position, sets its
        /// visibility, and then unbinds the slots that are left over. For example, the list [A,
        /// Boss, C] binds A to slot 0, Boss to bossAnim and C to slot 1.
        /// </summary>
        public void updateCreatureAnims()
        {
            if (Singletons.area != null && creatureAnims != null)
            {
                // Allocate animations
                bool hasBoss = false;
                List<Creature> creatureList = Singletons.area.getCreatureRepaintList();
                for (int i = 0; i < creatureList.Count && i < creatureAnims.Length; i++)
                {
                    // Get creature
                    Creature creature = creatureList[i];
                    // The slot is picked before the Boss check. Once a boss has been seen, later
                    // creatures shift down one slot, and for the boss itself this pick is replaced
                    // by bossAnim.
                    CreatureAnim creatureAnim = creatureAnims[i - (hasBoss ? 1 : 0)];

                    // Init boss
                    if (creature is Boss)
                    {
                        hasBoss = true;
                        creatureAnim = bossAnim;
                    }

                    // Allocate
                    creatureAnim.setCreature(creature);

                    // Update creature anim
                    bool visible = editable;
                    // Non-boss creatures also need AI.canSee from the player. A boss only needs
                    // its tile to be known and visible, and editing makes every creature visible.
                    if (isKnownAndVisibleTile(creature.getX(), creature.getY()) &&
                        (creature is Boss || AI.canSee(Singletons.player, creature, false)))
                    {
                        visible = true;
                    }
                    creatureAnim.setVisible(visible);
                }

                // Release boss
                if (!hasBoss) 
                {
                    bossAnim.setVisible(false);
                }

                // Release remaing
                for (int i = creatureList.Count - (hasBoss ? 1 : 0); i < creatureAnims.Length; i++)
                {
                    // Hide
                    creatureAnims[i].setVisible(false);
                    creatureAnims[i].setCreature(null);
                }
            }
        }
        
        /// <summary>
        /// A tile qualifies when it is known, its shadow is not 47, it is not hidden, and it is
        /// null or not Movable. Editing bypasses every check.
        /// </summary>
        private bool isKnownAndVisibleTile(int x, int y)
        {
            // Make something is known here
            if (editable || Singletons.area.isKnown(x, y))
            {
                Tile tile = Singletons.area.getTile(x, y);
                int shadow = Singletons.area.getShadowTile(x, y);
                    
                // Make sure tile is in sight
                if (editable || (shadow != 47 && !Singletons.area.isHidden(x, y) && 
                                (tile == null || !(tile is Movable))))
                {
                    return true;
                }
            }
            
            return false;
        }

        public bool isEditable()
        {
            return editable;
        }

        /// <summary>
        /// True while the earthquake Mutator is still running its queued moves.
        /// </summary>
        public bool isQuaking()
        {
            return mover.isRunning();
        }

        /// <summary>
        /// The first invisible shatter anim counts as free. The method returns null when all ten
        /// are busy, and both explode methods then do nothing.
        /// </summary>
        public ShatterAnim getShatterAnim()
        {
            for (int i = 0; i < shatterAnims.Length; i++)
            {
                if (!shatterAnims[i].isVisible())
                {
                    return shatterAnims[i];
                }
            }

            return null;
        }
        
        public AnimObject getPrefabSpawner()
        {
            return prefabSpawner;
        }

        /// <summary>
        /// Pixel offset of a tile from centre tile 31. For example, x = 33 gives 128 and x = 0
        /// gives -1984.
        /// </summary>
        public int getPixelPositionX(int x)
        {
            return (x - 31) * TILE_SIZE;
        }

        public int getPixelPositionY(int y)
        {
            return (y - 31) * TILE_SIZE;
        }

        /// <summary>
        /// Returns the first prefab slot whose isAvailable is true, or null when every slot is in
        /// use. Callers must handle null.
        /// </summary>
        public PrefabAnim getFloorPrefab()
        {
            for (int i = 0; i < floorPrefabs.Length; i++)
            {
                if (floorPrefabs[i].isAvailable())
                {
                    return floorPrefabs[i];
                }
            }

            return null;
        }

        public PrefabAnim getWallPrefab()
        {
            for (int i = 0; i < wallPrefabs.Length; i++)
            {
                if (wallPrefabs[i].isAvailable())
                {
                    return wallPrefabs[i];
                }
            }

            return null;
        }
        
        /// <summary>
        /// Matches by reference against the creature each slot is bound to. A Boss always gets
        /// bossAnim, even before it is bound.
        /// </summary>
        public CreatureAnim getCreatureAnim(Creature creature)
        {
            // Check for boss
            if (creature is Boss)
            {
                return bossAnim;
            }
            
            // Search for existing creature anim
            for (int i = 0; i < creatureAnims.Length; i++)
            {
                if (creatureAnims[i].getCreature() == creature)
                {
                    return creatureAnims[i];
                }
            }

            return null;
        }
        
        /// <summary>
        /// Works like the shatter pool: the first invisible projectile anim is free, and null means
        /// all 16 are in use.
        /// </summary>
        public ProjectileAnim getProjectileAnim()
        {
            for (int i = 0; i < projectileAnims.Length; i++)
            {
                if (!projectileAnims[i].isVisible())
                {
                    return projectileAnims[i];
                }
            }

            return null;
        }
        
        /// <summary>
        /// Picks the 320-sized movement anim for a Boss and the smaller one for everything else.
        /// Only these two movement anims exist.
        /// </summary>
        public MovementAnim getMovementAnim(Creature creature)
        {
            if (creature is Boss)
            {
                return movementAnimB;
            }
            else
            {
                return movementAnimA;
            }
        }

        /// <summary>
        /// Counts how many tiles the view is away from centring the player. For example, with the
        /// player at (31,31) and getX() at -128, epx is 0 and dx is (0 + 128) / 64 = 2. Integer
        /// division truncates toward zero when the offset is not a multiple of 64.
        /// </summary>
        public Location getScreenOffset()
        {
            // Get offset from screen
            int px = Singletons.player.getX();
            int py = Singletons.player.getY();

            // Get center offset
            int epx = (31 - px) * 64;
            int epy = (31 - py) * 64;

            // Calc center-align offset
            int dx = (epx - getX()) / 64;
            int dy = (epy - getY()) / 64;

            // Out
            return new Location(dx, dy);
        }

        public TileMapAnim getSelectionAnim()
        {
            return selection;
        }

        /// <summary>
        /// The inverse of setCenterPosition. For example, getX() of -128 gives 31 + 2 = 33.
        /// </summary>
        public Location getCenterPosition()
        {
            return new Location(31 - getX() / 64, 31 - getY() / 64);
        }

        /// <summary>
        /// Repaints only when the mode actually changes. It always clears and re-shows or hides the
        /// selection and hides every prefab.
        /// </summary>
        public void setEditable(bool editable)
        {
            if (editable != this.editable)
            {
                this.editable = editable;
                repaint();
            }

            // Hide selection
            selection.clearImageIndexes();
            selection.setVisible(editable);
            
            // Hide prefabs
            hidePrefabs();
        }

        public override void setVisible(bool visible)
        {
            base.setVisible(visible);
            // Keeps creature bindings and visibility in step whenever the area is shown or hidden.
            updateCreatureAnims();
        }

        /// <summary>
        /// After moving, tells the game screen's background material how much of the screen lies
        /// outside the map on each side, as a fraction of the screen size.
        /// </summary>
        public override void setPosition(int x, int y)
        {
            // Update position
            base.setPosition(x, y);

            // Update background
            Material background = Singletons.client.getScreenAnim(Background.GameScreen).getMaterial();
            int posx = getScreenX();
            int posy = getScreenY();
            int screenWidth = Jaldalin.Gfx.AnimObject.screenWidth;
            int screenHeight = Jaldalin.Gfx.AnimObject.screenHeight;
            
            // Update X
            if (posx > 0)
            {
                background.SetFloat("_East", 0);
                background.SetFloat("_West", (float)posx/screenWidth);
            }
            else if (posx < -(getWidth()-screenWidth))
            {
                background.SetFloat("_East", (float)(-(getWidth()-screenWidth)-posx)/screenWidth);
                background.SetFloat("_West", 0);
            }
            else
            {
                background.SetFloat("_East", 0);
                background.SetFloat("_West", 0);
            }

            // Update Y
            if (posy > 0)
            {
                background.SetFloat("_North", (float)posy/screenHeight);
                background.SetFloat("_South", 0);
            }
            else if (posy < -(getHeight()-screenHeight))
            {
                background.SetFloat("_North", 0);
                background.SetFloat("_South", (float)(-(getHeight()-screenHeight)-posy)/screenHeight);
            }
            else
            {
                background.SetFloat("_North", 0);
                background.SetFloat("_South", 0);
            }
        }

        /// <summary>
        /// A null creature is ignored. Otherwise the view centres on the creature's tile and
        /// repaints.
        /// </summary>
        public void setCenterOnCreature(Creature creature)
        {
            if (creature != null)
            {
                setCenterPosition(creature.getX(), creature.getY());
                repaint();
            }
        }

        /// <summary>
        /// For example, x = 31 gives 0 and x = 40 gives (31 - 40) * 64 = -576.
        /// </summary>
        public void setCenterPosition(int x, int y)
        {
            // Update position
            setPosition((31 - x) * 64, (31 - y) * 64);
        }

        /// <summary>
        /// Detaches the prefab from every tile in the area, then resets every floor and wall slot
        /// so the pools are free again.
        /// </summary>
        public void hidePrefabs()
        {

            // Hide all prefabs on the current map
            if (Singletons.area != null)
            {
                int tileCount = Singletons.area.getTileCount();
                for (int i = 0; i < tileCount; i++)
                {
                    // Assumes getTile(i) returns a tile for every index below getTileCount.
                    Singletons.area.getTile(i).setPrefab(null);
                }
            }

            // Remove orphaned prefabs
            for (int i = 0; i < floorPrefabs.Length; i++)
            {
                floorPrefabs[i].setPrefab(null, 0, 0);
            }

            // Remove orphaned prefabs
            for (int i = 0; i < wallPrefabs.Length; i++)
            {
                wallPrefabs[i].setPrefab(null, 0, 0);
            }
        }
        
        /// <summary>
        /// Only known tiles rebuild their prefabs. Each tile's updatePrefab does that work, and
        /// this method never touches the pools directly.
        /// </summary>
        public void showPrefabs()
        {
            // Show all prefabs on the current map
            if (Singletons.area != null)
            {
	            int tileCount = Singletons.area.getTileCount();
	            for (int i = 0; i < tileCount; i++)
	            {
		            Tile tile = Singletons.area.getTile(i);
		            if (Singletons.area.isKnown(tile.getX(), tile.getY()))
		            {
		                tile.updatePrefab();
		            }
	            }
            }
        }

        public void move(int dx, int dy)
        {
            // Moves by whole tiles. dx = 1 moves the anim 64 pixels left, which brings the tile to
            // the right toward the centre.
            setPosition(getX() - dx * 64, getY() - dy * 64);
        }

        public void movePrefabSpawnerTo(int x, int y)
        {
            // Uses the same tile-to-pixel formula as getPixelPositionX and getPixelPositionY.
            prefabSpawner.setPosition((x-31) * 64, (y-31) * 64);
        }

        /// <summary>
        /// Shatters the image at imageIndex from this anim's own wall and overlay texture. Nothing
        /// happens when no shatter anim is free.
        /// </summary>
        public void explodeTerrainTile(int x, int y, int imageIndex)
        {
            // Get shatter anim
            ShatterAnim shatterAnim = getShatterAnim();
            if (shatterAnim != null)
            {
                // Calc UVs
                Jaldalin.Gfx.AnimRect rect = new Jaldalin.Gfx.AnimRect(getPixelPositionX(x), getPixelPositionY(y),
                                   TILE_SIZE, TILE_SIZE, 
                                   Align.Center);

                // Start shatter
                shatterAnim.shatter(rect, null, getTexture(), getHrzImageCount(), getVrtImageCount(), imageIndex, 1f, 0);
                Singletons.areaAnim.repaint();
            }
        }
        
        /// <summary>
        /// Same as explodeTerrainTile, but the image comes from the ground tileset's texture and
        /// grid.
        /// </summary>
        public void explodeOverlayTile(int x, int y, int imageIndex)
        {
            // Get shatter anim
            ShatterAnim shatterAnim = getShatterAnim();
            if (shatterAnim != null)
            {
                // Calc UVs
                Jaldalin.Gfx.AnimRect rect = new Jaldalin.Gfx.AnimRect(getPixelPositionX(x), getPixelPositionY(y),
                                                                 TILE_SIZE, TILE_SIZE, Align.Center);
                
                // Start shatter
                shatterAnim.shatter(rect, null, tileset.getTexture(), tileset.getHrzImageCount(), tileset.getVrtImageCount(), imageIndex, 1f, 0);
                Singletons.areaAnim.repaint();
            }
        }

        /// <summary>
        /// Cancels any running quake, then queues ten linear moves of 100 each. Every move starts
        /// where the previous one ended and heads to a random point offset by RNG.random(48) - 24
        /// from the rest position. A final move returns to the rest position.
        /// </summary>
        public void earthquake(Creature src)
        {
            // Stopping and clearing first means a quake that is still running is replaced rather
            // than added to.
            mover.stop();
            mover.clearMutations();

            // Define currents
            int rx = getX();
            int ry = getY();
            int nx = rx;
            int ny = ry;
            int cx = rx + RNG.random(48) - 24;
            int cy = ry + RNG.random(48) - 24;
            
            // Generate quake
            for (int i = 0; i < MAX_SHATTERS; i++)
            {
                mover.addMutation(new Mutation(100, 
                	new Position(nx, ny),
                    new Position(cx, cy), Mutation.Movement.Linear));
                    
                // Update position
                nx = cx;
                ny = cy;
                cx = rx + RNG.random(48) - 24;
                cy = ry + RNG.random(48) - 24;
            }
            
            // Walk back home
            mover.addMutation(new Mutation(100, 
                new Position(nx, ny),
                new Position(rx, ry), Mutation.Movement.Linear));

            // Go!
            mover.start();
        }

        /// <summary>
        /// When the quake Mutator ends, every living creature that is not immune to knockback is
        /// moved to a random adjacent location, logged, run through tile entry effects and stunned
        /// for 1 unless immune to stun.
        /// </summary>
        public virtual void handleAnimEvent(AnimEvent e) 
        {
            // Handle earthquake event
            if (e.getID() == AnimEvent.ANIM_ENDED && e.getMutator() == mover)
            {
                // Iterate thru creatures
                for (int i = Singletons.area.getCreatureCount() - 1; i >= 0; i--)
                {
                    // Get creature
                    Creature creature = Singletons.area.getCreature(i);
                    
                    // Make sure adjacent space is open
                    if (creature != null && !creature.isDead() && !creature.isImmuneToKnockBack())
                    {
                        // Get a location to be knocked back to
                        Location loc = Singletons.area.getRandomAdjacentLocation(creature.getX(), creature.getY(), true);
                        // A null result means there is no open adjacent space, so the creature
                        // stays where it is and gets no message or stun.
                        if (loc != null)
                        {
                            if (creature == Singletons.player)
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You are knocked back."));
                            }
                            else
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s is knocked back.",
                                                                                    creature.getLocalizedName()));
                            }

                            // Update position
                            creature.setLocation(loc.x, loc.y);

                            // Handle terrain effects (e.g. falling)
                            Actions.handleTileEntry(creature, loc.x, loc.y);
                            
                            // Daze creature
                            if (!creature.isImmuneToStun())
                            {
                            	creature.getEffects().addStatusEffect(Effects.STUNNED, 1, 0, null, false);
                            }
                        }
                    }
                }
            }
        }
    }
}
