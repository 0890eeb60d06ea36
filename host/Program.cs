using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Host {
	public static class Program {

		/** <summary>Frames run after input has ended and the last line was taken, before the host stops.</summary> */
		private const int FRAMES_AFTER_INPUT = 300;

		// Runs about 60 frames a second. Each line on standard input is queued and handed to the game one at a time,
		// when the game can take it (see GameHost), so lines piped in before the screen they are meant for appears
		// (`echo Return | dotnet run --project host`) still reach it. The host stops when the game quits, or when
		// input has ended and FRAMES_AFTER_INPUT frames have passed since the last line was taken.
		public static void Main(string[] args) {
			ConcurrentQueue<string> input = new ConcurrentQueue<string>();
			bool ended = false;
			new Thread(() => {
				string line;
				while ((line = Console.In.ReadLine()) != null) {
					input.Enqueue(line);
				}
				ended = true;
			}) { IsBackground = true }.Start();
			GameHost host = new GameHost();
			host.start();
			int idle = 0;
			while (host.frame()) {
				while (input.TryDequeue(out string line)) {
					host.feed(line);
				}
				idle = host.isIdle() ? idle + 1 : 0;
				if (ended && input.IsEmpty && idle > FRAMES_AFTER_INPUT) {
					break;
				}
				Thread.Sleep(16);
			}
		}
	}
}
