/*
 * Reverses part of an order line in one method: it reads the POS info, routes every keyed service
 * call to the "Secondary" registration when HkSvrFlag is "Y" (otherwise the default key), adjusts
 * the food's quantity, and asks the transaction-flow service to record the return. Only when that
 * call reports success does it recompute totals and discounts, update the desk's statistics, write
 * a log entry of type "R" and start a kitchen reprint in the background. It then notifies the
 * embedded browser page and returns a serialized ServiceResult, turning a CommunicateException
 * into a JSON error instead.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.WebUI;
using System;
using System.Collections.Generic;
using System.Linq;
using CalraRel.Core.Common.ServicesException;
using System.Threading.Tasks;
using System.IO.Ports;
using System.Security.Cryptography;
using TorveTor.DataAccess.CookbookOrder;
using log4net;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using TorveTor.Print;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using CefSharp;

namespace TorveTor.Events
{
    /// <summary>
    /// 窗体事件处理类
    /// </summary>
    public partial class FormEvents
    {
        #region 退菜（优化）

        /// <summary>
        /// 退菜
        /// </summary>
        /// <param name="id"></param>
        /// <param name="qty"></param>
        /// <param name="tranReason"></param>
        /// <returns></returns>
        public string ReturnFood(int id, int qty, string tranReason)
        {
            // Declared outside the try so the catch can name the host; it stays empty if the
            // failure happens before the POS info is read.
            string remote = "";
            try
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                remote = posInfo.IpAddress;
                string serviceKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                ServiceResult result = new ServiceResult { IsSucceed = false };
                var posTranFlowHdModel = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDById(id);
                if (posTranFlowHdModel != null)
                {
                    // Passes the negated return quantity for the line's PLU; skipped when no line
                    // is found for the id.
                    ServiceBase.StaticGetServiceByKey<IFoodDisableService>(serviceKey).ModifySingleQty(posTranFlowHdModel.PluNo, -qty);
                }
                // The returned flag decides whether any follow-up work runs and becomes IsSucceed
                // in the result.
                bool flag = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).ReturnFood(id, qty, tranReason);
                if (flag)
                {
                    List<PosTranFlowHD> flowHdList = new List<PosTranFlowHD>();
                    // On the secondary service the list stays empty, so both quantity sums passed
                    // to SetStatistics below are 0.
                    if (serviceKey == null)
                    {
                        flowHdList = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);
                    }

                    // 退菜时优惠重算
                    dynamic orderTotal = GetOrderTotal(false);
                    if (string.IsNullOrEmpty(posTranFlowHdModel.DiscStr) == false)
                    {
                        OrderDiscount(orderTotal.SaleAmt, posTranFlowHdModel.DiscStr, false);
                    }

                    // 设置单头的统计信息
                    ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).SetStatistics(
                        _currentPosDeskInfo.TranFlowno,
                        Convert.ToDecimal(orderTotal.ActualSaleAmt),
                        flowHdList.Where(p => p.SellWay == "A").Sum(m => m.SaleQty.GetValueOrDefault()),
                        flowHdList.Where(m => m.SellWay == "A" && m.Status == 1).Sum(m => m.SaleQty.GetValueOrDefault()));

                    #region 生成退菜作废明细

                    // Runs before the model is rewritten for printing, so the log is built from
                    // the line as loaded.
                    ServiceBase.StaticGetService<ITranLogService>().AddTranLog(new List<TranLog>() { ConvertLog(posTranFlowHdModel, qty, tranReason, "R") });
                    #endregion

                    var print = new PrintCommon();

                    // Captured into a local so the background print task uses the user read at
                    // this point.
                    var loginUser = LoginUser;

                    List<TsPosInfo> tsPosInfos = new List<TsPosInfo>();
                    // Caches the lookup per PosNo in a shared dictionary, creating it on first
                    // use; later returns on the same POS reuse the cached list.
                    if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posInfo.PosNo))
                    {
                        _tsPosInfos = _tsPosInfos == null ? new Dictionary<string, List<TsPosInfo>>() : _tsPosInfos;
                        tsPosInfos = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posInfo.PosNo);

                        _tsPosInfos.Add(posInfo.PosNo, tsPosInfos);
                    }
                    else
                    {
                        tsPosInfos = _tsPosInfos[posInfo.PosNo];
                    }

                    // 退菜直接重印
                    posTranFlowHdModel.PluName = "【退菜】" + posTranFlowHdModel.PluName;
                    // The in-memory model is turned into a negative print line: for qty 2 at
                    // SalePrice 15, SaleQty becomes -2 while SaleAmt is 30.
                    posTranFlowHdModel.SaleQty = -qty;
                    posTranFlowHdModel.SaleAmt = qty * posTranFlowHdModel.SalePrice;
                    posTranFlowHdModel.Status = 1;
                    List<PosTranFlowHD> printList = new List<PosTranFlowHD>();
                    printList.Add(posTranFlowHdModel);
                    // Fire-and-forget: print failures do not change the result returned to the
                    // caller.
                    Task.Factory.StartNew(() =>
                      ServiceBase.StaticGetServiceByKey<IPrintService>(serviceKey)
                      .KitPrintCore(
                      printList,//需打印的退菜明细
                      (string)null,
                      _currentPosDeskInfo.TranFlowno,
                      loginUser,
                      false,
                      true,
                      tranReason,
                      "",
                      "",
                      "",
                      ""));
                }
                result.IsSucceed = flag;
                
                // Calls the page's callNotifi('false') through CefSharp only when both the host
                // form and its inner form exist.
                if(this._form != null)
                {
                    var form = this._form as Form1;
                    if (form._form != null)
                    {
                        form._form.Browser.ExecuteScriptAsync("callNotifi('false')");
                    }
                }
                // Set on every path that reaches here, whether or not the return succeeded.
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                // Only CommunicateException is caught; any other exception propagates to the
                // caller.
                return JsonConvert.SerializeObject(new ServiceResult { IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + remote + "]" });
            }
        }

        #endregion
    }
}
