/*
 * Holds the header of a send order: contact, address, sender, pay and send flags, amounts, dates
 * and a tran flow number.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class SendMaster
    {
        public int Id { get; set; }
        public int TId { get; set; }
        public int TAccount { get; set; }
        public string WarehouseID { get; set; }
        public string Flowno { get; set; }
        public string Tel { get; set; }
        /// <summary>
        /// PayAmt is non-nullable and reads 0 when unset, while FGrosalAmt, FDiscAmt, GiveAmt and
        /// SendPreAmt are nullable.
        /// </summary>
        public decimal PayAmt { get; set; }
        public string Remark { get; set; }
        public string CustName { get; set; }
        public string SenderID { get; set; }
        public string SenderName { get; set; }
        /// <summary>
        /// OperDate and SendDate are both nullable, so an unsent order may carry no SendDate.
        /// </summary>
        public DateTime? OperDate { get; set; }
        public string OperId { get; set; }
        public string Address { get; set; }
        public string SendFlag { get; set; }
        public decimal? FGrosalAmt { get; set; }
        public decimal? FDiscAmt { get; set; }
        public decimal? GiveAmt { get; set; }
        public string PayFlag { get; set; }
        public DateTime? SendDate { get; set; }
        public decimal? SendPreAmt { get; set; }
        /// <summary>
        /// TranFlowNo is a separate string from Flowno.
        /// </summary>
        public string TranFlowNo { get; set; }
    }
}
