/*
 * Extends QueryParams with a time window and search text. BeginTime and EndTime are nullable, so
 * either one may be omitted.
 */
using TorveTor.Core.Common.FormatModel;
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class QueryOrdMasterParams : QueryParams
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? BeginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// 搜索字符
        /// </summary>
        public string SearchText { get; set; }
    }
}
