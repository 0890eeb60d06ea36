/*
 * Models the game's weapons as an Item subclass. Most of a weapon's behaviour comes from one
 * 64-bit attribute bit set, plus enchant and poison bit values, a damage expression, two image
 * indices, a legendary-effect index and a cooldown. Weapons are made by the default, copy or XML
 * constructors, shaped through setters, and saved with toXMLTree; fromXMLNode reads the same
 * attribute names back and leaves absent ones unchanged. Display text comes from getLocalizedName,
 * getDesc and getLootTipString, which read the flags and look strings up through Localization.
 * createWeaponList serializes a fixed catalogue into one XML list, adding entries when
 * Singletons.THE_HOARD is set, while static fields hold shared creature weapons that
 * getStaticWeapon finds by name.
 */
using System;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic.Items
{
   /**
    * a weapon class containing the weapons of the game.\n
    */
	public class Weapon : Item, Enchantable, Poisonable, Legendary
	{
      /// <summary>
      /// Attribute flags are distinct powers of two kept together in the attributes field, so they
      /// are combined with | and tested with &amp;. Bits 0-2 say how the weapon is used, 3-5 its
      /// size and 6-7 its hands. Bits 8-18 are the specials named in SPECIALS, 19-20 the ammunition
      /// kind, 21 slowed, and 22-27 the spell orbs that getImbuedSpell reads.
      /// </summary>
      public const long MELEE = 1L;
      public const long RANGED = 2L;
      public const long THROWN = 4L;

      /// <summary>
      /// Size flags are not exclusive. The Claw entries set both SMALL and MEDIUM, and
      /// getLootTipString prints that pair as Small/Medium.
      /// </summary>
      public const long SMALL = 8L;
      public const long MEDIUM = 16L;
      public const long LARGE = 32L;

      /// <summary>
      /// The enchant stat getters below double their result only when a weapon has both MELEE and
      /// TWO_HANDED, so these flags affect more than equipping.
      /// </summary>
      public const long ONE_HANDED = 64L;
      public const long TWO_HANDED = 128L;

      /// <summary>
      /// CONDUIT through DIGGER are the eleven consecutive bits 8 to 18 that getLootTipString walks
      /// by position. For example, CONDUIT is 256 = 2^8 and DIGGER is 262144 = 2^18.
      /// </summary>
      public const long CONDUIT = 256L;
      public const long CRUSHING = 512L;
      public const long DURABLE = 1024L;
      public const long FLAILING = 2048L;
      public const long PIERCING = 4096L;
      public const long POLEARM = 8192L;
      public const long SLASHING = 16384L;
      public const long SERRATED = 32768L;
      public const long SLOW = 65536L;
      public const long PULLER = 131072L;
      public const long DIGGER = 262144L;
		/// <summary>
		/// USES_ARROWS and USES_BOLTS are checked only by arrowsMatch, and only after isRanged has
		/// passed.
		/// </summary>
		public const long USES_ARROWS = 524288L;
		public const long USES_BOLTS = 1048576L;
		public const long SLOWED = 2097152L;

		/// <summary>
		/// The six orb bits run from 2^22 (FLAMING_ORB = 4194304) to 2^27 (RELEASE_SOUL =
		/// 134217728). getImbuedSpell tests them in this declared order and the first set bit
		/// decides the spell.
		/// </summary>
		public const long FLAMING_ORB = 4194304L;
		public const long FROZEN_ORB = 8388608L;
		public const long ELECTRIC_ORB = 16777216L;
		public const long VENOMOUS_ORB = 33554432L;
		public const long VIRULENT_ORB = 67108864L;
		public const long RELEASE_SOUL = 134217728L;

		/// <summary>
		/// Entry i names the special at bit FIRST_SPECIAL + i, and each entry doubles as a LootTips
		/// localization key. The order must follow the bit order of CONDUIT, CRUSHING, ... DIGGER,
		/// or getLootTipString prints the wrong words.
		/// </summary>
		private static string[] SPECIALS = new string[] { "Conduit", "Crushing", "Durable", "Flailing",
                                                       "Piercing", "Polearm", "Slashing", "Serrated",
                                                       "Slow", "Puller", "Digger" };
		/// <summary>
		/// FIRST_SPECIAL and LAST_SPECIAL are inclusive bit positions. 18 - 8 + 1 = 11, which
		/// equals the length of SPECIALS.
		/// </summary>
		public const int FIRST_SPECIAL = 8;
		public const int LAST_SPECIAL = 18;
		/// <summary>
		/// 0x7FF00 is eleven one bits shifted left by eight, which covers exactly bits 8 through
		/// 18. getAttribute with this mask is true when any one special is set.
		/// </summary>
		public const long SPECIAL_MASK = 0x000000000007FF00; // CONDUIT+...+DIGGER

		/// <summary>
		/// Bits 22 through 27 inclusive give six positions, matching the six orb constants.
		/// 0xFC00000 is the six one bits 0x3F shifted left by 22.
		/// </summary>
		public const int FIRST_SPELL = 22;
		public const int LAST_SPELL = 27;
		public const long SPELL_MASK = 0x000000000FC00000; // FLAMING_ORB+...+RELEASE_SOUL

      /// <summary>
      /// A legendary effect is stored as an index into this array, and each name is also the
      /// localization key for its name and description. Index 0 ("EffectDesc") marks "no effect":
      /// setLegendaryEffect never selects it by name and hasLegendaryEffect ignores it. The valid
      /// stored range is 0 to 15.
      /// </summary>
      private static String[] LEGENDARIES = new string[] {"EffectDesc", "Cheesy Musk", "Death Proof",   
         "Flashlight", "Hateful Aura", "Leap of Faith", "Misinvisicast", "Nightshade","Orbus Bomba", 
         "Zombie Dog", "Bloody Club", "Boomerang", "Holy Wrath" , "Chainspark", "Gaping Wound",
         "Instant Elf"};

		/// <summary>
		/// The image fields start at -1 in the default and copy-of-default constructors. toXMLTree
		/// always writes them, so -1 survives a save and load.
		/// </summary>
		private int mainHandImage;
		private int offhandImage;
		/// <summary>
		/// The bit set of the flag constants above. It is read through isX, getAttribute and
		/// getImbuedSpell.
		/// </summary>
		private long attributes;
		/// <summary>
		/// Only written to XML and shown in the loot tip when it is greater than zero.
		/// </summary>
		private int maxParryMod;
      /// <summary>
      /// May be null, for example on a weapon built by new Weapon() before setDamage. The copy
      /// constructor and toXMLTree both check for null.
      /// </summary>
      private Damage damage;
		/// <summary>
		/// Bit value tested by isEnchanted, by the stat getters below and by the Enchants helpers
		/// in getLocalizedName. Zero means not enchanted.
		/// </summary>
		private long enchant;
		/// <summary>
		/// Encoded value built and read only through the Poisons helpers. Zero means not poisoned.
		/// </summary>
		private long poison;
      /// <summary>
      /// Index into LEGENDARIES, with 0 meaning none. setLegendaryEffect keeps it within range, but
      /// fromXMLNode stores whatever number the XML holds.
      /// </summary>
      private int effect;
      /// <summary>
      /// Kept non-negative by setCooldown. fromXMLNode assigns it directly.
      /// </summary>
      private int cooldown;


      /// <summary>
      /// Built during static initialization in declaration order, each by its create method below.
      /// getStaticWeapon hands out these same instances rather than copies, so changing one changes
      /// it for every caller. FIST is not among the names getStaticWeapon checks.
      /// </summary>
      public static Weapon FIST = createFist();
		public static Weapon STONE = createStone();
		public static Weapon BARBED_WHIP = createBarbedWhip();
      public static Weapon SERRATED_ARM = createSerratedArm();
      public static Weapon SERRATED_CLAW = createSerratedClaw();
      public static Weapon MASSIVE_CLAW = createMassiveClaw();
      public static Weapon CORROSIVE_BITE = createCorrosiveBite();
      public static Weapon FEROCIOUS_BITE = createFerociousBite();
      public static Weapon SPECTRAL_BITE = createSpectralBite();
      public static Weapon INFECTIOUS_BITE = createInfectiousBite();
      public static Weapon VAMPIRIC_BITE = createVampiricBite();
      public static Weapon VENOMOUS_BITE = createVenomousBite();
      public static Weapon VICIOUS_BITE = createViciousBite();
      public static Weapon SKITTERING_BITE = createSkitteringBite();
		public static Weapon FIRE_BREATH = createFireBreath();
		public static Weapon FROST_BREATH = createFrostBreath();
		public static Weapon GHOSTLY_TOUCH = createGhostlyTouch();
		public static Weapon GIANT_TENTACLE = createGiantTentacle();
		public static Weapon GIANT_CLAW = createGiantClaw();
      public static Weapon VENOMOUS_BRANCH = createVenomousBranch();
      public static Weapon VIRULENT_FIST = createVirulentFist();
      public static Weapon ELECTRIC_FIST = createElectricFist();
      public static Weapon FLAMING_FIST = createFlamingFist();
      public static Weapon FROZEN_FIST = createFrozenFist();
      public static Weapon TIMEWORN_BLADE = createTimewornBlade();
      public static Weapon DIVINE_FIST = createDivineFist();
   
      /**
       * constructor.
       */
      public Weapon() : base(ItemType.Weapon)
      {
         // Marks both hand images as absent. Weapons that never call setOffhandImage, such as bows
         // and staffs, keep -1 here.
         mainHandImage = -1;
         offhandImage = -1;
      } // end Weapon

      /**
       * copy constructor.
       */
      public Weapon(Weapon weapon) : base(weapon)
      {
         // Copies every Weapon field. The base constructor handles the Item state.
         mainHandImage = weapon.mainHandImage;
         offhandImage = weapon.offhandImage;
         attributes = weapon.attributes;
         maxParryMod = weapon.maxParryMod;
         // Builds a new Damage from the source's instead of sharing the reference, so the two
         // weapons hold separate Damage objects. A null damage stays null.
         if (weapon.damage != null)
         {
            damage = new Damage(weapon.damage);
         }
         enchant = weapon.enchant;
         poison = weapon.poison;
         effect = weapon.effect;
         cooldown = weapon.cooldown;
      } // end Weapon

		/// <summary>
		/// Unlike the default constructor, this does not set the image indices to -1. A node
		/// without mainhandimage or offhandimage therefore leaves them at 0.
		/// </summary>
		public Weapon(XMLNode node) : base(ItemType.Weapon)
		{
			// fromXMLNode is virtual. Calling it here runs the Weapon override after
			// base(ItemType.Weapon) has finished.
			fromXMLNode(node);
		} // end Weapon

      /**
       * duplicates the weapon.
       * @return a clone of the weapon.
       */
      public override Item duplicate()
      {
         // Goes through the copy constructor, so the duplicate gets its own Damage object.
         return new Weapon(this);
      } // end duplicate

      /**
       * @see Item#toXMLTree
       */
      public override XMLTree toXMLTree()
      {
         // Starts from the Item serialization and adds weapon attributes to the same root node, so
         // base and weapon data share one element.
         XMLTree tree = base.toXMLTree();
         tree.getRoot().addAttribute("mainhandimage", "" + mainHandImage);
         tree.getRoot().addAttribute("offhandimage", "" + offhandImage);
         tree.getRoot().addAttribute("attributes", "" + attributes);
         // Zero or negative values are left out. fromXMLNode then keeps the field's current value,
         // which is 0 for a fresh instance, so a round trip restores the same zero.
         if (maxParryMod > 0)
            tree.getRoot().addAttribute("maxparrymod", "" + maxParryMod);
         if (enchant > 0)
            tree.getRoot().addAttribute("enchant", "" + enchant);
         if (poison > 0)
            tree.getRoot().addAttribute("poison", "" + poison);
         if (effect > 0)
            tree.getRoot().addAttribute("effect", "" + effect);
         if (cooldown > 0)
            tree.getRoot().addAttribute("cooldown", "" + cooldown);

         // Damage is saved as a child element built from Damage.toXMLTree. fromXMLNode looks for a
         // child named "damage" to read it back.
         if (damage != null)
         {
            XMLNode child = damage.toXMLTree().getRoot();
            tree.getRoot().addChild(new XMLNode(child));
         }
         return tree;
      } // end toXMLTree

      /**
       * @see Item#fromXMLNode
       */
      public override void fromXMLNode(XMLNode node)
      {
         // Item fields load first. The null check below covers only the weapon part of the node.
         base.fromXMLNode(node);
         if (node != null)
         {
            // Every attribute is optional. A missing one leaves the field as it was, which lets a
            // partial node update an existing weapon.
            if (node.getAttribute("mainhandimage") != null)
               mainHandImage = node.getIntAttribute("mainhandimage");
            if (node.getAttribute("offhandimage") != null)
               offhandImage = node.getIntAttribute("offhandimage");
            if (node.getAttribute("attributes") != null)
               attributes = node.getLongAttribute("attributes");
            if (node.getAttribute("maxparrymod") != null)
               maxParryMod = node.getIntAttribute("maxparrymod");
            if (node.getAttribute("enchant") != null)
               enchant = node.getLongAttribute("enchant");
            if (node.getAttribute("poison") != null)
               poison = node.getLongAttribute("poison");
            if (node.getAttribute("effect") != null)
               effect = node.getIntAttribute("effect");
            if (node.getAttribute("cooldown") != null)
               cooldown = node.getIntAttribute("cooldown");
            // Walks the children through getNext, countChildren times. Only elements named
            // "damage" are read, and when several exist the last one wins.
            if (node.getChild() != null)
            {
               XMLNode child = node.getChild();
               int children = node.countChildren();
               for (int i = 0; i < children; ++i)
               {
                  if (child.getName().CompareTo("damage") == 0)
                     damage = new Damage(child);
                  child = child.getNext();
               }
            }
         }
      } // end fromXMLNode

      /**
       * @return true if the weapon is melee, that is usable in melee.
       */
		public bool isMelee()
		{
			// Each flag is a single positive bit below the sign bit, so a non-zero & result is
			// always greater than 0. The other isX methods and getAttribute use the same test.
			return(attributes & MELEE) > 0;
		} // end isMelee

      /**
       * @return true if the weapon is ranged, that is usable at a distance.
       */
		public bool isRanged()
		{
			return(attributes & RANGED) > 0;
		} // end isRanged

      /**
       * @return true if the weapon is thrown, that is usable with a throwing action.
       */
		public bool isThrown()
		{
			return(attributes & THROWN) > 0;
		} // end isThrown

      /**
       * @return true if the weapon is of small size.
       */
		public bool isSmall()
		{
			return(attributes & SMALL) > 0;
		} // end isSmall

      /**
       * @return true if the weapon is of medium size.
       */
		public bool isMedium()
		{
			return(attributes & MEDIUM) > 0;
		} // end isMedium

		/**
       * @return true if the weapon is of large size.
       */
		public bool isLarge()
		{
			return(attributes & LARGE) > 0;
		} // end isLarge

		/**
       * @return true if the weapon is one-handed, that is usable with only one hand.
       */
		public bool isOneHanded()
		{
			return(attributes & ONE_HANDED) > 0;
		} // end isOneHanded

		/**
       * @return true if the weapon is two-handed, that is usable with two hands.
       */
		public bool isTwoHanded()
		{
			return(attributes & TWO_HANDED) > 0;
		} // end isTwoHanded

      /**
       * @return true if the weapon conducts lightning.
       */
		public bool isConduit()
		{
			return(attributes & CONDUIT) > 0;
		} // end isConduit

		/**
       * @return true if the weapon is a crushing weapon.
       */
		public bool isCrushing()
		{
			return(attributes & CRUSHING) > 0;
		} // end isCrushing

		/**
       * @return true if the weapon is durable.
       */
		public bool isDurable()
		{
			return(attributes & DURABLE) > 0;
		} // end isDurable

		/**
       * @return true if the weapon is a flailing weapon.
       */
		public bool isFlailing()
		{
			return(attributes & FLAILING) > 0;
		} // end isFlailing

      /**
       * @return true if the weapon is a piercing weapon.
       */
		public bool isPiercing()
		{
			return(attributes & PIERCING) > 0;
		} // end isPiercing

      /**
       * @return true if the weapon is a polearm.
       */
		public bool isPolearm()
		{
			return(attributes & POLEARM) > 0;
		} // end isPolearm

      /**
       * @return true if the weapon is a slashing weapon.
       */
		public bool isSlashing()
		{
			return(attributes & SLASHING) > 0;
		} // end isSlashing

      /**
       * @return true if the weapon is a serrated weapon.
       */
		public bool isSerrated()
		{
			return(attributes & SERRATED) > 0;
		} // end isSerrated

		/**
       * @return true if the weapon is a slow weapon.
       */
		public bool isSlow()
		{
			return(attributes & SLOW) > 0;
		} // end isSlow

		/**
       * @return true if the weapon is a puller.
       */
		public bool isPuller()
		{
			return(attributes & PULLER) > 0;
		} // end isPuller

		/**
       * @return true if the weapon is a digger.
       */
		public bool isDigger()
		{
			return(attributes & DIGGER) > 0;
		} // end isDigger

		/**
		 * @return true if the weapon uses arrows.
		 */
		public bool usesArrows()
		{
			return(attributes & USES_ARROWS) > 0;
		} // end usesArrows

		/**
		 * @return true if the weapon uses bolts.
		 */
		public bool usesBolts()
		{
			return(attributes & USES_BOLTS) > 0;
		} // end usesBolts

		/**
		 * @return true if the weapon has the slowed attribute.
		 */
		public bool isSlowed()
		{
			return(attributes & SLOWED) > 0;
		} // end isSlowed

      /**
       * @see Item#getLocalizedName
       */
      public override String getLocalizedName()
      {
         // Starts from the localized weapon name and then adds decorations in a fixed order of
         // checks. Some branches return early, so a weapon never shows two of the Blessed, Cursed
         // and Damaged prefixes.
         String name = Localization.getString(StrCat.WeaponNames, getName());
         // Unique weapons skip enchant and state prefixes completely. If the localization lookup
         // gives null, the raw internal name is shown.
         if (isUnique())
         {
            if (name != null)
               return name;
            else
               return getName();
         }
         if (isIdentified())
         {
            // "Death Star" is excluded from enchant naming even though its catalogue entry has an
            // enchant, so it keeps its plain name.
            if (isEnchanted() && getName().CompareTo("Death Star") != 0)
            {
					// Exactly two enchantments use the DoubleEnchant pattern, with a prefix and a
					// suffix. Any other count uses SingleEnchant with a suffix only. For example,
					// a one-enchant Sword reads as its name followed by the weapon suffix.
					if(Enchants.getEnchantCount(enchant) == 2)
					{
						name = Localization.getString(StrCat.ItemNames, "DoubleEnchant",
                    	Enchants.getItemPrefix(enchant), name, Enchants.getWeaponSuffix(enchant));
					}
					else
					{
						name = Localization.getString(StrCat.ItemNames, "SingleEnchant",
                    	name, Enchants.getWeaponSuffix(enchant));
					}
            }
            // A Blessed or Cursed prefix returns at once, so an identified blessed or cursed
            // weapon never gets the Damaged prefix as well.
            if (isBlessed())
            {
               return Localization.getString(StrCat.ItemNames, "PrefixedItem",
                       Localization.getString(StrCat.LootTips, "Blessed"), name);
            }
            else if (isCursed())
            {
               return Localization.getString(StrCat.ItemNames, "PrefixedItem",
                       Localization.getString(StrCat.LootTips, "Cursed"), name);
            }
         }
         else if (isInspected() && isCursed())
         {
            return Localization.getString(StrCat.ItemNames, "PrefixedItem",
                    Localization.getString(StrCat.LootTips, "Cursed"), name);
         }
         // Reached only when no Blessed or Cursed prefix was returned above.
         if (isDamagable() && isDamaged())
         {
            return Localization.getString(StrCat.ItemNames, "PrefixedItem",
                    Localization.getString(StrCat.LootTips, "Damaged"), name);
         }
         return name;
      } // end getLocalizedName

      /**
       * @see Item#getDesc
       */
      public override String getDesc()
      {
         // A description set on the Item takes precedence over both lookups.
         if (base.getDesc() != null)
            return base.getDesc();
         // Every unbreakable weapon shares the single LegendaryDescs "WeaponDesc" text. Other
         // weapons look up their description by internal name.
         if (isUnbreakable())
            return Localization.getString(StrCat.LegendaryDescs, "WeaponDesc");
         else
            return Localization.getString(StrCat.WeaponDescs, getName());
      } // end getDesc

      /**
       * @return the image index of the main hand image.
       */
      public int getMainHandImage()
      {
         return mainHandImage;
      } // end getMainHandImage

      /**
       * @return the image index of the offhand image.
       */
      public int getOffhandImage()
      {
         return offhandImage;
      } // end getOffhandImage

      /**
       * @return the attributes of the weapon, both type and category.
       */
      public long getAttributes()
      {
         return attributes;
      } // end getAttributes

		/// <summary>
		/// Returns true if any bit of the given mask is set, not all of them. For example,
		/// getAttribute(SPECIAL_MASK) is true for a Mace because its CRUSHING bit is set, even
		/// though its other specials are clear.
		/// </summary>
		public bool getAttribute(long attribute)
		{
			return(attributes & attribute) > 0;
		} // end getAttribute

      /**
       * @return the max parry modifier of the weapon.
       */
      public int getMaxParryModifier()
      {
         return maxParryMod;
      } // end getMaxParryModifier

      /**
       * @return the damage.
       */
      public Damage getDamage()
      {
         return damage;
      } // end getDamage

		/// <summary>
		/// Both conditions must hold: the weapon is RANGED, and its ammunition flag matches the
		/// projectile. A Bow (USES_ARROWS) with a bolt gives false, and a null arrow always gives
		/// false. A weapon with both ammunition flags would accept either kind.
		/// </summary>
		public bool arrowsMatch(Arrow arrow)
		{
			if(arrow != null && isRanged())
			{
				if((usesArrows() && arrow.isArrow()) || (usesBolts() && arrow.isBolt()))
				{
					return(true);
				}
			}
			return(false);
		} // end arrowsMatch

		/**
		 * sets the main hand image index.
		 * @param mainHandImage the main hand image index.
		 */
		public void setMainHandImage(int mainHandImage)
      {
         this.mainHandImage = mainHandImage;
      } // end setMainHandImage

      /**
       * sets the off hand image index.
       * @param offhandImage the off hand image index.
       */
      public void setOffhandImage(int offhandImage)
      {
         this.offhandImage = offhandImage;
      } // end setOffhandImage

      /**
       * sets the attributes of the weapon.
       * @param attributes the attributes.
       */
      public void setAttributes(long attributes)
      {
         this.attributes = attributes;
      } // end setAttributes

      /**
       * sets an attribute.
       * @param attribute an attribute constant.
       * @param state true or false.
       */
      public void setAttribute(long attribute, bool state)
      {
         // The attributes are changed only when BitDefines.getBit returns a non-negative value for
         // the argument. Otherwise the call is silently ignored. Bits without their own setter,
         // such as DIGGER and the orb bits, can be changed here or through setAttributes.
         if (BitDefines.getBit(attribute) >= 0)
         {
            if (state)
               attributes = attributes | attribute;
            else
               attributes = attributes & ~attribute;
         }
      } // end setAttribute

      /**
       * sets the attribute Melee.
       * @param state true or false.
       */
      public void setMelee(bool state)
      {
         // Setting ORs the bit in. Clearing ANDs with its complement, which removes only that bit.
         // The flag setters below all follow this pattern and do not enforce exclusive groups such
         // as size or hands.
         if (state)
            attributes = attributes | MELEE;
         else
            attributes = attributes & ~MELEE;
      } // end setMelee

      /**
       * sets the attribute Ranged.
       * @param state true or false.
       */
      public void setRanged(bool state)
      {
         if (state)
            attributes = attributes | RANGED;
         else
            attributes = attributes & ~RANGED;
      } // end setRanged

      /**
       * sets the attribute Thrown.
       * @param state true or false.
       */
      public void setThrown(bool state)
      {
         if (state)
            attributes = attributes | THROWN;
         else
            attributes = attributes & ~THROWN;
      } // end setThrown

      /**
       * sets the attribute Small.
       * @param state true or false.
       */
      public void setSmall(bool state)
      {
         if (state)
            attributes = attributes | SMALL;
         else
            attributes = attributes & ~SMALL;
      } // end setSmall

      /**
       * sets the attribute Medium.
       * @param state true or false.
       */
      public void setMedium(bool state)
      {
         if (state)
            attributes = attributes | MEDIUM;
         else
            attributes = attributes & ~MEDIUM;
      } // end setMedium

      /**
       * sets the attribute Large.
       * @param state true or false.
       */
      public void setLarge(bool state)
      {
         if (state)
            attributes = attributes | LARGE;
         else
            attributes = attributes & ~LARGE;
      } // end setLarge

      /**
       * sets the attribute OneHanded.
       * @param state true or false.
       */
      public void setOneHanded(bool state)
      {
         if (state)
            attributes = attributes | ONE_HANDED;
         else
            attributes = attributes & ~ONE_HANDED;
      } // end setOneHanded

      /**
       * sets the attribute TwoHanded.
       * @param state true or false.
       */
      public void setTwoHanded(bool state)
      {
         if (state)
            attributes = attributes | TWO_HANDED;
         else
            attributes = attributes & ~TWO_HANDED;
      } // end setTwoHanded

      /**
       * sets the attribute Conduit.
       * @param state true or false.
       */
      public void setConduit(bool state)
      {
         if (state)
            attributes = attributes | CONDUIT;
         else
            attributes = attributes & ~CONDUIT;
      } // end setConduit

      /**
       * sets the attribute Crushing.
       * @param state true or false.
       */
      public void setCrushing(bool state)
      {
         if (state)
            attributes = attributes | CRUSHING;
         else
            attributes = attributes & ~CRUSHING;
      } // end setCrushing

      /**
       * sets the attribute Durable.
       * @param state true or false.
       */
      public void setDurable(bool state)
      {
         if (state)
            attributes = attributes | DURABLE;
         else
            attributes = attributes & ~DURABLE;
      } // end setDurable

      /**
       * sets the attribute Flailing.
       * @param state true or false.
       */
      public void setFlailing(bool state)
      {
         if (state)
            attributes = attributes | FLAILING;
         else
            attributes = attributes & ~FLAILING;
      } // end setFlailing

      /**
       * sets the attribute Piercing.
       * @param state true or false.
       */
      public void setPiercing(bool state)
      {
         if (state)
            attributes = attributes | PIERCING;
         else
            attributes = attributes & ~PIERCING;
      } // end setPiercing

      /**
       * sets the attribute Polearm.
       * @param state true or false.
       */
      public void setPolearm(bool state)
      {
         if (state)
            attributes = attributes | POLEARM;
         else
            attributes = attributes & ~POLEARM;
      } // end setPolearm

      /**
       * sets the attribute Slashing.
       * @param state true or false.
       */
      public void setSlashing(bool state)
      {
         if (state)
            attributes = attributes | SLASHING;
         else
            attributes = attributes & ~SLASHING;
      } // end setSlashing

      /**
       * sets the attribute Serrated.
       * @param state true or false.
       */
      public void setSerrated(bool state)
      {
         if (state)
            attributes = attributes | SERRATED;
         else
            attributes = attributes & ~SERRATED;
      } // end setSerrated

      /**
       * sets the attribute Slow.
       * @param state true or false.
       */
      public void setSlow(bool state)
      {
         if (state)
            attributes = attributes | SLOW;
         else
            attributes = attributes & ~SLOW;
      } // end setSlow

      /**
       * sets the attribute Puller.
       * @param state true or false.
       */
      public void setPuller(bool state)
      {
         if (state)
            attributes = attributes | PULLER;
         else
            attributes = attributes & ~PULLER;
      } // end setPuller

      /**
       * sets the attribute UsesArrows.
       * @param state true or false.
       */
      public void setUsesArrows(bool state)
      {
         if (state)
            attributes = attributes | USES_ARROWS;
         else
            attributes = attributes & ~USES_ARROWS;
      } // end setUsesArrows

      /**
       * sets the attribute UsesBolts.
       * @param state true or false.
       */
      public void setUsesBolts(bool state)
      {
         if (state)
			   attributes = attributes | USES_BOLTS;
         else
            attributes = attributes & ~USES_BOLTS;
      } // end setUsesBolts

		/**
		 * sets the attribute Slowed.
		 * @param state true or false.
		 */
		public void setSlowed(bool state)
		{
			if (state)
				attributes = attributes | SLOWED;
			else
				attributes = attributes & ~SLOWED;
		} // end setSlowed

      /**
       * sets the max parry modifier.
       * @param maxParryMod the max parry modifier.
       */
      public void setMaxParryModifier(int maxParryMod)
      {
         // Stored as given, with no range check. Only values above zero are shown in the loot tip
         // or written to XML.
         this.maxParryMod = maxParryMod;
      } // end setMaxParryModifier

      /**
       * sets the damage.
       * @param damage the damage.
       */
      public void setDamage(Damage damage)
      {
         // Stores the reference itself, unlike the copy constructor, so the caller's Damage object
         // becomes shared with this weapon.
         this.damage = damage;
      } // end setDamage

      /**
       * @see Item#getLootTipString
       */
      public override String getLootTipString()
      {
			// Builds a multi-line tooltip. The lines are damage, then type, then an optional
			// special list, then an optional parry line. damage must be set before this is called,
			// because its expression is read unconditionally.
			String str = null;
			if (isDamagable() && isDamaged())
			{
				// A damaged weapon shows "-1" right after the damage expression. For example, a
				// damaged Sword shows its D6 expression followed by -1.
				str = Localization.getString(StrCat.LootTips, "Damage: %s", damage.getExpression()) +"-1\n";
			}
			else
				str = Localization.getString(StrCat.LootTips, "Damage: %s", damage.getExpression())+"\n";
         str = str + Localization.getString(StrCat.LootTips, "Type:") + " ";
         // Small may be followed by /Medium. Large is printed only when the weapon is neither
         // small nor medium. The Claw shows Small/Medium, and a Spear shows Large.
         if (isSmall())
         {
            str = str + Localization.getString(StrCat.LootTips, "Small");
            if (isMedium())
               str = str + "/" + Localization.getString(StrCat.LootTips, "Medium");
         }
         else if (isMedium())
            str = str + Localization.getString(StrCat.LootTips, "Medium");
         else if (isLarge())
            str = str + Localization.getString(StrCat.LootTips, "Large");
         // Each usage word is joined with "/". Thrown gets a slash only after Melee. The Hatchet
         // yields "Type: Small/Melee/Thrown", and the Rock, which is THROWN only, yields "Type:
         // Thrown".
         if (isMelee())
            str = str + "/" + Localization.getString(StrCat.LootTips, "Melee");
			if (isRanged())
            str = str + "/" + Localization.getString(StrCat.LootTips, "Ranged");
			if (isThrown())
			{
				if (isMelee())
            	str = str + "/" + Localization.getString(StrCat.LootTips, "Thrown");
				else
					str = str + Localization.getString(StrCat.LootTips, "Thrown");
			}

			// Checks the whole special range first, so weapons without specials get no extra line.
			if (getAttribute(SPECIAL_MASK))
			{
				str = str + "\n  - ";
				int i = 0;
				// Walks bits 8 to 18 and pairs bit b with SPECIALS[b - 8], with a comma between
				// words after the first. A Mace (CRUSHING | DURABLE) gets a line "  - Crushing,
				// Durable".
				for (int bit = FIRST_SPECIAL; bit <= LAST_SPECIAL; ++bit)
				{
					if (getAttribute(BitDefines.BITSL[bit]))
					{
						if (i > 0)
							str = str + ", " + Localization.getString(StrCat.LootTips, SPECIALS[bit-FIRST_SPECIAL]);
						else
							str = str + Localization.getString(StrCat.LootTips, SPECIALS[bit-FIRST_SPECIAL]);
						i++;
					}
				}
			}
         // Skipped for zero, which is why maces, flails and most two-handed entries show no parry
         // line.
         if (maxParryMod > 0)
         {
            str = str + "\n" + Localization.getString(StrCat.LootTips, "Max Parry Modifier: %d", maxParryMod);
         }
         return str;
      } // end getLootTipString

		/**
		 * @return if the weapon has an enchantment beit good or bad.
		 */
		public bool isEnchanted()
		{
			// Any non-zero positive enchant value counts. The enchant naming in getLocalizedName
			// depends on this.
			return(enchant > 0);
		} // end isEnchanted

		public long getEnchant()
		{
			return(enchant);
		} // end getEnchant

		public void setEnchant(long enchant)
		{
			this.enchant = enchant;
		} // end setEnchant

		/// <summary>
		/// The multiplier is 2 only for a weapon that is both MELEE and TWO_HANDED, and 1
		/// otherwise. The result is that multiplier when enchant bit 8 is set, else 0. For example,
		/// a Logar's Blade whose enchant has bit 8 set gives 2, and a one-handed weapon with the
		/// same bit gives 1.
		/// </summary>
		public int getStrength()
		{
			int mult = isMelee() && isTwoHanded() ? 2 : 1;
			if((enchant & 8L) > 0)
			{
				return(mult);
			}

			return(0);
		} // end getStrength

		/// <summary>
		/// Same shape as getStrength, but tests enchant bit 1.
		/// </summary>
		public int getAgility()
		{
			int mult = isMelee() && isTwoHanded() ? 2 : 1;
			if((enchant & 1L) > 0)
			{
				return(mult);
			}
			return(0);
		} // end getAgility

		/// <summary>
		/// Same shape as getStrength, but tests enchant bit 4.
		/// </summary>
		public int getStamina()
		{
			int mult = isMelee() && isTwoHanded() ? 2 : 1;
			if((enchant & 4L) > 0)
			{
				return(mult);
			}
			return(0);
		} // end getStamina

		/// <summary>
		/// Same shape as getStrength, but tests enchant bit 2.
		/// </summary>
		public int getCharisma()
		{
			int mult = isMelee() && isTwoHanded() ? 2 : 1;
			if((enchant & 2L) > 0)
			{
				return(mult);
			}
			return(0);
		} // end getCharisma

		/// <summary>
		/// This and the other resistance getters below always return 0 whatever the critical
		/// argument is, so weapons add no resistances.
		/// </summary>
		public int getPhysicalResistance(bool critical)
		{
			return(0);
		} // end getPhysicalResistance

		public int getDiseaseResistance(bool critical)
		{
			return(0);
		} // end getDiseaseResistance

		public int getPoisonResistance(bool critical)
		{
			return(0);
		} // end getPoisonResistance

		public int getFireResistance(bool critical)
		{
			return(0);
		} // end getFireResistance

		public int getFrostResistance(bool critical)
		{
			return(0);
		} // end getFrostResistance

		public int getShockResistance(bool critical)
		{
			return(0);
		} // end getShockResistance

		/// <summary>
		/// Tests enchant bit 16777216 (2^24) and returns the doubled-for-two-handed-melee
		/// multiplier or 0, like the stat getters.
		/// </summary>
		public int getHealthMultiplier()
		{
			int mult = isMelee() && isTwoHanded() ? 2 : 1;
			if((enchant & 16777216L) > 0)
			{
				return(mult);
			}
			return(0);
		} // end getHealthMultiplier

		/// <summary>
		/// Uses the READABLE constant as the enchant bit mask, with the same multiplier rule as the
		/// getters above.
		/// </summary>
		public int getEnergyModifier()
		{
			int mult = isMelee() && isTwoHanded() ? 2 : 1;
			if((enchant & READABLE) > 0)
			{
				return(mult);
			}
			return(0);
		} // end getEnergyModifier

		/// <summary>
		/// Tests enchant bit 67108864 (2^26), with the same multiplier rule.
		/// </summary>
		public int getLuckModifier()
		{
			int mult = isMelee() && isTwoHanded() ? 2 : 1;
			if((enchant & 67108864L) > 0)
			{
				return(mult);
			}
			return(0);
		} // end getLuckModifier

		/// <summary>
		/// Tests enchant bit 33554432 (2^25), with the same multiplier rule.
		/// </summary>
		public int getLightRadius()
		{
			int mult = isMelee() && isTwoHanded() ? 2 : 1;
			if((enchant & 33554432L) > 0)
			{
				return(mult);
			}
			return(0);
		} // end getLightRadius

		/// <summary>
		/// Always 0, so weapons never change the search radius.
		/// </summary>
		public int getSearchRadius()
		{
			return(0);
		} // end getSearchRadius

		/**
		 * @see Imbuable#getImbuedSpell
		 */
		public override long getImbuedSpell()
		{
			// The orb bits are checked from FLAMING_ORB to RELEASE_SOUL and the first set bit
			// returns its spell value, so a weapon with several orb bits reports only the
			// earliest. Weapons without orb bits return 0, including the six Hoard staffs created
			// without one.
			if ((attributes & FLAMING_ORB) > 0)
				return 8192L;

			if ((attributes & FROZEN_ORB) > 0)
				return 16384L;

			if ((attributes & ELECTRIC_ORB) > 0)
				return 2048L;

			if ((attributes & VENOMOUS_ORB) > 0)
				return WEARABLE;

			if ((attributes & VIRULENT_ORB) > 0)
				return READABLE;

			if ((attributes & RELEASE_SOUL) > 0)
				return 67108864L;

			return 0L;
		} // end getImbuedSpell

		public bool isSpellKnown(long spell)
		{
			// Plain equality with getImbuedSpell, so only the single imbued spell counts as known.
			// A weapon with no orb reports spell 0 as known.
			return getImbuedSpell() == spell;
		} // end isSpellKnown

		public bool isPoisoned()
		{
			// Any positive encoded poison value counts as poisoned.
			return(poison > 0);
		}

		public long getPoison()
		{
			return(poison);
		}

		public int getPotency()
		{
			// The potency is decoded by Poisons from the same encoded value that setPoison and
			// addPoison store.
			return(Poisons.getPotency(poison));
		}

		public void setPoison(long poison, int potency)
		{
			// Replaces the whole poison value with a fresh encoding of this poison and potency,
			// dropping any earlier poisons. addPoison instead merges.
			this.poison = Poisons.setPoison(poison, potency);
			// The challenge is checked only while still incomplete. It completes once Poisons
			// counts at least 10 poisons on the stored value.
			if(!Achievements.isCompleted(Challenge.POISON_BLADE))
			{
				if(Poisons.getPoisonCount(this.poison) >= 10)
				{
					Achievements.setCompleted(Challenge.POISON_BLADE, true, true);
				}
			}
		}

		public void addPoison(long poison, int potency)
		{
			// Merges the new poison into the existing encoded value through Poisons.addPoison. It
			// then runs the same 10-poison challenge check as setPoison.
			this.poison = Poisons.addPoison(this.poison, poison, potency);
			if(!Achievements.isCompleted(Challenge.POISON_BLADE))
			{
				if(Poisons.getPoisonCount(this.poison) >= 10)
				{
					Achievements.setCompleted(Challenge.POISON_BLADE, true, true);
				}
			}
		} // end addPoison

		public bool canInbueLegendaryEffect()
		{
				// All three conditions must hold: no effect yet, the weapon is unbreakable, and
				// DRAIN_THE_SWAMP is completed.
				return (effect == 0 && isUnbreakable() && Achievements.isCompleted(Challenge.DRAIN_THE_SWAMP)); 
		} // end canInbueLegendaryEffect
      
      public string getLegendaryEffectName()
      {
         // Returns null only when there is no effect and DRAIN_THE_SWAMP is still incomplete. With
         // no effect but the challenge done, it returns the localized index-0 "EffectDesc" name.
         if (effect == 0 && !Achievements.isCompleted(Challenge.DRAIN_THE_SWAMP))
         {
            return null;
         }
         return Localization.getString(StrCat.LegendaryNames, LEGENDARIES[effect]);
      } // end getLegendaryEffectName
      
      public string getLegendaryEffectDesc()
      {
            // Reads LEGENDARIES[effect] with no check. Effect 0 gives the "EffectDesc" entry, and
            // an out-of-range value loaded from XML would throw.
            return Localization.getString(StrCat.LegendaryDescs, LEGENDARIES[effect]);
      } // end getLegendaryEffectDesc
      
      public bool hasLegendaryEffect(string name)
      {
         // The effect > 0 guard means "EffectDesc" never matches. Names are compared exactly with
         // string.CompareTo.
         return effect > 0 && LEGENDARIES[effect].CompareTo(name) == 0;
      } // end hasLegendaryEffect
      
      public void setLegendaryEffect(string name)
      {
         // A null or unknown name leaves eff at 0, which clears any existing effect. The search
         // starts at 1 so the placeholder can't be chosen. For example, "Boomerang" stores 11 and
         // "Instant Elf" stores 15.
         int eff = 0;
         if (name != null)
         {
            for (int i = 1; i < LEGENDARIES.Length; i++)
            {
               if (LEGENDARIES[i].CompareTo(name) == 0)
               {
                  eff = i;
                  break;
               }
            }
         }
         effect = eff;
      } // end setLegendaryEffect
      
      public int getCooldown()
      {
         return cooldown;
      } // end getCooldown
      
      public void setCooldown(int cooldown)
      {
         // Negative input is clamped, so setCooldown(-3) stores 0 and setCooldown(5) stores 5.
         this.cooldown = cooldown >= 0 ? cooldown : 0;
      } // end setCooldown
      
      /**
       * creates a weapon list with only one occurence of each weapon.
       * @return the weapon list.
       */
      public static XMLTree createWeaponList()
      {
         // The list root carries a probability of 24 for the whole list. Each weapon below becomes
         // one child element, added in source order.
         XMLTree list = new XMLTree("<list name=\"Weapon list\" probability=\"24\"/>");
         Weapon weapon = null;

         weapon = new Weapon();
         weapon.setName("Dagger");
         // 10*39 + 0 = 390, and the Talon and Hatchet below use 392 and 394. The main-hand and
         // off-hand indices are separate numbering from this item image index.
         weapon.setImageIndex(10*39 + 0);
         weapon.setMainHandImage(0);
         weapon.setOffhandImage(1);
         weapon.setDamage(new Damage("D3+1"));
         weapon.setProbability(10);
         weapon.setSize(1, 2);
         // setProperties takes the value as given. Entries with the same role reuse the same
         // values.
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.ONE_HANDED | Weapon.PIERCING);
         weapon.setBaseCost(25);
         weapon.setMaxParryModifier(2);
         // The weapon is serialized at once, so the entry is a snapshot. Replacing the weapon
         // variable afterwards does not affect the list.
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Talon");
         weapon.setImageIndex(10*39 + 2);
         weapon.setMainHandImage(2);
         weapon.setOffhandImage(3);
         weapon.setDamage(new Damage("D3+1"));
         weapon.setProbability(1);
         weapon.setSize(1, 2);
         weapon.setProperties(8757772288L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.ONE_HANDED | Weapon.PIERCING);
         weapon.setBaseCost(50);
         weapon.setMaxParryModifier(3);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Hatchet");
         weapon.setImageIndex(10*39 + 4);
         weapon.setMainHandImage(4);
         weapon.setOffhandImage(5);
         weapon.setDamage(new Damage("D3+1"));
         weapon.setProbability(5);
         weapon.setSize(1, 2);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.THROWN | Weapon.SMALL | Weapon.ONE_HANDED | Weapon.CRUSHING);
         weapon.setBaseCost(25);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Sword");
         // 00 is simply the integer 0, the same as the literal used by the other entries.
         weapon.setImageIndex(00);
         weapon.setMainHandImage(10);
         weapon.setOffhandImage(11);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(10);
         weapon.setSize(1, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.SLASHING);
         weapon.setBaseCost(75);
         weapon.setMaxParryModifier(2);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Claw");
         weapon.setImageIndex(2);
         weapon.setMainHandImage(12);
         weapon.setOffhandImage(13);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(1);
         weapon.setSize(1, 3);
         weapon.setProperties(8757772288L);
         // The Claw sets both SMALL and MEDIUM. This is the case getLootTipString prints as
         // Small/Medium.
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.PIERCING);
         weapon.setBaseCost(100);
         weapon.setMaxParryModifier(3);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Axe");
         weapon.setImageIndex(4);
         weapon.setMainHandImage(14);
         weapon.setOffhandImage(15);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(10);
         weapon.setSize(1, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING);
         weapon.setBaseCost(50);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Club");
         weapon.setImageIndex(6);
         weapon.setMainHandImage(16);
         weapon.setOffhandImage(17);
         weapon.setDamage(new Damage("D3"));
         weapon.setProbability(10);
         weapon.setSize(1, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING);
         weapon.setBaseCost(10);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Mace");
         weapon.setImageIndex(8);
         weapon.setMainHandImage(18);
         weapon.setOffhandImage(19);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(10);
         weapon.setSize(1, 3);
         weapon.setProperties(167837696L);
         // No setMaxParryModifier call leaves it at 0, so the XML entry has no maxparrymod
         // attribute and the loot tip has no parry line.
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Hammer");
         weapon.setImageIndex(10);
         weapon.setMainHandImage(20);
         weapon.setOffhandImage(21);
         weapon.setDamage(new Damage("D6+1"));
         weapon.setProbability(5);
         weapon.setSize(1, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setBaseCost(100);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Flail");
         weapon.setImageIndex(12);
         weapon.setMainHandImage(22);
         weapon.setOffhandImage(23);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(5);
         weapon.setSize(1, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.FLAILING);
         weapon.setBaseCost(75);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Branch");
         weapon.setImageIndex(14);
         weapon.setMainHandImage(24);
         // No off-hand image is set, so offhandimage="-1" is written. The bows and other
         // two-handed weapons below do the same.
         weapon.setDamage(new Damage("D2"));
         weapon.setProbability(5);
         weapon.setSize(1, 3);
         weapon.setProperties(134283264L);
         // RANGED without MELEE, so the loot tip reads "Medium/Ranged". USES_ARROWS is what lets
         // arrowsMatch accept arrows for it.
         weapon.setAttributes(Weapon.RANGED | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.USES_ARROWS);
         weapon.setBaseCost(20);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Bow");
         weapon.setImageIndex(16);
         weapon.setMainHandImage(26);
         weapon.setDamage(new Damage("D3"));
         weapon.setProbability(10);
         weapon.setSize(1, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.RANGED | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.USES_ARROWS);
         weapon.setBaseCost(40);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Recurve");
         weapon.setImageIndex(18);
         weapon.setMainHandImage(28);
         weapon.setDamage(new Damage("D3+1"));
         weapon.setProbability(2);
         weapon.setSize(1, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.RANGED | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.USES_ARROWS);
         weapon.setBaseCost(60);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Mangler");
         weapon.setImageIndex(16);
         weapon.setMainHandImage(40);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(3);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.DURABLE | Weapon.SLASHING);
         weapon.setBaseCost(100);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Chopper");
         weapon.setImageIndex(18);
         weapon.setMainHandImage(41);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(3);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setBaseCost(75);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Crusher");
         weapon.setImageIndex(20);
         weapon.setMainHandImage(42);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(3);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setBaseCost(75);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Digger");
         weapon.setImageIndex(22);
         weapon.setMainHandImage(43);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(5);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.DURABLE | Weapon.PIERCING | Weapon.DIGGER);
         weapon.setBaseCost(75);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Spear");
         weapon.setImageIndex(24);
         weapon.setMainHandImage(44);
         weapon.setDamage(new Damage("D6+1"));
         weapon.setProbability(5);
         weapon.setSize(2, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.THROWN | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.PIERCING | Weapon.POLEARM);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Staff");
         weapon.setImageIndex(26);
         weapon.setMainHandImage(45);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(10);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM);
         weapon.setBaseCost(25);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Crossbow");
         weapon.setImageIndex(28);
         weapon.setMainHandImage(46);
         weapon.setDamage(new Damage("2D3"));
         weapon.setProbability(5);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         // SLOW is one of the specials, so the Crossbow's tooltip gets a "Slow" special line. The
         // Repeater below lacks it.
         weapon.setAttributes(Weapon.RANGED | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.SLOW | Weapon.USES_BOLTS);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Repeater");
         weapon.setImageIndex(30);
         weapon.setMainHandImage(48);
         weapon.setDamage(new Damage("2D3"));
         weapon.setProbability(1);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.RANGED | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.USES_BOLTS);
         weapon.setBaseCost(100);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Rock");
         // Throwing weapons set no hand images, so both stay -1. THROWN alone gives no size word
         // in the loot tip.
         weapon.setImageIndex(768);
         weapon.setDamage(new Damage("1"));
         weapon.setProbability(75);
         weapon.setSize(1, 1);
         weapon.setProperties(33554432L);
         weapon.setAttributes(Weapon.THROWN);
         weapon.setBaseCost(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Throwing Knife");
         weapon.setImageIndex(388);
         weapon.setDamage(new Damage("D3"));
         weapon.setProbability(10);
         weapon.setSize(1, 2);
         weapon.setProperties(33619968L);
         weapon.setAttributes(Weapon.THROWN);
         weapon.setBaseCost(10);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Throwing Star");
         weapon.setImageIndex(769);
         weapon.setDamage(new Damage("D3"));
         weapon.setProbability(2);
         weapon.setSize(1, 1);
         weapon.setProperties(33619968L);
         weapon.setAttributes(Weapon.THROWN);
         weapon.setBaseCost(20);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         /* - - - SPECIAL - - - */

         weapon = new Weapon();
         // The Fine variants mostly repeat their base entry with DURABLE added, a different
         // probability and a higher cost.
         weapon.setName("Fine Dagger");
         weapon.setImageIndex(10*39 + 0);
         weapon.setMainHandImage(0);
         weapon.setOffhandImage(1);
         weapon.setDamage(new Damage("D3+1"));
         weapon.setProbability(2);
         weapon.setSize(1, 2);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.ONE_HANDED | Weapon.DURABLE | Weapon.PIERCING);
         weapon.setBaseCost(35);
         weapon.setMaxParryModifier(2);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Talon");
         weapon.setImageIndex(10*39 + 2);
         weapon.setMainHandImage(2);
         weapon.setOffhandImage(3);
         weapon.setDamage(new Damage("D3+1"));
         // Probability 0 entries are still written to the list, with probability 0 recorded in
         // their XML.
         weapon.setProbability(0);
         weapon.setSize(1, 2);
         weapon.setProperties(8757772288L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.ONE_HANDED | Weapon.DURABLE | Weapon.PIERCING);
         weapon.setBaseCost(70);
         weapon.setMaxParryModifier(3);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Hatchet");
         weapon.setImageIndex(10*39 + 4);
         weapon.setMainHandImage(4);
         weapon.setOffhandImage(5);
         weapon.setDamage(new Damage("D3+1"));
         weapon.setProbability(1);
         weapon.setSize(1, 2);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.THROWN | Weapon.SMALL | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setBaseCost(35);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Sword");
         weapon.setImageIndex(00);
         weapon.setMainHandImage(10);
         weapon.setOffhandImage(11);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(2);
         weapon.setSize(1, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.DURABLE | Weapon.SLASHING);
         weapon.setBaseCost(105);
         weapon.setMaxParryModifier(2);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Claw");
         weapon.setImageIndex(2);
         weapon.setMainHandImage(12);
         weapon.setOffhandImage(13);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(0);
         weapon.setSize(1, 3);
         weapon.setProperties(8757772288L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.DURABLE | Weapon.PIERCING);
         weapon.setBaseCost(140);
         weapon.setMaxParryModifier(3);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Axe");
         weapon.setImageIndex(4);
         weapon.setMainHandImage(14);
         weapon.setOffhandImage(15);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(2);
         weapon.setSize(1, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setBaseCost(70);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Club");
         weapon.setImageIndex(6);
         weapon.setMainHandImage(16);
         weapon.setOffhandImage(17);
         weapon.setDamage(new Damage("D3"));
         weapon.setProbability(4);
         weapon.setSize(1, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setBaseCost(15);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Mace");
         weapon.setImageIndex(8);
         weapon.setMainHandImage(18);
         weapon.setOffhandImage(19);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(2);
         weapon.setSize(1, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setBaseCost(70);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Hammer");
         weapon.setImageIndex(10);
         weapon.setMainHandImage(20);
         weapon.setOffhandImage(21);
         weapon.setDamage(new Damage("D6+1"));
         weapon.setProbability(1);
         weapon.setSize(1, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setBaseCost(140);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Flail");
         weapon.setImageIndex(12);
         weapon.setMainHandImage(22);
         weapon.setOffhandImage(23);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(1);
         weapon.setSize(1, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE | Weapon.FLAILING);
         weapon.setBaseCost(105);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Branch");
         weapon.setImageIndex(14);
         weapon.setMainHandImage(24);
         weapon.setDamage(new Damage("D2"));
         weapon.setProbability(2);
         weapon.setSize(1, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.RANGED | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.DURABLE | Weapon.USES_ARROWS);
         weapon.setBaseCost(30);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Bow");
         weapon.setImageIndex(16);
         weapon.setMainHandImage(26);
         weapon.setDamage(new Damage("D3"));
         weapon.setProbability(2);
         weapon.setSize(1, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.RANGED | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.DURABLE | Weapon.USES_ARROWS);
         weapon.setBaseCost(55);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Recurve");
         weapon.setImageIndex(18);
         weapon.setMainHandImage(28);
         weapon.setDamage(new Damage("D3+1"));
         weapon.setProbability(0);
         weapon.setSize(1, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.RANGED | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.DURABLE | Weapon.USES_ARROWS);
         weapon.setBaseCost(80);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Mangler");
         weapon.setImageIndex(16);
         weapon.setMainHandImage(40);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.DURABLE | Weapon.SLASHING);
         weapon.setBaseCost(140);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Chopper");
         weapon.setImageIndex(18);
         weapon.setMainHandImage(41);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setBaseCost(105);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Crusher");
         weapon.setImageIndex(20);
         weapon.setMainHandImage(42);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setBaseCost(105);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Digger");
         weapon.setImageIndex(22);
         weapon.setMainHandImage(43);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(1);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.DURABLE | Weapon.PIERCING | Weapon.DIGGER);
         weapon.setBaseCost(105);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Spear");
         weapon.setImageIndex(24);
         weapon.setMainHandImage(44);
         weapon.setDamage(new Damage("D6+1"));
         weapon.setProbability(1);
         weapon.setSize(2, 3);
         weapon.setProperties(167837696L);
         weapon.setAttributes(Weapon.MELEE | Weapon.THROWN | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.PIERCING | Weapon.POLEARM);
         weapon.setBaseCost(70);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Staff");
         weapon.setImageIndex(26);
         weapon.setMainHandImage(45);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(2);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM);
         weapon.setBaseCost(35);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Crossbow");
         weapon.setImageIndex(28);
         weapon.setMainHandImage(46);
         weapon.setDamage(new Damage("2D3"));
         weapon.setProbability(1);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.RANGED | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.DURABLE | Weapon.SLOW | Weapon.USES_BOLTS);
         weapon.setBaseCost(70);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Repeater");
         weapon.setImageIndex(30);
         weapon.setMainHandImage(48);
         weapon.setDamage(new Damage("2D3"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.RANGED | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.DURABLE | Weapon.USES_BOLTS);
         weapon.setBaseCost(140);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Wizard Staff");
         weapon.setImageIndex(32);
         weapon.setMainHandImage(50);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         // FLAMING_ORB makes getImbuedSpell return the flaming spell value for this staff. The
         // numbered Wizard Staff entries each carry one orb bit in declaration order.
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM | Weapon.FLAMING_ORB);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         // Identical to "Wizard Staff" apart from the name, so both carry the same FLAMING_ORB
         // spell.
         weapon.setName("Wizard Staff 0");
         weapon.setImageIndex(32);
         weapon.setMainHandImage(50);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM | Weapon.FLAMING_ORB);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Wizard Staff 1");
         weapon.setImageIndex(34);
         weapon.setMainHandImage(51);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM | Weapon.FROZEN_ORB);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Wizard Staff 2");
         weapon.setImageIndex(36);
         weapon.setMainHandImage(52);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM | Weapon.ELECTRIC_ORB);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Wizard Staff 3");
         weapon.setImageIndex(38);
         weapon.setMainHandImage(53);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM | Weapon.VENOMOUS_ORB);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Wizard Staff 4");
         weapon.setImageIndex(40);
         weapon.setMainHandImage(54);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM | Weapon.VIRULENT_ORB);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Wizard Staff 5");
         weapon.setImageIndex(42);
         weapon.setMainHandImage(55);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134283264L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM | Weapon.RELEASE_SOUL);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         // These six staffs are added only when Singletons.THE_HOARD is set. They have no orb bit,
         // so getImbuedSpell returns 0 for them.
         if (Singletons.THE_HOARD)
         {
            weapon = new Weapon();
            weapon.setName("Celestial Staff");
            weapon.setImageIndex(44);
            weapon.setMainHandImage(56);
            weapon.setDamage(new Damage("D6"));
            weapon.setProbability(0);
            weapon.setSize(2, 3);
            weapon.setProperties(134283264L);
            weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM);
            weapon.setBaseCost(50);
            list.getRoot().addChild(weapon.toXMLTree().getRoot());

            weapon = new Weapon();
            weapon.setName("Draconic Staff");
            weapon.setImageIndex(46);
            weapon.setMainHandImage(57);
            weapon.setDamage(new Damage("D6"));
            weapon.setProbability(0);
            weapon.setSize(2, 3);
            weapon.setProperties(134283264L);
            weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM);
            weapon.setBaseCost(50);
            list.getRoot().addChild(weapon.toXMLTree().getRoot());

            weapon = new Weapon();
            weapon.setName("Infernal Staff");
            weapon.setImageIndex(48);
            weapon.setMainHandImage(58);
            weapon.setDamage(new Damage("D6"));
            weapon.setProbability(0);
            weapon.setSize(2, 3);
            weapon.setProperties(134283264L);
            weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM);
            weapon.setBaseCost(50);
            list.getRoot().addChild(weapon.toXMLTree().getRoot());

            weapon = new Weapon();
            weapon.setName("Arcane Staff");
            weapon.setImageIndex(50);
            weapon.setMainHandImage(59);
            weapon.setDamage(new Damage("D6"));
            weapon.setProbability(0);
            weapon.setSize(2, 3);
            weapon.setProperties(134283264L);
            weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM);
            weapon.setBaseCost(50);
            list.getRoot().addChild(weapon.toXMLTree().getRoot());

            weapon = new Weapon();
            weapon.setName("Bestial Staff");
            weapon.setImageIndex(52);
            weapon.setMainHandImage(60);
            weapon.setDamage(new Damage("D6"));
            weapon.setProbability(0);
            weapon.setSize(2, 3);
            weapon.setProperties(134283264L);
            weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM);
            weapon.setBaseCost(50);
            list.getRoot().addChild(weapon.toXMLTree().getRoot());

            weapon = new Weapon();
            weapon.setName("Abyssal Staff");
            weapon.setImageIndex(54);
            weapon.setMainHandImage(61);
            weapon.setDamage(new Damage("D6"));
            weapon.setProbability(0);
            weapon.setSize(2, 3);
            weapon.setProperties(134283264L);
            weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM);
            weapon.setBaseCost(50);
            list.getRoot().addChild(weapon.toXMLTree().getRoot());
         }
         weapon = new Weapon();
         weapon.setName("Fine Throwing Knife");
         weapon.setImageIndex(388);
         weapon.setDamage(new Damage("D3"));
         weapon.setProbability(0);
         weapon.setSize(1, 2);
         weapon.setProperties(33619968L);
         weapon.setAttributes(Weapon.THROWN | Weapon.DURABLE);
         weapon.setBaseCost(15);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Fine Throwing Star");
         weapon.setImageIndex(769);
         weapon.setDamage(new Damage("D3"));
         weapon.setProbability(0);
         weapon.setSize(1, 1);
         weapon.setProperties(33619968L);
         weapon.setAttributes(Weapon.THROWN | Weapon.DURABLE);
         weapon.setBaseCost(30);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Gifin's Claw");
         weapon.setImageIndex(20);
         weapon.setMainHandImage(30);
         weapon.setOffhandImage(31);
         weapon.setDamage(new Damage("D6+1"));
         weapon.setProbability(0);
         weapon.setSize(1, 3);
         weapon.setProperties(8757776384L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.DURABLE | Weapon.PIERCING);
         // Named weapons get an enchant value directly. isEnchanted is then true, and once
         // identified, getLocalizedName builds the enchant name from it.
         weapon.setEnchant(16778240L);
         weapon.setBaseCost(140);
         weapon.setMaxParryModifier(3);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Gareth's Axe");
         weapon.setImageIndex(22);
         weapon.setMainHandImage(32);
         weapon.setOffhandImage(33);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(0);
         weapon.setSize(1, 3);
         weapon.setProperties(167841792L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setEnchant(150994944L);
         weapon.setBaseCost(70);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Dawid's Hammer");
         weapon.setImageIndex(24);
         weapon.setMainHandImage(34);
         weapon.setOffhandImage(35);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(0);
         weapon.setSize(1, 3);
         weapon.setProperties(167841792L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setEnchant(134217736L);
         weapon.setBaseCost(140);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Royal Mace");
         weapon.setImageIndex(26);
         weapon.setMainHandImage(36);
         weapon.setOffhandImage(37);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(0);
         weapon.setSize(1, 3);
         weapon.setProperties(167841792L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CONDUIT | Weapon.CRUSHING | Weapon.DURABLE);
         weapon.setEnchant(402653199L);
         weapon.setBaseCost(100);
         weapon.setMaxParryModifier(1);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Satyr's Sting");
         weapon.setImageIndex(28);
         weapon.setMainHandImage(70);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(0);
         weapon.setSize(1, 3);
         weapon.setProperties(134287360L);
         weapon.setAttributes(Weapon.RANGED | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.DURABLE | Weapon.USES_ARROWS);
         weapon.setEnchant(134217729L);
         weapon.setBaseCost(140);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Logar's Blade");
         weapon.setImageIndex(96);
         weapon.setMainHandImage(71);
         weapon.setDamage(new Damage("2D6"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134287360L);
         weapon.setAttributes(Weapon.MELEE | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.CRUSHING | Weapon.DURABLE | Weapon.SLASHING);
         weapon.setEnchant(134217736L);
         weapon.setBaseCost(140);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Altren's Kiss");
         weapon.setImageIndex(98);
         weapon.setMainHandImage(72);
         weapon.setDamage(new Damage("D6+D3"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134287360L);
         weapon.setAttributes(Weapon.RANGED | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.DURABLE | Weapon.USES_BOLTS);
         weapon.setEnchant(134217729L);
         weapon.setBaseCost(140);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Staff of the Trickster");
         weapon.setImageIndex(56);
         weapon.setMainHandImage(62);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134287360L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM | Weapon.VIRULENT_ORB);
         weapon.setEnchant(335544324L);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Staff of the Archmage");
         weapon.setImageIndex(58);
         weapon.setMainHandImage(63);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134287360L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM | Weapon.FLAMING_ORB);
         weapon.setEnchant(268435462L);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         weapon.setName("Staff of the Ice Queen");
         weapon.setImageIndex(60);
         weapon.setMainHandImage(64);
         weapon.setDamage(new Damage("D6"));
         weapon.setProbability(0);
         weapon.setSize(2, 3);
         weapon.setProperties(134287360L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.CONDUIT | Weapon.POLEARM | Weapon.FROZEN_ORB);
         weapon.setEnchant(285212676L);
         weapon.setBaseCost(50);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         weapon = new Weapon();
         // "Death Star" has an enchant but is excluded by name from enchant naming in
         // getLocalizedName.
         weapon.setName("Death Star");
         weapon.setImageIndex(801);
         weapon.setDamage(new Damage("D3+1"));
         weapon.setProbability(0);
         weapon.setSize(1, 1);
         weapon.setProperties(33619968L);
         weapon.setAttributes(Weapon.THROWN | Weapon.DURABLE);
         weapon.setBaseCost(30);
         weapon.setEnchant(4194304L);
         list.getRoot().addChild(weapon.toXMLTree().getRoot());

         // Added only when Singletons.THE_HOARD is set. These entries come blessed, identified and
         // unbreakable, and carry a legendary effect.
         if (Singletons.THE_HOARD)
         {
            weapon = new Weapon();
            weapon.setName("Torquemada");
            weapon.setImageIndex(102);
            weapon.setMainHandImage(74);
            weapon.setDamage(new Damage("2D3"));
            weapon.setProbability(0);
            weapon.setSize(2, 3);
            weapon.setProperties(134287360L);
            weapon.setAttributes(Weapon.RANGED | Weapon.LARGE | Weapon.TWO_HANDED | Weapon.SLOW | Weapon.USES_BOLTS);
            weapon.setBaseCost(40);
            list.getRoot().addChild(weapon.toXMLTree().getRoot());

            weapon = new Weapon();
            weapon.setName("Boomerax");
            weapon.setImageIndex(516);
            weapon.setMainHandImage(6);
            weapon.setOffhandImage(7);
            weapon.setDamage(new Damage("D6"));
            weapon.setProbability(0);
            weapon.setSize(1, 2);
            weapon.setProperties(167776256L);
            weapon.setAttributes(Weapon.MELEE | Weapon.THROWN | Weapon.SMALL | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
            weapon.setEnchant(134217737L);
            weapon.setBaseCost(75);
            weapon.setMaxParryModifier(1);
            weapon.setBlessed(true);
            weapon.setIdentified(true);
            weapon.setUnbreakable(true);
            // The string must match a LEGENDARIES entry exactly, or setLegendaryEffect stores 0
            // and the effect is lost. "Boomerang" is index 11.
            weapon.setLegendaryEffect("Boomerang");
            list.getRoot().addChild(weapon.toXMLTree().getRoot());

            weapon = new Weapon();
            weapon.setName("Ghoulbane");
            weapon.setImageIndex(517);
            weapon.setMainHandImage(8);
            weapon.setOffhandImage(9);
            // This Damage constructor takes a second integer argument alongside the expression.
            // Several creature weapons below use the same form.
            weapon.setDamage(new Damage("D3+1", 64));
            weapon.setProbability(0);
            weapon.setSize(1, 2);
            weapon.setProperties(167776256L);
            weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.ONE_HANDED | Weapon.DURABLE | Weapon.PIERCING);
            weapon.setEnchant(67108873L);
            weapon.setBaseCost(50);
            weapon.setMaxParryModifier(1);
            weapon.setBlessed(true);
            weapon.setIdentified(true);
            weapon.setUnbreakable(true);
            weapon.setLegendaryEffect("Holy Wrath");
            list.getRoot().addChild(weapon.toXMLTree().getRoot());

            weapon = new Weapon();
            weapon.setName("G'awdmer");
            weapon.setImageIndex(30);
            weapon.setMainHandImage(38);
            weapon.setOffhandImage(39);
            weapon.setDamage(new Damage("D6+D3", 8));
            weapon.setProbability(0);
            weapon.setSize(1, 3);
            weapon.setProperties(167776256L);
            weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
            weapon.setEnchant(35651592L);
            weapon.setBaseCost(150);
            weapon.setMaxParryModifier(1);
            weapon.setBlessed(true);
            weapon.setIdentified(true);
            weapon.setUnbreakable(true);
            weapon.setLegendaryEffect("Chainspark");
            list.getRoot().addChild(weapon.toXMLTree().getRoot());

            weapon = new Weapon();
            weapon.setName("Bloodletter");
            weapon.setImageIndex(31);
            weapon.setMainHandImage(90);
            weapon.setOffhandImage(91);
            weapon.setDamage(new Damage("D6"));
            // No setProbability call, unlike the other catalogue entries. The probability stays at
            // the Item default.
            weapon.setSize(1, 3);
            weapon.setProperties(167776256L);
            weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.CRUSHING | Weapon.DURABLE);
            weapon.setEnchant(134217737L);
            weapon.setBaseCost(70);
            weapon.setMaxParryModifier(1);
            weapon.setBlessed(true);
            weapon.setIdentified(true);
            weapon.setUnbreakable(true);
            weapon.setLegendaryEffect("Gaping Wound");
            list.getRoot().addChild(weapon.toXMLTree().getRoot());

            weapon = new Weapon();
            weapon.setName("Wolfsbane");
            weapon.setImageIndex(112);
            weapon.setMainHandImage(75);
            weapon.setDamage(new Damage("D3+1"));
            weapon.setSize(2, 3);
            weapon.setProperties(134221824L);
            weapon.setAttributes(Weapon.RANGED | Weapon.MEDIUM | Weapon.TWO_HANDED | Weapon.DURABLE | Weapon.USES_BOLTS);
            weapon.setEnchant(167772161L);
            weapon.setBaseCost(80);
            weapon.setBlessed(true);
            weapon.setIdentified(true);
            weapon.setUnbreakable(true);
            weapon.setLegendaryEffect("Instant Elf");
            list.getRoot().addChild(weapon.toXMLTree().getRoot());

         }   // end of Hoard
			// The returned tree holds only serialized copies. None of the Weapon objects built
			// above are kept.
			return(list);
		} // end createWeaponList

      /**
       * creates a fist.
       */
      public static Weapon createFist()
      {
         // No attributes are set, so every isX test is false, including isMelee. The image indices
         // stay at -1.
         Weapon weapon = new Weapon();
         weapon.setName("Fist");
         weapon.setDamage(new Damage("1"));
         weapon.setProperties(134225920L);
         return weapon;
      } // end createFist

      /**
       * creates a stone.
       */
      public static Weapon createStone()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Stone");
         weapon.setDamage(new Damage("D3+1"));
         weapon.setProperties(134225920L);
         // MELEE | SMALL with no hand flag. A two-hand multiplier can never apply to it.
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL);
         return weapon;
      } // end createStone

		/// <summary>
		/// The creature weapon factories set no hand flags and no images. Their behaviour comes
		/// from attributes, damage and, for some, an enchant.
		/// </summary>
		public static Weapon createBarbedWhip()
		{
			Weapon weapon = new Weapon();
         weapon.setName("Barbed Whip");
         weapon.setDamage(new Damage("D6"));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.POLEARM | Weapon.SERRATED);
         return weapon;
		} // end createBarbedWhip

      public static Weapon createSerratedArm()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Serrated Arm");
         weapon.setDamage(new Damage("D6"));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.CONDUIT | Weapon.POLEARM | Weapon.SERRATED);
         return weapon;
      } // end createSerratedArm
      
      public static Weapon createSerratedClaw()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Serrated Claw");
         weapon.setDamage(new Damage("D6"));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.SERRATED);
         return weapon;
      } // end createSerratedClaw
      
      public static Weapon createMassiveClaw()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Massive Claw");
         weapon.setDamage(new Damage("D6"));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.SLASHING);
         return weapon;
      } // end createMassiveClaw
      
      public static Weapon createCorrosiveBite()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Corrosive Bite");
         weapon.setDamage(new Damage("D3", 2049));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.CRUSHING);
         return weapon;
      } // end createCorrosiveBite
      
      public static Weapon createFerociousBite()
      {
         Weapon weapon = new Weapon();
         // getStaticWeapon matches this exact spelling, so a lookup with a different spelling of
         // the name finds nothing.
         weapon.setName("Ferocius Bite");
         weapon.setDamage(new Damage("D6", 1));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.CRUSHING);
         return weapon;
      } // end createFerociousBite
      
      public static Weapon createSpectralBite()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Spectral Bite");
         weapon.setDamage(new Damage("D6", 64));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.CRUSHING);
         return weapon;
      } // end createSpectralBite
      
      public static Weapon createInfectiousBite()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Infectious Bite");
         weapon.setDamage(new Damage("D3+1", 33));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.CRUSHING);
         return weapon;
      } // end createInfectiousBite
      
      public static Weapon createVampiricBite()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Vampiric Bite");
         weapon.setDamage(new Damage("D3", 257));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.FLAILING);
         return weapon;
      } // end createVampiricBite
      
      public static Weapon createVenomousBite()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Venomous Bite");
         weapon.setDamage(new Damage("D3+1", 17));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.CRUSHING);
         return weapon;
      } // end createVenomousBite
      
      public static Weapon createViciousBite()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Vicious Bite");
         weapon.setDamage(new Damage("D3+1", 1));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.CRUSHING);
         return weapon;
      } // end createViciousBite
      
      public static Weapon createSkitteringBite()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Skittering Bite");
         weapon.setDamage(new Damage("1", 49));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.PIERCING);
         return weapon;
      } // end createSkitteringBite
      
      public static Weapon createFireBreath()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Fire Breath");
         weapon.setDamage(new Damage("D6", 2));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL);
         return weapon;
      } // end createFireBreath
      
      public static Weapon createFrostBreath()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Frost Breath");
         weapon.setDamage(new Damage("D6", 4));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL);
         return weapon;
      } // end createFrostBreath
      
      public static Weapon createGhostlyTouch()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Ghostly Touch");
         weapon.setDamage(new Damage("D6", 64));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.SMALL | Weapon.CONDUIT);
         return weapon;
      } // end createGhostlyTouch
      
      public static Weapon createGiantTentacle()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Giant Tentacle");
         weapon.setDamage(new Damage("D6"));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.LARGE | Weapon.CRUSHING | Weapon.POLEARM | Weapon.SERRATED);
         // The same enchant value is used by Giant Claw below. isEnchanted is true for both.
         weapon.setEnchant(512L);
         return weapon;
      } // end createGiantTentacle
      
      public static Weapon createGiantClaw()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Giant Claw");
         weapon.setDamage(new Damage("D6"));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.LARGE | Weapon.CRUSHING | Weapon.POLEARM | Weapon.SERRATED);
         weapon.setEnchant(512L);
         return weapon;
      } // end createGiantClaw

      public static Weapon createVenomousBranch()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Venomous Branch");
         weapon.setDamage(new Damage("D6", 16));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.CRUSHING);
         return weapon;
      } // end createVenomousBranch
      
      public static Weapon createVirulentFist()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Virulent Fist");
         weapon.setDamage(new Damage("D6", 32));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.CRUSHING);
         return weapon;
      } // end createVirulentFist
      
      public static Weapon createElectricFist()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Electric Fist");
         weapon.setDamage(new Damage("D6", 8));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.CRUSHING);
         return weapon;
      } // end createElectricFist
      
      public static Weapon createFlamingFist()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Flaming Fist");
         weapon.setDamage(new Damage("D6", 2));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.CRUSHING);
         return weapon;
      } // end createFlamingFist
      
      public static Weapon createFrozenFist()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Frozen Fist");
         weapon.setDamage(new Damage("D6", 4));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.CRUSHING);
         return weapon;
      } // end createFrozenFist

      public static Weapon createTimewornBlade()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Timeworn Blade");
         weapon.setDamage(new Damage("D6", 64));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.ONE_HANDED | Weapon.SLASHING);
         // Timeworn Blade and Divine Fist share this enchant value. Their stat getters return 1
         // when a tested bit is set, since neither is two-handed.
         weapon.setEnchant(150994952L);
         return weapon;
      } // end createTimewornBlade
      
      public static Weapon createDivineFist()
      {
         Weapon weapon = new Weapon();
         weapon.setName("Divine Fist");
         weapon.setDamage(new Damage("D6", 64));
         weapon.setProperties(134225920L);
         weapon.setAttributes(Weapon.MELEE | Weapon.MEDIUM | Weapon.CRUSHING);
         weapon.setEnchant(150994952L);
         return weapon;
      } // createDivineFist
      
		/**
		 * @see Item#getStaticItem
		 */
		public static Weapon getStaticWeapon(String name)
		{
			// A null name returns null straight away. Otherwise the name is compared with each
			// static weapon in turn using string.CompareTo, and the first exact match returns the
			// shared instance. "Fist" is not checked, so it returns null.
			if(name != null)
			{
				if(name.CompareTo(STONE.getName()) == 0)
				{
					return(STONE);
				}
				if(name.CompareTo(BARBED_WHIP.getName()) == 0)
				{
					return(BARBED_WHIP);
				}
				if(name.CompareTo(SERRATED_ARM.getName()) == 0)
				{
					return (SERRATED_ARM);
				}
				if(name.CompareTo(SERRATED_CLAW.getName()) == 0)
				{
					return (SERRATED_CLAW);
				}
				if(name.CompareTo(MASSIVE_CLAW.getName()) == 0)
				{
					return (MASSIVE_CLAW);
				}
				if(name.CompareTo(CORROSIVE_BITE.getName()) == 0)
				{
					return(CORROSIVE_BITE);
				}
				if(name.CompareTo(FEROCIOUS_BITE.getName()) == 0)
				{
					return(FEROCIOUS_BITE);
				}
				if(name.CompareTo(SPECTRAL_BITE.getName()) == 0)
				{
					return(SPECTRAL_BITE);
				}
				if(name.CompareTo(INFECTIOUS_BITE.getName()) == 0)
				{
					return(INFECTIOUS_BITE);
				}
            if(name.CompareTo(VAMPIRIC_BITE.getName()) == 0)
            {
               return(VAMPIRIC_BITE);
            }
            if(name.CompareTo(VENOMOUS_BITE.getName()) == 0)
            {
               return(VENOMOUS_BITE);
            }
            if(name.CompareTo(VICIOUS_BITE.getName()) == 0)
				{
					return(VICIOUS_BITE);
				}
            if(name.CompareTo(SKITTERING_BITE.getName()) == 0)
            {
               return(SKITTERING_BITE);
            }
            if(name.CompareTo(FIRE_BREATH.getName()) == 0)
            {
               return(FIRE_BREATH);
            }
            if(name.CompareTo(FROST_BREATH.getName()) == 0)
            {
               return(FROST_BREATH);
            }
            if(name.CompareTo(GHOSTLY_TOUCH.getName()) == 0)
				{
					return(GHOSTLY_TOUCH);
				}
            if(name.CompareTo(GIANT_TENTACLE.getName()) == 0)
            {
               return(GIANT_TENTACLE);
            }
            if(name.CompareTo(GIANT_CLAW.getName()) == 0)
            {
               return(GIANT_CLAW);
            }
            if(name.CompareTo(VENOMOUS_BRANCH.getName()) == 0)
            {
               return(VENOMOUS_BRANCH);
            }
            if(name.CompareTo(VIRULENT_FIST.getName()) == 0)
            {
               return(VIRULENT_FIST);
            }
            if(name.CompareTo(ELECTRIC_FIST.getName()) == 0)
            {
               return(ELECTRIC_FIST);
            }
            if(name.CompareTo(FLAMING_FIST.getName()) == 0)
            {
               return(FLAMING_FIST);
            }
            if(name.CompareTo(FROZEN_FIST.getName()) == 0)
            {
               return(FROZEN_FIST);
            }
            if(name.CompareTo(TIMEWORN_BLADE.getName()) == 0)
            {
               return(TIMEWORN_BLADE);
            }
            if(name.CompareTo(DIVINE_FIST.getName()) == 0)
            {
               return(DIVINE_FIST);
            }
         }
         // Reached for null and for any name not matched above.
         return(null);
      } // end getStaticWeapon
   }
}
