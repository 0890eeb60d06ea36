/*
 * Draws a game creature as a layered sprite and keeps that sprite in step with the creature.
 * setCreature subscribes this anim to the creature's events, and handleCreatureEvent mostly just
 * sets a redraw flag. The next update() call then clears the canvas and blits textures from the
 * shared static sheets from back to front, choosing frames by creature kind, health, equipment and
 * shape, and finally sets scale, opacity and position. Humanoids are built from many layers, while
 * bosses, swarms, monsters and other creatures get one frame chosen by health. Two per-instance
 * materials tint layers and clip the health bar.
 */
using UnityEngine;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;
using Rogue.Logic;

namespace Rogue.Gfx.Anims
{
    public class CreatureAnim : SpriteAnim, CreatureListener
    {
        /// <summary>
        /// Texture sheets are loaded once when the class initialises and are shared by every
        /// instance; update() indexes them with creature or item image indices plus fixed offsets.
        /// </summary>
        public static Texture2D[] ARMOURS = AnimObject.loadTextures("rogue/images/creatures/armours/a", 41);
        public static Texture2D[] WEAPONS = AnimObject.loadTextures("rogue/images/creatures/weapons/w", 93);
        /// <summary>
        /// Starts with every slot null and has the same length as WEAPONS, so any weapon image
        /// index can key it; update() fills slots lazily with mirrored copies.
        /// </summary>
        public static Texture2D[] MIRRORS = new Texture2D[WEAPONS.Length];
        public static Texture2D[] BODIES = AnimObject.loadTextures("rogue/images/creatures/bodies/b", 70);
        public static Texture2D[] HEADS = AnimObject.loadTextures("rogue/images/creatures/heads/h", 35);
        public static Texture2D[] EXTRAS = AnimObject.loadTextures("rogue/images/creatures/extras/x", 38);
        public static Texture2D[] CREATURES = AnimObject.loadTextures("rogue/images/creatures/c", 60);
        public static Texture2D[] MONSTERS = AnimObject.loadTextures("rogue/images/creatures/m", 60);
        public static Texture2D[] SWARMS = AnimObject.loadTextures("rogue/images/creatures/s", 20);
        public static Texture2D[] BOSSES = AnimObject.loadTextures("rogue/images/creatures/b", 12);

        /// <summary>
        /// Default canvas size, used by the shorter constructor.
        /// </summary>
        public const int WIDTH = 204;
        public const int HEIGHT = 256;
        public const int FACE_COVER_IMAGE = 39;

        /// <summary>
        /// Scale and offset constants come in pairs per creature kind; update() picks one pair,
        /// applies the scale when animScale is 0 and subtracts the offset from the Y position.
        /// </summary>
        private const float BEAST_SCALE = 0.32f;
        private const float CREATURE_SCALE = 0.4f;
        private const float MONSTER_SCALE  = 0.5f;
        private const float SWARM_SCALE = 0.5f;
        private const float ELITE_SCALE = 0.6f;
        private const float BOSS_SCALE = 1.0f;
        private const int BEAST_OFFSET = 9;
        private const int CREATURE_OFFSET = 19;
        private const int MONSTER_OFFSET = 32;
        private const int SWARM_OFFSET = 32;
        private const int ELITE_OFFSET = 45;
        private const int BOSS_OFFSET = 0;

        /// <summary>
        /// The creature that is drawn and listened to; null means nothing is drawn.
        /// </summary>
        private Creature creature = null;
        /// <summary>
        /// Only used when animScale is above 0, where it is multiplied with animScale.
        /// </summary>
        private float baseScale = 1.0f;
        /// <summary>
        /// Zero is the map mode: the per-kind scale is used, the health bar is drawn and the
        /// position follows the creature's tile. Any value above 0 overrides the scale and stops
        /// automatic positioning.
        /// </summary>
        private float animScale = 0.0f;
        /// <summary>
        /// Dirty flag; update() redraws only while it is set and clears it afterwards.
        /// </summary>
        private bool redraw = false;
        /// <summary>
        /// Offset from the last redraw, reused by the location handler so moves need no full
        /// redraw.
        /// </summary>
        private int offset = 0;

