using System.Collections.Generic;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue;
using Tcg;
using Tcg.Gfx.Screens;
using Tcg.Logic;

namespace Tcg
{
    /** 
     * Manages game state specific to a player: health, energy, cards, etc.
     * 
     * Acts as an abstraction layer between UI and game logic.
     * 
     * Holds references to all of the elements that comprise a TCG deck, but
     * does no actual processing on them. The UI handles managing drags and drops,
     * moving cards around appropriately, etc.
     * 
     * Raises events to notify interested parties (so that they can make the UI
     * react appropriately).
     * 
     * Manages the XML tree for save/restore support.
     */
    public static class TcgPlayer
    {
        /** Maximum amount of armour a player can accumulate */
        public const int MAX_ARMOUR = 9;

        /** Maximum amount of energy a player can possess. */
        public const int MAX_ENERGY = 9;

        //////////////////////
        // Storage elements //
        //////////////////////

        /** Persistent storage array for status effects */
        private static int[] effects = new int[16];

        /** Array of listeners on this player */
        private static List<TcgListener> listeners = new List<TcgListener>();

        /** TCG screen reference */
        public static TcgGameScreen screen;

        /** Player deck */
        public static Deck deck;

        /** Player card dump */
        public static Deck dump;

        /** Player hand */
        public static Hand hand;

        /** Player buffs */
        public static Buffs buffs;

        /** Current health */
        private static int health;

        /** Maximum health */
        private static int maxHealth;

        /** Current energy */
        private static int energy;

        /** Maximum energy */
        private static int maxEnergy;

        /** Current armour */
        private static int armour;

        //////////////////////////////////////////////////////////////////////////

        /** Initializes the player into safe default values and fills the deck
         * from the given draft. */
        public static void initialize(Deck draft)
        {
            Debugger.debug("TcgPlayer.initialize();");

            // Every reset starts from 60 health and 3 energy, both at their caps, with no armour;
            // a draft only fills the deck and never changes these starting values.
            health      = maxHealth = 60;
            energy      = maxEnergy = 3;
            armour      = 0;

            // A fresh array of 16 slots, so every status effect count starts at zero and nothing
            // carries over from an earlier game.
            effects = new int[16];

            // The piles are emptied in place rather than replaced, so deck, dump, hand and buffs
            // must already be assigned before this is called, or these calls fail on null.
            deck.clear();
            dump.clear();
            hand.clear();
            buffs.clear();

            // Initialize the deck based on the current draft
            if (draft != null)
            {
                // Make a copy of all the cards in the draft
                for (int i = 0; i < draft.getCardCount(); ++i)
                    deck.addCard(new Card(draft.getCard(i)), true);

                // Ensure the deck is shuffled and ready
                deck.shuffle();
            }

            // Wire us to the animations
            listeners.Clear();
            // The listener list is rebuilt here because the screen supplies the current animation
            // objects; screen must be set before this call. Any listener added earlier through
            // addTcgListener is dropped.
            listeners.Add(screen.getHandAnim());
            listeners.Add(screen.getBuffsAnim());
            listeners.Add(screen.getHealthAnim());

            // Update upkeep effects
            processTcgEvent(new TcgEvent(4));
        }

        /**
         * @return An xml tree with current game state information.
         */
        public static XMLTree toXMLTree()
        {
            // The root gets five children in a fixed order: deck, dump, hand, buffs, then screen.
            // fromXMLNode reads them back by position and needs exactly five, so a child added or
            // reordered here must be matched there.
            XMLTree tree = new XMLTree("<tcgplayer/>\n");

            tree.getRoot().addAttribute("health", health + "");
            tree.getRoot().addAttribute("maxhealth", maxHealth + "");
            tree.getRoot().addAttribute("energy", energy + "");
            tree.getRoot().addAttribute("maxEnergy", maxEnergy + "");
            tree.getRoot().addAttribute("armour", armour + "");
            // Written as one comma-separated string of all effect counts, which fromXMLNode turns
            // back into the array.
            tree.getRoot().addAttribute("effects",
                ArrayUtils.arrayToString(effects, ','));

            tree.getRoot().addChild(new XMLNode(deck.toXMLTree().getRoot()));
            tree.getRoot().addChild(new XMLNode(dump.toXMLTree().getRoot()));
            tree.getRoot().addChild(new XMLNode(hand.toXMLTree().getRoot()));
            tree.getRoot().addChild(new XMLNode(buffs.toXMLTree().getRoot()));
            tree.getRoot().addChild(new XMLNode(screen.toXMLTree().getRoot()));

            return tree;
        }

