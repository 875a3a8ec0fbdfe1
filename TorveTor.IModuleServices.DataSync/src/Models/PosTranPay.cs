/*
 * Records a payment summary for one flow number. It holds gross, discount and sale amounts, desk
 * and room, guest counts, payment way and amount, shift and accounting date, and a set of
 * discount, invoice and external trade fields. Only TId, TAccount, itemseq and payAmt are
 * non-nullable value types, so they default to 0 on a new instance. Every other number and date
 * may be null.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class PosTranPay
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// 服务器端账套id
        /// </summary>
        public Int32 TAccount { get; set; }

        public String WarehouseID { get; set; }

        public String flowno { get; set; }

        /// <summary>
        /// itemseq is a Decimal here but a nullable Int32 in the order-line models, so joining
        /// lines to payments by sequence needs an explicit conversion.
        /// </summary>
        public Decimal itemseq { get; set; }

        /// <summary>
        /// GrosalAmt, DiscAmt and SaleAmt are stored side by side, and this class does not compute
        /// SaleAmt from the other two.
        /// </summary>
        public Decimal? GrosalAmt { get; set; }

        public Decimal? DiscAmt { get; set; }

        public Decimal? SaleAmt { get; set; }

        public String roomNo { get; set; }

        public String deskNo { get; set; }

        public String isInRoom { get; set; }

        public Int32? CustNumber { get; set; }

        public Int32? CustManNumber { get; set; }

        public Int32? CustWoManNumber { get; set; }

        public Int32? CustChildNumber { get; set; }

        public String payWay { get; set; }

        public String sellWay { get; set; }

        public String cardNo { get; set; }

        public String vipNo { get; set; }

        public String coinNo { get; set; }

        public Decimal? coinRate { get; set; }

        public Decimal payAmt { get; set; }

        public Decimal? OverAmt { get; set; }

        public DateTime? operDate { get; set; }

        public String operId { get; set; }

        public String saleMan { get; set; }

        public String Remark { get; set; }

        public String voucherNo { get; set; }

        public String UploadFlag { get; set; }

        public String ShiftFlowNo { get; set; }

        /// <summary>
        /// AccDate is a string, while operDate and OpenDeskDate are DateTime?, so the accounting
        /// date is carried as text and is not parsed here.
        /// </summary>
        public String AccDate { get; set; }

        public DateTime? OpenDeskDate { get; set; }

        public Decimal? AfterDiscAmt { get; set; }

        public String IsDirectDisc { get; set; }

        public String DiscStr { get; set; }

        public String DiscStrCn { get; set; }

        public String RtnFlowNo { get; set; }

        public String DeskProperty { get; set; }

        public Decimal? GiveAmt { get; set; }

        public String TimeBand { get; set; }

        public String flownoExt { get; set; }

        public String PrePayFlag { get; set; }

        public String DeskRemark { get; set; }

        public String CounterNo { get; set; }

        public String PaidID { get; set; }

        public Decimal? SpDiscAmt { get; set; }

        public String CustType { get; set; }

        public String PaiHao { get; set; }

        public String PayRemark { get; set; }

        public String OutTradeNo { get; set; }

        public String ADiscAuthId { get; set; }

        public String AuthId { get; set; }

        public String InvoiceFlag { get; set; }

        public String PayOperId { get; set; }

        public String PayNoExt { get; set; }

        public Decimal? saleQty { get; set; }

        public Decimal? giveQty { get; set; }

        public Decimal? wmIncomeAmt { get; set; }
    }
}
