/*
 * Builds an amount string from keypad-style tokens, one call per key press. GetDisplayString
 * appends digits, "00", "." or the shortcut values 10, 20, 50 and 100; Backspace removes the last
 * piece; GetValueString returns the result padded to the configured number of decimals. All
 * methods share three cached strings for the integer digits, the dot and the decimal digits, and
 * each display string is these joined together. SetDefaultValue preloads the cache and Reset
 * clears it, so an instance holds one entry in progress at a time.
 */
using System;

using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.CommonTool.Tool
{
    /// <summary>
    /// 常规输入重合
    /// </summary>
    public class CashFormatHelper
    {
        /// <summary>
        /// Defaults to allowing decimals with two places, an integer length limited only by
        /// int.MaxValue, and treating 10, 20, 50 and 100 as whole-amount replacements.
        /// </summary>
        public CashFormatHelper()
            : this(true, 2, int.MaxValue, true)
        {
        }

        #region 字段
        /// <summary>
        /// 缓存整数部分
        /// </summary>
        private string cacheIntegerPart = string.Empty;
        /// <summary>
        /// 缓存小数部分
        /// </summary>
        private string cacheDecimalPart = string.Empty;
        /// <summary>
        /// 分隔符
        /// </summary>
        private string cacheDot = string.Empty;
        /// <summary>
        /// 是否支持小数点
        /// </summary>
        private bool supportDot;
        /// <summary>
        /// 小数点精度
        /// </summary>
        private int scale;
        /// <summary>
        /// 最大整数长度
        /// </summary>
        private int maxInteger;
        /// <summary>
        /// 是否替换输入数据
        /// </summary>
        private bool replaceSpecialVal;
        #endregion

        /// <summary>
        /// Tokens are compared as whole strings, so a caller must pass exactly one of these values
        /// per key press; any other string is treated as invalid input.
        /// </summary>
        private const string N1 = "1";
        private const string N2 = "2";
        private const string N3 = "3";
        private const string N4 = "4";
        private const string N5 = "5";
        private const string N6 = "6";
        private const string N7 = "7";
        private const string N8 = "8";
        private const string N9 = "9";
        private const string N0 = "0";
        private const string N00 = "00";
        private const string N10 = "10";
        private const string N20 = "20";
        private const string N50 = "50";
        private const string N100 = "100";
        private const string NDot = ".";
        private const char NCDot = '.';

        #region 构造器
        /// <summary>
        /// 常规输入
        /// </summary>
        /// <param name="supportDot"></param>
        /// <param name="scale"></param>
        /// <param name="maxInteger"></param>
        /// <param name="replaceSpecialVal"></param>
        public CashFormatHelper(bool supportDot, int scale, int maxInteger, bool replaceSpecialVal)
        {
            this.supportDot = supportDot;
            this.maxInteger = maxInteger;
            this.replaceSpecialVal = replaceSpecialVal;
            // With decimals on, the scale is raised to at least 1, so 0 or a negative value
            // becomes 1. With decimals off, it is stored unchanged, because every read of scale
            // sits in a supportDot branch.
            if (supportDot)
            {
                if (scale < 1)
                {
                    scale = 1;
                }
            }
            this.scale = scale;
        }
        #endregion

        #region 方法
        #region 重置
        /// <summary>
        /// 重置cacheDecimalPart和cacheIntegerPart为空
        /// </summary>
        public void Reset()
        {
            // Clears all three parts, so the next GetDisplayString starts from an empty integer
            // part. The configuration fields keep their values.
            cacheIntegerPart = string.Empty;
            cacheDecimalPart = string.Empty;
            cacheDot = string.Empty;
        }
        #endregion

        #region 退格
        /// <summary>
        /// 退格
        /// </summary>
        public string Backspace()
        {
            // Removes one piece per call, newest first: a decimal digit, else the dot, else an
            // integer digit. For example "12.3" becomes "12.", then "12", then "1", then "", and
            // further calls keep returning "".
            if (supportDot)
            {
                if (cacheDecimalPart.Length > 0)
                {
                    cacheDecimalPart = cacheDecimalPart.Substring(0, cacheDecimalPart.Length - 1);
                    return cacheIntegerPart + cacheDot + cacheDecimalPart;
                }
                else if (cacheDot.Length > 0)
                {
                    cacheDot = string.Empty;
                    return cacheIntegerPart + cacheDot + cacheDecimalPart;
                }
                else
                {
                    if (cacheIntegerPart.Length == 0)
                    {
                        return cacheIntegerPart;
                    }
                    cacheIntegerPart = cacheIntegerPart.Substring(0, cacheIntegerPart.Length - 1);
                    return cacheIntegerPart + cacheDot + cacheDecimalPart;
                }
            }
            else
            {
                if (cacheIntegerPart.Length == 0)
                {
                    return cacheIntegerPart;
                }
                cacheIntegerPart = cacheIntegerPart.Substring(0, cacheIntegerPart.Length - 1);
                return cacheIntegerPart;
            }
        }
        #endregion

        #region 输入
        /// <summary>
        /// 数字输入
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string GetDisplayString(string input)
        {
            // A shortcut value replaces the whole entry instead of being appended: "5.2" followed
            // by "50" shows "50". This check runs before any dot handling.
            if (replaceSpecialVal)
            {
                if (input == N10 || input == N20 || input == N50 || input == N100)
                {
                    cacheDecimalPart = string.Empty;
                    cacheDot = string.Empty;
                    cacheIntegerPart = input;
                    return cacheIntegerPart;
                }
            }

            if (supportDot)
            {
                if (cacheIntegerPart.Length == 0)//整数部分为空
                {
                    //输入.或者0或者00 整数部分为0 并缓存
                    if (input == NDot || input == N0 || input == N00)
                    {
                        // The dot is cached together with the zero, so a first "0" already shows
                        // "0." and the next digit goes into the decimal part: "0" then "5" shows
                        // "0.5".
                        cacheIntegerPart = N0;
                        cacheDot = NDot;
                        return cacheIntegerPart + cacheDot;
                    }

                    //合法输入
                    if (IsInputValid(input))
                    {
                        // On an empty entry, a valid token other than the zeros and dot handled
                        // above starts the integer part. An invalid token leaves the display
                        // empty.
                        cacheIntegerPart += input;
                    }
                    return cacheIntegerPart;
                }

                // Reached when the integer part is "0" with no dot, for example after
                // SetDefaultValue("0") or after backspacing "0." to "0". Only a dot is accepted
                // here, so leading zeros such as "05" never form.
                if (cacheIntegerPart == N0 && cacheDot.Length == 0)//整数部分只为0
                {
                    if (input == NDot)
                    {
                        cacheDot = input;
                        return cacheIntegerPart + cacheDot;
                    }
                    return cacheIntegerPart;
                }

                if (HasDot())//有小数点
                {
                    if (input == NDot)//有小数点重复输入
                    {
                        return cacheIntegerPart + cacheDot + cacheDecimalPart;
                    }
                    //不合法输入
                    if (!IsInputValid(input))
                    {
                        return cacheIntegerPart + cacheDot + cacheDecimalPart;
                    }

                    // Digits beyond the scale are appended and then cut off, so once the decimals
                    // are full, further keys change nothing. With scale 2, "1.2" plus "00" gives
                    // "1.200", which is trimmed to "1.20".
                    cacheDecimalPart += input;

                    //小数只取限定值
                    if (cacheDecimalPart.Length > scale)
                    {
                        cacheDecimalPart = cacheDecimalPart.Substring(0, scale);
                    }
                    return cacheIntegerPart + cacheDot + cacheDecimalPart;
                }
                else//没有小数点
                {
                    if (input == NDot)//输入小数点
                    {
                        cacheDot = input;
                        return cacheIntegerPart + cacheDot;
                    }
                    //不合法输入
                    if (!IsInputValid(input))
                    {
                        return cacheIntegerPart;
                    }
                    string temp = cacheIntegerPart + input;
                    // If "00" would go past maxInteger, it is retried as a single "0". With
                    // maxInteger 3, "12" plus "00" would be 4 long, so "120" is kept; from "123",
                    // even "0" is too long and the entry stays "123".
                    if (temp.Length > maxInteger)
                    {
                        if (input == N00)
                        {
                            input = N0;
                            temp = cacheIntegerPart + input;
                        }
                    }

                    if (temp.Length > maxInteger)
                    {
                        return cacheIntegerPart;
                    }
                    cacheIntegerPart = temp;
                    return cacheIntegerPart;
                }
            }
            else
            {
                // Without decimals, a dot key is ignored and zeros are refused on an empty entry,
                // so the integer part never starts with 0.
                if (input == NDot)//输入小数点，无小数点的金额处理
                {
                    return cacheIntegerPart;
                }
                if (cacheIntegerPart.Length == 0)
                {
                    if (input == N0 || input == N00)
                    {
                        return cacheIntegerPart;
                    }
                }
                //不合法输入
                if (!IsInputValid(input))
                {
                    return cacheIntegerPart;
                }

                string temp = cacheIntegerPart + input;
                if (temp.Length > maxInteger)
                {
                    if (input == N00)
                    {
                        input = N0;
                        temp = cacheIntegerPart + input;
                    }
                }

                if (temp.Length > maxInteger)
                {
                    return cacheIntegerPart;
                }
                cacheIntegerPart = temp;
                return cacheIntegerPart;
            }
        }
        #endregion

        #region 获取输入值
        /// <summary>
        /// 获取输入的值
        /// </summary>
        /// <returns></returns>
        public string GetValueString()
        {
            // Always includes a dot and pads the decimals with zeros up to the scale. With scale
            // 2, entry "7." gives "7.00", "3.5" gives "3.50" and an empty entry gives "0.00".
            // Without decimals, the raw integer part is returned, which may be empty.
            if (supportDot)
            {
                string val = string.Empty;
                if (cacheIntegerPart.Length == 0)
                {
                    val = N0 + NDot + cacheDecimalPart;
                }
                else
                {
                    val = cacheIntegerPart + NDot + cacheDecimalPart;
                }
                //根据精度补0
                if (cacheDecimalPart.Length < scale)
                {
                    for (int i = 0, size = scale - cacheDecimalPart.Length; i < size; i++)
                    {
                        val += N0;
                    }
                }
                return val;
            }
            else
            {
                return cacheIntegerPart;
            }
        }
        #endregion

        #region 是否有小数
        /// <summary>
        /// 是否有小数
        /// </summary>
        /// <returns></returns>
        private bool HasDot()
        {
            // Every path that sets the dot stores exactly ".", so this test gives the same result
            // as checking whether the dot part is non-empty.
            return cacheDot == NDot;
        }
        #endregion

        #region 设置输入的数字
        /// <summary>
        /// 设置输入的数字
        /// </summary>
        /// <param name="val"></param>
        public void SetDefaultValue(string val)
        {
            if (val == null)
            {
                return;
            }

            // The value is not checked with IsInputValid, so any characters are stored as given
            // after trimming. Each piece is passed through the SafeSubString extension with
            // maxInteger or scale as the length.
            val = val.Trim();
            if (supportDot)
            {
                if (val.IndexOf(NDot) == -1)
                {
                    this.cacheIntegerPart = val.SafeSubString(0, maxInteger);
                    this.cacheDecimalPart = string.Empty;
                    this.cacheDot = string.Empty;
                }
                else
                {
                    // Only the text before the first dot and the text between the first and second
                    // dots are kept, so "1.2.3" loads as integer "1" and decimals "2".
                    string[] depart = val.Split(NCDot);
                    this.cacheIntegerPart = depart[0].SafeSubString(0, maxInteger);
                    this.cacheDecimalPart = depart[1].SafeSubString(0, scale);
                    this.cacheDot = NDot;
                }
            }
            else
            {
                if (val.IndexOf(NDot) == -1)
                {
                    this.cacheIntegerPart = val.SafeSubString(0, maxInteger);
                }
                else
                {
                    // Without decimals, any fractional part is dropped, so "12.5" loads as "12".
                    // The dot and decimal caches are not touched in this branch.
                    string[] depart = val.Split(NCDot);
                    this.cacheIntegerPart = depart[0].SafeSubString(0, maxInteger);
                }
            }
        }
        #endregion

        #region 获取数字一个数字
        /// <summary>
        /// 获取数字一个数字
        /// </summary>
        /// <param name="input"></param>
        private bool IsInputValid(string input)
        {
            // Matching is exact, so " 1" or "3.5" fail. "." is accepted here, although each call
            // site in this class has already handled a dot before calling.
            if (input == N1 || input == N2 || input == N3 || input == N4 || input == N5
                || input == N6 || input == N7 || input == N8 || input == N9 || input == N0
                || input == N00 || input == N10 || input == N20 || input == N50 || input == N100
                || input == NDot)
            {
                return true;
            }
            return false;
        }
        #endregion
        #endregion
    }
}
