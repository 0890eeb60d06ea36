/*
 * Implements a wall torch whose light comes from an owned Lamp. The lamp is placed one tile out
 * from the wall in the facing direction, which is stored as the sub type. Using the torch toggles
 * the lamp between radius 0 and 2, and updatePrefab then adds or removes the fire animation to
 * match. Location, direction and light-radius changes are all forwarded to the lamp, and the lamp
 * is saved as the tile's XML child.
 */
using System;
using Jaldalin.XML;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using static Rogue.Logic.Creatures.Player;

namespace Rogue.Logic.Dungeons {
	public class Torch:Tile, Usable {

		private static string N_S_PREFAB = "rogue/prefabs/torchFire0";
		private static string E_W_PREFAB = "rogue/prefabs/torchFire1";
	
		private Lamp lamp;
		/// <summary>
		/// The fire animation currently attached; it is null while unlit or before updatePrefab
		/// runs.
		/// </summary>
		private PrefabAnim prefab;

		public Torch(Direction direction):base(TileType.Torch) {
			setName("wall torch");
			// The lamp must exist before setDirection runs, since setDirection positions it
			// through setLocation.
			lamp = new Lamp();
			setClosed(true);
			setImpassable(true);
			setDirection(direction);
		}

		public Torch(Torch torch):base(torch) {
			// Builds a separate Lamp from the source's instead of sharing the reference.
			lamp = new Lamp(torch.lamp);
		}

		public Torch(XMLNode node):base(TileType.Torch) {
			fromXMLNode(node);
		}

		public override XMLTree toXMLTree() {
			XMLTree tree = base.toXMLTree();
			XMLTree lampTree = lamp.toXMLTree();
			if(lampTree != null && lampTree.getRoot() != null) {
				tree.getRoot().addChild(new XMLNode(lampTree.getRoot()));
			}
			return tree;
		}

		public override void fromXMLNode(XMLNode node) {
			base.fromXMLNode(node);
			if(node != null) {
				if(node.getChild() != null) {
					// The first child node is read as the lamp; a torch saved without one gets a
					// new default lamp.
					lamp = new Lamp(node.getChild());
				}
				else {
					lamp = new Lamp();
				}
			}
		}

		public override Tile duplicate() {
			return new Torch(this);
		}

		public override int getImageIndex() {
			// Overlay tiles in default-overlay areas shift the image by 16. For each direction the
			// lit index is the unlit one plus 8, so a lit east torch on such an overlay gives 124.
			int overlay = Singletons.area.getOverlayType() == OverlayType.Default && Singletons.area.isOverlay(getX(), getY())? 16: 0;
			switch((Direction)getSubType()) {
				case Direction.North:	return lamp.getLightRadius() > 0? 104 + overlay: 96 + overlay;
				case Direction.South:	return lamp.getLightRadius() > 0? 106 + overlay: 98 + overlay;
				case Direction.East:	return lamp.getLightRadius() > 0? 108 + overlay: 100 + overlay;
				case Direction.West:	return lamp.getLightRadius() > 0? 110 + overlay: 102 + overlay;
			}
			return -1;
		}

		public override string onEntry() {
			return null;
		}

		public override string onLook() {
			return lamp.getLightRadius() > 0? Localization.getString(StrCat.TileLogs, "You see a lit %s.", getLocalizedName().ToLower()): Localization.getString(StrCat.TileLogs, "You see an unlit %s.", getLocalizedName().ToLower());
		}
	
		public bool isLit() {
			return lamp != null && lamp.getLightRadius() > 0;
		}
	
		public Lamp getLamp() {
			return lamp;
		}
	
		public int getDirection() {
			return getSubType();
		}
	
		public override void setLocation(int x, int y) {
			// Negative coordinates are ignored entirely, leaving both torch and lamp where they
			// were.
			if(x >= 0 && y >= 0) {
				base.setLocation(x, y);
				int lampX = x;
				int lampY = y;
				switch((Direction)getSubType()) {
					// The lamp sits on the tile the torch faces; if that would give a negative
					// coordinate, it stays on the torch's own tile.
					case Direction.North:	lampY--; break;
					case Direction.South:	lampY++; break;
					case Direction.East:	lampX++; break;
					case Direction.West:	lampX--; break;
				}
				if(lamp != null) {
					if(lampX >= 0 && lampY >= 0) {
						lamp.setLocation(lampX, lampY);
					}
					else {
						lamp.setLocation(x, y);
					}
				}
			}
		}
		
