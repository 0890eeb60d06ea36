using System;
using Jaldalin;
using Jaldalin.Gfx.Anims;
using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
	/// <summary>
	/// Superclass for all tiles. Tiles can be any displayable image in the 
	/// Level. Tile has two coordinates, x and y which allow it
	/// to be easily placed anywhere inside a Level.
	/// </summary>
	public abstract class Tile : Extensible
	{
		/// <summary>
		/// Sums to 48.
		/// </summary>
		protected const int PROPERTIES = 3 + 1 + 2 + 2 + 1 + 16 + 2 + 21;
		
		public const long L_RADIUS_1	= 1L << 0;	
		public const long L_RADIUS_2	= 1L << 1;	
		
		public const long SUB_TYPE_1 	= 1L << 2;	
		public const long SUB_TYPE_2 	= 1L << 3;	
		public const long SUB_TYPE_3 	= 1L << 4;	
		public const long SUB_TYPE_4 	= 1L << 5;	
		
		public const long SUB_DATA_1 	= 1L << 6;	
		public const long SUB_DATA_2 	= 1L << 7;	
		public const long SUB_DATA_3 	= 1L << 8;	
		public const long SUB_DATA_4 	= 1L << 9;	
		
		public const long BROKEN		= 1L << 10; 
		public const long BURNABLE 		= 1L << 11; 
		public const long FREEZABLE 	= 1L << 12; 
		public const long SHOCKABLE 	= 1L << 13; 
		public const long POISONABLE 	= 1L << 14; 
		public const long INFECTABLE 	= 1L << 15; 
		public const long GROUNDABLE 	= 1L << 16; 
		public const long DECURSABLE 	= 1L << 17; 
		public const long DISPELLABLE 	= 1L << 18; 
		public const long IMPASSABLE 	= 1L << 19; 
		public const long CLOSABLE 		= 1L << 20; 
		public const long CLOSED 		= 1L << 21; 
		public const long LOCKABLE 		= 1L << 22; 
		public const long LOCKED 		= 1L << 23; 
		public const long TRAPABLE 		= 1L << 24; 
		public const long TRAPPED 		= 1L << 25; 
		public const long HIDABLE 		= 1L << 26; 
		public const long HIDDEN 		= 1L << 27;
		public const long TRIGGERABLE 	= 1L << 28; 
		public const long TRIGGERED 	= 1L << 29; 

		/// <summary>
		/// The bit fields are light radius in bits 0-1 (0..3), sub type in bits 2-5 (0..15) and sub
		/// data in bits 6-9 (0..15). The single flags start at bit 10.
		/// </summary>
		public const long L_RADIUS_MASK = 0x0000000000000003;
		public const long SUB_TYPE_MASK = 0x000000000000003C;
		public const long SUB_DATA_MASK = 0x00000000000003C0;

		/// <summary>
		/// Element names used when saving and loading. Order matters: toXMLTree indexes this array
		/// by (int)type.
		/// </summary>
		private static string[] SUB_CLASSES = new string[] {
			"blood", "boulder", "bridge", "coffin", "decal", "door", "entrance", "extra", 
			"gate", "grave", "lamp", "lever", "pillar", "portal", "puzzle", "shroom", 
			"sign", "spawner", "storage", "torch", "trainer", "trap", "trigger", "sfxtile"
		};

		private TileType type;
		private string name;
		private string desc;
		private int x;
		private int y;
		private long properties;

		/// <summary>
		/// Constructs a new Tile with a specified type.
		/// </summary>
		/// <param name="type">Type of Tile to create.</param>
		public Tile(TileType type) 
		{
			this.type = type;
		}

		/// <summary>
		/// Creates a copy of the Tile.
		/// </summary>
		/// <param name="tile">The Tile to copy from.</param>
		public Tile(Tile tile) 
		{
			type = tile.type;
			// Goes through setLocation, so negative source coordinates are not copied.
			setLocation(tile.x, tile.y);
			if(tile.name != null) {
				setName(string.Copy(tile.name));
			}
			if(tile.desc != null) {
				setDesc(string.Copy(tile.desc));
			}
			properties = tile.properties;
		}
		
		/// <summary>
		/// Returns a copy of this Tile. This creates a deep copy of the
		/// original.
		/// </summary>
		public abstract Tile duplicate();

		/// <summary>
		/// Constructs the Tile from a specified XMLNode.
		/// </summary>
		/// <param name="node">XMLNode for the Tile.</param>
		public Tile(XMLNode node)
		{
			// fromXMLNode is virtual, so an override runs here before the subclass constructor
			// body has run. The type field is not set by this path.
			fromXMLNode(node);
		}

		/// <summary>
		/// Returns the Tile's name.
		/// </summary>
		public override string ToString()
		{
			// May return null, since setName can clear the name.
			return name;
		}

		/// <summary>
		/// Returns an XMLTree given the state of the Tile. Each sub-class needs
		/// to override this method.
		/// </summary>
		public virtual XMLTree toXMLTree()
		{
           // The element name is looked up by (int)type, so SUB_CLASSES must stay in the same
           // order as the TileType values, and each name must also be one that createSubClass
           // recognizes, or a saved tile will not load back.
           return new XMLTree("<" + SUB_CLASSES[(int)type] +	
				XMLAttribute.toString("name", name) +
				XMLAttribute.toString("desc", desc) +
				XMLAttribute.toString("x", x) +
				XMLAttribute.toString("y", y) +
				XMLAttribute.toString("properties", properties) +
				"/>\n"
          ); 
		}		

		/// <summary>
		/// Generates the Tile from an XML tree node. Each sub-classes needs to
		/// override this method.
		/// </summary>
		/// <param name="node">The XMLTree node used to create the Tile.
		/// </param>
		public virtual void fromXMLNode(XMLNode node) 
		{
			// A null node leaves every field at its default. Missing x, y or properties attributes
			// keep their current values, while a missing name or desc clears it to null.
			if(node != null) {
				setName(node.getAttribute("name")); 
				setDesc(node.getAttribute("desc"));
				if(node.getAttribute("x") != null) { 
					// Assigned directly rather than through setLocation, so the nonnegative check
					// does not apply to loaded coordinates.
					x = node.getIntAttribute("x");
				}
				if(node.getAttribute("y") != null) { 
					y = node.getIntAttribute("y");
				}
				if(node.getAttribute("properties") != null) { 
					properties = node.getLongAttribute("properties");
				}			
			}
		}
		
		/// <summary>
		/// Checks if the actor can walk through ths Tile. A Blood, Decal, Lamp,
		/// Shroom, Trap, Trigger, or an Extra of sub type 5 will not block the actor.
		/// </summary>
		public bool isNonBlocking()
		{
			// The result depends only on the runtime class and the sub type; the IMPASSABLE flag
			// is not consulted here.
			return (this is Blood || this is Decal || this is Lamp ||
				this is Shroom || this is Trap || this is Trigger ||
				(this is Extra && getSubType() == 5));
		}
	
		/// <summary>
		/// Returns the Tile's name.
		/// </summary>
		public string getName()
		{
			return name;
		}
	
		public virtual string getLocalizedName()
		{
			// Looks up the raw name in the tile names table. The result is the base for the
			// article forms below.
			return Localization.getString(StrCat.TileNames, name);
		}
	
		public virtual string getTheName(bool uppercase = false)
		{
			string name = getLocalizedName();
			// A null or empty localized name is returned unchanged. Otherwise, "Door" becomes "the
			// door", lowercased after the article.
			if(name != null && name.Length > 0) {
				string the = uppercase ?
					Localization.getString(StrCat.Grammar, "The") :
					Localization.getString(StrCat.Grammar, "the");
				// A language with an empty article gets just the lowercased name, with no leading
				// space.
				if(the.Length > 0) {
					the += " ";
				}
				return the + name.ToLower();
			}
			return name;
		}
	
		public virtual string getPrefixedName(bool uppercase = false)
		{
			string name = getLocalizedName();
			if(name != null && name.Length > 0) {
			char[] vowels = new char[] {
					'A', 'E', 'I', 'O', 'U', 'a', 'e', 'i', 'o', 'u'};
				string a = uppercase ?
					Localization.getString(StrCat.Grammar, "A") :
					Localization.getString(StrCat.Grammar, "a");
				// Only the first character of the localized name is checked against these ASCII
				// vowels. Example: "Anvil" gives "an anvil" and "Door" gives "a door".
				for(int i=0; i<vowels.Length; i++) {
					if(name[0] == vowels[i]) {
						a = uppercase ?
							Localization.getString(StrCat.Grammar, "An") :
							Localization.getString(StrCat.Grammar, "an");
						break;
					}
				}
				// An empty article yields just the lowercased name.
				if(a.Length > 0) {
					return a + " " + name.ToLower();
				}
				return name.ToLower();
			}
			return name;
		}
	
		/// <summary>
		/// Returns the Tile's description.
		/// </summary>
		public virtual string getDesc()
		{
			return desc;
		}
	
		public TileType getType()
		{
			return type;
		}
		
		/// <summary>
		/// Returns the Tile's x coordinate.
		/// </summary>
		public int getX()
		{
			return x;
		}

		/// <summary>
		/// Returns the Tile's y coordinate.
		/// </summary>
		public int getY()
		{
			return y;
		}

		public virtual int getLightRadius()
		{
			// Casting to int first is harmless because only the two low bits are kept.
			return (int)properties & 0x0003;
		}

		public virtual int getBreakExperience()
		{
			return 3;
		}
		
		public virtual int getUnlockExperience()
		{
			return 5;
		}
		
		public virtual int getDisarmExperience()
		{
			return 5;
		}

		public int getSubType()
		{
			// Yields 0..15. Example: properties 0x14 gives (0x14 & 0x3C) >> 2 = 5.
			return (int)((properties & SUB_TYPE_MASK) >> 2);
		}
		
		public int getSubData()
		{
			return (int)((properties & SUB_DATA_MASK) >> 6);
		}

		public virtual bool isBroken() 
		{
			// All flags sit below bit 63, so a set flag always makes the masked value positive.
			return (properties & BROKEN) > 0;
		}

		public virtual bool isBurnable() 
		{
			return (properties & BURNABLE) > 0;
		}

		public virtual bool isFreezable() 
		{
			return (properties & FREEZABLE) > 0;
		}

		public virtual bool isShockable() 
		{
			return (properties & SHOCKABLE) > 0;
		}

		public virtual bool isPoisonable() 
		{
			return (properties & POISONABLE) > 0;
		}

		public virtual bool isInfectable() 
		{
			return (properties & INFECTABLE) > 0;
		}

		public virtual bool isGroundable() 
		{
			return (properties & GROUNDABLE) > 0;
		}

		public virtual bool isDecursable() 
		{
			return (properties & DECURSABLE) > 0;
		}

		public virtual bool isDispellable() 
		{
			return (properties & DISPELLABLE) > 0;
		}

		public virtual bool isImpassable() 
		{
			return (properties & IMPASSABLE) > 0;
		}

		public virtual bool isClosable() 
		{
			return (properties & CLOSABLE) > 0;
		}

		public virtual bool isClosed() 
		{
			return (properties & CLOSED) > 0;
		}

		public virtual bool isLockable() 
		{
			return (properties & LOCKABLE) > 0;
		}

		public virtual bool isLocked() 
		{
			return (properties & LOCKED) > 0;
		}

		public virtual bool isTrapable() 
		{
			return (properties & TRAPABLE) > 0;
		}

		public virtual bool isTrapped() 
		{
			return (properties & TRAPPED) > 0;
		}

		public virtual bool isHidable() 
		{
			return (properties & HIDABLE) > 0;
		}

		public virtual bool isHidden() 
		{
			return (properties & HIDDEN) > 0;
		}

		public virtual bool isTriggerable() 
		{
			return (properties & TRIGGERABLE) > 0;
		}

		public virtual bool isTriggered() 
		{
			return (properties & TRIGGERED) > 0;
		}

		/// <summary>
		/// Visibility is simply the inverse of the HIDDEN flag; there is no separate bit for it.
		/// </summary>
		public virtual bool isVisible() 
		{
			return !isHidden();
		}

		/// <summary>
		/// Sets the Tile's name.
		/// </summary>
		/// <param name="name">
		/// If name == null or name == "null" then the name will be removed.
		/// </param>
		public void setName(string name)
		{
			// The literal "null" counts as no name, so a name saved as "null" loads back as null.
			if(name != null && name.CompareTo("null") != 0) {
				this.name = name;
				return;
			}
			this.name = null;
		}

		/// <summary>
		/// Sets the Tile's description.
		/// </summary>
		/// <param name="desc">If desc == null or desc == "null" the description
		/// will be removed.
		/// </param>
		public void setDesc(string desc)
		{
			// As with setName, the literal "null" clears the description.
			if(desc != null && desc.CompareTo("null") != 0) {
				this.desc = desc;
				return;
			}
			this.desc = null;
		}

		/// <summary>
		/// Sets the Tile's location.
		/// </summary>
		/// <param name="x">Sets the Tile's x coordinate. Will not set the 
		/// coordinate if it is less than 0.</param>
		/// <param name="y">Sets the Tile's y coordinate. Will not set the 
		/// coordinate if it is less than 0.</param>	
		public virtual void setLocation(int x, int y) 
		{
			// If either coordinate is negative, neither is changed and the old location is kept.
			if(x >= 0 && y >= 0) {
				this.x = x;
				this.y = y;
			}
		}
	
		public virtual void setLightRadius(int radius)
		{
			if(radius < 0) {
				radius = 0;
			}
			if(radius > 3) {
				radius = 3;
			}
			// 3 is L_RADIUS_MASK. Out-of-range radii are clamped first, so 5 is stored as 3 and -1
			// as 0.
			properties &= ~((long)3);
			properties |= radius;
		}

		public virtual void setSubType(int subtype)
		{
			if(subtype < 0) {
				subtype = 0;
			}
			if(subtype > 15) {
				subtype = 15;
			}
			// 60 is SUB_TYPE_MASK (0x3C). Both must change together. Example: subtype 7 clears
			// bits 2-5, then ORs in 28.
			properties &= ~((long)60);
			properties |= ((long)subtype << 2);
		}
		
		public virtual void setSubData(int subdata)
		{
			if(subdata < 0) {
				subdata = 0;
			}
			if(subdata > 15) {
				subdata = 15;
			}
			// 960 is SUB_DATA_MASK (0x3C0). Example: subdata 2 ORs in 128.
			properties &= ~((long)960);
			properties |= ((long)subdata << 6);
		}

		public virtual void setBroken(bool state)
		{
			if(state) {
				properties |= BROKEN; 
			} else {
				properties &= ~BROKEN; 
			}
		}

		public virtual void setBurnable(bool state) 
		{
			if(state) {
				properties |= BURNABLE; 
			} else {
				properties &= ~BURNABLE; 
			}
		}

		public virtual void setFreezable(bool state) 
		{
			if(state) {
				properties |= FREEZABLE; 
			} else {
				properties &= ~FREEZABLE; 
			}
		}

		public virtual void setShockable(bool state) 
		{
			if(state) {
				properties |= SHOCKABLE; 
			} else {
				properties &= ~SHOCKABLE; 
			}
		}

		public virtual void setPoisonable(bool state) 
		{
			if(state) {
				properties |= POISONABLE; 
			} else {
				properties &= ~POISONABLE; 
			}
		}

		public virtual void setInfectable(bool state) 
		{
			if(state) {
				properties |= INFECTABLE; 
			} else {
				properties &= ~INFECTABLE; 
			}
		}

		public virtual void setGroundable(bool state) 
		{
			if(state) {
				properties |= GROUNDABLE; 
			} else {
				properties &= ~GROUNDABLE; 
			}
		}

		public virtual void setDecursable(bool state) 
		{
			if(state) {
				properties |= DECURSABLE; 
			} else {
				properties &= ~DECURSABLE; 
			}
		}

		public virtual void setDispellable(bool state) 
		{
			if(state) {
				properties |= DISPELLABLE; 
			} else {
				properties &= ~DISPELLABLE; 
			}
		}

		public virtual void setImpassable(bool state) 
		{
			if(state) {
				properties |= IMPASSABLE; 
			} else {
				properties &= ~IMPASSABLE; 
			}
		}

		public virtual void setClosable(bool state) 
		{
			if(state) {
				properties |= CLOSABLE; 
			} else {
				properties &= ~CLOSABLE; 
			}
		}

		public virtual void setClosed(bool state) 
		{
			if(state) {
				properties |= CLOSED; 
			} else {
				properties &= ~CLOSED; 
			}
		}

		public virtual void setLockable(bool state) 
		{
			if(state) {
				properties |= LOCKABLE; 
			} else {
				properties &= ~LOCKABLE; 
			}
		}

		public virtual void setLocked(bool state) 
		{
			if(state) {
				properties |= LOCKED; 
			} else {
				properties &= ~LOCKED; 
			}
		}

		public virtual void setTrapable(bool state) 
		{
			if(state) {
				properties |= TRAPABLE; 
			} else {
				properties &= ~TRAPABLE; 
			}
		}

		public virtual void setTrapped(bool state) 
		{
			if(state) {
				properties |= TRAPPED; 
			} else {
				properties &= ~TRAPPED; 
			}
		}

		public virtual void setHidable(bool state) 
		{
			if(state) {
				properties |= HIDABLE; 
			} else {
				properties &= ~HIDABLE; 
			}
		}

		public virtual void setHidden(bool state) 
		{
			if(state) {
				properties |= HIDDEN; 
			} else {
				properties &= ~HIDDEN; 
			}
		}

		public virtual void setTriggerable(bool state) 
		{
			if(state) {
				properties |= TRIGGERABLE; 
			} else {
				properties &= ~TRIGGERABLE; 
			}
		}

		public virtual void setTriggered(bool state) 
		{
			if(state) {
				properties |= TRIGGERED; 
			} else {
				properties &= ~TRIGGERED; 
			}
		}

		public virtual void setVisible(bool visible) 
		{
			// Stored as the HIDDEN flag, so this and setHidden change the same bit.
			setHidden(!visible);
		}

		/// <summary>
		/// Sets the Prefab for animation.
		/// </summary>
		public virtual void setPrefab(PrefabAnim prefab)
		{
		
		}

		/// <summary>
		/// Updates the Prefab's index using the Tile's properties.
		/// </summary>
		public virtual void updatePrefab()
		{
	
      	}

		public virtual void toggleSubType()
		{
	
      	}

		/// <summary>
		/// Returns the index of the corresponding image in the ImageGroup.
		/// </summary>
		public abstract int getImageIndex();

		/// <summary>
		/// Returns a scrolling string that gives info when actors enter.
		/// </summary>
		public abstract string onEntry();

		/// <summary>
		/// Returns a scrolling string that describes the Tile.
		/// </summary>
		public abstract string onLook();
				
		/// <summary>
		/// Returns false for null or for any name not in SUB_CLASSES.
		/// </summary>
		public static bool isSubClass(string name) {
			if(name != null) {
				for(int i=0; i<SUB_CLASSES.Length; i++) {
					if(SUB_CLASSES[i].CompareTo(name) == 0) {
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Returns null for a null node, a node without a name, or an unknown element name. Each
		/// name here should match an entry in SUB_CLASSES.
		/// </summary>
		public static Tile createSubClass(XMLNode node) {
			if(node != null && node.getName() != null) {
				string name = node.getName();
				if(name.CompareTo("blood") == 0) {
					return new Blood(node);
				} else if(name.CompareTo("boulder") == 0) {
					return new Boulder(node);
				} else if(name.CompareTo("bridge") == 0) {
					return new Bridge(node);
				} else if(name.CompareTo("coffin") == 0) {
					return new Coffin(node);
				} else if(name.CompareTo("decal") == 0) {
					return new Decal(node);
				} else if(name.CompareTo("door") == 0) {
					return new Door(node);
				} else if(name.CompareTo("entrance") == 0) {
					return new Entrance(node);
				} else if(name.CompareTo("extra") == 0) {
					return new Extra(node);
				} else if(name.CompareTo("gate") == 0) {
					return new Gate(node);
				} else if(name.CompareTo("grave") == 0) {
					return new Grave(node);
				} else if(name.CompareTo("lamp") == 0) {
					return new Lamp(node);
				} else if(name.CompareTo("lever") == 0) {
					return new Lever(node);
				} else if(name.CompareTo("pillar") == 0) {
					return new Pillar(node);
				} else if(name.CompareTo("portal") == 0) {
					return new Portal(node);
				} else if(name.CompareTo("puzzle") == 0) {
				    return new Puzzle(node);
				} else if(name.CompareTo("shroom") == 0) {
					return new Shroom(node);
				} else if(name.CompareTo("sign") == 0) {
					return new Sign(node);
				} else if(name.CompareTo("spawner") == 0) {
					return new Spawner(node);
				} else if(name.CompareTo("storage") == 0) {
					return new Storage(node);
				} else if(name.CompareTo("torch") == 0) {
					return new Torch(node);
				} else if(name.CompareTo("trainer") == 0) {
					return new Trainer(node);
				} else if(name.CompareTo("trap") == 0) {
					return new Trap(node);
				} else if(name.CompareTo("trigger") == 0) {
					return new Trigger(node);
				} else if(name.CompareTo("sfxtile") == 0) {
					return new SFXTile(node);
				}
			}
			return null;
		}
	}
}
