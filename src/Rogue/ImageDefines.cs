namespace Rogue
{
	/// <summary>
	/// The textures and image paths the game's anims draw with.
	/// </summary>
	public static class ImageDefines
	{
	}
}
