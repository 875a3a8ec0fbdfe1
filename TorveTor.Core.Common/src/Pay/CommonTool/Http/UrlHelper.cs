using System;
using System.Collections.Specialized;

using System.Web;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

// must include:
// - System.Web

namespace TorveTor.Core.Common.Pay.CommonTool.Http {
    public class UrlHelper {
        /// <summary>
        /// 在 URL 后面添加 Query Key-Value 对
        /// </summary>
        /// <param name="url"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string AppendQueryString(string url, string key, string val) {
            // Everything after the first '?' is taken as the query; a fragment after it is not
            // handled separately.
            string queryStr = url.SafeSubStringExclusiveFrom("?", string.Empty);  // 获取查询字符串
            NameValueCollection dic = HttpUtility.ParseQueryString(queryStr);
            // Removes a trailing '?', so both "a" and "a?" become "a?k=v".
            url = url.TrimEnd('?');
            if (dic.Count == 0) {
                // key and val are appended without encoding, so the caller must escape them; an
                // existing key is not replaced but added again.
                url = url + "?" + key + "=" + val;
            } else {
                url = url + "&" + key + "=" + val;
            }
            return url;
        }
    }
}
