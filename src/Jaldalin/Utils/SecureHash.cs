using System.Security.Cryptography;
using System.Text;

namespace Jaldalin.Utils {
	/** <summary>SHA-256 hashes as lower case hex text.</summary> */
	public static class SecureHash {
		/** <summary>Hashes the text followed by the salt.</summary> */
		public static string createHash(string text, string salt = "") {
			return System.Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(text + salt)));
		}
	}
}
