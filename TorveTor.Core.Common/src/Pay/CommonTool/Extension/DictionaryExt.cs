/*
 * Dictionary lookup that returns string.Empty, instead of throwing, when the dictionary or key is
 * null or the key is absent.
 */
using System.Collections.Generic;

namespace TorveTor.Core.Common.Pay.CommonTool.Extension
{
	public static class DictionaryExt
	{
		public static string SafeGetStringValue(this Dictionary<string, string> dict, string key)
		{
			if (dict == null) { return string.Empty; }
			if (key == null) { return string.Empty; }

			if (dict.ContainsKey(key)) { return dict[key]; }
			return string.Empty;
		}
	}
}
