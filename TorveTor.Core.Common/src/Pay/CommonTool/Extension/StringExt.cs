/*
 * Null-tolerant string helpers. They cover substring and trim variants that return string.Empty or
 * a default instead of throwing, TryParse wrappers that fall back to a default, and formatting for
 * thousands separators, trailing zeros and byte codes. Most methods treat null and empty alike,
 * but TrimZeroScale, ReplaceMarsHan and ConvertToASCIIString expect a non-null string.
 */
using System.Text;
using System;

namespace TorveTor.Core.Common.Pay.CommonTool.Extension
{
	public static class StringExt
	{
		public static bool IsNullOrEmpty(this string str)
		{
			return string.IsNullOrEmpty(str);
		}

		public static bool IsNullOrTrimEmpty(this string str)
		{
			if (string.IsNullOrEmpty(str)) { return true; }
			// Whitespace-only strings count as empty.
			return str.Trim().Length==0;
		}

		public static string SafeSubString(this string str, int startIndex, int length = -1)
		{
			if (string.IsNullOrEmpty(str)) { return string.Empty; }

			if (startIndex < 0) { startIndex = 0; }
			if (startIndex >= str.Length) { return string.Empty; }

			// A start past the end returns empty. A length of zero or less, or one that reaches
			// the end, returns the rest: "abcdef" from 2 with length 3 gives "cde", and with 4 or
			// more gives "cdef".
			if (length <= 0 || (startIndex + length) >= str.Length)
			{
				return str.Substring(startIndex);
			}
			else
			{
				return str.Substring(startIndex, length);
			}
		}

		/// <summary>
		/// 安全的裁剪到指定的位置
		/// </summary>
		public static string SafeSubString(this string str, string value, StringComparison comparison = StringComparison.CurrentCulture)
		{
			if (string.IsNullOrEmpty(str)) { return string.Empty; }

			int ind = str.IndexOf(value, comparison);
			if (ind >= 0)
			{
				// The match itself is kept: "key=val" cut at "=" gives "=val". With no match, the
				// whole string comes back.
				return str.Substring(ind);
			}

			return str;
		}

		public static string SafeSubStringExclusiveFrom(this string str, string value, string defaultVal, StringComparison comparison = StringComparison.CurrentCulture)
		{
			if (string.IsNullOrEmpty(str)) { return string.Empty; }

			// Uses the last occurrence. Taking the substring at ind + value.Length - 1 and then
			// dropping one character yields the text after the match. For example, "a/b/c" with
			// "/" gives ind 3, then "/c", then "c"; a match at the very end gives an empty string.
			int ind = str.LastIndexOf(value, comparison);
			if (ind >= 0)
			{
				var tmp= str.Substring(ind + value.Length - 1);
				if (tmp.Length > 0)
				{
					tmp = tmp.Substring(1);
				}
				return tmp;
			}

			// defaultVal is returned only when there is no match; null or empty input already gave
			// string.Empty above.
			return defaultVal;
		}

		public static string SafeSubStringExclusiveBefore(this string str, string value, string defaultVal, StringComparison comparison = StringComparison.CurrentCulture)
		{
			if (string.IsNullOrEmpty(str)) { return string.Empty; }

			int ind = str.IndexOf(value, comparison);
			if (ind >= 0)
			{
				// Returns the text before the first occurrence: "key=val" with "=" gives "key".
				return str.Substring(0, ind);
			}

			return defaultVal;
		}

		public static string TrimStart(this string str, string value, StringComparison comparison = StringComparison.CurrentCulture)
		{
			if (string.IsNullOrEmpty(str)) { return string.Empty; }

			// The match need not be leading: everything up to and including the first occurrence
			// anywhere is removed, so "ab-cd" with "-" gives "cd".
			int ind = str.IndexOf(value, comparison);
			if (ind >= 0)
			{
				return str.Substring(ind + value.Length);
			}

			return str;
		}

		/// <summary>
		/// 安全的执行替换函数
		/// </summary>
		/// <param name="str"></param>
		/// <param name="oldVal"></param>
		/// <param name="newVal"></param>
		/// <returns></returns>
		public static string SafeReplace(this string str, string oldVal, string newVal)
		{
			if (string.IsNullOrEmpty(str)) { return string.Empty; }
			return str.Replace(oldVal, newVal);
		}

