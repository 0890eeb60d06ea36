/*
 * Provides a tile with no image index that exists to host a visual effect prefab, currently only
 * for the MAGIC_FIRE subtype. setPrefab detaches any current effect and attaches the one for the
 * subtype at the tile's pixel position. updatePrefab keeps the effect in step with the light
 * radius: it drops the effect when the radius reaches 0 and restores it from the area's floor
 * prefab when light returns.
 */
using Jaldalin.Gfx.Anims;
using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	// ==============================================================================
	public class SFXTile : Tile
	{
		// ==========================================================================
		public const int SFX_TYPES = 1;
		public const int MAGIC_FIRE = 0;

        // --------------------------------------------------------------------------
        public SFXTile()
			: base(TileType.SFXTile)
		{
			setName("sfxtile");
		}

		// --------------------------------------------------------------------------
		public SFXTile(int subtype)
			: base(TileType.SFXTile)
		{
			setName("sfxtile");
			setSubType(subtype);
			// Only this constructor sets a light radius; the parameterless one leaves it as the
			// base set it.
			setLightRadius(1);
		}

		// --------------------------------------------------------------------------
		public SFXTile(SFXTile tile)
			: base(tile)
		{
		}

		// --------------------------------------------------------------------------
		public SFXTile(XMLNode node)
			: base(TileType.SFXTile)
		{
			fromXMLNode(node);
		}

        // --------------------------------------------------------------------------
        public override Tile duplicate()
		{
			return new SFXTile(this);
		}

        // --------------------------------------------------------------------------
        public override int getImageIndex()
		{
			return -1;
		}

		// --------------------------------------------------------------------------
		public override string onEntry()
		{
			return null;
		}

		// --------------------------------------------------------------------------
		public override string onLook()
		{
			return null;
		}

        // --------------------------------------------------------------------------
        public override void setPrefab(PrefabAnim prefab)
		{
			// Any current effect is released before a new one is attached, so the tile never holds
			// two.
			if (this.prefab != null)
			{
				this.prefab.setPrefab(null, 0, 0);
				this.prefab = null;
			}

			if (prefab != null)
			{
				string asset = null;
				int pixelX = Singletons.areaAnim.getPixelPositionX(getX());
				int pixelY = Singletons.areaAnim.getPixelPositionY(getY());

				switch (getSubType())
				{
					case MAGIC_FIRE:
						asset = "rogue/prefabs/magicFire";
						break;
				}

				// A subtype with no asset leaves the tile without a prefab.
				if (asset != null)
				{
					this.prefab = prefab;
					prefab.setPrefab(Singletons.client.instantiate(asset), pixelX, pixelY);
				}
			}
		}

		// --------------------------------------------------------------------------
		public override void updatePrefab()
		{
			// The light radius acts as the switch for the fire; for example, a radius of 0 with a
			// prefab attached detaches it.
			if (getSubType() == MAGIC_FIRE)
			{
				if (prefab != null && getLightRadius() == 0)
				{
					setPrefab(null);
				}
				else if (prefab == null && getLightRadius() > 0)
				{
					setPrefab(Singletons.areaAnim.getFloorPrefab());
				}
			}
		}

		// ==========================================================================
		private PrefabAnim prefab;
	}
}
