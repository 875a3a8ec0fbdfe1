/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the digest as hex. Errors are logged to
 * stderr, and the method returns null.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace TorveTor.Core.Common
{
	public class Md5Provider
	{
		public Md5Provider ()
		{

		}

		public static string GetMD5(string encypStr)
		{
			try
			{
				byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(encypStr));
				StringBuilder builder = new StringBuilder();
				foreach (var b in hash)
				{
					// Two uppercase hex digits per byte, so the 16-byte digest becomes 32
					// characters.
					builder.Append(b.ToString("X2"));
				}
				return builder.ToString();
			}
			catch (Exception ex)
			{
				// A null input lands here through GetBytes, and the caller receives null.
				Console.Error.WriteLine(ex.StackTrace);
				return null;
			}
		}
	}
}
