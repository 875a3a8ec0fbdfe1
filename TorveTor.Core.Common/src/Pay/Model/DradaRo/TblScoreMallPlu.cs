namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// Points-mall item. WareListStr joins store codes with '#'. When ExcType is 1, both ScorePrice
    /// and RmbPrice are charged.
    /// </summary>
    public class TblScoreMallPlu : TDEntityBase
    {
        /// <summary> 门店编码 </summary>
        public string WarehouseId { get; set; }

        /// <summary> 商品编码 </summary>
        public string FoodNo { get; set; }

        /// <summary> 商品状态。0：无赠品，1：有赠品 </summary>
        public int FoodType { get; set; }

        /// <summary> 库存商品数量 </summary>
        public int StockQty { get; set; }

        /// <summary> 已使用商品数量 </summary>
        public int UsedQty { get; set; }

        /// <summary> 商品参与积分兑换的门店（编码#编码） </summary>
        public string WareListStr { get; set; }

        /// <summary> 商品文字提示 </summary>
        public string HintStr { get; set; }

        /// <summary> 兑换类型。0：积分兑换，1：积分+现金兑换 </summary>
        public int ExcType { get; set; }

        /// <summary> 兑换积分 </summary>
        public decimal ScorePrice { get; set; }

        /// <summary> 兑换金额 </summary>
        public decimal RmbPrice { get; set; }

        /// <summary> 兑换时间限制，单位：天 </summary>
        public int ExcTimeLmt { get; set; }

        /// <summary> 状态。0暂存，1：启用 2：停用 </summary>
        public int PluState { get; set; }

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
