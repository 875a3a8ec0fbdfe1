/*
 * Maps one row of the PosDeskCat table: a category number and name together with pricing,
 * service-charge, time-unit and person-count fields. Id is the database key. Id_local and almost
 * every numeric and date field are nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("PosDeskCat")]
    public class PosDeskCat
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public Int32? Id_local { get; set; }
        public int Account { get; set; }
        public string WarehouseId { get; set; }
        public string DeskCatNo { get; set; }
        public string DeskCatName { get; set; }
        public string SalePriceSet { get; set; }
        public string LowType { get; set; }
        /// <summary>
        /// LowAmt, ServiceAmt, StartAmt, NormalAmt and OverAmt are nullable decimals, so any
        /// calculation that uses them must decide what null means.
        /// </summary>
        public decimal? LowAmt { get; set; }
        public string LowSolution { get; set; }
        public string ServiceLow { get; set; }
        public string ServiceType { get; set; }
        public string ServiceMode { get; set; }
        public decimal? ServiceAmt { get; set; }
        /// <summary>
        /// TimeUnit, StartMin and OverMin are nullable integers, and this class enforces no range
        /// or ordering between them.
        /// </summary>
        public Int32? TimeUnit { get; set; }
        public Int32? StartMin { get; set; }
        public Int32? OverMin { get; set; }
        public decimal? StartAmt { get; set; }
        public decimal? NormalAmt { get; set; }
        public decimal? OverAmt { get; set; }
        public string OverType { get; set; }
        public string QueMark { get; set; }
        /// <summary>
        /// MinPerson and MaxPerson are separate nullable integers, and nothing here checks that
        /// MinPerson is not above MaxPerson.
        /// </summary>
        public Int32? MinPerson { get; set; }
        public Int32? MaxPerson { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string Remark { get; set; }
    }
}
