// Stand-in for the game engine (UnityEngine): plain data, no rendering.
using System;

namespace UnityEngine {
	/** Writes each message as a line on standard output. */
	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}
}
