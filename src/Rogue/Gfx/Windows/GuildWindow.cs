using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;

namespace Rogue.Gfx.Windows {
	/// <summary>
	/// Window for different guilds.
	/// </summary>
	public class GuildWindow : ServiceWindow {
		/// <summary>
		/// Constructs guild window.
		/// </summary>
		public GuildWindow()
				: base("GuildWindow", Singletons.RETINA ? 720 : 280, 0, 480, 620) {
		}

		/// <summary>
		/// Gets the default focus target of the window.
		/// </summary>
		/// <returns>Focus target.</returns>
		public override AnimObject getFocusTarget() {
			// No default focus target; the inventory window opened in show() is where the player
			// acts.
			return null;
		}

		/// <summary>
		/// Shows guild window.
		/// </summary>
		/// <param name="type">Service type that defines which guild functions appear active.</param>
		public override void show(ServiceType type) {
			// The loot window is closed first so it doesn't stay up next to the guild's inventory
			// view.
			if (Singletons.lootWindow.isShown()) {
				Singletons.lootWindow.hide();
			}

			setVisible(true);

			// Other service types only make the window visible, with no description or inventory
			// mode set.
			switch (type) {
				case ServiceType.ArtisanGuild:
					setDescription(Localization.getString(StrCat.GUIDesc, Localization.ARTISAN_GUILD));
					Singletons.inventoryWindow.show(InventoryMode.Repair);
					break;

				case ServiceType.DivinerGuild:
					setDescription(Localization.getString(StrCat.GUIDesc, Localization.DIVINER_GUILD));
					Singletons.inventoryWindow.show(InventoryMode.Identify);
					break;

				case ServiceType.WizardGuild:
					setDescription(Localization.getString(StrCat.GUIDesc, Localization.WIZARD_GUILD));
					Singletons.inventoryWindow.show(InventoryMode.Enchant);
					break;
			}
		}
	}
}
