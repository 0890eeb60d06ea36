/*
 * An enchantment contract: enchanted and blessed flags and a settable long enchant value. It also
 * gives four attribute bonuses, six resistances each queried with a critical flag, and health,
 * energy, luck, light and search modifiers.
 */
namespace Rogue.Logic.Items
{

	public interface Enchantable
	{

		bool isEnchanted();
		bool isBlessed();
		long getEnchant();
		void setEnchant(long enchant);

		int getStrength();
		int getAgility();
		int getStamina();
		int getCharisma();

		int getPhysicalResistance(bool critical);
		int getDiseaseResistance(bool critical);
		int getPoisonResistance(bool critical);
		int getFireResistance(bool critical);
		int getFrostResistance(bool critical);
		int getShockResistance(bool critical);

		int getHealthMultiplier();
		int getEnergyModifier();

		int getLuckModifier();
		int getLightRadius();
		int getSearchRadius();
	}

}
