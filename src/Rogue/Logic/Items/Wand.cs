/*
 * Models a wand item whose state is an effect id, a mastery level and a charge count, and turns
 * that state into XML, display names, descriptions, prices and charge use. Charge limits depend on
 * the effect, so the effect must be set before charges are assigned. Whether the player knows the
 * effect or has identified the wand decides how much the name and description reveal. Using and
 * recharging a charge act on the shared player and combat log, writing messages only when the
 * acting creature is the player. A static builder turns every wand effect into a template wand
 * inside one XML list.
 */
using System;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Creatures;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Items; 

public class Wand : Item {
    /// <summary>
    /// Range enforced by setMastery; the novice, adept and master checks split it into 0-1, 2-3 and
    /// 4-5.
    /// </summary>
    public const int MIN_MASTERY = 0;
    public const int MAX_MASTERY = 5;
    
    /// <summary>
    /// Effect id compared against the Wands constants and used as the key for the player's wand
    /// knowledge.
    /// </summary>
    private long effect;
    /// <summary>
    /// Charges stay between 0 and getMaxCharges() when set through setCharges or recharge.
    /// </summary>
    private int mastery, charges;
    
    public Wand() : base(ItemType.Wand) { }
    
    /// <summary>
    /// Copies the three wand fields on top of whatever the base copy constructor carries over.
    /// </summary>
    public Wand(Wand wand) : base(wand) {
        effect = wand.effect;
        mastery = wand.mastery;
        charges = wand.charges;
    }
    
    public Wand(XMLNode? node) : base(ItemType.Wand) {
        fromXMLNode(node);
    }
    
    public override Item duplicate() {
        return new Wand(this);
    }

    /// <summary>
    /// Effect is always written, but mastery and charges only when positive, so a zero value is
    /// left out and reads back as the field's default.
    /// </summary>
    public override XMLTree toXMLTree() {
        XMLTree tree = base.toXMLTree();
        tree.getRoot().addAttribute("effect", effect.ToString());
        if (mastery > 0) {
            tree.getRoot().addAttribute("mastery", mastery.ToString());
        }
        if (charges > 0) {
            tree.getRoot().addAttribute("charges", charges.ToString());
        }
        return tree;
    }
    
    /// <summary>
    /// Effect is read before charges because setCharges clamps against getMaxCharges(), which
    /// depends on the effect; a missing attribute leaves its field unchanged.
    /// </summary>
    public override void fromXMLNode(XMLNode? node) {
        base.fromXMLNode(node);
        if (node != null) {
            if (node.getAttribute("effect") != null) {
                effect = node.getLongAttribute("effect");
            }
            if (node.getAttribute("mastery") != null) {
                mastery = node.getIntAttribute("mastery");
            }
            if (node.getAttribute("charges") != null) {
                setCharges(node.getIntAttribute("charges"));
            }
        }
    }

