/*
 * Checks that the page's script reaches the main window's FormEvents: a terminal parameter is
 * seeded, a Form1 is opened, and script run in its browser must return what FormEvents returns,
 * while an unknown name fails in script.
 */
using System.Collections.Generic;
using CefSharp;
using Newtonsoft.Json.Linq;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.WebUI;
using Xunit;

namespace TorveTor.Tests
{
    /// <summary>
    /// The page's script reaches FormEvents through the main window's browser, as formEvents.Method(...).
    /// </summary>
    [Collection("Database")]
    public class PageCallTests : IClassFixture<ProgramDatabase>
    {
        [Fact]
        public void PageCallReachesFormEventsAndGetsItsResult()
        {
            // Seeds the PrinterType row for the fixture's account, warehouse and terminal, so the
            // lookup by parameter name below has this value to return.
            ProgramDatabase.Get<ITsPosFenviZa>().AddTsPosInfo(new List<TsPosInfo>
            {
                ProgramDatabase.Filled(new TsPosInfo
                {
                    TId = 7, Account = ProgramDatabase.Account, WareHouseId = ProgramDatabase.Ware, PosNo = ProgramDatabase.PosNo, ParaBcat = "pos",
                    ParaScat = "YwPrint", ParaName = "PrinterType", ParaNameCn = "PrinterType", ParaValue = "无", DataType = "S",
                }),
            });
            using (var form = new Form1())
            {
                // .Result blocks until the browser has run the script; when the script throws,
                // Success is false and Message holds the error.
                var version = form.Browser.EvaluateScriptAsync("formEvents.GetVersion()").Result;
                Assert.True(version.Success, version.Message);
                Assert.Equal(form.Events.GetVersion(), version.Result);
                Assert.StartsWith("V", (string)version.Result);

                var setting = form.Browser.EvaluateScriptAsync("formEvents.getTsPosInfoByParaName('PrinterType');").Result;
                Assert.True(setting.Success, setting.Message);
                // The lookup hands the page a JSON string, so it is parsed and ParaValue compared
                // with the seeded value.
                Assert.Equal("无", (string)JObject.Parse((string)setting.Result)["ParaValue"]);

                var missing = form.Browser.EvaluateScriptAsync("formEvents.NoSuchCall()").Result;
                Assert.False(missing.Success);
                Assert.Contains("is not a function", missing.Message);
            }
        }
    }
}
