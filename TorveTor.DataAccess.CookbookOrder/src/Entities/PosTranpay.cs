/*
 * Maps one row of the PosTranpay table, a wider payment record than PosTranPayHD. Besides the pay
 * way, card, coin and discount fields, it carries gross, discount and sale amounts, room and desk
 * numbers, guest counts, shift and account-date fields, and quantity and income amounts. Id is the
 * database key. TId, Account, Itemseq and PayAmt are the only required value-type fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("PosTranpay")]
    public class PosTranpay
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        public string Flowno { get; set; }
        public decimal Itemseq { get; set; }
        /// <summary>
        /// GrosalAmt, DiscAmt and SaleAmt are stored separately and are nullable, and nothing in
        /// this class computes one from the others.
        /// </summary>
        public decimal? GrosalAmt { get; set; }
        public decimal? DiscAmt { get; set; }
        public decimal? SaleAmt { get; set; }
        public string RoomNo { get; set; }
        public string DeskNo { get; set; }
        public string IsInRoom { get; set; }
        /// <summary>
        /// These guest counts use the same names and Int32? types as the count fields in
        /// PosDeskInfo.
        /// </summary>
        public Int32? CustNumber { get; set; }
        public Int32? CustManNumber { get; set; }
        public Int32? CustWoManNumber { get; set; }
        public Int32? CustChildNumber { get; set; }
        public string PayWay { get; set; }
        public string SellWay { get; set; }
        public string CardNo { get; set; }
        public string VipNo { get; set; }
        public string CoinNo { get; set; }
        public decimal? CoinRate { get; set; }
        public decimal PayAmt { get; set; }
        public decimal? OverAmt { get; set; }
        public DateTime? OperDate { get; set; }
        public string OperId { get; set; }
        public string SaleMan { get; set; }
        public string Remark { get; set; }
        public string VoucherNo { get; set; }
        public string UploadFlag { get; set; }
        public string ShiftFlowNo { get; set; }
        /// <summary>
        /// AccDate is text while OpenDeskDate and OperDate are DateTime?, so AccDate is not parsed
        /// as a date here.
        /// </summary>
        public string AccDate { get; set; }
        public DateTime? OpenDeskDate { get; set; }
        public decimal? AfterDiscAmt { get; set; }
        public string IsDirectDisc { get; set; }
        public string DiscStr { get; set; }
        public string DiscStrCn { get; set; }
        public string RtnFlowNo { get; set; }
        public string DeskProperty { get; set; }
        public decimal? GiveAmt { get; set; }
        public string TimeBand { get; set; }
        /// <summary>
        /// flownoExt is a string here, whereas OrdMaster.FlowNoExt is a required Int32.
        /// </summary>
        public string flownoExt { get; set; }
        public string PrePayFlag { get; set; }
        public string DeskRemark { get; set; }
        public string CounterNo { get; set; }
        public string PaidID { get; set; }
        public decimal? SpDiscAmt { get; set; }
        public string CustType { get; set; }
        public string PaiHao { get; set; }
        public string PayRemark { get; set; }
        public string OutTradeNo { get; set; }
        public string ADiscAuthId { get; set; }
        public string AuthId { get; set; }
        public string InvoiceFlag { get; set; }
        public string PayOperId { get; set; }
        public string PayNoExt { get; set; }
        /// <summary>
        /// SaleQty, GiveQty and WmIncomeAmt are nullable decimals.
        /// </summary>
        public decimal? SaleQty { get; set; }
        public decimal? GiveQty { get; set; }
        public decimal? WmIncomeAmt { get; set; }
    }
}
