/*
 * Holds one payment line of an order, with the same WmFrom, FlowNo and ItemSeq fields as OrdDetail
 * plus the payment code, amount and card number.
 */
namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 订单付款明细
    /// </summary>
    public class OrdPayDetail
    {
        public int TId { get; set; }

        public string WmFrom { get; set; }

        public string FlowNo { get; set; }

        public int ItemSeq { get; set; }

        public string PayNo { get; set; }

        public decimal PayAmt { get; set; }

        public string PayCardNo { get; set; }

        public string PayReamrk { get; set; }

        public string OutFlowNo { get; set; }
    }
}
