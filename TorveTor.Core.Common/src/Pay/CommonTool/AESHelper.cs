/*
 * Encrypts and decrypts strings with AES in the provider's default CBC mode with PKCS7 padding,
 * using the UTF-8 bytes of the key and IV strings as the raw key and IV. Encrypt and Decrypt do
 * the stream work and catch every exception, reporting failure as null or an empty string.
 * EncryptToHexString and DecryptHexString wrap them with UTF-8 text and hex conversion through
 * HexHelper. TemplateIV and TemplateKEY only return the two constants below.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using TorveTor.Core.Common.Pay.CommonTool.Algorithms;

namespace TorveTor.Core.Common.Pay.CommonTool
{
    /// <summary>
    /// AES加解密，此加密方式与java加密方式结果完全一样
    /// </summary>
    public static class AESHelper
    {
        /// <summary>
        /// Returned by TemplateIV; an IV string is accepted only if its UTF-8 form is exactly 16
        /// bytes, the AES block size.
        /// </summary>
        private const string TEMPLATE_IV = "YOUR_AES_IV_16CH";

        private const string TEMPLATE_KEY = "YOUR_AES_KEY_16C";

        /// <summary>
        /// 获取模版IV向量
        /// </summary>
        public static string TemplateIV
        {
            get { return TEMPLATE_IV; }
        }

        /// <summary>
        /// 获取模版KEY向量
        /// </summary>
        public static string TemplateKEY
        {
            get { return TEMPLATE_KEY; }
        }
        /// <summary>
        /// 对源字符串进行AES加密（默认为UTF-8编码）
        /// </summary>
        /// <param name="plainText">需要加密的字符串</param>
        /// <param name="key">密钥</param>
        /// <param name="iv">初始化向量IV</param>
        public static string EncryptToHexString(string plainText, string key, string iv)
        {
            var data = Encrypt(plainText, key, iv, Encoding.UTF8);
            if (data == null)
            {
                // Encrypt reports any failure, such as a key of the wrong length, as null, and
                // that null becomes an empty string here.
                return string.Empty;
            }
            return HexHelper.ToHexString(data);
        }

        /// <summary>
        /// 对源字符串进行AES解密（默认为UTF-8编码）
        /// </summary>
        /// <param name="source">HEX字符串</param>
        /// <param name="key">密钥</param>
        /// <param name="iv">初始化向量IV</param>
        public static string DecryptHexString(string source, string key, string iv)
        {
            // The hex conversion runs before Decrypt is entered, so an exception it throws is not
            // caught by Decrypt's handler.
            return Decrypt(HexHelper.StringToHex(source), key, iv, Encoding.UTF8);
        }

        #region AES加解密

        /// <summary>
        /// AES加密
        /// </summary>
        /// <param name="plainText">被加密的明文</param>
        /// <param name="key">密钥</param>
        /// <param name="iv">初始化向量IV</param>
        /// <param name="encoding">字符串编码</param>
        /// <returns>密文</returns>
        public static byte[] Encrypt(string plainText, string key,string iv, Encoding encoding)
        {
            try
            {
                byte[] bytesIn = encoding.GetBytes(plainText);
                using (AesCryptoServiceProvider aesProvider = new AesCryptoServiceProvider())
                {
                    // The key's UTF-8 bytes must number 16, 24 or 32; any other count throws here
                    // and the method returns null.
                    aesProvider.Key = Encoding.UTF8.GetBytes(key);
                    aesProvider.IV = Encoding.UTF8.GetBytes(iv);
                    using (ICryptoTransform cryptoTransform = aesProvider.CreateEncryptor())
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            using (CryptoStream cs = new CryptoStream(ms, cryptoTransform, CryptoStreamMode.Write))
                            {
                                cs.Write(bytesIn, 0, bytesIn.Length);
                                // FlushFinalBlock writes the padded last block before the buffer
                                // is read. With PKCS7, a 5-byte input gives 16 bytes of ciphertext
                                // and a 16-byte input gives 32.
                                cs.FlushFinalBlock();
                                return ms.ToArray();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A null plaintext or encoding also ends here, since the exception is swallowed.
                return null;
            }
        }

        
        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="encryptedTextByte">密文</param>
        /// <param name="key">密钥</param>
        /// <param name="iv">初始化向量IV</param>
        /// <param name="encoding">字符串编码</param>
        /// <returns>明文</returns>
        public static string Decrypt(byte[] encryptedTextByte, string key,string iv,Encoding encoding)
        {
            try
            {
                using (AesCryptoServiceProvider aesProvider = new AesCryptoServiceProvider())
                {

                    aesProvider.Key = Encoding.UTF8.GetBytes(key);
                    aesProvider.IV = Encoding.UTF8.GetBytes(iv);
                    using (ICryptoTransform cryptoTransform = aesProvider.CreateDecryptor())
                    {
                        using (MemoryStream ms = new MemoryStream(encryptedTextByte))
                        {
                            using (CryptoStream cs = new CryptoStream(ms, cryptoTransform, CryptoStreamMode.Read))
                            {
                                using (StreamReader reader = new StreamReader(cs, encoding))
                                {
                                    // ReadToEnd pulls every block through the decryptor, which
                                    // strips the padding; a wrong key or IV usually fails the
                                    // padding check and lands in the catch.
                                    return reader.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // An empty result cannot be told apart from a ciphertext whose plaintext was
                // empty.
                return string.Empty;
            }
        }

        #endregion 
    }
}