		/// <summary>
		/// 如果不为空,则直接Trim()
		/// </summary>
		/// <returns></returns>
		public static string TrimIfNotNullOrEmpty(this string str)
		{
			if (string.IsNullOrEmpty(str)) { return string.Empty; }
			return str.Trim();
		}

		/// <summary>
		/// 如果为null或者Empty，则数据默认为String.Empty,则返回String.Empty
		/// 可以更加短方便的为Empty或NULL时做一个替代操作
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string NotNullOrEmpty(this string str)
		{
			if (string.IsNullOrEmpty(str)) { return string.Empty; }
			return str;
		}

		/// <summary>
		/// 如果为null或者Empty，则数据默认为String.Empty,则返回String.Empty
		/// 可以更加短方便的为Empty或NULL时做一个替代操作
		/// </summary>
		/// <param name="str"></param>
		/// <param name="defaultStr"></param>
		/// <returns></returns>
		public static string NotNullOrEmpty(this string str, string defaultStr)
		{
			if (string.IsNullOrEmpty(str)) { return defaultStr; }
			return str;
		}

		public static string NotNullOrTrimEmpty(this string str)
		{
			if (string.IsNullOrEmpty(str)) { return string.Empty; }
			// When the string has non-space content, the original is returned untrimmed.
			if (str.Trim().Length == 0) { return string.Empty; }

			return str;
		}

		public static string NotNullOrTrimEmpty(this string str, string defaultStr)
		{
			if (string.IsNullOrEmpty(str)) { return defaultStr; }
			if (str.Trim().Length == 0) { return defaultStr; }

			return str;
		}



		/// <summary>
		/// 类型转化
		/// </summary>
		public static int ConvertToInt(this string str, int defaultVal)
		{
			if (str == null) { return defaultVal; }
			int val;
			// TryParse uses the current culture; any text it rejects, including out-of-range
			// numbers, gives defaultVal.
			if (int.TryParse(str, out val)) { return val; }
			return defaultVal;
		}

		public static short ConvertToShort(this string str, short defaultVal)
		{
			if (str == null) { return defaultVal; }
			short val;
			// For example, "40000" exceeds short.MaxValue, so defaultVal comes back.
			if (short.TryParse(str, out val)) { return val; }
			return defaultVal;
		}

		public static long ConvertToLong(this string str, long defaultVal)
		{
			if (str == null) { return defaultVal; }
			long val;
			if (long.TryParse(str, out val)) { return val; }
			return defaultVal;
		}

		public static double ConvertToDouble(this string str, double defaultVal)
		{
			if (str == null) { return defaultVal; }
			double val;
			if (double.TryParse(str, out val)) { return val; }
			return defaultVal;
		}

		public static decimal ConvertToDecimal(this string str, decimal defaultVal)
		{
			if (str == null) { return defaultVal; }
			decimal val;
			if (decimal.TryParse(str, out val)) { return val; }
			return defaultVal;
		}

		public static float ConvertToFloat(this string str, float defaultVal)
		{
			if (str == null) { return defaultVal; }
			float val;
			if (float.TryParse(str, out val)) { return val; }
			return defaultVal;
		}

		public static DateTime ConvertToDateTime(this string str, DateTime defaultVal)
		{
			if (str == null) { return defaultVal; }
			DateTime val;
			if (DateTime.TryParse(str, out val)) { return val; }
			return defaultVal;
		}

		/// <summary>
		/// 使用此方法之前，请先确保该字符串是有效的数字
		/// </summary>
		/// <returns></returns>
		public static string TrimZeroScale(this string str)
		{
			//防止 5.06 变成了5.6
			var pos = str.LastIndexOf('.');
			// Without a dot the string is returned as is, so "500" keeps its zeros.
			if (pos == -1) { return str; }

			// Only the fraction loses its trailing zeros, and then any dangling dot is removed:
			// "5.0600" gives "5.06" and "5.000" gives "5".
			return (str.Substring(0, pos + 1) + str.Substring(pos + 1).TrimEnd('0')).TrimEnd('.');
		}



