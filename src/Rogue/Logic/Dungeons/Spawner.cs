/*
 * Implements a pit tile that releases summoned snakes over several turns and then vanishes. Its
 * sub data holds the number of snakes left, rolled as D6 on creation, and handleEndOfTurn spends
 * one per successful roll. Once that count is zero, the next end of turn removes the tile with an
 * explosion animation. Entering the tile instead removes it at once and spawns a lasher in its
 * place.
 */
using Jaldalin.XML;
using Jaldalin.Utils;
using Jaldalin.Gfx.Anims;
using Rogue.Logic.Creatures;
using static Rogue.Logic.Creatures.Creature;

namespace Rogue.Logic.Dungeons {
	public class Spawner:Tile, Crushable, Spawnable {

		public Spawner():base(TileType.Spawner) {
			setName("dark pit");
			// The D6 result sets how many snakes handleEndOfTurn may still release.
			setSubData(Dice.roll("D6"));
		}

		public Spawner(Spawner spawner):base(spawner) {}

		public Spawner(XMLNode node):base(TileType.Spawner) {
			fromXMLNode(node);
		}

		public override Tile duplicate() {
			return new Spawner(this);
		}
		
		public override int getImageIndex() {
			return 95;
		}

		public override string onEntry() {
			return null;
		}

		public override string onLook() {
			return Localization.getString(StrCat.TileLogs, "You see %s.", getPrefixedName(false));
		}
        
        public string onCrush(bool thePrefix) {
            if(thePrefix) {
                return Localization.getString(StrCat.TileLogs, Localization.THE_BOULDER_SEALS_TILE, getPrefixedName(false));
            }
            return Localization.getString(StrCat.TileLogs, Localization.A_BOULDER_SEALS_TILE, getPrefixedName(false));
        }

		/// <summary>
		/// A crushing boulder breaks and removes the pit without triggering it.
		/// </summary>
		public bool breakOnCrush() {
			return true;
		}

		public bool removeOnCrush() {
			return true;
		}

		public bool triggerOnCrush() {
			return false;
		}

		public Creature getSpawn() {
			return null;
		}

		public bool spawnAlways() {
			return false;
		}

		public void handleTileEntry() {
			int x = getX();
			int y = getY();
			// This acts only while the area still holds this exact instance at its coordinates, so
			// entering after removal does nothing.
			if(Singletons.area.getTile(x, y) == this) {
				Singletons.area.removeTile(this);
				Singletons.areaAnim.explodeOverlayTile(x, y, getImageIndex());
				Monster.spawnLasher(null, x, y);
			}
		}
        
        public void handleEndOfTurn() {
            int count = getSubData();
            if(count > 0) {
                int x = getX();
                int y = getY();
                // A spawn needs an empty tile and a 2D6 roll at or below 4 when the area has a
                // boss, or at or below 2 otherwise.
                int chance = Singletons.area.getBoss() != null? 4: 2;
                if(Dice.roll("2D6") <= chance && Singletons.area.getCreature(x, y) == null) {
                    Creature snake = Creature.createNamedCreature("Snake", true);
                    if(snake != null) {
                        snake.setSummoned(true);
                        Singletons.area.addCreature(snake, x, y);
                        SoundDefines.playMoveSound(snake);
                    }
                    // The count drops whenever the roll succeeds, even if the snake could not be
                    // created.
                    setSubData(count - 1);
                }
            }
            else {
                Singletons.area.removeTile(this);
                Singletons.areaAnim.explodeOverlayTile(getX(), getY(), getImageIndex());
            }
        }
	}

}
