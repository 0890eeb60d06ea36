// Stand-in for the game engine (UnityEngine): plain data, no rendering.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine {
	public static class SystemInfo {
		/// <summary>
		/// The machine name here, unlike Unity, which gives a unique device identifier.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static OperatingSystemFamily operatingSystemFamily {
			get {
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return OperatingSystemFamily.Windows;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return OperatingSystemFamily.MacOSX;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux)) return OperatingSystemFamily.Linux;
				return OperatingSystemFamily.Other;
			}
		}
	}
}
