/*
 * An interface that lets implementers read and replace an owner string through getOwner and
 * setOwner.
 */
namespace Rogue.Logic.Creatures
{

	public interface Familiar
	{
		string getOwner();
		void setOwner(string owner);
	}
}
