/*
 * Holds the game's keyboard bindings, option flags, search count and hotkey slots as static state,
 * and saves and loads them through an XML tree. The initialize method must run before any lookup,
 * because it builds the key table and hotkey array the other methods index into; fromXMLNode calls
 * it first, then overlays stored values. Input code turns a pressed KeyCode into a Key action with
 * getKey. Hotkey reads go through the active group unless the player is in a listed shapeshifted
 * form, and hotkey changes raise a creature event on the player.
 */
namespace Rogue {
	using Jaldalin.Utils;
	using Jaldalin.XML;

	using Rogue;
	using Rogue.Logic;

	using UnityEngine;

	public static class KeyConfig {
		/// <summary>
		/// Each value from Loot to Chat is the index of its row in the keys table, so Chat (32) is
		/// the last of KEYS=33 rows; adding a value needs KEYS and initialize extended to match.
		/// </summary>
		public enum Key {
			None=-1,
			Loot=0,
			Pri_Use, Sec_Use, Enter, Move_N, Move_S, Move_E, Move_W, Move_NE, Move_SE, Move_NW, Move_SW,
			Rest,
			Hotkey_1, Hotkey_2, Hotkey_3, Hotkey_4, Hotkey_5, Hotkey_6, Hotkey_7,
			Jump,
			Swap, Equip,
			Sort,
			Travel,
			Attack,
			Search,
			Drop, Throw, Focus, Cast, Look,
			Chat,
		}



		/// <summary>
		/// One action's binding: two KeyCodes, with KeyCode.None meaning the slot is empty.
		/// </summary>
		private struct KeyData {
			public KeyCode primary;
			public KeyCode secondary;

			public KeyData(KeyCode primary, KeyCode secondary) {
				this.primary=primary;
				this.secondary=secondary;
			}

			public KeyData(KeyData keyData) {
				primary=keyData.primary;
				secondary=keyData.secondary;
			}

			/// <summary>
			/// KeyCode.None never matches, so an empty slot cannot be triggered by a None input.
			/// </summary>
			public bool primaryMatches(KeyCode keyCode) {
				if (keyCode != KeyCode.None && keyCode == primary)
					return true;

				return false;
			}

			public bool secondaryMatches(KeyCode keyCode) {
				if (keyCode != KeyCode.None && keyCode == secondary)
					return true;

				return false;
			}
		}

		/// <summary>
		/// One hotkey slot, holding a talent value and a spell value; 0 in both fields means the
		/// slot is empty.
		/// </summary>
		private struct Hotkey {
			public long talent;
			public long spell;

			public Hotkey(long talent, long spell) {
				this.talent=talent;
				this.spell=spell;
			}

			public Hotkey(Hotkey hotkey) {
				spell=hotkey.spell;
				talent=hotkey.talent;
			}
		}



		public const int KEYS=33;
		public const int HOTKEYS=7;
		public const int GROUPS=2;

		/// <summary>
		/// Bit flags packed into options; for example, options=5 sets VERTICAL_SORT and
		/// LIMITED_MOUSE.
		/// </summary>
		public const int VERTICAL_SORT=1;
		public const int SKIP_NULL_STR=2;
		public const int LIMITED_MOUSE=4;
		public const int FASTER_ANIMS=8;
		public const int TWO_STEP_DISCARD=16;

		public const int OPTIONS=5;

		private static int options;
		private static int searches;

		private static KeyData[] keys;
		/// <summary>
		/// Flat array of GROUPS*HOTKEYS slots; slot n of group g sits at g*HOTKEYS+n, so group 1,
		/// slot 3 is index 10.
		/// </summary>
		private static Hotkey[] hotkeys;
		private static int hotkeyGroup;



