namespace TorveTor.Core.Common.FormatModel
{
    /// <summary>
    /// Paging and search request. Index is 1-based; callers that leave Index or Size out get page 1 of 20.
    /// </summary>
    public class QueryParams
    {
        public int Index { get; set; } = 1;

        public int Size { get; set; } = 20;

        public string QueryString { get; set; }

        /// <summary>True when QueryString is a big-category number (matches category numbers that start with it).</summary>
        public bool isBcat { get; set; }
    }
}
