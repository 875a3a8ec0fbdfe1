using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 交易付款表
    /// </summary>
    public class PosTranPayHD
    {
        /// <summary>
        /// Pending payment line, keyed by Flowno plus ItemSeq. Unlike PosTranPay, no string here
        /// has an initializer, so unset strings are null.
        /// </summary>
        public int Id { get; set; }
        public int TId { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        /// <summary>
        /// 流水号
        /// </summary>
        public string Flowno { get; set; }
        /// <summary>
        /// 项目序号
        /// </summary>
        public decimal ItemSeq { get; set; }
        /// <summary>
        /// 付款方式
        /// </summary>
        public string PayWay { get; set; }
        /// <summary>
        /// 销售方式
        /// </summary>
        public string SellWay { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }
        /// <summary>
        /// VipNo has no default and is null when not set.
        /// </summary>
        public string VipNo { get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        public string CoinNo { get; set; }
        /// <summary>
        /// 兑换比率
        /// </summary>
        public decimal? CoinRate { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal PayAmt { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// CoinName has no default and is null when not set.
        /// </summary>
        public string CoinName { get; set; }
        /// <summary>
        /// 溢收金额
        /// </summary>
        public decimal? OverAmt { get; set; }
        /// <summary>
        /// 凭证号
        /// </summary>
        public string VoucherNo { get; set; }
        /// <summary>
        /// 是否允许修改
        /// </summary>
        public string CanModify { get; set; }
        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime? OperDate { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// 折扣后金额
        /// </summary>
        public decimal? AfterDiscAmt { get; set; }
        /// <summary>
        /// Flag fields are string codes.
        /// </summary>
        public string IsDirectDisc { get; set; }
        /// <summary>
        /// 折扣原因
        /// </summary>
        public string DiscStr { get; set; }
        /// <summary>
        /// DiscStrCn has no default and is null when not set.
        /// </summary>
        public string DiscStrCn { get; set; }
        /// <summary>
        /// HaveServiceAmt is a string flag next to the nullable ServiceAmt.
        /// </summary>
        public string HaveServiceAmt { get; set; }
        public decimal? ServiceAmt { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string RemarkCn { get; set; }
        /// <summary>
        /// DiscSolution has no default and is null when not set.
        /// </summary>
        public string DiscSolution { get; set; }
        /// <summary>
        /// 明细预付标志
        /// </summary>
        public string PrePayFlag { get; set; }
        /// <summary>
        /// SpDiscAmt is nullable.
        /// </summary>
        public decimal? SpDiscAmt { get; set; }
        public string ServiceDiscStr { get; set; }
        /// <summary>
        /// 第三方支付凭证号
        /// </summary>
        public string OutTradeNo { get; set; }
        /// <summary>
        /// 折扣授权人
        /// </summary>
        public string ADiscAuthId { get; set; }
        /// <summary>
        /// Only this string starts with a value, "N". Every other unset string in the class stays
        /// null.
        /// </summary>
        public string IsScanCode { get; set; } = "N";

        /// <summary>
        /// PayWayName has no default and is null when not set.
        /// </summary>
        public string PayWayName { get; set; }
        /// <summary>
        /// 发生位置
        /// </summary>
        public string FromDev { get; set; }
    }
}
