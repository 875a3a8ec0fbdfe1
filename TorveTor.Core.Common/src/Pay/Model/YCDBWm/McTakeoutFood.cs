/*
 * One food line in a takeout order. Nearly every field, including quantity and price, is held as a
 * string, and a flag says whether a packing box is charged.
 */
namespace TorveTor.Core.Common.Pay.Model.YCDBWm
{
    public class McTakeoutFood
    {
        public string ItemSeq { get; set; }

        public string FoodNo { get; set; }

        public string FoodName { get; set; }

        public string FoodType { get; set; }

        public string ItemSize { get; set; }

        //最小计数单位
        public string SaleQty { get; set; }

        /// <summary>
        /// SalePrice and SaleQty are strings, so any arithmetic on them needs parsing by the
        /// caller.
        /// </summary>
        public string SalePrice { get; set; }
        public string SuitNo { get; set; }
        public string OrgFoodNo { get; set; }

        public string SuitIndex { get; set; }

        public string TasteDef { get; set; }

        public string TasteManual { get; set; }

        public string TempFoodFlag { get; set; }

        public string CurrpriceFlag { get; set; }

        /// <summary>
        /// 是否需要打包费（是否需要打包盒）
        /// </summary>

        public bool IsNeedBox { get; set; }

        /// <summary>
        /// Sets every string property except ItemSeq to empty, so reading them returns "" rather
        /// than null; ItemSeq stays null and IsNeedBox stays false until assigned.
        /// </summary>
        public McTakeoutFood()
        {
            this.FoodNo = string.Empty;
            this.FoodName = string.Empty;
            this.FoodType = string.Empty;
            this.ItemSize = string.Empty;
            this.SaleQty = string.Empty;
            this.SalePrice = string.Empty;
            this.SuitNo = string.Empty;
            this.OrgFoodNo = string.Empty;
            this.SuitIndex = string.Empty;
            this.TasteDef = string.Empty;
            this.TasteManual = string.Empty;
            this.TempFoodFlag = string.Empty;
            this.CurrpriceFlag = string.Empty;
        }
    }
}
