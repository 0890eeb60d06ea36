
/*
 * Tracks a creature's experience points and the level they reach, using a shared threshold table
 * built once. setValue works out the level from the points, and setLevel sets the points from the
 * level. Both clamp into levels 1 through MAX_LEVEL, so value and level stay consistent for
 * ToString, getNextLevel and the choice counters.
 */
namespace Rogue.Logic.Creatures
{
    public class Experience
    {
        public const int MAX_LEVEL = 20;

        /// <summary>
        /// With 20 levels and increment 10 the table runs 0, 0, 10, 30, 60, 100 and so on, ending
        /// at 1900 at index 20; the index is the level number.
        /// </summary>
        public static int[] LEVELS = Experience.getLevelThresholds(20, 10);

        private int value;
        private int level;

        public Experience()
        {
            this.setLevel(1);
        }

        public Experience(int value)
        {
            this.setValue(value);
        }

        public Experience(Experience experience)
        {
            this.value = experience.value;
            this.level = experience.level;
        }

        public override string ToString()
        {
            if (this.level == MAX_LEVEL)
                return "(" + Localization.getString(StrCat.StatusBarAnim, "Level") + " " + this.level.ToString() + ") " + Localization.getString(StrCat.StatusBarAnim, "Maxed Out");
            return "(" + Localization.getString(StrCat.StatusBarAnim, "Level") + " " + this.level.ToString() + ") " + this.value.ToString() + "/" + this.getNextLevel().ToString();
        }

        public int getValue()
        {
            return this.value;
        }

        public int getLevel()
        {
            return this.level;
        }

        public int getNextLevel()
        {
            // Returns the points needed for the following level, or -1 once maxed; ToString shows
            // the maxed text instead in that case.
            if (this.level < MAX_LEVEL)
            {
                return Experience.LEVELS[this.level + 1];
            }

            return -1;
        }

        /// <summary>
        /// Integer division raises each of these three counts by one every three levels: level 1
        /// gives 1, 0, 0; level 2 gives 1, 1, 0; level 3 gives 1, 1, 1; level 4 gives 2, 1, 1.
        /// </summary>
        public int getHealthMultiplier()
        {
            return (this.level + 2) / 3;
        }

        public int getAbilityChoices()
        {
            return (this.level + 1) / 3;
        }

        public int getTalentChoices()
        {
            return this.level / 3;
        }

        public void setValue(int value)
        {
            if (value <= 0)
            {
                this.value = 0;
                this.level = 1;
            }
            else if (value < Experience.LEVELS[Experience.MAX_LEVEL])
            {
                this.value = value;
                this.level = 0;
                // Counts up from 0 past every threshold the points reach, so 35 passes 0, 10 and
                // 30 but not 60, giving level 3; the upper bound check above keeps the index
                // inside the table.
                while (value >= Experience.LEVELS[this.level + 1])
                {
                    this.level++;
                }
            }
            else
            {
                this.value = Experience.LEVELS[Experience.MAX_LEVEL];
                this.level = Experience.MAX_LEVEL;
            }
        }

        public void setLevel(int level)
        {
            if (level <= 0)
            {
                this.value = 0;
                this.level = 1;
            }
            else if (level < Experience.MAX_LEVEL)
            {
                // Puts the points at the exact start of the level, so level 1 gets 0.
                this.value = Experience.LEVELS[level];
                this.level = level;
            }
            else
            {
                this.value = Experience.LEVELS[Experience.MAX_LEVEL];
                this.level = Experience.MAX_LEVEL;
            }
        }

        public static int[] getLevelThresholds(int levels, int increment = 10)
        {
            int[] results = new int[levels + 1];
            // Slots 0 and 1 stay 0, so level 1 needs no points; each later gap grows by increment,
            // and the first gap is 10 whatever increment is.
            int counter = 2;
            int tickCount = 10;

            while (counter < results.Length)
            {
                results[counter] = results[counter - 1] + tickCount;
                counter++;
                tickCount += increment;
            }

            return results;
        }
    }
}