		/// <summary>
		/// Resets options and searches and rebuilds the key table and hotkeys, but leaves
		/// hotkeyGroup as it was.
		/// </summary>
		public static void initialize() {
			Debugger.debug("KeyConfig.initialize();");
			options=0;
			searches=1;
			keys=new KeyData[KEYS];
			keys[ 0]=new KeyData(KeyCode.None, KeyCode.LeftAlt);
			keys[ 1]=new KeyData(KeyCode.None, KeyCode.LeftControl);
			keys[ 2]=new KeyData(KeyCode.None, KeyCode.LeftShift);
			keys[ 3]=new KeyData(KeyCode.Return, KeyCode.KeypadEnter);
			keys[ 4]=new KeyData(KeyCode.UpArrow, KeyCode.Keypad8);
			keys[ 5]=new KeyData(KeyCode.DownArrow, KeyCode.Keypad2);
			keys[ 6]=new KeyData(KeyCode.RightArrow, KeyCode.Keypad6);
			keys[ 7]=new KeyData(KeyCode.LeftArrow, KeyCode.Keypad4);
			keys[ 8]=new KeyData(KeyCode.PageUp, KeyCode.Keypad9);
			keys[ 9]=new KeyData(KeyCode.PageDown, KeyCode.Keypad3);
			keys[10]=new KeyData(KeyCode.Home, KeyCode.Keypad7);
			keys[11]=new KeyData(KeyCode.End, KeyCode.Keypad1);
			keys[12]=new KeyData(KeyCode.KeypadPlus, KeyCode.Keypad5);
			keys[13]=new KeyData(KeyCode.None, KeyCode.Alpha1);
			keys[14]=new KeyData(KeyCode.None, KeyCode.Alpha2);
			keys[15]=new KeyData(KeyCode.None, KeyCode.Alpha3);
			keys[16]=new KeyData(KeyCode.None, KeyCode.Alpha4);
			keys[17]=new KeyData(KeyCode.None, KeyCode.Alpha5);
			keys[18]=new KeyData(KeyCode.None, KeyCode.Alpha6);
			keys[19]=new KeyData(KeyCode.None, KeyCode.Alpha7);
			keys[20]=new KeyData(KeyCode.None, KeyCode.Q);
			keys[21]=new KeyData(KeyCode.None, KeyCode.W);
			keys[22]=new KeyData(KeyCode.None, KeyCode.E);
			keys[23]=new KeyData(KeyCode.None, KeyCode.R);
			keys[24]=new KeyData(KeyCode.None, KeyCode.T);
			keys[25]=new KeyData(KeyCode.None, KeyCode.A);
			keys[26]=new KeyData(KeyCode.None, KeyCode.S);
			keys[27]=new KeyData(KeyCode.None, KeyCode.D);
			keys[28]=new KeyData(KeyCode.None, KeyCode.F);
			keys[29]=new KeyData(KeyCode.None, KeyCode.X);
			keys[30]=new KeyData(KeyCode.None, KeyCode.C);
			keys[31]=new KeyData(KeyCode.None, KeyCode.V);
			keys[32]=new KeyData(KeyCode.None, KeyCode.G);
			// A new struct array starts with every talent and spell at 0, so all slots begin
			// empty.
			hotkeys=new Hotkey[GROUPS*HOTKEYS];
		}

		/// <summary>
		/// Key codes are written as ints so that fromXMLNode can cast them straight back to
		/// KeyCode.
		/// </summary>
		public static XMLTree toXMLTree() {
			XMLTree result=new XMLTree("<keyconfig/>\n");
			result.getRoot().addAttribute("options", options.ToString());
			result.getRoot().addAttribute("searches", searches.ToString());
			result.getRoot().addAttribute("hotkeygroup", hotkeyGroup.ToString());
			for (int i=0; i<keys.Length; i++) {
				XMLNode node=new XMLNode("key");
				node.addAttribute("id", i.ToString());
				node.addAttribute("primary", ((int) keys[i].primary).ToString());
				node.addAttribute("secondary", ((int) keys[i].secondary).ToString());
				result.getRoot().addChild(node);
			}
			for (int i=0; i<hotkeys.Length; i++) {
				XMLNode node=new XMLNode("hotkey");
				node.addAttribute("id", i.ToString());
				node.addAttribute("talent", hotkeys[i].talent.ToString());
				node.addAttribute("spell", hotkeys[i].spell.ToString());
				result.getRoot().addChild(node);
			}
			return result;
		}

