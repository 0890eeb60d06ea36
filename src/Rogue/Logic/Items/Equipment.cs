using System;
using System.Collections.Generic;

namespace Rogue.Logic.Items
{

	/// <summary>
	/// The items a creature has equipped, indexed by EquipmentSlots. Two weapon sets share the
	/// hands: the primary one in MainHand and OffHand, the secondary one in Ranged and Ammo.
	/// </summary>
	public class Equipment
	{
		public const int AMULET = (int)EquipmentSlots.Amulet;

		/// <summary>
		/// Ring effect bits, as Charm.getDesc names them.
		/// </summary>
		private const long EVASION = 1L << 7;
		private const long BLOODLUST = 1L << 23;
		private const long CONVERSION = 1L << 24;
		private const long CRACKING = 1L << 25;
		private const long SHIELDING = 1L << 28;

		/// <summary>
		/// The dodge and cast caps without any armour: the highest any armour gives.
		/// </summary>
		private const int MAX_MODIFIER = 5;

		private Item[] items = new Item[(int)EquipmentSlots.Boots + 1];
		private bool secondary;

		public Item getItem(int slot)
		{
			return slot >= 0 && slot < items.Length ? items[slot] : null;
		}

		/// <summary>
		/// Gives back the item the slot held before.
		/// </summary>
		public Item setItem(int slot, Item item)
		{
			Item prev = items[slot];
			items[slot] = item;
			return prev;
		}

		public Item removeItem(int slot)
		{
			return setItem(slot, null);
		}

		public bool removeItem(Item item)
		{
			int slot = Array.IndexOf(items, item);
			if (item == null || slot < 0)
				return false;
			items[slot] = null;
			return true;
		}

		public bool contains(Item item)
		{
			return item != null && Array.IndexOf(items, item) >= 0;
		}

		/*===============
		 * Weapon sets
		 ===============*/
		public bool isPrimaryWeaponSet()
		{
			return !secondary;
		}

		public bool isSecondaryWeaponSet()
		{
			return secondary;
		}

		public void toggleWeaponSet()
		{
			secondary = !secondary;
		}

		private int getMainHandSlot()
		{
			return (int)(secondary ? EquipmentSlots.Ranged : EquipmentSlots.MainHand);
		}

		private int getOffhandSlot()
		{
			return (int)(secondary ? EquipmentSlots.Ammo : EquipmentSlots.OffHand);
		}

		public void setMainHandItem(Item item)
		{
			items[getMainHandSlot()] = item;
		}

		public void setOffhandItem(Item item)
		{
			items[getOffhandSlot()] = item;
		}

		/// <summary>
		/// Swaps the hands of the active set. Refused for a bound item, a two-handed weapon going
		/// to the offhand, or anything but a weapon there.
		/// </summary>
		public bool swapWeapons()
		{
			Item main = items[getMainHandSlot()];
			Item off = items[getOffhandSlot()];
			if ((main != null && (main.isDispellable() || !(main is Weapon) || ((Weapon)main).isTwoHanded()))
				|| (off != null && (off.isDispellable() || !(off is Weapon))))
				return false;
			items[getMainHandSlot()] = off;
			items[getOffhandSlot()] = main;
			return true;
		}

		/// <summary>
		/// Swaps the rings; refused when either is bound.
		/// </summary>
		public bool swapRings()
		{
			Item left = items[(int)EquipmentSlots.Ring];
			Item right = items[(int)EquipmentSlots.RightRing];
			if ((left != null && left.isDispellable()) || (right != null && right.isDispellable()))
				return false;
			items[(int)EquipmentSlots.Ring] = right;
			items[(int)EquipmentSlots.RightRing] = left;
			return true;
		}

		/// <summary>
		/// True for the slots in use: every slot but the hands of the inactive weapon set.
		/// </summary>
		private bool isActive(int slot)
		{
			if (slot <= (int)EquipmentSlots.Ammo)
				return (slot >= (int)EquipmentSlots.Ranged) == secondary;
			return true;
		}

		/*===============
		 * Effects and modifiers
		 ===============*/
		/// <summary>
		/// True if a worn ring has any of the effect bits, and is blessed when asked.
		/// </summary>
		public bool hasRingEffect(long effect, bool blessed = false)
		{
			return getRingCount(effect, blessed) > 0;
		}

		public bool hasAmuletEffect(long effect, bool blessed = false)
		{
			Amulet amulet = items[AMULET] as Amulet;
			return amulet != null && (amulet.getEffect() & effect) > 0 && (!blessed || amulet.isBlessed());
		}

		private int getRingCount(long effect, bool blessed)
		{
			int count = 0;
			for (int slot = (int)EquipmentSlots.Ring; slot <= (int)EquipmentSlots.RightRing; slot++)
			{
				Ring ring = items[slot] as Ring;
				if (ring != null && (ring.getEffect() & effect) > 0 && (!blessed || ring.isBlessed()))
					count++;
			}
			return count;
		}

