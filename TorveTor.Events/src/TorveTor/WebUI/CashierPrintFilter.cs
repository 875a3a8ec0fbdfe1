using System.Collections.Generic;
using System.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;

namespace TorveTor.WebUI
{
    /// <summary>What the cashier's print step is doing.</summary>
    public enum HandlerType
    {
        Print
    }

    /// <summary>The step run before the till prints a settled bill.</summary>
    public static class CashierPrintFilter
    {
        /// <summary>
        /// Print: the bill of a settled order is about to be printed, so the cash drawer on the bill printer opens;
        /// nothing happens when the terminal has no bill printer ("无"). flowNo names the bill ("" = the one just paid).
        /// </summary>
        public static void PrintFilter(string flowNo, HandlerType type)
        {
            if (type != HandlerType.Print) return;
            var posNo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().PosNo;
            var settings = new Dictionary<string, string>();
            foreach (var item in ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posNo).Where(p => p.ParaName != null))
                settings[item.ParaName] = item.ParaValue;
            string printerType;
            if (!settings.TryGetValue("PrinterType", out printerType) || string.IsNullOrEmpty(printerType) || printerType == "无") return;
            HardwareProvider.OpenMoneyBox(settings);
        }
    }
}
