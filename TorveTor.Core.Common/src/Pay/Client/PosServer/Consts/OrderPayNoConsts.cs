namespace TorveTor.Core.Common.Pay.Client.PosServer.Consts
{
    /// <summary>
    /// 订单支付渠道聚合代码
    /// </summary>
    public class OrderPayNoConsts
    {        
        /// <summary>
        /// 支付渠道-支付宝聚合代码
        /// </summary>
        private const string PAYNO_ALI = "ALI";
        /// <summary>
        /// 支付渠道-微信聚合代码
        /// </summary>
        private const string PAYNO_WX = "WX";
        /// <summary>
        /// 支付渠道-招商聚合代码
        /// </summary>
        private const string PAYNO_MC = "MC";
        /// <summary>
        /// 支付渠道-SCA聚合代码
        /// </summary>
        private const string PAYNO_SCA = "SCA";
        /// <summary>
        /// 支付渠道-大陆宝(银联)聚合代码
        /// </summary>
        private const string PAYNO_DLB = "DLB";
        /// <summary>
        /// 支付渠道-雷彩聚合代码
        /// </summary>
        private const string PAYNO_LCSB = "LCSB";
        /// <summary>
        /// 支付渠道-海科融通聚合代码
        /// </summary>
        private const string PAYNO_SCD = "SCD";
        /// <summary>
        /// 支付渠道-领先方案聚合代码
        /// </summary>
        private const string PAYNO_LS = "LS";
        /// <summary>
        /// Channel code with no description comment; its meaning is not stated here, so keep the
        /// value exactly as the server expects it.
        /// </summary>
        private const string PAYNO_CP = "CP";


        /// <summary>
        /// 支付渠道-支付宝聚合代码
        /// </summary>
        public static string PayNoAli { get { return PAYNO_ALI; } }
        /// <summary>
        /// 支付渠道-微信聚合代码
        /// </summary>
        public static string PayNoWx { get { return PAYNO_WX; } }        
        /// <summary>
        /// 支付渠道-招商聚合代码
        /// </summary>
        public static string PayNoMc { get { return PAYNO_MC; } }
        /// <summary>
        /// 支付渠道-SCA聚合代码
        /// </summary>                
        public static string PayNoSca { get { return PAYNO_SCA; } }
        /// <summary>
        /// 支付渠道-大陆宝(银联)聚合代码
        /// </summary>
        public static string PayNoDlb { get { return PAYNO_DLB; } }
        /// <summary>
        /// 支付渠道-雷彩聚合代码
        /// </summary>
        public static string PayNoLcsb { get { return PAYNO_LCSB; } }
        /// <summary>
        /// 支付渠道-海科融通聚合代码
        /// </summary>
        public static string PayNoScd { get { return PAYNO_SCD; } }
        /// <summary>
        /// 支付渠道-领先方案聚合代码
        /// </summary>
        public static string PayNoLs { get { return PAYNO_LS; } }

        /// <summary>
        /// Returns the constant above, like the other accessors. Callers compare against these
        /// strings, so changing a value changes what is sent on the wire.
        /// </summary>
        public static string PayNoCp { get { return PAYNO_CP; } }

    }
}