    public override string? getLocalizedName() {
        // The real wand name shows if the player knows this effect or the wand is identified;
        // otherwise the generic wand name is used.
        string itemName = Singletons.player.isWandKnown(effect) || isIdentified() ? Localization.getString(StrCat.WandNames, getName()): Localization.getString(StrCat.WandNames, "Wand");
        // An identified wand gets at most one prefix, chosen in order: depleted, blessed, cursed,
        // adept, master.
        if (isIdentified()) {
            if (charges == 0) {
                itemName = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Depleted"),
                    itemName);
            } else if (isBlessed()) {
                itemName = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Blessed"),
                    itemName);
            } else if (isCursed()) {
                itemName = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"),
                    itemName);
            } else if (isAdept()) {
                itemName = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Adept's"),
                    itemName);
            } else if (isMaster()) {
                itemName = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Master's"),
                    itemName);
            }
            // A tradable wand whose effect the player has not learned still gets the unidentified
            // suffix even though it is identified.
            if (isTradable() && !Singletons.player.isWandKnown(effect)) {
                return itemName + Localization.getString(StrCat.ItemNames, "Unidentified");
            } else {
                return itemName;
            }
        } else {
            // On an unidentified wand a known curse and depletion can both apply, with the
            // depleted prefix wrapped outermost.
            if (isInspected() && isCursed()) {
                itemName = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"),
                    itemName);
            }

            if (charges == 0) {
                itemName = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Depleted"),
                    itemName);
            }
        }

        return itemName;
    }
    
    /// <summary>
    /// A description set on the base item wins; otherwise the text depends on effect knowledge and
    /// then on the common literacy talent.
    /// </summary>
    public override string getDesc() {
        if (base.getDesc() != null) {
            return base.getDesc();
        }
        if (Singletons.player.isWandKnown(effect) || isIdentified()) {
            return Wands.getDesc(effect);
        }
        if (Singletons.player.isTalentKnown(Talents.LITERACY_COMMON)) {
            return Localization.getString(StrCat.WandDescs, "WandDescLiterate");
        }
        return Localization.getString(StrCat.WandDescs, "WandDesc");
    }
    
    public bool isNovice() {
        return mastery < 2;
    }
    
    public bool isAdept() {
        return mastery == 2 || mastery == 3;
    }
    
    public bool isMaster() {
        return mastery > 3;
    }
    
    public long getEffect() {
        return effect;
    }
    
    public int getMastery() {
        // A blessed wand reports full mastery whatever its stored level; the tier checks above
        // still use the stored value.
        return isBlessed() ? MAX_MASTERY : mastery;
    }
    
    public int getCharges() {
        return charges;
    }
    
    public int getMaxCharges() {
        // Effects not listed here get three charges; the effect value 4 shares the six-charge
        // limit with excavation and shifting.
        switch (effect) {
            case 4L:
            case Wands.EXCAVATION:
            case Wands.SHIFTING:
                return 6;
            case Wands.WISHING:
                return 1;
            default:
                return 3;
        }
    }
    
    /// <summary>
    /// Charges scale the base cost and mastery scales it again, e.g. a base of 100 with 3 charges
    /// and mastery 2 gives 100 × 1.4 × 1.5 = 210.
    /// </summary>
    public override int getBaseCost() {
        double cost = base.getBaseCost();
        switch (charges) {
            case 1:
                cost *= 1.0;
                break;
            case 2:
                cost *= 1.2;
                break;
            case 3:
                cost *= 1.4;
                break;
            case 4:
                cost *= 1.6;
                break;
            case 5:
                cost *= 1.8;
                break;
            case 6:
                cost *= 2.0;
                break;
            default:
                // Zero charges, or any count outside 1-6, replaces the cost with a flat 10 before
                // the mastery multiplier.
                cost = 10.0;
                break;
        }
        switch (mastery) {
            case 1:
                cost *= 1.2;
                break;
            case 2:
                cost *= 1.5;
                break;
            case 3:
                cost *= 1.9;
                break;
            case 4:
                cost *= 2.4;
                break;
            case 5:
                cost *= 3.0;
                break;
        }
        // The fractional part is truncated by the cast.
        return (int)cost;
    }
    
    public void setEffect(long effect) {
        this.effect = effect;
    }

    public void setMastery(int mastery) {
        if (mastery < MIN_MASTERY) {
            this.mastery = MIN_MASTERY;
        } else if (mastery > MAX_MASTERY) {
            this.mastery = MAX_MASTERY;
        } else {
            this.mastery = mastery;
        }
    }
    
    /// <summary>
    /// For example, a wishing wand (maximum 1) given 3 becomes 1, and -2 becomes 0 for any wand.
    /// </summary>
    public void setCharges(int charges) {
        int maxCharges = getMaxCharges();
        
        if (charges < 0) {
            this.charges = 0;
        } else if (charges > maxCharges) {
            this.charges = maxCharges;
        } else {
            this.charges = charges;
        }
    }
    
    /// <summary>
    /// Charge count is shown only once identified; unidentified wands give no tip.
    /// </summary>
    public override string getLootTipString() {
        if (isIdentified()) {
            return Localization.getString(StrCat.LootTips, "Charges: %d",
                charges);
        } else {
            return null;
        }
    }

    public void useCharge(Creature creature) {
        // An empty wand used by a creature with this bloodline costs ceil(D66 × maxHealth / 100)
        // health, e.g. a roll of 33 with 40 max health costs 14, and gains one charge that the
        // next block consumes.
        if (charges == 0 && creature.hasBloodline(Bloodlines.SPINAL_TAP)) {
            int damage = (int) Math.Ceiling((double) (Dice.rollD66() * creature.getMaxHealth()) / 100);
            creature.adjustHealth(-damage, creature.getID());
            charges = 1;
            if (creature == Singletons.player) {
                Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "The depleted wand taps into your life force.",
                    getTheName(false)), false);
                // Cause of death is recorded only when this health cost killed the player.
                if (Singletons.player.isDead()) {
                    Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_SPINAL_TAP,
                        Localization.getPronounString(Pronoun.He)));
                }
            }
        }
        
        if (creature != null && charges > 0) {
            // This local copy of the decremented count shadows the field and is only used for the
            // zero check below.
            int charges = --this.charges;
            if (charges == 0 && isBlessed()) {
                // A blessed wand that runs empty refills with D3 charges on a D6 roll of 5 or 6;
                // otherwise it keeps a single charge and loses its blessing.
                if (Dice.roll("D6") >= 5) {
                    this.charges = Dice.roll("D3");
                    if (creature == Singletons.player) {
                        Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "%s shimmers brightly for a second.",
                            getTheName(true)), false);
                        ParticleEffects.showRefillEffect(creature.getX(), creature.getY(), 500);
                    }
                } else {
                    this.charges = 1;
                    if (creature == Singletons.player) {
                        Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "%s has lost its blessing.",
                            getTheName(true)), false);
                    }
                    setBlessed(false);
                }
            }
        }
    }
    
    /// <summary>
    /// Adds charges up to the effect's maximum, e.g. 2 of 3 plus 5 gives 3, and returns true only
    /// if the wand was below maximum.
    /// </summary>
    public bool recharge(Creature creature, int charges) {
        if (creature != null && charges > 0) {
            int maxCharges = getMaxCharges();
            if (this.charges < maxCharges) {
                if (this.charges + charges > maxCharges) {
                    this.charges = maxCharges;
                } else {
                    this.charges += charges;
                }
                if (creature == Singletons.player) {
                    Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "%s shimmers brightly for a second.",
                        getTheName(true)), false);
                }
                return true;
            }    
        }
        // Shown for every failed recharge, including a null creature or a non-positive amount, not
        // only a full wand.
        if (creature == Singletons.player) {
            Singletons.combatLog.println(Localization.getString(StrCat.WandLogs, "%s has reached its maximum charges.",
                getTheName(true)), false);
        }
        return false;
    }

    /// <summary>
    /// Builds one template wand per entry of Wands, taking each effect from the matching
    /// BitDefines.BITSL slot and the name, probability and cost from Wands.
    /// </summary>
    public static XMLTree createWandList() {
        XMLTree tree = new XMLTree("<list name=\"Wand list\" probability=\"1\"/>");
        for (int i = 0; i < Wands.ENTRIES; i++) {
            long effect = BitDefines.BITSL[i];
            Wand wand = new Wand();
            wand.setEffect(effect);
            wand.setName(Wands.getName(effect));
            wand.setProbability(Wands.getProbability(effect));
            wand.setBaseCost(Wands.getBaseCost(effect));
            wand.setSize(1, 2);
            // Each wand is serialized through toXMLTree, so its effect attribute goes into the
            // list while zero mastery and charges are left out.
            tree.getRoot().addChild(wand.toXMLTree().getRoot());
        }
        return tree;
    }
}
