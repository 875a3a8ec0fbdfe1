/*
 * Holds one payment record of a POS bill: flow number, amounts, desk and room, guest counts,
 * payment and sales method, currency, operator, authorisation and member card details. The class
 * has no behaviour. Its constructor sets every property: text fields become empty strings,
 * nullable numbers become 0 and both dates become 1900-01-01. A new record therefore never reads
 * as null, and an unset date can be told apart by that value.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PosPrint.model
{
    public class PosBillPayInfo
    {
        /// <summary>
	    /// Id
	    /// </summary>	
		public int? TId { get; set; }

		public int? TAccount { get; set; }

        /// <summary>
	    /// 仓库编号
	    /// </summary>	
		public string WarehouseID { get; set; }

		public string flowno { get; set; }

		/// <summary>
		/// A sequence number typed as decimal?, so callers compare it as a decimal, not an int.
		/// </summary>
		public decimal? itemseq { get; set; }

		public string ShiftFlowNo { get; set; }

		/// <summary>
		/// GrosalAmt, DiscAmt and SaleAmt are separate nullable values; nothing here computes one
		/// from the others, so each must be filled by the caller.
		/// </summary>
		public decimal? GrosalAmt { get; set; }

		public decimal? DiscAmt { get; set; }

		public decimal? SaleAmt { get; set; }

		public string roomNo { get; set; }

		public string deskNo { get; set; }

		public string isInRoom { get; set; }

		/// <summary>
		/// CustNumber and the man, woman and child counts are stored independently; this class does
		/// not keep them summed.
		/// </summary>
		public int? CustNumber { get; set; }

		public int? CustManNumber { get; set; }

		public int? CustWoManNumber { get; set; }

		public int? CustChildNumber { get; set; }

		public string payWay { get; set; }

		public string sellWay { get; set; }

		public string cardNo { get; set; }

		public string vipNo { get; set; }

        /// <summary>
	    /// 币种
	    /// </summary>	
		public string coinNo { get; set; }

        /// <summary>
	    /// 币种比率
	    /// </summary>	
		public decimal? coinRate { get; set; }

		/// <summary>
		/// payAmt and OverAmt are also just stored; the class does no arithmetic between them.
		/// </summary>
		public decimal? payAmt { get; set; }

		public decimal? OverAmt { get; set; }

		public DateTime? operDate { get; set; }

		public string operId { get; set; }

		public string saleMan { get; set; }

		public string Remark { get; set; }

		public string voucherNo { get; set; }

		public string UploadFlag { get; set; }

        /// <summary>
	    /// 交班表流水
	    /// </summary>	
		public string AccDate { get; set; }

		public DateTime? OpenDeskDate { get; set; }

		public decimal? AfterDiscAmt { get; set; }

		public string IsDirectDisc { get; set; }

		public string DiscStr { get; set; }

        /// <summary>
	    /// 折扣性质CN
	    /// </summary>	
		public string DiscStrCn { get; set; }

		public string RtnFlowNo { get; set; }

		public string DeskProperty { get; set; }

		public decimal? GiveAmt { get; set; }

		public string TimeBand { get; set; }

		public string flownoExt { get; set; }

		public string PrePayFlag { get; set; }

		public string DeskRemark { get; set; }

        /// <summary>
	    /// 收银机号
	    /// </summary>	
		public string CounterNo { get; set; }

        /// <summary>
	    /// 收款人ID
	    /// </summary>	
		public string PaidID { get; set; }

        /// <summary>
	    /// 特殊折扣（优免） 只用来汇总
	    /// </summary>	
		public decimal? SpDiscAmt { get; set; }

        /// <summary>
	    /// Ca的账单类型
	    /// </summary>	
		public string CustType { get; set; }

        /// <summary>
	    /// 排号
	    /// </summary>	
		public string PaiHao { get; set; }

        /// <summary>
	    /// 备注扩展 目前最大.
	    /// </summary>	
		public string PayRemark { get; set; }

        /// <summary>
	    /// 外部支付交易号 扩展
	    /// </summary>	
		public string OutTradeNo { get; set; }

        /// <summary>
	    /// 折扣授权ID
	    /// </summary>	
		public string ADiscAuthId { get; set; }

        /// <summary>
	    /// 授权ID
	    /// </summary>	
		public string AuthId { get; set; }

        /// <summary>
	    /// 发票标志
	    /// </summary>	
		public string InvoiceFlag { get; set; }

		public string PayOperId { get; set; }

		public string PayNoExt { get; set; }

		public decimal? saleQty { get; set; }

		public decimal? giveQty { get; set; }

		public decimal? wmIncomeAmt { get; set; }

		public string payName { get; set; }

        /// <summary>
	    /// 会员卡号
	    /// </summary>	
		public string mbNo { get; set; }

        /// <summary>
	    /// 会员卡姓名
	    /// </summary>	
		public string mbName { get; set; }

        /// <summary>
	    /// 付款前会员余额
	    /// </summary>	
		public decimal? cardCurrAmt { get; set; }

        /// <summary>
	    /// 付款前会员积分
	    /// </summary>	
		public decimal? cardCurrScore { get; set; }

        /// <summary>
	    /// 会员余额成本价
	    /// </summary>	
		public decimal? cardCostAmt { get; set; }

        /// <summary>
	    /// 会员手机号
	    /// </summary>	
		public string mbMobile { get; set; }
        /// <summary>
        /// Because every nullable number is set to 0 here, HasValue is true on a fresh record; null
        /// can only appear if a caller assigns it.
        /// </summary>
        public PosBillPayInfo()
        {
            TId = 0;
            TAccount = 0;
            WarehouseID = string.Empty;
            flowno = string.Empty;
            // The default sequence 0 is what an unfilled record reports.
            itemseq = 0;
            GrosalAmt = 0;
            DiscAmt = 0;
            SaleAmt = 0;
            roomNo = string.Empty;
            deskNo = string.Empty;
            isInRoom = string.Empty;
            CustNumber = 0;
            CustManNumber = 0;
            CustWoManNumber = 0;
            CustChildNumber = 0;
            payWay = string.Empty;
            sellWay = string.Empty;
            cardNo = string.Empty;
            vipNo = string.Empty;
            coinNo= string.Empty;
            // A default rate of 0 turns any amount multiplied by it into 0 (100 × 0 = 0), so the
            // rate must be set before any such conversion.
            coinRate= 0;
            payAmt= 0;
            OverAmt= 0;
            // 1900-01-01 stands for "no operation date" here and for OpenDeskDate below; a check
            // for null on either finds nothing on a new record.
            operDate= Convert.ToDateTime("1900-01-01");
            operId= string.Empty;
            saleMan= string.Empty;
            Remark= string.Empty;
            voucherNo= string.Empty;
            UploadFlag= string.Empty;
            ShiftFlowNo= string.Empty;
            AccDate= string.Empty;
            OpenDeskDate = Convert.ToDateTime("1900-01-01");
            AfterDiscAmt= 0;
            IsDirectDisc= string.Empty;
            DiscStr= string.Empty;
            DiscStrCn= string.Empty;
            RtnFlowNo= string.Empty;
            DeskProperty= string.Empty;
            GiveAmt= 0;
            TimeBand= string.Empty;
            flownoExt= string.Empty;
            // Flag-like strings such as PrePayFlag, UploadFlag and InvoiceFlag start empty, which
            // matches none of the values a caller would set.
            PrePayFlag= string.Empty;
            DeskRemark= string.Empty;
            CounterNo= string.Empty;
            PaidID= string.Empty;
            SpDiscAmt= 0;
            CustType= string.Empty;
            PaiHao= string.Empty;
            PayRemark= string.Empty;
            OutTradeNo= string.Empty;
            ADiscAuthId= string.Empty;
            AuthId= string.Empty;
            InvoiceFlag= string.Empty;
            PayOperId= string.Empty;
            PayNoExt= string.Empty;

            // The quantity, income and card balance fields added here follow the same defaults:
            // numbers 0, text empty.
            saleQty = 0;
            giveQty = 0;
            wmIncomeAmt = 0;
            payName = string.Empty;
            mbNo = string.Empty;
            mbName = string.Empty;
            cardCurrAmt = 0;
            cardCurrScore = 0;
            cardCostAmt = 0;

            mbMobile = string.Empty;
        }

    }
}