        /// <summary>
        /// Indexed by the creature's hair colour value for human-like kinds; orcs always get entry
        /// 0 and every other kind gets entry 2.
        /// </summary>
        private static Color32[] HAIR_COLORS =
        {
            new Color32(85, 85, 85, 255),
            new Color32(170, 170, 170, 255),
            new Color32(255, 255, 255, 255),
            new Color32(255, 170, 85, 255),
            new Color32(170, 85, 0, 255),
            new Color32(255, 127, 85, 255),
            new Color32(255, 85, 0, 255),
            new Color32(255, 255, 127, 255)
        };

        /// <summary>
        /// Indexed by the creature's cloak colour value for human-like kinds; other kinds use fixed
        /// entries from getCloakColor.
        /// </summary>
        private static Color32[] CLOAK_COLORS =
        {
            new Color32(170, 85, 42, 255),
            new Color32(127, 31, 31, 255),
            new Color32(85, 127, 31, 255),
            new Color32(31, 85, 127, 255),
            new Color32(127, 63, 127, 255),
            new Color32(85, 85, 85, 255),
            new Color32(255, 255, 255, 255)
        };

        /// <summary>
        /// One material serves every tinted layer, so its colour is set immediately before each
        /// blit that uses it.
        /// </summary>
        private Material colorMaterial;
        /// <summary>
        /// Its _Cutoff is set from the health fraction just before the health bar fill is blitted.
        /// </summary>
        private Material healthMaterial;

        public CreatureAnim(string name, int x, int y, AnimObject.Align align)
            : this(name, x, y, WIDTH, HEIGHT, align)
        {
        }

        public CreatureAnim(string name, int x, int y, int w, int h, AnimObject.Align align)
            : base(name, x, y, w, h, align)
        {
            // Both materials get the same setup: premultiplied alpha blending (One,
            // OneMinusSrcAlpha), no depth writes and the transparent render queue 3000. Each
            // instance makes its own materials, so colours and cutoffs set for one creature do not
            // affect others.
            colorMaterial = new Material(Resources.Load("rogue/shaders/ColorShader") as Shader);
            colorMaterial.SetOverrideTag("RenderType", "Transparent");
            colorMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
            colorMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            colorMaterial.SetInt("_ZWrite", 0);
            colorMaterial.DisableKeyword("_ALPHATEST_ON");
            colorMaterial.DisableKeyword("_ALPHABLEND_ON");
            colorMaterial.EnableKeyword("_ALPHAPREMULTIPLY_ON");
            colorMaterial.renderQueue = 3000;
            healthMaterial = new Material(Resources.Load("rogue/shaders/HealthShader") as Shader);
            healthMaterial.SetOverrideTag("RenderType", "Transparent");
            healthMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
            healthMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            healthMaterial.SetInt("_ZWrite", 0);
            healthMaterial.DisableKeyword("_ALPHATEST_ON");
            healthMaterial.DisableKeyword("_ALPHABLEND_ON");
            healthMaterial.EnableKeyword("_ALPHAPREMULTIPLY_ON");
            healthMaterial.renderQueue = 3000;
        }

        public Creature getCreature()
        {
            return creature;
        }

        public float getBaseScale()
        {
            return baseScale;
        }

        public float getAnimScale()
        {
            return animScale;
        }

        public void setCreature(Creature creature)
        {
            // Unsubscribes first so the old creature no longer sets the redraw flag or moves this
            // anim.
            if (this.creature != null)
            {
                this.creature.removeCreatureListener(this);
            }
            if (creature != null)
            {
                creature.addCreatureListener(this);
            }
            this.creature = creature;
            // && binds tighter than ||, so a Player is always visible (invisibility is shown
            // through opacity in update), null hides the anim, and any other creature is visible
            // unless it is invisible.
            setVisible(creature is Player || creature != null && !creature.isInvisible());
            // Drawing is deferred to the next update().
            redraw = true;
        }

