namespace TorveTor.Core.Common.Pay.CommonTool.Tool
{
    /// <summary>
    /// Date formats. The "...Format" strings are composite formats for string.Format
    /// (DateTimeExt.ToFormatString); the "...Str" one is the bare pattern for ParseExact and
    /// must describe the same text as its composite twin.
    /// </summary>
    public static class PlainText
    {
        /// <summary>
        /// 2015-09-08
        /// </summary>
        public const string ShortDateTimeStringFormat2 = "{0:yyyy-MM-dd}";

        public const string ShortDateTimeStringFormat2Str = "yyyy-MM-dd";

        /// <summary>
        /// 2015-09-08 13:05:09
        /// </summary>
        public const string FullDateTimeStringFormat3 = "{0:yyyy-MM-dd HH:mm:ss}";

        /// <summary>
        /// 2015.09.08 13:05:09
        /// </summary>
        public const string FullDateTimeStringFormat6 = "{0:yyyy.MM.dd HH:mm:ss}";
    }
}
