/*
 * Holds one recharge rule as plain properties: a recharge type and value, a gift type and value,
 * an index and a limit amount.
 */
namespace TorveTor.Core.Common.Pay.Model.DradaRo.SaasMc
{
    public class McDynamicRecharge
    {
        public int TId { get; set; }

        public string RechargeType { get; set; }

        public string RechargeVal { get; set; }

        public string GiftType { get; set; }

        public string GiftVal { get; set; }

        public int FIndex { get; set; }

        public string LimitAmt { get; set; }
    }
}
