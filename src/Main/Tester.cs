using Jaldalin.Utils;

namespace Main
{
	/// <summary>
	/// Test hooks of the editor build: set up after loading, run from the game screen's fifth function button.
	/// </summary>
	public static class Tester
	{
		/// <summary>
		/// Called once the editor build has shown the login screen.
		/// </summary>
		public static void editorTestInit()
		{
			Debugger.debug("Tester.editorTestInit();");
		}

		/// <summary>
		/// Called by the fifth function button (F5); it only reports that it ran.
		/// </summary>
		public static void handleTestEvent()
		{
			Debugger.debug("Tester.handleTestEvent();");
		}
	}
}
