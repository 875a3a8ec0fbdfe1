/*
 * Maps one row of the OrdMaster table to an object with a database-assigned TId key, text columns,
 * one DateTime, integer state fields and decimal amounts. The class only holds data: it has no
 * behavior and declares no relation to other entities.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("OrdMaster")]
    public class OrdMaster
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]//标示自动增长,插入数据的时候无需传增长的这个ID
        public int TId { get; set; }
        public string WmFrom { get; set; }
        public string FlowNo { get; set; }
        /// <summary>
        /// OrgTime is a non-nullable DateTime, so a new instance that never has it set holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime OrgTime { get; set; }
        public string CustName { get; set; }
        public string CustTel { get; set; }
        public string CustAddr { get; set; }
        public string CustRemark { get; set; }
        public int BillState { get; set; }
        public int StateFlag { get; set; }
        /// <summary>
        /// BillAmt and IncomeAmt are non-nullable decimals and start at 0 on a new instance.
        /// </summary>
        public decimal BillAmt { get; set; }
        public Int32 FlowNoExt { get; set; }
        public string TranFlowNo { get; set; }
        /// <summary>
        /// DeliveryTime is stored as text, so it is not parsed or checked as a time here.
        /// </summary>
        public string DeliveryTime { get; set; }
        public decimal IncomeAmt { get; set; }
        public string WxOpenId { get; set; }
        public string NoticeFlag { get; set; }
        public string InvoiceType { get; set; }
        public string InvoiceTitle { get; set; }
        public string TaxpayerId { get; set; }
    }
}