        public void setBaseScale(float baseScale)
        {
            // Sets no redraw flag, so the new value only takes effect at the next redraw.
            this.baseScale = baseScale;
        }

        public void setAnimScale(float animScale)
        {
            this.animScale = animScale;
            // Unlike setBaseScale, this forces a redraw because animScale also decides the health
            // bar and positioning.
            redraw = true;
        }

        public void repaint()
        {
            redraw = true;
        }

        public override void update()
        {
            if (redraw)
            {
                // The local copy can be swapped for an illusion's parent, while this.creature
                // still drives the illusion check and the map position.
                Creature creature = this.creature;
                if (creature != null)
                {
                    float scale = 0;
                    int health, maxHealth;

                    // An illusion is drawn with its parent's appearance when it has a parent.
                    if (creature is Illusion)
                    {
                        Creature parent = ((Illusion)creature).getParent();

                        if (parent != null)
                        {
                            creature = parent;
                        }
                    }
                    // Resets scale and opacity and clears the canvas to transparent, so every
                    // layer is drawn fresh.
                    setScale(1, false);
                    setOpacity(1);
                    clearAll(Color.clear);
                    // Default scale and offset pair; the boss, shape, swarm and monster branches
                    // replace it.
                    offset = creature is Beast || creature.isSmall() ? BEAST_OFFSET : CREATURE_OFFSET;
                    scale = creature is Beast || creature.isSmall() ? BEAST_SCALE : CREATURE_SCALE;
                    health = creature.getHealth();
                    maxHealth = creature.getMaxHealth();
                    // Bosses use five frames in a row from their image index, chosen by quarters
                    // of max health with integer division. With maxHealth 10 the limits are 7, 5
                    // and 2, so health 8 gives the base frame, 6 gives +1, 3 gives +2, 1 gives +3,
                    // and 0 or less gives +4.
                    if (creature is Boss)
                    {
                        if (health > 3 * maxHealth / 4)
                        {
                            blit(BOSSES[creature.getImageIndex()], null);
                        }
                        else if (health > maxHealth / 2)
                        {
                            blit(BOSSES[creature.getImageIndex() + 1], null);
                        }
                        else if (health > maxHealth / 4)
                        {
                            blit(BOSSES[creature.getImageIndex() + 2], null);
                        }
                        else if (health > 0)
                        {
                            blit(BOSSES[creature.getImageIndex() + 3], null);
                        }
                        else
                        {
                            blit(BOSSES[creature.getImageIndex() + 4], null);
                        }
                        scale = BOSS_SCALE;
                        offset = BOSS_OFFSET;
                    }
                    else if ((creature.isPolymorphed() || creature.isShapeshifted()) && health > 0)
                    {
                        if (creature.isPolymorphed())
                        {
                            blit(CREATURES[8], null);
                            scale = BEAST_SCALE;
                            offset = BEAST_OFFSET;
                        }
                        else if (creature.isWolfForm())
                        {
                            blit(CREATURES[2], null);
                            scale = BEAST_SCALE;
                            offset = BEAST_OFFSET;
                        }
                        else if (creature.isBearForm())
                        {
                            blit(MONSTERS[0], null);
                            scale = MONSTER_SCALE;
                            offset = MONSTER_OFFSET;
                        }
                        else if (creature.isDingbatForm())
                        {
                            blit(CREATURES[50], null);
                            scale = BEAST_SCALE;
                            offset = BEAST_OFFSET;
                        }
                        else if (creature.isDemonratForm())
                        {
                            blit(MONSTERS[40], null);
                            scale = MONSTER_SCALE;
                            offset = MONSTER_OFFSET;
                        }
                    }
                    else if (creature.isHumanoid())
                    {
                        // A living humanoid is composed back to front: cloak or wings, body, the
                        // item in slot 5, head, face cover, the item in slot 4, then weapons and
                        // hands in an order that depends on isRightCloak.
                        if (health > 0)
                        {
                            int bodyImageIndex = getBodyImageIndex(creature);
                            Item mainHandItem = creature.getMainHandItem();
                            Item offhandItem = creature.getOffhandItem();

                            // A cloaked creature gets the tinted back cloak, and no wings are
                            // drawn at this point.
                            if (creature.isCloaked())
                            {
                                colorMaterial.color = getCloakColor(creature);
                                blit(EXTRAS[0], colorMaterial);
                            }
                            else if (creature.isWinged())
                            {
                                // Left cloak only draws EXTRAS 5, right cloak only draws EXTRAS 4,
                                // and otherwise both wing layers are drawn.
                                if (creature.isLeftCloak())
                                {
                                    blit(EXTRAS[5], null);
                                }
                                else if (creature.isRightCloak())
                                {
                                    blit(EXTRAS[4], null);
                                }
                                else
                                {
                                    blit(EXTRAS[4], null);
                                    blit(EXTRAS[5], null);
                                }
                            }
                            // A negative index means the kind has no body sheet, so the body
                            // layers are skipped.
                            if (bodyImageIndex >= 0)
                            {
                                // Each kind's BODIES group holds a base layer at +9 (no off-hand
                                // item or an off-hand-1 item) or +8 (any other off-hand item),
                                // then a shirt layer at base plus shirt colour. For example, a
                                // female human has base 10; with an empty off hand and a shirt
                                // value of 3 this blits BODIES[19] and then BODIES[13].
                                if (offhandItem == null || offhandItem.isOffhand1())
                                {
                                    blit(BODIES[bodyImageIndex + 9], null);
                                }
                                else
                                {
                                    blit(BODIES[bodyImageIndex + 8], null);
                                }
                                blit(BODIES[bodyImageIndex + (int)creature.getShirtColor()], null);
                            }
                            // The item in slot 5 is cast to Armour and drawn by its equip image.
                            if (creature.getEquippedItem(5) != null)
                            {
                                blit(ARMOURS[((Armour)creature.getEquippedItem(5)).getEquipImage()], null);
                            }
                            // The index variable is reused for the head sheet.
                            bodyImageIndex = getHeadImageIndex(creature);
                            if (bodyImageIndex >= 0)
                            {
                                // Undead and Verman have a single untinted head, with no hair
                                // style offset.
                                if (creature is Undead || creature is Verman)
                                {
                                    blit(HEADS[bodyImageIndex], null);
                                }
                                else
                                {
                                    // Hair style picks the frame and hair colour tints it. For
                                    // example, a female human with style 2 gets HEADS[10] in
                                    // HAIR_COLORS[hair colour].
                                    colorMaterial.color = getHairColor(creature);
                                    blit(HEADS[bodyImageIndex + (int)creature.getHairStyle()], colorMaterial);
                                }
                            }
                            // The face cover is tinted in the cloak colour and drawn over the
                            // head.
                            if (creature.hasFaceCover())
                            {
                                colorMaterial.color = getCloakColor(creature);
                                blit(ARMOURS[FACE_COVER_IMAGE], colorMaterial);
                            }
                            if (creature.getEquippedItem(4) != null)
                            {
                                blit(ARMOURS[((Armour)creature.getEquippedItem(4)).getEquipImage()], null);
                            }
                            // In the right-cloak layout the off-hand weapon is drawn first, behind
                            // the right cloak or wing, and the main-hand weapon and hand go on
                            // top.
                            if (creature.isRightCloak())
                            {
                                if (offhandItem != null)
                                {
                                    // Arrows use their off-hand image. Non-shield items are cast
                                    // to Weapon, and off-hand-1 weapons reuse their main-hand
                                    // image in mirrored form.
                                    if (offhandItem is Arrow)
                                    {
                                        blit(WEAPONS[((Arrow)offhandItem).getOffhandImage()], null);
                                    }
                                    else if (!(offhandItem is Shield))
                                    {
                                        if (((Weapon)offhandItem).isOffhand1())
                                        {
                                            int image = ((Weapon)offhandItem).getMainHandImage();

                                            // Each mirrored texture is built once and cached in
                                            // the static array for every instance.
                                            if (MIRRORS[image] == null)
                                            {
                                                MIRRORS[image] = Texturer.createMirroredTexture(WEAPONS[image]);
                                            }
                                            blit(MIRRORS[image], null);
                                        }
                                        else
                                        {
                                            blit(WEAPONS[((Weapon)offhandItem).getOffhandImage()], null);
                                        }
                                    }
                                }
                                if (creature.isWinged())
                                {
                                    blit(EXTRAS[7], null);
                                }
                                else
                                {
                                    colorMaterial.color = getCloakColor(creature);
                                    blit(EXTRAS[3], colorMaterial);
                                }
                                if (mainHandItem != null && mainHandItem is Weapon)
                                {
                                    blit(WEAPONS[((Weapon)mainHandItem).getMainHandImage()], null);
                                }
                                if (offhandItem != null && offhandItem is Shield)
                                {
                                    blit(WEAPONS[((Shield)offhandItem).getOffhandImage()], null);
                                    if (mainHandItem != null && mainHandItem is Weapon)
                                    {
                                        blit(WEAPONS[((Weapon)mainHandItem).getMainHandImage()], null);
                                    }
                                    blit(EXTRAS[getMainHandImageIndex(creature)], null);
                                }
                                blit(EXTRAS[getMainHandImageIndex(creature)], null);
                            }
                            else
                            {
                                // In the default layout, an arrow (with its hand) or a shield is
                                // drawn first, then the main-hand weapon and hand, then the left
                                // cloak or wing, and finally the off-hand weapon with its hand on
                                // top.
                                if (offhandItem is Arrow)
                                {
                                    blit(WEAPONS[((Arrow)offhandItem).getOffhandImage()], null);
                                    blit(EXTRAS[getOffhandImageIndex(creature)], null);
                                }
                                else if (offhandItem is Shield)
                                {
                                    blit(WEAPONS[((Shield)offhandItem).getOffhandImage()], null);
                                }
                                if (mainHandItem != null && mainHandItem is Weapon)
                                {
                                    blit(WEAPONS[((Weapon)mainHandItem).getMainHandImage()], null);
                                }
                                blit(EXTRAS[getMainHandImageIndex(creature)], null);
                                if (creature.isLeftCloak())
                                {
                                    if (creature.isWinged())
                                    {
                                        blit(EXTRAS[6], null);
                                    }
                                    else
                                    {
                                        colorMaterial.color = getCloakColor(creature);
                                        blit(EXTRAS[2], colorMaterial);
                                    }
                                }
                                // For an off-hand weapon, the hand frame depends on isOffhand1; an
                                // empty off hand gets the off-hand-1 frame; a shield adds no extra
                                // hand here.
                                if (offhandItem is Weapon)
                                {
                                    blit(WEAPONS[((Weapon)offhandItem).getOffhandImage()], null);
                                    if (offhandItem.isOffhand1())
                                    {
                                        blit(EXTRAS[getOffhand1ImageIndex(creature)], null);
                                    }
                                    else
                                    {
                                        blit(EXTRAS[getOffhandImageIndex(creature)], null);
                                    }
                                }
                                else if (offhandItem == null)
                                {
                                    blit(EXTRAS[getOffhand1ImageIndex(creature)], null);
                                }
                            }
                        }
                        else
                        {
                            // A dead humanoid is drawn as its corpse frame only, with no
                            // equipment.
                            blit(EXTRAS[getCorpseImageIndex(creature)], null);
                        }
                    }
                    else if (creature.isSwarm())
                    {
                        // Swarms use four frames split by thirds of max health with integer
                        // division. With maxHealth 9 the limits are 6 and 3, so health 7 gives the
                        // base frame, 5 gives +1, 2 gives +2, and 0 gives +3.
                        if (health > (2 * maxHealth / 3))
                        {
                            blit(SWARMS[creature.getImageIndex()], null);
                        }
                        else if (health > (maxHealth / 3))
                        {
                            blit(SWARMS[creature.getImageIndex() + 1], null);
                        }
                        else if (health > 0)
                        {
                            blit(SWARMS[creature.getImageIndex() + 2], null);
                        }
                        else
                        {
                            blit(SWARMS[creature.getImageIndex() + 3], null);
                        }
                        scale = SWARM_SCALE;
                        offset = SWARM_OFFSET;
                    }
                    else if (creature.isMonster())
                    {
                        // Monsters have two frames: the base frame while alive and the next one
                        // when dead.
                        if (health > 0)
                        {
                            blit(MONSTERS[creature.getImageIndex()], null);
                        }
                        else
                        {
                            blit(MONSTERS[creature.getImageIndex() + 1], null);
                        }
                        // These named monster instances use the larger elite scale and offset.
                        if (creature.isInstanceOf("skaldir") || creature.isInstanceOf("calfaxx") || creature.isInstanceOf("peargele"))
                        {
                            scale = ELITE_SCALE;
                            offset = ELITE_OFFSET;
                        }
                        else
                        {
                            scale = MONSTER_SCALE;
                            offset = MONSTER_OFFSET;
                        }
                    }
                    else
                    {
                        // Other creatures use their image index while alive and the next frame
                        // when dead.
                        if (health > 0)
                        {
                            blit(CREATURES[creature.getImageIndex()], null);
                        }
                        else
                        {
                            // A dead creature that is still polymorphed has effect 62 removed and
                            // is drawn again through a nested update(). redraw is still set, so
                            // the nested call does the drawing and clears the flag, and the outer
                            // call returns without touching anything.
                            if (creature.isPolymorphed())
                            {
                                creature.getEffects().removeEffect(creature.getEffects().findEffect(62));
                                update();
                                return;
                            }
                            if (creature.isShapeshifted())
                            {
                                // A dead shapeshifter has all four forms cleared and is redrawn
                                // the same way.
                                creature.setWolfForm(false);
                                creature.setBearForm(false);
                                creature.setDingbatForm(false);
                                creature.setDemonratForm(false);
                                update();
                                return;
                            }
                            blit(CREATURES[creature.getImageIndex() + 1], null);
                        }
                    }
                    // The health bar only appears in map mode, for living creatures whose bar is
                    // enabled; pct is the health fraction.
                    if (animScale == 0 && health > 0 && creature.isHealthBarShown())
                    {
                        double pct = (double)health / (double)maxHealth;

                        if (creature is Boss)
                        {
                            // With 12 boss textures, (12 / 5) * 5 is 10, so BOSSES[10] is the bar
                            // background and BOSSES[11] the fill. The cutoff runs from 0.190625 at
                            // pct 0 to 0.809375 at pct 1.
                            blit(BOSSES[(BOSSES.Length / 5) * 5], null);
                            healthMaterial.SetFloat("_Cutoff", 0.190625f + 0.61875f * (float)pct);
                            blit(BOSSES[(BOSSES.Length / 5) * 5 + 1], healthMaterial);
                        }
                        else
                        {
                            blit(EXTRAS[36], null);
                            // EXTRAS 36 and 37 are the last two of the 38 loaded textures. The
                            // cutoff runs from 1/68 (about 0.0147) at pct 0 to 67/68 (about 0.985)
                            // at pct 1.
                            healthMaterial.SetFloat("_Cutoff", 1.0f / 68.0f + 33.0f / 34.0f * (float)pct);
                            blit(EXTRAS[37], healthMaterial);
                        }
                    }
                    // When animScale is above 0 the per-kind scale is ignored. Elites get a
                    // non-uniform scale; for example, baseScale 1 and animScale 0.5 give 0.4 wide
                    // and 0.45 tall.
                    if (animScale > 0)
                    {
                        if (scale == ELITE_SCALE)
                        {
                            setScale(baseScale * animScale * 0.8f, baseScale * animScale * 0.9f, false);
                        }
                        else
                        {
                            setScale(baseScale * animScale, false);
                        }
                    }
                    else
                    {
                        setScale(scale, false);
                    }
                    if (this.creature.isIllusion())
                    {
                        if (this.creature.isDead())
                        {
                            setOpacity(0.5f);
                        }
                        else
                        {
                            setOpacity(1);
                        }
                    }
                    // Uses the local creature, which for an illusion is its parent. Invisible and
                    // ethereal together give 0.2, either one alone gives 0.5.
                    if (creature is Player)
                    {
                        if (creature.isInvisible() && creature.isEthereal())
                        {
                            setOpacity(0.2f);
                        }
                        else if (creature.isInvisible() || creature.isEthereal())
                        {
                            setOpacity(0.5f);
                        }
                        else
                        {
                            setOpacity(1);
                        }
                    }
                    else
                    {
                        setOpacity(1);
                    }
                    // Inside a MovementAnim the sprite sits relative to its parent, lifted by the
                    // offset. In map mode it is placed at the area pixel position of the
                    // creature's tile, minus the offset in Y. Otherwise the position is left
                    // unchanged.
                    if (getParent() is MovementAnim)
                    {
                        setPosition(0, -offset);
                    }
                    else if (animScale == 0)
                    {
                        int pixelPositionX = Singletons.areaAnim.getPixelPositionX(this.creature.getX());
                        int pixelPositionY = Singletons.areaAnim.getPixelPositionY(this.creature.getY()) - offset;

                        setPosition(pixelPositionX, pixelPositionY);
                    }
                }
                else
                {
                    // With no creature, only scale, opacity and position are reset; the canvas is
                    // not cleared.
                    setScale(1, false);
                    setOpacity(1);
                    setPosition(0, 0);
                }
                // Cleared only after a full redraw; the nested-update paths return earlier because
                // the inner call clears it.
                redraw = false;
            }
        }

