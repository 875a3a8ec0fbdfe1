/*
 * Calls the menu, taste, remark, cancel-reason and sold-out jobs the way the page does, through
 * the shared OutsideServers fixture, and checks the JSON they return. Browsing runs after a table
 * is opened and a dish ordered, so dish counts reflect that order. Remarks are read back from the
 * stored line and table. The sold-out tests add a limit, watch it count down or mark the menu, and
 * remove it again so other tests can still order those dishes.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using Xunit;
using static TorveTor.Tests.Page;

namespace TorveTor.Tests
{
    /// <summary>
    /// The menu, tastes, remarks and cancel reasons and the sold-out limits, called as the page
    /// calls them on the sample store's 3 categories and 8 dishes, and the sold-out rule ordering rests on.
    /// </summary>
    [Collection("Database")]
    public class MenuJobTests : IClassFixture<OutsideServers>
    {
        readonly OutsideServers till;

        public MenuJobTests(OutsideServers till)
        {
            this.till = till;
        }

        /// <summary>
        /// Projects one string field from each item of a JSON array.
        /// </summary>
        static string[] Names(JToken list, string name) => list.Select(x => (string)x[name]).ToArray();

        [Fact]
        public void MenuIsBrowsedByCategoryNameSizeAndSet()
        {
            // Ordering F101 on A01 first is what makes its FoodCount 1 below.
            till.OpenTable("A01");
            till.Order("F101");
            till.Total();

            // Categories are compared in the order returned, not sorted.
            Assert.Equal(new[] { "热菜", "凉菜", "主食酒水" }, Names(till.Ok("formEvents.GetFoodBInfos()")["Entity"], "BCatName"));
            Assert.Equal(new[] { "招牌热菜" }, Names(till.Ok("formEvents.GetFoodSInfos1('01')")["Entity"], "SCatName"));
            var hot = till.Ok("formEvents.GetFoodInfos('0101')")["Entity"];
            Assert.Equal(new[] { "F101", "F102", "F103", "T001" }, Names(hot, "FoodNo").OrderBy(n => n));
            Assert.Equal(1m, (decimal)hot.Single(d => (string)d["FoodNo"] == "F101")["FoodCount"]);
            Assert.Equal(new[] { "宫保鸡丁" }, Names(till.Ok("formEvents.GetFoodInfoBySpellName('GBJD', false)")["Entity"], "FoodName"));
            Assert.Equal(4, till.Ok("formEvents.GetFoodInfosoPaging(1, '01', true, false)")["Entity"]["Items"].Count());
            // Each size becomes "name price" with the price as a whole number, sorted so the order
            // returned does not matter.
            Assert.Equal(new[] { "大份 78", "小份 58" }, till.Ok("formEvents.GetFoodItemSizeListByFoodNo('F103')")["Entity"].Select(s => $"{s["itemsize"]} {(decimal)s["salePrice1"]:0}").OrderBy(s => s));
            Assert.Equal("套", (string)till.Ok("formEvents.GetUnitByNo('04')")["Entity"]["Unitname"]);
            var swaps = till.Ok("formEvents.GetFoodSuitExtFoods('T001', 'F101')")["Entity"];
            // Swap choices for F101 inside set T001: F101 itself at 0 and F102 at 16.
            Assert.Equal(new[] { "F101 0", "F102 16" }, swaps.Select(f => $"{f["FoodNo"]} {(decimal)f["SalePrice1"]:0}").OrderBy(s => s));
        }

        [Fact]
        public void TastesAndRemarksAreSetOnLinesAndCancelReasonsOffered()
        {
            var bill = till.OpenTable("A02");
            var chicken = till.Order("F101");
            Assert.Equal(new[] { "0101", "0102", "0103" }, Names(till.Ok("formEvents.GetFoodTasteListByFoodNo('F101')")["Entity"], "TasteNo"));
            Assert.Contains("口味", Names(till.CallJson("formEvents.GetTasteCatAndList()")["Entity"]["cats"], "TasteCatName"));

            // The C# "\\t" becomes \t in the script, which the script turns into a tab, so the
            // page receives 0201, a tab and 1.
            till.Ok($"formEvents.SetRemark('{chicken.Id}', '0201\\t1', '0101\\t1', '')");
            till.Ok($"formEvents.SetWholeRemark('{bill}', '[\"0302\",\"不要香菜\"]')");

            // Stored as the taste argument first, then the remark, comma-joined: 0101\t1,0201\t1.
            Assert.Equal("0101\t1,0201\t1", Line(chicken.Id).TasteList);
            // The coded item gets a tab and 1 appended, while the free text 不要香菜 is kept as it
            // was.
            Assert.Equal("0302\t1,不要香菜", Desk("A02").DeskRemark);
            // Cancel reasons are refused until the order has been placed.
            Assert.False((bool)till.CallJson("formEvents.GetCanelReason()")["IsSucceed"]);
            till.Call("formEvents.PlaceOrder()");
            Assert.Equal(new[] { "上错菜", "客人不要了", "等待太久" }, Names(till.Ok("formEvents.GetCanelReason()")["Entity"], "CodeName"));
        }

        [Fact]
        public void SoldOutLimitIsSetCountsDownWithOrdersAndIsLifted()
        {
            till.Ok("formEvents.AddFoodDisable('F202', 3)");
            // A second limit on the same dish is refused, with a message naming the dish.
            Assert.Equal("品项(凉拌木耳)已经存在", (string)till.CallJson("formEvents.AddFoodDisable('F202', 5)")["Message"]);
            till.OpenTable("A03");
            till.Order("F202");
            // Polled until LeftQty reaches 2, the limit of 3 less the one dish ordered.
            WaitFor(() => Limit("F202")?["LeftQty"].Value<decimal>() == 2m, "the order did not count down");
            Assert.Equal(1m, (decimal)Limit("F202")["SaleQty"]);

            // Modify sets the remaining quantity to 10 rather than adding to it.
            till.Ok("formEvents.ModifyFoodDisable('F202', 10)");
            Assert.Equal(10m, (decimal)Limit("F202")["LeftQty"]);
            Assert.Contains("F202", Names(till.Ok("formEvents.GetFoodDisable()")["Entity"], "FoodNo"));
            till.Ok("formEvents.RemoveFoodDisable('F202')");
            Assert.Null(Limit("F202"));
        }

        [Fact]
        public void SoldOutDishIsMarkedOnTheMenuThePageOrdersFrom()
        {
            // A limit of 0 leaves nothing to sell; finally removes it so later tests can still
            // order F201.
            till.Ok("formEvents.AddFoodDisable('F201', 0)");
            try
            {
                var cold = till.Ok("formEvents.GetFoodInfos('0201', false)")["Entity"];

                Assert.Equal(0m, (decimal)cold.Single(d => (string)d["FoodNo"] == "F201")["FoodDisable"]["LeftQty"]);
                // A dish without a limit carries a JSON null FoodDisable.
                Assert.Equal(JTokenType.Null, cold.Single(d => (string)d["FoodNo"] == "F202")["FoodDisable"].Type);
            }
            finally
            {
                till.Ok("formEvents.RemoveFoodDisable('F201')");
            }
        }

        JToken Limit(string foodNo)
        {
            var limit = till.CallJson($"formEvents.GetFoodDisableByNo('{foodNo}')")["Entity"];
            // Turns a JSON null Entity into a C# null, so callers can use ?. and Assert.Null.
            return limit.Type == JTokenType.Null ? null : limit;
        }
    }
}
