/*
 * Nineteen boss identifiers, valued 0 (THE_KING) through 18 (PEARGELE).
 */
namespace Rogue
{
	public enum FUBoss
	{
		THE_KING,
		ALTREN,
		GIFIN_GIF,
		GARETH,
		ALTARA,
		GYFFENDAL,
		RYAN,
		LOGAR,
		SATYR_DAE,
		DAWID,
		GURMUR,
		BADAKATH,
		DREADLORD,
		BALTHAR,
		CHRI,
		SKALDIR,
		BIERKOFF,
		CALFAXX,
		PEARGELE
	}
}
