using System;
using System.Collections.Generic;
using GuestShowed;
using GuestShowed.model;
using PosPrint;
using PosPrint.model;

namespace TorveTor.WebUI
{
    /// <summary>
    /// The till's devices, set up by the terminal's settings (TsPosInfo ParaName -> ParaValue): the cash drawer hangs
    /// on the bill printer, the customer pole display on a serial port.
    /// </summary>
    public static class HardwareProvider
    {
        /// <summary>ESC p 0: pulse on drawer pin 2 (25 x 2 ms on, 250 x 2 ms off).</summary>
        private static readonly byte[] OpenDrawer = { 0x1B, 0x70, 0x00, 0x19, 0xFA };

        /// <summary>Opens the cash drawer through the bill printer; throws when the printer is missing or answers with an error.</summary>
        public static void OpenMoneyBox(Dictionary<string, string> settings)
        {
            var type = Get(settings, "PrinterType");
            if (string.IsNullOrEmpty(type) || type == "无")
                throw new InvalidOperationException("未设置打印机,无法打开钱箱");
            var port = Get(settings, "PrinterPort") ?? string.Empty;
            // The interface follows the bill printer's own setting, as the bill printing reads it.
            var printer = new tblkitPrtInfo
            {
                kitInter = type == "Windows驱动打印机" ? "DRV" : (port.Contains("LPT") ? "LPT" : (port.Contains("COM") ? "COM" : "NET")),
                prtType = type == "Windows驱动打印机" ? Get(settings, "WindowsPrinterName") : type,
                drvName = Get(settings, "WindowsPrinterName"),
                prtPort = port,
                portRate = Get(settings, "ComPrtRate"),
                prtIpAddr = Get(settings, "NetPrinterIP")
            };
            var answer = PrintSetting.OpenMony(new List<tblkitPrtInfo> { printer }, OpenDrawer);
            if (!string.Equals(answer, "ok", StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException(answer);
        }

        /// <summary>
        /// Shows an amount on the customer display: type is the display line (price, total, receive, change, single).
        /// The display is set by GuestShowType (model), GuestShowCom (serial port) and GuestShowRate (baud, 2400 when
        /// empty); nothing is shown when no model or port is set.
        /// </summary>
        public static void GuestShowed(Dictionary<string, string> settings, string price, string type)
        {
            var model = Get(settings, "GuestShowType");
            var port = Get(settings, "GuestShowCom");
            if (string.IsNullOrEmpty(model) || string.IsNullOrEmpty(port) || model == "无") return;
            var rate = Get(settings, "GuestShowRate");
            new GSPerforms().Display(new GSParma
            {
                GSType = model,
                GSLpt = port,
                GSRate = string.IsNullOrEmpty(rate) ? 2400 : int.Parse(rate),
                GSMsg = price,
                GSLedType = type
            });
        }

        private static string Get(Dictionary<string, string> settings, string name)
        {
            string value;
            return settings != null && settings.TryGetValue(name, out value) ? value : null;
        }
    }
}
