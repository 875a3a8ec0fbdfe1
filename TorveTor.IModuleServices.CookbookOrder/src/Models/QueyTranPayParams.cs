using TorveTor.Core.Common.FormatModel;
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Payment search filter added on top of QueryParams. Null dates leave that end of the range
    /// open.
    /// </summary>
    public class QueyTranPayParams : QueryParams
    {
        /// <summary>
        /// 搜索字符
        /// </summary>
        public string SearchText { get; set; }
        /// <summary>
        /// 起始时间
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// 终止时间
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// 单据状态
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 交易方式
        /// </summary>
        public string PayType { get; set; }

        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string Payment { get; set; }

    }
}
