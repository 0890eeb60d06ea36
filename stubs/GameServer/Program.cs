// Stand-in for the game server: not the game's real server, only what the game's client (Main/Rogue.cs) asks of it.
using System;
using System.Threading;

namespace GameServer {
	/** Starts the stand-in on 127.0.0.1:45678, or on the port given with --port N (0 picks a free one), and prints the port. */
	public static class Program {
		public static void Main(string[] args) {
			int i = Array.IndexOf(args, "--port");
			int port = i >= 0 ? int.Parse(args[i + 1]) : 45678;
			Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + new Server().start(port));
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
