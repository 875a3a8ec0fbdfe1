/*
 * Describes one size option of a food item: its name, a sale price plus three alternative price
 * columns, a member price and a UI state.
 */
namespace TorveTor.Core.Common.Pay.Model.DradaRo.SaasMc
{
    public class McItemSize
    {
        public string FoodNo { get; set; }

        public string Name { get; set; }

        public decimal SalePrice { get; set; }
        public decimal SalePrice1 { get; set; }
        public decimal SalePrice2 { get; set; }
        public decimal SalePrice3 { get; set; }

        public decimal MemberPrice { get; set; }

        public int UIState { get; set; }
    }
}
