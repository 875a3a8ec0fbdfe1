/*
 * Encrypts a string into AES-CBC bytes with PKCS7 padding, and decrypts such bytes back into a
 * string. The caller supplies the key, IV and text encoding on every call. Both methods swallow
 * every exception: Encrypt signals failure with null and Decrypt with an empty string.
 */
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System;

namespace TorveTor.Core.Common.Pay.CommonTool.Algorithms
{
    public static class AESHelper
    {
        /// <summary>
        /// Returned unchanged by TemplateIV; Encrypt and Decrypt take their IV only from their
        /// parameters.
        /// </summary>
        const string TEMPLATE_IV = "IV_PLACEHOLDER16";
        const string TEMPLATE_KEY = "KEYPLACEHOLDER16";

        public static string TemplateIV { get { return TEMPLATE_IV; } }

        public static string TemplateKEY { get { return TEMPLATE_KEY; } }

        /// <summary>
        /// AES 加密
        /// </summary>
        /// <param name="plainText"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
		/// <param name="encoding"></param>
		/// <returns></returns>
		public static byte[] Encrypt(string plainText, byte[] key, byte[] iv, Encoding encoding)
		{

			try
			{

				byte[] textBytes = encoding.GetBytes(plainText);

				// Aes加密
				using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
				{
					// The key must be 16, 24 or 32 bytes and the IV 16 bytes. Any other length
					// throws here, and the catch turns it into a null result.
					aes.Key = key;
					aes.IV = iv;
					aes.Mode = CipherMode.CBC;
					aes.Padding = PaddingMode.PKCS7;

					using (ICryptoTransform encryptor = aes.CreateEncryptor())
					using (MemoryStream msEncrypt = new MemoryStream())
					using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
					{
						csEncrypt.Write(textBytes, 0, textBytes.Length);
						// Writes the final padded block, which would otherwise be missing from the
						// stream. PKCS7 always adds padding, so 20 text bytes give 32 cipher
						// bytes, and exactly 16 text bytes also give 32.
						csEncrypt.FlushFinalBlock();

						return msEncrypt.ToArray();
					}
				}
			}
			catch (Exception)
			{
				return null;
			}
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="encryptedTextByte"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <param name="encodingText"></param>
        /// <returns></returns>
        public static string Decrypt(byte[] encryptedTextByte, byte[] key, byte[] iv, Encoding encodingText)
        {

            // A wrong key, a wrong IV or altered input usually fails the padding check while
            // reading. That returns string.Empty, which a caller cannot tell apart from decrypting
            // an empty plaintext.
            try
            {
				// Aes解密
				using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
				{
					aes.Key = key;
					aes.IV = iv;
					aes.Mode = CipherMode.CBC;
					aes.Padding = PaddingMode.PKCS7;

					using (ICryptoTransform decryptor = aes.CreateDecryptor())
					using (MemoryStream msDecrypt = new MemoryStream(encryptedTextByte))
					using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
					using (StreamReader srDecrypt = new StreamReader(csDecrypt, encodingText))
					{
						// The decrypted bytes are decoded with encodingText, so it has to match
						// the encoding used at Encrypt time.
						return srDecrypt.ReadToEnd();
					}
				}
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}
    }
}
