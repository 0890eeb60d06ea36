/*
 * Logging levels in declared order SILENT to ERROR, valued 0 through 3.
 */
namespace Jaldalin.Utils
{
	public enum DebugLevel
	{
		SILENT,
		FLOOD,
		DEBUG,
		ERROR
	}
}
