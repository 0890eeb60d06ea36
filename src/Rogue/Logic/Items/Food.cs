/*
 * Models food and drink items. Each one restores hunger and thirst through dice-based Regen values
 * and can hold several uses, such as bites or sips. consume is the main path. For the player it
 * first writes log text and applies effects chosen by the item's name, and several of those cases
 * return early. For any creature it then adjusts hunger and thirst and decrements the use counter,
 * returning true once the item is used up. Items are saved and loaded as XML with four extra
 * attributes. createFoodList builds the item catalog by configuring one Food per entry and
 * serializing it. stacksWith and combine merge partial stacks of the same multi-use item.
 */
using System;
using Rogue.Logic.Creatures;
using Rogue.Logic.Knowledge;
using Jaldalin.XML;

namespace Rogue.Logic.Items
{
	/// <summary>
	/// A food item that can be consumed and also turned into a cooked counterpart. Its four flags
	/// live in the base item's property bitmask and are read and written through getProperty and
	/// setProperty.
	/// </summary>
	public class Food : Item, Consumable, Cookable
	{
		// property definitions
		public const long INFECTIOUS = (1L << 48);
		/// <summary>
		/// The flags take bits 48 to 51 of the 64-bit property mask. The base masks added to them
		/// in createFoodList are far smaller, so adding a flag to a mask gives the same result as a
		/// bitwise OR.
		/// </summary>
		public const long INFECTED = (1L << 49);
		public const long MUSHROOM = (1L << 50);
		public const long ALCOHOLIC = (1L << 51);
		
		// properties
		private Regen hungerRegen;
		/// <summary>
		/// Both regen fields default to all zeros, which Regen.isNull treats as "no effect".
		/// consume then skips that stat entirely.
		/// </summary>
		private Regen thirstRegen;
		/// <summary>
		/// maxUseCount is the capacity and useCount is how many uses remain. setUseCount keeps
		/// useCount between 0 and maxUseCount, but the constructors, XML loading and combine write
		/// it directly.
		/// </summary>
		private int maxUseCount;
		private int useCount;
		
		/// <summary>
		/// A new food starts with one use out of one, and both regens are left at their zeroed
		/// default.
		/// </summary>
		public Food() : base(ItemType.Food)
		{
			maxUseCount = 1;
			useCount = 1;
		}
		
		/// <summary>
		/// Copies every Food field. Regen is a struct, so the copy gets its own regen values.
		/// </summary>
		public Food(Food food) : base(food)
		{
			hungerRegen = food.hungerRegen;
			thirstRegen = food.thirstRegen;
			maxUseCount = food.maxUseCount;
			useCount = food.useCount;
		}
		
		/// <summary>
		/// Fields are not given defaults here. If the node lacks the use-count attributes, both
		/// counts stay 0, and such an item fails the useCount &gt; 0 check in consume.
		/// </summary>
		public Food(XMLNode node) : base(ItemType.Food)
		{
			fromXMLNode(node);
		}
		
		public override Item duplicate()
		{
			return new Food(this);
		}
		
		/// <summary>
		/// Adds the regens and both use counts as attributes on the root node built by the base.
		/// Regen.ToString writes the "base,dice,multiplier" form that the Regen string constructor
		/// parses back.
		/// </summary>
		public override XMLTree toXMLTree()
		{
			XMLTree tree = base.toXMLTree();
			tree.getRoot().addAttribute("hungerregen", hungerRegen.ToString());
			tree.getRoot().addAttribute("thirstregen", thirstRegen.ToString());
			tree.getRoot().addAttribute("maxusecount", maxUseCount.ToString());
			tree.getRoot().addAttribute("usecount", useCount.ToString());
			return tree;
		}
		
		/// <summary>
		/// A missing regen attribute is treated like null (the use counts below are null-checked
		/// the same way). Regen's constructor turns it into a zeroed, null regen. The use counts
		/// are only overwritten when their attributes are present.
		/// </summary>
		public override void fromXMLNode(XMLNode node)
		{
			base.fromXMLNode(node);
			if (node != null)
			{
				hungerRegen = new Regen(node.getAttribute("hungerregen"));
				thirstRegen = new Regen(node.getAttribute("thirstregen"));
				if (node.getAttribute("maxusecount") != null)
					maxUseCount = node.getIntAttribute("maxusecount");
				if (node.getAttribute("usecount") != null)
					useCount = node.getIntAttribute("usecount");
			}
		}
		
		/// <summary>
		/// The Fresh or Rotten prefix shows only after the item is identified, so an unidentified
		/// blessed item shows just its plain localized name.
		/// </summary>
		public override string getLocalizedName()
		{
			string foodName = Localization.getString(StrCat.FoodNames, getName());
			string statusString = "";
			
			if (isIdentified())
			{
				if (isBlessed())
					statusString += Localization.getString(StrCat.LootTips, "Fresh") + " ";
				else if (isCursed())
					statusString += Localization.getString(StrCat.LootTips, "Rotten") + " ";
			}
			return statusString + foodName;
		}
		
		/// <summary>
		/// A description stored on the item takes priority. Otherwise the text is looked up by item
		/// name in the food description table.
		/// </summary>
		public override string getDesc()
		{
			if (base.getDesc() != null)
				return base.getDesc();
			
			return Localization.getString(StrCat.FoodDescs, getName());
		}
		
		/// <summary>
		/// The price scales with the uses left. If the base returns 20 and three uses remain, the
		/// result is 60, and an empty item is worth 0.
		/// </summary>
		public override int getBaseCost()
		{
			return base.getBaseCost() * useCount;
		}

		public Regen getHungerRegen()
		{
			return hungerRegen;
		}

		public Regen getThirstRegen()
		{
			return thirstRegen;
		}

		public int getMaxUseCount()
		{
			return maxUseCount;
		}

		public int getUseCount()
		{
			return useCount;
		}

