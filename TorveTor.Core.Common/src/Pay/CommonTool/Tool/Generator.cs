/*
 * Produces a random unsigned number from four bytes of a shared cryptographic random generator,
 * cut to at most a given count of leading decimal digits.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace TorveTor.Core.Common.Pay.CommonTool.Tool
{
    public static class Generator
    {
        private static readonly RNGCryptoServiceProvider randomProvider = new RNGCryptoServiceProvider();

        /// <summary>
        /// 返回一个随机数
        /// </summary>
        /// <param name="numSeeds">种子数</param>
        /// <param name="length">长度</param>
        /// <returns></returns>
        public static uint NextRandom(int numSeeds, int length)
        {
            var sizeOfByte = 4;

            //随机字节
            var this_time_seeds = new byte[sizeOfByte];

            randomProvider.GetBytes(this_time_seeds);

            //取出前4位转无符号uint，并转成string给tempString
            var tempString = BitConverter.ToUInt32(this_time_seeds, 0).ToString();

            //如果长度超过指定长度，从最前面开始取
            if (tempString.Length > length)
            {
                // Keeps the leading digits: a draw of 3141592653 with length 4 gives 3141. Length
                // 0 leaves "", which TryParse turns into 0, and a negative length throws.
                tempString = tempString.Substring(0, length);
            }

            uint result;
            //返回最终随机数
            uint.TryParse(tempString, out result);

            return result;
        }
    }
}
