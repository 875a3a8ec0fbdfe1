using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Completed payment line, keyed by Flowno plus Itemseq. Itemseq is a decimal, not an int.
    /// </summary>
    public class PosTranPay
    {
        public int Id { get; set; }
        public int TId { get; set; }
        public int Account { get; set; }
        /// <summary>
        /// Every string property that has an initializer starts as an empty string, not null. Code
        /// that checks for null on these will not catch unset values unless a serializer or caller
        /// assigns null explicitly.
        /// </summary>
        public string WarehouseID { get; set; } = "";
        public string Flowno { get; set; } = "";
        /// <summary>
        /// Itemseq is a decimal, so comparisons against the int ItemSeq of order lines need a
        /// conversion.
        /// </summary>
        public decimal Itemseq { get; set; }
        public string RoomNo { get; set; } = "";
        public string DeskNo { get; set; } = "";
        public string IsInRoom { get; set; } = "";
        public string PayWay { get; set; } = "";
        public string SellWay { get; set; } = "";
        public string CardNo { get; set; } = "";
        public string VipNo { get; set; } = "";
        /// <summary>
        /// 币种
        /// </summary>
        public string CoinNo { get; set; } = "";
        public string OperId { get; set; } = "";
        public string SaleMan { get; set; } = "";
        /// <summary>
        /// The amount fields are nullable except PayAmt, which defaults to 0.
        /// </summary>
        public decimal? GrosalAmt { get; set; }
        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal? DiscAmt { get; set; }
        /// <summary>
        /// 实销金额
        /// </summary>
        public decimal? SaleAmt { get; set; }
        /// <summary>
        /// 来客人数
        /// </summary>
        public int? CustNumber { get; set; }
        /// <summary>
        /// 来客男
        /// </summary>
        public int? CustManNumber { get; set; }
        /// <summary>
        /// 来客女
        /// </summary>
        public int? CustWoManNumber { get; set; }
        /// <summary>
        /// 来客儿童
        /// </summary>
        public int? CustChildNumber { get; set; }
        /// <summary>
        /// 币种兑换比率
        /// </summary>
        public decimal? CoinRate { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal PayAmt { get; set; }
        /// <summary>
        /// 溢收金额
        /// </summary>
        public decimal? OverAmt { get; set; }
        /// <summary>
        /// 经营日
        /// </summary>
        public DateTime? OperDate { get; set; }
        /// <summary>
        /// 经营时间
        /// </summary>
        public DateTime? OpenDeskDate { get; set; }
        /// <summary>
        /// 项目折扣后金额
        /// </summary>
        public decimal? AfterDiscAmt { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; } = "";
        /// <summary>
        /// 凭证号
        /// </summary>
        public string VoucherNo { get; set; } = "";
        /// <summary>
        /// 上传标志
        /// </summary>
        public string UploadFlag { get; set; } = "";
        /// <summary>
        /// 班次流水
        /// </summary>
        public string ShiftFlowNo { get; set; } = "";
        /// <summary>
        /// 会计日期
        /// </summary>
        public string AccDate { get; set; } = "";
        /// <summary>
        /// 交易折扣标记
        /// </summary>
        public string IsDirectDisc { get; set; } = "";
        /// <summary>
        /// 折扣类型
        /// </summary>
        public string DiscStr { get; set; } = "";
        /// <summary>
        /// 折扣类型
        /// </summary>
        public string DiscStrCn { get; set; } = "";
        /// <summary>
        /// 原退单流水号
        /// </summary>
        public string RtnFlowNo { get; set; } = "";
        /// <summary>
        /// 台位特征
        /// </summary>
        public string DeskProperty { get; set; } = "";
        /// <summary>
        /// 消费时段
        /// </summary>
        public string TimeBand { get; set; } = "";
        /// <summary>
        /// 扩展标识
        /// </summary>
        public string flownoExt { get; set; } = "";
        /// <summary>
        /// 特殊优惠后赠送金额
        /// </summary>
        public decimal? GiveAmt { get; set; }
        /// <summary>
        /// 预付标志
        /// </summary>
        public string PrePayFlag { get; set; } = "";
        /// <summary>
        /// 餐台备注
        /// </summary>
        public string DeskRemark { get; set; } = "";
        /// <summary>
        /// 柜台号
        /// </summary>
        public string CounterNo { get; set; } = "";
        /// <summary>
        /// 特殊优惠折扣金额
        /// </summary>
        public decimal? SpDiscAmt { get; set; }
        /// <summary>
        /// 点菜份数
        /// </summary>
        public decimal? SaleQty { get; set; }
        /// <summary>
        /// 赠送份数
        /// </summary>
        public decimal? GiveQty { get; set; }
        /// <summary>
        /// 喝汤人数
        /// </summary>
        public decimal? WmIncomeAmt { get; set; }
        /// <summary>
        /// 支付操作员编号
        /// </summary>
        public string PaidID { get; set; } = "";
        /// <summary>
        /// 客户类型
        /// </summary>
        public string CustType { get; set; } = "";
        /// <summary>
        /// 牌号
        /// </summary>
        public string PaiHao { get; set; } = "";
        /// <summary>
        /// 付款备注
        /// </summary>
        public string PayRemark { get; set; } = "";
        /// <summary>
        /// 业务单号
        /// </summary>
        public string OutTradeNo { get; set; } = "";
        /// <summary>
        /// 折扣授权人
        /// </summary>
        public string ADiscAuthId { get; set; } = "";
        /// <summary>
        /// 授权人
        /// </summary>
        public string AuthId { get; set; } = "";
        /// <summary>
        /// 电子发票标志
        /// </summary>
        public string InvoiceFlag { get; set; } = "";
        /// <summary>
        /// PayOperId and PayNoExt also start as empty strings.
        /// </summary>
        public string PayOperId { get; set; } = "";
        public string PayNoExt { get; set; } = "";
        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 台位名称
        /// </summary>
        public string DeskName { get; set; }

        /// <summary>
        /// PayWayName and SellWayName have no initializer and are null unless set. The same applies
        /// to Type and DeskName above. This differs from the other string fields in the class.
        /// </summary>
        public string PayWayName { get; set; }
        public string SellWayName { get; set; }
    }
}
