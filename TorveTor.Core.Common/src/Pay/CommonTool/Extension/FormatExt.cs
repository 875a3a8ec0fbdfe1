/*
 * Number-to-string helpers for decimal, float and double, in plain and nullable forms.
 * FormatDecimal uses the "N" format, which rounds to scale digits and inserts the current
 * culture's group separators. ToFixed uses "F", which rounds without separators. The CurrencyDesc
 * overloads are FormatDecimal with two digits, and the nullable overloads return defaultVal when
 * there is no value.
 */
namespace TorveTor.Core.Common.Pay.CommonTool.Extension
{
	public static class FormatExt
	{

		/// <summary>
		/// CurrencyDesc: 0.00
		/// </summary>
		public static string CurrencyDesc(this decimal val)
		{
            return FormatDecimal(val, 2);
		}
		public static string CurrencyDesc(this float val)
		{
            return FormatDecimal(val, 2);
		}

		/// <summary>
		/// CurrencyDesc: 0.00
		/// </summary>
		public static string CurrencyDesc(this decimal? val, string defaultVal = "")
		{
            return FormatDecimal(val, 2, defaultVal);
		}
		public static string CurrencyDesc(this float? val, string defaultVal)
		{
            return FormatDecimal(val, 2, defaultVal);
		}


		public static string FormatDecimal(this decimal? val, int scale, string defaultVal)
		{
			if (!val.HasValue) { return defaultVal; }
            // The format string is built per call: scale 2 gives "{0:N2}", which turns 1234.5 into
            // "1,234.50" under an en-US culture.
            return string.Format("{0:N" + scale + "}", val.Value);
		}
		public static string FormatDecimal(this float? val, int scale, string defaultVal)
		{
			if (!val.HasValue) { return defaultVal; }
            return string.Format("{0:N" + scale + "}", val.Value);
		}
        public static string FormatDecimal(this double? val, int scale, string defaultVal)
        {
            if (!val.HasValue) { return defaultVal; }
            return string.Format("{0:N" + scale + "}", val.Value);
        }
		public static string FormatDecimal(this decimal val, int scale)
		{
            return string.Format("{0:N" + scale + "}", val);
		}
		public static string FormatDecimal(this decimal val, int scale, string positivePrefix)
        {
            // Only strictly positive values get the prefix: at scale 2, 5 with "+" gives "+5.00",
            // while 0 and -5 get none.
            if (val > 0M)
            {
                return positivePrefix + string.Format("{0:N" + scale + "}", val);
            }
			return string.Format("{0:N" + scale + "}", val);
		}
		public static string FormatDecimal(this float val, int scale)
		{
            return string.Format("{0:N" + scale + "}", val);
		}
		public static string FormatDecimal(this double val, int scale)
		{
            return string.Format("{0:N" + scale + "}", val);
		}

		public static string ToFixed(this double val, int scale)
		{
			// "f2" turns 1234.5 into "1234.50"; unlike FormatDecimal, there is no group separator.
			return val.ToString("f" + scale);
		}

		public static string ToFixed(this double? val, int scale, string defaultVal)
		{
			if (!val.HasValue) { return defaultVal; }
			return val.Value.ToString("f" + scale);
		}

		public static string ToFixed(this float val, int scale)
		{
			return val.ToString("f" + scale);
		}

		public static string ToFixed(this float? val, int scale, string defaultVal)
		{
			if (!val.HasValue) { return defaultVal; }
			return val.Value.ToString("f" + scale);
		}

		public static string ToFixed(this decimal val, int scale)
		{
			return val.ToString("f" + scale);
		}

		public static string ToFixed(this decimal? val, int scale, string defaultVal)
		{
			if (!val.HasValue) { return defaultVal; }
			return val.Value.ToString("f" + scale);
		}

		/// <summary>
		/// 格式化银行的卡号或者会员卡号;
		/// 如格式化4位加空格:
		/// 6005351234567890 => 6005 3512 3456 7890
		/// </summary>
		/// <param name="cardNo"></param>
		/// <param name="groupNum"></param>
		/// <param name="groupSep"></param>
		/// <returns></returns>
		public static string FormatCardNo(this string cardNo, int groupNum, string groupSep)
		{
			var chars = cardNo.ToCharArray();

			var fmtCardNo = string.Empty;
			for (int i = 0; i < chars.Length; i++)
			{
				// Inserts the separator before every character whose index is a multiple of
				// groupNum, except the first. "123456789" with 4 and " " gives "1234 5678 9", so a
				// short group is left at the end.
				if ((i != 0) && (i % groupNum == 0))
				{
					fmtCardNo += groupSep;
				}
				fmtCardNo += chars[i].ToString();
			}
			return fmtCardNo;
		}
	}
}
