using System.Collections.Generic;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// 退时025退款实体
    /// </summary>
    public class PayRecord
    {
        /// <summary>
        /// 支付
        /// </summary>
        public List<PosTranPay> tranpay { get; set; }
        /// <summary>
        /// 流水
        /// </summary>
        public List<PosTranflow> tranflow { get; set; }
    }
}
