/*
 * Holds one line of an order and has the same WmFrom and FlowNo fields as OrdMaster. ItemSeq is a
 * plain int.
 */
namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 订单明细
    /// </summary>
    public class OrdDetail
    {
        public int TId { get; set; }

        public string WmFrom { get; set; }

        public string FlowNo { get; set; }

        public int ItemSeq { get; set; }

        public string FoodNo { get; set; }

        public string FoodName { get; set; }

        public string FoodType { get; set; }

        public string ItemSize { get; set; }

        /// <summary>
        /// SaleQty and SalePrice are non-nullable decimals, so absent values read as 0.
        /// </summary>
        public decimal SaleQty { get; set; }

        public decimal SalePrice { get; set; }

        public string TasteManual { get; set; }

        public string TasteDef { get; set; }

        public string SkuNo { get; set; }
    }
}
