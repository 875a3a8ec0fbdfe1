namespace CalraRel.Core.Common.Pay.Model
{
    /// <summary>
    /// The scan-code pay channel set for the store (ScInfo PValue T/L/S/X, otherwise the official one); the number
    /// is what IActPayService.RealPay takes as paywayChannel.
    /// </summary>
    public enum PayWayChannel
    {
        Offical = 0,
        TaiXing = 1,
        LcsWay = 2,
        ShatlWay = 3,
        XinWa = 4
    }

    /// <summary>The same channels as IActPayService.PayCheck numbers them (0 = official).</summary>
    public enum PayChannelType
    {
        CarefreePay = 1,
        CarefreePayL = 2,
        CarefreePayM = 3,
        CarefreePayX = 4
    }

    /// <summary>Tells the wallet from a customer's payment code.</summary>
    public static class PayProvider
    {
        /// <summary>
        /// WeChat payment codes are 18 digits starting 10-15, Alipay codes 16-24 digits starting 25-30;
        /// anything else is no payment code (null).
        /// </summary>
        public static PayType? GetPayProvider(string code)
        {
            code = (code ?? string.Empty).Trim();
            if (code.Length < 16 || code.Length > 24) return null;
            foreach (var c in code)
                if (c < '0' || c > '9') return null;
            var prefix = int.Parse(code.Substring(0, 2));
            if (code.Length == 18 && prefix >= 10 && prefix <= 15) return PayType.WxPay;
            if (prefix >= 25 && prefix <= 30) return PayType.AliPay;
            return null;
        }
    }
}