		public override void setLightRadius(int radius) {
			if(lamp != null) {
				lamp.setLightRadius(radius);
			}
		}

		/// <summary>
		/// This hides the base setDirection. Re-applying the current location moves the lamp to the
		/// new facing side.
		/// </summary>
		public new void setDirection(Direction direction) {
			setSubType((int)direction);
			setLocation(getX(), getY());
		}

		/// <summary>
		/// Any existing fire animation is detached first and the new one then attached, so passing
		/// null only removes it.
		/// </summary>
		public override void setPrefab(PrefabAnim prefab) {
			if(this.prefab != null) {
				this.prefab.setPrefab(null, 0, 0);
				this.prefab = null;
			}
			if(prefab != null) {
				string name = null;
				int x = Singletons.areaAnim.getPixelPositionX(getX());
				int y = Singletons.areaAnim.getPixelPositionY(getY());
				bool overlay = Singletons.area.isOverlay(getX(), getY());
				// North and south share one fire prefab and east and west the other. The offsets
				// move the fire away from the tile's pixel position and differ on overlay tiles
				// for every direction except north.
				switch((Direction)getSubType()) {
					case Direction.North:
						name = N_S_PREFAB;
						x = x;
						y = y - 24;
					break;
					case Direction.South:
						name = N_S_PREFAB;
						x = x;
						y = y - (overlay? 15: 6);
					break;
					case Direction.East:
						name = E_W_PREFAB;
						x = x + (overlay? 19: 20);
						y = y - (overlay? 9: 18);
					break;
					case Direction.West:
						name = E_W_PREFAB;
						x = x - (overlay? 19: 20);
						y = y - (overlay? 9: 18);
					break;
				}
				this.prefab = prefab;
				prefab.setPrefab(Singletons.client.instantiate(name), x, y);
			}
		}

		/// <summary>
		/// Keeps the animation in step with the lamp: it is removed when the radius is 0 and
		/// attached from the area's wall prefab when the lamp is lit.
		/// </summary>
		public override void updatePrefab() {
			if(prefab != null && lamp.getLightRadius() == 0) {
				setPrefab(null);
			}
			else if(prefab == null && lamp.getLightRadius() > 0) {
				setPrefab(Singletons.areaAnim.getWallPrefab());
			}
		}

		public Damage getUseDamage() {
			return null;
		}

		public int getUseDifficulty(Rogue.Logic.Creatures.Creature creature) {
			return 2;
		}
		
		public void setUseDifficulty(int difficulty) {}

		public string onUseCriticalSuccess() {
			return onUseSuccess();
		}

		public string onUseSuccess() {
			// Toggles the light. The radius must change before updatePrefab runs, because
			// updatePrefab reads it.
			if(lamp.getLightRadius() > 0) {
				lamp.setLightRadius(0);
				updatePrefab();
				SoundDefines.playSound(Sound.DouseTorch);
				return Localization.getString(StrCat.TileLogs, "You douse %s.", getTheName(false));
			}
			lamp.setLightRadius(2);
			updatePrefab();
			// Only the first lighting grants experience, and only to players without the CLOSABLE
			// bloodline. Every lighting sets the DARK_PASSENGER_FAILED event.
			if(!isTriggered()) {
				setTriggered(true);
				if(!Singletons.player.hasBloodline(CLOSABLE)) {
					Singletons.player.gainExperience(1);
				}
			}
			SoundDefines.playSound(Sound.LightTorch);
			Singletons.player.setCompleted(GameEvent.DARK_PASSENGER_FAILED, true);
			return Localization.getString(StrCat.TileLogs, "You light %s.", getTheName(false));
		}

		public string onUseFailure() {
			return null;
		}

		public string onUseCriticalFailure() {
			return null;
		}		

		public string onUseCauseOfDeath() {
			return null;
		}

	}
}
