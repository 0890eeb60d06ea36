/*
 * A poison contract: a long poison value paired with an int potency, which can be replaced or
 * added to.
 */
namespace Rogue.Logic.Items
{

	public interface Poisonable
	{
		bool isPoisoned();
		long getPoison();
		int getPotency();
		
		void setPoison(long poison, int potency);
		void addPoison(long poison, int potency);
	}

}
