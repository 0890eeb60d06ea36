namespace Rogue.Logic.Items
{

	/// <summary>
	/// The item count should stay within 1..getStackSize(). getImageCount takes a flag for world or
	/// inventory display.
	/// </summary>
	public interface Stackable
	{

		bool stacksWith(Stackable item);
		int getItemCount();
		int getStackSize();
		int getImageCount(bool world);

		void setItemCount(int itemCount);

		/// <summary>
		/// Stacks with the same id merge; Item supplies it.
		/// </summary>
		string getStackID();
	}

}
