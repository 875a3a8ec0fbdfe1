/*
 * Maps one row of the PosTranPayHD table: a payment line with flow number, item sequence, pay and
 * sell way, card, VIP and coin fields, amounts, discount strings and operator details. Most of its
 * columns also appear in PosTranpay, which adds desk, customer, shift and upload fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("PosTranPayHD")]
    public class PosTranPayHD
    {
        /// <summary>
        /// Id has no DatabaseGenerated attribute here, unlike PosTranpay.Id, so how the key is
        /// assigned depends on the mapping conventions in use.
        /// </summary>
        [Key]
        public int Id { get; set; }
        public int TId { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        public string Flowno { get; set; }
        /// <summary>
        /// ItemSeq is a non-nullable decimal, matching PosTranpay.Itemseq apart from letter case.
        /// </summary>
        public decimal ItemSeq { get; set; }
        public string PayWay { get; set; }
        public string SellWay { get; set; }
        public string CardNo { get; set; }
        public string VipNo { get; set; }
        public string CoinNo { get; set; }
        public decimal? CoinRate { get; set; }
        /// <summary>
        /// PayAmt is the only required amount. CoinRate, OverAmt, AfterDiscAmt, ServiceAmt and
        /// SpDiscAmt may be null.
        /// </summary>
        public decimal PayAmt { get; set; }
        public string Remark { get; set; }
        public string CoinName { get; set; }
        public decimal? OverAmt { get; set; }
        public string VoucherNo { get; set; }
        public string CanModify { get; set; }
        public DateTime? OperDate { get; set; }
        public string OperId { get; set; }
        public decimal? AfterDiscAmt { get; set; }
        public string IsDirectDisc { get; set; }
        public string DiscStr { get; set; }
        public string DiscStrCn { get; set; }
        /// <summary>
        /// HaveServiceAmt is a string flag kept next to ServiceAmt, and nothing here ties the flag
        /// to whether ServiceAmt is null.
        /// </summary>
        public string HaveServiceAmt { get; set; }
        public decimal? ServiceAmt { get; set; }
        public string RemarkCn { get; set; }
        public string DiscSolution { get; set; }
        public string PrePayFlag { get; set; }
        public decimal? SpDiscAmt { get; set; }
        public string ServiceDiscStr { get; set; }
        public string OutTradeNo { get; set; }
        public string ADiscAuthId { get; set; }
        public string IsScanCode { get; set; }
        public string FromDev { get; set; }
    }
}
