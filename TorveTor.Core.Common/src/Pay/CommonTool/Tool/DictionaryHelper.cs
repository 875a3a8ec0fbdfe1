/*
 * Turns dictionaries into key=value strings joined by a delimiter, parses such strings back into a
 * dictionary, orders dictionary entries by ordinal key, and groups list items under sorted keys.
 * The joining methods keep whatever order the dictionary enumerates, so key-ordered output comes
 * from passing them the result of Sort first. Keys are never escaped, and only
 * CreateLinkStringUrlEncode escapes values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace TorveTor.Core.Common.Pay.CommonTool.Tool
{
    public class DictionaryHelper
    {
        /// <summary>
        /// 字典（按key的ASCII码升序排列）
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        public static Dictionary<string, string> Sort(Dictionary<string, string> dict)
        {
            // SortedDictionary uses the ordinal string comparer, so keys follow a strict ordinal
            // byte order.
            var d = new SortedDictionary<string, string>(dict, StringComparer.Ordinal);
            // d enumerates in ascending ordinal key order, and the new Dictionary is filled in
            // that order. For keys "b", "B", "a" the sequence is "B", "a", "b", because uppercase
            // letters have lower code points. A null dict throws from the SortedDictionary
            // constructor.
            return new Dictionary<string, string>(d);
        }

        /// <summary>
        /// 字典（按key的ASCII码升序排列）
        /// 最后使用"&"相连
        /// 格式为key=value
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        public static string CreateLinkString(Dictionary<string, string> dict)
        {
            StringBuilder stb = new StringBuilder();

            foreach (var item in dict)
            {
                stb.Append(item.Key + "=" + item.Value + "&");
            }
            if (stb.Length > 0)
            {
                // Drops the single trailing '&': {a:1, b:2} builds "a=1&b=2&" and returns
                // "a=1&b=2". An empty dict skips this step and returns an empty string.
                stb.Remove(stb.Length - 1, 1);
            }

            return stb.ToString();
        }

        /// <summary>
        /// 字典（按key的ASCII码升序排列）
        /// 最后使用自定义delimiter相连
        /// 格式为key=value
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        public static string CreateLinkString(Dictionary<string, string> dict, string delimiter)
        {
            StringBuilder stb = new StringBuilder();

            foreach (var item in dict)
            {
                stb.Append(item.Key + "=" + item.Value + delimiter);
            }
            if (stb.Length > 0)
            {
                // Trims exactly one delimiter's worth of characters: with ", " the text "a=1, b=2,
                // " becomes "a=1, b=2". A null delimiter still builds the text, but it throws here
                // when dict has entries, because its Length is read.
                stb.Remove(stb.Length - delimiter.Length, delimiter.Length);
            }

            return stb.ToString();
        }

        /// <summary>
        /// 字典（按key的ASCII码升序排列）
        /// 最后使用"&"相连
        /// 格式为key=urlEncodeValue
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        public static string CreateLinkStringUrlEncode(Dictionary<string, string> dict, Encoding code)
        {
            StringBuilder stb = new StringBuilder();

            foreach (var item in dict)
            {
                // Only the value goes through HttpUtility.UrlEncode with the given encoding, so
                // spaces become '+' and other reserved bytes become %XX escapes. The key is
                // appended unchanged.
                stb.Append(item.Key + "=" + HttpUtility.UrlEncode(item.Value, code) + "&");
            }
            if (stb.Length > 0)
            {
                stb.Remove(stb.Length - 1, 1);
            }

            return stb.ToString();
        }
 
        /// <summary>
        /// 返回字典集合
        /// </summary>
        /// <param name="link">字符串（key1=value1&key2=value2&key3=value3&...）</param>
        /// <returns></returns>
        [Obsolete("已过期， 使用 HttpUtility.ParseQueryString 代替")]
        public static Dictionary<string, string> ParseQueryString(string link)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            if (link == null)
            {
                // Null input yields an empty dictionary rather than an exception.
                return dict;
            }

            // Segments are not URL-decoded. An empty segment, such as the one between "&&",
            // becomes the key "" with an empty value.
            var sArray = link.Split('&');
            foreach (string temp in sArray)
            {
                var strTemp = temp.Split(new[] { '=' }, 2);
                if (strTemp.Length == 0)
                {
                    continue;
                }
                else if (strTemp.Length == 1)
                {
                    // A bare key never replaces an existing entry: "a=1&a" leaves a as "1".
                    if (!dict.ContainsKey(strTemp[0]))
                    {
                        dict.Add(strTemp[0], string.Empty);
                    }
                }
                else if (strTemp.Length == 2)
                {
                    // A key with a value overwrites any earlier entry, so "a=1&a=2" and "a&a=2"
                    // both end with a as "2".
                    if (dict.ContainsKey(strTemp[0]))
                    {
                        dict[strTemp[0]] = strTemp[1];
                    }
                    else
                    {
                        // Segments with more than one '=', e.g. "sign=ab==", split at the first
                        // '=' only, so the rest stays in the value.
                        dict.Add(strTemp[0], strTemp[1]);
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// 按key分组，key按升序排列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="groupAndSortKey"></param>
        /// <returns></returns>
        public static SortedDictionary<string, List<T>> GroupAndSortList<T>(List<T> list, Func<T, string> groupAndSortKey)
        {
            // Unlike Sort, this SortedDictionary uses the default string comparer, which is
            // culture-sensitive, so the key order can differ from ordinal order.
            var rtnDict = new SortedDictionary<string, List<T>>();
            foreach (var item in list)
            {
                var key = groupAndSortKey(item);
                // Items whose key selector returns null are left out of the result.
                if (key == null)
                { continue; }
                // Items are added in list order, so each group keeps the input order. Taking the
                // first letter of "ab", "b", "ac" as the key gives {"a": ["ab", "ac"], "b":
                // ["b"]}.
                if (rtnDict.ContainsKey(key))
                {
                    var sublist = rtnDict[key];
                    if (sublist != null)
                    {
                        sublist.Add(item);
                    }
                }
                else
                {
                    var l = new List<T>();
                    l.Add(item);
                    rtnDict.Add(key, l);
                }
            }
            return rtnDict;
        }
    }
}