        /// <summary>
        /// The index helpers all dispatch the same way: Human, Player and King split by sex;
        /// Daemon; Orc; Undead split by zombie; Verman; and -1 for any other kind. This one returns
        /// the start of the kind's group in BODIES.
        /// </summary>
        private int getBodyImageIndex(Creature creature)
        {
            if (creature is Human || creature is Player || creature is King)
            {
                return creature.isFemale() ? 10 : 0;
            }
            if (creature is Daemon)
            {
                return 20;
            }
            if (creature is Orc)
            {
                return 30;
            }
            if (creature is Undead)
            {
                return creature.isZombie() ? 60 : 40;
            }
            if (creature is Verman)
            {
                return 50;
            }
            return -1;
        }

        /// <summary>
        /// Start index in HEADS; human-like kinds add their hair style to it, while Undead and
        /// Verman use it as the head itself.
        /// </summary>
        private int getHeadImageIndex(Creature creature)
        {
            if (creature is Human || creature is Player || creature is King)
            {
                return creature.isFemale() ? 8 : 0;
            }
            if (creature is Daemon)
            {
                return 16;
            }
            if (creature is Orc)
            {
                return 24;
            }
            if (creature is Undead)
            {
                return creature.isZombie() ? 34 : 32;
            }
            if (creature is Verman)
            {
                return 33;
            }
            return -1;
        }

