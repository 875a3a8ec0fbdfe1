/*
 * Holds one taste option: its number, category number, name, amount and amount and quantity
 * styles.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class TasteReason
    {
        public int Id { get; set; }
        public int TId { get; set; }
        /// <summary>
        /// Id_local is used here, where several other models use TId_local.
        /// </summary>
        public int? Id_local { get; set; }
        public DateTime? CreateTime { get; set; }
        public int? Account { get; set; }

        public DateTime? ModifyDate { get; set; }
        public DateTime? CreateDate { get; set; }
        public string TasteNo { get; set; }
        public string TasteCatno { get; set; }
        public string TasteName { get; set; }
        /// <summary>
        /// ReasonAmt is nullable, so an option with no amount carries null rather than 0.
        /// </summary>
        public decimal? ReasonAmt { get; set; }
        public string Remark { get; set; }
        /// <summary>
        /// AmtStyle and QtyStyle are strings, so this type does not limit their values.
        /// </summary>
        public string AmtStyle { get; set; }
        public string QtyStyle { get; set; }
    }
}
