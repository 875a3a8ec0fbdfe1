/*
 * Converts Chinese characters to pinyin, either whole or as first letters, using the ChineseChar
 * readings from the PinYinConverter library, and passes other characters through unchanged. The
 * string methods walk the input one character at a time and delegate to the char methods, which
 * choose among several readings through an optional prefix hint.
 */
using TorveTor.Core.Common.Pay.CommonTool.Extension;
using System;
using System.Linq;
using System.Text;
using System.Web;

using Microsoft.International.Converters.PinYinConverter;


namespace TorveTor.Core.Common.Pay.CommonTool.Tool
{
    public class PinYinHelper
    {
        /// <summary>
        /// 获取首拼音
        /// </summary>
        /// <param name="str"></param>
        /// <param name="polyphoneFirstChar"></param>
        /// <param name="polyphoneFirstIndex"></param>
        /// <param name="defaultChar"></param>
        /// <returns></returns>
        public static string GetFirstPinYin(string str, string polyphoneFirstChar = "", int polyphoneFirstIndex = 0, string defaultChar = "")
        {
            var rtn = new StringBuilder();

            var i = 0;

            var s = str;

            foreach (var c in s)
            {
                if (ChineseChar.IsValidChar(c))
                {
                    // Only the character at polyphoneFirstIndex gets the hint, and the index
                    // counts every character, Chinese or not.
                    rtn.Append(GetFirstPinYin(c, (i == polyphoneFirstIndex) ? polyphoneFirstChar : string.Empty, defaultChar));
                }
                else
                {
                    rtn.Append(c);
                }
                i++;
            }
            return rtn.ToString();
        }

        /// <summary>
        /// 获取拼音
        /// </summary>
        /// <param name="str"></param>
        /// <param name="polyphoneFirstChar"></param>
        /// <param name="polyphoneFirstIndex">使用polyphoneFirstChar的字符索引(从0开始)</param>
        /// <returns></returns>
        public static string GetFullPinYin(string str, string polyphoneFirstChar = "", int polyphoneFirstIndex = 0, string defaultChar = "")
        {
            var s = str;

            var rtn = new StringBuilder();

            int i = 0;

            foreach (var c in s)
            {
                if (ChineseChar.IsValidChar(c))
                {
                    rtn.Append(GetFullPinYin(c, (i == polyphoneFirstIndex) ? polyphoneFirstChar : string.Empty, defaultChar));
                }
                else
                {
                    rtn.Append(c);
                }
                i++;
            }

            return rtn.ToString();
        }

        public static string GetFirstPinYin(char c, string polyphoneFirstChar = "", string defaultChar = "")
        {
            var rtn = GetFullPinYin(c, polyphoneFirstChar, defaultChar);

            if (rtn.Length > 0)
            {
                // Keeps the first letter of the chosen reading. When no reading is chosen, the
                // fallback is returned as it is.
                return rtn.Substring(0, 1);
            }

            return rtn;
        }

        public static string GetFullPinYin(char c, string polyphoneFirstChar = "", string defaultChar = "")
        {
            var pystrs = new ChineseChar(c).Pinyins;

            // A character with no readings falls back to defaultChar passed through
            // NotNullOrTrimEmpty.
            if (pystrs.Count == 0)
            {
                return defaultChar.NotNullOrTrimEmpty();
            }
            else
            {
                if (pystrs.Count == 1)
                {
                    // Drops the last character of the reading, which the library gives as a tone
                    // digit: "ZHONG1" becomes "ZHONG".
                    return pystrs[0].Substring(0, pystrs[0].Length - 1);
                }
                else
                {
                    // When the hint passes IsNullOrTrimEmpty, the first of several readings is
                    // used.
                    if (polyphoneFirstChar.IsNullOrTrimEmpty())
                    {
                        return pystrs[0].Substring(0, pystrs[0].Length - 1);
                    }
                    else
                    {
                        foreach (var a_pystrs in pystrs)
                        {
                            // Picks the first reading that starts with the hint, ignoring case, so
                            // a multi-letter hint narrows the choice further: hint "ch" on
                            // readings ZHANG3 and CHANG2 gives "CHANG". If none matches,
                            // defaultChar is the fallback.
                            if (!a_pystrs.IsNullOrTrimEmpty()
                                && a_pystrs.ToUpper()
                                .StartsWith(polyphoneFirstChar.ToUpper()))
                            {
                                return a_pystrs.Substring(0, a_pystrs.Length - 1);
                            }
                        }
                    }
                    return defaultChar.NotNullOrTrimEmpty();
                }
            }
        }
    }
}