        /// <summary>
        /// In EXTRAS, each kind has four frames in a row: main hand, off hand, off-hand-1 and
        /// corpse, matching this helper and the next three. For example, a male human uses 8, 9, 10
        /// and 11, a female 12 to 15, and a zombie 32 to 35.
        /// </summary>
        private int getMainHandImageIndex(Creature creature)
        {
            if (creature is Human || creature is Player || creature is King)
            {
                return creature.isFemale() ? 12 : 8;
            }
            if (creature is Daemon)
            {
                return 16;
            }
            if (creature is Orc)
            {
                return 20;
            }
            if (creature is Undead)
            {
                return creature.isZombie() ? 32 : 24;
            }
            if (creature is Verman)
            {
                return 28;
            }
            return -1;
        }

        private int getOffhandImageIndex(Creature creature)
        {
            if (creature is Human || creature is Player || creature is King)
            {
                return creature.isFemale() ? 13 : 9;
            }
            if (creature is Daemon)
            {
                return 17;
            }
            if (creature is Orc)
            {
                return 21;
            }
            if (creature is Undead)
            {
                return creature.isZombie() ? 33 : 25;
            }
            if (creature is Verman)
            {
                return 29;
            }
            return -1;
        }

        private int getOffhand1ImageIndex(Creature creature)
        {
            if (creature is Human || creature is Player || creature is King)
            {
                return creature.isFemale() ? 14 : 10;
            }
            if (creature is Daemon)
            {
                return 18;
            }
            if (creature is Orc)
            {
                return 22;
            }
            if (creature is Undead)
            {
                return creature.isZombie() ? 34 : 26;
            }
            if (creature is Verman)
            {
                return 30;
            }
            return -1;
        }

