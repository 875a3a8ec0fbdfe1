/*
 * Maps one row of the PosDeskInfo table: a desk number and name, its room and category numbers,
 * guest counts, open time, running amounts and linked flow numbers. Id is the database key. TId
 * and Account are required integers, and every other value-type field is nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("PosDeskInfo")]
    public class PosDeskInfo
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public Int32? Id_local { get; set; }
        public int Account { get; set; }
        public string WarehouseId { get; set; }
        public string DeskNo { get; set; }
        public string DeskName { get; set; }
        public string RoomNo { get; set; }
        /// <summary>
        /// DeskCatNo holds a category number as text. No foreign key to PosDeskCat is declared, so
        /// matching the two rows is left to the caller.
        /// </summary>
        public string DeskCatNo { get; set; }
        public Int32? OrderNo { get; set; }
        /// <summary>
        /// CustNumber and the man, woman and child counts are separate nullable columns, and
        /// nothing here keeps their sum equal to CustNumber.
        /// </summary>
        public Int32? CustNumber { get; set; }
        public Int32? CustManNumber { get; set; }
        public Int32? CustWoManNumber { get; set; }
        public Int32? CustChildNumber { get; set; }
        public string SalesMan { get; set; }
        public string TranFlowno { get; set; }
        public string PayFlowno { get; set; }
        public string DisableFlag { get; set; }
        public string DeskProperty { get; set; }
        public DateTime? OpenDeskTime { get; set; }
        public decimal? TotalAmt { get; set; }
        /// <summary>
        /// FoodCount and OKFoodCount are decimals rather than integers, so they can store
        /// fractional quantities.
        /// </summary>
        public decimal? FoodCount { get; set; }
        public decimal? OKFoodCount { get; set; }
        public string DeskPro { get; set; }
        /// <summary>
        /// PrintTime and PrePrintTime are strings, unlike the DateTime? OpenDeskTime, so they are
        /// not parsed or checked as times here.
        /// </summary>
        public string PrintTime { get; set; }
        public string PrePrintTime { get; set; }
        public decimal? PrePayAmt { get; set; }
        public string LinkFlowNo { get; set; }
        public string DeskRemark { get; set; }
        public decimal? LinkSvsAmt { get; set; }
        public string CustType { get; set; }
        public string BookNo { get; set; }
        public string QueueNo { get; set; }
        public string CheckPay { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string Remark { get; set; }
        public string WxptDeskQrCode { get; set; }
    }
}
