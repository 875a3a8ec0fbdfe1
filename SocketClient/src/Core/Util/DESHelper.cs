/*
 * Encrypts and decrypts text and bytes with DES in the provider's default mode, taking key and IV
 * as ASCII strings. Every string entry point funnels into the byte-array Encrypt or Decrypt, which
 * stream the data through a CryptoStream into memory. The outer methods only turn text into bytes
 * and ciphertext into hex or URL-token form, and back again. No state is kept between calls, and
 * most failures come back as null or empty results rather than exceptions.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Core.Util
{
    /// <summary>
    /// 摘要：DES加密
    /// </summary>
    public static class DESHelper
    {
        /// <summary>
        /// 摘要：加密指定字符串返回16进制数 byte hex = Convert.ToByte("6C", 16); //数字  
        /// </summary>
        public static string EncryptToHex(string source, string aKey, string aIv)
        {
            // Encrypt returns null both for a null or whitespace-only source and for any
            // encryption failure, so both cases end as an empty string here.
            var resultBytes = Encrypt(source, aKey, aIv);
            if (resultBytes == null)
            {
                return string.Empty;
            }
            var stringBuilder = new StringBuilder();
            foreach (var resultByte in resultBytes)
            {
                // Each byte becomes two uppercase hex digits, so 8 ciphertext bytes give a
                // 16-character string; 0x0A is written "0A", which keeps every pair the fixed
                // width GetBytes splits on.
                stringBuilder.AppendFormat("{0:X2}", resultByte);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 摘要：加密指定字符串返回UrlTokenEncode
        /// </summary>
        public static string EncryptToUrlTokenEncode(string source, string aKey, string aIv)
        {
            var resultBytes = Encrypt(source, aKey, aIv);
            if (resultBytes == null)
            {
                return string.Empty;
            }
            // UrlTokenEncode gives a Base64 form that uses URL-safe characters;
            // DecryptWithUrlTokenDecode reverses it.
            return HttpServerUtility.UrlTokenEncode(resultBytes);
        }

        /// <summary>
        /// 摘要：加密指定字符串返回字节数组
        /// </summary>
        public static byte[] Encrypt(string sourceString, string aKey, string aIv)
        {
            return Encrypt(sourceString, aKey, aIv, Encoding.UTF8);
        }

        /// <summary>
        /// 摘要：加密指定字符串返回字节数组
        /// </summary>
        public static byte[] Encrypt(string sourceString, string aKey, string aIv, Encoding encoding)
        {
            // Trim is used only for this test: a string of spaces counts as empty and yields null,
            // but any non-empty string is encoded untrimmed.
            if (sourceString == null || sourceString.Trim().Length == 0)
            {
                return null;
            }

            return Encrypt(encoding.GetBytes(sourceString), aKey, aIv);
        }

        /// <summary>
        /// 摘要：加密指定字节数组返回字节数组
        /// </summary>
        public static byte[] Encrypt(byte[] data, string aKey, string aIv)
        {
            if (data == null || data.Length == 0)
            {
                // Empty input returns an empty array, not null, unlike the string overload's
                // result for blank text.
                return new byte[0];
            }
            try
            {
                using (DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider())
                {
                    // DES needs an 8-byte key and an 8-byte IV, and ASCII gives one byte per
                    // character. Both strings must therefore be 8 characters long, or the
                    // assignment throws and the catch returns null.
                    dESCryptoServiceProvider.Key = Encoding.ASCII.GetBytes(aKey);
                    dESCryptoServiceProvider.IV = Encoding.ASCII.GetBytes(aIv);
                    using (ICryptoTransform cryptoTransform = dESCryptoServiceProvider.CreateEncryptor())
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            using (
                                CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform,
                                                                             CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(data, 0, data.Length);
                                // FlushFinalBlock pads and writes the last block; without it the
                                // tail of the data would never reach memoryStream. With the
                                // default PKCS7 padding the output rounds up to a multiple of 8
                                // bytes: 5 input bytes give 8, and 8 give 16.
                                cryptoStream.FlushFinalBlock();
                                return memoryStream.ToArray();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 将加密的字符串转换为十六进制的字节数组
        /// </summary>
        public static byte[] GetBytes(string encrypt)
        {
            if (encrypt == null || encrypt.Trim().Length == 0)
            {
                return null;
            }
            try
            {
                // Each output byte takes two characters, so an odd trailing character is ignored:
                // "ABC" gives one byte, 0xAB. A non-hex pair makes Convert throw, and the method
                // returns null.
                var inputByteArray = new byte[encrypt.Length / 2];
                for (int i = 0; i < encrypt.Length / 2; i++)
                {
                    //将字符串16进制字符转换为字节大小 如果是byte（16）那么输出的是16
                    inputByteArray[i] = (byte)Convert.ToInt32(encrypt.Substring(i * 2, 2), 16);
                }
                return inputByteArray;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 摘要：加密的字符串为16进制解密
        /// </summary>
        public static string DecryptWithHex(string encryptedString, string aKey, string aIv)
        {
            if (encryptedString == null || encryptedString.Trim().Length == 0)
            {
                return string.Empty;
            }
            try
            {
                // If GetBytes fails it returns null, which Decrypt passes on as null. Bad hex, a
                // wrong key or bad padding therefore all end as an empty string. The plaintext is
                // read as UTF-8, matching EncryptToHex.
                byte[] resultBytes = Decrypt(GetBytes(encryptedString), aKey, aIv);
                if (resultBytes == null)
                {
                    return string.Empty;
                }
                return Encoding.UTF8.GetString(resultBytes);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 摘要：加密的字符串为UrlTokenDecode解密
        /// </summary>
        public static string DecryptWithUrlTokenDecode(string encryptedString, string aKey, string aIv)
        {
            return DecryptWithUrlTokenDecode(encryptedString, aKey, aIv, Encoding.UTF8);
        }

        /// <summary>
        /// 摘要：加密的字符串为UrlTokenDecode解密
        /// </summary>
        public static string DecryptWithUrlTokenDecode(string encryptedString, string aKey, string aIv, Encoding encoding)
        {
            if (encryptedString == null || encryptedString.Trim().Length == 0)
            {
                return string.Empty;
            }
            try
            {
                byte[] resultBytes = Decrypt(HttpServerUtility.UrlTokenDecode(encryptedString), aKey, aIv);
                if (resultBytes == null)
                {
                    return string.Empty;
                }
                // The caller's encoding must match the one used at encryption, or the characters
                // come out wrong without any error.
                return encoding.GetString(resultBytes);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 摘要：加密的字符串为字节解密
        /// </summary>
        public static byte[] Decrypt(byte[] encryptedTextByte, string aKey, string aIv)
        {
            // Only null is rejected here; an empty array still goes through the decryptor.
            if (encryptedTextByte == null)
            {
                return null;
            }
            try
            {
                using (DESCryptoServiceProvider cryptoServiceProvider = new DESCryptoServiceProvider())
                {
                    cryptoServiceProvider.Key = Encoding.ASCII.GetBytes(aKey);
                    cryptoServiceProvider.IV = Encoding.ASCII.GetBytes(aIv);
                    using (ICryptoTransform cryptoTransform = cryptoServiceProvider.CreateDecryptor())
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            using (
                                CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform,
                                                                             CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(encryptedTextByte, 0, encryptedTextByte.Length);
                                // The final block is flushed and the CryptoStream disposed before
                                // reading, so the padding is already stripped; ToArray still works
                                // once the stream is closed.
                                cryptoStream.FlushFinalBlock();
                            }
                            return memoryStream.ToArray();
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
