/*
 * Pairs one of four ability kinds with a score, and offers copying, a localized label and a
 * combat-style modifier derived from the score.
 */
using System;
namespace Rogue.Logic.Creatures
{
    public struct Ability
    {
        private static string[] NAMES = { "Strength", "Agility", "Stamina", "Charisma" };
		
        public const int TYPES = 4;
        public enum Type { Strength, Agility, Stamina, Charisma };
        public Type type;
        public int value;
		
        public Ability(Type type, int value)
        {
            this.type = type;
            this.value = value;
        }
		
        public Ability(Ability ability)
        {
            type = ability.type;
            value = ability.value;
        }
		
        public override string ToString()
        {
            return Localization.getString(StrCat.Abilities, NAMES[(int)type]) + ": " + value;
        }
		
        /// <summary>
        /// Maps scores 2 to 12 linearly onto -5 to +5, so score 7 gives 0 and score 10 gives +3;
        /// higher scores clamp at +5 and lower ones at -5.
        /// </summary>
        public int getModifier()
        {
            if(2 <= value && value <= 12) return value - 7;
            else if(value > 12) return 5;
            else return -5;
        }
    }
}
