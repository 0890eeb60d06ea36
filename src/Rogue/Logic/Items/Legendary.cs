/*
 * A contract for named legendary effects: canInbueLegendaryEffect, name and description getters, a
 * lookup and a setter by name, and a settable cooldown.
 */
namespace Rogue.Logic.Items
{

	public interface Legendary
	{
		bool canInbueLegendaryEffect();

		string getLegendaryEffectName();
		string getLegendaryEffectDesc();

		bool hasLegendaryEffect(string name);
		void setLegendaryEffect(string name);

		int getCooldown();
		void setCooldown(int cooldown);
	}

}