		public static string ReplaceMarsHan(this string txtHanZi, string replace = "*")
		{
			string strReturn = string.Empty;
			for (int i = 0; i < txtHanZi.Length; i++)
			{
				char c = txtHanZi[i];

				// Printable ASCII, from space to tilde, is kept unchanged.
				if (c >= 32 && c <= 126)
				{
					strReturn += c.ToString();
				}
				else
				{
					// Other characters are judged by their first byte in code page 936: below 176
					// the character is replaced, and from 176 up it is kept. Control characters
					// such as a newline encode to a single low byte and are therefore replaced.
					byte[] sarr = Encoding.GetEncoding(936).GetBytes(c.ToString());
					if (sarr[0] < 176)
					{
						strReturn += replace;
					}
					else if (sarr[0] >= 176 && sarr[0] <= 215)
					{
						strReturn += c.ToString();
					}
					else if (sarr[0] >= 215)
					{
						strReturn += c.ToString();
					}
					else
					{
						strReturn += replace;
					}
				}
			}
			return strReturn;
		}


		#region "加入千位分隔符"

		public static string SeparateCashStringWithComma(this string str)
		{
			// Passes a separator function that ignores its argument and always yields ",".
			return str.SeparateCashStringWithCustom((unit) => ",");
		}

		public static string SeparateCashStringWithCustom(this string str, Func<int, string> custom)
		{
			if (str.IsNullOrTrimEmpty()) { return str; }

			// Only a string with exactly one dot has its fraction set aside; with more dots, the
			// whole string is grouped as the integer part.
			var items = str.Split('.');
			string intVal = string.Empty;
			string dotVal = string.Empty;
			if (items.Length == 2)
			{
				intVal = items[0];
				dotVal = items[1];
			}
			else
			{
				intVal = str;
			}

			// Integer parts of up to three characters need no separator and return unchanged.
			if (intVal.Length <= 3) { return str; }

			var reval = string.Empty;
			// unitNum counts the separators still to insert. Lengths that are a multiple of three
			// need one fewer: 6 digits need 1, and 7 digits need 2.
			var unitNum = intVal.Length / 3;
			if (intVal.Length % 3 == 0) { unitNum -= 1; }

			// 对于长度不是3的倍数,在第一次循环时分隔
			// 123,456,789
			//   345,678,789
			var index = 0;
			var skipIndex = intVal.Length % 3;
			var skipComma = 0;
			while (index < intVal.Length)
			{
				// The first separator goes after the leading len % 3 characters, and later ones
				// after every three. "1234567" gives skipIndex 1, so separators go before "234"
				// and "567", with custom called with 2 and then 1, giving "1,234,567".
				if ((index != 0) && (index == skipIndex))
				{
					skipComma = 0;

					// custom receives the count of separators remaining, counting down, so it can
					// vary the separator by position.
					reval += custom?.Invoke(unitNum--);
				}
				else if (skipComma == 3)
				{
					skipComma = 0;

					reval += custom?.Invoke(unitNum--);
				}

				reval += intVal[index].ToString();
				index++;
				skipComma++;
			}

			if (items.Length == 2)
			{
				return reval + "." + dotVal;
			}
			else
			{
				return reval;
			}
		}

		#endregion



		/// <summary>
		/// 转换成ASCII码字符串
		/// </summary>
		/// <param name="str"></param>
		/// <param name="reverse">是否反序</param>
		/// <returns></returns>
		public static string ConvertToASCIIString(this string str, bool reverse = false)
		{
			// Encoding.ASCII turns any non-ASCII character into the byte for "?".
			byte[] bytes = System.Text.Encoding.ASCII.GetBytes(str);
			str = string.Empty;
			if (reverse)
			{
				for (int i = (bytes.Length - 1); i >= 0; i--)
				{
					// Decimal byte values are joined with no separator: "AB" gives "6566". Reverse
					// flips the byte order, giving "6665", not the digits.
					str += bytes[i].ToString();
				}
			}
			else
			{
				for (int i = 0; i < bytes.Length; i++)
				{
					str += bytes[i].ToString();
				}
			}
			return str;
		}
	}
}
