/*
 * Defines two plain records. The first is one product line of a mall order, tied to its order
 * through FlowNo. The second, McPlatQrcode, pairs an account and WarehouseId with certificate,
 * binding code, URL and status fields.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 微商城订单的产品信息
    /// </summary>
    public class McPlatOrderProducts
    {
        public int TId { get; set; }

        public string PNo { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>

        public string PName { get; set; }

        /// <summary>
        /// 产品图片
        /// </summary>

        public string PSPic { get; set; }

        /// <summary>
        /// 兑换方式
        /// 1积分兑换
        /// 2RMB兑换   现在只能是1
        /// </summary>

        public int PType { get; set; }

        /// <summary>
        /// PPrice and PQty are stored alongside ScorePrice and RmbPrice; nothing here derives one
        /// from the others, so callers keep them consistent.
        /// </summary>
        public decimal PPrice { get; set; }

        public decimal PQty { get; set; }

        /// <summary>
        /// 消耗的积分
        /// </summary>

        public decimal ScorePrice { get; set; }

        /// <summary>
        /// 支付的RMB
        /// </summary>

        public decimal RmbPrice { get; set; }

        /// <summary>
        /// 订单流水号
        /// </summary>

        public string FlowNo { get; set; }

        public DateTime CreateTime { get; set; }
    }

    /// <summary>
    /// Independent of the order line above; its TAccount and WarehouseId pair has the same names
    /// and types as the fields on the store and user-card records.
    /// </summary>
    public class McPlatQrcode
    {
        public int TId { get; set; }

        public int TAccount { get; set; }

        public string WarehouseId { get; set; }

        public string Cert { get; set; }

        public string BindCert { get; set; }

        public string BindCode { get; set; }

        public string WxUrl { get; set; }

        public int Status { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