        /** Initializes from xml. */
        public static void fromXMLNode(XMLNode node)
        {
            // Anything other than exactly five children is ignored as a whole, so the current
            // state is left as it was rather than half-restored.
            if (node != null && node.countChildren() == 5)
            {
                // Defaults are set first so that any attribute missing from the saved node falls
                // back to the starting values used by initialize.
                health    = maxHealth = 60;
                energy    = maxEnergy = 3;
                armour    = 0;

                if (node.getAttribute("health") != null)
                    health    = node.getIntAttribute("health");

                if (node.getAttribute("maxhealth") != null)
                    maxHealth = node.getIntAttribute("maxhealth");

                if (node.getAttribute("energy") != null)
                    energy    = node.getIntAttribute("energy");

                if (node.getAttribute("maxEnergy") != null)
                    maxEnergy = node.getIntAttribute("maxEnergy");

                if (node.getAttribute("armour") != null)
                    armour    = node.getIntAttribute("armour");

                if (node.getAttribute("effects") != null)
                {
                    // The array takes whatever length the saved string has. A save with fewer than
                    // 16 entries leaves a shorter array, and getEffectCount then throws for the
                    // higher effects.
                    effects = ArrayUtils.stringToArray(
                        node.getAttribute("effects"), ',');
                }
                else
                    effects = new int[16];

                // Children are read by position, in the same order toXMLTree writes them.
                deck.fromXMLNode(node.getChild(0));
                dump.fromXMLNode(node.getChild(1));
                hand.fromXMLNode(node.getChild(2));
                buffs.fromXMLNode(node.getChild(3));
                screen.fromXMLNode(node.getChild(4));

                // Wire us to the animations
                listeners.Clear();
                // Rewired after the screen is restored, so the listeners are the animation objects
                // that now belong to the restored screen.
                listeners.Add(screen.getHandAnim());
                listeners.Add(screen.getBuffsAnim());
                listeners.Add(screen.getHealthAnim());

                // Update upkeep effects
                processTcgEvent(new TcgEvent(4));
            }
        }

        /** @return Current health. */
        public static int getHealth()
        {
            return health;
        }

        /** @return Maximum health. */
        public static int getMaxHealth()
        {
            return maxHealth;
        }

        /** @return Current energy. */
        public static int getEnergy()
        {
            return energy;
        }

        /** @return Maximum energy. */
        public static int getMaxEnergy()
        {
            return maxEnergy;
        }

        /** @return Current armour. */
        public static int getArmour()
        {
            return armour;
        }

        /** @return Count of the given effect. */
        public static int getEffectCount(StatusEffect effect)
        {
            // Throws if the effect's value is outside the array; the array is 16 slots unless it
            // was loaded from a shorter saved string.
            return effects[(int)effect];
        }

        /** Adjust health by the given amount. */
        public static void adjustHealth(int change)
        {
            setHealth(health + change);
        }

        /** Set health to the given amount. */
        public static void setHealth(int health)
        {
            // Enforce cap immediately
            if (health > maxHealth)
                health = maxHealth;

            // Update the health
            if (health != TcgPlayer.health)
            {
                // Check that the player wasn't already dead
                bool wasAlive = (TcgPlayer.health > 0);

                // Tally the damage taken
                screen.adjustDamageTaken(TcgPlayer.health - health);

                // Show the animation
                screen.showStatusAnim(StatusEffect.Health,
                    health - TcgPlayer.health, 1500);

                // Announce that health was lost/gained
                TcgPlayer.health = health;

                // Check if the player was revived
                if (wasAlive && health <= 0
                    && buffs.hasCardEffect(CardEffect.OD_RestoreXHealth))
                {
                    // Get the percentage to resurrect to
                    int amount = buffs.getCombinedCardValues(
                        CardEffect.OD_RestoreXHealth);

                    // Remove all instances of the effect
                    buffs.removeAll(CardEffect.OD_RestoreXHealth);

                    // Restore health
                    TcgPlayer.health = (maxHealth * amount / 100);
                }

                // Update upkeep effects
                processTcgEvent(new TcgEvent(4));

                // Check to see if this kills the player
                if (TcgPlayer.health <= 0)
                {
                    // Check victory conditions
                    screen.checkVictoryConditions();
                }
            }
            else
            {
                // Reached whenever the capped value equals current health, so a change of zero, or
                // healing while already at the cap, plays the block sound and raises no event.
                SoundDefines.playSound(Sound.MeleeBlock, null, null);
            }

        }

