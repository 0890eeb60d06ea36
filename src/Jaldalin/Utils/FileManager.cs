using System;
using System.Collections.Generic;
using System.IO;

namespace Jaldalin.Utils {
	/** <summary>Files and folders by paths relative to BASE_PATH.</summary> */
	public static class FileManager {
		/** <summary>The folder all paths are relative to, ending in a slash (or empty for the working folder).</summary> */
		public static string BASE_PATH = "";

		/** <summary>The sub path under the user's home folder.</summary> */
		public static string getDocumentPath(string path) {
			return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + path;
		}

		/** <summary>The folder the application runs in, through BASE_PATH.</summary> */
		public static string getApplicationPath() {
			return Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), BASE_PATH));
		}

		/** <summary>An id that stays the same for the same installation path.</summary> */
		public static string getSessionID(string path) {
			return SecureHash.createHash(path);
		}

		/** <summary>The file's text, or null if it cannot be read.</summary> */
		public static string readFile(string file) {
			try {
				return File.ReadAllText(BASE_PATH + file);
			} catch {
				return null;
			}
		}

		/** <summary>Writes the text, creating the folder if needed; false on failure.</summary> */
		public static bool writeFile(string file, string text) {
			try {
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(BASE_PATH + file)));
				File.WriteAllText(BASE_PATH + file, text);
				return true;
			} catch {
				return false;
			}
		}

		/** <summary>True if a file or a folder has this path.</summary> */
		public static bool fileExists(string file) {
			return File.Exists(BASE_PATH + file) || Directory.Exists(BASE_PATH + file);
		}

		public static bool directoryExists(string dir) {
			return Directory.Exists(BASE_PATH + dir);
		}

		/** <summary>False if the file could not be deleted; a missing file counts as deleted.</summary> */
		public static bool deleteFile(string file) {
			try {
				File.Delete(BASE_PATH + file);
				return true;
			} catch {
				return false;
			}
		}

		public static bool renameFile(string oldFile, string newFile) {
			try {
				File.Move(BASE_PATH + oldFile, BASE_PATH + newFile);
				return true;
			} catch {
				return false;
			}
		}

		public static bool createDirectory(string dir) {
			try {
				Directory.CreateDirectory(BASE_PATH + dir);
				return true;
			} catch {
				return false;
			}
		}

		/** <summary>The names of the files in the folder, or null if there is no such folder.</summary> */
		public static List<string> listFiles(string dir) {
			if (!Directory.Exists(BASE_PATH + dir))
				return null;
			List<string> names = new List<string>();
			foreach (string file in Directory.GetFiles(BASE_PATH + dir))
				names.Add(Path.GetFileName(file));
			return names;
		}
	}
}
