/*
 * Loads one locale's strings from XML and turns a category and an id into display text. It then
 * uses that lookup to write combat, item and shop messages to the combat log. initialize picks the
 * file named in locale.xml or falls back to the built-in English asset, stores the tree in a
 * shared static field, and only then calls initStaticData, so the tables built there and every
 * later getString call read the same tree. getString finds a string, joins any child parts, and
 * fills in arguments either by %1..%9 replacement or by printf-like codes. Most print methods log
 * only when the player is the source or the target, and pick the message from the outcome.
 */
using System;
using System.Text;

using UnityEngine;

using Jaldalin.XML;
using Jaldalin.Utils;

using Rogue.Gfx;
using Rogue.Gfx.Anims;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue
{
	public static partial class Localization
	{
		//
		//------------------------------------------------------------------------
		//	Static data
		//------------------------------------------------------------------------
		//
		private static XMLTree strings = null;
		/// <summary>
		/// Bare name of the custom locale file, with no folder or extension. Null means the
		/// built-in English strings were loaded, which is what isCustomLocale, isEnglish and
		/// isChinese all test.
		/// </summary>
		private static string localeFile = null;

		//
		//------------------------------------------------------------------------
		//	All my static data has to be initialized 
		//	explicitely since the order of class initialization is slightly random.
		//------------------------------------------------------------------------
		//
		private static void initStaticData()
		{
			Debugger.debug("Localization.initStaticData();");

			// Runs only after initialize has assigned strings, because the tables filled by these
			// calls are built from the loaded strings.
			Talents.initStaticData();
			Spells.initStaticData();
			Curses.initStaticData();

			Poisons.initStaticData();
			Diseases.initStaticData();
			Effects.initStaticData();
			Enchants.initStaticData();
			Bloodlines.initStaticData();
			Gifts.initStaticData();

			Amulets.initStaticData();
			Rings.initStaticData();
			Scrolls.initStaticData();
			Potions.initStaticData();
			Wands.initStaticData();

			Logic.Items.Rune.initStaticData();

			EffectAnim.initStaticData();
		}

		/// <summary>
		/// Loads the strings: the locale chosen in locale.xml from mods/locales, or else the
		/// built-in English ones, then fills the tables that are built from strings.
		/// </summary>
		public static void initialize(string version)
		{
			Debugger.debug("Localization.initialize(" + version + ");");
			string data = null;
			// When the tree has no root, localeFile stays null and the English fallback below is
			// used.
			XMLTree locale = new XMLTree(FileManager.readFile("locale.xml"));
			localeFile = locale.getRoot() != null ? locale.getRoot().getAttribute("file") : null;
			if (localeFile != null)
			{
				// A root of the form <locale file="X"/> makes this read mods/locales/X.xml.
				data = FileManager.readFile("mods/locales/" + localeFile + ".xml");
			}
			// Reached when no locale was chosen or its file gave no data. Clearing localeFile
			// keeps isEnglish true whenever the English text is what actually got loaded.
			if (data == null)
			{
				localeFile = null;
				data = ((TextAsset)Resources.Load("rogue/locales/English")).text;
			}
			// Must be assigned before initStaticData so that the tables it builds read this locale
			// and not the previous one.
			strings = new XMLTree(data);
			initStaticData();
		}

		/// <summary>
		/// The pronoun for the creature, or for the player when none is given: the female forms
		/// for a female, the male ones for the player and humans, and "it" for any other creature.
		/// </summary>
		public static string getPronounString(Pronoun pronoun, Creature creature = null)
		{
			// Defaulting to the player lets callers ask for the player's own pronouns without
			// passing a creature.
			if (creature == null)
			{
				creature = Singletons.player;
			}
			// The female test comes first, so a female player or human gets row 1, a male player
			// or human row 0, and any other creature row 2. The pronoun's enum value picks the
			// column, and that cell is an id looked up in the Grammar category, so the result is
			// already localized.
			int row = creature.isFemale() ? 1 : (creature is Player || creature is Human) ? 0 : 2;
			return getString(StrCat.Grammar, PRONOUNS[row, (int)pronoun]);
		}

		public static bool isCustomLocale()
		{
			return (localeFile != null);
		}

		/// <summary>
		/// Always the opposite of isCustomLocale, since both test only whether localeFile is null.
		/// </summary>
		public static bool isEnglish()
		{
			return (localeFile == null);
		}

		public static bool isChinese()
		{
			// A substring match on the file name: any locale file whose name contains Chinese
			// counts, and the built-in English never does.
			return (localeFile != null) && (localeFile.IndexOf("Chinese") >= 0);
		}

		public static XMLTree getStrings()
		{
			// Hands out a new XMLTree built from the loaded one, not the field itself.
			return new XMLTree(strings);
		}

		public static void setLocale(string file)
		{
			if (file != null)
			{
				// Stores the choice in the one-attribute form that initialize reads back. file is
				// the bare name, without folder or .xml.
				FileManager.writeFile("locale.xml", "<locale file=\"" + file + "\"/>\n");
			}
			else
			{
				// With no locale.xml present, initialize falls back to the built-in English
				// strings.
				FileManager.deleteFile("locale.xml");
			}
			// The strings and every table built from them were loaded in initialize, so the game
			// is restarted rather than the tree being swapped in place.
			Singletons.client.restartGame();
		}

		/// <summary>
		/// Appends a &lt;str&gt; element to node and returns it. Without a value, the id doubles as
		/// the text. cat writes the break or space flag that getString reads when it joins child
		/// parts; Paragraph writes neither flag, which getString treats as a blank line.
		/// </summary>
		private static XMLNode addString(XMLNode node, string id, string value = null, Concatenator cat = Concatenator.Paragraph)
		{
			XMLNode xml = new XMLNode("str");

			// <str id="Attack"
			xml.addAttribute("id", id);

			// Optional attribute value
			if (value == null)
			{
				xml.addAttribute("value", id);
			}
			else
			{
				xml.addAttribute("value", value);
			}

			// Optional concatenation
			if (cat == Concatenator.LineBreak)
			{
				xml.addAttribute("break", "True");
			}
			else if (cat == Concatenator.Space)
			{
				xml.addAttribute("space", "True");
			}

			node.addChild(xml);
			return xml;
		}

		/// <summary>
		/// Looks up one string without argument substitution and returns null when the id is
		/// absent. A translated local attribute wins over value. Child elements are appended in
		/// order, joined by a space when the parent has space, a newline when it has break, and a
		/// blank line otherwise. Example: value A with children B and C and break set gives
		/// A\nB\nC.
		/// </summary>
		public static string getString(StrCat category, string id)
		{
			// The category's numeric value is passed to getChild to pick the section, so the
			// StrCat values and the sections in the file have to line up.
			XMLNode categoryNode = strings.getRoot().getChild((int)category);
			XMLNode xml = categoryNode.findChildByAttribute("id", id);
			if (xml != null)
			{
				string value = xml.getAttribute("local") ?? xml.getAttribute("value");
				if (xml.getChild() != null)
				{
					XMLNode child = xml.getChild();
					int numChildren = xml.countChildren();
					for (int i = 0; i < numChildren; i++)
					{
						string result = child.getAttribute("local") ?? child.getAttribute("value");

						if (xml.getBooleanAttribute("space"))
						{
							value += " " + result;
						}
						else if (xml.getBooleanAttribute("break"))
						{
							value += "\n" + result;
						}
						else
						{
							value += "\n\n" + result;
						}
						child = child.getNext();
					}
				}

				return value;
			}
			return null;
		}

		/// <summary>
		/// Uses the same lookup and joining as the overload above, then fills in args. An unknown
		/// id is logged as an error and gives null.
		/// </summary>
		public static string getString(StrCat category, string id, params object[] args)
		{
			// On mobile, a Select prompt whose only argument, or second of two, is the literal
			// "$7[Enter]$0" gets the Buttons string "it again to confirm" in its place. The
			// recursive call no longer carries that literal, so it does not rewrite a second time.
			if (Singletons.MOBILE && id != null && id.StartsWith("Select") && args != null)
			{
				if (args.Length == 1)
				{
					if (args[0] is string && ((string)args[0]).CompareTo("$7[Enter]$0") == 0)
					{
						return getString(category, id, getString(StrCat.Buttons, "it again to confirm"));
					}
				}
				else if (args.Length == 2)
				{
					if (args[1] is string && ((string)args[1]).CompareTo("$7[Enter]$0") == 0)
					{
						return getString(category, id, (string)args[0], getString(StrCat.Buttons, "it again to confirm"));
					}
				}
			}

			XMLNode categoryNode = strings.getRoot().getChild((int)category);
			XMLNode xml = categoryNode.findChildByAttribute("id", id);
			if (xml != null)
			{
				string value = xml.getAttribute("local") ?? xml.getAttribute("value");
				if (xml.getChild() != null)
				{
					XMLNode child = xml.getChild();
					int numChildren = xml.countChildren();
					for (int i = 0; i < numChildren; i++)
					{
						string result = child.getAttribute("local") ?? child.getAttribute("value");

						if (xml.getBooleanAttribute("space"))
						{
							value += " " + result;
						}
						else if (xml.getBooleanAttribute("break"))
						{
							value += "\n" + result;
						}
						else
						{
							value += "\n\n" + result;
						}
						child = child.getNext();
					}
				}

				// The two placeholder styles never mix in one string. If %1 appears anywhere,
				// positional %1..%9 are replaced by each argument's text and no printf codes are
				// read. Example: "%2 sees %1" with ("you", "the rat") gives "the rat sees you".
				// Arguments past the ninth are ignored.
				if (value.IndexOf("%1") >= 0)
				{
					for (int i = 0; i < args.Length && i < 9; i++)
					{
						value = value.Replace("%" + (i + 1), "" + args[i]);
					}
				}
				else
				{
					// Otherwise the string is scanned once for printf-like codes, which take
					// arguments in order: %c, %d or %i, %f with an optional digit for the
					// decimals, and %s. %% writes a literal percent sign.
					StringBuilder builder = new StringBuilder();
					// enterkey is true right after a %, so the next character is read as a code
					// instead of being copied.
					bool enterkey = false;
					int argcount = 0;
					for (int i = 0; i < value.Length; i++)
					{
						char ch = value[i];
						if (enterkey)
						{
							if (ch == '%')
							{
								builder.Append('%');
							}
							else if (argcount >= args.Length)
							{
								builder.Append("arg[");
								builder.Append(argcount);
								builder.Append("]");
							}
							else if (ch == 'c')
							{
								// These casts unbox exactly, so %c needs a boxed char, %d a boxed
								// int and %f a boxed float. Any other type throws
								// InvalidCastException.
								char param = (char)args[argcount];
								builder.Append(param);
							}
							else if (ch == 'd' || ch == 'i')
							{
								int param = (int)args[argcount];
								builder.Append(param);
							}
							else if (ch == 'f')
							{
								float param = (float)args[argcount];
								// A digit from 1 to 9 right after %f sets the number of decimals
								// and is consumed. For example, %f2 with 3.14159f gives 3.14 in a
								// culture using a dot. %f with no digit, or at the end of the
								// string, uses the float's default ToString.
								if (i + 1 < value.Length)
								{
									ch = value[i + 1];
									if (ch == '1')
									{
										builder.Append(param.ToString("0.0"));
									}
									else if (ch == '2')
									{
										builder.Append(param.ToString("0.00"));
									}
									else if (ch == '3')
									{
										builder.Append(param.ToString("0.000"));
									}
									else if (ch == '4')
									{
										builder.Append(param.ToString("0.0000"));
									}
									else if (ch == '5')
									{
										builder.Append(param.ToString("0.00000"));
									}
									else if (ch == '6')
									{
										builder.Append(param.ToString("0.000000"));
									}
									else if (ch == '7')
									{
										builder.Append(param.ToString("0.0000000"));
									}
									else if (ch == '8')
									{
										builder.Append(param.ToString("0.00000000"));
									}
									else if (ch == '9')
									{
										builder.Append(param.ToString("0.000000000"));
									}
									else
									{
										builder.Append(param);
									}
									// Skips past the digit so that it is not copied as literal
									// text on the next pass.
									if (ch >= '1' && ch <= '9')
									{
										i++;
									}
								}
								else
								{
									builder.Append(param);
								}
							}
							else if (ch == 's')
							{
								string param = (string)args[argcount];
								builder.Append(param);
							}

							// Every code, recognised or not, clears the flag and moves on to the
							// next argument.
							enterkey = false;
							argcount++;
						}
						else if (ch == '%')
						{
							// The % itself is never copied, only what its code produces.
							enterkey = true;
							continue;
						}
						else
						{
							builder.Append(ch);
						}
					}
					// Example: "You buy %s for %d gold coins." with ("the sword", 12) gives "You
					// buy the sword for 12 gold coins."
					value = builder.ToString();
				}

				return value;
			}
			Debug.LogError("Localization.getString(" + category + ", " + id + ");");
			return null;
		}

		//
		//------------------------------------------------------------------------
		//	messageHits is string printed at the beginning of string 
		//	in a message that indicates that a player
		//	has hit a specific entity with a particular 
		//	spell or weapon
		//------------------------------------------------------------------------
		//
		public static void printSpellHits(Creature src, Creature dst, long spell, int result)
		{
			// Only the player's own spells are logged, and not when the player is also the target.
			// A failed roll names the creature actually struck with getPrefixedName; a critical or
			// normal hit uses getTheName.
			if (src == Singletons.player && src != dst)
			{
				if (Dice.isFailure(result))
				{
					Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s misses its target and hits %s instead.", Spells.getUpperCaseName(spell), dst.getPrefixedName()));
				}
				else if (Dice.isCriticalSuccess(result))
				{
					Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s critically hits %s.", Spells.getUpperCaseName(spell), dst.getTheName()));
				}
				else
				{
					Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s hits %s.", Spells.getUpperCaseName(spell), dst.getTheName()));
				}
			}

			// This holds whoever cast the spell: any hostile spell landing on the player resets
			// the UNTOUCHABLE_KILLS statistic to zero.
			if (dst == Singletons.player && Spells.isHostileAgainst(spell, dst))
			{
				Statistics.set(Statistic.UNTOUCHABLE_KILLS, 0);
			}
		}

		//
		//------------------------------------------------------------------------
		//	Message that indicates that a player has hit
		//	whatever is at a specific location with a particular spell
		//------------------------------------------------------------------------
		//
		public static void printSpellHits(Creature src, long spell, int result, int x, int y)
		{
			// Uses the same outcome choice as the creature overload, but the target text comes
			// from the area at (x, y): onHit for a miss and onTheHit otherwise. No statistic is
			// touched here.
			if (src == Singletons.player)
			{
				if (Dice.isFailure(result))
				{
					Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s misses its target and hits %s instead.", Spells.getUpperCaseName(spell), Singletons.area.onHit(x,y)));
				}
				else if (Dice.isCriticalSuccess(result))
				{
					Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s critically hits %s.", Spells.getUpperCaseName(spell), Singletons.area.onTheHit(x, y)));
				}
				else
				{
					Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s hits %s.", Spells.getUpperCaseName(spell), Singletons.area.onTheHit(x, y)));
				}
			}
		}

		public static void printSpellHits(Creature src, Creature dst, Amulet amulet)
		{
			// Amulets go through their imbued spell with a fixed result of 1. The spell overload
			// then tests that value with the Dice checks like any roll.
			printSpellHits(src, dst, Amulets.getImbuedSpell(amulet.getEffect()), 1);
		}

		public static void printSpellHits(Creature src, Amulet amulet, int x, int y)
		{
			// Same fixed result of 1 as the creature overload, aimed at a location instead.
			printSpellHits(src, Amulets.getImbuedSpell(amulet.getEffect()), 1, x, y);
		}

		//
		//------------------------------------------------------------------------
		//	messageNoEffect is string printed when string spell has
		//	no effect
		//------------------------------------------------------------------------
		//
		public static void printSpellHasNoEffect(Creature src, long spell)
		{
			if (src == Singletons.player)
			{
				// Reads the ItemLogs category, unlike the targeted no-effect messages below, which
				// read SpellLogs.
				Singletons.combatLog.println(getString(StrCat.ItemLogs, "%s didn't seem to have any effect.", Spells.getUpperCaseName(spell)));
			}
		}

		public static void printSpellHasNoEffect(Creature src, Creature dst, long spell)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s has no effect on %s.", Spells.getUpperCaseName(spell), dst.getTheName()));
			}
		}

		public static void printSpellHasNoEffect(Creature src, long spell, int x, int y)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s has no effect on %s.", Spells.getUpperCaseName(spell), Singletons.area.onTheHit(x, y)));
			}
		}

		public static void printSpellHasNoEffect(Creature src, Item item, long spell)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s has no effect on %s.", Spells.getUpperCaseName(spell), item.getTheName()));
			}
		}

		public static void printItemIsDestroyedBy(Creature src, Item item, long spell)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s is destroyed by %s.", item.getTheName(true), Spells.getLowerCaseName(spell)));
			}
		}

		public static void printItemIsDestroyedBy(Creature src, Tile tile, Amulet amulet)
		{
			// Resolves the amulet's imbued spell and hands the amulet to the Item overload, so the
			// message names the amulet.
			printItemIsDestroyedBy(src, amulet, Amulets.getImbuedSpell(amulet.getEffect()));
		}

		public static void printTileIsDestroyedBy(Creature src, Tile tile, long spell)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s is destroyed by %s.", tile.getTheName(true), Spells.getLowerCaseName(spell)));
			}
		}

		public static void printTileIsDestroyedBy(Creature src, Tile tile, Amulet amulet)
		{
			printTileIsDestroyedBy(src, tile, Amulets.getImbuedSpell(amulet.getEffect()));
		}

		//
		//------------------------------------------------------------------------
		//	messageBeginEffect is the message printed when an effect has
		//	began affecting a creature
		//------------------------------------------------------------------------
		//
		public static void printCreatureHasGainedEffect(Creature src, Creature dst, long spell)
		{
			// When the player is the target, the second-person message is shown whoever cast the
			// spell. Another creature gaining the effect is reported only when the player cast it.
			if (dst == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "You have gained %s.", Spells.getLowerCaseName(spell)));
			}
			else if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s has gained %s.", dst.getTheName(true), Spells.getLowerCaseName(spell)));
			}
		}

		//
		//------------------------------------------------------------------------
		//	messageEndEffect is string printed when the effect
		//	no longer affects the creature it was applied to
		//------------------------------------------------------------------------
		//
		public static void printCreatureHasLostEffect(Creature src, Creature dst, Effect effect)
		{
			if (src == Singletons.player)
			{
				// The wording comes from Effects.getRemoveString for the effect's type, not from a
				// fixed template here.
				Singletons.combatLog.println(Effects.getRemoveString(dst, effect.getType()));
			}
		}

		//
		//------------------------------------------------------------------------
		//	Message printed when an effect on a creature
		//	has been refreshed
		//------------------------------------------------------------------------
		//
		public static void printEffectHasRefreshed(Creature src, Creature dst, long spell)
		{
			// Uses the same split as printCreatureHasGainedEffect: second person for the player,
			// otherwise only the player's own casts are reported.
			if (dst == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "Your %s is refreshed.", Spells.getLowerCaseName(spell)));
			}
			else if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s's %s has been refreshed.", dst.getTheName(true), Spells.getLowerCaseName(spell)));
			}
		}

		//
		//------------------------------------------------------------------------
		//	messageIsA is printed when string spells is 
		//	successful
		//------------------------------------------------------------------------
		//
		public static void printCreatureIsAffectedBy(Creature src, Creature dst, long spell)
		{
			// Both lines put the "$6" prefix in front of the localized text, outside the
			// translated string.
			if (src == Singletons.player)
			{
				if (dst == Singletons.player)
				{
					Singletons.combatLog.println("$6" + getString(StrCat.SpellLogs, "You are affected by %s.", Spells.getLowerCaseName(spell)));
				}
				else
				{
					Singletons.combatLog.println("$6" + getString(StrCat.SpellLogs, "%s is affected by %s.", dst.getTheName(true), Spells.getLowerCaseName(spell)));
				}
			}
		}

		//
		//------------------------------------------------------------------------
		//	messageBeginConjure is printed when a conjure spell
		//	creates a creature
		//------------------------------------------------------------------------
		//
		public static void printConjureCreature(Creature src, Creature dst)
		{
			// Shown when the player conjured the creature or the new creature can be seen from the
			// player's position, so conjurings by others are logged only when in view.
			if (src == Singletons.player || Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), dst.getX(), dst.getY()))
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s appears out of thin air.", dst.getPrefixedName(true)));
			}
		}

		//
		//------------------------------------------------------------------------
		//	messageBeginAnimate is printed when an animate spell
		//	creates a creature from string corpse
		//------------------------------------------------------------------------
		//
		public static void printAnimateCreature(Creature src, Creature dst, Creature dstTo)
		{
			// Visibility is tested at dst, the corpse creature being reanimated, while dstTo
			// supplies the new creature's name.
			if (src == Singletons.player || Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), dst.getX(), dst.getY()))
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s is reanimated as %s.", dst.getTheName(true), dstTo.getPrefixedName()));
			}
		}

		//
		//------------------------------------------------------------------------
		//	messageReadIt is string printed when a player
		//	uses string scroll on a specific entity
		//------------------------------------------------------------------------
		//
		public static void printScrollHits(Creature src, Scroll scroll, Creature dst)
		{
			// As with spells, a scroll the player aims at themselves gives no hit line.
			if (src == Singletons.player && src != dst)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s hits %s.", scroll.getTheName(true), dst.getTheName()));
			}
		}

		public static void printScrollHits(Creature src, Scroll scroll, int x, int y)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s hits %s.", scroll.getTheName(true), Singletons.area.onTheHit(x, y)));
			}
		}

		public static void printScrollHasNoEffect(Creature src, Scroll scroll)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.ItemLogs, "%s didn't seem to have any effect.", scroll.getTheName(true)));
			}
		}

		public static void printScrollHasNoEffect(Creature src, Scroll scroll, Creature dst)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s has no effect on %s.", scroll.getTheName(true), dst.getTheName()));
			}
		}

		public static void printScrollHasNoEffect(Creature src, Scroll scroll, int x, int y)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s has no effect on %s.", scroll.getTheName(true), Singletons.area.onTheHit(x, y)));
			}
		}

		public static void printScrollHasNoEffect(Creature src, Scroll scroll, Item item)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s has no effect on %s.", scroll.getTheName(true), item.getTheName()));
			}
		}

		public static void printItemIsDestroyedBy(Creature src, Scroll scroll, Item item)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s is destroyed by %s.", item.getTheName(true), scroll.getTheName()));
			}
		}

		public static void printTileIsDestroyedBy(Creature src, Scroll scroll, Tile tile)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s is destroyed by %s.", tile.getTheName(true), scroll.getTheName()));
			}
		}

		public static void printShinesAndRepairsItself(Creature src, Item item)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.ItemLogs, "%s shines and repairs itself.", item.getTheName(true)));
			}
		}

		public static void printRadiatesDivineLight(Creature src, Item item)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.ItemLogs, "%s radiates a divine light for a moment.", item.getTheName(true)));
			}
		}

		public static void printResurrectCreature(Creature src, Creature dst)
		{
			// Uses the same visibility rule as printConjureCreature, tested at the resurrected
			// creature's position.
			if (src == Singletons.player || Singletons.area.canBeSeen(Singletons.player.getX(), Singletons.player.getY(), dst.getX(), dst.getY()))
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s is resurrected.", dst.getTheName(true)));
			}
		}

		//
		//------------------------------------------------------------------------
		//	No effect on target message
		//------------------------------------------------------------------------
		//
		public static void printPotionHasNoEffect(Creature target, Potion potion)
		{
			if (target == Singletons.player)
			{
				// The potion is named only when it is identified or its effect is already known to
				// the player; otherwise a generic line keeps the potion unnamed.
				if (potion.isIdentified() || Singletons.player.isPotionKnown(potion.getEffect()))
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "The %s has no effect on you.", Potions.getLowerCaseName(potion.getEffect())));
				}
				else
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "The potion has no effect on you."));
				}
			}
		}

		//
		//------------------------------------------------------------------------
		//	Effect begins message
		//------------------------------------------------------------------------
		//
		public static void printAffectedByPotion(Creature target, Potion potion, string effectName)
		{
			if (target == Singletons.player)
			{
				// Being affected reveals the potion: its effect is marked known before the
				// message, so later calls such as printRefreshedByPotion name it.
				if (!Singletons.player.isPotionKnown(potion.getEffect()))
				{
					Singletons.player.setPotionKnown(potion.getEffect(), true);
				}
				Singletons.combatLog.println(getString(StrCat.ItemLogs, "You are affected by %s.", effectName));
			}
		}

		//
		//------------------------------------------------------------------------
		//	Effect refreshed message
		//------------------------------------------------------------------------
		//
		public static void printRefreshedByPotion(Creature target, Potion potion, string effectName)
		{
			if (target == Singletons.player)
			{
				// Only the player's knowledge of the effect decides whether the potion is named
				// here.
				if (Singletons.player.isPotionKnown(potion.getEffect()))
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "Your %s is refreshed by %s.", effectName, Potions.getLowerCaseName(potion.getEffect())));
				}
				else
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "Your %s is refreshed by the potion.", effectName));
				}
			}
		}

		public static void printWandHits(Creature src, Wand wand, Creature dst)
		{
			// Wand hits are logged for any target, including the player.
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s hits %s.", wand.getTheName(true), dst.getTheName()));
			}
		}

		public static void printWandHits(Creature src, Wand wand, int x, int y)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s hits %s.", wand.getTheName(true), Singletons.area.onTheHit(x, y)));
			}
		}

		public static void printWandHits(Creature src, Wand wand, Item item)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s hits %s.", wand.getTheName(true), item.getTheName()));
			}
		}

		public static void printWandHasNoEffect(Creature src, Wand wand)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.ItemLogs, "%s didn't seem to have any effect.", wand.getTheName(true)));
			}
		}

		public static void printWandHasNoEffect(Creature src, Wand wand, Creature dst)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s has no effect on %s.", wand.getTheName(true), dst.getTheName()));
			}
		}

		public static void printWandHasNoEffect(Creature src, Wand wand, int x, int y)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s has no effect on %s.", wand.getTheName(true), Singletons.area.onTheHit(x, y)));
			}
		}

		public static void printWandHasNoEffect(Creature src, Wand wand, Item item)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s has no effect on %s.", wand.getTheName(true), item.getTheName()));
			}
		}

		public static void printTileIsDestroyedBy(Creature src, Wand wand, Tile tile)
		{
			if (src == Singletons.player)
			{
				Singletons.combatLog.println(getString(StrCat.SpellLogs, "%s is destroyed by %s.", tile.getTheName(true), wand.getTheName()));
			}
		}

		//
		//------------------------------------------------------------------------
		//	Shop interactions
		//------------------------------------------------------------------------
		//
		public static void printYouBuyString(Item item, int cost, bool tragical = false)
		{
			if (item != null)
			{
				// A stack of more than one switches to getLowerCaseName. For example, a count of 3
				// is logged with that name instead of the definite name.
				string itemName = item.getTheName();
				if (item is Stackable && ((Stackable)item).getItemCount() > 1)
				{
					itemName = item.getLowerCaseName();
				}

				// tragical takes precedence over cost. Otherwise a cost of exactly 1 picks the
				// singular gold-coin message, so only a cost of 1 leaves out the number.
				if (tragical)
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "You buy %s for %d tragical dust.", itemName, cost));
				}
				else if (cost == 1)
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "You buy %s for a gold coin.", itemName));
				}
				else
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "You buy %s for %d gold coins.", itemName, cost));
				}
			}
		}

		public static void printYouCantAffordString(Item item)
		{
			if (item != null)
			{
				// Uses the same stack test as printYouBuyString: a count above 1 picks the "those"
				// wording with the lower-case name.
				if (item is Stackable && ((Stackable)item).getItemCount() > 1)
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "You can't afford to buy those %s.", item.getLowerCaseName()));
				}
				else
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "You can't afford to buy %s.", item.getTheName()));
				}
				// The CantUse sound plays once, after either wording.
				SoundDefines.playSound(Sound.CantUse);
			}
		}

		public static void printDontHaveMaterialsString(Item item)
		{
			if (item != null)
			{
				Singletons.combatLog.println(getString(StrCat.ItemLogs, "You don't have enough materials to craft %s.", item.getTheName()));
				// Always uses the single-item wording, whatever the stack size, and plays the same
				// CantUse sound as the other refusals.
				SoundDefines.playSound(Sound.CantUse);
			}
		}

		public static void printDontHaveSpaceString(Item item)
		{
			if (item != null)
			{
				// Uses the same stack split as printYouCantAffordString, so several items read as
				// "those" and one item uses its definite name.
				if (item is Stackable && ((Stackable)item).getItemCount() > 1)
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "You don't have enough free space for those %s.", item.getLowerCaseName()));
				}
				else
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "You don't have enough free space for %s.", item.getTheName()));
				}
				SoundDefines.playSound(Sound.CantUse);
			}
		}

		public static void printCantPlaceThereString(Item item)
		{
			if (item != null)
			{
				// Uses the same stack split and sound as the other refusal messages; only the
				// template differs.
				if (item is Stackable && ((Stackable)item).getItemCount() > 1)
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "You can't place those those %s there.", item.getLowerCaseName()));
				}
				else
				{
					Singletons.combatLog.println(getString(StrCat.ItemLogs, "You can't place %s there.", item.getTheName()));
				}
				SoundDefines.playSound(Sound.CantUse);
			}
		}
	}
}
