/*
 * Maps rows of the MbCardFlow table, each holding a CardId and MbNo with an operation date,
 * amounts, a score and several text identifiers; the database generates the Id key. The class
 * holds data only.
 */
using System;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("MbCardFlow")]
    public class MbCardFlow
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId and Account are required ints defaulting to 0; TId_local is nullable.
        /// </summary>
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        public string CardId { get; set; }
        public string MbNo { get; set; }
        public string PhysiNo { get; set; }
        public DateTime? OperDate { get; set; }
        public string AddType { get; set; }
        /// <summary>
        /// AddAmt is the only non-nullable decimal in this class, so it is always present and reads
        /// 0 when unset, while RealAmt, RemainAmt and the other amounts may be null.
        /// </summary>
        public decimal AddAmt { get; set; }
        public decimal? RealAmt { get; set; }
        public decimal? RemainAmt { get; set; }
        public decimal? LastCardAmt { get; set; }
        public string OperId { get; set; }
        public string Remark { get; set; }
        public string PosNO { get; set; }
        public string UploadStatus { get; set; }
        /// <summary>
        /// Accdate is a string, unlike OperDate, so this class applies no date parsing or range
        /// check to it.
        /// </summary>
        public string Accdate { get; set; }
        public string ShiftFlowNo { get; set; }
        public string TranFlowNo { get; set; }
        public decimal? AddScore { get; set; }
        public string TranFlowNoHD { get; set; }
        public string PaidFlag { get; set; }
        public decimal? DiscountAmt { get; set; }
        public decimal? PaidAmt { get; set; }
        public string PayWay { get; set; }
        public string MbExt { get; set; }
        public string SalesMan { get; set; }
        public decimal? AddTcAmt { get; set; }
        public decimal? ShiftAmt { get; set; }
        public int? CardCnt { get; set; }
        public string OutTradeNo { get; set; }
        public string orgCardId { get; set; }
        public decimal? CardAmt_b { get; set; }
        public decimal? CardAmt_g { get; set; }
        public decimal? CardAmtLeft_b { get; set; }
        public decimal? CardAmtLeft_g { get; set; }
        public decimal? CardAmt_up { get; set; }
        public decimal? TranSaleAmt { get; set; }
    }
}
