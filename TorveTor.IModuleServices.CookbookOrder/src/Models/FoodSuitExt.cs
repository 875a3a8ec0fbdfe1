namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 商品换料表
    /// </summary>
    public class FoodSuitExt
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 总部ID
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 总部表主键
        /// </summary>
        public int? TId_local { get; set; }

        /// <summary>
        /// 结账标志
        /// </summary>
        public int? Account { get; set; }

        /// <summary>
        /// 套餐编号
        /// </summary>
        public string SuitNo { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string FoodNo { get; set; }

        /// <summary>
        /// 换料编号
        /// </summary>
        public string ChangeFoodNo { get; set; }

        /// <summary>
        /// 量
        /// </summary>
        public decimal? ChangeAmt { get; set; }

        /// <summary>
        /// 库房ID
        /// </summary>
        public string YSWarehouseNo { get; set; }
    }
}
