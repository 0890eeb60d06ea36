/*
 * Lower-case articles take values 0 to 2; capitalised ones repeat that order three values later.
 */
namespace Rogue
{
	public enum Articles
	{
		a,
		an,
		the,
		A,
		An,
		The
	}
}
