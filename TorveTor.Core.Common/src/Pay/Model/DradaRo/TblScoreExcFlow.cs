using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// 积分兑换流水表(tblScore_Exc_Flow)
    /// </summary>
    public class TblScoreExcFlow : TDEntityBase
    {
        /// <summary> 门店编码 </summary>
        public string WarehouseId { get; set; }

        /// <summary> 积分兑换条码 </summary>
        public string CheckBarCode { get; set; }

        /// <summary> 兑换积分 </summary>
        public decimal ScorePrice { get; set; }

        /// <summary> 兑换金额 </summary>
        public decimal RmbPrice { get; set; }

        /// <summary> 商品编码 </summary>
        public string FoodNo { get; set; }

        /// <summary> 商品状态。0：无赠品，1：有赠品 </summary>
        public int FoodType { get; set; }

        /// <summary> 商品数量 </summary>
        public int FoodQty { get; set; }

        /// <summary> 微信openId </summary>
        public string WxOpenId { get; set; }

        /// <summary> 客户编号 </summary>
        public string MbNo { get; set; }

        /// <summary> 兑换日期 </summary>
        public DateTime ExchangeDate { get; set; }

        /// <summary> 兑换状态。0：未使用，2：已使用 </summary>
        public int CheckState { get; set; }

        /// <summary> 使用日期 </summary>
        public DateTime CheckDate { get; set; }

        /// <summary> 兑换及使用门店操作备注 </summary>
        public string CheckRemark { get; set; }

        /// <summary> 商品名称 </summary>
        public string FoodName { get; set; }

        /// <summary> 商品包装规格 </summary>
        public string ItemSize { get; set; }

        /// <summary> 保留暂时未用 </summary>
        public string PicCrc { get; set; }

        /// <summary> 保留暂时未用 </summary>
        public string PicPath { get; set; }

        /// <summary> 商品售价 </summary>
        public decimal SalePrice1 { get; set; }
    }
}
