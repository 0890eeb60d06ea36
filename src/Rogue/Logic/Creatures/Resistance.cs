/*
 * Pairs a resistance kind with a numeric value, and offers copy construction and a localized text
 * label built from the kind's name.
 */
using System;
namespace Rogue.Logic.Creatures
{
    public struct Resistance
    {
        private static string[] NAMES = { "Physical", "Fire", "Frost", "Shock", "Poison", "Disease", "Magical" };

        public const int TYPES = 6;
        public enum Type { Physical, Fire, Frost, Shock, Poison, Disease, Magical };
        public Type type;
        public int value;

        public Resistance(Type type, int value)
        {
            this.type = type;
            this.value = value;
        }

        public Resistance(Resistance ability)
        {
            type = ability.type;
            value = ability.value;
        }

        /// <summary>
        /// Indexes NAMES by the enum's ordinal, so NAMES must stay in the same order as Type.
        /// </summary>
        public override string ToString()
        {
            return Localization.getString(StrCat.Resistances, NAMES[(int)type]) + ": " + value;
        }
    }
}
