
/*
 * Describes one bill line as carried in PosTaskDataTableBillList.BillList. Every field is a
 * string, prices and quantities included, and none is defaulted or checked.
 */
namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    public class PosTableBillListItem
    {
        /// <summary>
        /// Each row carries its own TableNo, so one list can mix lines from several tables and a
        /// reader filters on it.
        /// </summary>
        public string TableNo { get; set; }
        public string ItemSeq { get; set; }
        public string BCatNo { get; set; }
        public string BCatName { get; set; }
        public string SCatNo { get; set; }
        public string SCatName { get; set; }
        public string PluNo { get; set; }
        public string PluName { get; set; }
        public string UnitName { get; set; }
        public string ItemSize { get; set; }
        public string SaleQty { get; set; }
        public string SalePrice { get; set; }
        public string MemberPrice { get; set; }
        public string FoodType { get; set; }
        public string DiscFlag { get; set; }
    }
}
