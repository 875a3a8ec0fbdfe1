
/*
 * Describes one order line. Every one of its 17 properties, quantities, prices and flags included,
 * is a string; nothing here sets a default or checks a value. PosTaskDataAppOrderSendToClient and
 * PosTaskDataWxMpOrderSendToClient carry these lines in their OrderDetail lists.
 */
namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    public class PosOrderDetail
    {
        public string ItemSeq { get; set; }
        public string FoodNo { get; set; }
        public string FoodName { get; set; }
        public string FoodType { get; set; }
        public string ItemSize { get; set; }
        /// <summary>
        /// SaleQty, SalePrice and DiscAmt hold text such as "2" or "18.50", so whoever totals a
        /// line must parse them and must handle null.
        /// </summary>
        public string SaleQty { get; set; }
        public string SalePrice { get; set; }
        public string SuitNo { get; set; }
        public string OrgFoodNo { get; set; }
        public string SuitIndex { get; set; }
        public string TasteDef { get; set; }
        public string TasteManual { get; set; }
        public string PrintState { get; set; }
        public string TempFoodFlag { get; set; }
        public string CurrpriceFlag { get; set; }
        public string FromWxOpenId { get; set; }
        public string DiscAmt { get; set; }
    }
}
