namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 商品停售
    /// </summary>
    public class FoodDisable
    {
        /// <summary>
        /// 本地Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 日期
        /// </summary>
        public string OperDate { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string FoodNo { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string FoodName { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// 商品规格
        /// </summary>
        public string Itemsize { get; set; }

        /// <summary>
        /// 当天停售数
        /// </summary>
        public decimal? InitQty { get; set; }

        /// <summary>
        /// 已经售数
        /// </summary>
        public decimal? SaleQty { get; set; }

        /// <summary>
        /// 剩下数
        /// </summary>
        public decimal? LeftQty { get; set; }

        /// <summary>
        /// 调减数
        /// </summary>
        public decimal? AlterQty { get; set; }
    }
}
