/*
 * Models a spell tome: it holds one spell value plus six school flags stored in the inherited
 * property bits, and writes both to and from XML. Its name and description depend on the player's
 * state, and the real title appears once the tome is identified or its spell is known. consume()
 * first checks a school-specific gate of talents, achievements and carried items. For the player
 * it then teaches the spell, teaches it plus a random extra spell when blessed, or erases a known
 * spell when cursed. createTomeList builds one template per spell index and assigns school flags
 * in blocks of ten.
 */
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Creatures;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Items
{
	/*
	 * This class represents a magical tome which teaches the player spells.
	 */
	public class Tome : Item, Consumable
	{
		/*
		 * Properties specific to Tomes.
		 */
		public const long CELESTIAL = 0x00010000_00000000L;
		/// <summary>
		/// Each school flag is a single bit, from 1L &lt;&lt; 48 for celestial up to 1L &lt;&lt; 53
		/// for abyssal, read and written through the inherited getProperty/setProperty. Several
		/// flags could be set at once; where that happens, getDesc and consume take the first
		/// school in their own order of checks.
		/// </summary>
		public const long DRACONIC = 0x00020000_00000000L;
		public const long INFERNAL = 0x00040000_00000000L;
		public const long ARCANE = 0x00080000_00000000L;
		public const long BESTIAL = 0x00100000_00000000L;
		public const long ABYSSAL = 0x00200000_00000000L;
		/// <summary>
		/// The spell is kept as the same long value passed to the player's
		/// setSpellKnown/setTomeKnown; createTomeList fills it from BitDefines.BITSL. It stays 0
		/// until set or loaded.
		/// </summary>
		private long spell;

		/*
		 * Constructor.
		 */
		public Tome() : base(ItemType.Tome)
		{
		}

		/*
		 * Constructor.
		 */
		public Tome(Tome tome) : base(tome)
		{
			// The base copy constructor copies the shared item state, so only the tome-specific
			// spell needs copying here.
			spell = tome.spell;
		}

		/*
		 * Constructor.
		 */
		public Tome(XMLNode node) : base(ItemType.Tome)
		{
			// If the node has no spell attribute, spell keeps its default of 0.
			fromXMLNode(node);
		}

		/*
		 * Duplicates the tome.
		 */
		public override Item duplicate()
		{
			// The copy constructor carries the spell over, so the duplicate teaches the same
			// spell.
			return new Tome(this);
		}

		/*
		 * Converts the tome to xml.
		 */
		public override XMLTree toXMLTree()
		{
			XMLTree xml = base.toXMLTree();
			// The spell is written as a decimal string, which getLongAttribute in fromXMLNode
			// reads back.
			xml.getRoot().addAttribute("spell", spell + "");
			return xml;
		}

		/*
		 * Converts an xml node into an tome.
		 */
		public override void fromXMLNode(XMLNode node)
		{
			base.fromXMLNode(node);
			// A missing attribute leaves the current spell unchanged instead of resetting it, so
			// loading over a copied tome keeps the copied spell.
			if (node != null && node.getAttribute("spell") != null)
			{
				spell = node.getLongAttribute("spell");
			}
		}

		/*
		 * Returns the name of the tome.
		 */
		public override string getLocalizedName()
		{
			// The real name key (for templates from createTomeList, "Tome of " plus the spell
			// name) is used once the player knows the spell or the tome is identified; otherwise
			// every tome shows the generic "Tome" string.
			string itemName = (Singletons.player.isSpellKnown(spell) || isIdentified()) ? Localization.getString(StrCat.TomeNames, getName()) : Localization.getString(StrCat.TomeNames, "Tome");
			if (isIdentified())	// Identified item?
			{
				if (isBlessed())	// Add "Blessed" to the name
				{
					itemName = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Blessed"), itemName);
				}
				else if (isCursed())	// Add "Cursed" to the name?
				{
					itemName = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), itemName);
				}
				// An identified, tradable tome whose tome entry the player has not yet recorded
				// gets the unidentified suffix, even though its real name is already shown.
				if (isTradable() && !Singletons.player.isTomeKnown(spell))	// Give it the "UNIDENTIFIED" postfix?
				{
					return itemName + Localization.getString(StrCat.ItemNames, "Unidentified");
				}
				return itemName;
			}
			else if (isInspected() && isCursed())	// Add "Cursed" to the name?
			{
				// Unidentified tomes reveal only a curse, and only after inspection; blessing
				// stays hidden until identification.
				itemName = Localization.getString(StrCat.ItemNames, "PrefixedItem", Localization.getString(StrCat.LootTips, "Cursed"), itemName);
			}
			return itemName;
		}

		/*
		 * Returns the description of the tome.
		 */
		public override string getDesc()
		{
			// The spell name is looked up first, though only the identified and known-spell
			// branches use it.
			string spellName = Spells.getLocalizedName(spell);
			if (isIdentified())	// Identified?
			{
				if (isBlessed())	// Blessed?
				{
					return Localization.getString(StrCat.TomeDescs, "BlessedTomeDesc", spellName);
				}
				else if (isCursed())	// Cursed?
				{
					return Localization.getString(StrCat.TomeDescs, "CursedTomeDesc", spellName);
				}
				return Localization.getString(StrCat.TomeDescs, "IdentifiedTomeDesc", spellName);
			}
			else if (Singletons.player.isSpellKnown(spell))	// Known?
			{
				return Localization.getString(StrCat.TomeDescs, "UnidentifiedTomeDesc", spellName);
			}
			else if (isCelestial() && Singletons.player.isTalentKnown(STATIC))	// STATIC detect?
			{
				return Localization.getString(StrCat.TomeDescs, "CelestialTomeDesc");
			}
			else if (isDraconic() && Singletons.player.isTalentKnown(INSPECTED))	// INSPECTED detect?
			{
				return Localization.getString(StrCat.TomeDescs, "DraconicTomeDesc");
			}
			else if (isInfernal() && Singletons.player.isTalentKnown(IDENTIFIED))	// IDENTIFIED detect?
			{
				return Localization.getString(StrCat.TomeDescs, "InfernalTomeDesc");
			}
			else if (isArcane())	// Arcane detect?
			{
				// Arcane, bestial and abyssal descriptions need apprentice status or the matching
				// mastery. If that fails inside the branch, control skips the remaining else-if
				// checks and falls to the unknown description.
				if (isApprentice(Singletons.player) || isArcaneMaster(Singletons.player))
				{
					return Localization.getString(StrCat.TomeDescs, "ArcaneTomeDesc");
				}
			}
			else if (isBestial())	// Bestial detect?
			{
				if (isApprentice(Singletons.player) || isBestialMaster(Singletons.player))
				{
					return Localization.getString(StrCat.TomeDescs, "BestialTomeDesc");
				}
			}
			else if (isAbyssal())	// Abyssal detect?
			{
				if (isApprentice(Singletons.player) || isAbyssalMaster(Singletons.player))
				{
					return Localization.getString(StrCat.TomeDescs, "AbyssalTomeDesc");
				}
			}
			// Also reached when a celestial, draconic or infernal tome lacks its talent and no
			// later school flag is set.
			return Localization.getString(StrCat.TomeDescs, "UnknownTomeDesc");
		}

		/*
		 * Returns true if the tome is celestial.
		 */
		public bool isCelestial()
		{
			return getProperty(CELESTIAL);
		}

		/*
		 * Returns true if the tome is draconic.
		 */
		public bool isDraconic()
		{
			return getProperty(DRACONIC);
		}

		/*
		 * Returns true if the tome is infernal.
		 */
		public bool isInfernal()
		{
			return getProperty(INFERNAL);
		}

		/*
		 * Returns true if the tome is arcane.
		 */
		public bool isArcane()
		{
			return getProperty(ARCANE);
		}

		/*
		 * Returns true if the tome is bestial.
		 */
		public bool isBestial()
		{
			return getProperty(BESTIAL);
		}

		/*
		 * Returns true if the tome is abyssal.
		 */
		public bool isAbyssal()
		{
			return getProperty(ABYSSAL);
		}

		/*
		 * Returns the spell bit.
		 */
		public long getSpell()
		{
			// Returns the raw spell value used both for learning and for naming lookups.
			return spell;
		}

		/*
		 * Sets to true if the tome is celestial.
		 */
		public void setCelestial(bool state)
		{
			setProperty(CELESTIAL, state);
		}

		/*
		 * Sets to true if the tome is draconic.
		 */
		public void setDraconic(bool state)
		{
			setProperty(DRACONIC, state);
		}

		/*
		 * Sets to true if the tome is infernal.
		 */
		public void setInfernal(bool state)
		{
			setProperty(INFERNAL, state);
		}

		/*
		 * Sets to true if the tome is arcane.
		 */
		public void setArcane(bool state)
		{
			setProperty(ARCANE, state);
		}

		/*
		 * Sets to true if the tome is bestial.
		 */
		public void setBestial(bool state)
		{
			setProperty(BESTIAL, state);
		}

		/*
		 * Sets to true if the tome is abyssal.
		 */
		public void setAbyssal(bool state)
		{
			setProperty(ABYSSAL, state);
		}

		/*
		 * Sets the spell of the tome.
		 */
		public void setSpell(long spell)
		{
			// Any value is accepted; nothing checks that it matches the school flags.
			this.spell = spell;
		}

		/*
		 * Returns an extra tip about the loot. Null indicates no extra tip.
		 */
		public override string getLootTipString()
		{
			return null;
		}

		/*
		 * Returns true if the creature qualifies as an apprentice.
		 */
		bool isApprentice(Creature creature)
		{
			// An apprentice needs the UNIQUE talent plus at least one of STATIC, INSPECTED or
			// IDENTIFIED, the same three talents that separately unlock celestial, draconic and
			// infernal tomes.
			return creature.isTalentKnown(UNIQUE) && (creature.isTalentKnown(STATIC) ||
					creature.isTalentKnown(INSPECTED) || creature.isTalentKnown(IDENTIFIED));
		}

		/*
		 * Returns true if the creature is the player and has mastered arcane tomes.
		 */
		bool isArcaneMaster(Creature creature)
		{
			// Only the player can be a master, because the mastery achievements are global and not
			// tied to the creature.
			return creature == Singletons.player && creature.isTalentKnown(UNIQUE) && Achievements.isCompleted(Heritage.ARCANE_MASTERY);
		}

		/*
		 * Returns true if the creature is the player and has mastered bestial tomes.
		 */
		bool isBestialMaster(Creature creature)
		{
			return creature == Singletons.player && creature.isTalentKnown(UNIQUE) && Achievements.isCompleted(Heritage.BESTIAL_MASTERY);
		}

		/*
		 * Returns true if the creature is the player and has mastered abyssal tomes.
		 */
		bool isAbyssalMaster(Creature creature)
		{
			return creature == Singletons.player && creature.isTalentKnown(UNIQUE) && Achievements.isCompleted(Heritage.ABYSSAL_MASTERY);
		}

		/*
		 * Returns true if the creature wears an amulet that matches the spell of the tome.
		 */
		bool tomeMatchesAmulet(Creature creature)
		{
			// With arcane mastery, the player passes as long as equipment slot 6 holds anything.
			// Otherwise that item is cast to Amulet, and its imbued spell must equal this tome's
			// spell.
			if (creature.getEquippedItem(6) != null)
			{
				if (creature == Singletons.player && Achievements.isCompleted(Heritage.ARCANE_MASTERY))
				{
					return true;
				}
				return Amulets.getImbuedSpell(((Amulet)creature.getEquippedItem(6)).getEffect()) == spell;
			}
			return false;
		}

		/*
		 * Consumes the tome (reads the tome).
		 */
		public bool consume(Creature creature)
		{
			// A null creature reads nothing and gets false.
			if (creature != null)
			{
				// Each school has its own gate. Celestial, draconic and infernal need one talent.
				// Arcane, bestial and abyssal also need a global achievement, apprentice or
				// mastery status, and a matching amulet, levitation or specific carried items.
				if ((isCelestial() && creature.isTalentKnown(STATIC))
						|| (isDraconic() && creature.isTalentKnown(INSPECTED))
						|| (isInfernal() && creature.isTalentKnown(IDENTIFIED))
						|| (isArcane() && Achievements.isCompleted(Heritage.SECOND_AMENDMENT) && (isApprentice(creature) || isArcaneMaster(creature)) && tomeMatchesAmulet(creature))
						|| (isBestial() && Achievements.isCompleted(Heritage.RISE_OF_FAIRIES) && ((isApprentice(creature) && creature.isLevitated()) || isBestialMaster(creature)) && creature.getItemArray().contains("Fairy Jizzed Bull Horn"))
						|| (isAbyssal() && Achievements.isCompleted(Heritage.WESTER_WORSHIPPER) && (isApprentice(creature) && creature.getItemArray().contains("Black Soul Gem") || isAbyssalMaster(creature)) && creature.getItemArray().contains("Engraved Pyramidion")))
				{
					// A non-player creature that passes the gate gets true at the end with no
					// spell learned and no items taken.
					if (creature == Singletons.player)
					{
						// Already know the spell?
						if (Singletons.player.getKnownSpells().contains(spell) && !isCursed())
						{
							// A known spell on a non-cursed tome returns false here, before any
							// gem is removed or any flag changes.
							if (creature.isFemale())
							{
								Singletons.combatLog.println(Localization.getString(StrCat.TomeLogs, "You open the tome at the bookmark and check out the nine inch males."));
							}
							else
							{
								Singletons.combatLog.println(Localization.getString(StrCat.TomeLogs, "You open the tome at the bookmark and check out the ladies. Ooh la la!"));
							}
							SoundDefines.playSound(Sound.Gasp, creature);
							SoundDefines.playDefaultClickSound();
							return false;
						}

						// Stays true for normal and cursed reads; the blessed branch clears it and
						// restores it only if an appendix spell is learned.
						bool consumeTome = true;

						if (isIdentified())
						{
							Singletons.combatLog.println(Localization.getString(StrCat.TomeLogs, "You begin to read %s.", getPrefixedName()));
						}
						else
						{
							Singletons.combatLog.println(Localization.getString(StrCat.TomeLogs, "You begin to read an unknown tome."));
						}

						// Non-master abyssal readers passed the gate by carrying a black soul gem,
						// and one is removed here. Masters keep theirs.
						if (isAbyssal() && !isAbyssalMaster(creature))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.TomeLogs, "One of your black soul gems is consumed by the tome."));
							creature.removeItem(creature.getItemArray().getFirstItem("Black Soul Gem"));
							SoundDefines.playSound(Sound.Laugh, creature);
						}

						if (isBlessed())
						{
							// A blessed tome loses its blessing and becomes identified, so if it
							// is not consumed, the next read takes the normal path.
							consumeTome = false;

							setBlessed(false);
							setIdentified(true);
							Singletons.player.setTomeKnown(spell, true);
							Singletons.player.setSpellKnown(spell, true);

							Singletons.combatLog.println("$6" + Localization.getString(StrCat.TomeLogs, "You finish reading the tome and learn how to cast %s.", Spells.getLowerCaseName(spell)));
							ParticleEffects.showSpellEffect(spell, creature.getX(), creature.getY());

							// -1 means no extra spell; the >= 0 test below relies on it.
							long unknownSpell = -1L;
							if (isCelestial())
							{
								// OR-ing the school's mask into the known-spell bits marks every
								// masked bit as taken, so only unknown spells outside the mask
								// remain candidates for the random pick.
								unknownSpell = BitDefines.getRandomZeroBit(Singletons.player.getKnownSpells().getValue() | 0x0FFFFFFF_FFFFFC00L, Spells.ENTRIES);
							}
							else if (isDraconic())
							{
								unknownSpell = BitDefines.getRandomZeroBit(Singletons.player.getKnownSpells().getValue() | 0x0FFFFFFF_FFF003FFL, Spells.ENTRIES);
							}
							else if (isInfernal())
							{
								unknownSpell = BitDefines.getRandomZeroBit(Singletons.player.getKnownSpells().getValue() | 0x0FFFFFFF_C00FFFFFL, Spells.ENTRIES);
							}
							else if (isArcane())
							{
								unknownSpell = BitDefines.getRandomZeroBit(Singletons.player.getKnownSpells().getValue() | 0x0FFFFF00_3FFFFFFFL, Spells.ENTRIES);
							}
							else if (isBestial())
							{
								unknownSpell = BitDefines.getRandomZeroBit(Singletons.player.getKnownSpells().getValue() | 0x0FFC00FF_FFFFFFFFL, Spells.ENTRIES);
							}
							else if (isAbyssal())
							{
								unknownSpell = BitDefines.getRandomZeroBit(Singletons.player.getKnownSpells().getValue() | 0x0003FFFF_FFFFFFFFL, Spells.ENTRIES);
							}
							if (unknownSpell >= 0)
							{
								// The pick is a bit index, and BITSL turns it into the spell value
								// that setSpellKnown and setTomeKnown expect.
								unknownSpell = BitDefines.BITSL[(int)unknownSpell];
								consumeTome = true;

								Singletons.player.setTomeKnown(unknownSpell, true);
								Singletons.player.setSpellKnown(unknownSpell, true);

								Singletons.combatLog.println("$6" + Localization.getString(StrCat.TomeLogs, "You browse through the appendix and also learn how to cast %s.", Spells.getLowerCaseName(unknownSpell)));
							}
						}
						else if (isCursed())
						{
							ParticleEffects.showMiscastEffect(creature.getX(), creature.getY());
							Singletons.combatLog.println(Localization.getString(StrCat.TomeLogs, "The tome glows brightly for a second and turns to dust."));

							// A cursed read removes one random known spell. If getRandomBit
							// returns 0 or less, the reader gets a status effect instead.
							long knownSpell = Singletons.player.getKnownSpells().getRandomBit();
							if (knownSpell > 0)
							{
								Singletons.combatLog.println("$6" + Localization.getString(StrCat.TomeLogs, "You finish reading the tome and you forget something."));
								Singletons.player.setSpellKnown(knownSpell, false);
							}
							else
							{
								Singletons.combatLog.println(Localization.getString(StrCat.TomeLogs, "You finish reading the tome and you forget how to walk straight."));
								// 5D6 gives 5–30, so the duration argument ranges from 50 to 300.
								creature.getEffects().addStatusEffect(49, Dice.roll("5D6") * 10, 5, creature.getID());
							}
						}
						else
						{
							Singletons.player.setTomeKnown(spell, true);
							Singletons.player.setSpellKnown(spell, true);

							Singletons.combatLog.println(Localization.getString(StrCat.TomeLogs, "The tome glows brightly for a second and turns to dust."));
							Singletons.combatLog.println("$6" + Localization.getString(StrCat.TomeLogs, "You finish reading the tome and learn how to cast %s.", Spells.getLowerCaseName(spell)));

							if (isArcane())
							{
								// Reading a normal arcane tome costs the slot 6 item that
								// satisfied tomeMatchesAmulet. The message and effect appear only
								// if removeItem reports success.
								Item amulet = creature.getEquippedItem(6);
								if (creature.removeItem(amulet))
								{
									ParticleEffects.showSpellEffect(4L, creature.getX(), creature.getY());
									Singletons.combatLog.println(Localization.getString(StrCat.TomeLogs, "Your %s shimmers brightly before shattering to pieces.", amulet.getLowerCaseName()));
								}
							}

							ParticleEffects.showSpellEffect(spell, creature.getX(), creature.getY());
						}
						// Normal and cursed reads return true; a blessed read returns true only
						// when an appendix spell was learned.
						return consumeTome;
					}
					return true;
				}
				else
				{
					if (creature == Singletons.player)
					{
						// Failing the gate gives the player only this message and sounds, and the
						// method returns false.
						Singletons.combatLog.println(Localization.getString(StrCat.TomeLogs, "You browse through the tome and look for pretty pictures."));
						SoundDefines.playSound(Sound.Gasp, creature);
						SoundDefines.playDefaultClickSound();
					}
				}
			}
			return false;
		}

		/*
		 * Creates a list of all tomes.
		 */
		public static XMLTree createTomeList()
		{
			// The tomes become children of this list root, whose name and probability attributes
			// are fixed here.
			XMLTree xml = new XMLTree("<list name=\"Tome list\" probability=\"2\"/>");

			long[] properties = new long[]
			{
				Tome.CELESTIAL | 0x20040000L,
				Tome.DRACONIC | 0x20040000L,
				Tome.INFERNAL | 0x20040000L,
				Tome.ARCANE | 0x20040000L,
				Tome.BESTIAL | 0x20040000L,
				Tome.ABYSSAL | 0x20040000L
			};

			for (int i = 0; i < Spells.ENTRIES; i++)
			{
				// The spell at index i is BITSL[i], the same mapping consume uses for appendix
				// picks.
				long spell = BitDefines.BITSL[i];
				Tome tome = new Tome();
				tome.setSpell(spell);
				tome.setName("Tome of " + Spells.getName(spell));
				tome.setProbability(Spells.getProbability(spell));
				tome.setBaseCost(Spells.getBaseCost(spell));
				// Spells come in blocks of ten per school flag: for example, i = 23 gives i / 10 =
				// 2, so the INFERNAL entry. With six entries, Spells.ENTRIES above 60 would run
				// past the array.
				tome.setProperties(properties[i / 10]);
				tome.setSize(2, 2);
				xml.getRoot().addChild(tome.toXMLTree().getRoot());

				if (Spells.getSchool(spell) == SpellSchool.Arcane)
				{
					// The heritage attribute goes on the child just added for this tome, and it
					// names the same achievement that consume requires for that school.
					xml.getRoot().getLastChild().addAttribute("heritage", (int)Heritage.SECOND_AMENDMENT + "");
				}
				else if (Spells.getSchool(spell) == SpellSchool.Bestial)
				{
					xml.getRoot().getLastChild().addAttribute("heritage", (int)Heritage.RISE_OF_FAIRIES + "");
				}
				else if (Spells.getSchool(spell) == SpellSchool.Abyssal)
				{
					xml.getRoot().getLastChild().addAttribute("heritage", (int)Heritage.WESTER_WORSHIPPER + "");
				}
			}

			return xml;
		}
	}
}
