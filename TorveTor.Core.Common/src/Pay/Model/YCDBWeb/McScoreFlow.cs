using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 记录客户积分兑换流水记录
    /// </summary>
    public class McScoreFlow
    {
        /// <summary>
        /// Points exchange flow record.
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 兑换产品编号
        /// </summary>

        public string PNo { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>

        public string PName { get; set; }

        /// <summary>
        /// Product thumbnail picture.
        /// </summary>
        public string PSPic { get; set; }

        /// <summary>
        /// 兑换产品类型
        /// 1 积分换实物
        /// 2 积分换红包
        /// 4不需要印花自动兑换
        /// </summary>

        public int PType { get; set; }

        /// <summary>
        /// 兑换数量
        /// </summary>

        public int ExchangeQty { get; set; }

        /// <summary>
        /// 产品积分基价
        /// </summary>

        public decimal PPrice { get; set; }

        /// <summary>
        /// 使用的积分数量
        /// </summary>

        public decimal ChangeScore { get; set; }

        /// <summary>
        /// 微商城客户账户积分
        /// </summary>

        public decimal ScoreBalance { get; set; }

        /// <summary>
        /// 兑换的红包金额
        /// </summary>

        public decimal ExchangePrice { get; set; }

        /// <summary>
        /// 领取兑换奖励时间
        /// </summary>

        public DateTime? ExchangeDate { get; set; }

        /// <summary>
        /// 操作员备注
        /// </summary>

        public string Remark { get; set; }

        /// <summary>
        /// check账目的唯一会员券二维码信息(保存处理过会员券后的会员唯一code)
        /// </summary>

        public string CheckBarcode { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>

        public string FlowNo { get; set; }

        /// <summary>
        /// 客户唯一OpenId
        /// </summary>

        public string WxOpenId { get; set; }

        /// <summary>
        /// 微商城客户姓名
        /// </summary>

        public string UserName { get; set; }

        /// <summary>
        /// Creation time; ExchangeDate stays null until the reward is claimed.
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