		/// <summary>
		/// Starts from the defaults, so a binding missing from the XML keeps its default and not a
		/// stale value. Without a hotkeygroup attribute the current group stays, since initialize
		/// does not reset it.
		/// </summary>
		public static void fromXMLNode(XMLNode node) {
			initialize();
			if (node != null) {
				if (node.getAttribute("options") != null)
					options=node.getIntAttribute("options");
				if (node.getAttribute("searches") != null)
					searches=node.getIntAttribute("searches");
				if (node.getAttribute("hotkeygroup") != null) {
					int group=node.getIntAttribute("hotkeygroup");
					// A group outside 0..GROUPS-1 falls back to 0 rather than being rejected.
					hotkeyGroup=(group>=0 && group<GROUPS) ? group : 0;
				}
				if (node.getChild() != null) {
					XMLNode child=node.getChild();
					int children=node.countChildren();
					// Walks countChildren siblings through getNext; children with other names are
					// skipped.
					for (int i=0; i<children; i++) {
						if (child.getName().CompareTo("key")==0) {
							int id=child.getAttribute("id")!=null ? child.getIntAttribute("id") : -1;
							// A missing or out-of-range id drops the entry; a missing primary or
							// secondary becomes KeyCode.None.
							if (id>=0 && id<keys.Length) {
								KeyCode primary=(KeyCode) (child.getAttribute("primary")!=null ? child.getIntAttribute("primary") : (int) KeyCode.None);
								KeyCode secondary=(KeyCode) (child.getAttribute("secondary")!=null ? child.getIntAttribute("secondary") : (int) KeyCode.None);
								keys[id]=new KeyData(primary, secondary);
							}
						} else if (child.getName().CompareTo("hotkey")==0) {
							int id=child.getAttribute("id")!=null ? child.getIntAttribute("id") : -1;
							if (id>=0 && id<hotkeys.Length) {
								hotkeys[id].talent=child.getAttribute("talent")!=null ? child.getLongAttribute("talent") : 0L;
								hotkeys[id].spell=child.getAttribute("spell")!=null ? child.getLongAttribute("spell") : 0L;
							}
						}
						child=child.getNext();
					}
				}
			}
		}



		public static bool isVerticalSort() {
			return (options & VERTICAL_SORT)>0;
		}

		public static bool skipNull() {
			return (options & SKIP_NULL_STR)>0;
		}

		public static bool isLimitedMouse() {
			return (options & LIMITED_MOUSE)>0;
		}

		public static bool isFasterAnims() {
			return (options & FASTER_ANIMS)>0;
		}

		public static bool isTwoStepDiscard() {
			return (options & TWO_STEP_DISCARD)>0;
		}

		public static int getOptions() {
			return options;
		}

		public static int getSearches() {
			return searches;
		}

		/// <summary>
		/// All primaries are searched before any secondary, so a code bound as one action's primary
		/// wins over the same code as another's secondary. For example, Keypad5 returns Rest only
		/// while no primary uses it.
		/// </summary>
		public static Key getKey(KeyCode keyCode) {
			for (int i=0; i<KEYS; i++) 
				if (keys[i].primaryMatches(keyCode))
					return (Key) i;

			for (int i=0; i<KEYS; i++) 
				if (keys[i].secondaryMatches(keyCode))
					return (Key) i;
        
			return Key.None;
		}

		public static KeyCode getPrimaryKeyCode(Key key) {
			if (key == Key.None)
				return KeyCode.None;

			return keys[(int) key].primary;
		}

		public static KeyCode getSecondaryKeyCode(Key key) {
			if (key == Key.None)
				return KeyCode.None;

			return keys[(int) key].secondary;
		}

		/// <summary>
		/// Prefers the primary code and falls back to the secondary; with both empty the result is
		/// KeyCode.None.
		/// </summary>
		public static KeyCode getKeyCode(Key key) {
			KeyCode primary=getPrimaryKeyCode(key);
			if (primary != KeyCode.None)
				return primary;
			KeyCode secondary=getSecondaryKeyCode(key);
			if (secondary != KeyCode.None)
				return secondary;
			return KeyCode.None;
		}

