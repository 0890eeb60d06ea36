namespace Rogue
{
	/// <summary>
	/// Name and text of one tutorial.
	/// </summary>
	public struct TutorialData
	{
		public string name;
		public string desc;

		/// <summary>
		/// The text is looked up with the name as key, as SpellData does.
		/// </summary>
		public TutorialData(string name, Tutorial tutorial)
		{
			this.name = name;
			this.desc = Localization.getString(StrCat.TutorialDescs, name);
		}
	}
}