        /** Set maximum health to the given amount. Also adjusts the current health
         * by the same amount. */
        public static void setMaxHealth(int maxHealth)
        {
            // The difference is taken before the cap moves. For example, going from 60 to 70 adds
            // 10 to current health, and going from 60 to 50 removes 10. The new cap then limits
            // the result inside setHealth.
            int change          = maxHealth - TcgPlayer.maxHealth;
            TcgPlayer.maxHealth = maxHealth;

            // This should also adjust the current health
            setHealth(health + change);
        }

        /** Adjust current energy by the given amount. */
        public static void adjustEnergy(int change)
        {
            setEnergy(energy + change);
        }

        /** Sets current energy to the given amount. */
        public static void setEnergy(int energy)
        {
            // Enforce floor / cap immediately
            if (energy < 0)
                energy = 0;
            else if (energy > maxEnergy)
                energy = maxEnergy;

            // A value that is unchanged after clamping raises no event and no animation.
            if (energy != TcgPlayer.energy)
            {
                // Show the animation
                if (energy > TcgPlayer.energy)
                {
                    // Only gains are animated; a loss of energy changes the value silently but
                    // still raises the upkeep event.
                    screen.showStatusAnim(StatusEffect.Energy,
                        energy - TcgPlayer.energy, 1500);
                }

                // Announce the energy
                TcgPlayer.energy = energy;

                // Update upkeep effects
                processTcgEvent(new TcgEvent(4));
            }
        }

        /** Sets maximum energy to the given amount. Also adjusts the current
         * energy by the same amount. */
        public static void setMaxEnergy(int maxEnergy)
        {
            // Enforce caps immediately
            if (maxEnergy < 0)
                maxEnergy = 0;
            else if (maxEnergy > MAX_ENERGY)
                maxEnergy = MAX_ENERGY;

            // The cap is clamped to 0..MAX_ENERGY before the difference is taken. For example,
            // with 3 max and 2 current energy, asking for 12 gives a cap of 9, a change of +6 and
            // current energy of 8.
            if (maxEnergy != TcgPlayer.maxEnergy)
            {
                int change             = maxEnergy - TcgPlayer.maxEnergy;
                TcgPlayer.maxEnergy = maxEnergy;

                // This should also adjust the current energy
                setEnergy(energy + change);
            }
        }

        /** Adjust current armour by the given amount. */
        public static void adjustArmour(int change)
        {
            setArmour(armour + change);
        }

        /** Sets current armour to the given amount. */
        public static void setArmour(int armour)
        {
            // Enforce floor / cap immediately
            if (armour < 0)
                armour = 0;
            else if (armour > MAX_ARMOUR)
                armour = MAX_ARMOUR;

            // Unlike setEnergy, both gains and losses are animated here.
            if (armour != TcgPlayer.armour)
            {
                // Show the animation
                screen.showStatusAnim(StatusEffect.Armour,
                    armour - TcgPlayer.armour, 1500);

                // Announce the armour
                TcgPlayer.armour = armour;

                // Update upkeep effects
                processTcgEvent(new TcgEvent(4));
            }
        }

        /** Sets count of the given effect. */
        public static void setEffectCount(StatusEffect effect, int count)
        {
            // Enforce floor / cap immediately
            count = (count < 0 ? 0 : count > 99 ? 99 : count);

            // Show the animation
            screen.showStatusAnim(effect, count - effects[(int)effect], 1500);

            // Set the value
            effects[(int)effect] = count;

            // Update upkeep effects
            processTcgEvent(new TcgEvent(4));
        }

        /** Adjust count of the given effect by the given amount. */
        public static void adjustEffectCount(StatusEffect effect, int increment=1)
        {
            // The default increment of 1 adds one stack; the result is clamped to 0..99 by
            // setEffectCount.
            setEffectCount(effect, getEffectCount(effect) + increment);
        }

        /** Adds a listener. 
         * 
         * @param listener TcgListener.
         */
        public static void addTcgListener(TcgListener listener)
        {
            // Duplicate and null listeners are ignored, so each listener receives each event once.
            if (listener != null && !listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        /** Removes a listener. */
        public static void removeTcgListener(TcgListener listener)
        {
            if (listener != null)
            {
                listeners.Remove(listener);
            }
        }

        /** Given an event, calls TcgListener.handleTcgEvent on all registered
         * listeners.
         * 
         * @param e TcgEvent.
         */
        public static void processTcgEvent(TcgEvent e)
        {
            // Indexed loop over the live list: a listener that adds or removes listeners while
            // handling an event changes which ones are called in this pass.
            for (int i = 0; i < listeners.Count; ++i)
            {
                listeners[i].handleTcgEvent(e);
            }
        }
    }
}
