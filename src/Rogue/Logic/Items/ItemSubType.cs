namespace Rogue.Logic.Items
{

	/// <summary>
	/// Named subtypes of single tools. A new Blood Grail is Grail and hums as BloodGrail, the empty
	/// state that use() can fill; Album is the fully read Tragical Album.
	/// </summary>
	public enum ItemSubType
	{
		Grail = 0,
		BloodGrail = Tool.SOUL_OF_ENVY,
		Album = 4
	}

}
