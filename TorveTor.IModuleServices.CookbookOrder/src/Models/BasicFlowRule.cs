using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 单据号规则表
    /// </summary>
    public class BasicFlowRule
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 前台号
        /// </summary>
        public string PosNo { get;  set; }

        /// <summary>
        /// 单据类别 
        /// </summary> 
        /// <remarks>
        /// 1：交易  
        /// 2：柜台收银 
        /// 5：调拨 
        /// 6：退货 
        /// 7：盘点 
        /// 9：派送单 
        /// 10：领用
        /// 11：包厢预定单
        /// 12：门店进出货
        /// 13：包厢退单
        /// 14:商品进出单
        /// </remarks>
        public int Type { get; set; }

        /// <summary>
        /// 时间戳 
        /// </summary>
        /// <remarks>
        /// 1:2014-07-26
        /// 2:140726
        /// 3:20140726
        /// 4:1407（年月）
        /// 5:14072611（年月日时）
        /// </remarks>
        public string Timestamp { get; set; }

        /// <summary>
        /// 流水号长度
        /// </summary>
        /// <remarks>
        /// 根据字段长度跟时间戳的长度计算而生
        /// </remarks>
        public int SerialNumLen { get; set; }

        /// <summary>
        /// 流水号,防止流水号值为0,默认值为1
        /// </summary>
        public int SerialNum { get; set; } = 1;

    }
}
