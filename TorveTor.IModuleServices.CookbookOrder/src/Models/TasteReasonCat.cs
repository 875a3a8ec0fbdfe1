/*
 * Holds one taste category with its style, colour, multi-select flag, order, status and stock
 * fields, and carries its options in Tastes. TasteCatNo here and TasteCatno on TasteReason differ
 * only in case.
 */
using System;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class TasteReasonCat
    {
        public int Id { get; set; }
        public int TId { get; set; }
        public int? Id_local { get; set; }
        public DateTime? CreateTime { get; set; }
        public int? Account { get; set; }

        public DateTime? ModifyDate { get; set; }
        public DateTime? CreateDate { get; set; }
        public string TasteCatNo { get; set; }
        public string TasteCatName { get; set; }
        public string TasteCatStyle { get; set; }
        /// <summary>
        /// FDefColor and FIndex are nullable ints, so either may be absent.
        /// </summary>
        public int? FDefColor { get; set; }
        /// <summary>
        /// SelMulti is a string, not a bool.
        /// </summary>
        public string SelMulti { get; set; }
        public int? FIndex { get; set; }
        public string TstCatStatus { get; set; }
        /// <summary>
        /// Tastes has no initializer, so it stays null until set and must be checked before use.
        /// </summary>
        public string TstCatStock { get; set; }

        /// <summary>
        /// 料理做法
        /// </summary>
        public List<TasteReason> Tastes { get; set; }
    }
}
