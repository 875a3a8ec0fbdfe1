using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 商城积分兑换商品
    /// </summary>
    public class McScoreProducts
    {
        /// <summary>
        /// Points exchange product.
        /// </summary>
        public int TId { get; set; }

        public string PNo { get; set; }

        public string PName { get; set; }

        /// <summary>
        /// 产品条码
        /// </summary>
        public string PBarcode { get; set; }

        /// <summary>
        /// 缩列图
        /// </summary>

        public string PSPic { get; set; }

        /// <summary>
        /// 大图片
        /// </summary>

        public string PPic1 { get; set; }
        public string PPic2 { get; set; }

        /// <summary>
        /// 1 积分换实物
        /// 2 积分换红包
        /// 3 积分换门店会员卡
        /// 4 暂时不需要印花卡等级的兑换
        /// </summary>

        public int PType { get; set; }

        /// <summary>
        /// Stock quantity; UsedQty counts what has already been exchanged.
        /// </summary>
        public int StockQty { get; set; }

        /// <summary>
        /// 已兑换量
        /// </summary>

        public int UsedQty { get; set; }

        /// <summary>
        /// Quantity shown to users.
        /// </summary>
        public int DisplayQty { get; set; }

        /// <summary>
        /// 兑换产品提示余额
        /// </summary>

        public string HintStr { get; set; }

        /// <summary>
        /// 兑换类型
        /// 1 印花兑换
        /// 2 积分兑换
        /// 3 印花加积分  目前不需要
        /// </summary>

        public int ExcType { get; set; }

        public decimal PPrice { get; set; }

        public decimal ScorePrice { get; set; }

        public decimal RmbPrice { get; set; }

        /// <summary>
        /// 领取兑奖时效
        /// Hour
        /// </summary>

        public int ExcTimeLmt { get; set; }

        /// <summary>
        /// Product state code.
        /// </summary>
        public int PState { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }
    }
}
