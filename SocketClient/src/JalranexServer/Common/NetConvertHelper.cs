/*
 * Converts between text and wire form for the server link. Big-endian integers are read out of
 * byte arrays, and strings are DES-encrypted or decrypted with the fixed key and IV below. Text is
 * handled as GB2312, and the outer form is Base64, raw bytes or hex. The try blocks turn failures
 * into 0, an empty string or an empty array.
 */
using System;
using System.Net;
using System.Text;
using Core.Util;

namespace JalranexServer.Common
{
    public class NetConvertHelper
    {
        /// <summary>
        /// DESHelper converts these with ASCII, so each must stay exactly 8 characters for DES.
        /// </summary>
        private const String DES_IV = "CHANGEME";
        private const String DES_KEY = "CHANGEME";

        public static Encoding EncodingGB2312 = Encoding.GetEncoding("gb2312");

        #region 装箱及拆箱

        public static int GetNetworkInt(byte[] data, int startIndex)
        {
            try
            {
                // Reads 4 bytes from startIndex as big-endian, so 00 00 01 00 gives 256. Too few
                // bytes makes the call throw, and the result becomes 0.
                return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data, startIndex));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        #endregion

        public static string DecryptData(string input)
        {
            if (String.IsNullOrEmpty(input.Trim()))
            {
                return String.Empty;
            }
            try
            {

                return EncodingGB2312.GetString(DESHelper.Decrypt(Convert.FromBase64String(input),DES_KEY,DES_IV));
            }
            catch (Exception)
            {
                return String.Empty;
            }

        }

        public static string EncryptData(string input)
        {
            if (String.IsNullOrEmpty(input.Trim()))
            {
                return string.Empty;
            }
            try
            {
                return Convert.ToBase64String(DESHelper.Encrypt(EncodingGB2312.GetBytes(input), DES_KEY, DES_IV));
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        public static byte[] EncryptByteData(String input)
        {
            if (String.IsNullOrEmpty(input.Trim()))
            {
                return new byte[0];
            }
            try
            {
                return DESHelper.Encrypt(EncodingGB2312.GetBytes(input), DES_KEY, DES_IV);
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }


        public static string EncryptToHex(string input)
        {
            if (String.IsNullOrEmpty(input.Trim())) return String.Empty;
            try
            {
                // DESHelper.EncryptToHex encodes the text as UTF-8, not GB2312, so for non-ASCII
                // input its ciphertext differs from EncryptData's.
                return DESHelper.EncryptToHex(input,DES_KEY,DES_IV);
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

    }
}
