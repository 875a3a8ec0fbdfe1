/*
 * Maps rows of the MbCard table to objects with a database-generated Id key; the other fields are
 * text, nullable dates, nullable counts and nullable decimal amounts and scores. The class has no
 * logic, so it keeps no relation between the amounts; whatever fills them must keep them
 * consistent.
 */
using System;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("MbCard")]
    public class MbCard
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId and Account are required and read 0 until assigned; TId_local is nullable.
        /// </summary>
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        public string mbno { get; set; }
        public string CardID { get; set; }
        public string MbExt { get; set; }
        public string CardTypeID { get; set; }
        public string MarkNo { get; set; }
        public string PhysiNo { get; set; }
        public string CardPwd { get; set; }
        public string CardRePwd { get; set; }
        public string CardIDFlow { get; set; }
        /// <summary>
        /// The card dates are nullable, so an absent start or end date is null rather than a
        /// default DateTime.
        /// </summary>
        public DateTime? CardDeliveryDate { get; set; }
        public DateTime? CardStartDate { get; set; }
        public DateTime? CardEndDate { get; set; }
        public int? CardUseTime { get; set; }
        public int? CardUseedTime { get; set; }
        public string CardStatus { get; set; }
        /// <summary>
        /// All card amounts and scores are decimal?, so summing them in C# yields null if any
        /// operand is null; for example 10 + null gives null, not 10.
        /// </summary>
        public decimal? CardTAmt { get; set; }
        public decimal? CardAddAmt { get; set; }
        public decimal? CardSubAmt { get; set; }
        public decimal? CardCurrAmt { get; set; }
        public decimal? CardTScore { get; set; }
        public decimal? CardSubScore { get; set; }
        public decimal? CardCurrScore { get; set; }
        public string SellWay { get; set; }
        public decimal? Discount { get; set; }
        public string ScoreFlag { get; set; }
        public string AmtFlag { get; set; }
        public string WriteCardFlag { get; set; }
        public string Remark { get; set; }
        public string CreateMan { get; set; }
        public DateTime? CreateDate { get; set; }
        public string ModifyMan { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string CardUpFlag { get; set; }
        public string OrgCardId { get; set; }
        /// <summary>
        /// CardAmt_up, CardAmt_b, CardAmt_g and the lst variants are separate nullable columns; the
        /// class derives none of them from the others.
        /// </summary>
        public decimal? CardAmt_up { get; set; }
        public decimal? CardAmt_b { get; set; }
        public decimal? CardAmt_g { get; set; }
        public decimal? CardAmt_blst { get; set; }
        public decimal? CardAmt_glst { get; set; }
        public DateTime? lstSaleDate { get; set; }
        public DateTime? lstAddDate { get; set; }
        public int? CardGrowUp { get; set; }
    }
}