		public bool isInfectious()
		{
			return getProperty(INFECTIOUS);
		}

		public bool isInfected()
		{
			return getProperty(INFECTED);
		}

		public bool isMushroom()
		{
			return getProperty(MUSHROOM);
		}

		public bool isAlcoholic()
		{
			return getProperty(ALCOHOLIC);
		}

		/// <summary>
		/// This name list must match the branches in getCookedItem, or a cookable item would yield
		/// null when cooked.
		/// </summary>
		public bool isCookable()
		{
			string name = getName();
			if (name.CompareTo("Meat") == 0 || name.CompareTo("Ribs") == 0 || name.CompareTo("Fish") == 0 || name.CompareTo("Chicken") == 0 || name.CompareTo("Blood Cap") == 0 || name.CompareTo("Egg") == 0)
				return true;
			return false;
		}

		/// <summary>
		/// Maps each raw name to its fried counterpart and creates that item. The new item inherits
		/// blessed or cursed state, and whether it is inspected or identified, so cooking neither
		/// reveals nor hides anything. Names outside the list give null.
		/// </summary>
		public Item getCookedItem()
		{
			string name = getName();
			Item cookedItem = null;
			if (name.CompareTo("Meat") == 0)
				cookedItem = createItem("Fried Meat", true);
			else if (name.CompareTo("Ribs") == 0)
				cookedItem = createItem("Fried Ribs", true);
			else if (name.CompareTo("Fish") == 0)
				cookedItem = createItem("Fried Fish", true);
			else if (name.CompareTo("Chicken") == 0)
				cookedItem = createItem("Fried Chicken", true);
			else if (name.CompareTo("Blood Cap") == 0)
				cookedItem = createItem("Fried Cap", true);
			else if (name.CompareTo("Egg") == 0)
				cookedItem = createItem("Fried Egg", true);
			// Only one of blessed or cursed is copied, and blessed wins if both are somehow set.
			if (cookedItem != null)
			{
				if (isBlessed())
					cookedItem.setBlessed(true);
				else if (isCursed())
					cookedItem.setCursed(true);
				cookedItem.setInspected(isInspected());
				cookedItem.setIdentified(isIdentified());
			}
			return cookedItem;
		}
		
		public void setHungerRegen(Regen hungerRegen)
		{
			this.hungerRegen = hungerRegen;
		}
		
		public void setThirstRegen(Regen thirstRegen)
		{
			this.thirstRegen = thirstRegen;
		}
		
		public void setMaxUseCount(int maxUseCount)
		{
			this.maxUseCount = maxUseCount;
		}

		/// <summary>
		/// Values outside 0 to maxUseCount are ignored without error. With a maximum of 4,
		/// setUseCount(5) leaves the count unchanged, and a negative result from a subtraction is
		/// dropped rather than clamped.
		/// </summary>
		public void setUseCount(int useCount)
		{
			if (useCount >= 0 && useCount <= this.maxUseCount)
				this.useCount = useCount;
		}

		public void setInfectious(bool state)
		{
			setProperty(INFECTIOUS, state);
		}

		public void setInfected(bool state)
		{
			setProperty(INFECTED, state);
		}

		public void setMushroom(bool state)
		{
			setProperty(MUSHROOM, state);
		}

		public void setAlcoholic(bool state)
		{
			setProperty(ALCOHOLIC, state);
		}

		/// <summary>
		/// Only multi-use items get a tip. For example, a Food Ration with 3 of 4 uses left fills
		/// in "Remaining: %d/%d" with 3 and 4.
		/// </summary>
		public override string getLootTipString()
		{
			if (maxUseCount > 1)
				return Localization.getString(StrCat.LootTips, "Remaining: %d/%d", useCount, maxUseCount);
			return null;
		}
		
