using System.Security.Cryptography;
using System.Text;

namespace Selledor.Utils {
	/// <summary>
	/// This class provides methods to encrypt or hash strings or other objects. 
	/// </summary>
	public static class Crypto {

		/// <summary>
		/// This method computes the md5 sum of a given string with the given Encoding. 
		/// This do not provides a way to decrypt, as md5 is a one-way algorithm. 
		/// This string must be the plain text of the data you want to compute the 
		/// md5 sum from.
		/// </summary>
		/// <param name="str">The string that contains the text you want the 
		/// md5sum from.</param> 
		/// <param name="enc">The type of string encoding. Ascii, Unicode or UTF8.</param> 
		/// <returns>The md5 sum of the message as specified in RFC 1321</returns>
		public static string GetMd5Sum(string str, Encoding enc) {
			// First we need to convert the string into bytes, 
			// which means using a text encoder.
			byte[] encodedBytes = enc.GetBytes(str);

			// Create a new instance of the MD5CryptoServiceProvider object.
			MD5 md5Hasher = new MD5CryptoServiceProvider();

			// Compute the hash of the encoded bytes.
			byte[] data = md5Hasher.ComputeHash(encodedBytes);

			// Create a new Stringbuilder to collect the bytes
			// and create a string.
			StringBuilder sBuilder = new StringBuilder();

			// Loop through each hexadecimal printable byte 
			// (two chars per byte) and add it to the string.
			for (int i = 0; i < data.Length; i++)
			{
				// "X2" writes two uppercase hex digits per byte, keeping a leading zero. The
				// 16-byte MD5 hash therefore always gives 32 characters, and byte 10 becomes "0A".
				sBuilder.Append(data[i].ToString("X2"));
			}

			// Return the hexadecimal string.
			return sBuilder.ToString();
		}

		/// <summary>
		/// This method computes the md5 sum of a given string assumed to be in 
		/// Ascii format. 
		/// This do not provides a way to decrypt, as md5 is a one-way algorithm. 
		/// This string must be the plain text of the data you want to compute the 
		/// md5 sum from.
		/// </summary>
		/// <param name="str">The string that contains the text you want the 
		/// md5sum from.</param> 
		/// <returns>The md5 sum of the message as specified in RFC 1321</returns>
		public static string GetAsciiMd5Sum(string str) {
			// Encoding.ASCII replaces every character above 127 with '?', so "é" and "?" give the
			// same digest.
			return GetMd5Sum(str, Encoding.ASCII);
		}

		/// <summary>
		/// This method computes the md5 sum of a given string assumed to be in 
		/// Unicode format. 
		/// This do not provides a way to decrypt, as md5 is a one-way algorithm. 
		/// This string must be the plain text of the data you want to compute the 
		/// md5 sum from.
		/// </summary>
		/// <param name="str">The string that contains the text you want the 
		/// md5sum from.</param> 
		/// <returns>The md5 sum of the message as specified in RFC 1321</returns>
		public static string GetUnicodeMd5Sum(string str) {
			// Encoding.Unicode is UTF-16 little-endian with two bytes per character. Even plain
			// ASCII text gives a different digest here than with ASCII or UTF8.
			return GetMd5Sum(str, Encoding.Unicode);
		}

		/// <summary>
		/// This method computes the md5 sum of a given string assumed to be in 
		/// UTF8 format. 
		/// This do not provides a way to decrypt, as md5 is a one-way algorithm. 
		/// This string must be the plain text of the data you want to compute the 
		/// md5 sum from.
		/// </summary>
		/// <param name="str">The string that contains the text you want the 
		/// md5sum from.</param> 
		/// <returns>The md5 sum of the message as specified in RFC 1321</returns>
		public static string GetUTF8Md5Sum(string str) {
			// Encoding.GetBytes writes no byte order mark. For text with only ASCII characters,
			// the UTF-8 bytes, and so the digest, match GetAsciiMd5Sum.
			return GetMd5Sum(str, Encoding.UTF8);
		}
	}
}
