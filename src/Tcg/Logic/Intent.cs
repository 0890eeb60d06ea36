/*
 * Holds a planned action linked to a card: an icon, damage, healing and armour amounts, and an
 * optional status effect with its value. Every field is set only by the constructors and read
 * through getters, so an Intent never changes after it is built.
 */
namespace Tcg.Logic {
    public class Intent {
        private CardID cardID;

        private IntentIcon icon;

        private int damage;
        private int healing;
        private int armour;

        private StatusEffect effect;
        private int value;

        /// <summary>
        /// The defaults leave unused amounts at 0 and the effect Undefined, so a damage-only intent
        /// needs just cardID, icon and damage.
        /// </summary>
        public Intent(CardID cardID, IntentIcon icon, int damage = 0, int healing = 0, int armour = 0, StatusEffect effect = StatusEffect.Undefined, int value = 0) {
            this.cardID = cardID;
            this.icon = icon;

            this.damage = damage;
            this.healing = healing;
            this.armour = armour;

            this.effect = effect; 
            this.value = value;
        }

        /// <summary>
        /// Copies all seven fields from intent.
        /// </summary>
        public Intent(Intent intent) {
            cardID = intent.cardID;
            icon = intent.icon;

            damage = intent.damage;
            healing = intent.healing;
            armour = intent.armour;

            effect = intent.effect;
            value = intent.value;
        }

        /// <summary>
        /// Lists the fields separated by commas in declaration order.
        /// </summary>
        public override string ToString() {
            return "Intent: " + cardID.ToString() + ", " + icon.ToString() + ", " + damage.ToString() + ", " + healing.ToString() + ", " + armour.ToString() + ", " + effect.ToString() + ", " + value.ToString();
        }

        public CardID getCardID() {
            return cardID;
        }

        public IntentIcon getIcon() {
            return icon;
        }

        public int getDamage() {
            return damage;
        }

        public int getHealing() {
            return healing;
        }

        public int getArmour() {
            return armour;
        }

        public StatusEffect getEffect() {
            return effect;
        }

        public int getValue() {
            return value;
        }
    }
}