		/// <summary>
		/// In a listed form the stored slots are ignored and fixed per-form values are returned,
		/// each only if the player knows it, else 0. Slots a form does not list also return 0, and
		/// so do indexes outside 0..HOTKEYS-1.
		/// </summary>
		public static long getHotkeyTalent(int hotkey) {
			if (hotkey>=0 && hotkey<HOTKEYS) {
				if (Singletons.player.isWolfForm()) {
					switch (hotkey) {
						case 0: if (!Singletons.player.isTalentKnown(64L)) return 0L; return 64L;
						case 1: if (!Singletons.player.isTalentKnown(2048L)) return 0L; return 2048L;
						case 2: if (!Singletons.player.isTalentKnown(16777216L)) return 0L; return 16777216L;
						default:
							return 0L;
					}
				} else if (Singletons.player.isBearForm()) {
					switch (hotkey) {
						case 0: if (!Singletons.player.isTalentKnown(64L)) return 0L; return 64L;
						case 1: if (!Singletons.player.isTalentKnown(128L)) return 0L; return 128L;
						case 2: if (!Singletons.player.isTalentKnown(33554432L)) return 0L; return 33554432L;
						default:
							return 0L;
					}
				} else if (Singletons.player.isDingbatForm()) {
					switch (hotkey) {
						case 3: if (!Singletons.player.isTalentKnown(536870912L)) return 0L; return 536870912L;
						case 4: if (!Singletons.player.isTalentKnown(268435456L)) return 0L; return 268435456L;
						default:
							return 0L;
					}
				} else if (Singletons.player.isDemonratForm()) {
					switch (hotkey) {
						case 0: if (!Singletons.player.isTalentKnown(64L)) return 0L; return 64L;
						case 1: if (!Singletons.player.isTalentKnown(16L)) return 0L; return 16L;
						case 2: if (!Singletons.player.isTalentKnown(4294967296L)) return 0L; return 4294967296L;
						case 3: if (!Singletons.player.isTalentKnown(2147483648L)) return 0L; return 2147483648L;
						default:
							return 0L;
					}
				} else {
					return hotkeys[hotkeyGroup*HOTKEYS+hotkey].talent;
				}
			}
			return 0L;
		}

		/// <summary>
		/// Works like getHotkeyTalent, with spell values and isSpellKnown. Demonrat form has no
		/// branch here, so its spells come from the stored group like the unshifted form.
		/// </summary>
		public static long getHotkeySpell(int hotkey) {
			if (hotkey>=0 && hotkey<HOTKEYS) {
				if (Singletons.player.isWolfForm()) {
					switch (hotkey) {
						case 4: if (!Singletons.player.isSpellKnown(70368744177664L)) return 0L; return 70368744177664L;
						case 5: if (!Singletons.player.isSpellKnown(17592186044416L)) return 0L; return 17592186044416L;
						case 6: if (!Singletons.player.isSpellKnown(562949953421312L)) return 0L; return 562949953421312L;
						default:
							return 0L;
					}
				} else if (Singletons.player.isBearForm()) {
					switch (hotkey) {
						case 4: if (!Singletons.player.isSpellKnown(1099511627776L)) return 0L; return 1099511627776L;
						case 5: if (!Singletons.player.isSpellKnown(281474976710656L)) return 0L; return 281474976710656L;
						case 6: if (!Singletons.player.isSpellKnown(35184372088832L)) return 0L; return 35184372088832L;
						default:
							return 0L;
					}
				} else if (Singletons.player.isDingbatForm()) {
					switch (hotkey) {
						case 0: if (!Singletons.player.isSpellKnown(33554432L)) return 0L; return 33554432L;
						case 1: if (!Singletons.player.isSpellKnown(536870912L)) return 0L; return 536870912L;
						case 2: if (!Singletons.player.isSpellKnown(2097152L)) return 0L; return 2097152L;
						default:
							return 0L;
					}
				} else {
					return hotkeys[hotkeyGroup*HOTKEYS+hotkey].spell;
				}
			}
			return 0L;
		}

		/// <summary>
		/// Searches only the active group and returns the slot number 0..6, or -1. Passing 0 and 0
		/// finds the first empty slot.
		/// </summary>
		public static int getHotkey(long talent, long spell) {
			for (int i=0; i<HOTKEYS; i++)
				if (hotkeys[hotkeyGroup*HOTKEYS+i].talent==talent && hotkeys[hotkeyGroup*HOTKEYS+i].spell==spell)
					return i;
			return -1;
		}

		public static int getHotkeyGroup() {
			return hotkeyGroup;
		}

		/// <summary>
		/// Replaces every flag at once, while the setters below change one bit and keep the others.
		/// </summary>
		public static void setOptions(int options) {
			KeyConfig.options=options;
		}

