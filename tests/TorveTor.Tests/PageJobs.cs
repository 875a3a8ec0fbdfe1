using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using Xunit;

namespace TorveTor.Tests
{
    /// <summary>
    /// The steps the page's script takes again and again in the jobs' tests (PageJobTests.*), each through
    /// formEvents on the till of the OutsideServers fixture, and what the tests read back.
    /// </summary>
    static class Page
    {
        public static T Get<T>() => ServiceBase.StaticGetService<T>();

        /// <summary>A call whose JSON result must say IsSucceed.</summary>
        public static JObject Ok(this OutsideServers till, string script)
        {
            var result = till.CallJson(script);
            Assert.True((bool)result["IsSucceed"], script + ": " + (string)result["Message"]);
            return result;
        }

        /// <summary>Seats people at the table and makes it the page's current table; its bill number.</summary>
        public static string OpenTable(this OutsideServers till, string desk, int people = 2)
        {
            till.Ok($"formEvents.UseOccupyDesk('{desk}', {people})");
            till.Ok($"formEvents.SetCurrentPosDeskInfo('{desk}')");
            return Desk(desk).TranFlowno;
        }

        /// <summary>Orders a dish on the current table (or the fast-food bill); the new line.</summary>
        public static PosTranFlowHD Order(this OutsideServers till, string foodNo, bool fastFood = false)
        {
            var before = AllLines().Select(l => l.Id).ToList();
            till.Ok($"formEvents.AddTranFlowHD('{foodNo}', {(fastFood ? "true" : "false")})");
            return AllLines().Single(l => l.PluNo == foodNo && !before.Contains(l.Id));
        }

        /// <summary>Opens the cashier's shift (refused, harmlessly, when it is open already).</summary>
        public static void OpenShift(this OutsideServers till) => till.Call("formEvents.TaskOver('0', '02')");

        /// <summary>The terminal's parameters, saved as the settings page saves them.</summary>
        public static void Settings(this OutsideServers till, Dictionary<string, string> values) =>
            till.Ok("formEvents.SetTsPosInfo(" + JsonConvert.ToString(JsonConvert.SerializeObject(values)) + ")");

        /// <summary>The bill's figures as the page shows them.</summary>
        public static JObject Total(this OutsideServers till, bool fastFood = false) =>
            JObject.Parse((string)till.Call($"formEvents.GetTotal({(fastFood ? "true" : "false")})"));

        /// <summary>
        /// The page's view of a bill's payment lines is kept for a second (FormEvents.GetPosTranPayHDByFlowNo):
        /// after payment lines change, the page sees them from the next second on.
        /// </summary>
        public static void PaymentsSettle() => Thread.Sleep(1100);

        /// <summary>The text of the first ticket after the first since that matches; fails after 30 s.</summary>
        public static string Printed(this OutsideServers till, int since, Func<string, bool> match, string what)
        {
            string ticket = null;
            WaitFor(() => (ticket = till.Printer.Tickets.Skip(since).Select(Text).FirstOrDefault(match)) != null, what);
            return ticket;
        }

        public static string Text(byte[] ticket) => Encoding.Default.GetString(ticket); // as PrintSetting encodes

        public static void WaitFor(Func<bool> done, string what, int seconds = 30)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                Assert.True(DateTime.Now < until, what);
                Thread.Sleep(100);
            }
        }

        public static PosDeskInfo Desk(string deskNo) => Get<IPosDeskFenviZa>().GetPosDeskInfoByNo(deskNo);

        public static List<PosTranFlowHD> Lines(string flowNo) => Get<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(flowNo);

        public static PosTranFlowHD Line(int id) => Get<IPosTranFlowHDService>().GetPosTranFlowHDById(id);

        static List<PosTranFlowHD> AllLines() => Get<IPosTranFlowHDService>().GetPosTranFlowHD();
    }
}
