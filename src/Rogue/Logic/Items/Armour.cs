/*
 * Models one wearable armour piece on top of the shared item base. Its kind (body armour, helmet,
 * closed helmet, shirt, hood) is kept as bits in the inherited property set. Resistances, dodge,
 * cast and weight modifiers, an enchant bit mask, a legendary effect index and a cooldown are kept
 * in fields. The copy constructor, toXMLTree and fromXMLNode each handle every field, so a new
 * field needs all three to survive duplication and saving. Naming, description, loot tip and
 * resistance code combine the kind flags, the enchant mask and the blessed, cursed and identified
 * state, and the static createArmourList builds the whole catalogue as an XML list.
 */
using Jaldalin.XML;
using Rogue.Logic.Creatures;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Items {
    /// <summary>
    /// Both non-copy constructors create the base with ItemType.Armour. The Enchantable and
    /// Legendary roles are backed by the enchant mask and the legendary effect index declared
    /// below.
    /// </summary>
    public class Armour : Item, Enchantable, Legendary {
        /// <summary>
        /// The kind flags use bits 48 through 52 of the inherited 64-bit property set. They are
        /// read with getProperty and written with setProperty, and the catalogue combines them by
        /// OR, e.g. HELMET | CLOSED for full helms. Nothing here keeps them exclusive, so a piece
        /// may carry several.
        /// </summary>
        public const long ARMOUR = 1L << 48;
        public const long HELMET = 1L << 49;
        public const long CLOSED = 1L << 50;
        public const long SHIRT = 1L << 51;
        public const long HOOD = 1L << 52;
        /// <summary>
        /// equipImage is always serialized, but the other int fields are written only when
        /// positive. A zero or negative value is therefore not stored and comes back as 0 when
        /// loaded into a fresh instance.
        /// </summary>
        private int equipImage, resistance, chromatic,
            maxDodgeMod, maxCastMod, weightMod;
        /// <summary>
        /// Bit mask of enchants. The four lowest bits are read directly as +1 strength (8), stamina
        /// (4), charisma (2) and agility (1). Other bits are tested against the named flag
        /// constants by the resistance and secondary-stat getters, and Enchants uses the whole mask
        /// to count bits and build name parts.
        /// </summary>
        private long enchant;
        /// <summary>
        /// effect is an index into LEGENDARIES, where 0 means no legendary effect. cooldown is
        /// never set below zero through its setter.
        /// </summary>
        private int effect, cooldown;

        /// <summary>
        /// Entry 0 can never be chosen by name, because setLegendaryEffect starts searching at
        /// index 1 and hasLegendaryEffect requires effect &gt; 0. Saved XML stores the index, not
        /// the string, so new effects must be appended here; reordering the array would change the
        /// effect of already saved items.
        /// </summary>
        private static string[] LEGENDARIES = {
            "EffectDesc",
            "Second Chance"
        };

        /// <summary>
        /// Every armour field starts at 0. createArmourList relies on this and only calls the
        /// setters it needs.
        /// </summary>
        public Armour() : base(ItemType.Armour) {}
        /// <summary>
        /// base(armour) carries over the inherited item state, and each armour-specific field is
        /// copied here. duplicate depends on this constructor, so a field left out here would reset
        /// to 0 on every duplicate.
        /// </summary>
        public Armour(Armour armour) : base(armour) {
            equipImage = armour.equipImage;
            resistance = armour.resistance;
            chromatic = armour.chromatic;
            maxDodgeMod = armour.maxDodgeMod;
            maxCastMod = armour.maxCastMod;
            weightMod = armour.weightMod;

            enchant = armour.enchant;

            effect = armour.effect;
            cooldown = armour.cooldown;
        }
        /// <summary>
        /// The base is built as an empty armour item and fromXMLNode then overlays the saved
        /// attributes, so any attribute that is absent leaves its field at 0.
        /// </summary>
        public Armour(XMLNode node) : base(ItemType.Armour) {
            fromXMLNode(node);
        }

        /// <summary>
        /// Returns a separate Armour built by the copy constructor, so the result keeps the armour
        /// type and all of its fields.
        /// </summary>
        public override Item duplicate() {
            return new Armour(this);
        }

        /// <summary>
        /// Extends the base item's tree with armour attributes on the same root. Example: the
        /// Padded Cap entry (resistance 1, chromatic 1, dodge 4, cast 4, everything else 0) gets
        /// equipimage, resistance, chromatic, maxdodgemod and maxcastmod, but no weightmod,
        /// enchant, effect or cooldown.
        /// </summary>
        public override XMLTree toXMLTree() {
            XMLTree tree = base.toXMLTree();
            // The catalogue assigns equip image 0 to some entries, so this attribute is written
            // even when zero.
            tree.getRoot().addAttribute("equipimage", "" + equipImage);
            if(resistance > 0)
                tree.getRoot().addAttribute("resistance", "" + resistance);
            if(chromatic > 0)
                tree.getRoot().addAttribute("chromatic", "" + chromatic);
            if(maxDodgeMod > 0)
                tree.getRoot().addAttribute("maxdodgemod", "" + maxDodgeMod);
            if(maxCastMod > 0)
                tree.getRoot().addAttribute("maxcastmod", "" + maxCastMod);
            if(weightMod > 0)
                tree.getRoot().addAttribute("weightmod", "" + weightMod);
            // enchant is a long, and fromXMLNode reads it back with getLongAttribute. Masks beyond
            // the int range therefore keep their full value through a save and load.
            if(enchant > 0)
                tree.getRoot().addAttribute("enchant", "" + enchant);
            if(effect > 0)
                tree.getRoot().addAttribute("effect", "" + effect);
            if(cooldown > 0)
                tree.getRoot().addAttribute("cooldown", "" + cooldown);
            return tree;
        }

        /// <summary>
        /// Base state is restored first. With a null node the armour fields are left as they are.
        /// </summary>
        public override void fromXMLNode(XMLNode node) {
            base.fromXMLNode(node);
            if(node != null) {
                // Each attribute is parsed only if it is present. An attribute that toXMLTree
                // skipped because the value was not positive leaves the field at its current
                // value.
                if(node.getAttribute("equipimage") != null)
                    equipImage = node.getIntAttribute("equipimage");
                if(node.getAttribute("resistance") != null)
                    resistance = node.getIntAttribute("resistance");
                if(node.getAttribute("chromatic") != null)
                    chromatic = node.getIntAttribute("chromatic");
                if(node.getAttribute("maxdodgemod") != null)
                    maxDodgeMod = node.getIntAttribute("maxdodgemod");
                if(node.getAttribute("maxcastmod") != null)
                    maxCastMod = node.getIntAttribute("maxcastmod");
                if(node.getAttribute("weightmod") != null)
                    weightMod = node.getIntAttribute("weightmod");
                if(node.getAttribute("enchant") != null)
                    enchant = node.getLongAttribute("enchant");
                if(node.getAttribute("effect") != null)
                    effect = node.getIntAttribute("effect");
                if(node.getAttribute("cooldown") != null)
                    cooldown = node.getIntAttribute("cooldown");
            }
        }

        /// <summary>
        /// Shirts and hoods count as blessed once the OVER_9000 heritage achievement is completed,
        /// whatever the item's own blessed state. All other pieces defer to the base.
        /// getLocalizedName calls this, so the rule also affects the Blessed name prefix.
        /// </summary>
        public override bool isBlessed() {
            if((isShirtOrHood() && Achievements.isCompleted(Heritage.OVER_9000, false)))
                return true;
            return base.isBlessed();
        }

        /// <summary>
        /// Only a positive mask counts as enchanted. getLocalizedName uses this to decide whether
        /// to add enchant wording at all.
        /// </summary>
        public bool isEnchanted() {
            return enchant > 0;
        }

        ///<summary>Returns true if this item is an armour piece.</summary>
        public bool isArmour() {
            return getProperty(ARMOUR);
        }

        ///<summary>Returns true if this item is an helmet.</summary>
        public bool isHelmet() {
            return getProperty(HELMET);
        }
        
        ///<summary>Returns true if this item is an closed helmet.</summary>
        public bool isClosed() {
            return getProperty(CLOSED);
        }

        ///<summary>Returns true if this item is an shirt.</summary>
        public bool isShirt() {
            return getProperty(SHIRT);
        }

        ///<summary>Returns true if this item is a hood.</summary>
        public bool isHood() {
            return getProperty(HOOD);
        }

        ///<summary>Returns true if this item is a shirt or hood.</summary>
        public bool isShirtOrHood() {
            // Tests the two bits independently. An item with either flag takes the shirt/hood
            // paths in blessing, naming, description and loot tips.
            return getProperty(SHIRT) || getProperty(HOOD);
        }

        /// <summary>
        /// Builds the name in layers: the localized base name, an optional colour prefix, then
        /// enchant wording, then at most one of the Blessed, Cursed or Worn prefixes. The method
        /// returns as soon as one of those prefixes applies. For example, an identified, undamaged,
        /// neither blessed nor cursed body armour with exactly two enchant bits gets the
        /// DoubleEnchant format of item prefix, name and armour suffix.
        /// </summary>
        public override string getLocalizedName() {
            // The lookup result may be null. Only the unique branch falls back to the raw name;
            // later steps use name as it is.
            string name = Localization.getString(StrCat.ArmourNames, getName());

            // Unique items skip colour, enchant and state prefixes entirely.
            if(isUnique())
                return name ?? getName();

            // Shirts and hoods take the player's current shirt colour as a prefix, so the same
            // item shows a different name after that colour changes. A colour not listed in the
            // switch leaves the name unprefixed.
            if(isShirtOrHood()) {
                switch(Singletons.player.getShirtColor()) {
                case ShirtColor.Black:
                    name = Localization.getString(StrCat.ItemNames, "PrefixedItem",
                        Localization.getString(StrCat.ArmourDescs, "Black"), name);
                    break;
                case ShirtColor.Red:
                    name = Localization.getString(StrCat.ItemNames, "PrefixedItem",
                        Localization.getString(StrCat.ArmourDescs, "Red"), name);
                    break;
                case ShirtColor.Green:
                    name = Localization.getString(StrCat.ItemNames, "PrefixedItem",
                        Localization.getString(StrCat.ArmourDescs, "Green"), name);
                    break;
                case ShirtColor.Blue:
                    name = Localization.getString(StrCat.ItemNames, "PrefixedItem",
                        Localization.getString(StrCat.ArmourDescs, "Blue"), name);
                    break;
                case ShirtColor.Orange:
                    name = Localization.getString(StrCat.ItemNames, "PrefixedItem",
                        Localization.getString(StrCat.ArmourDescs, "Orange"), name);
                    break;
                case ShirtColor.Yellow:
                    name = Localization.getString(StrCat.ItemNames, "PrefixedItem",
                        Localization.getString(StrCat.ArmourDescs, "Yellow"), name);
                    break;
                case ShirtColor.Pink:
                    name = Localization.getString(StrCat.ItemNames, "PrefixedItem",
                        Localization.getString(StrCat.ArmourDescs, "Pink"), name);
                    break;
                case ShirtColor.White:
                    name = Localization.getString(StrCat.ItemNames, "PrefixedItem",
                        Localization.getString(StrCat.ArmourDescs, "White"), name);
                    break;
                }
            }

            // Enchant wording appears only once the item is identified. An unidentified item shows
            // at most Cursed (if inspected) or Worn.
            if(isIdentified()) {
                if(isEnchanted()) {
                    // Exactly two enchant bits use the two-part format with both prefix and
                    // suffix. Any other positive count, one or three and more, uses only the
                    // armour suffix.
                    if(Enchants.getEnchantCount(enchant) == 2)
                        name = Localization.getString(StrCat.ItemNames, "DoubleEnchant",
                            Enchants.getItemPrefix(enchant), name,
                            Enchants.getArmourSuffix(enchant));
                    else
                        name = Localization.getString(StrCat.ItemNames, "SingleEnchant", name,
                            Enchants.getArmourSuffix(enchant));
                }

                // Blessed is checked before Cursed, and both return at once. A blessed item
                // therefore never also shows Cursed or Worn, and a cursed one never shows Worn.
                if(isBlessed())
                    return Localization.getString(StrCat.ItemNames, "PrefixedItem",
                        Localization.getString(StrCat.LootTips, "Blessed"), name);
                if(isCursed())
                    return Localization.getString(StrCat.ItemNames, "PrefixedItem",
                        Localization.getString(StrCat.LootTips, "Cursed"), name);
            }
            else if(isInspected() && isCursed())
                return Localization.getString(StrCat.ItemNames, "PrefixedItem",
                    Localization.getString(StrCat.LootTips, "Cursed"), name);

            // Reached only when no Blessed or Cursed prefix has returned, so Worn is added only to
            // names without one of those prefixes.
            if(isDamaged())
                return Localization.getString(StrCat.ItemNames, "PrefixedItem",
                    Localization.getString(StrCat.LootTips, "Worn"), name);

            return name;
        }

        /// <summary>
        /// Shirts and hoods always use fixed text and ignore any description set on the item. Among
        /// them, the HELMET flag rather than HOOD selects the hood text. Other pieces prefer the
        /// item's own description and fall back on the HELMET flag to choose between helmet and
        /// armour text.
        /// </summary>
        public override string getDesc() {
            if(isShirtOrHood()) {
                if(isHelmet())
                    return Localization.getString(StrCat.ArmourDescs, "HoodDesc");
                return Localization.getString(StrCat.ArmourDescs, "ShirtDesc");
            }
            // If the base description is null, the generic helmet or armour text below is used.
            if(base.getDesc() != null)
                return base.getDesc();
            if(isHelmet())
                return Localization.getString(StrCat.ArmourDescs, "HelmetDesc");
            return Localization.getString(StrCat.ArmourDescs, "ArmourDesc");
        }

        public int getEquipImage() {
            return equipImage;
        }
        /// <summary>
        /// The setters below never store a negative value here, but fromXMLNode assigns parsed
        /// values directly.
        /// </summary>
        public int getMaxDodgeModifier() {
            return maxDodgeMod;
        }

        public int getMaxCastModifier() {
            return maxCastMod;
        }

        public int getWeightModifier() {
            return weightMod;
        }

        ///<summary>Gets the bytes corresponding to the different enchants.
        ///(8-strength, 4-stamina, 2-charisma, 1-agility, ...).</summary>
        public long getEnchant() {
            return enchant;
        }

        /// <summary>
        /// Each primary-stat getter tests one bit and yields 0 or 1, so an enchant adds at most one
        /// point per stat. Example: mask 12 (8 + 4) gives strength 1, stamina 1, charisma 0 and
        /// agility 0.
        /// </summary>
        public int getStrength() {
            return ((enchant & 8L) > 0) ? 1 : 0;
        }
        /// <summary>
        /// Agility reads the lowest bit (1).
        /// </summary>
        public int getAgility() {
            return ((enchant & 1L) > 0) ? 1 : 0;
        }
        /// <summary>
        /// Stamina reads bit value 4.
        /// </summary>
        public int getStamina() {
            return ((enchant & 4L) > 0) ? 1 : 0;
        }
        /// <summary>
        /// Charisma reads bit value 2.
        /// </summary>
        public int getCharisma() {
            return ((enchant & 2L) > 0) ? 1 : 0;
        }

        /// <summary>
        /// Applies to critical hits only on pieces flagged HELMET and to normal hits only on pieces
        /// flagged ARMOUR; in every other case the result is 0. The enchant bit raises the value by
        /// 2. Example: body armour with resistance 3 and the bit set returns 5 on a normal hit, but
        /// 0 on a critical hit unless it also has HELMET.
        /// </summary>
        public int getPhysicalResistance(bool critical) {
            if((critical && getProperty(HELMET)) || (!critical && getProperty(ARMOUR)))
                if((enchant & WIELDABLE) > 0)
                    return resistance + 2;
                else
                    return resistance;
            return 0;
        }

        /// <summary>
        /// All five elemental resistances share the single chromatic value and the same
        /// helmet/armour gating, and each adds 2 only when its own enchant bit is set. Example:
        /// chromatic 2 with only the BURNABLE bit, on a normal hit to body armour, gives poison 4
        /// while disease, fire, frost and shock stay at 2.
        /// </summary>
        public int getDiseaseResistance(bool critical) {
            if((critical && getProperty(HELMET)) || (!critical && getProperty(ARMOUR)))
                if((enchant & UNBREAKABLE) > 0)
                    return chromatic + 2;
                else
                    return chromatic;
            return 0;
        }
        /// <summary>
        /// Same pattern as disease resistance, keyed on the BURNABLE bit.
        /// </summary>
        public int getPoisonResistance(bool critical) {
            if((critical && getProperty(HELMET)) || (!critical && getProperty(ARMOUR)))
                if((enchant & BURNABLE) > 0)
                    return chromatic + 2;
                else
                    return chromatic;
            return 0;
        }
        /// <summary>
        /// Same pattern, keyed on the FREEZABLE bit.
        /// </summary>
        public int getFireResistance(bool critical) {
            if((critical && getProperty(HELMET)) || (!critical && getProperty(ARMOUR)))
                if((enchant & FREEZABLE) > 0)
                    return chromatic + 2;
                else
                    return chromatic;
            return 0;
        }
        /// <summary>
        /// Same pattern, keyed on the SHOCKABLE bit.
        /// </summary>
        public int getFrostResistance(bool critical) {
            if((critical && getProperty(HELMET)) || (!critical && getProperty(ARMOUR)))
                if((enchant & SHOCKABLE) > 0)
                    return chromatic + 2;
                else
                    return chromatic;
            return 0;
        }
        /// <summary>
        /// Same pattern, keyed on the DECURSABLE bit.
        /// </summary>
        public int getShockResistance(bool critical) {
            if((critical && getProperty(HELMET)) || (!critical && getProperty(ARMOUR)))
                if((enchant & DECURSABLE) > 0)
                    return chromatic + 2;
                else
                    return chromatic;
            return 0;
        }

        /// <summary>
        /// Each of these returns 0 or 1 from a single enchant bit. They ignore the kind flags, so
        /// helmets and body armour contribute alike.
        /// </summary>
        public int getHealthMultiplier() {
            return ((enchant & SHOOTABLE) > 0) ? 1 : 0;
        }
        /// <summary>
        /// Reads the READABLE bit of the enchant mask.
        /// </summary>
        public int getEnergyModifier() {
            return ((enchant & READABLE) > 0) ? 1 : 0;
        }

        /// <summary>
        /// Reads the STACKABLE bit of the enchant mask.
        /// </summary>
        public int getLuckModifier() {
            return ((enchant & STACKABLE) > 0) ? 1 : 0;
        }

        /// <summary>
        /// Reads the THROWABLE bit of the enchant mask.
        /// </summary>
        public int getLightRadius() {
            return ((enchant & THROWABLE) > 0) ? 1 : 0;
        }
        /// <summary>
        /// Always 0: no enchant bit affects the search radius.
        /// </summary>
        public int getSearchRadius() {
            return 0;
        }

        /// <summary>
        /// Each kind setter passes exactly one flag to setProperty. Nothing in this class clears
        /// the other kind flags, so a piece given both HELMET and ARMOUR passes both resistance
        /// gates.
        /// </summary>
        public void setArmour(bool state) {
            setProperty(ARMOUR, state);
        }
        public void setHelmet(bool state) {
            setProperty(HELMET, state);
        }
        public void setClosed(bool state) {
            setProperty(CLOSED, state);
        }
        public void setShirt(bool state) {
            setProperty(SHIRT, state);
        }
        public void setHood(bool state) {
            setProperty(HOOD, state);
        }

        public void setEquipImage(int equipImage) {
            this.equipImage = equipImage;
        }
        /// <summary>
        /// Physical and chromatic resistance accept any value, negatives included. Non-positive
        /// values are dropped on save.
        /// </summary>
        public void setPhysicalResistance(int resistance) {
            this.resistance = resistance;
        }
        public void setChromaticResistance(int chromatic) {
            this.chromatic = chromatic;
        }
        /// <summary>
        /// A negative argument is ignored and the previous value kept; e.g. setMaxDodgeModifier(-1)
        /// after 4 leaves 4.
        /// </summary>
        public void setMaxDodgeModifier(int maxDodgeMod) {
            if(maxDodgeMod >= 0)
                this.maxDodgeMod = maxDodgeMod;
        }
        /// <summary>
        /// Same rule as the dodge modifier: a negative argument is ignored and the previous value
        /// kept.
        /// </summary>
        public void setMaxCastModifier(int maxCastMod) {
            if(maxCastMod >= 0)
                this.maxCastMod = maxCastMod;
        }
        /// <summary>
        /// Same rule: a negative argument is ignored and the previous value kept.
        /// </summary>
        public void setWeightModifier(int weightMod) {
            if(weightMod >= 0)
                this.weightMod = weightMod;
        }
        /// <summary>
        /// Stores the mask unchanged. The stat getters read single bits, and Enchants derives the
        /// count and name parts from the whole mask.
        /// </summary>
        public void setEnchant(long enchant) {
            this.enchant = enchant;
        }

        /// <summary>
        /// Each line fills a localized format string with one number, and the lines are joined by
        /// newlines. Shirts and hoods list only the dodge and cast modifiers. Other pieces list
        /// physical and chromatic resistance plus both modifiers, and add a weight line only when
        /// weightMod is positive.
        /// </summary>
        public override string getLootTipString() {
            if(isShirtOrHood())
                return Localization.getString(StrCat.LootTips, "Max Dodge Modifier: %d",
                    maxDodgeMod) + '\n' +
                Localization.getString(StrCat.LootTips, "Max Cast Modifier: %d",
                    maxCastMod);
            // The weight line shows the negated value; e.g. Chain Armour with weightMod 2 reads
            // -2.
            if(weightMod > 0)
                return Localization.getString(StrCat.LootTips, "Physical Resistance: %d",
                        resistance) + '\n' +
                    Localization.getString(StrCat.LootTips, "Chromatic Resistance: %d",
                        chromatic) + '\n' +
                    Localization.getString(StrCat.LootTips, "Max Dodge Modifier: %d",
                        maxDodgeMod) + '\n' +
                    Localization.getString(StrCat.LootTips, "Max Cast Modifier: %d",
                        maxCastMod) + '\n' +
                    Localization.getString(StrCat.LootTips, "Weight Modifier: %d",
                        -weightMod);
            return Localization.getString(StrCat.LootTips, "Physical Resistance: %d",
                    resistance) + '\n' +
                Localization.getString(StrCat.LootTips, "Chromatic Resistance: %d",
                    chromatic) + '\n' +
                Localization.getString(StrCat.LootTips, "Max Dodge Modifier: %d",
                    maxDodgeMod) + '\n' +
                Localization.getString(StrCat.LootTips, "Max Cast Modifier: %d",
                    maxCastMod);
        }

        /// <summary>
        /// A legendary effect can be added only once. The item must have none yet, must be
        /// unbreakable, and the DRAIN_THE_SWAMP challenge must be completed.
        /// </summary>
        public bool canInbueLegendaryEffect() {
            return effect == 0 && isUnbreakable()
                && Achievements.isCompleted(Challenge.DRAIN_THE_SWAMP);
        }
        /// <summary>
        /// Returns null for items without an effect, so callers can tell that case apart from a
        /// named effect.
        /// </summary>
        public string getLegendaryEffectName() {
            if(effect > 0)
                return Localization.getString(StrCat.LegendaryNames, LEGENDARIES[effect]);
            return null;
        }
        /// <summary>
        /// Has no effect check: with effect 0 it looks up the key stored at LEGENDARIES[0].
        /// </summary>
        public string getLegendaryEffectDesc() {
            return Localization.getString(StrCat.LegendaryDescs, LEGENDARIES[effect]);
        }

        /// <summary>
        /// The effect &gt; 0 guard stops entry 0 from ever matching a name.
        /// </summary>
        public bool hasLegendaryEffect(string name) {
            return effect > 0 && LEGENDARIES[effect].CompareTo(name) == 0;
        }
        /// <summary>
        /// A null or unknown name sets effect to 0 and clears any existing effect. The first match
        /// from index 1 wins; e.g. "Second Chance" resolves to 1.
        /// </summary>
        public void setLegendaryEffect(string name) {
            int effect = 0;
            if(name != null)
                for(int i = 1; i < LEGENDARIES.Length; i++)
                    if(LEGENDARIES[i].CompareTo(name) == 0) {
                        effect = i;
                        break;
                    }
            this.effect = effect;
        }

        public int getCooldown() {
            return cooldown;
        }
        /// <summary>
        /// Negative input is clamped to 0 rather than ignored, unlike the modifier setters.
        /// </summary>
        public void setCooldown(int cooldown) {
            this.cooldown = cooldown >= 0 ? cooldown : 0;
        }

        ///<summary>Creates a list of all armour.</summary>
        public static XMLTree createArmourList() {
            XMLTree ret;
            // The list root carries its own name and probability attributes, and each armour below
            // becomes one child element, in the order appended.
            XMLTree list = new XMLTree("<list name=\"Armour list\" probability=\"16\"/>");

            // Each entry follows one recipe: a fresh default instance, setters for name, icon,
            // equip image, probability, size, property flags, cost, resistances and modifiers,
            // then its serialized root is appended. Because toXMLTree omits values that are not
            // positive, zero calls such as setWeightModifier(0) produce no attribute.
            Armour armour = null;
            // Entries #0 to #4 form the basic body armour series. Physical resistance rises from 1
            // to 5 while probability falls from 10 to 2, dodge and cast modifiers fall from 4 to
            // 0, and weight rises from 0 to 3.
            armour = new Armour();  // #0
            armour.setName("Padded Armour");
            armour.setImageIndex(208);
            armour.setEquipImage(20);
            armour.setProbability(10);
            armour.setSize(2, 2);
            // Every ordinary entry ORs this same extra bit onto its kind flag. The royal and
            // Nurse's Shirt entries use 0x10001000L instead.
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(25);
            armour.setPhysicalResistance(1);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(4);
            armour.setWeightModifier(0);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #1
            armour.setName("Leather Armour");
            armour.setImageIndex(210);
            armour.setEquipImage(21);
            armour.setProbability(8);
            armour.setSize(2, 2);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(50);
            armour.setPhysicalResistance(2);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(3);
            armour.setMaxCastModifier(3);
            armour.setWeightModifier(0);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            // Studded Armour is the first in the series with a weight modifier, so its serialized
            // entry gains a weightmod attribute.
            armour = new Armour();  // #2
            armour.setName("Studded Armour");
            armour.setImageIndex(212);
            armour.setEquipImage(22);
            armour.setProbability(6);
            armour.setSize(2, 2);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(100);
            armour.setPhysicalResistance(3);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(2);
            armour.setMaxCastModifier(2);
            armour.setWeightModifier(1);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            // From Chain Armour on, body armour passes size (2, 3) instead of (2, 2).
            armour = new Armour();  // #3
            armour.setName("Chain Armour");
            armour.setImageIndex(64);
            armour.setEquipImage(23);
            armour.setProbability(4);
            armour.setSize(2, 3);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(150);
            armour.setPhysicalResistance(4);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(1);
            armour.setMaxCastModifier(1);
            armour.setWeightModifier(2);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #4
            armour.setName("Plate Armour");
            armour.setImageIndex(66);
            armour.setEquipImage(24);
            armour.setProbability(2);
            armour.setSize(2, 3);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(200);
            armour.setPhysicalResistance(5);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(0);
            armour.setMaxCastModifier(0);
            armour.setWeightModifier(3);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            // Robes #5 to #10 share zero physical resistance, chromatic 1, dodge 4, cast 5, cost
            // 100 and probability 1. They differ only in name and images.
            armour = new Armour();  // #5
            armour.setName("Celestial Robe");
            armour.setImageIndex(72);
            armour.setEquipImage(30);
            armour.setProbability(1);
            armour.setSize(2, 3);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(100);
            // Zero physical resistance is not written, so a robe's entry has no resistance
            // attribute.
            armour.setPhysicalResistance(0);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(5);
            armour.setWeightModifier(0);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #6
            armour.setName("Draconic Robe");
            armour.setImageIndex(74);
            armour.setEquipImage(31);
            armour.setProbability(1);
            armour.setSize(2, 3);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(100);
            armour.setPhysicalResistance(0);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(5);
            armour.setWeightModifier(0);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #7
            armour.setName("Infernal Robe");
            armour.setImageIndex(76);
            armour.setEquipImage(32);
            armour.setProbability(1);
            armour.setSize(2, 3);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(100);
            armour.setPhysicalResistance(0);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(5);
            armour.setWeightModifier(0);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #8
            armour.setName("Arcane Robe");
            armour.setImageIndex(78);
            armour.setEquipImage(33);
            armour.setProbability(1);
            armour.setSize(2, 3);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(100);
            armour.setPhysicalResistance(0);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(5);
            armour.setWeightModifier(0);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            // The heritage attribute is added after serialization, on the last child just
            // appended, so it must directly follow the matching addChild. The Arcane, Bestial and
            // Abyssal robes get 77, 78 and 79 respectively.
            list.getRoot().getLastChild().addAttribute(
                "heritage", "" + 77);
            armour = new Armour();  // #9
            armour.setName("Bestial Robe");
            armour.setImageIndex(80);
            armour.setEquipImage(34);
            armour.setProbability(1);
            armour.setSize(2, 3);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(100);
            armour.setPhysicalResistance(0);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(5);
            armour.setWeightModifier(0);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            list.getRoot().getLastChild().addAttribute(
                "heritage", "" + 78);
            armour = new Armour();  // #10
            armour.setName("Abyssal Robe");
            armour.setImageIndex(82);
            armour.setEquipImage(35);
            armour.setProbability(1);
            armour.setSize(2, 3);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(100);
            armour.setPhysicalResistance(0);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(5);
            armour.setWeightModifier(0);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            list.getRoot().getLastChild().addAttribute(
                "heritage", "" + 79);
            // These five body armours are added only while Singletons.THE_HOARD is set, so the
            // list's length and order depend on that flag at the time of the call.
            if(Singletons.THE_HOARD) {
                armour = new Armour();  // #11
                armour.setName("Winter Armour");
                armour.setImageIndex(214);
                armour.setEquipImage(25);
                armour.setProbability(1);
                armour.setSize(2, 2);
                armour.setProperties(ARMOUR | 0x10000000L);
                armour.setBaseCost(40);
                armour.setPhysicalResistance(1);
                armour.setChromaticResistance(2);
                armour.setMaxDodgeModifier(4);
                armour.setMaxCastModifier(4);
                armour.setWeightModifier(0);
                list.getRoot().addChild(armour.toXMLTree().getRoot());
                armour = new Armour();  // #12
                armour.setName("Dragonhide Armour");
                armour.setImageIndex(216);
                armour.setEquipImage(26);
                armour.setProbability(1);
                armour.setSize(2, 2);
                armour.setProperties(ARMOUR | 0x10000000L);
                armour.setBaseCost(140);
                armour.setPhysicalResistance(2);
                armour.setChromaticResistance(1);
                armour.setMaxDodgeModifier(4);
                armour.setMaxCastModifier(3);
                armour.setWeightModifier(0);
                list.getRoot().addChild(armour.toXMLTree().getRoot());
                armour = new Armour();  // #13
                armour.setName("Bloodrage Armour");
                armour.setImageIndex(218);
                armour.setEquipImage(27);
                armour.setProbability(1);
                armour.setSize(2, 2);
                armour.setProperties(ARMOUR | 0x10000000L);
                armour.setBaseCost(280);
                armour.setPhysicalResistance(3);
                armour.setChromaticResistance(2);
                armour.setMaxDodgeModifier(3);
                armour.setMaxCastModifier(2);
                armour.setWeightModifier(1);
                list.getRoot().addChild(armour.toXMLTree().getRoot());
                armour = new Armour();  // #14
                armour.setName("Blackthorn Armour");
                armour.setImageIndex(68);
                armour.setEquipImage(28);
                armour.setProbability(1);
                armour.setSize(2, 3);
                armour.setProperties(ARMOUR | 0x10000000L);
                armour.setBaseCost(420);
                armour.setPhysicalResistance(4);
                armour.setChromaticResistance(2);
                armour.setMaxDodgeModifier(2);
                armour.setMaxCastModifier(1);
                armour.setWeightModifier(2);
                list.getRoot().addChild(armour.toXMLTree().getRoot());
                armour = new Armour();  // #15
                armour.setName("Ebonheart Armour");
                armour.setImageIndex(70);
                armour.setEquipImage(29);
                armour.setProbability(1);
                armour.setSize(2, 3);
                armour.setProperties(ARMOUR | 0x10000000L);
                armour.setBaseCost(560);
                armour.setPhysicalResistance(5);
                armour.setChromaticResistance(2);
                armour.setMaxDodgeModifier(1);
                armour.setMaxCastModifier(0);
                armour.setWeightModifier(3);
                list.getRoot().addChild(armour.toXMLTree().getRoot());
            }
            // Helmet entries never call setWeightModifier, so weightMod stays 0 and no weightmod
            // attribute is written. Caps #16 to #19 carry only HELMET and pass size (2, 1).
            armour = new Armour();  // #16
            armour.setName("Padded Cap");
            armour.setImageIndex(428);
            armour.setEquipImage(0);
            armour.setProbability(10);
            armour.setSize(2, 1);
            armour.setProperties(HELMET | 0x10000000L);
            armour.setBaseCost(20);
            armour.setPhysicalResistance(1);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(4);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #17
            armour.setName("Leather Cap");
            armour.setImageIndex(430);
            armour.setEquipImage(1);
            armour.setProbability(10);
            armour.setSize(2, 1);
            armour.setProperties(HELMET | 0x10000000L);
            armour.setBaseCost(20);
            armour.setPhysicalResistance(1);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(4);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #18
            armour.setName("Studded Cap");
            armour.setImageIndex(444);
            armour.setEquipImage(2);
            armour.setProbability(8);
            armour.setSize(2, 1);
            armour.setProperties(HELMET | 0x10000000L);
            armour.setBaseCost(40);
            armour.setPhysicalResistance(2);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(3);
            armour.setMaxCastModifier(3);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #19
            armour.setName("Plate Cap");
            armour.setImageIndex(446);
            armour.setEquipImage(3);
            armour.setProbability(6);
            armour.setSize(2, 1);
            armour.setProperties(HELMET | 0x10000000L);
            armour.setBaseCost(60);
            armour.setPhysicalResistance(3);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(2);
            armour.setMaxCastModifier(3);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            // From Leather Helm on, helmets add the CLOSED flag and pass size (2, 2).
            armour = new Armour();  // #20
            armour.setName("Leather Helm");
            armour.setImageIndex(224);
            armour.setEquipImage(4);
            armour.setProbability(8);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(40);
            armour.setPhysicalResistance(2);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(3);
            armour.setMaxCastModifier(2);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #21
            armour.setName("Studded Helm");
            armour.setImageIndex(226);
            armour.setEquipImage(5);
            armour.setProbability(6);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(70);
            armour.setPhysicalResistance(3);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(2);
            armour.setMaxCastModifier(2);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #22
            armour.setName("Chain Helm");
            armour.setImageIndex(228);
            armour.setEquipImage(6);
            armour.setProbability(4);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(100);
            armour.setPhysicalResistance(4);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(1);
            armour.setMaxCastModifier(1);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #23
            armour.setName("Plate Helm");
            armour.setImageIndex(230);
            armour.setEquipImage(7);
            armour.setProbability(2);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(150);
            armour.setPhysicalResistance(5);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(0);
            armour.setMaxCastModifier(0);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            // Cowls #24 to #29 copy the robes' stats at half the cost.
            armour = new Armour();  // #24
            armour.setName("Celestial Cowl");
            armour.setImageIndex(242);
            armour.setEquipImage(13);
            armour.setProbability(1);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(50);
            armour.setPhysicalResistance(0);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(5);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #25
            armour.setName("Draconic Cowl");
            armour.setImageIndex(244);
            armour.setEquipImage(14);
            armour.setProbability(1);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(50);
            armour.setPhysicalResistance(0);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(5);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #26
            armour.setName("Infernal Cowl");
            armour.setImageIndex(246);
            armour.setEquipImage(15);
            armour.setProbability(1);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(50);
            armour.setPhysicalResistance(0);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(5);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #27
            armour.setName("Arcane Cowl");
            armour.setImageIndex(248);
            armour.setEquipImage(16);
            armour.setProbability(1);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(50);
            armour.setPhysicalResistance(0);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(5);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            // As with the robes, the heritage attribute goes on the Arcane, Bestial and Abyssal
            // entries just appended.
            list.getRoot().getLastChild().addAttribute(
                "heritage", "" + 77);
            armour = new Armour();  // #28
            armour.setName("Bestial Cowl");
            armour.setImageIndex(250);
            armour.setEquipImage(17);
            armour.setProbability(1);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(50);
            armour.setPhysicalResistance(0);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(5);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            list.getRoot().getLastChild().addAttribute(
                "heritage", "" + 78);
            armour = new Armour();  // #29
            armour.setName("Abyssal Cowl");
            armour.setImageIndex(252);
            armour.setEquipImage(18);
            armour.setProbability(1);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(50);
            armour.setPhysicalResistance(0);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(5);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            list.getRoot().getLastChild().addAttribute(
                "heritage", "" + 79);
            // The THE_HOARD helmet set mirrors the body armour set above, with lower costs.
            if(Singletons.THE_HOARD) {
                armour = new Armour();  // #30
                armour.setName("Winter Helm");
                armour.setImageIndex(232);
                armour.setEquipImage(8);
                armour.setProbability(1);
                armour.setSize(2, 2);
                armour.setProperties(HELMET | CLOSED | 0x10000000L);
                armour.setBaseCost(40);
                armour.setPhysicalResistance(1);
                armour.setChromaticResistance(2);
                armour.setMaxDodgeModifier(4);
                armour.setMaxCastModifier(3);
                list.getRoot().addChild(armour.toXMLTree().getRoot());
                armour = new Armour();  // #31
                armour.setName("Dragonhide Helm");
                armour.setImageIndex(234);
                armour.setEquipImage(9);
                armour.setProbability(1);
                armour.setSize(2, 2);
                armour.setProperties(HELMET | CLOSED | 0x10000000L);
                armour.setBaseCost(120);
                armour.setPhysicalResistance(2);
                armour.setChromaticResistance(1);
                armour.setMaxDodgeModifier(4);
                armour.setMaxCastModifier(3);
                list.getRoot().addChild(armour.toXMLTree().getRoot());
                armour = new Armour();  // #32
                armour.setName("Bloodrage Helm");
                armour.setImageIndex(236);
                armour.setEquipImage(10);
                armour.setProbability(1);
                armour.setSize(2, 2);
                armour.setProperties(HELMET | CLOSED | 0x10000000L);
                armour.setBaseCost(200);
                armour.setPhysicalResistance(3);
                armour.setChromaticResistance(2);
                armour.setMaxDodgeModifier(3);
                armour.setMaxCastModifier(2);
                list.getRoot().addChild(armour.toXMLTree().getRoot());
                armour = new Armour();  // #33
                armour.setName("Blackthorn Helm");
                armour.setImageIndex(238);
                armour.setEquipImage(11);
                armour.setProbability(1);
                armour.setSize(2, 2);
                armour.setProperties(HELMET | CLOSED | 0x10000000L);
                armour.setBaseCost(280);
                armour.setPhysicalResistance(4);
                armour.setChromaticResistance(2);
                armour.setMaxDodgeModifier(2);
                armour.setMaxCastModifier(1);
                list.getRoot().addChild(armour.toXMLTree().getRoot());
                armour = new Armour();  // #34
                armour.setName("Ebonheart Helm");
                armour.setImageIndex(240);
                armour.setEquipImage(12);
                armour.setProbability(1);
                armour.setSize(2, 2);
                armour.setProperties(HELMET | CLOSED | 0x10000000L);
                armour.setBaseCost(420);
                armour.setPhysicalResistance(5);
                armour.setChromaticResistance(2);
                armour.setMaxDodgeModifier(1);
                armour.setMaxCastModifier(0);
                list.getRoot().addChild(armour.toXMLTree().getRoot());
            }

            // The Fine entries reuse the icons and equip images of the base pieces, pass
            // probability 0, and get a slightly better dodge or cast modifier at a higher cost.
            // Example: Fine Padded Armour raises max dodge from 4 to 5 and cost from 25 to 35.
            armour = new Armour();  // #35
            armour.setName("Fine Padded Armour");
            armour.setImageIndex(208);
            armour.setEquipImage(20);
            armour.setProbability(0);
            armour.setSize(2, 2);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(35);
            armour.setPhysicalResistance(1);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(5);
            armour.setMaxCastModifier(4);
            armour.setWeightModifier(0);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #36
            armour.setName("Fine Leather Armour");
            armour.setImageIndex(210);
            armour.setEquipImage(21);
            armour.setProbability(0);
            armour.setSize(2, 2);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(70);
            armour.setPhysicalResistance(2);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(3);
            armour.setWeightModifier(0);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #37
            armour.setName("Fine Studded Armour");
            armour.setImageIndex(212);
            armour.setEquipImage(22);
            armour.setProbability(0);
            armour.setSize(2, 2);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(140);
            armour.setPhysicalResistance(3);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(3);
            armour.setMaxCastModifier(2);
            armour.setWeightModifier(1);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #38
            armour.setName("Fine Chain Armour");
            armour.setImageIndex(64);
            armour.setEquipImage(23);
            armour.setProbability(0);
            armour.setSize(2, 3);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(210);
            armour.setPhysicalResistance(4);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(2);
            armour.setMaxCastModifier(1);
            armour.setWeightModifier(2);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #39
            armour.setName("Fine Plate Armour");
            armour.setImageIndex(66);
            armour.setEquipImage(24);
            armour.setProbability(0);
            armour.setSize(2, 3);
            armour.setProperties(ARMOUR | 0x10000000L);
            armour.setBaseCost(280);
            armour.setPhysicalResistance(5);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(1);
            armour.setMaxCastModifier(0);
            armour.setWeightModifier(3);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            // Fine caps: the same pattern applied to the open caps, raising dodge by 1.
            armour = new Armour();  // #40
            armour.setName("Fine Padded Cap");
            armour.setImageIndex(428);
            armour.setEquipImage(0);
            armour.setProbability(0);
            armour.setSize(2, 1);
            armour.setProperties(HELMET | 0x10000000L);
            armour.setBaseCost(30);
            armour.setPhysicalResistance(1);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(5);
            armour.setMaxCastModifier(4);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #41
            armour.setName("Fine Leather Cap");
            armour.setImageIndex(430);
            armour.setEquipImage(1);
            armour.setProbability(0);
            armour.setSize(2, 1);
            armour.setProperties(HELMET | 0x10000000L);
            armour.setBaseCost(30);
            armour.setPhysicalResistance(1);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(5);
            armour.setMaxCastModifier(4);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #42
            armour.setName("Fine Studded Cap");
            armour.setImageIndex(444);
            armour.setEquipImage(2);
            armour.setProbability(0);
            armour.setSize(2, 1);
            armour.setProperties(HELMET | 0x10000000L);
            armour.setBaseCost(60);
            armour.setPhysicalResistance(2);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(3);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #43
            armour.setName("Fine Plate Cap");
            armour.setImageIndex(446);
            armour.setEquipImage(3);
            armour.setProbability(0);
            armour.setSize(2, 1);
            armour.setProperties(HELMET | 0x10000000L);
            armour.setBaseCost(85);
            armour.setPhysicalResistance(3);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(3);
            armour.setMaxCastModifier(3);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            // Fine closed helms: dodge is raised by 1 and cost by about 40 to 50 percent.
            armour = new Armour();  // #44
            armour.setName("Fine Leather Helm");
            armour.setImageIndex(224);
            armour.setEquipImage(4);
            armour.setProbability(0);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(60);
            armour.setPhysicalResistance(2);
            armour.setChromaticResistance(1);
            armour.setMaxDodgeModifier(4);
            armour.setMaxCastModifier(2);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #45
            armour.setName("Fine Studded Helm");
            armour.setImageIndex(226);
            armour.setEquipImage(5);
            armour.setProbability(0);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(100);
            armour.setPhysicalResistance(3);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(3);
            armour.setMaxCastModifier(2);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #46
            armour.setName("Fine Chain Helm");
            armour.setImageIndex(228);
            armour.setEquipImage(6);
            armour.setProbability(0);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(140);
            armour.setPhysicalResistance(4);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(2);
            armour.setMaxCastModifier(1);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #47
            armour.setName("Fine Plate Helm");
            armour.setImageIndex(230);
            armour.setEquipImage(7);
            armour.setProbability(0);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10000000L);
            armour.setBaseCost(210);
            armour.setPhysicalResistance(5);
            armour.setChromaticResistance(2);
            armour.setMaxDodgeModifier(1);
            armour.setMaxCastModifier(0);
            list.getRoot().addChild(armour.toXMLTree().getRoot());

            // The royal pieces combine top physical resistance with chromatic 3 and moderate
            // modifiers. They also set an enchant mask directly, which is serialized because it is
            // positive.
            armour = new Armour();  // #48
            armour.setName("Royal Armour");
            armour.setImageIndex(84);
            armour.setEquipImage(36);
            armour.setProbability(0);
            armour.setSize(2, 3);
            armour.setProperties(ARMOUR | 0x10001000L);
            armour.setEnchant(557842432L);
            armour.setBaseCost(500);
            armour.setPhysicalResistance(5);
            armour.setChromaticResistance(3);
            armour.setMaxDodgeModifier(3);
            armour.setMaxCastModifier(3);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            armour = new Armour();  // #49
            armour.setName("Royal Helm");
            armour.setImageIndex(254);
            armour.setEquipImage(19);
            armour.setProbability(0);
            armour.setSize(2, 2);
            armour.setProperties(HELMET | CLOSED | 0x10001000L);
            armour.setEnchant(562036736L);
            armour.setBaseCost(350);
            armour.setPhysicalResistance(5);
            armour.setChromaticResistance(3);
            armour.setMaxDodgeModifier(3);
            armour.setMaxCastModifier(3);
            list.getRoot().addChild(armour.toXMLTree().getRoot());
            // Added only while Singletons.BLOODLINES is set. Its properties hold ARMOUR rather
            // than SHIRT or HOOD, so getDesc does not take the fixed shirt text and can use the
            // description set on the next line. No resistances are set, so both stay 0 and are
            // omitted from the entry.
            if(Singletons.BLOODLINES) {
                armour = new Armour();  // #50
                armour.setName("Nurse's Shirt");
                armour.setDesc(Localization.getString(StrCat.ArmourDescs, "Nurse's Shirt"));
                armour.setImageIndex(259);
                armour.setEquipImage(40);
                armour.setProbability(0);
                armour.setSize(2, 2);
                armour.setProperties(ARMOUR | 0x10001000L);
                armour.setEnchant(293601280L);
                armour.setBaseCost(100);
                armour.setMaxDodgeModifier(5);
                armour.setMaxCastModifier(5);
                // The blessed, identified and unbreakable states and the legendary effect are all
                // set before serialization. The effect resolves to index 1 and is written as a
                // string, so changes made to the armour after the addChild call would not reach
                // the appended element.
                armour.setBlessed(true);
                armour.setIdentified(true);
                armour.setUnbreakable(true);
                armour.setLegendaryEffect("Second Chance");
                list.getRoot().addChild(armour.toXMLTree().getRoot());
            }
            // Returns the list tree whose root now holds every appended entry.
            ret = list;
            return ret;
        }
    }
}
