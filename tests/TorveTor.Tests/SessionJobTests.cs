/*
 * Calls the page's formEvents functions on the sample store through the OutsideServers fixture,
 * whose Call runs a script expression and returns its value. The value may be a JSON string, a
 * plain string or an object such as ServiceResult. The fixture is shared by the class, so tests
 * that log in, log out or fail a login log the cashier back in inside finally. The lock test
 * likewise turns the lock off again and restarts the timer. Together they cover the login rule,
 * the session and user centre, the store and terminal data, saved settings, and the idle screen
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder.Models;
using Xunit;
using static TorveTor.Tests.Page;

namespace TorveTor.Tests
{
    /// <summary>
    /// The session, the store and terminal, the settings and the screen lock, called as the
    /// page calls them on the sample store, and the rule the login rests on.
    /// </summary>
    [Collection("Database")]
    public class SessionJobTests : IClassFixture<OutsideServers>
    {
        /// <summary>
        /// One fixture for all tests of the class; its login and settings carry over between tests.
        /// </summary>
        readonly OutsideServers till;

        public SessionJobTests(OutsideServers till)
        {
            this.till = till;
        }

        [Fact]
        public void ManagerLogsInSeesTheSessionAndLogsOut()
        {
            // The count is taken before login, so the wait below asks for one more than the
            // earlier tests left, whatever that was.
            var registrations = till.Relay.Registrations.Count;
            try
            {
                till.LogIn("admin", "123456");

                var user = JObject.Parse((string)till.Call("formEvents.GetLoginUser()"));
                Assert.Equal(new[] { "admin", "张明" }, new[] { (string)user["UserName"], (string)user["Name"] });
                var center = JObject.Parse((string)till.Call("formEvents.GetUserCenterInfo()"));
                Assert.Equal(new object[] { 8001, "01", "W01", "张明" }, new object[] { (int)center["Account"], (string)center["PosNo"], (string)center["WareHouseID"], (string)center["Name"] });
                // No shift is open yet, so the shift check returns its prompt instead of passing.
                Assert.Equal("未开班,请去开班", till.Call("formEvents.checkShift()"));
                Assert.StartsWith("V", (string)till.Call("formEvents.GetVersion()"));
                // At login the till registers with the cloud relay (which refuses it: no licence can be had here);
                // logging out disposes that relay client.
                Assert.True(till.Relay.WaitForRegistrations(registrations + 1, 10000));
                // DogNo joins the account and the store id shown above with a hyphen: 8001 and W01
                // give "8001-W01".
                Assert.Equal("8001-W01", till.Relay.Registrations.Last().DogNo);
                till.Call("formEvents.Logout()");
            }
            finally
            {
                // Logs the cashier back in so later tests find the session they expect.
                till.LogIn(OutsideServers.Cashier, OutsideServers.Password);
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            try
            {
                // The credentials are passed as a JSON string inside the script call; the result
                // comes back as a ServiceResult object.
                var refused = (ServiceResult)till.Call("formEvents.ValidateUserInfo('{\"UserName\":\"1001\",\"Password\":\"2001\"}')");

                Assert.False(refused.IsSucceed);
                Assert.Equal("用户名或者密码错误", refused.Message);
                // The cashier was logged in before, so a refused attempt also clears the logged-in
                // user: GetLoginUser returns the string "null".
                Assert.Equal("null", till.Call("formEvents.GetLoginUser()"));
            }
            finally
            {
                // Restores the cashier session that the refused attempt cleared.
                till.LogIn(OutsideServers.Cashier, OutsideServers.Password);
            }
        }

        [Fact]
        public void StoreTerminalAndEnvironmentAreShown()
        {
            Assert.Equal("一号店", (string)JObject.Parse((string)till.Call("formEvents.GetWareHouse()"))["WareHouseName"]);
            var pos = JObject.Parse((string)till.Call("formEvents.GetPos()"));
            // The terminal belongs to the same account and store as the session, with HkSvrFlag
            // "N".
            Assert.Equal(new object[] { 8001, "01", "W01", "N" }, new object[] { (int)pos["Account"], (string)pos["PosNo"], (string)pos["WarehouseID"], (string)pos["HkSvrFlag"] });
            Assert.Equal("till-1", ((PosInfo)till.Call("formEvents.GetPosInfo()")).BindPcName);
            Assert.Equal(Environment.MachineName, till.Call("formEvents.GetMachineName()"));
            Assert.Equal("以太网-本地连接", (string)JObject.Parse((string)till.Call("formEvents.GetRssi()"))["ssid"]);
            Assert.Equal("Y", till.Call("formEvents.GetTableManagement()"));
            Assert.Equal("网络打印机", (string)JObject.Parse((string)till.Call("formEvents.getTsPosInfoByParaName('PrinterType')"))["ParaValue"]);
            var bands = JObject.Parse((string)till.Call("formEvents.GetTimeBand()"));
            // Each band becomes "Codeno CodeName" and the list is sorted, so the order returned
            // does not matter; the default band is only checked to be one of the four.
            Assert.Equal(new[] { "01 早市", "02 午市", "03 晚市", "04 夜宵" }, bands["items"].Select(b => $"{b["Codeno"]} {b["CodeName"]}").OrderBy(b => b));
            Assert.Contains((string)bands["def"], new[] { "01", "02", "03", "04" });
        }

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            // One setting saved alone, two more as a JSON object, and BillTitle through the
            // fixture's terminal settings.
            till.Ok("formEvents.SetSetting('mediaFilePath', 'Media')");
            till.Ok("formEvents.SetSettings('{\"wx_MfSaleMode\":\"Y\",\"itemPictureFilePath\":\"Pictures\"}')");
            till.Settings(new Dictionary<string, string> { ["BillTitle"] = "一号店(滨江)" });

            // GetSetting takes a JSON array of keys and returns their values under Entity.
            var system = till.Ok("formEvents.GetSetting('[\"mediaFilePath\",\"wx_MfSaleMode\",\"itemPictureFilePath\"]')")["Entity"];
            Assert.Equal(new[] { "Media", "Y", "Pictures" }, new[] { (string)system["mediaFilePath"], (string)system["wx_MfSaleMode"], (string)system["itemPictureFilePath"] });
            var terminal = till.Ok("formEvents.GetTsPosInfoSetting('YwPrint')")["Entity"];
            Assert.Equal("一号店(滨江)", (string)terminal["BillTitle"]["ParaValue"]);
            // KitOption is read as a plain value, while BillTitle and WindowsPrinterName are
            // objects with ParaValue or ValueKeys.
            Assert.Equal("1", (string)terminal["KitOption"]);
            Assert.Contains("PosTest|", (string)terminal["WindowsPrinterName"]["ValueKeys"]);
        }

        [Fact]
        public void ScreenLocksAfterTheIdleTimeUnlessTheCashierIsActive()
        {
            // Counts how many times the window ran the lock script; each lock adds one.
            Func<int> locks = () => till.Window.Browser.Scripts.Count(s => s == "common.timeLock();");
            till.Settings(new Dictionary<string, string> { ["LockPOSFunc"] = "Y", ["LockPOSTime"] = "1" });
            try
            {
                // setTimer is called after the settings change, as the finally does when it turns
                // the lock off.
                till.Call("formEvents.setTimer()");
                var before = locks();
                // resetLock every 250 ms for about 2 s: while the cashier is active the count must
                // not change.
                for (var i = 0; i < 8; i++)
                {
                    Thread.Sleep(250);
                    till.Call("formEvents.resetLock()");
                }
                Assert.Equal(before, locks());

                // With no more resets the lock must fire within WaitFor's limit of 5.
                WaitFor(() => locks() > before, "the screen did not lock", 5);
            }
            finally
            {
                // The lock is turned off and the timer restarted so no lock fires during later
                // tests.
                till.Settings(new Dictionary<string, string> { ["LockPOSFunc"] = "N" });
                till.Call("formEvents.setTimer()");
            }
        }
    }
}
