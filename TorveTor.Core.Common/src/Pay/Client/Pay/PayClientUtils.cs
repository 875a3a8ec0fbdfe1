/*
 * Static helpers for payment requests: one builds merchant trade numbers, the other builds the
 * text that is signed.
 */
using System;
using System.Collections.Generic;
using TorveTor.Core.Common.Pay.CommonTool.Tool;

namespace TorveTor.Core.Common.Pay.Client.Pay
{
    public sealed class PayClientUtils
    {
        public static string GenOutTradeNo(string routeIdentity)
        {
            // Concatenates the prefix, the current local tick count in decimal, and the first
            // eight characters of a decimal number read from the first eight bytes of a new GUID.
            return routeIdentity + Convert.ToString(DateTime.Now.Ticks) + Convert.ToString(BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0)).Substring(0, 8);
        }

        public static string GenOutTradeNo()
        {
            return GenOutTradeNo(string.Empty);
        }

        public static string GenSignLink(Dictionary<string, string> dictParams, string dogNo, string signKey)
        {
            if (dictParams == null)
            {
                return string.Empty;
            }
            // Sorts through DictionaryHelper and joins into a link string, then lowercases that
            // string; the key is appended after lowercasing, so it keeps its own case.
            dictParams = DictionaryHelper.Sort(dictParams);
            return DictionaryHelper.CreateLinkString(dictParams).ToLower() + "&key=" + signKey;
        }
    }
}
