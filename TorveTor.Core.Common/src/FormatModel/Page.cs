/*
 * Carries one page of results and its paging figures. Nothing here computes PageCount or checks it
 * against Total.
 */
using System.Collections.Generic;

namespace TorveTor.Core.Common.FormatModel
{
    /// <summary>One page of a paged query.</summary>
    public class Page<T>
    {
        public int PageIndex { get; set; }

        public int PageSize { get; set; }

        public int Total { get; set; }

        public int PageCount { get; set; }

        public List<T> Items { get; set; }
    }
}
