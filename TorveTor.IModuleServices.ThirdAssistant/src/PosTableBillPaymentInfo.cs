
/*
 * Payment figures for one table, carried in PosTaskDataTableBillPaymentInfo.PaymentInfoList.
 */
namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    public class PosTableBillPaymentInfo
    {
        public string TableNo { get; set; }
        public bool ClientCheckPay { get; set; }
        public string PosFlowNo { get; set; }
        /// <summary>
        /// The amounts are decimal and start at zero, so one never set reads as 0 rather than null;
        /// ClientCheckPay likewise starts false.
        /// </summary>
        public decimal HavePaidAmt { get; set; } = 0.0M;
        public decimal SubAmt { get; set; } = 0.0M;
        public decimal DiscAmt { get; set; } = 0.0M;
        public decimal SmallAmt { get; set; } = 0.0M;
        public decimal ShouldAmt { get; set; } = 0.0M;
        public decimal MbDiscAmt { get; set; } = 0.0M;
        public decimal ServiceAmt { get; set; } = 0.0M;
    }
}
