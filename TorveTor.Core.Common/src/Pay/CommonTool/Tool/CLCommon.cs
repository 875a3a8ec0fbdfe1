/*
 * Holds two static helpers. One drops repeated strings from an argument list; the other turns an
 * "a=1&b=2" style string into a dictionary whose values are a string, or a List<string> once a key
 * repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Core.Common.Pay.CommonTool.Tool
{
    public class CLCommon
    {
        /// <summary>
        /// 去除重复值
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static List<string> RemoveDuplicateString(params string[] str)
        {
            // Keeps the first occurrence of each value in input order. Contains scans the list on
            // every call, so the work grows with the square of the count. A null array throws at
            // str.Length.
            List<string> strList = new List<string>(str.Length);
            foreach (string item in str)
            {
                if (!strList.Contains(item))
                {
                    strList.Add(item);
                }
            }
            return strList;
        }

        /// <summary>
        /// 将query字符串反解析
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static Dictionary<string, Object> ParseQueryString(string query)
        {
            Dictionary<string, Object> dict = new Dictionary<string, Object>();
            if (query == null)
            {
                return dict;
            }

            try
            {
                string[] arr = query.Split('&');
                string[] parStr = null;
                Object obj = null;
                foreach (string pair in arr)
                {
                    parStr = pair.Split('=');
                    // Pieces without exactly one '=' are skipped, such as "flag" or "a=b=c". No
                    // URL decoding is done, so "%20" stays as written.
                    if (parStr != null && parStr.Length == 2)
                    {
                        // A repeated key turns its value into a list: "a=1&a=2&a=3" stores "1",
                        // then ["1","2"], then ["1","2","3"].
                        if (dict.ContainsKey(parStr[0]))
                        {
                            obj = dict[parStr[0]];
                            dict.Remove(parStr[0]);
                            if (obj.GetType() == typeof(List<string>))
                            {
                                ((List<string>)obj).Add(parStr[1]);
                                dict.Add(parStr[0], obj);
                            }
                            else
                            {
                                List<string> strList = new List<string>();
                                strList.Add(obj.ToString());
                                strList.Add(parStr[1]);
                                dict.Add(parStr[0], strList);
                            }
                        }
                        else
                        {
                            dict.Add(parStr[0], parStr[1]);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // If anything in the loop throws, the catch discards the exception and the pairs added
            // so far are returned. An empty query produces no two-part pieces and yields an empty
            // dictionary.
            return dict;
        }
    }
}