        private int getCorpseImageIndex(Creature creature)
        {
            if (creature is Human || creature is Player || creature is King)
            {
                return creature.isFemale() ? 15 : 11;
            }
            if (creature is Daemon)
            {
                return 19;
            }
            if (creature is Orc)
            {
                return 23;
            }
            if (creature is Undead)
            {
                return creature.isZombie() ? 35 : 27;
            }
            if (creature is Verman)
            {
                return 31;
            }
            return -1;
        }

        /// <summary>
        /// Only human-like kinds use their own hair colour; orcs and all others get fixed entries.
        /// </summary>
        private Color32 getHairColor(Creature creature)
        {
            if (creature is Human || creature is Player || creature is King)
            {
                return HAIR_COLORS[(int)creature.getHairColor()];
            }
            if (creature is Orc)
            {
                return HAIR_COLORS[0];
            }
            return HAIR_COLORS[2];
        }

        /// <summary>
        /// Human-like kinds use their own cloak colour; orcs, undead, verman and all other kinds
        /// get fixed entries.
        /// </summary>
        private Color32 getCloakColor(Creature creature)
        {
            if (creature is Human || creature is Player || creature is King)
            {
                return CLOAK_COLORS[(int)creature.getCloakColor()];
            }
            if (creature is Orc)
            {
                return CLOAK_COLORS[0];
            }
            if (creature is Undead)
            {
                return CLOAK_COLORS[5];
            }
            if (creature is Verman)
            {
                return CLOAK_COLORS[5];
            }
            return CLOAK_COLORS[6];
        }

