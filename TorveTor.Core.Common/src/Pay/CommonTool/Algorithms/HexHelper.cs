using System;
using System.Text;

namespace TorveTor.Core.Common.Pay.CommonTool.Algorithms
{
    /// <summary>
    /// Bytes to hex text and back (used by AESHelper for its hex cipher text).
    /// </summary>
    public static class HexHelper
    {
        /// <summary>
        /// Two upper-case hex digits per byte, no separators: {0x1f, 0xa0} gives "1FA0".
        /// </summary>
        public static string ToHexString(byte[] data)
        {
            if (data == null)
            {
                return string.Empty;
            }
            var sb = new StringBuilder(data.Length * 2);
            foreach (var b in data)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses hex text (either case) into bytes: "1fa0" gives {0x1f, 0xa0}. Text of odd
        /// length or with a non-hex digit throws FormatException.
        /// </summary>
        public static byte[] StringToHex(string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return new byte[0];
            }
            if (hex.Length % 2 != 0)
            {
                throw new FormatException("Hex string has an odd length.");
            }
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
