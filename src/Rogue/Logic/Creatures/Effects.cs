/*
 * Tracks the timed conditions on one creature as a list of Effect entries keyed by integer type
 * ids that index a static name table. The conditions are spells, curses, poisons, diseases, status
 * conditions, attribute damage and bonuses, and a few special ones. Static predicates sort an id
 * into categories by range checks, and addEffect uses them to send a new condition to a
 * per-category adder; each adder checks immunities, logs, plays a sound, and either extends a
 * matching entry or appends a new one. Query methods turn the current list into attribute,
 * resistance, hit and regeneration modifiers, and processEffects advances each entry and drops
 * finished ones. initStaticData must run before any name lookup, since ENTRIES bounds every one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldalin.XML;
using Rogue.Logic;
using Rogue.Logic.Items;
using Rogue.Logic.Creatures;
using Rogue.Logic.Knowledge;

#pragma warning disable 1591,469,108,114,628

namespace Rogue.Logic.Creatures
{
/// <summary>
/// Holds one creature's effect list and the creature it belongs to. The creature is used for
/// immunity, talent and bloodline tests, for events, and for the wording of log lines. Type ids
/// double as indexes into DATA, so each constant must equal the position of its row in the table
/// built by initStaticData.
/// </summary>
public class Effects: Jaldalin.XML.Extensible
{
    /// <summary>
    /// Builds the shared name table. Until this runs, ENTRIES is 0, so every static name lookup
    /// returns null and getEffectByName returns -1.
    /// </summary>
    public static void initStaticData ()
    {
        // Row order is the id order. Row 0 is OOGLED, rows 74 to 77 are the attribute-damage ids
        // and rows 78 to 81 are the bonus ids. Adding a row anywhere but the end shifts every
        // later row, and those rows then no longer match the constants below. The four identical
        // Zombie Pox rows keep ids 86 to 89 distinct while sharing one display name.
        DATA = new EffectData[] {
            new EffectData("Oogled", StrCat.EffectNames),
            new EffectData("Divine Grace", StrCat.SpellNames),
            new EffectData("Divine Might", StrCat.SpellNames),
            new EffectData("Divine Reach", StrCat.SpellNames),
            new EffectData("Divine Shield", StrCat.SpellNames),
            new EffectData("Renewing Touch", StrCat.SpellNames),
            new EffectData("Amplify Magic", StrCat.SpellNames),
            new EffectData("Enlarge Orb", StrCat.SpellNames),
            new EffectData("Illumination", StrCat.SpellNames),
            new EffectData("Mage Armour", StrCat.SpellNames),
            new EffectData("Mirror Image", StrCat.SpellNames),
            new EffectData("Capture Soul", StrCat.SpellNames),
            new EffectData("Demonic Visage", StrCat.SpellNames),
            new EffectData("Enslave Daemon", StrCat.SpellNames),
            new EffectData("Curse of Agony", StrCat.CurseNames),
            new EffectData("Curse of Envy", StrCat.CurseNames),
            new EffectData("Curse of Gluttony", StrCat.CurseNames),
            new EffectData("Curse of Greed", StrCat.CurseNames),
            new EffectData("Curse of Hunger", StrCat.CurseNames),
            new EffectData("Curse of Lust", StrCat.CurseNames),
            new EffectData("Curse of Pride", StrCat.CurseNames),
            new EffectData("Curse of Sloth", StrCat.CurseNames),
            new EffectData("Curse of Thirst", StrCat.CurseNames),
            new EffectData("Curse of Wrath", StrCat.CurseNames),
            new EffectData("Blinding Poison", StrCat.PoisonNames),
            new EffectData("Charming Poison", StrCat.PoisonNames),
            new EffectData("Confusing Poison", StrCat.PoisonNames),
            new EffectData("Deadly Poison", StrCat.PoisonNames),
            new EffectData("Deafening Poison", StrCat.PoisonNames),
            new EffectData("Draining Poison", StrCat.PoisonNames),
            new EffectData("Leeching Poison", StrCat.PoisonNames),
            new EffectData("Paralytic Poison", StrCat.PoisonNames),
            new EffectData("Silencing Poison", StrCat.PoisonNames),
            new EffectData("Sleeping Poison", StrCat.PoisonNames),
            new EffectData("Slowing Poison", StrCat.PoisonNames),
            new EffectData("Aching Muscle", StrCat.DiseaseNames),
            new EffectData("Bloody Flux", StrCat.DiseaseNames),
            new EffectData("Bone Plague", StrCat.DiseaseNames),
            new EffectData("Burning Lung", StrCat.DiseaseNames),
            new EffectData("Dungeon Fever", StrCat.DiseaseNames),
            new EffectData("Itching Groin", StrCat.DiseaseNames),
            new EffectData("Putrid Breath", StrCat.DiseaseNames),
            new EffectData("Swollen Joint", StrCat.DiseaseNames),
            new EffectData("Rotting Flesh", StrCat.DiseaseNames),
            new EffectData("Afraid", StrCat.EffectNames),
            new EffectData("Asleep", StrCat.EffectNames),
            new EffectData("Blinded", StrCat.EffectNames),
            new EffectData("Charmed", StrCat.EffectNames),
            new EffectData("Chilled", StrCat.EffectNames),
            new EffectData("Confused", StrCat.EffectNames),
            new EffectData("Deafened", StrCat.EffectNames),
            new EffectData("Energised", StrCat.EffectNames),
            new EffectData("Envious", StrCat.EffectNames),
            new EffectData("Frenzied", StrCat.EffectNames),
            new EffectData("Greedy", StrCat.EffectNames),
            new EffectData("Hastened", StrCat.EffectNames),
            new EffectData("Insightful", StrCat.EffectNames),
            new EffectData("Invisible", StrCat.EffectNames),
            new EffectData("Levitated", StrCat.EffectNames),
            new EffectData("Lustful", StrCat.EffectNames),
            new EffectData("On fire", StrCat.EffectNames),
            new EffectData("Paralysed", StrCat.EffectNames),
            new EffectData("Polymorphed", StrCat.EffectNames),
            new EffectData("Reckless", StrCat.EffectNames),
            new EffectData("Shocked", StrCat.EffectNames),
            new EffectData("Silenced", StrCat.EffectNames),
            new EffectData("Slowed", StrCat.EffectNames),
            new EffectData("Stunned", StrCat.EffectNames),
            new EffectData("Vitalised", StrCat.EffectNames),
            new EffectData("Revitalised", StrCat.EffectNames),
            new EffectData("Literate", StrCat.EffectNames),
            new EffectData("Informed", StrCat.EffectNames),
            new EffectData("Fearless", StrCat.EffectNames),
            new EffectData("Bestial", StrCat.EffectNames),
            new EffectData("-1 Strength", StrCat.EffectNames),
            new EffectData("-1 Agility", StrCat.EffectNames),
            new EffectData("-1 Stamina", StrCat.EffectNames),
            new EffectData("-1 Charisma", StrCat.EffectNames),
            new EffectData("+1 Strength", StrCat.EffectNames),
            new EffectData("+1 Agility", StrCat.EffectNames),
            new EffectData("+1 Stamina", StrCat.EffectNames),
            new EffectData("+1 Charisma", StrCat.EffectNames),
            new EffectData("Wounded", StrCat.EffectNames),
            new EffectData("Exhausted", StrCat.EffectNames),
            new EffectData("Disoriented", StrCat.EffectNames),
            new EffectData("Did I Err?", StrCat.EffectNames),
            new EffectData("Zombie Pox", StrCat.EffectNames),
            new EffectData("Zombie Pox", StrCat.EffectNames),
            new EffectData("Zombie Pox", StrCat.EffectNames),
            new EffectData("Zombie Pox", StrCat.EffectNames),
            new EffectData("Annoying", StrCat.EffectNames),
            new EffectData("Empathic", StrCat.EffectNames),
            new EffectData("Gluttonous", StrCat.EffectNames),
            new EffectData("Proud", StrCat.EffectNames),
            new EffectData("Immobility", StrCat.EffectNames),
            new EffectData("Midas Bag", StrCat.EffectNames),
            new EffectData("Gutless", StrCat.EffectNames),
            new EffectData("Hallucination", StrCat.EffectNames),
            new EffectData("Alcoholic", StrCat.EffectNames)
        };
        // ENTRIES is the bound that every range-checked lookup uses; with this table it is 99.
        ENTRIES = DATA.Length;
    }
    
    /// <summary>
    /// Starts with an empty list. The creature reference is kept for every later immunity check,
    /// event and message.
    /// </summary>
    public Effects (Creature creature)
    {
        effects = new List<Effect>();
        this.creature = creature;
    }
    
    /// <summary>
    /// Builds a new Effect from each entry of the source through Effect's own constructor, so this
    /// list is a separate List object from the source's. The creature reference is shared, not
    /// duplicated.
    /// </summary>
    public Effects (Effects effects)
    {
        this.effects = new List<Effect>();
        for (int i = 0; i < effects.effects.Count; i++)
            this.effects.Add(new Effect(effects.effects[i]));
        this.creature = effects.creature;
    }
    
    /// <summary>
    /// creature must be set before fromXMLNode runs, because each Effect read from the node is
    /// built with it.
    /// </summary>
    public Effects (XMLNode node, Creature creature)
    {
        this.creature = creature;
        fromXMLNode(node);
    }
    
    /// <summary>
    /// Lists one entry per line, indented. A null entry prints as an empty indented line because of
    /// the null-conditional call.
    /// </summary>
    public override string ToString ()
    {
        string s = "Effects:\n";
        for (int i = 0; i < effects.Count; i++)
            s += "  " + effects[i]?.ToString() + "\n";
        return s;
    }
    
    /// <summary>
    /// Wraps each entry's own XML tree under a single effects root in list order, which is the
    /// order fromXMLNode reads them back in.
    /// </summary>
    public XMLTree toXMLTree ()
    {
        XMLTree tree = new XMLTree("<effects/>\n");
        XMLNode root = tree.getRoot();
        for (int i = 0; i < effects.Count; i++)
        {
            XMLTree t = effects[i].toXMLTree();
            root.addChild(new XMLNode(t.getRoot()));
        }
        return tree;
    }
    
    /// <summary>
    /// Replaces the whole list and discards anything already present. A null node gives an empty
    /// list rather than an error.
    /// </summary>
    public void fromXMLNode (XMLNode node)
    {
        this.effects = new List<Effect>();
        if (node != null)
        {
            XMLNode child = node.getChild();
            // The child count bounds the walk, and getNext moves to the next sibling after each
            // read. Each child becomes one Effect built for this creature.
            int nchildren = node.countChildren();
            for (int i = 0; i < nchildren; i++)
            {
                effects.Add(new Effect(child, creature));
                child = child.getNext();
            }
        }
    }
    
    /// <summary>
    /// Scans the table linearly and compares with CompareTo, so the first matching row wins. For
    /// example, "Zombie Pox" gives 86, never 87 to 89. A null or unknown name gives -1, as does any
    /// name before initStaticData has run.
    /// </summary>
    public static int getEffectByName (string name)
    {
        if (name != null)
        {
            for (int i = 0; i < ENTRIES; i++)
                if (name.CompareTo(DATA[i].name) == 0)
                    return (i);
        }
        return -1;
    }
    
    /// <summary>
    /// This accessor and the next three share the same guard. Any id outside 0 to ENTRIES-1,
    /// including the -1 from getEffectByName, returns null instead of indexing the table.
    /// </summary>
    public static string getName (int type)
    {
        if (type >= 0 && type < ENTRIES)
            return DATA[type].name;
        return null;
    }
    
    public static string getLocalizedName (int type)
    {
        if (type >= 0 && type < ENTRIES)
            return DATA[type].localized;
        return null;
    }
    
    public static string getUpperCaseName (int type)
    {
        if (type >= 0 && type < ENTRIES)
            return DATA[type].uppercase;
        return null;
    }
    
    public static string getLowerCaseName (int type)
    {
        if (type >= 0 && type < ENTRIES)
            return DATA[type].lowercase;
        return null;
    }
    
    /// <summary>
    /// Buffs are the spell ids DIVINE_GRACE to ENSLAVE_DAEMON, the four bonus ids, and seven listed
    /// status ids. POLYMORPHED counts as magic but not as a buff.
    /// </summary>
    public static bool isBuffEffect (int type)
    {
        if ((type >= DIVINE_GRACE && type <= ENSLAVE_DAEMON) || (type >= STRENGTH_BONUS && type <= CHARISMA_BONUS) || type == ENERGISED || type == HASTENED || type == INSIGHTFUL || type == INVISIBLE || type == LEVITATED || type == VITALISED || type == REVITALISED)
            return true;
        else
            return false;
    }
    
    /// <summary>
    /// Magic covers ids 1 to 13 plus INVISIBLE, LEVITATED and POLYMORPHED. Because addEffect tests
    /// this category first, those three status-range ids go to addMagicEffect, not addStatusEffect.
    /// </summary>
    public static bool isMagicEffect (int type)
    {
        if ((type >= DIVINE_GRACE && type <= ENSLAVE_DAEMON) || type == INVISIBLE || type == LEVITATED || type == POLYMORPHED)
            return true;
        else
            return false;
    }
    
    /// <summary>
    /// Reads the entry's type and applies the int test; the same pattern repeats in each Effect
    /// overload below.
    /// </summary>
    public static bool isMagicEffect (Effect effect)
    {
        return (isMagicEffect(effect.getType()));
    }
    
    /// <summary>
    /// Curses are the ten consecutive ids 14 to 23.
    /// </summary>
    public static bool isCurseEffect (int type)
    {
        if (type >= CURSE_OF_AGONY && type <= CURSE_OF_WRATH)
            return true;
        else
            return false;
    }
    
    public static bool isCurseEffect (Effect effect)
    {
        return (isCurseEffect(effect.getType()));
    }
    
    /// <summary>
    /// Poisons are the consecutive ids 24 to 34.
    /// </summary>
    public static bool isPoisonEffect (int type)
    {
        if (type >= BLINDING_POISON && type <= SLOWING_POISON)
            return true;
        else
            return false;
    }
    
    public static bool isPoisonEffect (Effect effect)
    {
        return (isPoisonEffect(effect.getType()));
    }
    
    /// <summary>
    /// Diseases are the consecutive ids 35 to 43.
    /// </summary>
    public static bool isDiseaseEffect (int type)
    {
        if (type >= ACHING_MUSCLE && type <= ROTTING_FLESH)
            return true;
        else
            return false;
    }
    
    public static bool isDiseaseEffect (Effect effect)
    {
        return (isDiseaseEffect(effect.getType()));
    }
    
    /// <summary>
    /// Status covers ids 44 to 73 (the talent ids included), WOUNDED, EXHAUSTED, DISORIENTED,
    /// ANNOYING, and every id from EMPATHIC upward with no upper bound. The damage and bonus ids 74
    /// to 81, DID_I_ERR and the pox stages fall outside it, which keeps them off the status path in
    /// addEffect.
    /// </summary>
    public static bool isStatusEffect (int type)
    {
        if ((type >= AFRAID && type <= BESTIAL) || type == WOUNDED || type == EXHAUSTED || type == DISORIENTED || type == ANNOYING || type >= EMPATHIC)
            return true;
        else
            return false;
    }
    
    /// <summary>
    /// Damage ids are 74 to 77. In the table they sit directly after the status block and before
    /// the bonus block, even though their constants are declared after the bonus ones.
    /// </summary>
    public static bool isDamageEffect (int type)
    {
        if (type >= STRENGTH_DAMAGE && type <= CHARISMA_DAMAGE)
            return true;
        else
            return false;
    }
    
    public static bool isDamageEffect (Effect effect)
    {
        return (isDamageEffect(effect.getType()));
    }
    
    /// <summary>
    /// Bonus ids are 78 to 81.
    /// </summary>
    public static bool isBonusEffect (int type)
    {
        if (type >= STRENGTH_BONUS && type <= CHARISMA_BONUS)
            return true;
        else
            return false;
    }
    
    public static bool isBonusEffect (Effect effect)
    {
        return (isBonusEffect(effect.getType()));
    }
    
    /// <summary>
    /// Misc covers OOGLED (id 0), DID_I_ERR and the four zombie pox stages. No earlier category in
    /// addEffect claims these, so they reach addMiscEffect.
    /// </summary>
    public static bool isMiscEffect (int type)
    {
        if (type == OOGLED || type == DID_I_ERR || (type >= ZOMBIE_POX_1 && type <= ZOMBIE_POX_4))
            return true;
        else
            return false;
    }
    
    public static bool isMiscEffect (Effect effect)
    {
        return (isMiscEffect(effect.getType()));
    }
    
    /// <summary>
    /// The four pox stages are consecutive ids, so one range test catches any stage.
    /// </summary>
    public static bool isZombiePox (int type)
    {
        if (type >= ZOMBIE_POX_1 && type <= ZOMBIE_POX_4)
            return true;
        else
            return false;
    }
    
    public static bool isZombiePox (Effect effect)
    {
        return (isZombiePox(effect.getType()));
    }
    
    /// <summary>
    /// Slow covers two poisons and two status ids. missNextTurn gives each of these a stamina check
    /// to decide whether the creature skips its turn.
    /// </summary>
    public static bool isSlowEffect (int type)
    {
        if (type == PARALYTIC_POISON || type == SLOWING_POISON || type == CHILLED || type == SLOWED)
            return true;
        else
            return false;
    }
    
    public static bool isSlowEffect (Effect effect)
    {
        return (isSlowEffect(effect.getType()));
    }
    
    /// <summary>
    /// These are the ids whose duration addStatusEffect halves when the creature knows the talent
    /// flag it tests.
    /// </summary>
    public static bool isMentalEffect (int type)
    {
        if (type == CHARMED || type == ENVIOUS || type == AFRAID || type == FRENZIED || type == GREEDY || type == LUSTFUL || type == RECKLESS)
            return true;
        else
            return false;
    }
    
    public static bool isMentalEffect (Effect effect)
    {
        return (isMentalEffect(effect.getType()));
    }
    
    /// <summary>
    /// Talent effects are the four ids LITERATE to BESTIAL. Removing one from the player through
    /// removeEffect(int) raises event 25.
    /// </summary>
    public static bool isTalentEffect (int type)
    {
        if (type >= LITERATE && type <= BESTIAL)
            return true;
        else
            return false;
    }
    
    public static bool isTalentEffect (Effect effect)
    {
        return (isTalentEffect(effect.getType()));
    }
    
    /// <summary>
    /// Builds a line saying an effect no longer applies, or returns null for ids it has no wording
    /// for: OOGLED, DID_I_ERR, the pox stages and every id from EMPATHIC upward. The player gets
    /// second-person wording; any other creature is named through getLocalizedName.
    /// </summary>
    public static string getRemoveString (Creature creature, int type)
    {
        // Spells, curses, poisons and diseases share the "no longer affected by" wording, filled
        // with the lower-case table name.
        if ((type >= DIVINE_GRACE && type <= ENSLAVE_DAEMON) || (type >= CURSE_OF_AGONY && type <= CURSE_OF_WRATH) || (type >= BLINDING_POISON && type <= SLOWING_POISON) || (type >= ACHING_MUSCLE && type <= ROTTING_FLESH))
        {
            if (creature == Singletons.player)
                return "$6" + Localization.getString(StrCat.EffectLogs, "You are no longer affected by %s.", getLowerCaseName(type));
            else
                return "$6" + Localization.getString(StrCat.EffectLogs, "%s is no longer affected by %s.", creature.getLocalizedName(), getLowerCaseName(type));
        }
        else if ((type >= AFRAID && type <= BESTIAL) || type == WOUNDED || type == EXHAUSTED || type == DISORIENTED || type == ANNOYING)
        {
            // The status group, talents included, uses "no longer" followed directly by the
            // lower-case name.
            if (creature == Singletons.player)
                return "$6" + Localization.getString(StrCat.EffectLogs, "You are no longer %s.", getLowerCaseName(type));
            else
                return "$6" + Localization.getString(StrCat.EffectLogs, "%s is no longer %s.", creature.getLocalizedName(), getLowerCaseName(type));
        }
        else if (type >= STRENGTH_DAMAGE && type <= CHARISMA_DAMAGE)
        {
            // Ending an attribute-damage entry reports the matching +1, the reverse of the -1
            // message that addDamageEffect logs.
            switch (type)
            {
                case STRENGTH_DAMAGE:
                    if (creature == Singletons.player)
                        return "$6" + Localization.getString(StrCat.EffectFeels, "+1 Strength");
                    else
                        return "$6" + Localization.getString(StrCat.EffectSeems, "+1 Strength", creature.getLocalizedName());
                case AGILITY_DAMAGE:
                    if (creature == Singletons.player)
                        return "$6" + Localization.getString(StrCat.EffectFeels, "+1 Agility");
                    else
                        return "$6" + Localization.getString(StrCat.EffectSeems, "+1 Agility", creature.getLocalizedName());
                case STAMINA_DAMAGE:
                    if (creature == Singletons.player)
                        return "$6" + Localization.getString(StrCat.EffectFeels, "+1 Stamina");
                    else
                        return "$6" + Localization.getString(StrCat.EffectSeems, "+1 Stamina", creature.getLocalizedName());
                case CHARISMA_DAMAGE:
                    if (creature == Singletons.player)
                        return "$6" + Localization.getString(StrCat.EffectFeels, "+1 Charisma");
                    else
                        return "$6" + Localization.getString(StrCat.EffectSeems, "+1 Charisma", creature.getLocalizedName());
            }
        }
        else if (type >= STRENGTH_BONUS && type <= CHARISMA_BONUS)
        {
            // Ending a bonus entry reports the matching -1, the reverse of the +1 message that
            // addBonusEffect logs.
            switch (type)
            {
                case STRENGTH_BONUS:
                    if (creature == Singletons.player)
                        return "$6" + Localization.getString(StrCat.EffectFeels, "-1 Strength");
                    else
                        return "$6" + Localization.getString(StrCat.EffectSeems, "-1 Strength", creature.getLocalizedName());
                case AGILITY_BONUS:
                    if (creature == Singletons.player)
                        return "$6" + Localization.getString(StrCat.EffectFeels, "-1 Agility");
                    else
                        return "$6" + Localization.getString(StrCat.EffectSeems, "-1 Agility", creature.getLocalizedName());
                case STAMINA_BONUS:
                    if (creature == Singletons.player)
                        return "$6" + Localization.getString(StrCat.EffectFeels, "-1 Stamina");
                    else
                        return "$6" + Localization.getString(StrCat.EffectSeems, "-1 Stamina", creature.getLocalizedName());
                case CHARISMA_BONUS:
                    if (creature == Singletons.player)
                        return "$6" + Localization.getString(StrCat.EffectFeels, "-1 Charisma");
                    else
                        return "$6" + Localization.getString(StrCat.EffectSeems, "-1 Charisma", creature.getLocalizedName());
            }
        }
        // Reached for ids outside every group above, so a caller must handle null before logging
        // the result.
        return null;
    }
    
    public Creature getCreature ()
    {
        return creature;
    }
    
    public int getEffectCount ()
    {
        return effects.Count;
    }
    
    /// <summary>
    /// Each Hastened entry gets its own 2D6 roll and succeeds on 8 or more; the first success
    /// returns true. With no Hastened entry, no dice are rolled.
    /// </summary>
    public bool canActTwice ()
    {
        for (int i = 0; i < effects.Count; i++)
            if (effects[i].getType() == HASTENED && Dice.roll("2D6") >= 8)
                return true;
        return false;
    }
    
    /// <summary>
    /// Returns true at the first entry that costs the creature its turn. Asleep, Paralysed, Shocked
    /// and Stunned do so outright. A slow type does so only if the creature is not immune to slow
    /// and fails a stamina check at 7 plus the entry's power level; a power-3 Slowed entry makes
    /// that target 10. Once an entry returns true, later entries roll no dice.
    /// </summary>
    public bool missNextTurn ()
    {
        for (int i = 0; i < effects.Count; i++)
        {
            Effect effect = effects[i];
            switch (effect.getType())
            {
                case ASLEEP:
                case PARALYSED:
                case SHOCKED:
                case STUNNED:
                    return true;
            }
            if (isSlowEffect(effect.getType()) && !creature.isImmuneToSlow() && Dice.isFailure(Dice.staminaCheck(creature, 7 + effect.getPowerLevel())))
                return true;
        }
        return false;
    }
    
    /// <summary>
    /// An index outside the list returns null rather than throwing.
    /// </summary>
    public Effect getEffect (int index)
    {
        if (index >= 0 && index < effects.Count)
            return effects[index];
        return null;
    }
    
    /// <summary>
    /// Gives one point per STRENGTH_BONUS entry, minus one per STRENGTH_DAMAGE entry, plus one if
    /// Divine Might is present. For example, 2 bonuses, 3 damages and Divine Might give 2 - 3 + 1 =
    /// 0. Divine Might counts once, whatever its power or duration.
    /// </summary>
    public int getStrength ()
    {
        int strength = countEffects(STRENGTH_BONUS);
        strength -= countEffects(STRENGTH_DAMAGE);
        if (findEffect(DIVINE_MIGHT) != null)
            return strength + 1;
        return strength;
    }
    
    /// <summary>
    /// Follows the same pattern with Divine Grace as the flat +1. Divine Grace also lifts charisma
    /// and three resistances; Divine Might lifts stamina and the other three.
    /// </summary>
    public int getAgility ()
    {
        int agility = countEffects(AGILITY_BONUS);
        agility -= countEffects(AGILITY_DAMAGE);
        if (findEffect(DIVINE_GRACE) != null)
            return agility + 1;
        return agility;
    }
    
    public int getStamina ()
    {
        int stamina = countEffects(STAMINA_BONUS);
        stamina -= countEffects(STAMINA_DAMAGE);
        if (findEffect(DIVINE_MIGHT) != null)
            return stamina + 1;
        return stamina;
    }
    
    public int getCharisma ()
    {
        int charisma = countEffects(CHARISMA_BONUS);
        charisma -= countEffects(CHARISMA_DAMAGE);
        if (findEffect(DIVINE_GRACE) != null)
            return charisma + 1;
        return charisma;
    }
    
    /// <summary>
    /// Gives half the Mage Armour power level, rounded toward zero, raised to 1 when that is zero
    /// or less. Power 5 gives 2; power 1 gives 0 and becomes 1. Without Mage Armour the result is
    /// 0. Every resistance getter below starts from this value.
    /// </summary>
    private int getMageArmourResistance ()
    {
        Effect ma = findEffect(MAGE_ARMOUR);
        if (ma != null)
        {
            int resist = ma.getPowerLevel() / 2;
            if (resist <= 0)
                return 1;
            return resist;
        }
        return 0;
    }
    
    /// <summary>
    /// Divine Grace adds one to the physical, disease and poison resistances, and Divine Might adds
    /// one to fire, frost and shock. For example, Mage Armour at power 4 plus Divine Grace gives
    /// physical resistance 3.
    /// </summary>
    public int getPhysicalResistance ()
    {
        if (findEffect(DIVINE_GRACE) != null)
            return getMageArmourResistance() + 1;
        return getMageArmourResistance();
    }
    
    public int getDiseaseResistance ()
    {
        if (findEffect(DIVINE_GRACE) != null)
            return getMageArmourResistance() + 1;
        return getMageArmourResistance();
    }
    
    public int getPoisonResistance ()
    {
        if (findEffect(DIVINE_GRACE) != null)
            return getMageArmourResistance() + 1;
        return getMageArmourResistance();
    }
    
    public int getFireResistance ()
    {
        if (findEffect(DIVINE_MIGHT) != null)
            return getMageArmourResistance() + 1;
        return getMageArmourResistance();
    }
    
    public int getFrostResistance ()
    {
        if (findEffect(DIVINE_MIGHT) != null)
            return getMageArmourResistance() + 1;
        return getMageArmourResistance();
    }
    
    public int getShockResistance ()
    {
        if (findEffect(DIVINE_MIGHT) != null)
            return getMageArmourResistance() + 1;
        return getMageArmourResistance();
    }
    
    /// <summary>
    /// Illumination gives a flat 1 whatever its power level, and the same test drives the search
    /// radius below.
    /// </summary>
    public int getLightRadius ()
    {
        if (findEffect(ILLUMINATION) != null)
            return 1;
        return 0;
    }
    
    public int getSearchRadius ()
    {
        if (findEffect(ILLUMINATION) != null)
            return 1;
        return 0;
    }
    
    /// <summary>
    /// Any single curse gives 1; further curses do not raise it.
    /// </summary>
    public int getCriticalFailureModifier ()
    {
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i].isCurseEffect())
                return 1;
        }
        return 0;
    }
    
    /// <summary>
    /// Fixed at 0, as are the health multiplier and energy modifier below; no entry changes them.
    /// </summary>
    public int getCriticalSuccessModifier ()
    {
        return 0;
    }
    
    public int getHealthMultiplier ()
    {
        return 0;
    }
    
    public int getEnergyModifier ()
    {
        return 0;
    }
    
    /// <summary>
    /// Slowing Poison lowers block, dodge and parry each by its full power level, so power 4 gives
    /// -4 to all three. The other slow types do not touch these values.
    /// </summary>
    public int getBlockModifier ()
    {
        Effect effect = findEffect(SLOWING_POISON);
        if (effect != null)
            return -effect.getPowerLevel();
        return 0;
    }
    
    public int getDodgeModifier ()
    {
        Effect effect = findEffect(SLOWING_POISON);
        if (effect != null)
            return -effect.getPowerLevel();
        return 0;
    }
    
    public int getParryModifier ()
    {
        Effect effect = findEffect(SLOWING_POISON);
        if (effect != null)
            return -effect.getPowerLevel();
        return 0;
    }
    
    /// <summary>
    /// Blinding and Confusing Poison stack, so power 3 and power 2 give -5. The ranged modifier
    /// repeats this calculation exactly.
    /// </summary>
    public int getMeleeHitModifier ()
    {
        int modifier = 0;
        Effect blinding = findEffect(BLINDING_POISON);
        if (blinding != null)
        modifier -= blinding.getPowerLevel();
        Effect confusing = findEffect(CONFUSING_POISON);
        if (confusing != null)
            modifier -= confusing.getPowerLevel();
        return modifier;
    }
    
    public int getRangedHitModifier ()
    {
        int modifier = 0;
        Effect blinding = findEffect(BLINDING_POISON);
        if (blinding != null)
        modifier -= blinding.getPowerLevel();
        Effect confusing = findEffect(CONFUSING_POISON);
        if (confusing != null)
            modifier -= confusing.getPowerLevel();
        return modifier;
    }
    
    /// <summary>
    /// Adds Deafening and Silencing Poison penalties on top of the melee pair, each skipped when
    /// the creature knows the talent flag tested here. For example, Blinding 2 and Deafening 3 give
    /// -5 without the talent and -2 with it.
    /// </summary>
    public int getSpellHitModifier ()
    {
        int modifier = 0;
        Effect blinding = findEffect(BLINDING_POISON);
        if (blinding != null)
        modifier -= blinding.getPowerLevel();
        Effect confusing = findEffect(CONFUSING_POISON);
        if (confusing != null)
            modifier -= confusing.getPowerLevel();
        Effect deafening = findEffect(DEAFENING_POISON);
        if (deafening != null && !creature.isTalentKnown(131072L))
            modifier -= deafening.getPowerLevel();
        Effect silencing = findEffect(SILENCING_POISON);
        if (silencing != null && !creature.isTalentKnown(131072L))
            modifier -= silencing.getPowerLevel();
        return modifier;
    }
    
    /// <summary>
    /// Leeching Poison lowers health regeneration by its power level; Draining Poison does the same
    /// to energy regeneration below.
    /// </summary>
    public int getHealthRegenModifier ()
    {
        Effect effect = findEffect(LEECHING_POISON);
        if (effect != null)
            return -effect.getPowerLevel();
        return 0;
    }
    
    public int getEnergyRegenModifier ()
    {
        Effect effect = findEffect(DRAINING_POISON);
        if (effect != null)
            return -effect.getPowerLevel();
        return 0;
    }
    
    /// <summary>
    /// Routes by category in a fixed order, so an id in two categories goes to the first that
    /// claims it; INVISIBLE, LEVITATED and POLYMORPHED therefore reach addMagicEffect. Ids that no
    /// branch claims, including the bonus ids 78 to 81 and negative ids, return false with no
    /// change. forceEffect is passed only to the adders that check immunities.
    /// </summary>
    public bool addEffect (int effect, int duration, int powerLevel, string source, bool forceEffect = false)
    {
        if (isMagicEffect(effect))
            return addMagicEffect(effect, duration, powerLevel, source);
        else if (isCurseEffect(effect))
            return addCurseEffect(effect, duration, powerLevel, source, forceEffect);
        else if (isPoisonEffect(effect))
            return addPoisonEffect(effect, duration, powerLevel, source, forceEffect);
        else if (isDiseaseEffect(effect))
            return addDiseaseEffect(effect, duration, powerLevel, source, forceEffect);
        else if (isStatusEffect(effect))
            return addStatusEffect(effect, duration, powerLevel, source, forceEffect);
        else if (isDamageEffect(effect))
            return addDamageEffect(effect, duration, powerLevel, source);
        else if (isMiscEffect(effect))
            return addMiscEffect(effect, duration, powerLevel, source);
        return false;
    }
    
    /// <summary>
    /// With the bloodline flag tested here, a duration under 360 for any of eight listed ids is
    /// raised to 360 before merging. Returns true only when a new entry is appended; extending an
    /// existing one returns false even though the creature changed.
    /// </summary>
    public bool addMagicEffect (int effect, int duration, int powerLevel = 5, string source = null)
    {
        if (isMagicEffect(effect))
        {
            if (creature.hasBloodline(262144L) && duration < 360)
            {
                if (effect == DIVINE_GRACE || effect == DIVINE_MIGHT || effect == DIVINE_REACH || effect == AMPLIFY_MAGIC || effect == ILLUMINATION  || effect == MAGE_ARMOUR || effect == DEMONIC_VISAGE || effect == LEVITATED)
                    duration = 360;
            }
            Effect e = findEffect(effect);
            if (e != null)
            {
                // This merge rule is shared by the magic, curse, poison, disease, status and misc
                // adders. A duration of exactly 6000 replaces the current one instead of adding to
                // it; any other value is added, so 40 remaining plus 30 gives 70. Power only
                // rises, to the larger of the old and new values.
                if (duration == 6000)
                    e.setDuration(6000);
                else
                    e.setDuration(e.getDuration() + duration);
                if (powerLevel > e.getPowerLevel())
                    e.setPowerLevel(powerLevel);
                // Event 20 is raised on both the extend and add paths, so listeners hear of
                // extensions as well as new entries.
                creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
            }
            else
            {
                effects.Add(new Effect(effect, duration, powerLevel, creature, source));
                // Divine Might adds one health only when first applied, not when extended.
                // getStamina's +1 comes from the same entry.
                if (effect == DIVINE_MIGHT)
                    creature.adjustHealth(1, null);
                creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
                // checkChallenges runs only for new entries, since an extension cannot change any
                // count it tests.
                checkChallenges();
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Immunity to curses blocks the curse unless forceEffect is set. The message is logged before
    /// the merge, so a repeated curse logs again even when it only extends the existing entry.
    /// </summary>
    public bool addCurseEffect (int effect, int duration, int powerLevel, string source, bool forceEffect = false)
    {
        if (isCurseEffect(effect))
        {
            if (forceEffect || !creature.isImmuneToCurse())
            {
                // A non-player target is reported only when source matches the player's id; a null
                // source logs nothing for it.
                if (creature == Singletons.player)
                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectLogs, "You are cursed."), false);
                else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectLogs, "%s is cursed.", creature.getLocalizedName()), false);
                Effect e = findEffect(effect);
                if (e != null)
                {
                    if (duration == 6000)
                        e.setDuration(6000);
                    else
                        e.setDuration(e.getDuration() + duration);
                    if (powerLevel > e.getPowerLevel())
                        e.setPowerLevel(powerLevel);
                    creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
                }
                else
                {
                    // The curse sound plays only for a fresh curse, unlike the log line above.
                    SoundDefines.playSound(Sound.GainCurse, creature);
                    effects.Add(new Effect(effect, duration, powerLevel, creature, source));
                    creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
                    checkChallenges();
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Follows the curse flow with poison immunity and a groan sound. For the player, once the
    /// STEALER_SPAWNED game event is completed, every poisoning, extensions included, also marks
    /// SHROOMPION_FAILED.
    /// </summary>
    public bool addPoisonEffect (int effect, int duration, int powerLevel = 5, string source = null, bool forceEffect = false)
    {
        if (isPoisonEffect(effect))
        {
            if (forceEffect || !creature.isImmuneToPoison())
            {
                if (creature == Singletons.player)
                {
                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectLogs, "You are poisoned."), false);
                    if (Singletons.player.isCompleted(Player.GameEvent.STEALER_SPAWNED))
                        Singletons.player.setCompleted(Player.GameEvent.SHROOMPION_FAILED, true);
                }
                else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectLogs, "%s is poisoned.", creature.getLocalizedName()), false);
                Effect e = findEffect(effect);
                if (e != null)
                {
                    if (duration == 6000)
                        e.setDuration(6000);
                    else
                        e.setDuration(e.getDuration() + duration);
                    if (powerLevel > e.getPowerLevel())
                        e.setPowerLevel(powerLevel);
                    creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
                }
                else
                {
                    SoundDefines.playSound(Sound.Groan, creature);
                    effects.Add(new Effect(effect, duration, powerLevel, creature, source));
                    creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
                    checkChallenges();
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Follows the same flow with disease immunity and a sneeze sound on first infection.
    /// </summary>
    public bool addDiseaseEffect (int effect, int duration, int powerLevel = 5, string source = null, bool forceEffect = false)
    {
        if (isDiseaseEffect(effect))
        {
            if (forceEffect || !creature.isImmuneToDisease())
            {
                if (creature == Singletons.player)
                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectLogs, "You are diseased."), false);
                else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectLogs, "%s is diseased.", creature.getLocalizedName()), false);
                Effect e = findEffect(effect);
                if (e != null)
                {
                    if (duration == 6000)
                        e.setDuration(6000);
                    else
                        e.setDuration(e.getDuration() + duration);
                    if (powerLevel > e.getPowerLevel())
                        e.setPowerLevel(powerLevel);
                    creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
                }
                else
                {
                    SoundDefines.playSound(Sound.Sneeze, creature);
                    effects.Add(new Effect(effect, duration, powerLevel, creature, source));
                    creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
                    checkChallenges();
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// The steps run in order: the bloodline polymorph shortcut, then halving of mental durations,
    /// then the per-type immunity check, then the merge or add. Because addEffect sends POLYMORPHED
    /// to addMagicEffect, the shortcut is reached only when this method is called directly.
    /// </summary>
    public bool addStatusEffect (int effect, int duration, int powerLevel = 5, string source = null, bool forceEffect = false)
    {
        if (isStatusEffect(effect))
        {
            // With the bloodline flag tested here, polymorph becomes a shapeshift call and no
            // entry is added, yet true is returned.
            if (effect == POLYMORPHED && creature.hasBloodline(8192L))
            {
                Actions.shapeshift(creature, 2147483648L);
                return true;
            }
            // With the talent flag tested here, a positive mental duration is halved by integer
            // division. A duration of 7 becomes 3, and 1 becomes 0, which rejects the effect
            // entirely.
            if (creature.isTalentKnown(4194304L))
            {
                if (isMentalEffect(effect) && duration > 0)
                {
                    duration /= 2;
                    if (duration == 0)
                        return false;
                }
            }
            // Each listed type has its own immunity test, and forceEffect skips all of them. Types
            // without a case, such as Hastened or the talent ids, get no immunity check here.
            switch (effect)
            {
                case AFRAID:
                    if (!forceEffect && creature.isImmuneToFear())
                        return false;
                    break;
                case ASLEEP:
                    if (!forceEffect && creature.isImmuneToSleep())
                        return false;
                    break;
                case BLINDED:
                    if (!forceEffect && creature.isImmuneToBlind())
                        return false;
                    break;
                case CHARMED:
                    if (!forceEffect && creature.isImmuneToCharm())
                        return false;
                    break;
                case CHILLED:
                    if (!forceEffect && creature.isImmuneToFrost())
                        return false;
                    break;
                case CONFUSED:
                    if (!forceEffect && creature.isImmuneToConfusion())
                        return false;
                    break;
                case DEAFENED:
                    if (!forceEffect && creature.isImmuneToDeafen())
                        return false;
                    break;
                case ON_FIRE:
                    if (!forceEffect && creature.isImmuneToFire())
                        return false;
                    break;
                case PARALYSED:
                    if (!forceEffect && creature.isImmuneToParalysis())
                        return false;
                    break;
                case POLYMORPHED:
                    if (!forceEffect && creature.isImmuneToPolymorph())
                        return false;
                    break;
                case SHOCKED:
                    if (!forceEffect && creature.isImmuneToShock())
                        return false;
                    break;
                case SILENCED:
                    if (!forceEffect && creature.isImmuneToSilence())
                        return false;
                    break;
                case SLOWED:
                    if (!forceEffect && creature.isImmuneToSlow())
                        return false;
                    break;
                case STUNNED:
                    if (!forceEffect && creature.isImmuneToStun())
                        return false;
                    break;
                case WOUNDED:
                    if (!forceEffect && creature.isImmuneToBleed())
                        return false;
                    break;
            }
            // Merging happens only after the immunity checks, so an existing entry on an immune
            // creature is not extended either.
            Effect e = findEffect(effect);
            if (e != null)
            {
                if (duration == 6000)
                    e.setDuration(6000);
                else
                    e.setDuration(e.getDuration() + duration);
                if (powerLevel > e.getPowerLevel())
                    e.setPowerLevel(powerLevel);
                creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
            }
            else
            {
                // Sounds and extra steps apply to a new entry only. Talent ids are refused when
                // the creature already knows 10 or more talents; that refusal returns before any
                // sound, log or entry.
                switch (effect)
                {
                    case AFRAID:
                        SoundDefines.playSound(Sound.Afraid, creature);
                        break;
                    case ASLEEP:
                        SoundDefines.playSound(Sound.Asleep, creature);
                        break;
                    case BLINDED:
                        SoundDefines.playSound(Sound.Blinded, creature);
                        // Blinding the player hides the area prefabs; removeEffect shows them
                        // again when the entry leaves the player.
                        if (creature == Singletons.player)
                            Singletons.areaAnim.hidePrefabs();
                        break;
                    case CHARMED:
                        SoundDefines.playSound(Sound.Charmed, creature);
                        break;
                    case CHILLED:
                        SoundDefines.playSound(Sound.Chilled, creature);
                        break;
                    case CONFUSED:
                        SoundDefines.playSound(Sound.Gasp, creature);
                        break;
                    case DEAFENED:
                        SoundDefines.playSound(Sound.Deafened, creature);
                        break;
                    case ENERGISED:
                        SoundDefines.playSound(Sound.Energised, creature);
                        break;
                    case HASTENED:
                        SoundDefines.playSound(Sound.Hastened, creature);
                        break;
                    case INSIGHTFUL:
                        SoundDefines.playSound(Sound.Insightful, creature);
                        break;
                    case INVISIBLE:
                        SoundDefines.playSound(Sound.Invisible, creature);
                        break;
                    case LEVITATED:
                        SoundDefines.playSound(Sound.Levitated, creature);
                        break;
                    case PARALYSED:
                        SoundDefines.playSound(Sound.Paralysed, creature);
                        break;
                    case POLYMORPHED:
                        SoundDefines.playSound(Sound.Polymorphed, creature);
                        break;
                    case SHOCKED:
                        SoundDefines.playSound(Sound.Shocked, creature);
                        break;
                    case SILENCED:
                        SoundDefines.playSound(Sound.Silenced, creature);
                        break;
                    case SLOWED:
                        SoundDefines.playSound(Sound.Slowed, creature);
                        break;
                    case STUNNED:
                        SoundDefines.playSound(Sound.Stunned, creature);
                        break;
                    case VITALISED:
                        SoundDefines.playSound(Sound.Vitalised, creature);
                        break;
                    case REVITALISED:
                        SoundDefines.playSound(Sound.Revitalised, creature);
                        break;
                    case LITERATE:
                    case INFORMED:
                    case FEARLESS:
                    case BESTIAL:
                        if (creature.getNumberOfKnownTalents() >= 10)
                            return false;
                        SoundDefines.playSound(Sound.TalentGained, creature);
                        break;
                    case WOUNDED:
                        SoundDefines.playSound(Sound.Wounded, creature);
                        break;
                    case EXHAUSTED:
                        break;
                    case DISORIENTED:
                        break;
                    case DID_I_ERR:
                        break;
                    case ZOMBIE_POX_1:
                        break;
                    case ZOMBIE_POX_2:
                        break;
                    case ZOMBIE_POX_3:
                        break;
                    case ZOMBIE_POX_4:
                        break;
                    case ANNOYING:
                        break;
                }
                // The table's internal name is passed as the message key for both the player
                // wording and the other-creature wording.
                if (creature == Singletons.player)
                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, DATA[effect].name), false);
                else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, DATA[effect].name, creature.getLocalizedName()), false);
                effects.Add(new Effect(effect, duration, powerLevel, creature, source));
                creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
                checkChallenges();
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Each attribute-damage type is capped at five entries; a sixth returns false with no sound or
    /// log. Unlike the merging adders, every call appends a separate entry, because each entry
    /// counts as one point in getStrength and the related getters.
    /// </summary>
    public bool addDamageEffect (int effect, int duration, int powerLevel, string source)
    {
        if (isDamageEffect(effect))
        {
            if (countEffects(effect) < 5)
            {
                // A zero duration is rolled as (power + 3) D6, times 10. Power 2 rolls 5D6, which
                // gives 50 to 300.
                if (duration == 0)
                    duration = Dice.roll((powerLevel + 3) + "D6") * 10;
                SoundDefines.playSound(Sound.Cough, creature);
                effects.Add(new Effect(effect, duration, powerLevel, creature, source));
                creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
                switch (effect)
                {
                    case STRENGTH_DAMAGE:
                        if (creature == Singletons.player)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "-1 Strength"), false);
                        else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "-1 Strength", creature.getLocalizedName()), false);
                        break;
                    case AGILITY_DAMAGE:
                        if (creature == Singletons.player)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "-1 Agility"), false);
                        else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "-1 Agility", creature.getLocalizedName()), false);
                        break;
                    case STAMINA_DAMAGE:
                        if (creature == Singletons.player)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "-1 Stamina"), false);
                        else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "-1 Stamina", creature.getLocalizedName()), false);
                        break;
                    case CHARISMA_DAMAGE:
                        if (creature == Singletons.player)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "-1 Charisma"), false);
                        else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "-1 Charisma", creature.getLocalizedName()), false);
                        break;
                }
                // This call can complete the flu challenge once all four damage types reach five
                // entries.
                checkChallenges();
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Removes one damage entry and reports the +1 recovery. An entry that is null, not in the list
    /// or not a damage type is ignored and gives false. The player-only cleanup in removeEffect
    /// does not run here.
    /// </summary>
    public bool removeDamageEffect (Effect effect)
    {
        if (effect != null && effects.Contains(effect) && isDamageEffect(effect.getType()))
        {
            effects.Remove(effect);
            creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
            string source = effect.getSource();
            switch (effect.getType())
            {
                case STRENGTH_DAMAGE:
                    if (creature == Singletons.player)
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "+1 Strength"), false);
                    else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "+1 Strength", creature.getLocalizedName()), false);
                    break;
                case AGILITY_DAMAGE:
                    if (creature == Singletons.player)
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "+1 Agility"), false);
                    else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "+1 Agility", creature.getLocalizedName()), false);
                    break;
                case STAMINA_DAMAGE:
                    // Recovering stamina also restores one health point, before the log line.
                    creature.adjustHealth(1, null);
                    if (creature == Singletons.player)
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "+1 Stamina"), false);
                    else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "+1 Stamina", creature.getLocalizedName()), false);
                    break;
                case CHARISMA_DAMAGE:
                    if (creature == Singletons.player)
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "+1 Charisma"), false);
                    else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                        Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "+1 Charisma", creature.getLocalizedName()), false);
                    break;
            }
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Works like addDamageEffect, with the same five-entry cap per type, the same rolled default
    /// duration and one entry per point, but plays no sound. addEffect never calls this method,
    /// because none of the categories it tests includes the bonus ids.
    /// </summary>
    public bool addBonusEffect (int effect, int duration, int powerLevel, string source)
    {
        if (isBonusEffect(effect))
        {
            if (countEffects(effect) < 5)
            {
                if (duration == 0)
                    duration = Dice.roll((powerLevel + 3) + "D6") * 10;
                effects.Add(new Effect(effect, duration, powerLevel, creature, source));
                creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
                switch (effect)
                {
                    case STRENGTH_BONUS:
                        if (creature == Singletons.player)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "+1 Strength"), false);
                        else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "+1 Strength", creature.getLocalizedName()), false);
                        break;
                    case AGILITY_BONUS:
                        if (creature == Singletons.player)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "+1 Agility"), false);
                        else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "+1 Agility", creature.getLocalizedName()), false);
                        break;
                    case STAMINA_BONUS:
                        if (creature == Singletons.player)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "+1 Stamina"), false);
                        else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "+1 Stamina", creature.getLocalizedName()), false);
                        break;
                    case CHARISMA_BONUS:
                        if (creature == Singletons.player)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "+1 Charisma"), false);
                        else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                            Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "+1 Charisma", creature.getLocalizedName()), false);
                        break;
                }
                checkChallenges();
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// OOGLED cannot be placed on the player. DID_I_ERR only adds a log line and, for the player, a
    /// sound before the common merge. A ZOMBIE_POX_1 request advances the highest existing stage
    /// instead of stacking. This adder does not call checkChallenges.
    /// </summary>
    public bool addMiscEffect (int effect, int duration, int powerLevel, string source)
    {
        if (isMiscEffect(effect))
        {
            if (effect == OOGLED && creature == Singletons.player)
                return false;
            if (effect == DID_I_ERR)
            {
                if (creature == Singletons.player)
                {
                    SoundDefines.playSound(Sound.Afraid, creature);
                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectFeels, "Did I Err?"), false);
                }
                else if (source != null && source.CompareTo(Singletons.player.getID()) == 0)
                    Singletons.combatLog.println("$6" + Localization.getString(StrCat.EffectSeems, "Did I Err?", creature.getLocalizedName()), false);
            }
            else if (effect == ZOMBIE_POX_1)
            {
                // Checks the highest pox stage first. With stage 4 present, the creature is killed
                // and false is returned. With stage 3 present, it is removed and stage 4 added;
                // likewise stage 2 becomes 3 and stage 1 becomes 2. With no stage present, stage 1
                // is added fresh. A later-stage id passed directly skips this ladder and merges
                // like any misc type.
                Effect e = null;
                if ((e = findEffect(ZOMBIE_POX_4)) != null)
                {
                    if (creature == Singletons.player)
                        Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_ZOMBIE_POX, Localization.getPronounString(Pronoun.He)));
                    creature.killInstantly(source);
                    return false;
                }
                else if ((e = findEffect(ZOMBIE_POX_3)) != null)
                {
                    effects.Remove(e);
                    effect = ZOMBIE_POX_4;
                }
                else if ((e = findEffect(ZOMBIE_POX_2)) != null)
                {
                    effects.Remove(e);
                    effect = ZOMBIE_POX_3;
                }
                else if ((e = findEffect(ZOMBIE_POX_1)) != null)
                {
                    effects.Remove(e);
                    effect = ZOMBIE_POX_2;
                }
            }
            // After a stage advance the new stage is usually absent, so it is appended with the
            // incoming duration and power, not those of the removed stage.
            Effect f = findEffect(effect);
            if (f != null)
            {
                if (duration == 6000)
                    f.setDuration(6000);
                else
                    f.setDuration(f.getDuration() + duration);
                if (powerLevel > f.getPowerLevel())
                    f.setPowerLevel(powerLevel);
                creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
            }
            else
            {
                effects.Add(new Effect(effect, duration, powerLevel, creature, source));
                creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Delegates to the entry overload, then raises event 25 for the player when the removed entry
    /// was a talent. Returns the removed entry, or null for an index outside the list.
    /// </summary>
    public Effect removeEffect (int index)
    {
        if (index >= 0 && index < effects.Count)
        {
            Effect removed = effects[index];
            removeEffect(removed);
            if (creature == Singletons.player && isTalentEffect(removed))
                Singletons.player.processCreatureEvent(new CreatureEvent(25, Singletons.player, 0L));
            return removed;
        }
        return null;
    }
    
    /// <summary>
    /// Does nothing for null or for an entry not in this list. Removing MIRROR_IMAGE calls
    /// killInstantly on the creature before the entry leaves the list. Player-only cleanup runs
    /// after event 20: Dungeon Fever clears the AURELIUS_FEVER flag, Blinded shows the prefabs
    /// again, and Polymorphed replays its sound.
    /// </summary>
    public void removeEffect (Effect effect)
    {
        if (effect != null && effects.Contains(effect))
        {
            if (effect.getType() == MIRROR_IMAGE)
                creature.killInstantly(null);
            effects.Remove(effect);
            creature.processCreatureEvent(new CreatureEvent(20, creature, 0L));
            if (creature == Singletons.player)
            {
                switch (effect.getType())
                {
                    case DUNGEON_FEVER:
                        Singletons.player.setCompleted(Player.GameEvent.AURELIUS_FEVER, false);
                        break;
                    case BLINDED:
                        Singletons.areaAnim.showPrefabs();
                        break;
                    case POLYMORPHED:
                        SoundDefines.playSound(Sound.Polymorphed, creature);
                        break;
                }
            }
        }
    }
    
    /// <summary>
    /// Returns the first entry of that type in list order. Damage and bonus types can hold up to
    /// five entries, and only the earliest of them is returned.
    /// </summary>
    public Effect findEffect (int type)
    {
        int n = effects.Count;
        for (int i = 0; i < n; i++)
        {
            Effect effect = effects[i];
            if (effect.getType() == type)
                return effect;
        }
        return null;
    }
    
    /// <summary>
    /// Scans from the end, so the most recently appended magic entry is found first. The other
    /// category finders below work the same way.
    /// </summary>
    public Effect findMagicEffect ()
    {
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            Effect effect = effects[i];
            if (isMagicEffect(effect.getType()))
                return effect;
        }
        return null;
    }
    
    public Effect findCurseEffect ()
    {
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            Effect effect = effects[i];
            if (isCurseEffect(effect.getType()))
                return effect;
        }
        return null;
    }
    
    public Effect findPoisonEffect ()
    {
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            Effect effect = effects[i];
            if (isPoisonEffect(effect.getType()))
                return effect;
        }
        return null;
    }
    
    public Effect findDiseaseEffect ()
    {
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            Effect effect = effects[i];
            if (isDiseaseEffect(effect.getType()))
                return effect;
        }
        return null;
    }
    
    public Effect findDamageEffect ()
    {
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            Effect effect = effects[i];
            if (isDamageEffect(effect.getType()))
                return effect;
        }
        return null;
    }
    
    /// <summary>
    /// Counts entries of one exact type. For damage and bonus types, this count is the point total
    /// the attribute getters use.
    /// </summary>
    public int countEffects (int type)
    {
        int count = 0;
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i].getType() == type)
                count++;
        }
        return count;
    }
    
    /// <summary>
    /// Uses each entry's own buff test; FULLY_BUFFED in checkChallenges needs 12.
    /// </summary>
    public int countBuffEffects ()
    {
        int count = 0;
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i].isBuffEffect())
                count++;
        }
        return count;
    }
    
    public int countCurseEffects ()
    {
        int count = 0;
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i].isCurseEffect())
                count++;
        }
        return count;
    }
    
    public int countPoisonEffects ()
    {
        int count = 0;
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i].isPoisonEffect())
                count++;
        }
        return count;
    }
    
    public int countDiseaseEffects ()
    {
        int count = 0;
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i].isDiseaseEffect())
                count++;
        }
        return count;
    }
    
    public int countTalentEffects ()
    {
        int count = 0;
        for (int i = 0; i < effects.Count; i++)
        {
            if (isTalentEffect(effects[i].getType()))
                count++;
        }
        return count;
    }
    
    /// <summary>
    /// Acts for the player only, and each challenge is tested only while it is not yet completed.
    /// ONE_NASTY_FLU needs exactly five of each damage type, which equals the cap in
    /// addDamageEffect. DARK_SHROUD needs ten curses, and FULLY_BUFFED needs twelve buffs.
    /// </summary>
    private void checkChallenges ()
    {
        if (creature == Singletons.player)
        {
            if (!Achievements.isCompleted(Challenge.ONE_NASTY_FLU))
            {
                if (countEffects(STRENGTH_DAMAGE) == 5 && countEffects(AGILITY_DAMAGE) == 5 && countEffects(STAMINA_DAMAGE) == 5 && countEffects(CHARISMA_DAMAGE) == 5)
                    Achievements.setCompleted(Challenge.ONE_NASTY_FLU, true, true);
            }
            if (!Achievements.isCompleted(Challenge.DARK_SHROUD))
            {
                if (countCurseEffects() >= 10)
                    Achievements.setCompleted(Challenge.DARK_SHROUD, true, true);
            }
            if (!Achievements.isCompleted(Challenge.FULLY_BUFFED))
            {
                if (countBuffEffects() >= 12)
                    Achievements.setCompleted(Challenge.FULLY_BUFFED, true, true);
            }
        }
    }
    
    /// <summary>
    /// Adds value, which may be negative, to the remaining duration. A result of zero or less
    /// removes the entry through removeEffect and returns true; 5 remaining and -7 gives -2, so the
    /// entry is removed. A null entry or a positive result returns false.
    /// </summary>
    public bool adjustDuration (Effect effect, int value)
    {
        if (effect != null)
        {
            int duration = effect.getDuration() + value;
            if (duration > 0)
                effect.setDuration(duration);
            else
            {
                removeEffect(effect);
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Walks from the end so that removing the current entry does not skip the next one. Each entry
    /// advances itself through processEffect and is removed when that call returns true.
    /// </summary>
    public void processEffects ()
    {
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            Effect effect = effects[i];
            if (effect.processEffect())
                removeEffect(effect);
        }
    }
    
    /// <summary>
    /// FIRST_MISC and LAST_MISC are both 0, which covers only OOGLED.
    /// </summary>
    public const int FIRST_MISC = 0;
    public const int LAST_MISC = 0;
    public const int FIRST_MAGIC = DIVINE_GRACE;
    public const int LAST_MAGIC = ENSLAVE_DAEMON;
    public const int FIRST_CURSE = CURSE_OF_AGONY;
    public const int LAST_CURSE = CURSE_OF_WRATH;
    public const int FIRST_POISON = BLINDING_POISON;
    public const int LAST_POISON = SLOWING_POISON;
    public const int FIRST_DISEASE = ACHING_MUSCLE;
    public const int LAST_DISEASE = ROTTING_FLESH;
    /// <summary>
    /// LAST_STATUS stops at BESTIAL, while isStatusEffect also accepts WOUNDED, EXHAUSTED,
    /// DISORIENTED, ANNOYING and every id from EMPATHIC up.
    /// </summary>
    public const int FIRST_STATUS = AFRAID;
    public const int LAST_STATUS = BESTIAL;
    public const int FIRST_DAMAGE = STRENGTH_DAMAGE;
    public const int LAST_DAMAGE = CHARISMA_DAMAGE;
    public const int FIRST_BONUS = STRENGTH_BONUS;
    public const int LAST_BONUS = CHARISMA_BONUS;

    /// <summary>
    /// Each id equals its row in the table built by initStaticData; renumbering one breaks every
    /// name lookup for that id.
    /// </summary>
    public const int OOGLED = 0;
    public const int DIVINE_GRACE = 1;
    public const int DIVINE_MIGHT = 2;
    public const int DIVINE_REACH = 3;
    public const int DIVINE_SHIELD = 4;
    public const int RENEWING_TOUCH = 5;
    public const int AMPLIFY_MAGIC = 6;
    public const int ENLARGE_ORB = 7;
    public const int ILLUMINATION = 8;
    public const int MAGE_ARMOUR = 9;
    public const int MIRROR_IMAGE = 10;
    public const int CAPTURE_SOUL = 11;
    public const int DEMONIC_VISAGE = 12;
    public const int ENSLAVE_DAEMON = 13;
    public const int CURSE_OF_AGONY = 14;
    public const int CURSE_OF_ENVY = 15;
    public const int CURSE_OF_GLUTTONY = 16;
    public const int CURSE_OF_GREED = 17;
    public const int CURSE_OF_HUNGER = 18;
    public const int CURSE_OF_LUST = 19;
    public const int CURSE_OF_PRIDE = 20;
    public const int CURSE_OF_SLOTH = 21;
    public const int CURSE_OF_THIRST = 22;
    public const int CURSE_OF_WRATH = 23;
    public const int BLINDING_POISON = 24;
    public const int CHARMING_POISON = 25;
    public const int CONFUSING_POISON = 26;
    public const int DEADLY_POISON = 27;
    public const int DEAFENING_POISON = 28;
    public const int DRAINING_POISON = 29;
    public const int LEECHING_POISON = 30;
    public const int PARALYTIC_POISON = 31;
    public const int SILENCING_POISON = 32;
    public const int SLEEPING_POISON = 33;
    public const int SLOWING_POISON = 34;
    public const int ACHING_MUSCLE = 35;
    public const int BLOODY_FLUX = 36;
    public const int BONE_PLAGUE = 37;
    public const int BURNING_LUNG = 38;
    public const int DUNGEON_FEVER = 39;
    public const int ITCHING_GROIN = 40;
    public const int PUTRID_BREATH = 41;
    public const int SWOLLEN_JOINT = 42;
    public const int ROTTING_FLESH = 43;
    public const int AFRAID = 44;
    public const int ASLEEP = 45;
    public const int BLINDED = 46;
    public const int CHARMED = 47;
    public const int CHILLED = 48;
    public const int CONFUSED = 49;
    public const int DEAFENED = 50;
    public const int ENERGISED = 51;
    public const int ENVIOUS = 52;
    public const int FRENZIED = 53;
    public const int GREEDY = 54;
    public const int HASTENED = 55;
    public const int INSIGHTFUL = 56;
    public const int INVISIBLE = 57;
    public const int LEVITATED = 58;
    public const int LUSTFUL = 59;
    public const int ON_FIRE = 60;
    public const int PARALYSED = 61;
    public const int POLYMORPHED = 62;
    public const int RECKLESS = 63;
    public const int SHOCKED = 64;
    public const int SILENCED = 65;
    public const int SLOWED = 66;
    public const int STUNNED = 67;
    public const int VITALISED = 68;
    public const int REVITALISED = 69;
    public const int LITERATE = 70;
    public const int INFORMED = 71;
    public const int FEARLESS = 72;
    public const int BESTIAL = 73;
    /// <summary>
    /// Declared out of numeric order. In the table, damage ids 74 to 77 come first, then bonus ids
    /// 78 to 81, then these three.
    /// </summary>
    public const int WOUNDED = 82;
    public const int EXHAUSTED = 83;
    public const int DISORIENTED = 84;
    public const int STRENGTH_BONUS = 78;
    public const int AGILITY_BONUS = 79;
    public const int STAMINA_BONUS = 80;
    public const int CHARISMA_BONUS = 81;
    public const int STRENGTH_DAMAGE = 74;
    public const int AGILITY_DAMAGE = 75;
    public const int STAMINA_DAMAGE = 76;
    public const int CHARISMA_DAMAGE = 77;
    public const int DID_I_ERR = 85;
    /// <summary>
    /// The four stages must stay consecutive for the range tests and in ascending order for the
    /// progression in addMiscEffect.
    /// </summary>
    public const int ZOMBIE_POX_1 = 86;
    public const int ZOMBIE_POX_2 = 87;
    public const int ZOMBIE_POX_3 = 88;
    public const int ZOMBIE_POX_4 = 89;
    public const int ANNOYING = 90;
    /// <summary>
    /// Status effects added after the table's last row, so no saved id shifts; isStatusEffect
    /// takes every id from EMPATHIC on.
    /// </summary>
    public const int EMPATHIC = 91;
    public const int GLUTTONOUS = 92;
    public const int PROUD = 93;
    public const int IMMOBILITY = 94;
    public const int MIDAS_BAG = 95;
    public const int GUTLESS = 96;
    public const int HALLUCINATION = 97;
    public const int ALCOHOLIC = 98;
    
    /// <summary>
    /// Set only by initStaticData, yet public and writable; every name lookup uses it as the table
    /// length.
    /// </summary>
    public static int ENTRIES;
    /// <summary>
    /// Shared by all instances and indexed by the id constants.
    /// </summary>
    private static EffectData[] DATA;
    /// <summary>
    /// Kept in insertion order; the backward scans in the category finders and processEffects
    /// depend on that order.
    /// </summary>
    private List<Effect> effects;
    /// <summary>
    /// The owner whose immunities, talents, bloodlines, health and events the adders and removers
    /// use.
    /// </summary>
    private Creature creature;
}
}