		public static void setVerticalSort(bool state) {
			if (state)
				options|=VERTICAL_SORT;
			else
				options&=~VERTICAL_SORT;
		}

		public static void setSkipNull(bool state) {
			if (state)
				options|=SKIP_NULL_STR;
			else
				options&=~SKIP_NULL_STR;
		}

		public static void setLimitedMouse(bool state) {
			if (state)
				options|=LIMITED_MOUSE;
			else
				options&=~LIMITED_MOUSE;
		}

		public static void setFasterAnims(bool state) {
			if (state)
				options|=FASTER_ANIMS;
			else
				options&=~FASTER_ANIMS;
		}

		public static void setTwoStepDiscard(bool state) {
			if (state)
				options|=TWO_STEP_DISCARD;
			else
				options&=~TWO_STEP_DISCARD;
		}

		/// <summary>
		/// Values outside 1..6 are ignored silently and the previous count stays.
		/// </summary>
		public static void setSearches(int searches) {
			if (searches>=1 && searches<=6)
				KeyConfig.searches=searches;
		}

		/// <summary>
		/// Only the primary is set. The loop first clears that code from every primary, including
		/// this key's own, so one code is never the primary of two actions. Secondaries are left
		/// alone and still apply in getKey's second pass.
		/// </summary>
		public static void setKey(Key key, KeyCode keyCode) {
			for (int i=0; i<keys.Length; i++)
				if (keyCode != KeyCode.None) {
					if (keys[i].primary == keyCode) {
						keys[i].primary=KeyCode.None;
					}
				}
			keys[(int) key].primary=keyCode;
		}

		/// <summary>
		/// Binding the same talent and spell already in the slot clears it, so a second identical
		/// call toggles the binding off. With newPlayer true the shapeshift check and the creature
		/// event are both skipped.
		/// </summary>
		public static void setHotkey(int hotkey, long talent, long spell, bool newPlayer=false) {
			if (hotkey>=0 && hotkey<HOTKEYS) {
				if (!newPlayer && Singletons.player.isShapeshifted()) {
					Singletons.combatLog.println(Localization.getString(StrCat.GameScreen, "You can't bind hotkeys while shapeshifted."), false);
					return;
				}
				if (hotkeys[hotkeyGroup*HOTKEYS+hotkey].talent==talent && hotkeys[hotkeyGroup*HOTKEYS+hotkey].spell==spell) {
					hotkeys[hotkeyGroup*HOTKEYS+hotkey].talent=0L;
					hotkeys[hotkeyGroup*HOTKEYS+hotkey].spell=0L;
				} else {
					hotkeys[hotkeyGroup*HOTKEYS+hotkey].talent=talent;
					hotkeys[hotkeyGroup*HOTKEYS+hotkey].spell=spell;
				}
				// Raises creature event 33 on the player after the slot changes; the group setters
				// below raise the same event.
				if (!newPlayer && Singletons.player!=null)
					Singletons.player.processCreatureEvent(new CreatureEvent(33, Singletons.player, 0L));
			}
		}

		/// <summary>
		/// Groups outside 0..GROUPS-1 are ignored and no event is raised.
		/// </summary>
		public static void setHotkeyGroup(int group) {
			if (group>=0 && group<GROUPS) {
				hotkeyGroup=group;
				if (Singletons.player!=null)
					Singletons.player.processCreatureEvent(new CreatureEvent(33, Singletons.player, 0L));
			}
		}

		/// <summary>
		/// Empties both groups and returns to group 0.
		/// </summary>
		public static void clearHotkeys() {
			for (int i=0; i<GROUPS*HOTKEYS; i++) {
				hotkeys[i].talent=0L;
				hotkeys[i].spell=0L;
			}
			hotkeyGroup=0;
			if (Singletons.player!=null)
				Singletons.player.processCreatureEvent(new CreatureEvent(33, Singletons.player, 0L));
		}

		/// <summary>
		/// Cycles through the groups: with GROUPS=2, group 1 increments to 2, which wraps to 0.
		/// </summary>
		public static void toggleHotkeyGroup() {
			if (++hotkeyGroup>=GROUPS)
				hotkeyGroup=0;
			if (Singletons.player!=null)
				Singletons.player.processCreatureEvent(new CreatureEvent(33, Singletons.player, 0L));
		}
	}
}
