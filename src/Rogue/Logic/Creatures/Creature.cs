using System;
using System.Collections.Generic;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Creatures
{
	/// <summary>
	/// Superclass of every creature: the player, the monsters and the non-player characters.
	/// Kind, looks and states live in one long of property bits; the class tables of the
	/// subclasses (createHumanList and the like) fill a creature in initEverything.
	/// </summary>
	public abstract class Creature : Extensible
	{
		// Property bits. Bits 8 to 31 follow the order the Player's bloodline and talent calls
		// show (BEAST is 256, RIGHT_CLOAK 134217728, DEADENED 1073741824), the power-ups are bits 50
		// to 54 (Shaydana's and Indivis' checks read 1125899906842624 and 18014398509481984), and
		// QUEST_BOSS is bit 62, the talent that survives forgetAllTalents. The rest is free.
		public const long MELEE = 1L << 0;
		public const long FAST = 1L << 1;
		public const long SMALL = 1L << 2;
		public const long MEDIUM = 1L << 3;
		public const long LARGE = 1L << 4;
		public const long HUGE = 1L << 5;
		public const long SLOW = 1L << 6;
		public const long SENTRY = 1L << 7;
		public const long BEAST = 1L << 8;
		public const long DAEMON = 1L << 9;
		public const long HUMANOID = 1L << 10;
		public const long MONSTER = 1L << 11;
		public const long UNDEAD = 1L << 12;
		public const long ILLUSION = 1L << 13;
		public const long HOSTILE = 1L << 14;
		public const long FRIENDLY = 1L << 15;
		public const long RANGED = 1L << 16;
		public const long CASTER = 1L << 17;
		public const long HIDDEN = 1L << 18;
		public const long CHATTY = 1L << 19;
		public const long KNOWN = 1L << 20;
		public const long ETHEREAL = 1L << 21;
		public const long MISS_TURN = 1L << 22;
		public const long CAN_BLOCK = 1L << 23;
		public const long CAN_DODGE = 1L << 24;
		public const long CAN_PARRY = 1L << 25;
		public const long LEFT_CLOAK = 1L << 26;
		public const long RIGHT_CLOAK = 1L << 27;
		public const long CLOAKED = 1L << 28;
		public const long FACE_COVER = 1L << 29;
		public const long DEADENED = 1L << 30;
		public const long IMMOBILE = 1L << 31;
		public const long STRIDER = 1L << 32;
		public const long WINGED = 1L << 33;
		public const long SWARM = 1L << 34;
		public const long FIRE_AURA = 1L << 35;
		public const long FROST_AURA = 1L << 36;
		public const long SHOCK_AURA = 1L << 37;
		public const long POISON_AURA = 1L << 38;
		public const long DISEASE_AURA = 1L << 39;
		public const long UNEQUAL = 1L << 40;
		public const long CHARMING = 1L << 41;
		public const long ZOMBIE = 1L << 42;
		public const long DETONATOR = 1L << 43;
		public const long ELEMENTAL = 1L << 44;
		public const long BEAR_FORM = 1L << 45;
		public const long DINGBAT_FORM = 1L << 46;
		public const long DEMONRAT_FORM = 1L << 47;
		public const long DIABOLICAL = 1L << 48;
		public const long CHAMELEON = 1L << 49;
		public const long POWER_UP_1 = 1L << 50;
		public const long POWER_UP_2 = 1L << 51;
		public const long POWER_UP_3 = 1L << 52;
		public const long POWER_UP_4 = 1L << 53;
		public const long POWER_UP_5 = 1L << 54;
		public const long SUMMONED = 1L << 55;
		public const long WOLF_FORM = 1L << 56;
		public const long LIFE_LEECHED = 1L << 57;
		public const long QUEST_BOSS = 1L << 62;

		private const long SHAPES = WOLF_FORM | BEAR_FORM | DINGBAT_FORM | DEMONRAT_FORM;
		private const long AURAS = FIRE_AURA | FROST_AURA | SHOCK_AURA | POISON_AURA | DISEASE_AURA;

		/// <summary>
		/// The words of a class's "type" attribute and their bits. Female and the cloak colours
		/// are read apart.
		/// </summary>
		private static readonly Dictionary<string, long> TYPES = new Dictionary<string, long>
		{
			{ "Melee", MELEE }, { "Ranged", RANGED }, { "Caster", CASTER },
			{ "Small", SMALL }, { "Medium", MEDIUM }, { "Large", LARGE }, { "Huge", HUGE },
			{ "Humanoid", HUMANOID }, { "Beast", BEAST }, { "Monster", MONSTER }, { "Undead", UNDEAD },
			{ "Daemon", DAEMON }, { "Elemental", ELEMENTAL }, { "Hostile", HOSTILE }, { "Fast", FAST },
			{ "Slow", SLOW }, { "Cloaked", CLOAKED }, { "LeftCloak", LEFT_CLOAK }, { "QuestBoss", QUEST_BOSS },
			{ "Sentry", SENTRY }, { "FaceCover", FACE_COVER }, { "Ethereal", ETHEREAL }, { "Strider", STRIDER },
			{ "Chatty", CHATTY }, { "Immobile", IMMOBILE }, { "Winged", WINGED }, { "Swarm", SWARM },
			{ "FireAura", FIRE_AURA }, { "FrostAura", FROST_AURA }, { "ShockAura", SHOCK_AURA },
			{ "PoisonAura", POISON_AURA }, { "DiseaseAura", DISEASE_AURA }, { "Unequal", UNEQUAL },
			{ "Charming", CHARMING }, { "Zombie", ZOMBIE }, { "Detonator", DETONATOR }
		};

		/// <summary>
		/// Gear keys of the class tables and the equipment slots they fill.
		/// </summary>
		private static readonly string[] GEAR_KEYS = { "pri_mh", "pri_oh", "sec_mh", "sec_oh", "helmet", "armour", "spldrs", "vmbrcs", "gloves", "boots" };
		private static readonly int[] GEAR_SLOTS = { 0, 1, 2, 3, 4, 5, 9, 10, 11, 12 };

		/// <summary>
		/// Loot keys of the class tables that name one item.
		/// </summary>
		private static readonly Dictionary<string, string> LOOT_ITEMS = new Dictionary<string, string>
		{
			{ "coins", "Gold Coin" }, { "knives", "Throwing Knife" }, { "arrows", "Arrow" }, { "bombs", "Smoke Bomb" },
			{ "rocks", "Rock" }, { "souls", "Soul Gem" }, { "skins", "Bearskin" }, { "flexes", "Flexweave" },
			{ "ores", "Tithril Ore" }, { "rawmeat", "Meat" }, { "rawfish", "Fish" }, { "grasses", "Grass" },
			{ "roots", "Root" }, { "jaldalin", "Common Card" }
		};

		/// <summary>
		/// Loot keys of the class tables that give a random item of a kind.
		/// </summary>
		private static readonly Dictionary<string, ItemType> LOOT_TYPES = new Dictionary<string, ItemType>
		{
			{ "scroll", ItemType.Scroll }, { "potion", ItemType.Potion }, { "wand", ItemType.Wand }, { "tome", ItemType.Tome },
			{ "foods", ItemType.Food }, { "runes", ItemType.Rune }, { "charms", ItemType.Charm }
		};

		private static readonly string[] CORES = { "Core of Air", "Core of Earth", "Core of Fire", "Core of Water" };

		/// <summary>
		/// Set by createNamedCreature and createSubClass while a creature is built at the player's
		/// own level.
		/// </summary>
		private static bool playerLevel;

		private CreatureType type;
		private string id;
		private string name;
		private string className;
		private Gender gender;
		private ShirtColor shirtColor;
		private HairStyle hairStyle;
		private HairColor hairColor;
		private CloakColor cloakColor;
		private int imageIndex;
		private Dialogue dialogue;

		private Experience experience = new Experience();
		private int strength = 7, agility = 7, stamina = 7, charisma = 7;
		private int[] resistances = new int[Resistance.TYPES];
		private int health, energy;
		private int hunger = Hunger.SATIATED * Hunger.LEVEL_RANGE + Hunger.LEVEL_RANGE / 2;
		private int thirst = Thirst.SATIATED * Thirst.LEVEL_RANGE + Thirst.LEVEL_RANGE / 2;
		private long properties;
		private Spells knownSpells = new Spells();
		private Talents knownTalents = new Talents();
		private int killExp;
		private Sound moveSound;
		private int lightRadius;

		private Effects effects;
		private ItemArray itemArray = new ItemArray(7, 7);
		private Equipment equipment = new Equipment();
		private ItemArray merchandise;

		private List<string> friends = new List<string>();
		private List<string> enemies = new List<string>();
		private Target target;
		private int x, y;
		private List<CreatureListener> listeners = new List<CreatureListener>();

		private bool turnStarted, extraAction, quickMoving, quickShooting;
		private int actioncount;
		private Wand channeler;
		private long checksum;
		private bool checksummed;

		public Creature(CreatureType type)
		{
			this.type = type;
			id = Guid.NewGuid().ToString("N");
			effects = new Effects(this);
		}

		/// <summary>
		/// A deep copy under a new id. Listeners and the target are not copied.
		/// </summary>
		public Creature(Creature creature)
		{
			type = creature.type;
			id = Guid.NewGuid().ToString("N");
			name = creature.name;
			className = creature.className;
			gender = creature.gender;
			shirtColor = creature.shirtColor;
			hairStyle = creature.hairStyle;
			hairColor = creature.hairColor;
			cloakColor = creature.cloakColor;
			imageIndex = creature.imageIndex;
			dialogue = creature.dialogue;
			experience = new Experience(creature.experience);
			strength = creature.strength;
			agility = creature.agility;
			stamina = creature.stamina;
			charisma = creature.charisma;
			resistances = (int[])creature.resistances.Clone();
			health = creature.health;
			energy = creature.energy;
			hunger = creature.hunger;
			thirst = creature.thirst;
			properties = creature.properties;
			knownSpells = new Spells(creature.knownSpells);
			knownTalents = new Talents(creature.knownTalents);
			killExp = creature.killExp;
			moveSound = creature.moveSound;
			lightRadius = creature.lightRadius;
			effects = new Effects(creature.effects.toXMLTree().getRoot(), this);
			itemArray = new ItemArray(creature.itemArray.toXMLTree().getRoot());
			for (int slot = 0; slot < 13; slot++)
			{
				Item item = creature.equipment.getItem(slot);
				if (item != null)
					equipment.setItem(slot, item.duplicate());
			}
			if (creature.equipment.isSecondaryWeaponSet())
				equipment.toggleWeaponSet();
			if (creature.merchandise != null)
				merchandise = new ItemArray(creature.merchandise.toXMLTree().getRoot());
			friends = new List<string>(creature.friends);
			enemies = new List<string>(creature.enemies);
			x = creature.x;
			y = creature.y;
		}

		public abstract Creature duplicate();

		/*===============
		 * Factories
		 ===============*/

		/// <summary>
		/// A creature of the class so named, of whichever type's class table holds it first; null
		/// if none does. With randomLevel false it gets the player's own level instead of one
		/// rolled around it.
		/// </summary>
		public static Creature createNamedCreature(string name, bool randomLevel = true)
		{
			CreatureType[] types = { CreatureType.Human, CreatureType.Orc, CreatureType.Beast, CreatureType.Daemon, CreatureType.Undead,
				CreatureType.Verman, CreatureType.Elemental, CreatureType.Monster, CreatureType.Boss, CreatureType.King };
			foreach (CreatureType t in types)
			{
				XMLTree list = createClassList(t);
				if (name != null && list.getRoot().findChildByAttribute("name", name) != null)
				{
					playerLevel = !randomLevel;
					try
					{
						switch (t)
						{
							case CreatureType.Human: return new Human(name);
							case CreatureType.Orc: return new Orc(name);
							case CreatureType.Beast: return new Beast(name);
							case CreatureType.Daemon: return new Daemon(name);
							case CreatureType.Undead: return new Undead(name);
							case CreatureType.Verman: return new Verman(name);
							case CreatureType.Elemental: return new Elemental(name);
							case CreatureType.Monster: return new Monster(name);
							case CreatureType.Boss: return new Boss(name);
							default: return new King();
						}
					}
					finally
					{
						playerLevel = false;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A creature of a random class of the type, or null for a type without classes of its own
		/// (Boss, King, Illusion, Player).
		/// </summary>
		public static Creature createSubClass(CreatureType type, bool randomLevel)
		{
			playerLevel = !randomLevel;
			try
			{
				switch (type)
				{
					case CreatureType.Beast: return new Beast();
					case CreatureType.Human: return new Human();
					case CreatureType.Orc: return new Orc();
					case CreatureType.Daemon: return new Daemon();
					case CreatureType.Undead: return new Undead();
					case CreatureType.Verman: return new Verman();
					case CreatureType.Elemental: return new Elemental();
					case CreatureType.Monster: return new Monster();
				}
				return null;
			}
			finally
			{
				playerLevel = false;
			}
		}

		/// <summary>
		/// Restores a saved creature; the element name is its CreatureType. The player is not
		/// kept in areas, so it is not among them.
		/// </summary>
		public static Creature createSubClass(XMLNode node)
		{
			CreatureType t;
			if (node == null || !Enum.TryParse(node.getName(), true, out t))
				return null;
			switch (t)
			{
				case CreatureType.Beast: return new Beast(node);
				case CreatureType.Human: return new Human(node);
				case CreatureType.Orc: return new Orc(node);
				case CreatureType.Daemon: return new Daemon(node);
				case CreatureType.Undead: return new Undead(node);
				case CreatureType.Verman: return new Verman(node);
				case CreatureType.Elemental: return new Elemental(node);
				case CreatureType.Monster: return new Monster(node);
				case CreatureType.Boss: return new Boss(node);
				case CreatureType.King: return new King(node);
				case CreatureType.Illusion: return new Illusion(node);
			}
			return null;
		}

		/// <summary>
		/// A creature of a random type whose table has classes to roll for.
		/// </summary>
		public static Creature createRandomCreature()
		{
			CreatureType[] types = { CreatureType.Beast, CreatureType.Human, CreatureType.Orc, CreatureType.Daemon,
				CreatureType.Undead, CreatureType.Verman, CreatureType.Elemental, CreatureType.Monster };
			return createSubClass(types[RNG.random(types.Length)], true);
		}

		/// <summary>
		/// The class table of the type, built anew so that it follows the expansion flags of the
		/// moment.
		/// </summary>
		private static XMLTree createClassList(CreatureType type)
		{
			switch (type)
			{
				case CreatureType.Beast: return Beast.createBeastList();
				case CreatureType.Human: return Human.createHumanList();
				case CreatureType.Orc: return Orc.createOrcList();
				case CreatureType.Daemon: return Daemon.createDaemonList();
				case CreatureType.Undead: return Undead.createUndeadList();
				case CreatureType.Verman: return Verman.createVermanList();
				case CreatureType.Elemental: return Elemental.createElementalList();
				case CreatureType.Monster: return Monster.createMonsterList();
				case CreatureType.Boss: return Boss.createBossList();
				case CreatureType.King: return King.createKingList();
			}
			return new XMLTree("<list/>");
		}

		/*===============
		 * Class tables
		 ===============*/

		protected void initEverything()
		{
			initEverything(null);
		}

		/// <summary>
		/// Applies the named class of this type's table, or a random one for a null name: a D6
		/// roll picks among the classes whose "rolls" list holds it. The name becomes the class
		/// name; health and energy end full.
		/// </summary>
		protected void initEverything(string name)
		{
			XMLNode root = createClassList(type).getRoot();
			XMLNode cls = name != null ? root.findChildByAttribute("name", name) : pickRandomClass(root);
			if (cls == null)
				return;
			className = cls.getAttribute("name");
			this.name = className;
			int tier = experience.getHealthMultiplier();
			foreach (string word in (cls.getAttribute("type") ?? "").Split(','))
			{
				CloakColor color;
				if (TYPES.ContainsKey(word))
					properties |= TYPES[word];
				else if (word == "Female")
					gender = Gender.Female;
				else if (word.Length > 0 && Enum.TryParse(word, out color))
					cloakColor = color;
			}
			if (cls.getAttribute("female") != null && isRolled(cls.getAttribute("female"), Dice.roll("D6")))
				gender = Gender.Female;
			applyLevelRow(cls);
			if (cls.getAttribute("killexp") != null)
				killExp = cls.getIntAttribute("killexp");
			if (cls.getAttribute("lightrd") != null)
				lightRadius = cls.getIntAttribute("lightrd");
			if (cls.getAttribute("texture") != null)
				imageIndex = cls.getIntAttribute("texture");
			Sound sound;
			if (cls.getAttribute("movesnd") != null && Enum.TryParse(cls.getAttribute("movesnd"), out sound))
				moveSound = sound;
			for (int i = 0; i < 10; i++)
			{
				long talent = Talents.getTalentByName(cls.getAttribute("talent" + i));
				if (talent != 0)
					knownTalents.setBit(talent, true);
				long spell = getSpellByName(cls.getAttribute("spell" + i));
				if (spell != 0)
					knownSpells.setBit(spell, true);
				string effect = cls.getAttribute("effect" + i);
				if (effect != null)
				{
					string[] parts = effect.Split(',');
					effects.addEffect(Effects.getEffectByName(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), null, true);
				}
			}
			if (cls.getAttribute("dialogue") != null)
				setDialogue(new Dialogue(cls.getAttribute("dialogue")));
			if (cls.getAttribute("alias") != null)
			{
				if (dialogue == null)
					setDialogue(new Dialogue((string)null));
				dialogue.setAlias(Localization.getString(StrCat.CreatureNames, cls.getAttribute("alias")));
				setKnown(true);
			}
			for (int i = 0; i < GEAR_KEYS.Length; i++)
			{
				string item = cls.getAttribute(GEAR_KEYS[i] + (tier <= 6 ? tier.ToString() : "+")) ?? cls.getAttribute(GEAR_KEYS[i] + "*");
				if (item != null)
				{
					Item gear = Weapon.getStaticWeapon(item);
					equipment.setItem(GEAR_SLOTS[i], gear ?? Shield.getStaticShield(item) ?? Item.createItem(item));
				}
			}
			addLoot(cls.getAttribute("amulet"), 6, ItemType.Amulet);
			addLoot(cls.getAttribute("ring_1"), 7, ItemType.Ring);
			addLoot(cls.getAttribute("ring_2"), 8, ItemType.Ring);
			foreach (KeyValuePair<string, ItemType> loot in LOOT_TYPES)
				addLoot(cls.getAttribute(loot.Key), -1, loot.Value);
			foreach (KeyValuePair<string, string> loot in LOOT_ITEMS)
			{
				int count = rollLoot(cls.getAttribute(loot.Key));
				if (loot.Key == "coins" && count > 0)
					itemArray.addGoldCoins(count);
				else
					for (int i = 0; i < count; i++)
						addToBackpack(Item.createItem(loot.Value, true));
			}
			for (int i = rollLoot(cls.getAttribute("cores")); i > 0; i--)
				addToBackpack(Item.createItem(CORES[RNG.random(CORES.Length)], true));
			if (rollLoot(cls.getAttribute("bandit")) > 0)
			{
				setFaceCover(true);
				setHostile(true);
			}
			if (cls.getAttribute("merchant") != null && cls.getBooleanAttribute("merchant"))
			{
				merchandise = new ItemArray(12, 3);
				for (int i = Dice.roll("2D6"); i > 0; i--)
				{
					Item item = Item.createRandomItem();
					if (item != null)
					{
						Item.applyMerchantProperties(item, false);
						merchandise.addItem(item);
					}
				}
			}
			health = getMaxHealth();
			energy = getMaxEnergy();
		}

		private static XMLNode pickRandomClass(XMLNode root)
		{
			int roll = Dice.roll("D6");
			List<XMLNode> rollable = new List<XMLNode>();
			List<XMLNode> rolled = new List<XMLNode>();
			for (XMLNode cls = root.getChild(); cls != null; cls = cls.getNext())
			{
				if (cls.getAttribute("rolls") != null)
				{
					rollable.Add(cls);
					if (isRolled(cls.getAttribute("rolls"), roll))
						rolled.Add(cls);
				}
			}
			List<XMLNode> pick = rolled.Count > 0 ? rolled : rollable;
			return pick.Count > 0 ? pick[RNG.random(pick.Count)] : root.getChild();
		}

		private static bool isRolled(string list, int roll)
		{
			return Array.IndexOf(list.Split(','), roll.ToString()) >= 0;
		}

		/// <summary>
		/// Abilities and resistances from the row of the highest "levelN" key not above the level:
		/// strength, agility, stamina, charisma, then physical, fire, frost, shock, poison and
		/// disease.
		/// </summary>
		private void applyLevelRow(XMLNode cls)
		{
			string row = null;
			for (int level = getLevel(); level > 0 && row == null; level--)
				row = cls.getAttribute("level" + level);
			if (row == null)
				return;
			int[] values = ArrayUtils.stringToArray(row, ',');
			strength = values[0];
			agility = values[1];
			stamina = values[2];
			charisma = values[3];
			for (int i = 0; i < resistances.Length; i++)
				resistances[i] = values[4 + i];
		}

		/// <summary>
		/// "expr" is a count; "expr,n" gives one when the roll reaches n.
		/// </summary>
		private static int rollLoot(string value)
		{
			if (value == null)
				return 0;
			string[] parts = value.Split(',');
			int roll = Dice.roll(parts[0]);
			if (parts.Length > 1)
				return roll >= int.Parse(parts[1]) ? 1 : 0;
			return Math.Max(roll, 0);
		}

		/// <summary>
		/// Random items of the kind; the first goes to the empty slot, the rest to the backpack.
		/// </summary>
		private void addLoot(string value, int slot, ItemType kind)
		{
			for (int i = rollLoot(value); i > 0; i--)
			{
				Item item = Item.createRandomItem(kind);
				if (item != null && slot >= 0 && equipment.getItem(slot) == null)
					equipment.setItem(slot, item);
				else
					addToBackpack(item);
			}
		}

		private void addToBackpack(Item item)
		{
			if (item != null)
				itemArray.addItem(item);
		}

		private static long getSpellByName(string name)
		{
			if (name != null)
				for (int i = 0; i < Spells.ENTRIES; i++)
					if (name.CompareTo(Spells.getName(1L << i)) == 0)
						return 1L << i;
			return 0L;
		}

		/// <summary>
		/// A level near the player's: one lower to one higher, or the player's own while a factory
		/// asks for it; 1 without a player.
		/// </summary>
		protected void setRandomLevel()
		{
			int level = Singletons.player != null ? Singletons.player.getLevel() : 1;
			if (!playerLevel)
				level += Dice.roll("D3") - 2;
			setLevel(Math.Max(1, Math.Min(Experience.MAX_LEVEL, level)));
		}

		/*===============
		 * Special gear of named characters
		 ===============*/

		protected void createAndEquipStaticRing(string name, long enchant, bool rightHand)
		{
			createAndEquip(name, enchant, rightHand ? 8 : 7, false);
		}

		protected void createAndEquipBlessedRing(string name, long enchant, bool rightHand)
		{
			createAndEquip(name, enchant, rightHand ? 8 : 7, true);
		}

		protected void createAndEquipStaticAmulet(string name, long enchant)
		{
			createAndEquip(name, enchant, 6, false);
		}

		protected void createAndEquipBlessedAmulet(string name, long enchant)
		{
			createAndEquip(name, enchant, 6, true);
		}

		/// <summary>
		/// A static item stays with the creature when it dies; a blessed one drops as any other.
		/// </summary>
		private void createAndEquip(string name, long enchant, int slot, bool blessed)
		{
			Item item = Item.createItem(name, true);
			if (item == null)
				return;
			if (item is Enchantable)
				((Enchantable)item).setEnchant(((Enchantable)item).getEnchant() | enchant);
			if (blessed)
				item.setBlessed(true);
			else
				item.setStatic(true);
			equipment.setItem(slot, item);
		}

		protected void blessAndEnchantItem(int slot, long enchant)
		{
			Item item = equipment.getItem(slot);
			if (item == null)
				return;
			item.setCursed(false);
			item.setBlessed(true);
			item.setDamaged(false);
			if (item is Enchantable)
				((Enchantable)item).setEnchant(((Enchantable)item).getEnchant() | enchant);
		}

		protected void applyPoisonToWeapon(long poison, int potency, bool offhand)
		{
			Item item = offhand ? getOffhandItem() : getMainHandItem();
			if (item is Weapon)
				((Weapon)item).setPoison(poison, potency);
		}

		protected void createPotionOfHealing()
		{
			addToBackpack(Item.createItem("Potion of Healing", true));
		}

		/*===============
		 * Saving
		 ===============*/

		/// <summary>
		/// The element is named after the type in lower case, as items and tiles are, so
		/// createSubClass can rebuild the subclass.
		/// </summary>
		public virtual XMLTree toXMLTree()
		{
			XMLNode root = new XMLNode(type.ToString().ToLower());
			root.addAttribute("id", id);
			if (name != null)
				root.addAttribute("name", name);
			if (className != null)
				root.addAttribute("class", className);
			root.addAttribute("gender", ((int)gender).ToString());
			root.addAttribute("shirtcolor", ((int)shirtColor).ToString());
			root.addAttribute("hairstyle", ((int)hairStyle).ToString());
			root.addAttribute("haircolor", ((int)hairColor).ToString());
			root.addAttribute("cloak", ((int)cloakColor).ToString());
			root.addAttribute("image", imageIndex.ToString());
			root.addAttribute("experience", experience.getValue().ToString());
			root.addAttribute("abilities", ArrayUtils.arrayToString(new int[] { strength, agility, stamina, charisma }, ','));
			root.addAttribute("resistances", ArrayUtils.arrayToString(resistances, ','));
			root.addAttribute("health", health.ToString());
			root.addAttribute("energy", energy.ToString());
			root.addAttribute("hunger", hunger.ToString());
			root.addAttribute("thirst", thirst.ToString());
			root.addAttribute("properties", properties.ToString());
			root.addAttribute("spells", knownSpells.getValue().ToString());
			root.addAttribute("talents", knownTalents.getValue().ToString());
			root.addAttribute("killexp", killExp.ToString());
			root.addAttribute("movesnd", ((int)moveSound).ToString());
			root.addAttribute("lightrd", lightRadius.ToString());
			root.addAttribute("x", x.ToString());
			root.addAttribute("y", y.ToString());
			root.addAttribute("friends", string.Join(",", friends));
			root.addAttribute("enemies", string.Join(",", enemies));
			root.addAttribute("secondary", equipment.isSecondaryWeaponSet().ToString());
			root.addChild(effects.toXMLTree().getRoot());
			XMLNode inventory = new XMLNode("inventory");
			inventory.addChild(itemArray.toXMLTree().getRoot());
			root.addChild(inventory);
			XMLNode equipped = new XMLNode("equipment");
			for (int slot = 0; slot < 13; slot++)
			{
				if (equipment.getItem(slot) != null)
				{
					XMLNode item = equipment.getItem(slot).toXMLTree().getRoot();
					item.addAttribute("slot", slot.ToString());
					equipped.addChild(item);
				}
			}
			root.addChild(equipped);
			if (merchandise != null)
			{
				XMLNode wares = new XMLNode("merchandise");
				wares.addChild(merchandise.toXMLTree().getRoot());
				root.addChild(wares);
			}
			if (dialogue != null)
				root.addChild(dialogue.toXMLTree().getRoot());
			return new XMLTree(root);
		}

		/// <summary>
		/// Reads what toXMLTree writes; a missing attribute keeps the current value.
		/// </summary>
		public virtual void fromXMLNode(XMLNode node)
		{
			if (node == null)
				return;
			id = node.getAttribute("id") ?? id;
			name = node.getAttribute("name") ?? name;
			className = node.getAttribute("class") ?? className;
			if (node.getAttribute("gender") != null)
				gender = (Gender)node.getIntAttribute("gender");
			if (node.getAttribute("shirtcolor") != null)
				shirtColor = (ShirtColor)node.getIntAttribute("shirtcolor");
			if (node.getAttribute("hairstyle") != null)
				hairStyle = (HairStyle)node.getIntAttribute("hairstyle");
			if (node.getAttribute("haircolor") != null)
				hairColor = (HairColor)node.getIntAttribute("haircolor");
			if (node.getAttribute("cloak") != null)
				cloakColor = (CloakColor)node.getIntAttribute("cloak");
			if (node.getAttribute("image") != null)
				imageIndex = node.getIntAttribute("image");
			if (node.getAttribute("experience") != null)
				experience.setValue(node.getIntAttribute("experience"));
			if (node.getAttribute("abilities") != null)
			{
				int[] abilities = ArrayUtils.stringToArray(node.getAttribute("abilities"), ',');
				strength = abilities[0];
				agility = abilities[1];
				stamina = abilities[2];
				charisma = abilities[3];
			}
			if (node.getAttribute("resistances") != null)
				resistances = ArrayUtils.stringToArray(node.getAttribute("resistances"), ',');
			if (node.getAttribute("health") != null)
				health = node.getIntAttribute("health");
			if (node.getAttribute("energy") != null)
				energy = node.getIntAttribute("energy");
			if (node.getAttribute("hunger") != null)
				hunger = node.getIntAttribute("hunger");
			if (node.getAttribute("thirst") != null)
				thirst = node.getIntAttribute("thirst");
			if (node.getAttribute("properties") != null)
				properties = node.getLongAttribute("properties");
			if (node.getAttribute("spells") != null)
				knownSpells.setValue(node.getLongAttribute("spells"));
			if (node.getAttribute("talents") != null)
				knownTalents.setValue(node.getLongAttribute("talents"));
			if (node.getAttribute("killexp") != null)
				killExp = node.getIntAttribute("killexp");
			if (node.getAttribute("movesnd") != null)
				moveSound = (Sound)node.getIntAttribute("movesnd");
			if (node.getAttribute("lightrd") != null)
				lightRadius = node.getIntAttribute("lightrd");
			if (node.getAttribute("x") != null)
				x = node.getIntAttribute("x");
			if (node.getAttribute("y") != null)
				y = node.getIntAttribute("y");
			if (node.getAttribute("friends") != null)
				friends = new List<string>(node.getAttribute("friends").Split(',', StringSplitOptions.RemoveEmptyEntries));
			if (node.getAttribute("enemies") != null)
				enemies = new List<string>(node.getAttribute("enemies").Split(',', StringSplitOptions.RemoveEmptyEntries));
			if (node.getBooleanAttribute("secondary") != equipment.isSecondaryWeaponSet())
				equipment.toggleWeaponSet();
			for (XMLNode child = node.getChild(); child != null; child = child.getNext())
			{
				switch (child.getName())
				{
					case "effects":
						effects = new Effects(child, this);
						break;
					case "inventory":
						itemArray = new ItemArray(child.getChild());
						break;
					case "merchandise":
						merchandise = new ItemArray(child.getChild());
						break;
					case "equipment":
						for (XMLNode item = child.getChild(); item != null; item = item.getNext())
							equipment.setItem(item.getIntAttribute("slot"), Item.createSubClass(item));
						break;
					case "dialogue":
						dialogue = new Dialogue(child);
						break;
				}
			}
		}

		/*===============
		 * Cheating protection
		 ===============*/

		/// <summary>
		/// The guarded creature fields: experience, abilities, known spells and talents. Their
		/// setters change them between verifyChecksum and updateChecksum.
		/// </summary>
		protected virtual long createChecksum()
		{
			long sum = multiply(17, experience.getValue());
			sum = multiply(sum, strength);
			sum = multiply(sum, agility);
			sum = multiply(sum, stamina);
			sum = multiply(sum, charisma);
			sum = multiply(sum, knownSpells.getValue());
			return multiply(sum, knownTalents.getValue());
		}

		protected long multiply(long checksum, long value)
		{
			return unchecked(checksum * 31 + value);
		}

		protected void initChecksum()
		{
			checksum = createChecksum();
			checksummed = true;
		}

		/// <summary>
		/// A mismatch raises the PlayerCheat event, as Statistics does.
		/// </summary>
		protected void verifyChecksum()
		{
			if (checksummed && checksum != createChecksum())
				Singletons.client.handleGUIEvent(GUIEvent.PlayerCheat);
		}

		protected void updateChecksum()
		{
			if (checksummed)
				checksum = createChecksum();
		}

		/*===============
		 * Identity and looks
		 ===============*/

		public string getID()
		{
			return id;
		}

		public string getName()
		{
			return name;
		}

		public void setName(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// A known creature goes by its dialogue alias; anything else by its localized name.
		/// </summary>
		public virtual string getLocalizedName()
		{
			if (isKnown() && dialogue != null && dialogue.getAlias() != null)
				return dialogue.getAlias();
			return Localization.getString(StrCat.CreatureNames, name);
		}

		/// <summary>
		/// "the orc", as Tile.getTheName does it; a known creature's own name takes no article.
		/// </summary>
		public virtual string getTheName(bool uppercase = false)
		{
			string localized = getLocalizedName();
			if (isKnown() || this is Player || localized == null || localized.Length == 0)
				return localized;
			string the = Localization.getString(StrCat.Grammar, uppercase ? "The" : "the");
			return the.Length > 0 ? the + " " + localized.ToLower() : localized.ToLower();
		}

		/// <summary>
		/// "an orc" or "a human", as Tile.getPrefixedName does it.
		/// </summary>
		public virtual string getPrefixedName(bool uppercase = false)
		{
			string localized = getLocalizedName();
			if (isKnown() || this is Player || localized == null || localized.Length == 0)
				return localized;
			string a = Localization.getString(StrCat.Grammar, uppercase ? "A" : "a");
			if ("AEIOUaeiou".IndexOf(localized[0]) >= 0)
				a = Localization.getString(StrCat.Grammar, uppercase ? "An" : "an");
			return a.Length > 0 ? a + " " + localized.ToLower() : localized.ToLower();
		}

		/// <summary>
		/// True if the class name holds the text, ignoring case: "bat" is a Dread bat.
		/// </summary>
		public bool isInstanceOf(string name)
		{
			return className != null && name != null && className.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		public bool isFemale()
		{
			return gender == Gender.Female;
		}

		public bool isMale()
		{
			return gender == Gender.Male;
		}

		public void setFemale(bool female)
		{
			gender = female ? Gender.Female : Gender.Male;
		}

		public ShirtColor getShirtColor()
		{
			return shirtColor;
		}

		public void setShirtColor(ShirtColor shirtColor)
		{
			this.shirtColor = shirtColor;
		}

		public HairStyle getHairStyle()
		{
			return hairStyle;
		}

		public void setHairStyle(HairStyle hairStyle)
		{
			this.hairStyle = hairStyle;
		}

		public HairColor getHairColor()
		{
			return hairColor;
		}

		public void setHairColor(HairColor hairColor)
		{
			this.hairColor = hairColor;
		}

		public CloakColor getCloakColor()
		{
			return cloakColor;
		}

		public void setCloakColor(CloakColor cloakColor)
		{
			this.cloakColor = cloakColor;
		}

		public int getImageIndex()
		{
			return imageIndex;
		}

		public Sound getMoveSound()
		{
			return moveSound;
		}

		public Dialogue getDialogue()
		{
			return dialogue;
		}

		public void setDialogue(Dialogue dialogue)
		{
			this.dialogue = dialogue;
		}

		/// <summary>
		/// Shown once the conversation has left its "intro" entry, or when there is none to show.
		/// </summary>
		public bool isDialogueShown()
		{
			return dialogue == null || dialogue.getEntry() == null || dialogue.getEntry().CompareTo("intro") != 0;
		}

		/// <summary>
		/// Shown while the creature is hurt.
		/// </summary>
		public bool isHealthBarShown()
		{
			return health < getMaxHealth();
		}

		/*===============
		 * Property bits
		 ===============*/

		public long getProperties()
		{
			return properties;
		}

		public void setProperties(long properties)
		{
			this.properties = properties;
		}

		public bool getProperty(long property)
		{
			return (properties & property) != 0;
		}

		public void setProperty(long property, bool state)
		{
			properties = state ? properties | property : properties & ~property;
		}

		public bool isMelee() { return getProperty(MELEE); }
		public bool isRanged() { return getProperty(RANGED); }
		public void setRanged(bool state) { setProperty(RANGED, state); }
		public bool isCaster() { return getProperty(CASTER); }
		public void setCaster(bool state) { setProperty(CASTER, state); }
		public bool isSmall() { return getProperty(SMALL); }
		public bool isHuge() { return getProperty(HUGE); }
		public bool isHumanoid() { return getProperty(HUMANOID); }
		public bool isBeast() { return getProperty(BEAST); }
		public bool isMonster() { return getProperty(MONSTER); }
		public bool isUndead() { return getProperty(UNDEAD); }
		public void setUndead(bool state) { setProperty(UNDEAD, state); }
		public bool isDaemon() { return getProperty(DAEMON); }
		public void setDaemon(bool state) { setProperty(DAEMON, state); }
		public bool isElemental() { return getProperty(ELEMENTAL); }
		public bool isIllusion() { return getProperty(ILLUSION); }
		public void setIllusion(bool state) { setProperty(ILLUSION, state); }
		public bool isHostile() { return getProperty(HOSTILE); }
		public void setHostile(bool state) { setProperty(HOSTILE, state); }
		public bool isKnown() { return getProperty(KNOWN); }
		public void setKnown(bool state) { setProperty(KNOWN, state); }
		public bool isFast() { return getProperty(FAST); }
		public void setFast(bool state) { setProperty(FAST, state); }
		public void setSlow(bool state) { setProperty(SLOW, state); }
		public virtual bool isSentry() { return getProperty(SENTRY); }
		public void setSentry(bool state) { setProperty(SENTRY, state); }
		public bool isQuestBoss() { return getProperty(QUEST_BOSS); }
		public void setQuestBoss(bool state) { setProperty(QUEST_BOSS, state); }
		public bool isSummoned() { return getProperty(SUMMONED); }
		public void setSummoned(bool state) { setProperty(SUMMONED, state); }
		public bool isEthereal() { return getProperty(ETHEREAL); }
		public bool isStrider() { return getProperty(STRIDER); }
		public bool isWinged() { return getProperty(WINGED); }
		public bool isSwarm() { return getProperty(SWARM); }
		public bool isImmobile() { return getProperty(IMMOBILE); }
		public bool isUnequal() { return getProperty(UNEQUAL); }
		public bool isCharming() { return getProperty(CHARMING); }
		public bool isZombie() { return getProperty(ZOMBIE); }
		public bool isDetonator() { return getProperty(DETONATOR); }
		public bool isDeadened() { return getProperty(DEADENED); }
		public void setDeadened(bool state) { setProperty(DEADENED, state); }
		public bool isDiabolical() { return getProperty(DIABOLICAL); }
		public void setDiabolical(bool state) { setProperty(DIABOLICAL, state); }
		public bool isChameleon() { return getProperty(CHAMELEON); }
		public void setChameleon(bool state) { setProperty(CHAMELEON, state); }
		public bool hasLifeLeeched() { return getProperty(LIFE_LEECHED); }
		public void setLifeLeeched(bool state) { setProperty(LIFE_LEECHED, state); }
		public bool isCloaked() { return getProperty(CLOAKED); }
		public void setCloaked(bool state) { setProperty(CLOAKED, state); }
		public bool isLeftCloak() { return getProperty(LEFT_CLOAK); }
		public void setLeftCloak(bool state) { setProperty(LEFT_CLOAK, state); }
		public bool isRightCloak() { return getProperty(RIGHT_CLOAK); }
		public void setRightCloak(bool state) { setProperty(RIGHT_CLOAK, state); }
		public bool hasFaceCover() { return getProperty(FACE_COVER); }
		public void setFaceCover(bool state) { setProperty(FACE_COVER, state); }
		public void setBlockState(bool state) { setProperty(CAN_BLOCK, state); }
		public void setDodgeState(bool state) { setProperty(CAN_DODGE, state); }
		public void setParryState(bool state) { setProperty(CAN_PARRY, state); }
		public void setMissTurn(bool state) { setProperty(MISS_TURN, state); }
		public bool hasFireAura() { return getProperty(FIRE_AURA); }
		public bool hasFrostAura() { return getProperty(FROST_AURA); }
		public bool hasShockAura() { return getProperty(SHOCK_AURA); }
		public bool hasPoisonAura() { return getProperty(POISON_AURA); }
		public bool hasDiseaseAura() { return getProperty(DISEASE_AURA); }
		public bool hasDamageAura() { return (properties & AURAS) != 0; }

		/// <summary>
		/// The reach of a damage aura: the tiles next to the creature.
		/// </summary>
		public int getDamageAuraRadius()
		{
			return 1;
		}

		/// <summary>
		/// The Annoying effect makes the creature hateful to everything around it.
		/// </summary>
		public bool hasHatefulAura()
		{
			return isAffectedBy(Effects.ANNOYING);
		}

		public bool isHidden()
		{
			return getProperty(HIDDEN);
		}

		public void setHidden(bool state)
		{
			if (state != isHidden())
			{
				setProperty(HIDDEN, state);
				processCreatureEvent(new CreatureEvent(CreatureEvent.VISIBILITY_CHANGED, this, state ? 0 : 1));
			}
		}

		/// <summary>
		/// The player's dog is the known Dog, the one the "Woof" constructor builds.
		/// </summary>
		public bool isPlayerDog()
		{
			return this is Beast && isInstanceOf("dog") && isKnown();
		}

		/*===============
		 * Shapes
		 ===============*/

		public bool isWolfForm() { return getProperty(WOLF_FORM); }
		public void setWolfForm(bool state) { setShape(WOLF_FORM, state); }
		public bool isBearForm() { return getProperty(BEAR_FORM); }
		public void setBearForm(bool state) { setShape(BEAR_FORM, state); }
		public bool isDingbatForm() { return getProperty(DINGBAT_FORM); }
		public void setDingbatForm(bool state) { setShape(DINGBAT_FORM, state); }
		public bool isDemonratForm() { return getProperty(DEMONRAT_FORM); }
		public void setDemonratForm(bool state) { setShape(DEMONRAT_FORM, state); }

		public bool isShapeshifted()
		{
			return (properties & SHAPES) != 0;
		}

		private void setShape(long shape, bool state)
		{
			if (state != getProperty(shape))
			{
				setProperty(shape, state);
				processCreatureEvent(new CreatureEvent(CreatureEvent.SHAPE_CHANGED, this, 0));
			}
		}

		/*===============
		 * Level and experience
		 ===============*/

		public Experience getExperience()
		{
			return experience;
		}

		public int getLevel()
		{
			return experience.getLevel();
		}

		public void setLevel(int level)
		{
			verifyChecksum();
			experience.setLevel(level);
			updateChecksum();
		}

		/// <summary>
		/// Rises every third level, as Experience.getHealthMultiplier: 1 at levels 1 to 3, 7 at 19
		/// and 20.
		/// </summary>
		public int getLevelModifier()
		{
			return experience.getHealthMultiplier();
		}

		public int getAbilityChoices()
		{
			return experience.getAbilityChoices();
		}

		/// <summary>
		/// The talent choices of the level, one more with the bonus talent (QUEST_BOSS).
		/// </summary>
		public int getTalentChoices()
		{
			return experience.getTalentChoices() + (knownTalents.contains(QUEST_BOSS) ? 1 : 0);
		}

		public virtual int getKillExp()
		{
			return killExp;
		}

		public virtual void gainExperience(int value)
		{
			int old = experience.getValue();
			int oldLevel = experience.getLevel();
			verifyChecksum();
			experience.setValue(old + value);
			updateChecksum();
			processCreatureEvent(new CreatureEvent(CreatureEvent.EXPERIENCE_GAINED, this, old));
			if (experience.getLevel() > oldLevel)
				processCreatureEvent(new CreatureEvent(CreatureEvent.LEVEL_GAINED, this, oldLevel));
		}

		/*===============
		 * Abilities
		 ===============*/

		public int getStrength() { return strength; }
		public int getAgility() { return agility; }
		public int getStamina() { return stamina; }
		public int getCharisma() { return charisma; }

		public void setStrength(int value) { setAbility(ref strength, value, CreatureEvent.STRENGTH_MODIFIED); }
		public void setAgility(int value) { setAbility(ref agility, value, CreatureEvent.AGILITY_MODIFIED); }
		public void setStamina(int value) { setAbility(ref stamina, value, CreatureEvent.STAMINA_MODIFIED); }
		public void setCharisma(int value) { setAbility(ref charisma, value, CreatureEvent.CHARISMA_MODIFIED); }

		/// <summary>
		/// The event carries the old value.
		/// </summary>
		private void setAbility(ref int ability, int value, int eventId)
		{
			int old = ability;
			verifyChecksum();
			ability = value;
			updateChecksum();
			processCreatureEvent(new CreatureEvent(eventId, this, old));
		}

		/// <summary>
		/// The sum of the four base abilities, 28 for a new hero.
		/// </summary>
		public int getAbilityScore()
		{
			return strength + agility + stamina + charisma;
		}

		/// <summary>
		/// The sum of the base resistances, which a hero never has.
		/// </summary>
		public int getResistanceScore()
		{
			int score = 0;
			foreach (int resistance in resistances)
				score += resistance;
			return score;
		}

		// Ring effect bits that raise an ability by one, as the Third Leg's loot tips name them.
		private const long RING_AGILITY = 1L, RING_STRENGTH = 4L, RING_STAMINA = 8L, RING_CHARISMA = 16L;

		/// <summary>
		/// Base plus effects, the marks of the enchanted items in use and the rings that raise it.
		/// </summary>
		public int getModifiedStrength()
		{
			int value = strength + effects.getStrength() + getRingBonus(RING_STRENGTH);
			foreach (Enchantable item in getEnchantedItems())
				value += item.getStrength();
			return value;
		}

		public int getModifiedAgility()
		{
			int value = agility + effects.getAgility() + getRingBonus(RING_AGILITY);
			foreach (Enchantable item in getEnchantedItems())
				value += item.getAgility();
			return value;
		}

		public int getModifiedStamina()
		{
			int value = stamina + effects.getStamina() + getRingBonus(RING_STAMINA);
			foreach (Enchantable item in getEnchantedItems())
				value += item.getStamina();
			return value;
		}

		public int getModifiedCharisma()
		{
			int value = charisma + effects.getCharisma() + getRingBonus(RING_CHARISMA);
			foreach (Enchantable item in getEnchantedItems())
				value += item.getCharisma();
			return value;
		}

		/// <summary>
		/// Ability.getModifier of the modified value, -5 to +5; uncapped gives value - 7.
		/// </summary>
		public int getStrengthModifier(bool uncapped = false) { return getModifier(Ability.Type.Strength, getModifiedStrength(), uncapped); }
		public int getAgilityModifier(bool uncapped = false) { return getModifier(Ability.Type.Agility, getModifiedAgility(), uncapped); }
		public int getStaminaModifier(bool uncapped = false) { return getModifier(Ability.Type.Stamina, getModifiedStamina(), uncapped); }
		public int getCharismaModifier(bool uncapped = false) { return getModifier(Ability.Type.Charisma, getModifiedCharisma(), uncapped); }

		private static int getModifier(Ability.Type type, int value, bool uncapped)
		{
			return uncapped ? value - 7 : new Ability(type, value).getModifier();
		}

		/// <summary>
		/// Small -1, medium 0, large 1, huge 2.
		/// </summary>
		public int getSizeModifier()
		{
			if (getProperty(HUGE)) return 2;
			if (getProperty(LARGE)) return 1;
			if (getProperty(SMALL)) return -1;
			return 0;
		}

		public int getWeightModifier()
		{
			return equipment.getWeightModifier();
		}

		/*===============
		 * Resistances
		 ===============*/

		/// <summary>
		/// The base resistance, the items in use (critical takes the helmet's share) and effects.
		/// </summary>
		public int getModifiedPhysicalResistance(bool critical)
		{
			int value = resistances[(int)Resistance.Type.Physical] + effects.getPhysicalResistance();
			foreach (Enchantable item in getEnchantedItems())
				value += item.getPhysicalResistance(critical);
			return value;
		}

		public int getModifiedFireResistance(bool critical)
		{
			int value = resistances[(int)Resistance.Type.Fire] + effects.getFireResistance();
			foreach (Enchantable item in getEnchantedItems())
				value += item.getFireResistance(critical);
			return value;
		}

		public int getModifiedFrostResistance(bool critical)
		{
			int value = resistances[(int)Resistance.Type.Frost] + effects.getFrostResistance();
			foreach (Enchantable item in getEnchantedItems())
				value += item.getFrostResistance(critical);
			return value;
		}

		public int getModifiedShockResistance(bool critical)
		{
			int value = resistances[(int)Resistance.Type.Shock] + effects.getShockResistance();
			foreach (Enchantable item in getEnchantedItems())
				value += item.getShockResistance(critical);
			return value;
		}

		public int getModifiedPoisonResistance(bool critical)
		{
			int value = resistances[(int)Resistance.Type.Poison] + effects.getPoisonResistance();
			foreach (Enchantable item in getEnchantedItems())
				value += item.getPoisonResistance(critical);
			return value;
		}

		public int getModifiedDiseaseResistance(bool critical)
		{
			int value = resistances[(int)Resistance.Type.Disease] + effects.getDiseaseResistance();
			foreach (Enchantable item in getEnchantedItems())
				value += item.getDiseaseResistance(critical);
			return value;
		}

		/// <summary>
		/// One point for each of the four magic resistance gifts.
		/// </summary>
		public int getModifiedMagicalResistance(bool critical = false)
		{
			int value = 0;
			foreach (long gift in new long[] { Gifts.MAGIC_RES_STR, Gifts.MAGIC_RES_AGI, Gifts.MAGIC_RES_STA, Gifts.MAGIC_RES_CHA })
				if (hasGift(gift))
					value++;
			return value;
		}

		/// <summary>
		/// The resistance against an attacker, lowered by its penetration gifts (physical, or
		/// chromatic for the other elements), but not below 0.
		/// </summary>
		public int getModifiedResistance(Creature src, Resistance.Type type, bool critical)
		{
			int value;
			long pen1 = Gifts.CHROMATIC_PEN_1, pen2 = Gifts.CHROMATIC_PEN_2;
			switch (type)
			{
				case Resistance.Type.Physical: value = getModifiedPhysicalResistance(critical); pen1 = Gifts.PHYSICAL_PEN_1; pen2 = Gifts.PHYSICAL_PEN_2; break;
				case Resistance.Type.Fire: value = getModifiedFireResistance(critical); break;
				case Resistance.Type.Frost: value = getModifiedFrostResistance(critical); break;
				case Resistance.Type.Shock: value = getModifiedShockResistance(critical); break;
				case Resistance.Type.Poison: value = getModifiedPoisonResistance(critical); break;
				case Resistance.Type.Disease: value = getModifiedDiseaseResistance(critical); break;
				default: return getModifiedMagicalResistance(critical);
			}
			if (src != null && value > 0)
				value = Math.Max(0, value - (src.hasGift(pen1) ? 1 : 0) - (src.hasGift(pen2) ? 1 : 0));
			return value;
		}

		/*===============
		 * Health and energy
		 ===============*/

		public int getHealth()
		{
			return health;
		}

		public int getEnergy()
		{
			return energy;
		}

		/// <summary>
		/// The level's health multiplier, as Experience gives it.
		/// </summary>
		public int getBaseHealthMultiplier()
		{
			return experience.getHealthMultiplier();
		}

		/// <summary>
		/// A multiplier on the whole health; unequal creatures and bosses raise it.
		/// </summary>
		public virtual int getHealthMultiplier()
		{
			return 1;
		}

		/// <summary>
		/// Modified stamina plus the health multipliers of items and effects, each counting the
		/// base health multiplier (so "+X Health" shows that multiplier), times getHealthMultiplier.
		/// </summary>
		public int getMaxHealth()
		{
			int units = getModifiedStamina() + effects.getHealthMultiplier();
			foreach (Enchantable item in getEnchantedItems())
				units += item.getHealthMultiplier();
			return Math.Max(1, units) * getBaseHealthMultiplier() * getHealthMultiplier();
		}

		/// <summary>
		/// 2 plus the base health multiplier, 3 at level 1 and 9 at level 20, plus the energy
		/// modifiers of items and effects.
		/// </summary>
		public int getMaxEnergy()
		{
			int value = 2 + getBaseHealthMultiplier() + effects.getEnergyModifier();
			foreach (Enchantable item in getEnchantedItems())
				value += item.getEnergyModifier();
			return Math.Max(0, value);
		}

		public void setHealth(int health, string source = null)
		{
			adjustHealth(health - this.health, source, true);
		}

		public void setEnergy(int energy)
		{
			adjustEnergy(energy - this.energy);
		}

		/// <summary>
		/// Health never rises above the maximum unless ignoreMax. The creature that brings it to 0
		/// (source is its id) earns the kill; the player's and its friends' kills give the player
		/// the experience and count for GameLogic's kill announcer.
		/// </summary>
		public void adjustHealth(int value, string source = null, bool ignoreMax = false)
		{
			int old = health;
			bool alive = !isDead();
			health += value;
			if (!ignoreMax && value > 0 && health > getMaxHealth())
				health = Math.Max(old, getMaxHealth());
			if (health == old)
				return;
			processCreatureEvent(new CreatureEvent(CreatureEvent.HEALTH_MODIFIED, this, old));
			if (alive && isDead() && source != null && Singletons.area != null && Singletons.player != null && this != Singletons.player)
			{
				Creature killer = Singletons.area.getCreature(source);
				if (killer == Singletons.player || (killer != null && killer.isFriend(Singletons.player)))
				{
					Singletons.player.gainExperience(getKillExp());
					GameLogic.killCount++;
					if (isQuestBoss())
						GameLogic.questBoss = true;
				}
			}
		}

		/// <summary>
		/// Energy stays between 0 and the maximum.
		/// </summary>
		public void adjustEnergy(int value)
		{
			int old = energy;
			energy = Math.Max(0, Math.Min(getMaxEnergy(), energy + value));
			if (energy != old)
				processCreatureEvent(new CreatureEvent(CreatureEvent.ENERGY_MODIFIED, this, old));
		}

		public bool isDead()
		{
			return health <= 0;
		}

		public void killInstantly(string source = null)
		{
			if (!isDead())
				adjustHealth(-health, source);
		}

		/// <summary>
		/// The mana shield of the rings of shielding: one energy's worth for each point of their
		/// modifier.
		/// </summary>
		public int getManaShield()
		{
			return equipment.getRingOfShieldingModifier() * energy;
		}

		public int getMaxManaShield()
		{
			return equipment.getRingOfShieldingModifier() * getMaxEnergy();
		}

		/// <summary>
		/// The stamina modifier, not below 0.
		/// </summary>
		public int getRegenerationModifier()
		{
			return Math.Max(0, getStaminaModifier());
		}

		/// <summary>
		/// As Dice's checks build theirs: the stamina modifier, the effects and the gift.
		/// </summary>
		public int getHealthRegenModifier()
		{
			return getStaminaModifier() + effects.getHealthRegenModifier() + (hasGift(Gifts.MOD_HEALTH_REGEN) ? 1 : 0);
		}

		public int getEnergyRegenModifier()
		{
			return getStaminaModifier() + effects.getEnergyRegenModifier() + (hasGift(Gifts.MOD_ENERGY_REGEN) ? 1 : 0);
		}

		/*===============
		 * Combat modifiers
		 ===============*/

		/// <summary>
		/// 1 while cursed, by a curse effect or by the Shinies snag.
		/// </summary>
		public int getCriticalFailureModifier()
		{
			return isCursed() ? 1 : 0;
		}

		/// <summary>
		/// The luck of the items in use and the effects, 0 to 5 (the range of the stats panel).
		/// </summary>
		public int getCriticalSuccessModifier()
		{
			return Math.Max(0, Math.Min(5, equipment.getLuckModifier() + effects.getCriticalSuccessModifier()));
		}

		public int getMeleeHitModifier()
		{
			return effects.getMeleeHitModifier() + (hasGift(Gifts.MOD_MELEE_HIT) ? 1 : 0);
		}

		public int getRangedHitModifier()
		{
			return effects.getRangedHitModifier() + (hasGift(Gifts.MOD_RANGED_HIT) ? 1 : 0);
		}

		public int getSpellHitModifier()
		{
			return effects.getSpellHitModifier();
		}

		/// <summary>
		/// Block, dodge and parry hold only while their state is up (it is set each turn and lost
		/// on use): the strength or agility modifier up to the equipment's cap, plus effects.
		/// </summary>
		public int getBlockModifier()
		{
			if (!getProperty(CAN_BLOCK))
				return 0;
			return Math.Min(Math.Max(0, getStrengthModifier()), equipment.getMaxBlockModifier()) + effects.getBlockModifier();
		}

		public int getDodgeModifier()
		{
			if (!getProperty(CAN_DODGE))
				return 0;
			return Math.Min(Math.Max(0, getAgilityModifier()), equipment.getMaxDodgeModifier()) + effects.getDodgeModifier();
		}

		public int getParryModifier()
		{
			if (!getProperty(CAN_PARRY))
				return 0;
			return Math.Min(Math.Max(0, getAgilityModifier()), equipment.getMaxParryModifier()) + effects.getParryModifier();
		}

		public int getDeflectModifier()
		{
			return equipment.getRingOfDeflectionModifier();
		}

		public int getMaxCelestialCastModifier() { return equipment.getMaxCastModifier(); }
		public int getMaxDraconicCastModifier() { return equipment.getMaxCastModifier(); }
		public int getMaxInfernalCastModifier() { return equipment.getMaxCastModifier(); }

		/// <summary>
		/// 2 for a polearm, 6 for a conduit, 8 for a ranged weapon (only with arrows at hand when
		/// checkAmmo), 0 otherwise; the modes of CursorAnim.showAttackCursor.
		/// </summary>
		public int getAttackRadius(bool checkAmmo = false)
		{
			Weapon weapon = getMainHandItem() as Weapon;
			if (weapon == null)
				return 0;
			if (weapon.isRanged())
				return !checkAmmo || getOffhandItem() is Arrow ? 8 : 0;
			if (weapon.isConduit())
				return 6;
			if (weapon.isPolearm())
				return 2;
			return 0;
		}

		/// <summary>
		/// Spells reach as far as the AI casts them, 8 tiles.
		/// </summary>
		public int getCastRadius()
		{
			return 8;
		}

		/// <summary>
		/// Creatures notice others within 8 tiles, the distance the AI looks at.
		/// </summary>
		public int getAggroRadius()
		{
			return 8;
		}

		public int getLightRadius()
		{
			int radius = lightRadius + effects.getLightRadius();
			foreach (Enchantable item in getEnchantedItems())
				radius += item.getLightRadius();
			return radius;
		}

		public void setLightRadius(int lightRadius)
		{
			this.lightRadius = lightRadius;
		}

		public int getSearchRadius()
		{
			int radius = 1 + effects.getSearchRadius();
			foreach (Enchantable item in getEnchantedItems())
				radius += item.getSearchRadius();
			return radius;
		}

		/*===============
		 * Effects and states
		 ===============*/

		public Effects getEffects()
		{
			return effects;
		}

		public bool isAffectedBy(int effect)
		{
			return effects.findEffect(effect) != null;
		}

		public int getNumberOfHasteEffects()
		{
			return effects.countEffects(Effects.HASTENED);
		}

		public bool isAfraid() { return isAffectedBy(Effects.AFRAID); }
		public bool isAsleep() { return isAffectedBy(Effects.ASLEEP); }
		public bool isBlinded() { return isAffectedBy(Effects.BLINDED); }
		public bool isCharmed() { return isAffectedBy(Effects.CHARMED); }
		public bool isConfused() { return isAffectedBy(Effects.CONFUSED); }
		public bool isDeafened() { return isAffectedBy(Effects.DEAFENED); }
		public bool isEnergised() { return isAffectedBy(Effects.ENERGISED); }
		public bool isEnvious() { return isAffectedBy(Effects.ENVIOUS); }
		public bool isFrenzied() { return isAffectedBy(Effects.FRENZIED); }
		public bool isGreedy() { return isAffectedBy(Effects.GREEDY); }
		public bool isInsightful() { return isAffectedBy(Effects.INSIGHTFUL); }
		public bool isInvisible() { return isAffectedBy(Effects.INVISIBLE); }
		public bool isLevitated() { return isAffectedBy(Effects.LEVITATED); }
		public bool isLustful() { return isAffectedBy(Effects.LUSTFUL); }
		public bool isBurning() { return isAffectedBy(Effects.ON_FIRE); }
		public bool isParalysed() { return isAffectedBy(Effects.PARALYSED); }
		public bool isPolymorphed() { return isAffectedBy(Effects.POLYMORPHED); }
		public bool isReckless() { return isAffectedBy(Effects.RECKLESS); }
		public bool isShocked() { return isAffectedBy(Effects.SHOCKED); }
		public bool isSilenced() { return isAffectedBy(Effects.SILENCED); }
		public bool isStunned() { return isAffectedBy(Effects.STUNNED); }
		public bool isVitalised() { return isAffectedBy(Effects.VITALISED); }
		public bool isBleeding() { return isAffectedBy(Effects.WOUNDED); }
		public bool isPowerless() { return isAffectedBy(Effects.DISORIENTED); }
		public bool isPoisoned() { return effects.findPoisonEffect() != null; }
		public bool isDiseased() { return effects.findDiseaseEffect() != null; }
		public bool isBuffed() { return effects.countBuffEffects() > 0; }
		public bool isDebuffed() { return isCursed() || isPoisoned() || isDiseased(); }

		/// <summary>
		/// A curse effect, or the Shinies snag while the creature holds less than ten gold a
		/// level (the Effect bar's tooltip), unless the gift lifts the snag.
		/// </summary>
		public bool isCursed()
		{
			return effects.findCurseEffect() != null
				|| (hasBloodline(Bloodlines.SHINIES) && !hasGift(Gifts.IGNORE_SHINIES) && getCombinedGoldCoins() < getLevel() * 10);
		}

		/// <summary>
		/// The states in which the creature cannot act at all.
		/// </summary>
		public bool isIncapacitated()
		{
			return isAsleep() || isParalysed() || isShocked() || isStunned() || isPowerless();
		}

		/// <summary>
		/// The states in which GameLogic lets the AI act for the player.
		/// </summary>
		public bool isOutOfControl()
		{
			return isAfraid() || isCharmed() || isEnvious() || isFrenzied() || isReckless() || isGreedy() || isLustful();
		}

		/*===============
		 * Immunities and vulnerabilities
		 ===============*/

		/// <summary>
		/// True if an enchanted item worn other than a weapon holds the enchant: the armour
		/// effects of EnchantData, such as Seal of Blinding's "Immune to Blind".
		/// </summary>
		private bool hasArmourEnchant(long enchant)
		{
			foreach (Enchantable item in getEnchantedItems())
				if (!(item is Weapon) && (item.getEnchant() & enchant) != 0)
					return true;
			return false;
		}

		public bool isImmuneToBlind() { return hasArmourEnchant(Enchants.SEAL_OF_BLINDING); }
		public bool isImmuneToCharm() { return hasArmourEnchant(Enchants.SEAL_OF_CHARMING); }
		public bool isImmuneToConfusion() { return hasArmourEnchant(Enchants.SEAL_OF_CONFUSION); }
		public bool isImmuneToDeafen() { return hasArmourEnchant(Enchants.SEAL_OF_DEAFENING); }
		public bool isImmuneToEnergyDrain() { return hasArmourEnchant(Enchants.SEAL_OF_DRAINING); }
		public bool isImmuneToKnockBack() { return hasArmourEnchant(Enchants.SEAL_OF_KNOCKING) || isImmobile(); }
		public bool isImmuneToHealthDrain() { return hasArmourEnchant(Enchants.SEAL_OF_LEECHING); }
		public virtual bool isImmuneToPolymorph() { return hasArmourEnchant(Enchants.SEAL_OF_MORPHING); }
		public bool isImmuneToParalysis() { return hasArmourEnchant(Enchants.SEAL_OF_PARALYSIS); }
		public bool isImmuneToSilence() { return hasArmourEnchant(Enchants.SEAL_OF_SILENCING); }
		public bool isImmuneToSleep() { return hasArmourEnchant(Enchants.SEAL_OF_SLEEPING); }
		public bool isImmuneToSlow() { return hasArmourEnchant(Enchants.SEAL_OF_SLOWING); }
		public bool isImmuneToCurse() { return hasArmourEnchant(Enchants.SIGIL_OF_CURSE); }
		public bool isImmuneToInstantDeath() { return hasArmourEnchant(Enchants.SYMBOL_OF_DEATH) || isQuestBoss(); }
		public bool isImmuneToFear() { return hasArmourEnchant(Enchants.SYMBOL_OF_FEAR); }
		public bool isImmuneToFire() { return hasFireAura(); }
		public bool isImmuneToFrost() { return hasFrostAura(); }
		public bool isImmuneToShock() { return hasShockAura(); }
		public bool isImmuneToPoison() { return hasPoisonAura() || isUndead(); }
		public bool isImmuneToDisease() { return hasDiseaseAura() || isUndead(); }
		public bool isImmuneToStun() { return isImmobile() || isHuge(); }
		public bool isImmuneToBleed() { return isUndead() || isElemental() || isEthereal() || isIllusion(); }
		public bool isImmuneToDisarm() { return !isHumanoid() || isShapeshifted(); }
		public virtual bool isImmuneToSnare() { return isImmobile() || isStrider(); }

		/// <summary>
		/// Elements hurt the aura of the opposite element twice; trolls and the Trolliosis snag
		/// fear fire; illusions fear magic.
		/// </summary>
		public bool isVulnerableToFire()
		{
			return hasFrostAura() || hasPoisonAura() || isInstanceOf("troll") || (hasBloodline(Bloodlines.TROLLIOSIS) && !hasGift(Gifts.IGNORE_TROLLIOSIS));
		}

		public bool isVulnerableToFrost() { return hasFireAura(); }
		public bool isVulnerableToShock() { return hasFrostAura(); }
		public bool isVulnerableToPoison() { return hasDiseaseAura() && !hasPoisonAura(); }
		public bool isVulnerableToDisease() { return hasPoisonAura() && !hasDiseaseAura(); }
		public bool isVulnerableToPhysical() { return isSwarm(); }
		public bool isVulnerableToMagical() { return isIllusion(); }

		public virtual bool isBlessedGhostForm()
		{
			return false;
		}

		/*===============
		 * Knowledge
		 ===============*/

		public Spells getKnownSpells()
		{
			return knownSpells;
		}

		public Talents getKnownTalents()
		{
			return knownTalents;
		}

		public void setKnownSpells(long spells)
		{
			verifyChecksum();
			knownSpells.setValue(spells);
			updateChecksum();
		}

		public void setKnownTalents(long talents)
		{
			verifyChecksum();
			knownTalents.setValue(talents);
			updateChecksum();
		}

		public virtual bool isSpellKnown(long spell)
		{
			return knownSpells.contains(spell);
		}

		public virtual void setSpellKnown(long spell, bool state)
		{
			verifyChecksum();
			knownSpells.setBit(spell, state);
			updateChecksum();
		}

		/// <summary>
		/// Learned, or lent by a talent effect (see the Effect bar's tooltips): Literate gives
		/// common literacy, Informed keen eye, Fearless strong will and Bestial the wolf shape.
		/// </summary>
		public bool isTalentKnown(long talent)
		{
			return knownTalents.contains(talent)
				|| (talent == Talents.LITERACY_COMMON && isAffectedBy(Effects.LITERATE))
				|| (talent == Talents.KEEN_EYE && isAffectedBy(Effects.INFORMED))
				|| (talent == Talents.STRONG_WILL && isAffectedBy(Effects.FEARLESS))
				|| (talent == Talents.SHAPESHIFT_WOLF && isAffectedBy(Effects.BESTIAL));
		}

		public virtual void setTalentKnown(long talent, bool state)
		{
			verifyChecksum();
			knownTalents.setBit(talent, state);
			updateChecksum();
		}

		public int getNumberOfKnownSpells()
		{
			return knownSpells.getBitCount();
		}

		public int getNumberOfKnownTalents()
		{
			return knownTalents.getBitCount();
		}

		public virtual bool isScrollKnown(long scroll)
		{
			return false;
		}

		public virtual bool isPotionKnown(long potion)
		{
			return false;
		}

		public virtual bool hasBloodline(long bloodline)
		{
			return false;
		}

		public virtual bool hasGift(long gift)
		{
			return false;
		}

		public virtual bool isPureblooded()
		{
			return true;
		}

		/*===============
		 * Items
		 ===============*/

		public ItemArray getItemArray()
		{
			return itemArray;
		}

		public ItemArray getMerchandise()
		{
			return merchandise;
		}

		public Equipment getEquipment()
		{
			return equipment;
		}

		/// <summary>
		/// Slots as EquipmentSlots numbers them: 0 and 1 the primary hands, 2 and 3 the secondary
		/// hands, 4 helm, 5 chest, 6 amulet, 7 and 8 rings, 9 to 12 spaulders to boots.
		/// </summary>
		public Item getEquippedItem(int slot)
		{
			return equipment.getItem(slot);
		}

		public void setEquippedItem(int slot, Item item)
		{
			equipment.setItem(slot, item);
			processCreatureEvent(new CreatureEvent(CreatureEvent.EQUIPMENT_CHANGED, this, slot));
		}

		/// <summary>
		/// The main hand of the weapon set in use.
		/// </summary>
		public virtual Item getMainHandItem()
		{
			return equipment.getItem(equipment.isPrimaryWeaponSet() ? (int)EquipmentSlots.MainHand : (int)EquipmentSlots.Ranged);
		}

		public virtual Item getOffhandItem()
		{
			return equipment.getItem(equipment.isPrimaryWeaponSet() ? (int)EquipmentSlots.OffHand : (int)EquipmentSlots.Ammo);
		}

		public bool isEquipped(Item item)
		{
			return equipment.contains(item);
		}

		/// <summary>
		/// Takes the item from the equipment or the backpack; false if the creature has it in
		/// neither.
		/// </summary>
		public bool removeItem(Item item)
		{
			if (equipment.removeItem(item))
			{
				processCreatureEvent(new CreatureEvent(CreatureEvent.EQUIPMENT_CHANGED, this, 0));
				return true;
			}
			return itemArray.removeItem(item);
		}

		public void setAllItemsStatic()
		{
			for (int i = 0; i < itemArray.getItemCount(); i++)
				itemArray.getItem(i).setStatic(true);
			for (int slot = 0; slot < 13; slot++)
				if (equipment.getItem(slot) != null)
					equipment.getItem(slot).setStatic(true);
		}

		public int getCombinedGoldCoins()
		{
			return itemArray.getCombinedGoldCoins();
		}

		/// <summary>
		/// The equipped items whose names hold the set's name (as LootTipWindow finds set items),
		/// the uncursed ones only when asked.
		/// </summary>
		public int getSetItemCount(string set, bool uncursed = false)
		{
			int count = 0;
			for (int slot = 0; slot < 13; slot++)
			{
				Item item = equipment.getItem(slot);
				if (item != null && item.getName() != null && item.getName().IndexOf(set) >= 0 && (!uncursed || !item.isCursed()))
					count++;
			}
			return count;
		}

		public bool hasLegendaryEffect(string effect)
		{
			for (int slot = 0; slot < 13; slot++)
				if (equipment.getItem(slot) is Legendary && ((Legendary)equipment.getItem(slot)).hasLegendaryEffect(effect))
					return true;
			return false;
		}

		/// <summary>
		/// True if the Third Leg of the Imp in the backpack has a ring with the effect bound.
		/// </summary>
		public bool hasThirdLegEffect(long effect)
		{
			Charm charm = itemArray.getFirstItem("Third Leg of the Imp") as Charm;
			return charm != null && (charm.getEffect() & effect) != 0;
		}

		/// <summary>
		/// One for each worn ring with the effect, and one for the Third Leg bound to it.
		/// </summary>
		private int getRingBonus(long effect)
		{
			int bonus = hasThirdLegEffect(effect) ? 1 : 0;
			for (int slot = (int)EquipmentSlots.Ring; slot <= (int)EquipmentSlots.RightRing; slot++)
				if (equipment.getItem(slot) is Ring && (((Ring)equipment.getItem(slot)).getEffect() & effect) != 0)
					bonus++;
			return bonus;
		}

		/// <summary>
		/// The enchantable items in use: every slot but the hands of the idle weapon set.
		/// </summary>
		private List<Enchantable> getEnchantedItems()
		{
			List<Enchantable> items = new List<Enchantable>();
			int idle = equipment.isPrimaryWeaponSet() ? (int)EquipmentSlots.Ranged : (int)EquipmentSlots.MainHand;
			for (int slot = 0; slot < 13; slot++)
				if (slot != idle && slot != idle + 1 && equipment.getItem(slot) is Enchantable)
					items.Add((Enchantable)equipment.getItem(slot));
			return items;
		}

		public void setChanneler(Wand wand)
		{
			channeler = wand;
		}

		public bool isChanneling()
		{
			return channeler != null;
		}

		/*===============
		 * Hunger and thirst
		 ===============*/

		public int getHunger()
		{
			return hunger;
		}

		/// <summary>
		/// HUNGER_MODIFIED carries the old value; STATUS_CHANGED with 0 follows a change of level.
		/// </summary>
		public void setHunger(int hunger)
		{
			int old = this.hunger;
			int oldLevel = getHungerLevel();
			this.hunger = hunger;
			processCreatureEvent(new CreatureEvent(CreatureEvent.HUNGER_MODIFIED, this, old));
			if (getHungerLevel() != oldLevel)
				processCreatureEvent(new CreatureEvent(CreatureEvent.STATUS_CHANGED, this, 0));
		}

		/// <summary>
		/// 0 (famished) to 6 (choking), or 7 while dying either way.
		/// </summary>
		public int getHungerLevel()
		{
			return Hunger.isDying(hunger) ? Hunger.DYING : hunger / Hunger.LEVEL_RANGE;
		}

		/// <summary>
		/// The middle of the level's band.
		/// </summary>
		public void setHungerLevel(int level)
		{
			setHunger(level * Hunger.LEVEL_RANGE + Hunger.LEVEL_RANGE / 2);
		}

		public int getThirst()
		{
			return thirst;
		}

		/// <summary>
		/// THIRST_MODIFIED carries the old value; STATUS_CHANGED with 1 follows a change of level.
		/// </summary>
		public void setThirst(int thirst)
		{
			int old = this.thirst;
			int oldLevel = getThirstLevel();
			this.thirst = thirst;
			processCreatureEvent(new CreatureEvent(CreatureEvent.THIRST_MODIFIED, this, old));
			if (getThirstLevel() != oldLevel)
				processCreatureEvent(new CreatureEvent(CreatureEvent.STATUS_CHANGED, this, 1));
		}

		public int getThirstLevel()
		{
			return Thirst.isDying(thirst) ? Thirst.DYING : thirst / Thirst.LEVEL_RANGE;
		}

		public void setThirstLevel(int level)
		{
			setThirst(level * Thirst.LEVEL_RANGE + Thirst.LEVEL_RANGE / 2);
		}

		/*===============
		 * Location and target
		 ===============*/

		public int getX()
		{
			return x;
		}

		public int getY()
		{
			return y;
		}

		public Location getLocation()
		{
			return new Location(x, y);
		}

		public void setLocation(int x, int y)
		{
			long old = ((long)this.x << 32) | (uint)this.y;
			this.x = x;
			this.y = y;
			processCreatureEvent(new CreatureEvent(CreatureEvent.LOCATION_CHANGED, this, old));
		}

		/// <summary>
		/// True within the radius around the tile, counted as a square.
		/// </summary>
		public bool isAt(int x, int y, int radius = 0)
		{
			return Math.Abs(this.x - x) <= radius && Math.Abs(this.y - y) <= radius;
		}

		public Target getTarget()
		{
			return target;
		}

		public void setTarget(Target target)
		{
			this.target = target;
		}

		/*===============
		 * Friends and enemies
		 ===============*/

		public int getFriendCount()
		{
			return friends.Count;
		}

		/// <summary>
		/// The id of a friend, for Area.getCreature; null past the end.
		/// </summary>
		public string getFriend(int index)
		{
			return index >= 0 && index < friends.Count ? friends[index] : null;
		}

		public int getEnemyCount()
		{
			return enemies.Count;
		}

		public string getEnemy(int index)
		{
			return index >= 0 && index < enemies.Count ? enemies[index] : null;
		}

		public bool isFriend(Creature creature)
		{
			return creature != null && friends.Contains(creature.getID());
		}

		public bool isEnemy(Creature creature)
		{
			return creature != null && enemies.Contains(creature.getID());
		}

		/// <summary>
		/// Friendship goes both ways and ends any enmity between the two.
		/// </summary>
		public void addFriend(Creature creature)
		{
			if (creature == null || creature == this || isFriend(creature))
				return;
			removeEnemy(creature);
			friends.Add(creature.getID());
			processCreatureEvent(new CreatureEvent(CreatureEvent.FRIEND_GAINED, this, 0));
			creature.addFriend(this);
		}

		public void removeFriend(Creature creature)
		{
			if (creature == null || !friends.Remove(creature.getID()))
				return;
			processCreatureEvent(new CreatureEvent(CreatureEvent.FRIEND_LOST, this, 0));
			creature.removeFriend(this);
		}

		/// <summary>
		/// Enmity goes both ways and ends any friendship between the two.
		/// </summary>
		public virtual void addEnemy(Creature creature)
		{
			if (creature == null || creature == this || isEnemy(creature))
				return;
			removeFriend(creature);
			enemies.Add(creature.getID());
			creature.addEnemy(this);
		}

		public void removeEnemy(Creature creature)
		{
			if (creature != null && enemies.Remove(creature.getID()))
				creature.removeEnemy(this);
		}

		/// <summary>
		/// Ends every friendship; the friends found in the area forget this creature too.
		/// </summary>
		public void removeAllFriends(Area area)
		{
			foreach (string friend in friends.ToArray())
			{
				Creature creature = area != null ? area.getCreature(friend) : null;
				if (creature != null)
					removeFriend(creature);
				else
					friends.Remove(friend);
			}
		}

		public void removeAllEnemies(Area area)
		{
			foreach (string enemy in enemies.ToArray())
			{
				Creature creature = area != null ? area.getCreature(enemy) : null;
				if (creature != null)
					removeEnemy(creature);
				else
					enemies.Remove(enemy);
			}
		}

		public void copyFriendsToFriend(Creature friend)
		{
			copyFriendsToFriend(Singletons.area, friend);
		}

		/// <summary>
		/// The friend befriends every friend of this creature found in the area.
		/// </summary>
		public void copyFriendsToFriend(Area area, Creature friend)
		{
			if (friend == null || area == null)
				return;
			foreach (string id in friends.ToArray())
			{
				Creature creature = area.getCreature(id);
				if (creature != null && creature != friend)
					friend.addFriend(creature);
			}
		}

		public void copyEnemiesToFriend(Creature friend)
		{
			copyEnemiesToFriend(Singletons.area, friend);
		}

		/// <summary>
		/// The friend takes up every enemy of this creature found in the area.
		/// </summary>
		public void copyEnemiesToFriend(Area area, Creature friend)
		{
			if (friend == null || area == null)
				return;
			foreach (string id in enemies.ToArray())
			{
				Creature creature = area.getCreature(id);
				if (creature != null && creature != friend)
					friend.addEnemy(creature);
			}
		}

		/// <summary>
		/// Leaves its old side and joins the master, as taming does in Actions: the master's
		/// friends and enemies become its own and it follows the master.
		/// </summary>
		public void changeAllegiance(Creature master)
		{
			removeAllFriends(Singletons.area);
			removeAllEnemies(Singletons.area);
			setHostile(false);
			master.copyFriendsToFriend(this);
			master.copyEnemiesToFriend(this);
			master.addFriend(this);
			setTarget(new Target(master));
		}

		public int getBeastFriendCount()
		{
			return countFriends(true);
		}

		public int getMonsterFriendCount()
		{
			return countFriends(false);
		}

		private int countFriends(bool beasts)
		{
			int count = 0;
			foreach (string id in friends)
			{
				Creature creature = Singletons.area != null ? Singletons.area.getCreature(id) : null;
				if (beasts ? creature is Beast : creature is Monster)
					count++;
			}
			return count;
		}

		/// <summary>
		/// Subclasses add their own kinds on top of this.
		/// </summary>
		public virtual bool isFriendlyTowards(Creature creature)
		{
			return isFriend(creature);
		}

		public virtual bool isHostileTowards(Creature creature)
		{
			return isEnemy(creature);
		}

		/*===============
		 * Turns
		 ===============*/

		/// <summary>
		/// Opens the turn: block, dodge and parry come back and a haste roll decides on a second
		/// action. GameLogic calls it again before a creature's second action, which is then
		/// counted instead.
		/// </summary>
		public void startTurn()
		{
			if (turnStarted)
			{
				actioncount++;
				return;
			}
			turnStarted = true;
			actioncount = 0;
			extraAction = effects.canActTwice();
			setProperty(CAN_BLOCK | CAN_DODGE | CAN_PARRY, true);
			processCreatureEvent(new CreatureEvent(CreatureEvent.TURN_STARTED, this, 0));
		}

		/// <summary>
		/// True while a haste roll of this turn left a second action unused.
		/// </summary>
		public bool canActAgain()
		{
			return turnStarted && extraAction && actioncount == 0;
		}

		public void setActioncount(int actioncount)
		{
			this.actioncount = actioncount;
		}

		/// <summary>
		/// A turn marked as lost is used up first; then the effects decide.
		/// </summary>
		public bool missNextTurn()
		{
			if (getProperty(MISS_TURN))
			{
				setMissTurn(false);
				return true;
			}
			return effects.missNextTurn();
		}

		public bool isQuickMoving()
		{
			return quickMoving;
		}

		public void setQuickMoving(bool quickMoving)
		{
			this.quickMoving = quickMoving;
		}

		public bool isQuickShooting()
		{
			return quickShooting;
		}

		public void setQuickShooting(bool quickShooting)
		{
			this.quickShooting = quickShooting;
		}

		/// <summary>
		/// Closes the turn: the effects run their course, then hunger and thirst take their share.
		/// </summary>
		public virtual void finishTurn()
		{
			turnStarted = false;
			actioncount = 0;
			effects.processEffects();
			Hunger.consume(this);
			Thirst.consume(this);
			processCreatureEvent(new CreatureEvent(CreatureEvent.TURN_FINISHED, this, 0));
		}

		/*===============
		 * Listeners
		 ===============*/

		public void addCreatureListener(CreatureListener listener)
		{
			if (!listeners.Contains(listener))
				listeners.Add(listener);
		}

		public void removeCreatureListener(CreatureListener listener)
		{
			listeners.Remove(listener);
		}

		/// <summary>
		/// Passes the event to every listener; one may leave while it is handled.
		/// </summary>
		public void processCreatureEvent(CreatureEvent e)
		{
			foreach (CreatureListener listener in listeners.ToArray())
				listener.handleCreatureEvent(e);
		}

		public override string ToString()
		{
			return name + " (" + id + ")";
		}
	}
}
