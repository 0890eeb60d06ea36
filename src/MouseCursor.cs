/*
 * Cursor appearances: Default has value 0 and Hilite has value 1.
 */
using UnityEngine;

public enum MouseCursor
{
	Default,
	Hilite
}