		/// <summary>
		/// Returns true when the caller should treat the item as finished, and false when uses
		/// remain or nothing happened. A null creature or an item with no uses left returns false
		/// with no effect. Some player-only special cases return true at once and skip the hunger,
		/// thirst and use-count steps below: Grass on a wound, Cheese with the CHEESED bloodline,
		/// Milk Jar against fever, and Water Flask on fire.
		/// </summary>
		public bool consume(Creature creature)
		{
			if (creature != null && useCount > 0)
			{
				// Non-player creatures skip all naming, logging and special cases and go straight
				// to the regen step.
				if (creature == Singletons.player)
				{
					string foodName = getName();
					if (isEatable())
					{
						SoundDefines.playSound(Sound.Gulp, creature);
						// This is a substring test. Any item whose name does not contain "Blood
						// Cap" marks the strange-trip event as failed, whether it is eaten or
						// drunk.
						if (foodName.IndexOf("Blood Cap") == -1)
							Singletons.player.setCompleted(Player.GameEvent.STRANGE_TRIP_FAILED, true);
						if (foodName.CompareTo("Death Cap") == 0)
						{
							// Both ring slots are emptied. A ring that unequipItem refuses to
							// remove is dropped instead.
							if (creature.getEquipment().hasRingEffect(INSPECTED, false))
							{
								Item junk = creature.getEquippedItem((int)EquipmentSlots.Ring);
								if (junk != null && Actions.unequipItem(creature, junk, false, true) == false)
									Actions.dropItem(creature, junk, true);
								junk = creature.getEquippedItem((int)EquipmentSlots.RightRing);
								if (junk != null && Actions.unequipItem(creature, junk, false, true) == false)
									Actions.dropItem(creature, junk, true);
							}
						}
						else if (foodName.CompareTo("Grass") == 0 && creature.isAffectedBy(Effects.WOUNDED))
						{
							Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You apply some grass over your wound and stop the bleeding."));
							creature.getEffects().removeEffect(creature.getEffects().findEffect(Effects.WOUNDED));
							Singletons.combatLog.println(Effects.getRemoveString(creature, Effects.WOUNDED));
							return true;
						}
						else if (foodName.CompareTo("Cheese") == 0 && creature.hasBloodline(Bloodlines.CHEESED))
						{
							// The multiplier is 3 for cursed, 2 for normal and 1 for blessed. With
							// 90 max health, a normal cheese heals 2 * 90 / 3 = 60, and the loop
							// adds two strength bonuses of power 2. The multiplication happens
							// before the integer division, so less precision is lost.
							int individual = isCursed() ? 3 : isBlessed() ? 1 : 2;
							int heal = individual * creature.getMaxHealth() / 3;
							creature.adjustHealth(heal);
							for (int i = 0; i < individual; i++)
								creature.getEffects().addBonusEffect(Effects.STRENGTH_BONUS, 360, individual, creature.getID());
							ParticleEffects.showPrefab(creature.getX(), creature.getY(), 0, PrefabColor.Blood, PrefabEffect.Buff1);
							return true;
						}
						// Multi-use items log a bite and single-use items log the whole item
						// eaten. Infected takes priority over blessed, and blessed over cursed, in
						// the wording.
						if (getMaxUseCount() > 1)
						{
							if (isInfected())
								Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You take a bite from %s and it tastes strange.", getPrefixedName(false)));
							else if (isBlessed())
								Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You take a bite from %s and it tastes fresh.", getPrefixedName(false)));
							else if (isCursed())
								Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You take a bite from %s and it tastes rotten.", getPrefixedName(false)));
							else
								Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You take a bite from %s.", getPrefixedName(false)));
						}
						else
						{
							if (isInfected())
								Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You eat %s and it tastes strange.", getPrefixedName(false)));
							else if (isBlessed())
								Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You eat %s and it tastes fresh.", getPrefixedName(false)));
							else if (isCursed())
								Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You eat %s and it tastes rotten.", getPrefixedName(false)));
							else
								Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You eat %s.", getPrefixedName(false)));
							// The shirt encounter happens only for plain Meat, eaten by a
							// red-shirt player who has not completed HEALTHY_DIET and has nothing
							// in the chest slot.
							if (foodName.CompareTo("Meat") == 0 && Singletons.player.isRedShirt() && !Achievements.isCompleted(Heritage.HEALTHY_DIET, false) && Singletons.player.getEquippedItem((int)EquipmentSlots.Chest) == null)
								Actions.handleShirtEncounter(ShirtColor.Red);
							// Eating a Death Cap adds eleven poisons, each lasting 360 with power
							// 5. The unequip of the ring slots earlier has already run by this
							// point.
							if (foodName.CompareTo("Death Cap") == 0)
							{
								creature.getEffects().addPoisonEffect(Effects.BLINDING_POISON, 360, 5);
								creature.getEffects().addPoisonEffect(Effects.CHARMING_POISON, 360, 5);
								creature.getEffects().addPoisonEffect(Effects.CONFUSING_POISON, 360, 5);
								creature.getEffects().addPoisonEffect(Effects.DEADLY_POISON, 360, 5);
								creature.getEffects().addPoisonEffect(Effects.DEAFENING_POISON, 360, 5);
								creature.getEffects().addPoisonEffect(Effects.DRAINING_POISON, 360, 5);
								creature.getEffects().addPoisonEffect(Effects.LEECHING_POISON, 360, 5);
								creature.getEffects().addPoisonEffect(Effects.PARALYTIC_POISON, 360, 5);
								creature.getEffects().addPoisonEffect(Effects.SILENCING_POISON, 360, 5);
								creature.getEffects().addPoisonEffect(Effects.SLEEPING_POISON, 360, 5);
								creature.getEffects().addPoisonEffect(Effects.SLOWING_POISON, 360, 5);
								creature.hasThirdLegEffect(INSPECTED);
							}
							// The fish chain runs only for single-use items. Each fish records its
							// eaten event only while MIDAS_BAG is active, and those events feed
							// checkSousShiChef. For the bonus fish, blessing extends the bonus
							// from 360 to 1000. For the poison fish, blessing raises the power
							// from 3 to 5.
							if (foodName.CompareTo("Fish") == 0)
							{
								if (Singletons.player.isAffectedBy(Effects.MIDAS_BAG))
									Singletons.player.setCompleted(Player.GameEvent.NORMAL_FISH_EATEN, true);
							}
							else if (foodName.CompareTo("Goldback Fish") == 0)
							{
								if (Singletons.player.isAffectedBy(Effects.MIDAS_BAG))
									Singletons.player.setCompleted(Player.GameEvent.GOLDBACK_FISH_EATEN, true);
							}
							else if (foodName.CompareTo("Brawny Fish") == 0)
							{
								if (Singletons.player.isAffectedBy(Effects.MIDAS_BAG))
									Singletons.player.setCompleted(Player.GameEvent.BRAWNY_FISH_EATEN, true);
								creature.getEffects().addBonusEffect(Effects.STRENGTH_BONUS, isBlessed() ? 1000 : 360, 1, creature.getID());
							}
							else if (foodName.CompareTo("Nimble Fish") == 0)
							{
								if (Singletons.player.isAffectedBy(Effects.MIDAS_BAG))
									Singletons.player.setCompleted(Player.GameEvent.NIMBLE_FISH_EATEN, true);
								creature.getEffects().addBonusEffect(Effects.AGILITY_BONUS, isBlessed() ? 1000 : 360, 1, creature.getID());
							}
							else if (foodName.CompareTo("Fattie Fish") == 0)
							{
								if (Singletons.player.isAffectedBy(Effects.MIDAS_BAG))
									Singletons.player.setCompleted(Player.GameEvent.FATTIE_FISH_EATEN, true);
								creature.getEffects().addBonusEffect(Effects.STAMINA_BONUS, isBlessed() ? 1000 : 360, 1, creature.getID());
							}
							else if (foodName.CompareTo("Fluffy Fish") == 0)
							{
								if (Singletons.player.isAffectedBy(Effects.MIDAS_BAG))
									Singletons.player.setCompleted(Player.GameEvent.FLUFFY_FISH_EATEN, true);
								creature.getEffects().addBonusEffect(Effects.CHARISMA_BONUS, isBlessed() ? 1000 : 360, 1, creature.getID());
							}
							else if (foodName.CompareTo("Ballsack Fish") == 0)
							{
								if (Singletons.player.isAffectedBy(Effects.MIDAS_BAG))
									Singletons.player.setCompleted(Player.GameEvent.BALLSACK_FISH_EATEN, true);
								creature.getEffects().addPoisonEffect(Effects.SLEEPING_POISON, 360, isBlessed() ? 5 : 3);
								creature.getEffects().addPoisonEffect(Effects.SLOWING_POISON, 360, isBlessed() ? 5 : 3);
							}
							else if (foodName.CompareTo("Crazyeye Fish") == 0)
							{
								if (Singletons.player.isAffectedBy(Effects.MIDAS_BAG))
									Singletons.player.setCompleted(Player.GameEvent.CRAZYEYE_FISH_EATEN, true);
								creature.getEffects().addPoisonEffect(Effects.CONFUSING_POISON, 360, isBlessed() ? 5 : 3);
								creature.getEffects().addPoisonEffect(Effects.SILENCING_POISON, 360, isBlessed() ? 5 : 3);
							}
							else if (foodName.CompareTo("Zoomali Fish") == 0)
							{
								if (Singletons.player.isAffectedBy(Effects.MIDAS_BAG))
									Singletons.player.setCompleted(Player.GameEvent.ZOOMALI_FISH_EATEN, true);
								creature.getEffects().addDiseaseEffect(Effects.ACHING_MUSCLE, 360, isBlessed() ? 3 : 1);
							}
							else if (foodName.CompareTo("Deadsea Fish") == 0)
							{
								if (Singletons.player.isAffectedBy(Effects.MIDAS_BAG))
									Singletons.player.setCompleted(Player.GameEvent.DEADSEA_FISH_EATEN, true);
							}
							else if (foodName.CompareTo("Ornstar Fish") == 0)
							{
								if (Singletons.player.isAffectedBy(Effects.MIDAS_BAG))
									Singletons.player.setCompleted(Player.GameEvent.ORNSTAR_FISH_EATEN, true);
								creature.getEffects().addPoisonEffect(Effects.BLINDING_POISON, 360, isBlessed() ? 5 : 3);
								creature.getEffects().addPoisonEffect(Effects.CHARMING_POISON, 360, isBlessed() ? 5 : 3);
							}
							// Called after every single-use food the player eats, not only fish.
							// The check itself reads only the recorded events.
							checkSousShiChef();
						}
					}
					else if (isDrinkable())
					{
						// The drink path repeats the Blood Cap substring check, so any drink also
						// fails the strange trip.
						if (foodName.IndexOf("Blood Cap") == -1)
							Singletons.player.setCompleted(Player.GameEvent.STRANGE_TRIP_FAILED, true);
						// The fire level is compared with the remaining uses, and one extra use is
						// spent beyond the level.
						if (foodName.CompareTo("Water Flask") == 0 && creature.isAffectedBy(Effects.ON_FIRE))
						{
							SoundDefines.playSound(Sound.DouseTorch);
							Effect matchMeta = creature.getEffects().findEffect(Effects.ON_FIRE);
							int matchLevel = matchMeta.getPowerLevel();
							// With 4 uses and fire level 2, the fire is removed and setUseCount(1)
							// leaves one use, so the method returns false. With 2 uses and level 2
							// the fire only drops to level 0, all uses are spent, and the method
							// returns true.
							if (useCount > matchLevel)
							{
								Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You pour water on yourself and douse the fire."));
								creature.getEffects().removeEffect(matchMeta);
								this.setUseCount(useCount - (matchLevel + 1));
								// This reads useCount after setUseCount. A subtraction that would
								// go negative is ignored by setUseCount, so the old count would
								// remain.
								return useCount == 0;
							}
							else
							{
								Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You pour water on yourself and weaken the fire."));
								matchMeta.setPowerLevel(matchLevel - useCount);
								this.setUseCount(0);
								return true;
							}
						}
						else if (foodName.CompareTo("Milk Jar") == 0 && creature.isAffectedBy(Effects.DUNGEON_FEVER))
						{
							// Cures dungeon fever and returns true without touching thirst or the
							// use count.
							creature.getEffects().removeEffect(creature.getEffects().findEffect(Effects.DUNGEON_FEVER));
							Singletons.combatLog.println(Effects.getRemoveString(creature, Effects.DUNGEON_FEVER));
							return true;
						}
						else if (foodName.CompareTo("Cowrain Extra") == 0 && creature == Singletons.player)
						{
							SoundDefines.playSound(Sound.SlurpCowrain);
							int level = creature.getLevel();
							if (level < 20)
							{
								Statistics.inc(Statistic.COWRAIN_LEVELS, 1);
								creature.gainExperience(Experience.LEVELS[level + 1] - creature.getExperience().getValue());
								Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You slurp the tankard like a boss and gain a level."));
							}
						}
						else
						{
							// Both branches play the drink sound. They differ only in "take a sip"
							// versus "drink" wording.
							if (getMaxUseCount() > 1)
							{
								SoundDefines.playSound(Sound.Drink, creature);
								if (isInfected())
									Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You take a sip from %s and it tastes strange.", getPrefixedName(false)));
								else if (isBlessed())
									Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You take a sip from %s and it tastes fresh.", getPrefixedName(false)));
								else if (isCursed())
									Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You take a sip from %s and it tastes rotten.", getPrefixedName(false)));
								else
									Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You take a sip from %s.", getPrefixedName(false)));
							}
							else
							{
								SoundDefines.playSound(Sound.Drink, creature);
								if (isInfected())
									Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You drink %s and it tastes strange.", getPrefixedName(false)));
								else if (isBlessed())
									Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You drink %s and it tastes fresh.", getPrefixedName(false)));
								else if (isCursed())
									Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You drink %s and it tastes rotten.", getPrefixedName(false)));
								else
									Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You drink %s.", getPrefixedName(false)));
							}
						}
					}
				}
				// From here on the code applies to every creature. The local "blessed" comes from
				// the GUTLESS effect, not the item's blessed flag. It removes the hunger-level
				// gate and the 1799 cap. The local "infected" keeps dungeon fever from being added
				// twice.
				bool infected = false;
				bool blessed = false;
				if (creature.getEffects().findEffect(Effects.GUTLESS) != null)
					blessed = true;
				if (!hungerRegen.isNull())
				{
					// getValue rolls dice on each call, so this single roll drives both the hunger
					// change and the alcoholic duration below. A cursed item turns it into a loss.
					int hunger = hungerRegen.getValue();
					if (isCursed())
						hunger = hunger * -1;
					if (blessed)
						creature.setHunger(creature.getHunger() + hunger);
					else if (creature.getHungerLevel() <= 4)
					{
						int maxHunger = 1799;
						if (creature.getHunger() + hunger > maxHunger)
							creature.setHunger(maxHunger);
						else
							creature.setHunger(creature.getHunger() + hunger);
					}
					// A mushroom rolls a D6 for a random 4D6-long status: 1 confused, 2
					// hallucinating, 3 levitated, 4 or 5 asleep, and 6 nothing. This else-if chain
					// means an infected or blessed mushroom gets neither fever nor the blessed
					// boost.
					if (isMushroom())
					{
						if (creature == Singletons.player && Achievements.isCompleted(Heritage.ONE_STRANGE_TRIP, false))
						{
							// mushrooms have no effect once the strange trip is completed
						}
						else
						{
							// The switch has no case 6, so a roll of 6 leaves the creature
							// unaffected.
							switch (Dice.roll("D6"))
							{
								case 1:
									creature.getEffects().addStatusEffect(Effects.CONFUSED, Dice.roll("4D6"));
									break;
								case 2:
									creature.getEffects().addStatusEffect(Effects.HALLUCINATION, Dice.roll("4D6"));
									break;
								case 3:
									creature.getEffects().addStatusEffect(Effects.LEVITATED, Dice.roll("4D6"));
									break;
								case 4:
								case 5:
									creature.getEffects().addStatusEffect(Effects.ASLEEP, Dice.roll("4D6"));
									break;
							}
						}
					}
					else if (isInfected())
					{
						// The fever lasts 6D6. The flag set below stops the thirst block from
						// giving the same fever again.
						creature.getEffects().addDiseaseEffect(Effects.DUNGEON_FEVER, Dice.roll("6D6"));
						if (creature == Singletons.player)
							Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You feel a burning stomach ache and your bowel hurts."));
						infected = true;
					}
					else if (isBlessed())
					{
						// A blessed item overrides the addition above and sets hunger to the top
						// of the next level. From level 2 that is 3 * 360 - 1 = 1079, while level
						// 7 is reset to level 4.
						int hungerLevel = creature.getHungerLevel();
						if (hungerLevel != 7)
							creature.setHunger((hungerLevel + 1) * 360 - 1);
						else
							creature.setHungerLevel(4);
					}
					// The ALCOHOLIC status lasts as long as the rolled hunger value, with power 5.
					// A cursed drink has negative hunger, so it never applies the status.
					if (isAlcoholic() && hunger > 0)
					{
						// A true result is logged as newly gained, and false is logged as a
						// refresh of an existing effect.
						if (creature.getEffects().addStatusEffect(Effects.ALCOHOLIC, hunger, 5, creature.getID()))
						{
							if (creature == Singletons.player)
								Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "You have gained %s.", Effects.getLowerCaseName(Effects.ALCOHOLIC)));
						}
						else if (creature == Singletons.player)
							Singletons.combatLog.println(Localization.getString(StrCat.SpellLogs, "Your %s is refreshed.", Effects.getLowerCaseName(Effects.ALCOHOLIC)));
					}
				}
				// Thirst mirrors the hunger handling: the same GUTLESS bypass, the level-4 gate,
				// the 1799 cap and the blessed jump. It has no mushroom or alcohol handling.
				if (!thirstRegen.isNull())
				{
					int thirst = thirstRegen.getValue();
					if (isCursed())
						thirst = thirst * -1;
					if (blessed)
						creature.setThirst(creature.getThirst() + thirst);
					else if (creature.getThirstLevel() <= 4)
					{
						int maxThirst = 1799;
						if (creature.getThirst() + thirst > maxThirst)
							creature.setThirst(maxThirst);
						else
							creature.setThirst(creature.getThirst() + thirst);
					}
					// Fever is added here only when the hunger block did not already add it. For
					// example, an infected item with no hunger regen gets its fever here.
					if (isInfected() && !infected)
					{
						creature.getEffects().addDiseaseEffect(Effects.DUNGEON_FEVER, Dice.roll("6D6"));
						if (creature == Singletons.player)
							Singletons.combatLog.println(Localization.getString(StrCat.FoodLogs, "You feel a burning stomach ache and your bowel hurts."));
					}
					else if (isBlessed())
					{
						int thirstLevel = creature.getThirstLevel();
						if (thirstLevel != 7)
							creature.setThirst((thirstLevel + 1) * 360 - 1);
						else
							creature.setThirstLevel(4);
					}
				}
				// Reached only when no special case returned earlier. useCount is at least 1 here,
				// so the decrement is always accepted, and only the last use returns true.
				this.setUseCount(useCount - 1);
				if (useCount == 0)
					return true;
			}
			return false;
		}
	
		/// <summary>
		/// Stacking needs an identical name, a multi-use item and room left in this item. The other
		/// item's counts and blessed, cursed and identified state are not compared.
		/// </summary>
		public bool stacksWith(Food food)
		{
			if (food != null && food.getName().CompareTo(getName()) == 0 && maxUseCount > 1 && useCount < maxUseCount)
				return true;
			return false;
		}
	
		/// <summary>
		/// Moves uses from food into this item. Returns true when food is emptied and should be
		/// removed. With a maximum of 4, this at 1 and food at 2, this becomes 3 and food 0, and
		/// the method returns true. With this at 3 and food at 3, food keeps 2 and this fills to 4,
		/// and it returns false.
		/// </summary>
		public bool combine(Food food)
		{
			if (stacksWith(food))
			{
				bool remove = false;
				if (useCount + food.useCount <= maxUseCount)
				{
					useCount = useCount + food.useCount;
					food.useCount = 0;
					remove = true;
				}
				else
				{
					food.useCount = food.useCount - (maxUseCount - useCount);
					useCount = maxUseCount;
				}
				// The merged stack takes the worse state. A cursed source curses it, and it stays
				// blessed or identified only if both items were. The flags are only ever cleared
				// or made worse here, never improved.
				if (food.isCursed())
					setCursed(true);
				if (!food.isBlessed())
					setBlessed(false);
				if (!food.isIdentified())
					setIdentified(false);
				return remove;
			}
			return false;
		}
		
		/// <summary>
		/// Counts the eleven fish-eaten events and grants SOUS_SHI_CHEF at ten or more, so one
		/// species can be missed. It does nothing once the achievement is already complete.
		/// </summary>
		void checkSousShiChef()
		{
			if (!Achievements.isCompleted(Heritage.SOUS_SHI_CHEF, false))
			{
				int fishesEaten = 0;
				if (Singletons.player.isCompleted(Player.GameEvent.NORMAL_FISH_EATEN))
					fishesEaten++;
				if (Singletons.player.isCompleted(Player.GameEvent.GOLDBACK_FISH_EATEN))
					fishesEaten++;
				if (Singletons.player.isCompleted(Player.GameEvent.BRAWNY_FISH_EATEN))
					fishesEaten++;
				if (Singletons.player.isCompleted(Player.GameEvent.NIMBLE_FISH_EATEN))
					fishesEaten++;
				if (Singletons.player.isCompleted(Player.GameEvent.FATTIE_FISH_EATEN))
					fishesEaten++;
				if (Singletons.player.isCompleted(Player.GameEvent.FLUFFY_FISH_EATEN))
					fishesEaten++;
				if (Singletons.player.isCompleted(Player.GameEvent.BALLSACK_FISH_EATEN))
					fishesEaten++;
				if (Singletons.player.isCompleted(Player.GameEvent.CRAZYEYE_FISH_EATEN))
					fishesEaten++;
				if (Singletons.player.isCompleted(Player.GameEvent.ZOOMALI_FISH_EATEN))
					fishesEaten++;
				if (Singletons.player.isCompleted(Player.GameEvent.DEADSEA_FISH_EATEN))
					fishesEaten++;
				if (Singletons.player.isCompleted(Player.GameEvent.ORNSTAR_FISH_EATEN))
					fishesEaten++;
				if (fishesEaten >= 10)
					Achievements.setCompleted(Heritage.SOUS_SHI_CHEF, true, true);
			}
		}
		
		/// <summary>
		/// Builds the catalog as an XML list with probability 4. Each entry is configured on a new
		/// Food and serialized through toXMLTree, so defaults that are not set (one use, zeroed
		/// regens) are written out too. Regen strings read "base,dice,multiplier". For example,
		/// "360,2,10" gives 360 plus 2D6 times 10, which is 380 to 480.
		/// </summary>
		public static XMLTree createFoodList()
		{
			XMLTree xml = new XMLTree("<list name=\"Food list\" probability=\"4\"/>");
			Food rp = null;
			rp = new Food();
			rp.setName("Meat");
			rp.setImageIndex(0);
			rp.setProbability(5);
			rp.setSize(1, 1);
			// Raw meats, fish, eggs, roots, acorns and grass get INFECTIOUS added to their base
			// mask. The fried versions use the base mask alone.
			rp.setProperties(INFECTIOUS+1107296256L);
			rp.setBaseCost(5);
			rp.setHungerRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Fried Meat");
			rp.setImageIndex(1);
			rp.setProbability(1);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(8);
			rp.setHungerRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Ribs");
			rp.setImageIndex(2);
			rp.setProbability(5);
			rp.setSize(1, 1);
			rp.setProperties(INFECTIOUS+1107296256L);
			rp.setBaseCost(5);
			rp.setHungerRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Fried Ribs");
			rp.setImageIndex(3);
			rp.setProbability(1);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(8);
			rp.setHungerRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Fish");
			rp.setImageIndex(4);
			rp.setProbability(5);
			rp.setSize(1, 1);
			rp.setProperties(INFECTIOUS+1107296256L);
			rp.setBaseCost(5);
			rp.setHungerRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Fried Fish");
			rp.setImageIndex(5);
			rp.setProbability(1);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(8);
			rp.setHungerRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Chicken");
			rp.setImageIndex(6);
			rp.setProbability(5);
			rp.setSize(1, 1);
			rp.setProperties(INFECTIOUS+1107296256L);
			rp.setBaseCost(5);
			rp.setHungerRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Fried Chicken");
			rp.setImageIndex(7);
			rp.setProbability(1);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(8);
			rp.setHungerRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Blood Cap");
			rp.setImageIndex(8);
			rp.setProbability(10);
			rp.setSize(1, 1);
			rp.setProperties(MUSHROOM+1107296256L);
			// Blood Cap sets no base cost, so it keeps whatever default cost the base item starts
			// with.
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Fried Cap");
			rp.setImageIndex(9);
			rp.setProbability(1);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(1);
			rp.setHungerRegen(new Regen("120,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Death Cap");
			rp.setImageIndex(10);
			rp.setProbability(1);
			rp.setSize(1, 1);
			rp.setProperties(MUSHROOM+1107296256L);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Bread");
			rp.setImageIndex(11);
			rp.setProbability(10);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(8);
			rp.setHungerRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Cheese");
			rp.setImageIndex(12);
			rp.setProbability(5);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(10);
			rp.setHungerRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Egg");
			rp.setImageIndex(13);
			rp.setProbability(5);
			rp.setSize(1, 1);
			rp.setProperties(INFECTIOUS+1107296256L);
			rp.setBaseCost(2);
			rp.setHungerRegen(new Regen("60,3,10"));
			rp.setThirstRegen(new Regen("60,3,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Fried Egg");
			rp.setImageIndex(14);
			rp.setProbability(1);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(1);
			rp.setHungerRegen(new Regen("120,3,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Apple");
			rp.setImageIndex(15);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(3);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Carrot");
			rp.setImageIndex(16);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(3);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Pear");
			rp.setImageIndex(17);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(3);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Tomato");
			rp.setImageIndex(18);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(3);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Plum");
			rp.setImageIndex(19);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(3);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Root");
			rp.setImageIndex(20);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(INFECTIOUS+1107296256L);
			rp.setBaseCost(3);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Berries");
			rp.setImageIndex(21);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(3);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Cherries");
			rp.setImageIndex(22);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(3);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Grapes");
			rp.setImageIndex(23);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(3);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Cabbage");
			rp.setImageIndex(24);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(3);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Potato");
			rp.setImageIndex(25);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(3);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Acorn");
			rp.setImageIndex(26);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(INFECTIOUS+1107296256L);
			rp.setBaseCost(0);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Grass");
			rp.setImageIndex(27);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(INFECTIOUS+1107296256L);
			rp.setBaseCost(0);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Garlic");
			rp.setImageIndex(28);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(5);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Onion");
			rp.setImageIndex(29);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(4);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Lemon");
			rp.setImageIndex(30);
			rp.setProbability(1);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(5);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Pepper");
			rp.setImageIndex(31);
			rp.setProbability(3);
			rp.setSize(1, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(3);
			rp.setHungerRegen(new Regen("60,1,10"));
			rp.setThirstRegen(new Regen("60,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());

			// Multi-use entries set only maxUseCount. setMaxUseCount does not change useCount,
			// which the constructor left at 1.
			rp = new Food();
			rp.setName("Food Ration");
			rp.setImageIndex(364);
			rp.setProbability(10);
			rp.setSize(2, 1);
			rp.setProperties(1107296256L);
			rp.setBaseCost(20);
			rp.setMaxUseCount(4);
			rp.setHungerRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			// Drinks use a different base mask from solid foods. Water Flask has only thirst
			// regen, so its hunger block is skipped in consume.
			rp = new Food();
			rp.setName("Water Flask");
			rp.setImageIndex(380);
			rp.setProbability(10);
			rp.setSize(2, 1);
			rp.setProperties(2181038080L);
			rp.setBaseCost(20);
			rp.setMaxUseCount(4);
			rp.setThirstRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Beer Tankard");
			rp.setImageIndex(378);
			rp.setProbability(5);
			rp.setSize(1, 2);
			rp.setProperties(ALCOHOLIC+2181038080L);
			rp.setBaseCost(10);
			rp.setMaxUseCount(2);
			rp.setHungerRegen(new Regen("120,1,10"));
			rp.setThirstRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Mead Bottle");
			rp.setImageIndex(379);
			rp.setProbability(5);
			rp.setSize(1, 2);
			rp.setProperties(ALCOHOLIC+2181038080L);
			rp.setBaseCost(10);
			rp.setMaxUseCount(2);
			rp.setHungerRegen(new Regen("120,1,10"));
			rp.setThirstRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Cider Bottle");
			rp.setImageIndex(380);
			rp.setProbability(5);
			rp.setSize(1, 2);
			rp.setProperties(ALCOHOLIC+2181038080L);
			rp.setBaseCost(10);
			rp.setMaxUseCount(2);
			rp.setHungerRegen(new Regen("120,1,10"));
			rp.setThirstRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Wine Bottle");
			rp.setImageIndex(381);
			rp.setProbability(5);
			rp.setSize(1, 2);
			rp.setProperties(ALCOHOLIC+2181038080L);
			rp.setBaseCost(10);
			rp.setMaxUseCount(2);
			rp.setHungerRegen(new Regen("120,1,10"));
			rp.setThirstRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Booze Bottle");
			rp.setImageIndex(382);
			rp.setProbability(5);
			rp.setSize(1, 2);
			rp.setProperties(ALCOHOLIC+2181038080L);
			rp.setBaseCost(20);
			rp.setMaxUseCount(4);
			rp.setHungerRegen(new Regen("120,1,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			rp = new Food();
			rp.setName("Milk Jar");
			rp.setImageIndex(383);
			rp.setProbability(5);
			rp.setSize(1, 2);
			rp.setProperties(2181038080L);
			rp.setBaseCost(5);
			rp.setMaxUseCount(2);
			rp.setHungerRegen(new Regen("120,1,10"));
			rp.setThirstRegen(new Regen("360,2,10"));
			xml.getRoot().addChild(rp.toXMLTree().getRoot());
			
			// Cowrain Extra is added only when THE_HOARD is enabled, and it is given probability
			// 0.
			if (Singletons.THE_HOARD)
			{
				rp = new Food();
				rp.setName("Cowrain Extra");
				rp.setImageIndex(378);
				rp.setProbability(0);
				rp.setSize(1, 2);
				rp.setProperties(ALCOHOLIC+2181038080L);
				rp.setBaseCost(10);
				rp.setMaxUseCount(1);
				rp.setHungerRegen(new Regen("120,1,10"));
				rp.setThirstRegen(new Regen("360,2,10"));
				xml.getRoot().addChild(rp.toXMLTree().getRoot());
			}
			
			// The special fish that consume and checkSousShiChef recognize are added to the list
			// only when BLOODLINES is enabled. None of them call setProbability.
			if (Singletons.BLOODLINES)
			{
				rp = new Food();
				rp.setName("Goldback Fish");
				rp.setImageIndex(1155);
				rp.setSize(1, 1);
				rp.setProperties(INFECTIOUS+1107296256L);
				rp.setBaseCost(100);
				rp.setHungerRegen(new Regen("360,2,10"));
				xml.getRoot().addChild(rp.toXMLTree().getRoot());
				
				rp = new Food();
				rp.setName("Brawny Fish");
				rp.setImageIndex(1156);
				rp.setSize(1, 1);
				rp.setProperties(1107296256L);
				rp.setBaseCost(5);
				rp.setHungerRegen(new Regen("360,2,10"));
				xml.getRoot().addChild(rp.toXMLTree().getRoot());
				
				rp = new Food();
				rp.setName("Nimble Fish");
				rp.setImageIndex(1157);
				rp.setSize(1, 1);
				rp.setProperties(1107296256L);
				rp.setBaseCost(5);
				rp.setHungerRegen(new Regen("360,2,10"));
				xml.getRoot().addChild(rp.toXMLTree().getRoot());
				
				rp = new Food();
				rp.setName("Fattie Fish");
				rp.setImageIndex(1158);
				rp.setSize(1, 1);
				rp.setProperties(1107296256L);
				rp.setBaseCost(5);
				rp.setHungerRegen(new Regen("360,2,10"));
				xml.getRoot().addChild(rp.toXMLTree().getRoot());
				
				rp = new Food();
				rp.setName("Fluffy Fish");
				rp.setImageIndex(1159);
				rp.setSize(1, 1);
				rp.setProperties(1107296256L);
				rp.setBaseCost(5);
				rp.setHungerRegen(new Regen("360,2,10"));
				xml.getRoot().addChild(rp.toXMLTree().getRoot());
				
				rp = new Food();
				rp.setName("Ballsack Fish");
				rp.setImageIndex(1160);
				rp.setSize(1, 1);
				rp.setProperties(INFECTIOUS+1107296256L);
				rp.setBaseCost(5);
				rp.setHungerRegen(new Regen("360,2,10"));
				xml.getRoot().addChild(rp.toXMLTree().getRoot());
				
				rp = new Food();
				rp.setName("Crazyeye Fish");
				rp.setImageIndex(1161);
				rp.setSize(1, 1);
				rp.setProperties(INFECTIOUS+1107296256L);
				rp.setBaseCost(5);
				rp.setHungerRegen(new Regen("360,2,10"));
				xml.getRoot().addChild(rp.toXMLTree().getRoot());
				
				rp = new Food();
				rp.setName("Zoomali Fish");
				rp.setImageIndex(1162);
				rp.setSize(1, 1);
				rp.setProperties(INFECTIOUS+1107296256L);
				rp.setBaseCost(5);
				rp.setHungerRegen(new Regen("360,2,10"));
				xml.getRoot().addChild(rp.toXMLTree().getRoot());
				
				rp = new Food();
				rp.setName("Deadsea Fish");
				rp.setImageIndex(1163);
				rp.setSize(1, 1);
				rp.setProperties(INFECTIOUS+1107296256L);
				rp.setBaseCost(1);
				rp.setHungerRegen(new Regen("60,1,10"));
				xml.getRoot().addChild(rp.toXMLTree().getRoot());
				
				rp = new Food();
				rp.setName("Ornstar Fish");
				rp.setImageIndex(1164);
				rp.setSize(1, 1);
				rp.setProperties(INFECTIOUS+1107296256L);
				rp.setBaseCost(5);
				rp.setHungerRegen(new Regen("360,2,10"));
				xml.getRoot().addChild(rp.toXMLTree().getRoot());
			}
			
			return xml;
		}

		/// <summary>
		/// A regen amount made of a flat base, a count of six-sided dice and a multiplier applied
		/// to the dice total.
		/// </summary>
		public struct Regen
		{
			public int baseValue;
			public int diceCount;
			public int multiplier;

			/// <summary>
			/// A null string, or one without exactly three comma-separated parts, leaves all three
			/// fields at zero. A part that is not a number makes int.Parse throw a FormatException.
			/// </summary>
			public Regen(string regen)
			{
				baseValue = 0;
				diceCount = 0;
				multiplier = 0;
				if (regen != null)
				{
					string[] regens = regen.Split(',');
					if (regens != null && regens.Length == 3)
					{
						baseValue = int.Parse(regens[0]);
						diceCount = int.Parse(regens[1]);
						multiplier = int.Parse(regens[2]);
					}
				}
			}

			/// <summary>
			/// Dice are used only when both the dice count and the multiplier are positive.
			/// "60,1,10" gives 60 plus 1D6 times 10, so 70 to 120. Without dice, a positive base is
			/// returned as is, and anything else gives 0, including a negative base.
			/// </summary>
			public int getValue()
			{
				if (diceCount > 0 && multiplier > 0)
					return baseValue + Dice.roll((diceCount).ToString() + "D6") * multiplier;
				else if (baseValue > 0)
					return baseValue;
				return 0;
			}

			/// <summary>
			/// The multiplier is ignored here. "0,0,5" counts as null, while "0,2,0" does not, even
			/// though getValue returns 0 for it.
			/// </summary>
			public bool isNull()
			{
				return baseValue == 0 && diceCount == 0;
			}

			/// <summary>
			/// Writes the three fields in the same order the string constructor reads them, so
			/// saved regens load back unchanged.
			/// </summary>
			public override string ToString()
			{
				return baseValue.ToString() + "," + diceCount.ToString() + "," + multiplier.ToString();
			}
		}
	}
}
