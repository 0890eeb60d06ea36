/*
 * Defines the tool item kind. It holds two extra saved values, a cooldown and a card index. It
 * picks names and descriptions from the item name and subtype, builds a catalogue of tool
 * templates, and runs the effects of using particular tools. Behaviour is chosen by comparing
 * getName() with fixed names, while getSubType() and getSubData() hold small state numbers; the
 * blood grail and blood scrip reuse the SOUL_OF_* numbers as states, and getBloodline() turns a
 * subtype and subdata pair into a bloodline flag. A corpse fills an empty grail through use(),
 * identify() ties a scrip to the filled grail, using the scrip infuses the grail, and drinking the
 * infused grail grants the bloodline. Other tools combine inventory items, cost health or, through
 * breakElementalCore, hurt creatures around a cell, all through the shared Singletons player, area
 * and logs.
 */
using System;
using System.Collections.Generic;
using Jaldalin;
using Jaldalin.XML;
using Jaldalin.Utils;
using Rogue.Logic.Creatures;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Items
{
    /// <summary>
    /// Tool class represents all Tools in the game.
    /// </summary>
    public class Tool : Item
    {
        /// <summary>
        /// Numbers 1 to 10 index SOUL_GEM_NAMES and also serve as blood grail and scrip states in
        /// use(), identify() and getBloodline(); CRAFTING_ITEM lies outside that range and tags
        /// crafting templates in createToolList().
        /// </summary>
        public const int SOUL_OF_AGONY = 1;
        public const int SOUL_OF_ENVY = 2;
        public const int SOUL_OF_GLUTTONY = 3;
        public const int SOUL_OF_GREED = 4;
        public const int SOUL_OF_HUNGER = 5;
        public const int SOUL_OF_LUST = 6;
        public const int SOUL_OF_PRIDE = 7;
        public const int SOUL_OF_SLOTH = 8;
        public const int SOUL_OF_THIRST = 9;
        public const int SOUL_OF_WRATH = 10;
        public const int CRAFTING_ITEM = 11;
        public const int COLLAR_COOLDOWN = 60;

        /// <summary>
        /// Indexed directly by a black soul gem's subtype in getLocalizedName. Slot 0 is null and
        /// is never read there, because that path needs a subtype above 0. The strings are passed
        /// to Localization as keys.
        /// </summary>
        private static string[] SOUL_GEM_NAMES = { null, "Soul Gem of Agony", "Soul Gem of Envy", "Soul Gem of Gluttony", "Soul Gem of Greed", "Soul Gem of Hunger", "Soul Gem of Lust", "Soul Gem of Pride", "Soul Gem of Sloth", "Soul Gem of Thirst", "Soul Gem of Wrath" };
        /// <summary>
        /// Saved with the item only when above zero; setCooldown keeps it at zero or more.
        /// </summary>
        private int cooldown;
        /// <summary>
        /// Card number for the tragical card tools; getDesc uses it as the argument of the
        /// TragicalCard text when it is positive and the name contains "Card".
        /// </summary>
        private int cardIndex;

        /// <summary>
        /// New tools start marked identified; isIdentified still reports a blood scrip with subdata
        /// 0 as unidentified.
        /// </summary>
        public Tool()
            : base(ItemType.Tool)
        {
            setIdentified(true);
        }

        /// <summary>
        /// Copy constructor behind duplicate(). The base copy handles the inherited fields and this
        /// adds the two tool-only fields, so a duplicated card keeps its card index and a
        /// cooling-down tool keeps its cooldown.
        /// </summary>
        public Tool(Tool tool)
            : base(tool)
        {
            this.cooldown = tool.cooldown;
            this.cardIndex = tool.cardIndex;
        }

        /// <summary>
        /// Builds a tool from saved XML. setIdentified(true) runs after fromXMLNode, so the tool
        /// ends up marked identified whatever state the loaded data gave it.
        /// </summary>
        public Tool(XMLNode node)
            : base(ItemType.Tool)
        {
            fromXMLNode(node);
            setIdentified(true);
        }

        /// <summary>
        /// Returns a new Tool through the copy constructor rather than a plain Item, so cooldown
        /// and card index carry over to the copy.
        /// </summary>
        public override Item duplicate()
        {
            return new Tool(this);
        }

        /// <summary>
        /// Adds the two optional attributes to the base serialization. A zero is left out, and
        /// fromXMLNode then leaves the field at its default, so zero round-trips without an
        /// attribute; negative card indexes are left out as well.
        /// </summary>
        public override XMLTree toXMLTree()
        {
            XMLTree tree = base.toXMLTree();
            if (cooldown > 0)
            {
                tree.getRoot().addAttribute("cooldown", cooldown.ToString());
            }
            if (cardIndex > 0)
            {
                tree.getRoot().addAttribute("cardindex", cardIndex.ToString());
            }
            return tree;
        }

        /// <summary>
        /// Reads the base fields first, then the two optional attributes. A missing attribute
        /// leaves the current field value untouched instead of resetting it, and a null node skips
        /// both reads.
        /// </summary>
        public override void fromXMLNode(XMLNode node)
        {
            base.fromXMLNode(node);
            if (node != null)
            {
                if (node.getAttribute("cooldown") != null)
                    cooldown = node.getIntAttribute("cooldown");
                if (node.getAttribute("cardindex") != null)
                    cardIndex = node.getIntAttribute("cardindex");
            }
        }

        /// <summary>
        /// Tools report neither cursed nor blessed, whatever the inherited flags hold.
        /// </summary>
        public override bool isCursed()
        {
            return false;
        }

        public override bool isBlessed()
        {
            return false;
        }

        /// <summary>
        /// Exactly one case is unidentified: a blood scrip whose subdata is still 0. identify()
        /// gives such a scrip a subdata from 1 to 7, after which this returns true; every other
        /// tool always counts as identified.
        /// </summary>
        public override bool isIdentified()
        {
            if (getName().CompareTo("Blood Scrip") == 0 && getSubData() == 0)
                return false;
            return true;
        }

        public int getCooldown()
        {
            return cooldown;
        }

        public int getCardIndex()
        {
            return cardIndex;
        }

        /// <summary>
        /// A black soul gem with a subtype above 0 is named by its soul; for example, subtype 6
        /// looks up the key "Soul Gem of Lust". A gem with subtype 0, and every other tool, uses
        /// its plain item name as the key.
        /// </summary>
        public override string getLocalizedName()
        {
            string name = getName();
            if (name != null && name.CompareTo("Black Soul Gem") == 0 && getSubType() > 0)
                return Localization.getString(StrCat.ToolNames, SOUL_GEM_NAMES[getSubType()]);
            return Localization.getString(StrCat.ToolNames, name);
        }

        /// <summary>
        /// Chooses a description key from the name and state. Several tools append their subtype to
        /// a fixed key; for example, a glowing pendant with subtype 2 looks up GlowingPendantDesc2.
        /// Anything without a special rule, or whose condition fails, falls back to its own name as
        /// the key.
        /// </summary>
        public override string getDesc()
        {
            if (base.getDesc() != null) return base.getDesc(); // allow overrides from XML tree
            string name = getName();
            if (name != null)
            {
                if (name.CompareTo("Tragical Album") == 0)
                {
                    // Album and grail texts depend on the subtype alone; for example, an infused
                    // lust grail in state 6 reads BloodGrailDesc6.
                    return Localization.getString(StrCat.ToolDescs, "TragicalAlbumDesc" + getSubType());
                }
                else if (name.CompareTo("Blood Grail") == 0)
                {
                    return Localization.getString(StrCat.ToolDescs, "BloodGrailDesc" + getSubType());
                }
                else if (name.CompareTo("Blood Scrip") == 0)
                {
                    // Decodes the scrip's subtype and subdata. A result of 0 means the pair lies
                    // outside getBloodline's tables, which is the state before identify().
                    // Example: subtype 7 with subdata 2 gives BURNABLE, so BloodScripDesc2 is
                    // shown with that bloodline's localized name.
                    long bloodline = getBloodline();
                    if (bloodline > 0) // scrip has been identified
                    {
                        // Thirst scrips use the third text and pride scrips the second; gluttony
                        // and hunger scrips share the first.
                        if (getSubType() == Tool.SOUL_OF_THIRST)
                        {
                            return Localization.getString(StrCat.ToolDescs, "BloodScripDesc3", Bloodlines.getLocalizedName(bloodline));
                        } else if (getSubType() == Tool.SOUL_OF_PRIDE)
                        {
                            return Localization.getString(StrCat.ToolDescs, "BloodScripDesc2", Bloodlines.getLocalizedName(bloodline));
                        } else
                        {
                            return Localization.getString(StrCat.ToolDescs, "BloodScripDesc1", Bloodlines.getLocalizedName(bloodline));
                        }
                    }
                    else // scrip hasn't been identified yet
                    {
                        return Localization.getString(StrCat.ToolDescs, "BloodScripDesc0");
                    }
                }
                else if (name.CompareTo("Glowing Pendant") == 0)
                {
                    return Localization.getString(StrCat.ToolDescs, "GlowingPendantDesc"+getSubType());
                }
                else if (name.CompareTo("Unfinished Amulet") == 0)
                {
                    return Localization.getString(StrCat.ToolDescs, "UnfinishedAmuletDesc" + getSubType());
                }
                else if (name.CompareTo("Strange Vellum") == 0 && getSubType() > 0)
                {
                    return Localization.getString(StrCat.ToolDescs, "IncantationDesc" + getSubType());
                }
                else if (name.IndexOf("Card") >= 0 && cardIndex > 0)
                {
                    return Localization.getString(StrCat.ToolDescs, "TragicalCard", cardIndex);
                }
            }
            // Fallback for names with no special rule and for the special names whose extra
            // condition failed.
            return Localization.getString(StrCat.ToolDescs, name);
        }

        /// <summary>
        /// Maps a subtype and subdata pair to one bloodline flag. Subtypes come in pairs (3 and 4,
        /// 5 and 6, 7 and 8, 9 and 10) that share a table. A scrip (3, 5, 7 or 9) and the grail it
        /// infuses, which sits one higher, therefore decode the same subdata to the same flag.
        /// Subdata 1 to 7 selects the entry; any other subdata, and subtypes 1, 2 or above 10, give
        /// 0.
        /// </summary>
        private long getBloodline()
        {
            int type = getSubType();
            switch (type)
            {
                // Gluttony scrip and greed grail: powers of two from 2 to 128; for example,
                // subdata 3 gives 8.
                case 3:
                case 4:
                    switch (getSubData())
                    {
                        case 1: return 2L;
                        case 2: return 4L;
                        case 3: return 8L;
                        case 4: return 16L;
                        case 5: return 32L;
                        case 6: return 64L;
                        case 7: return 128L;
                        default: break;
                    }
                    break;
                // Hunger scrip and lust grail use the inherited constants BLESSED through
                // IDENTIFIED as flag values, in that order for subdata 1 to 7.
                case 5:
                case 6:
                    switch(getSubData())
                    {
                        case 1: return BLESSED;
                        case 2: return DAMAGED;
                        case 3: return BROKEN;
                        case 4: return UNIQUE;
                        case 5: return STATIC;
                        case 6: return INSPECTED;
                        case 7: return IDENTIFIED;
                        default: break;
                    }
                    break;
                // Pride scrip and sloth grail: UNBREAKABLE through FRAGILE for subdata 1 to 7.
                case 7:
                case 8:
                    switch(getSubData())
                    {
                        case 1: return UNBREAKABLE;
                        case 2: return BURNABLE;
                        case 3: return FREEZABLE;
                        case 4: return SHOCKABLE;
                        case 5: return DECURSABLE;
                        case 6: return DISPELLABLE;
                        case 7: return FRAGILE;
                        default: break;
                    }
                    break;
                // Thirst scrip and wrath grail: THROWABLE through DRINKABLE for subdata 1 to 7.
                case 9:
                case 10:
                    switch(getSubData())
                    {
                        case 1: return THROWABLE;
                        case 2: return STACKABLE;
                        case 3: return WIELDABLE;
                        case 4: return WEARABLE;
                        case 5: return READABLE;
                        case 6: return EATABLE;
                        case 7: return DRINKABLE;
                        default: break;
                    }
                    break;
            }
            // Also reached when an inner switch hits its default and breaks out.
            return 0;
        }

        public void setCooldown(int cooldown)
        {
            // Clamps negatives to 0; for example, -5 is stored as 0, so the saved cooldown
            // attribute is never negative.
            this.cooldown = cooldown >= 0 ? cooldown : 0;
        }

        public void setCardIndex(int cardIndex)
        {
            // No range check here; only positive values are saved by toXMLTree or used by getDesc.
            this.cardIndex = cardIndex;
        }

        /// <summary>
        /// Gives only black soul gems a soul; other tools are left unchanged. RNG.random(n) also
        /// serves as a list index in this class, so its 0-based result plus 1 gives a subtype from
        /// 1 to 10, the filled part of SOUL_GEM_NAMES.
        /// </summary>
        public void setRandomSoulType()
        {
            String name = getName();
            if (name != null && name.CompareTo("Black Soul Gem") == 0)
                setSubType(RNG.random(Tool.SOUL_OF_WRATH) + 1);
        }

        /// <summary>
        /// Tries to identifies the item or gives out a log entry about the failure.
        /// </summary>
        public void identify()
        {
            // Handles only a scrip not yet tied to a grail (subtype 0). Scrips that already have a
            // family, and all other tools, return without any message.
            if (getName().CompareTo("Blood Scrip") == 0 && getSubType() == 0)
            {
                // The first blood grail in the player's inventory decides the scrip's bloodline
                // family. If the player carries no grail, nothing changes and no message is
                // logged.
                Item grail = Singletons.player.getItemArray().getFirstItem("Blood Grail", false);
                int type = 0;
                if (grail is Tool)
                {
                    // Collects the subdata values 1 to 7 whose bloodline the player lacks, as
                    // getBloodline would decode them, so a scrip never points at a bloodline the
                    // player already owns.
                    List<int> list = new List<int>();
                    switch (grail.getSubType())
                    {
                        // Each filled grail state gives the scrip the same subtype, and the seven
                        // checks follow the matching getBloodline table entry by entry.
                        case Tool.SOUL_OF_GLUTTONY: // infernal
                            type = Tool.SOUL_OF_GLUTTONY;
                            if (!Singletons.player.hasBloodline(2L)) list.Add(1);
                            if (!Singletons.player.hasBloodline(4L)) list.Add(2);
                            if (!Singletons.player.hasBloodline(8L)) list.Add(3);
                            if (!Singletons.player.hasBloodline(16L)) list.Add(4);
                            if (!Singletons.player.hasBloodline(32L)) list.Add(5);
                            if (!Singletons.player.hasBloodline(64L)) list.Add(6);
                            if (!Singletons.player.hasBloodline(128L)) list.Add(7);
                            break;
                        case Tool.SOUL_OF_HUNGER: // demonrat
                            type = Tool.SOUL_OF_HUNGER;
                            if (!Singletons.player.hasBloodline(BLESSED)) list.Add(1);
                            if (!Singletons.player.hasBloodline(DAMAGED)) list.Add(2);
                            if (!Singletons.player.hasBloodline(BROKEN)) list.Add(3);
                            if (!Singletons.player.hasBloodline(UNIQUE)) list.Add(4);
                            if (!Singletons.player.hasBloodline(STATIC)) list.Add(5);
                            if (!Singletons.player.hasBloodline(INSPECTED)) list.Add(6);
                            if (!Singletons.player.hasBloodline(IDENTIFIED)) list.Add(7);
                            break;
                        case Tool.SOUL_OF_PRIDE: // draconic
                            type = Tool.SOUL_OF_PRIDE;
                            if (!Singletons.player.hasBloodline(UNBREAKABLE)) list.Add(1);
                            if (!Singletons.player.hasBloodline(BURNABLE)) list.Add(2);
                            if (!Singletons.player.hasBloodline(FREEZABLE)) list.Add(3);
                            if (!Singletons.player.hasBloodline(SHOCKABLE)) list.Add(4);
                            if (!Singletons.player.hasBloodline(DECURSABLE)) list.Add(5);
                            if (!Singletons.player.hasBloodline(DISPELLABLE)) list.Add(6);
                            if (!Singletons.player.hasBloodline(FRAGILE)) list.Add(7);
                            break;
                        case Tool.SOUL_OF_THIRST: // trollish
                            type = Tool.SOUL_OF_THIRST;
                            if (!Singletons.player.hasBloodline(THROWABLE)) list.Add(1);
                            if (!Singletons.player.hasBloodline(STACKABLE)) list.Add(2);
                            if (!Singletons.player.hasBloodline(WIELDABLE)) list.Add(3);
                            if (!Singletons.player.hasBloodline(WEARABLE)) list.Add(4);
                            if (!Singletons.player.hasBloodline(READABLE)) list.Add(5);
                            if (!Singletons.player.hasBloodline(EATABLE)) list.Add(6);
                            if (!Singletons.player.hasBloodline(DRINKABLE)) list.Add(7);
                            break;
                        // Empty, drunk and infused grails leave type at 0, which leads to the
                        // failure message below.
                        default: break;
                    }
                    // Fails when the grail is not in a filled state or the player already owns all
                    // seven bloodlines of that family. Example: with a demonrat grail and a player
                    // lacking only DAMAGED and STATIC, the list is [2, 5] and one of them becomes
                    // the subdata.
                    if (type != 0 && list.Count > 0)
                    {
                        // Subtype and subdata are both set before the log line because
                        // getBloodline() in the message reads the new values.
                        setSubType(type);
                        setSubData(list[RNG.random(list.Count)]);
                        Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "You have identified %s and it's titled '%s'.", getTheName(false), Bloodlines.getLocalizedName(getBloodline())), false);
                    }
                    else
                    {
                        Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "You can't seem to identify %s at the moment.", getTheName(false)), false);
                    }
                }
            }
        }

        /// <summary>
        /// Use the tool in the character's last position.
        /// </summary>
        public void use()
        {
            // Each tool name has its own branch, and names without one do nothing. For the grail
            // the subtype is a state: ENVY means empty; GLUTTONY, HUNGER, PRIDE and THIRST mean
            // filled; GREED, LUST, SLOTH and WRATH mean infused; AGONY means drunk.
            if (getName().CompareTo("Blood Grail") == 0)
            {
                int px = Singletons.player.getX();
                int py = Singletons.player.getY();
                // Read before the switch, so an infused grail decodes the subtype and subdata that
                // the scrip branch set on it.
                long bloodline = getBloodline();
                switch (getSubType())
                {
                    case Tool.SOUL_OF_ENVY: // empty
                        // Only a dead creature on the player's own cell is considered.
                        Creature corpse = Singletons.area.getDeadCreature(px, py);                        
                        if (corpse is Monster)
                        {
                            // The outer check lists the four kinds so that the sound, corpse
                            // removal and splash after the inner chain run only when one of them
                            // matched. If a corpse matches several kinds, the first one in this
                            // order wins.
                            if (corpse.isInstanceOf("infernal") || corpse.isInstanceOf("demonrat") || corpse.isInstanceOf("drake") || corpse.isInstanceOf("troll"))
                            {
                                if (corpse.isInstanceOf("infernal"))
                                {
                                    // Each kind sets one player bloodline flag, raises
                                    // CreatureEvent 20 on the player, unlocks its heritage
                                    // achievement, switches the image to 1121 and stores the
                                    // matching filled state, which identify() and the scrip branch
                                    // read later.
                                    Singletons.player.setBloodline(1L, true);
                                    Singletons.player.processCreatureEvent(new CreatureEvent(20, Singletons.player, 0));
                                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You feel possessed as you scoop some infernal blood in the grail."), false);
                                    Achievements.setCompleted(Heritage.INFERNAL_BLOODLINE, true, true);
                                    setImageIndex(1121);
                                    setSubType(Tool.SOUL_OF_GLUTTONY);
                                }
                                else if (corpse.isInstanceOf("demonrat"))
                                {
                                    Singletons.player.setBloodline(CURSED, true);
                                    Singletons.player.processCreatureEvent(new CreatureEvent(20, Singletons.player, 0));
                                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You feel suspicious as you scoop some demonrat blood in the grail."), false);
                                    Achievements.setCompleted(Heritage.DEMONRAT_BLOODLINE, true, true);
                                    setImageIndex(1121);
                                    setSubType(Tool.SOUL_OF_HUNGER);
                                }
                                else if(corpse.isInstanceOf("drake"))
                                {
                                    Singletons.player.setBloodline(DAMAGABLE, true);
                                    Singletons.player.processCreatureEvent(new CreatureEvent(20, Singletons.player, 0));
                                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You feel like an ape as you scoop some draconic blood in the grail."), false);
                                    Achievements.setCompleted(Heritage.DRACONIC_BLOODLINE, true, true);
                                    setImageIndex(1121);
                                    setSubType(Tool.SOUL_OF_PRIDE);
                                }
                                else if(corpse.isInstanceOf("troll"))
                                {
                                    Singletons.player.setBloodline(SHOOTABLE, true);
                                    Singletons.player.processCreatureEvent(new CreatureEvent(20, Singletons.player, 0));
                                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You become afraid of fire as you scoop some trollish blood in the grail."), false);
                                    Achievements.setCompleted(Heritage.TROLLISH_BLOODLINE, true, true);
                                    setImageIndex(1121);
                                    setSubType(Tool.SOUL_OF_THIRST);
                                }
                                SoundDefines.playSound(Sound.LoseHealth, null, null);
                                // The corpse is removed from the area, so the same body cannot
                                // fill a second grail.
                                Singletons.area.removeCreature(corpse);
                                ParticleEffects.showBloodSplash(px, py);
                            }
                            else
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't seem to figure out what to do with %s.", getTheName(false)), false);
                                SoundDefines.playSound(Sound.CantUse, null, null);
                            }
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't seem to figure out what to do with %s.", getTheName(false)), false);
                            SoundDefines.playSound(Sound.CantUse, null, null);
                        }
                        break;
                    // Drinking plain blood from any filled state brings only the same disease
                    // effect, and none for a disease-immune player. The grail then returns to
                    // image 1120 and AGONY; later uses reach the default branch, so this method
                    // never refills it.
                    case Tool.SOUL_OF_GLUTTONY: // infernal
                        SoundDefines.playSound(Sound.Drink, null, null);
                        if(Singletons.player.isImmuneToDisease())
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You chug down the infernal blood from the grail but nothing happens."), false);
                        } else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You chug down the infernal blood from the grail and immediately feel sick."), false);
                            Singletons.player.getEffects().addDiseaseEffect(39, 360, 5, null, false);
                        }
                        setImageIndex(1120);
                        setSubType(Tool.SOUL_OF_AGONY);
                        break;
                    case Tool.SOUL_OF_HUNGER: // demonrat
                        SoundDefines.playSound(Sound.Drink, null, null);
                        if (Singletons.player.isImmuneToDisease())
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You chug down the demonrat blood from the grail but nothing happens."), false);
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You chug down the demonrat blood from the grail and immediately feel sick."), false);
                            Singletons.player.getEffects().addDiseaseEffect(39, 360, 5, null, false);
                        }
                        setImageIndex(1120);
                        setSubType(Tool.SOUL_OF_AGONY);
                        break;
                    case Tool.SOUL_OF_PRIDE: // draconic
                        SoundDefines.playSound(Sound.Drink, null, null);
                        if (Singletons.player.isImmuneToDisease())
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You chug down the draconic blood from the grail but nothing happens."), false);
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You chug down the draconic blood from the grail and immediately feel sick."), false);
                            Singletons.player.getEffects().addDiseaseEffect(39, 360, 5, null, false);
                        }
                        setImageIndex(1120);
                        setSubType(Tool.SOUL_OF_AGONY);
                        break;
                    case Tool.SOUL_OF_THIRST: // trollish
                        SoundDefines.playSound(Sound.Drink, null, null);
                        if (Singletons.player.isImmuneToDisease())
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You chug down the trollish blood from the grail but nothing happens."), false);
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You chug down the trollish blood from the grail and immediately feel sick."), false);
                            Singletons.player.getEffects().addDiseaseEffect(39, 360, 5, null, false);
                        }                            
                        setImageIndex(1120);
                        setSubType(Tool.SOUL_OF_AGONY);
                        break;
                    // Infused states grant the bloodline decoded at the top of the method, with
                    // its perk achievement, if the player lacks it. Example: a lust grail with
                    // subdata 4 decodes to UNIQUE and unlocks PERK_OPENING.
                    case Tool.SOUL_OF_GREED:
                    case Tool.SOUL_OF_LUST:
                    case Tool.SOUL_OF_SLOTH:
                    case Tool.SOUL_OF_WRATH:
                        SoundDefines.playSound(Sound.Drink, null, null);
                        // If the player already has the bloodline, only a message is logged, but
                        // the grail is still drunk and set to AGONY below.
                        if (!Singletons.player.hasBloodline(bloodline))
                        {
                            Singletons.player.setBloodline(bloodline, true);
                            ParticleEffects.showPrefab(Singletons.player.getX(), Singletons.player.getY(), 0, PrefabColor.Blood, PrefabEffect.Buff1, Variation.Default, false);
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You chug down the infused blood from the grail and you feel more powerful."), false);
                            // One perk achievement per flag, in the same order as the getBloodline
                            // tables. A flag that matches none of these still grants the
                            // bloodline, just without an achievement.
                            if (bloodline == 2L)
                            {
                                Achievements.setCompleted(Heritage.PERK_BACKBONE, true, true);
                            }
                            else if (bloodline == 4L)
                            {
                                Achievements.setCompleted(Heritage.PERK_BLOODBORN, true, true);
                            }
                            else if (bloodline == 8L)
                            {
                                Achievements.setCompleted(Heritage.PERK_FALLBACK, true, true);
                            }
                            else if (bloodline == 16L)
                            {
                                Achievements.setCompleted(Heritage.PERK_REVENGE, true, true);
                            }
                            else if (bloodline == 32L)
                            {
                                Achievements.setCompleted(Heritage.PERK_SERVITUDE, true, true);
                            }
                            else if (bloodline == 64L)
                            {
                                Achievements.setCompleted(Heritage.PERK_SOULBURN, true, true);
                            }
                            else if (bloodline == 128L)
                            {
                                Achievements.setCompleted(Heritage.PERK_WHIRLWIND, true, true);
                            }
                            else if (bloodline == BLESSED)
                            {
                                Achievements.setCompleted(Heritage.PERK_ADRENALIN, true, true);
                            }
                            else if (bloodline == DAMAGED)
                            {
                                Achievements.setCompleted(Heritage.PERK_ATHLETICS, true, true);
                            }
                            else if (bloodline == BROKEN)
                            {
                                Achievements.setCompleted(Heritage.PERK_CHEESED, true, true);
                            }
                            else if (bloodline == UNIQUE)
                            {
                                Achievements.setCompleted(Heritage.PERK_OPENING, true, true);
                            }
                            else if (bloodline == STATIC)
                            {
                                Achievements.setCompleted(Heritage.PERK_RAT_FORM, true, true);
                            }
                            else if (bloodline == INSPECTED)
                            {
                                Achievements.setCompleted(Heritage.PERK_RIPOSTE, true, true);
                            }
                            else if (bloodline == IDENTIFIED)
                            {
                                Achievements.setCompleted(Heritage.PERK_SHADOWSTEP, true, true);
                            }
                            else if (bloodline == UNBREAKABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_ANATOMY, true, true);
                            }
                            else if (bloodline == BURNABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_BUFFERED, true, true);
                            }
                            else if (bloodline == FREEZABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_CONDUCTOR, true, true);
                            }
                            else if (bloodline == SHOCKABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_OLD_TIMER, true, true);
                            }
                            else if (bloodline == DECURSABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_SOFTBELLY, true, true);
                            }
                            else if (bloodline == DISPELLABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_SPINAL_TAP, true, true);
                            }
                            else if (bloodline == FRAGILE)
                            {
                                Achievements.setCompleted(Heritage.PERK_WILDFIRE, true, true);
                            }
                            else if (bloodline == THROWABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_BOULDERSIGHT, true, true);
                            }
                            else if (bloodline == STACKABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_CRUUUUUUSH, true, true);
                            }
                            else if (bloodline == WIELDABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_GREENSKIN, true, true);
                            }
                            else if (bloodline == WEARABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_LIVING_FLESH, true, true);
                            }
                            else if (bloodline == READABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_REGENERATION, true, true);
                            }
                            else if (bloodline == EATABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_ROCK_LOBBER, true, true);
                            }
                            else if (bloodline == DRINKABLE)
                            {
                                Achievements.setCompleted(Heritage.PERK_THICK_SKULL, true, true);
                            }

                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You chug down the infused blood from the grail but nothing happens."), false);
                        }
                        // Runs for both outcomes, so every infused grail ends in the drunk state.
                        setImageIndex(1120);
                        setSubType(Tool.SOUL_OF_AGONY);
                        break;
                    // Covers the drunk AGONY state, subtype 0 and any value outside 1 to 10.
                    default:
                        Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't seem to figure out what to do with %s.", getTheName(false)), false);
                        SoundDefines.playSound(Sound.CantUse, null, null);
                        break;
                }
            }
            else if (getName().CompareTo("Blood Scrip") == 0)
            {
                // A scrip holds the grail family in its subtype and the chosen bloodline slot in
                // its subdata, both set by identify().
                int bloodgem = getSubType();
                int bloodloc = getSubData();
                // Only the first grail in the inventory is checked, so a second grail in the right
                // state is not considered.
                Item grail = Singletons.player.getItemArray().getFirstItem("Blood Grail", false);
                // A slot outside 1 to 7, including the 0 of an unidentified scrip, gives the
                // generic failure. A valid slot whose subtype is not one of the four filled states
                // matches none of the checks below and logs nothing.
                if (bloodloc >= 1 && bloodloc <= 7)
                {
                    // Each family needs a grail in the same filled state plus one ingredient: a
                    // black soul gem for gluttony and hunger, a core of water for pride, a core of
                    // fire for thirst.
                    if (bloodgem == Tool.SOUL_OF_GLUTTONY)
                    {
                        if (grail is Tool && grail.getSubType() == Tool.SOUL_OF_GLUTTONY)
                        {
                            // Any black soul gem qualifies, whatever its soul, because only the
                            // name is checked.
                            Item gem = Singletons.player.getItemArray().getFirstItem("Black Soul Gem", false);
                            if (gem is Tool)
                            {
                                // The scrip and the ingredient are removed first. The slot is then
                                // copied to the grail and its state raised by one (3 to 4 here),
                                // which keeps scrip and grail in the same getBloodline pair.
                                Singletons.player.getItemArray().removeItem(this);
                                Singletons.player.getItemArray().removeItem(gem);
                                ParticleEffects.showPrefab(Singletons.player.getX(), Singletons.player.getY(), 0, PrefabColor.Blood, PrefabEffect.Blast, Variation.Default, false);
                                grail.setSubData(bloodloc);
                                grail.setImageIndex(1122);
                                grail.setSubType(Tool.SOUL_OF_GREED);
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You use the blood scrip and a black soul gem to infuse the blood grail."), false);
                            }
                            else
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You need a black soul gem to use this scrip."), false);
                                SoundDefines.playSound(Sound.CantUse, null, null);
                            }
                        } else {
                            // A grail in any other state, or no grail at all, gives this message
                            // and no item is consumed.
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You need a blood grail filled with infernal blood to use this scrip."), false);
                            SoundDefines.playSound(Sound.CantUse, null, null);
                        }
                    }
                    else if (bloodgem == Tool.SOUL_OF_HUNGER)
                    {
                        // Same steps: the hunger grail becomes a lust grail (5 to 6), consuming a
                        // black soul gem.
                        if (grail is Tool && grail.getSubType() == Tool.SOUL_OF_HUNGER)
                        {

                            Item gem = Singletons.player.getItemArray().getFirstItem("Black Soul Gem", false);
                            if (gem is Tool)
                            {
                                Singletons.player.getItemArray().removeItem(this);
                                Singletons.player.getItemArray().removeItem(gem);
                                ParticleEffects.showPrefab(Singletons.player.getX(), Singletons.player.getY(), 0, PrefabColor.Blood, PrefabEffect.Blast, Variation.Default, false);
                                grail.setSubData(bloodloc);
                                grail.setImageIndex(1122);
                                grail.setSubType(Tool.SOUL_OF_LUST);
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You use the blood scrip and a black soul gem to infuse the blood grail."), false);
                            }
                            else
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You need a black soul gem to use this scrip."), false);
                                SoundDefines.playSound(Sound.CantUse, null, null);
                            }
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You need a blood grail filled with demonrat blood to use this scrip."), false);
                            SoundDefines.playSound(Sound.CantUse, null, null);
                        }
                    }
                    else if (bloodgem == Tool.SOUL_OF_PRIDE)
                    {
                        // The pride grail becomes a sloth grail (7 to 8), consuming a core of
                        // water.
                        if (grail is Tool && grail.getSubType() == Tool.SOUL_OF_PRIDE)
                        {

                            Item gem = Singletons.player.getItemArray().getFirstItem("Core of Water", false);
                            if (gem is Tool)
                            {
                                Singletons.player.getItemArray().removeItem(this);
                                Singletons.player.getItemArray().removeItem(gem);
                                ParticleEffects.showPrefab(Singletons.player.getX(), Singletons.player.getY(), 0, PrefabColor.Blood, PrefabEffect.Blast, Variation.Default, false);
                                grail.setSubData(bloodloc);
                                grail.setImageIndex(1122);
                                grail.setSubType(Tool.SOUL_OF_SLOTH);
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You use the blood scrip and a core of water to infuse the blood grail."), false);
                            }
                            else
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You need a core of water to use this scrip."), false);
                                SoundDefines.playSound(Sound.CantUse, null, null);
                            }
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You need a blood grail filled with draconic blood to use this scrip."), false);
                            SoundDefines.playSound(Sound.CantUse, null, null);
                        }
                    }
                    else if (bloodgem == Tool.SOUL_OF_THIRST)
                    {
                        // The thirst grail becomes a wrath grail (9 to 10), consuming a core of
                        // fire.
                        if (grail is Tool && grail.getSubType() == Tool.SOUL_OF_THIRST)
                        {
                            Item gem = Singletons.player.getItemArray().getFirstItem("Core of Fire", false);
                            if (gem is Tool)
                            {
                                Singletons.player.getItemArray().removeItem(this);
                                Singletons.player.getItemArray().removeItem(gem);
                                ParticleEffects.showPrefab(Singletons.player.getX(), Singletons.player.getY(), 0, PrefabColor.Blood, PrefabEffect.Blast, Variation.Default, false);
                                grail.setSubData(bloodloc);
                                grail.setImageIndex(1122);
                                grail.setSubType(Tool.SOUL_OF_WRATH);
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You use the blood scrip and a core of fire to infuse the blood grail."), false);
                            }
                            else
                            {
                                Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You need a core of fire to use this scrip."), false);
                                SoundDefines.playSound(Sound.CantUse, null, null);
                            }
                        }
                        else
                        {
                            Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You need a blood grail filled with trollish blood to use this scrip."), false);
                            SoundDefines.playSound(Sound.CantUse, null, null);
                        }
                    }
                }
                else
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You can't seem to figure out what to do with %s.", getTheName(false)), false);
                    SoundDefines.playSound(Sound.CantUse, null, null);
                }
            }
            else if (getName().CompareTo("Dreamweave") == 0)
            {
                // Combines with the first glowing pendant in the inventory: both are removed and a
                // new unfinished amulet is added.
                Item func = Singletons.player.getItemArray().getFirstItem("Glowing Pendant", false);
                if (func is Tool)
                {
                    Singletons.player.getItemArray().removeItem(this);
                    Singletons.player.getItemArray().removeItem(func);
                    ParticleEffects.showPrefab(Singletons.player.getX(), Singletons.player.getY(), 0, PrefabColor.Divine, PrefabEffect.Buff1, Variation.Default, false);
                    Singletons.player.getItemArray().addItem(Item.createItem("Unfinished Amulet", true));
                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You combine dreamweave and glowing pendant into an unfinished amulet."), false);
                    // The game event is set on the first combination, so the victory sound,
                    // encounter modifier reset and finishAction happen only once per player.
                    if (!Singletons.player.isCompleted(Player.GameEvent.DREAMWEAVER_KILLED))
                    {
                        SoundDefines.playVictorySound();
                        Singletons.player.setCompleted(Player.GameEvent.DREAMWEAVER_KILLED, true);
                        Singletons.player.setEncounterModifier(0);
                        Singletons.gameScreen.finishAction();
                    }
                }
                else
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You need a glowing pendant to use this string."), false);
                    SoundDefines.playSound(Sound.CantUse, null, null);
                }
            }
            else if (getName().CompareTo("Fang of Power") == 0)
            {
                // The particle effect is shown before the check, so it also plays when no amulet
                // is carried.
                Item func = Singletons.player.getItemArray().getFirstItem("Unfinished Amulet", false);
                ParticleEffects.showPrefab(Singletons.player.getX(), Singletons.player.getY(), 0, PrefabColor.Divine, PrefabEffect.Buff1, Variation.Default, false);
                if (func is Tool)
                {
                    Singletons.player.getItemArray().removeItem(this);
                    // Each fang raises the amulet's subtype and image index by one; for example,
                    // subtype 2 with image 1098 becomes subtype 3 with image 1099. getDesc then
                    // reads UnfinishedAmuletDesc plus the new subtype.
                    func.setSubType(func.getSubType() + 1);
                    func.setImageIndex(func.getImageIndex() + 1);
                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You add %s to %s.", getTheName(false), func.getTheName(false)), false);
                }
                else
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You need an unfinished amulet to use this talisman."), false);
                    SoundDefines.playSound(Sound.CantUse, null, null);
                }
            }
            else if (getName().CompareTo("Strange Vellum") == 0)
            {
                // Only fragment 1 can start the recitation. It must be the leftmost of five
                // fragments lying in one inventory row.
                if (getSubType() == 1)
                {
                    // getTempX and getTempY give this fragment's grid cell, which is then used as
                    // coordinates for getItemArray().getItem.
                    int x = getTempX();
                    int y = getTempY();
                    // x is kept at 2 or less, so the farthest cell read is x + 4, at most column
                    // 6.
                    if (x <= 2)
                    {
                        // Fragments 2 to 5 must fill the next four cells to the right, in order. A
                        // gap, a different item or a wrong subtype skips to the failure message.
                        Item second = Singletons.player.getItemArray().getItem(x + 1, y);
                        if (second is Tool && second.getName().CompareTo("Strange Vellum") == 0 && second.getSubType() == 2)
                        {
                            Item third = Singletons.player.getItemArray().getItem(x + 2, y);
                            if (third is Tool && third.getName().CompareTo("Strange Vellum") == 0 && third.getSubType() == 3)
                            {
                                Item fourth = Singletons.player.getItemArray().getItem(x + 3, y);
                                if (fourth is Tool && fourth.getName().CompareTo("Strange Vellum") == 0 && fourth.getSubType() == 4)
                                {
                                    Item fifth = Singletons.player.getItemArray().getItem(x + 4, y);
                                    if (fifth is Tool && fifth.getName().CompareTo("Strange Vellum") == 0 && fifth.getSubType() == 5)
                                    {
                                        ParticleEffects.showPrefab(Singletons.player.getX(), Singletons.player.getY(), 0, PrefabColor.Death, PrefabEffect.Buff1, Variation.Default, false);
                                        Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You recite the unknown incantation and you feel chilly for a moment."), false);
                                        Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Asina Futh Man Ahah Foot"), ColorDefines.ORANGE, Singletons.player.getX(), Singletons.player.getY(), 3000);
                                        // All five fragments are consumed and the tattoo is
                                        // unlocked. The return skips the failure message below,
                                        // which any incomplete row reaches.
                                        Singletons.player.getItemArray().removeItem(this);
                                        Singletons.player.getItemArray().removeItem(second);
                                        Singletons.player.getItemArray().removeItem(third);
                                        Singletons.player.getItemArray().removeItem(fourth);
                                        Singletons.player.getItemArray().removeItem(fifth);
                                        Achievements.setCompleted(Heritage.THERMAL_TATTOO, true, true);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You need to place the vellums in correct order to recite this incantation."), false);
                    SoundDefines.playSound(Sound.CantUse, null, null);
                }
                else
                {
                    Singletons.combatLog.println(Localization.getString(StrCat.UseLogs, "You need to use the first vellum fragment in order to recite this incantation."), false);
                    SoundDefines.playSound(Sound.CantUse, null, null);
                }
            }
            else if(getName().CompareTo("Unsigned Contract") == 0)
            {
                // Signing always costs 1 health. If that kills the player the cause of death is
                // recorded, but the contract is still swapped for a signed one and the message is
                // still logged.
                Singletons.player.adjustHealth(-1, null);
                if(Singletons.player.isDead())
                {
                    Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_FAIL_SIGNING, Localization.getPronounString(Pronoun.He), Localization.getPronounString(Pronoun.his)));
                }
                Singletons.player.getItemArray().removeItem(this);
                Singletons.player.getItemArray().addItem(Item.createItem("Signed Contract", true));
                Singletons.combatLog.println("$1"+Localization.getString(StrCat.UseLogs, "You sign the contract with your blood."), false);
            } else if (getName().CompareTo("Strange Device") == 0)
            {
                // Costs 1 health like the contract, but the device is not removed here and the
                // gift window opens afterwards.
                Singletons.player.adjustHealth(-1, null);
                if (Singletons.player.isDead())
                {
                    Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_STRANGE_DEVICE, Localization.getPronounString(Pronoun.He)));
                }
                Singletons.combatLog.println("$1" + Localization.getString(StrCat.UseLogs, "Strange device burrows deep into your flesh."), false);
                Singletons.giftWindow.show();
            }
        }

        /// <summary>
        /// Only a tragical album with subtype 4 has a loot tip, which shows the number of card
        /// games won from the statistics; every other tool returns null.
        /// </summary>
        public override string getLootTipString()
        {
            String name = getName();
            if (name != null && isIdentified())
            {
                if (name.CompareTo("Tragical Album") == 0 && getSubType() == 4)
                {
                    return Localization.getString(StrCat.LootTips, "Tragedy level: %d", Statistics.get(Statistic.TCG_GAMES_WON));
                }
            }
            return null;
        }

        /// <summary>
        /// Creates an XML tree containing all the different types of tools in the game.
        /// </summary>
        public static XMLTree createToolList()
        {
            // Root list with probability 0; each template below is serialized on its own and
            // appended as a child.
            XMLTree tree = new XMLTree("<list name=\"Tool list\" probability=\"0\"/>");
            Tool tool = null;

            // Use:
            tool = new Tool();
            // A fresh Tool for each entry stops subtype, properties and uniqueness leaking into
            // the next template. Cooldown and card index stay 0, so those attributes are never
            // written here.
            tool.setName("Smoke Bomb");
            tool.setImageIndex(800);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Bear Trap");
            tool.setImageIndex(45);
            tool.setSize(2, 2);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Magic Trap");
            tool.setImageIndex(46);
            tool.setSize(2, 2);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());

            // Crafting:
            tool = new Tool();
            tool.setName("Core of Air");
            tool.setImageIndex(1088);
            tool.setSize(1, 1);
            // The four elemental cores share one properties value and the CRAFTING_ITEM tag;
            // breakElementalCore and the scrip branch of use() find them by name.
            tool.setProperties(41943040L);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Core of Earth");
            tool.setImageIndex(1089);
            tool.setSize(1, 1);
            tool.setProperties(41943040L);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Core of Fire");
            tool.setImageIndex(1090);
            tool.setSize(1, 1);
            tool.setProperties(41943040L);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Core of Water");
            tool.setImageIndex(1091);
            tool.setSize(1, 1);
            tool.setProperties(41943040L);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Rune Stone");
            tool.setImageIndex(1092);
            tool.setSize(1, 1);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Tithril Ore");
            tool.setImageIndex(43);
            tool.setSize(2, 2);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Bearskin");
            tool.setImageIndex(42);
            tool.setSize(2, 2);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Flexweave");
            tool.setImageIndex(82);
            tool.setSize(1, 2);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Hardwood");
            tool.setImageIndex(83);
            tool.setSize(1, 2);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Scrap");
            tool.setImageIndex(145);
            tool.setSize(1, 1);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Schematic");
            tool.setImageIndex(44);
            tool.setSize(2, 2);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());

            // Armor:
            tool = new Tool();
            tool.setName("Crown");
            tool.setImageIndex(47);
            tool.setSize(2, 2);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());

            // Weapons:
            tool = new Tool();
            tool.setName("Dog Collar");
            tool.setImageIndex(177);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());

            // Soul gems:
            tool = new Tool();
            // The plain soul gem is tagged as a crafting item. The black one sets no subtype here;
            // setRandomSoulType gives it a soul later.
            tool.setName("Soul Gem");
            tool.setImageIndex(144);
            tool.setSize(1, 1);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Black Soul Gem");
            tool.setImageIndex(176);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());

            // Unique tools:
            tool = new Tool();
            tool.setName("Equalizer");
            tool.setImageIndex(387);
            tool.setSize(1, 2);
            // The only template marked unique, and it carries subtype 1.
            tool.setSubType(1);
            tool.setUnique(true);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Grimoire");
            tool.setImageIndex(199);
            tool.setSize(2, 2);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());

            // Tragical cards:
            tool = new Tool();
            // The album's text and loot tip depend on its subtype; the cards get their text from
            // cardIndex, set later.
            tool.setName("Tragical Album");
            tool.setImageIndex(384);
            tool.setSize(2, 2);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Common Card");
            tool.setImageIndex(1538);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Uncommon Card");
            tool.setImageIndex(1539);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Unique Card");
            tool.setImageIndex(1570);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Legendary Card");
            tool.setImageIndex(1571);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());

            // Soulhunter items:
            tool = new Tool();
            tool.setName("Soulhunter's Bag");
            tool.setImageIndex(256);
            tool.setSize(2, 2);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Recipe for Scrap Pouch");
            tool.setImageIndex(257);
            tool.setSize(2, 2);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Recipe for Boomerax");
            tool.setImageIndex(257);
            tool.setSize(2, 2);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Recipe for Ghoulbane");
            tool.setImageIndex(257);
            tool.setSize(2, 2);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Recipe for G'awdmer");
            tool.setImageIndex(257);
            tool.setSize(2, 2);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Recipe for Bloodletter");
            tool.setImageIndex(257);
            tool.setSize(2, 2);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Recipe for Wolfsbane");
            tool.setImageIndex(257);
            tool.setSize(2, 2);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());

            // Blood grail items:
            tool = new Tool();
            tool.setName("Blood Grail");
            // Image 1120 is the same image use() restores after the grail is drunk; use() uses
            // 1121 for filled grails and 1122 for infused ones.
            tool.setImageIndex(1120);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            // Sets neither subtype nor subdata; identify() and use() give the scrip those values.
            tool.setName("Blood Scrip");
            tool.setImageIndex(1123);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Vial of Pureblood");
            tool.setImageIndex(1124);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());

            // Gifts:
            tool = new Tool();
            // The unsigned contract becomes a signed one when used, and the strange device opens
            // the gift window; both are handled in use().
            tool.setName("Unsigned Contract");
            tool.setImageIndex(1125);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Signed Contract");
            tool.setImageIndex(1126);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Strange Device");
            tool.setImageIndex(1127);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());

            // Amulets:
            tool = new Tool();
            // Dreamweave plus the pendant makes the unfinished amulet, and each fang of power then
            // advances it.
            tool.setName("Glowing Pendant");
            tool.setImageIndex(1093);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Dreamweave");
            tool.setImageIndex(1094);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Fang of Power");
            tool.setImageIndex(1095);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            tool = new Tool();
            tool.setName("Unfinished Amulet");
            tool.setImageIndex(1096);
            tool.setSize(1, 1);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());

            // Kings Forge
            tool = new Tool();
            // Like the crafting group, the blueprint is tagged CRAFTING_ITEM.
            tool.setName("Blueprint");
            tool.setImageIndex(260);
            tool.setSize(2, 2);
            tool.setSubType(CRAFTING_ITEM);
            tree.getRoot().addChild(tool.toXMLTree().getRoot());
            return tree;
        }

        /// <summary>
        /// Bursts an elemental core at (x, y). It shows the element's effect, hits every creature
        /// in the 3 by 3 square around the cell with 5D6 damage of the core's element, and may add
        /// a status effect. src is credited with the damage; with a null src nothing happens.
        /// </summary>
        public static void breakElementalCore(Creature src, Item item, int x, int y, bool critical)
        {
            if (src != null)
            {
                // At most one of these flags can be true, since each compares against a different
                // name; an item with any other name sets none of them and shows no effect.
                bool core_air_protection = item.getName().CompareTo("Core of Air") == 0;
                bool core_fire_protection = item.getName().CompareTo("Core of Fire") == 0;
                bool core_water_protection = item.getName().CompareTo("Core of Water") == 0;
                bool core_earth_protection = item.getName().CompareTo("Core of Earth") == 0;

                if (core_air_protection)
                {
                    ParticleEffects.showSpellEffect(BROKEN, x, y, true);
                }
                else
                if (core_fire_protection)
                {
                    ParticleEffects.showSpellEffect(STATIC, x, y, true);
                }
                else
                if (core_water_protection)
                {
                    ParticleEffects.showSpellEffect(INSPECTED, x, y, true);
                }
                else
                if (core_earth_protection)
                {
                    ParticleEffects.showSpellEffect(READABLE, x, y, true);
                }

                // The square includes the centre cell and the diagonals, and it covers src itself
                // and its friends; friendship only decides whether the target adds src as an
                // enemy.
                for (int py = y - 1; py <= y + 1; py++)
                {
                    for (int px = x - 1; px <= x + 1; px++)
                    {
                        Creature target = Singletons.area.getCreature(px, py);
                        if (target != null)
                        {                            
                            if (target != src && !target.isFriend(src))
                            {
                                target.addEnemy(src);
                            }
                            // Stays empty for an item that is none of the four cores and is then
                            // used as the damage type in the cause-of-death text.
                            string type = "";
                            // Each target gets its own roll of 5D6, from 5 to 30.
                            int damage = Dice.roll("5D6");
                            int resistance = 0;
                            // For air, fire and water, vulnerability doubles the roll, otherwise a
                            // matching aura sets it to 0. The matching resistance is then read for
                            // the subtraction further down.
                            if (core_air_protection)
                            {
                                if (target.isVulnerableToShock())
                                {
                                    damage = damage * 2;
                                }
                                else if (target.hasShockAura())
                                {
                                    damage = 0;
                                }
                                // Resistance is read even after an aura has set the roll to 0, so
                                // such a target ends at 0 minus resistance and takes no damage.
                                resistance = target.getModifiedResistance(src, Resistance.Type.Shock, critical);
                                type = "shock";
                            }
                            if (core_fire_protection)
                            {
                                if (target.isVulnerableToFire())
                                {
                                    damage = damage * 2;
                                }
                                else if (target.hasFireAura())
                                {
                                    damage = 0;
                                }
                                resistance = target.getModifiedResistance(src, Resistance.Type.Fire, critical);
                                type = "fire";
                            }
                            if (core_water_protection)
                            {
                                if (target.isVulnerableToFrost())
                                {
                                    damage = damage * 2;
                                }
                                else if (target.hasFrostAura())
                                {
                                    damage = 0;
                                }
                                resistance = target.getModifiedResistance(src, Resistance.Type.Frost, critical);
                                type = "frost";
                            }
                            // Earth doubles for physical vulnerability and then halves for
                            // ethereal targets; for example, a roll of 15 becomes 30 and then 15
                            // again.
                            if (core_earth_protection)
                            {
                                if (target.isVulnerableToPhysical())
                                {
                                    damage = damage * 2;
                                }
                                if (target.isEthereal())
                                {
                                    damage = damage / 2;
                                }
                                resistance = target.getModifiedResistance(src, Resistance.Type.Physical, critical);
                                type = "physical";
                            }
                            else
                            if (target.isEthereal() && !target.isBlessedGhostForm())
                            {
                                // This belongs to the else of the earth check. For every item that
                                // is not earth, an ethereal target without blessed ghost form
                                // takes double, on top of any vulnerability doubling: a fire roll
                                // of 12 on a fire-vulnerable ethereal becomes 48.
                                damage = damage * 2;
                            }

                            // Resistance is subtracted last; for example, 20 damage against 8
                            // resistance deals 12. A result of 0 or below deals nothing and adds
                            // no status effect.
                            damage = damage - resistance;
                            if (damage > 0)
                            {
                                target.adjustHealth(-damage, src.getID());
                                // Only the player's death records a cause, which names the damage
                                // type and the item's localized name in lower case.
                                if (target.isDead() && target == Singletons.player)
                                {
                                    Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_SPELL_DAMAGE_1, Localization.getPronounString(Pronoun.He), type, Localization.getPronounString(Pronoun.his), item.getLocalizedName().ToLower()));
                                }
                                // Each surviving target that is not immune gets its element's
                                // status effect. The rolled argument is D3 + 2 for air and earth
                                // and D6 + 5 for fire and water, and earth checks stun immunity.
                                if (core_air_protection && !target.isDead() && !target.isImmuneToShock())
                                {
                                    target.getEffects().addStatusEffect(64, Dice.roll("D3") + 2, 5, src.getID(), false);
                                }
                                if (core_fire_protection && !target.isDead() && !target.isImmuneToFire())
                                {
                                    target.getEffects().addStatusEffect(60, Dice.roll("D6") + 5, 5, src.getID(), false);
                                }
                                if (core_water_protection && !target.isDead() && !target.isImmuneToFrost())
                                {
                                    target.getEffects().addStatusEffect(48, Dice.roll("D6") + 5, 5, src.getID(), false);
                                }
                                if (core_earth_protection && !target.isDead() && !target.isImmuneToStun())
                                {
                                    target.getEffects().addStatusEffect(67, Dice.roll("D3") + 2, 5, src.getID(), false);
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Hands out vellum fragments until the thermal tattoo is unlocked. It draws one at random
        /// from fragments 1 to 5 whose game event is not yet set and marks it, so each fragment is
        /// given once per player. Returns null once the tattoo is done or all five have been given.
        /// </summary>
        public static Item createIncantation()
        {
            if (!Achievements.isCompleted(Heritage.THERMAL_TATTOO, false))
            {
                List<int> list = new List<int>();
                if (!Singletons.player.isCompleted(Player.GameEvent.INCANTATION_1)) list.Add(1);
                if (!Singletons.player.isCompleted(Player.GameEvent.INCANTATION_2)) list.Add(2);
                if (!Singletons.player.isCompleted(Player.GameEvent.INCANTATION_3)) list.Add(3);
                if (!Singletons.player.isCompleted(Player.GameEvent.INCANTATION_4)) list.Add(4);
                if (!Singletons.player.isCompleted(Player.GameEvent.INCANTATION_5)) list.Add(5);
                if (list.Count > 0)
                {
                    // Example: with events 1 and 3 already set, the list is [2, 4, 5] and one of
                    // them is drawn.
                    int index = list[RNG.random(list.Count)];
                    switch (index)
                    {
                        case 1: Singletons.player.setCompleted(Player.GameEvent.INCANTATION_1, true); break;
                        case 2: Singletons.player.setCompleted(Player.GameEvent.INCANTATION_2, true); break;
                        case 3: Singletons.player.setCompleted(Player.GameEvent.INCANTATION_3, true); break;
                        case 4: Singletons.player.setCompleted(Player.GameEvent.INCANTATION_4, true); break;
                        case 5: Singletons.player.setCompleted(Player.GameEvent.INCANTATION_5, true); break;
                        default: break;
                    }

                    // The fragment number is stored only in the image index, 1101 to 1105. No
                    // subtype is set here, so getDesc and use() see the subtype only after
                    // identifyIncantation.
                    Tool vellum = new Tool();
                    vellum.setName("Strange Vellum");
                    vellum.setSize(1, 1);
                    vellum.setImageIndex(1100 + index);
                    return vellum;
                }
            }
            return null;
        }

        /// <summary>
        /// Recovers the fragment number from the image set by createIncantation; for example, image
        /// 1103 gives subtype 3, which getDesc and the recitation in use() then read.
        /// </summary>
        public void identifyIncantation()
        {
            int index = getImageIndex() - 1100;
            setIdentified(true);
            setSubType(index);
        }
    }
}
