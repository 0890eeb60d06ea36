/*
 * Base for town service windows that start hidden and carry two description text columns placed
 * side by side. Subclasses supply the focus target and fill the window in show, and purchases
 * report spent gold through updateGoldSpent.
 */
using Jaldalin;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Windows
{
	public abstract class ServiceWindow : WindowAnim
	{
		public ServiceWindow(string name, int x, int y, int w, int h) : base(name, null, x, y, w, h, Align.TopLeft)
		{
			setVisible(false);
			description = new TextAnim[2];
			description[0] = new TextAnim("Description0", 24, 20, null, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			addChild(description[0]);
			description[1] = new TextAnim("Description1", 264, 20, null, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			addChild(description[1]);
		}

		public abstract AnimObject getFocusTarget();

		public abstract void show(ServiceType type);

		public string getDescription(int index = 0)
		{
			return description[index].getText();
		}

		public override void setVisible(bool visible)
		{
			base.setVisible(visible);
			// Hiding a service window also hides the inventory, loot and enchant windows, each
			// only if it already exists.
			if (!visible)
			{
				if (Singletons.inventoryWindow != null)
				{
					Singletons.inventoryWindow.hide();
				}
				if (Singletons.lootWindow != null)
				{
					Singletons.lootWindow.hide();
				}
				if (Singletons.enchantWindow != null)
				{
					Singletons.enchantWindow.hide();
				}
			}
		}

		public void setDescription(string text0, string text1 = null)
		{
			// Each column wraps to a width derived from the window. For a 480-wide window the
			// first column wraps at 424 and the second at 184.
			description[0].setText(text0, getWidth() - 56);
			if (text1 != null)
			{
				description[1].setText(text1, getWidth() - 296);
				return;
			}
			// Passing no second text clears the right column, so text left there by an earlier
			// call does not stay on screen.
			description[1].setText(null, 0);
		}

		protected void updateGoldSpent(int goldCoins)
		{
			Statistics.inc(Statistic.GOLD_SPENT, goldCoins);
			((TownWindow)getParent()).updateStatusTexts();
			SoundDefines.playSound(Sound.UseCoins, null, null);
		}

		private TextAnim[] description;
	}
}