		/// <summary>
		/// +1 for each ring of evasion.
		/// </summary>
		public int getRingOfEvasionModifier()
		{
			return getRingCount(EVASION, false);
		}

		/// <summary>
		/// +1 for each blessed ring of evasion, which also deflects into the parry.
		/// </summary>
		public int getRingOfDeflectionModifier()
		{
			return getRingCount(EVASION, true);
		}

		/// <summary>
		/// 1 for each ring of shielding, 2 when blessed.
		/// </summary>
		public int getRingOfShieldingModifier()
		{
			return getRingCount(SHIELDING, false) + getRingCount(SHIELDING, true);
		}

		/// <summary>
		/// 1.0 without the ring; 0.75 with it and 0.5 when blessed.
		/// </summary>
		public double getRingOfConversionMultiplier()
		{
			return hasRingEffect(CONVERSION, true) ? 0.5 : hasRingEffect(CONVERSION) ? 0.75 : 1.0;
		}

		/// <summary>
		/// The part of the physical damage healed: 0.0 without the ring; 0.25 with it and 0.5 when
		/// blessed.
		/// </summary>
		public double getRingOfBloodlustMultiplier()
		{
			return hasRingEffect(BLOODLUST, true) ? 0.5 : hasRingEffect(BLOODLUST) ? 0.25 : 0.0;
		}

		/// <summary>
		/// 1.0 without the ring; 1.25 with it and 1.5 when blessed.
		/// </summary>
		public double getRingOfCrackingMultiplier()
		{
			return hasRingEffect(CRACKING, true) ? 1.5 : hasRingEffect(CRACKING) ? 1.25 : 1.0;
		}

		/// <summary>
		/// The cursed items worn, all of them or only those in use.
		/// </summary>
		public int countCurses(bool activeOnly)
		{
			int count = 0;
			for (int slot = 0; slot < items.Length; slot++)
			{
				if (items[slot] != null && items[slot].isCursed() && (!activeOnly || isActive(slot)))
					count++;
			}
			return count;
		}

		/// <summary>
		/// The luck of the enchanted items in use.
		/// </summary>
		public int getLuckModifier()
		{
			int luck = 0;
			for (int slot = 0; slot < items.Length; slot++)
			{
				if (items[slot] is Enchantable && isActive(slot))
					luck += ((Enchantable)items[slot]).getLuckModifier();
			}
			return luck;
		}

		/// <summary>
		/// The weight of the helmet and the body armour.
		/// </summary>
		public int getWeightModifier()
		{
			int weight = 0;
			foreach (Armour armour in getArmours())
				weight += armour.getWeightModifier();
			return weight;
		}

		/// <summary>
		/// The lowest cap of the helmet and the body armour, 5 without either.
		/// </summary>
		public int getMaxDodgeModifier()
		{
			int max = MAX_MODIFIER;
			foreach (Armour armour in getArmours())
				max = Math.Min(max, armour.getMaxDodgeModifier());
			return max;
		}

		public int getMaxCastModifier()
		{
			int max = MAX_MODIFIER;
			foreach (Armour armour in getArmours())
				max = Math.Min(max, armour.getMaxCastModifier());
			return max;
		}

		/// <summary>
		/// The shield's cap, 0 without a shield in the active offhand.
		/// </summary>
		public int getMaxBlockModifier()
		{
			Shield shield = items[getOffhandSlot()] as Shield;
			return shield != null ? shield.getMaxBlockModifier() : 0;
		}

		/// <summary>
		/// The higher cap of the weapons in the active hands.
		/// </summary>
		public int getMaxParryModifier()
		{
			int max = 0;
			foreach (int slot in new int[] { getMainHandSlot(), getOffhandSlot() })
			{
				if (items[slot] is Weapon)
					max = Math.Max(max, ((Weapon)items[slot]).getMaxParryModifier());
			}
			return max;
		}

		private List<Armour> getArmours()
		{
			List<Armour> armours = new List<Armour>();
			foreach (Item item in new Item[] { items[(int)EquipmentSlots.Helm], items[(int)EquipmentSlots.Chest] })
			{
				if (item is Armour)
					armours.Add((Armour)item);
			}
			return armours;
		}

		/*===============
		 * Achievements
		 ===============*/
		/// <summary>
		/// The Silver Spoon is earned when every slot in use holds an identified, enchanted item.
		/// </summary>
		public void checkSilverSpoonHeritage()
		{
			for (int slot = 0; slot < items.Length; slot++)
			{
				if (isActive(slot) && !(items[slot] is Enchantable && items[slot].isIdentified() && ((Enchantable)items[slot]).isEnchanted()))
					return;
			}
			Achievements.setCompleted(Heritage.THE_SILVER_SPOON, true, true);
		}

		/// <summary>
		/// Against the Odds is attempted with nothing equipped.
		/// </summary>
		public bool checkAgainstTheOddsChallenge()
		{
			return Array.TrueForAll(items, item => item == null);
		}
	}

}
