namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Bundles an order header, a food item, the machine name and a flag for one add-to-order
    /// action. isKC is false unless it is set.
    /// </summary>
    public class kitFood
    {
        
        /// <summary>
        /// 加入餐单的订单实体类
        /// </summary>
        public PosTranFlowHD tranFlow { get; set; }
        /// <summary>
        /// 加入餐单的商品实体类
        /// </summary>
        public FoodInfo foodInfo { get; set; }
        /// <summary>
        /// 机器名称
        /// </summary>
        public string PosName { get; set; }
        /// <summary>
        /// 是否打印开餐单
        /// </summary>
        public bool isKC { get; set; }
    }
}
