/*
 * Holds an order header with customer, delivery, amount and invoice fields. StateFlag is an int
 * whose named values are given by the nested OrdMasterState enum.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 订单头
    /// </summary>
    public class OrdMaster
    {
        public int TId { get; set; }

        public string WmFrom { get; set; }

        public string FlowNo { get; set; }

        public DateTime OrgTime { get; set; }

        public string CustName { get; set; }

        public string CustTel { get; set; }

        public string CustAddr { get; set; }

        public string CustRemark { get; set; }

        public int BillState { get; set; }

        /// <summary>
        /// StateFlag is a plain int, so compare it by casting: (int)OrdMaster.OrdMasterState.Cancel
        /// is -1 and Normal is 1. Any other value matches neither member.
        /// </summary>
        public int StateFlag { get; set; }

        public decimal BillAmt { get; set; }

        public int FlowNoExt { get; set; }

        public string TranFlowNo { get; set; }

        public string DeliveryTime { get; set; }

        public decimal IncomeAmt { get; set; }

        public string WxOpenId { get; set; }

        public string NoticeFlag { get; set; }

        public string InvoiceType { get; set; }

        public string InvoiceTitle { get; set; }

        public string TaxpayerId { get; set; }

        /// <summary>
        /// StateFlag values: 1 confirmed (normal), -1 cancelled.
        /// </summary>
        public enum OrdMasterState
        {
            Cancel = -1,
            Normal = 1
        }
    }
}