        /// <summary>
        /// Called by the subscribed creature. Appearance changes only mark the sprite dirty, while
        /// moves and visibility changes act at once.
        /// </summary>
        public void handleCreatureEvent(CreatureEvent e)
        {
            switch (e.getID())
            {
                case CreatureEvent.HEALTH_MODIFIED:
                case CreatureEvent.EQUIPMENT_CHANGED:
                case CreatureEvent.EFFECTS_CHANGED:
                case CreatureEvent.SHAPE_CHANGED:
                {
                    redraw = true;
                    break;
                }
                case CreatureEvent.LOCATION_CHANGED:
                {
                    // Moves at once using the offset from the last redraw; this is skipped inside
                    // a MovementAnim or when animScale is not 0, the same cases update() leaves
                    // alone.
                    if (animScale == 0 && !(getParent() is MovementAnim))
                    {
                        int pixelPositionX = Singletons.areaAnim.getPixelPositionX(creature.getX());
                        int pixelPositionY = Singletons.areaAnim.getPixelPositionY(creature.getY()) - offset;

                        setPosition(pixelPositionX, pixelPositionY);
                    }
                    break;
                }
                case CreatureEvent.VISIBILITY_CHANGED:
                {
                    // Players follow the same opacity rule as update(); other creatures are hidden
                    // or shown, and the whole area is asked to repaint.
                    if (creature is Player)
                    {
                        if (creature.isInvisible() && creature.isEthereal())
                        {
                            setOpacity(0.2f);
                        }
                        else if (creature.isInvisible() || creature.isEthereal())
                        {
                            setOpacity(0.5f);
                        }
                        else
                        {
                            setOpacity(1);
                        }
                    }
                    else
                    {
                        setVisible(!creature.isInvisible());
                        Singletons.areaAnim.repaint();
                    }
                    break;
                }
            }
        }
    }
}
