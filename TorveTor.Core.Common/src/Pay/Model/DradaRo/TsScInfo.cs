/*
 * Stores one named setting per account and store. PName is the key and PValue the value, which the
 * sample below shows as JSON-style string arrays.
 */
namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    public class TsScInfo
    {
        public int TId { get; set; }

        public int TAccount { get; set; }

        public string WareHouseID { get; set; }

        public string PName { get; set; }

        public string PValue { get; set; }

        /*
         PName PValue
         "ProfitableShopList_UsageRate",["100","90","80","70","60"]
         "ShopHealth_UsageRateTarget",["40","50"]
         "ElectricSaleForecast_DayAvgSaleMaybeYouCare",["10","20","40","60"]
         "CrmMember_NewMemberEveryDayTarget",["20","30"]
         */
    }
}
