/*
 * Handles the order-confirmation stage of a desk's order: reading food tags from an RFID card into
 * pending transaction rows, confirming the placed order with a remote endpoint, cancelling placed
 * orders, and storing desk totals. Every method that reaches the transaction-row or desk services
 * picks the service key "Secondary" when the POS info's HkSvrFlag is "Y" and null otherwise. The
 * methods share instance state: _currentPosDeskInfo supplies the desk and flow number, _cardItem
 * records food numbers already read, _quickFlowNo caches the fast-food flow number, and
 * _tsPosInfos caches per-POS settings.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using log4net;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.Print;
using TorveTor.WebUI;
using System;
using System.Linq;
using System.Security.Policy;
using System.Text;
using CefSharp;
using HttpServerHost;
using SocketClient;

namespace TorveTor.Events
{
    /// <summary>
    /// 提供PosRegion的基本事件实现。
    /// </summary>
    public partial class FormEvents
    {
        #region Methods
        /// <summary>
        /// 读取磁盘内容
        /// </summary>
        /// <param name="isFastFood"></param>
        /// <returns></returns>
        public string ReadCard(bool isFastFood = false, bool isRemove = true)
        {
            var hkSec = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var sse = hkSec.HkSvrFlag == "Y" ? "Secondary" : null;
            // The native reader library is loaded on each call and freed in the finally block, so
            // every delegate taken from it is valid only inside this call.
            DllInvoke rfid = new DllInvoke(@"ReadRfid.dll");
            try
            {
                int ret = 0;
                ServiceResult result = new ServiceResult { IsSucceed = true };
                // The as cast yields null when the lookup gives no InitRFIDConn; ret then stays 0
                // and the connect step counts as succeeded.
                var setConn = (rfid.Invoke("InitRFIDConn", typeof(InitRFIDConn)) as InitRFIDConn);
                // The serial port name comes from the "Zpdev_Comport" parameter; when that setting
                // is absent, null is passed to the connect call.
                var setting = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("Zpdev_Comport");
                //连接设备
                ret = setConn == null ? 0 : setConn(2, "", "", setting?.ParaValue, "38400", "8E1");

                // A non-zero connect code is returned in the message; the finally block still
                // frees the library on this early return.
                if (ret != 0)
                {
                    result.IsSucceed = false;
                    result.Message = $"连接到读头设备失败,请检查连接端口是否正确({ret})";
                    return JsonConvert.SerializeObject(result);
                }

                var tryReadRfTag = (rfid.Invoke("TryReadRFTag", typeof(TryReadRFTag)) as TryReadRFTag);
                // The returned native pointer is read as an ANSI string; result2 is null when the
                // read delegate was not found.
                var result2 = tryReadRfTag == null ? null : Marshal.PtrToStringAnsi(tryReadRfTag.Invoke());
                var tranFlowNo = _currentPosDeskInfo?.TranFlowno;

                //是否快餐
                if (isFastFood)
                {
                    // In fast-food mode the first call takes the flow number of the first
                    // quick-flagged header, or generates a new one when none exists, and caches it
                    // so later reads reuse the same flow.
                    if (_quickFlowNo == null)
                    {
                        var plist = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(sse).GetPosTranFlowHDByQuickFlag();
                        var quickFlowNo = plist.Count == 0 ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() : plist.FirstOrDefault().FlowNo;
                        tranFlowNo = quickFlowNo;
                        _quickFlowNo = quickFlowNo;
                    }
                    else
                    {
                        tranFlowNo = _quickFlowNo;
                    }
                }

                // With isRemove true, rows not yet placed for this flow are deleted and _cardItem
                // is cleared, so every tag on the card is added again below.
                if (isRemove == true)
                {
                    ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(sse).RemoveUnPlaceOrderTranFlow(tranFlowNo, null);
                    _cardItem.Clear();
                }

                // An empty read resets _timeWait, and _cardItem is cleared only when no rows
                // remain for the flow.
                if (string.IsNullOrEmpty(result2))
                {
                    _timeWait = 0;
                    if (ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(sse).GetPosTranFlowHDByFlowNo(tranFlowNo).Count() == 0)
                    {
                        _cardItem.Clear();
                    }
                }
                else
                {
                    // Tags are separated by '@' and each valid one is 24 characters: 16 for the
                    // food number, 6 for a zero-padded transaction number, and 2 parsed as an int.
                    // For example "ABCDEFGHIJKLMNOP00012305" gives food "ABCDEFGHIJKLMNOP",
                    // transaction "123" and value 5.
                    var slitArr = result2.Split(new[] { '@' });
                    foreach (var item in slitArr)
                    {
                        if (item.Length == 24)
                        {
                            var fooNo = item.Substring(0, 16);
                            // TrimStart removes only leading zeros, so "000120" becomes "120" and
                            // "000000" becomes an empty string.
                            var tranNo = item.Substring(16, 6).TrimStart(new Char[] { '0' });
                            // A food number already in _cardItem is skipped, so reading the same
                            // card again without isRemove adds no duplicate rows.
                            if (_cardItem.ContainsKey(fooNo) == false)
                            {
                                _cardItem.Add(fooNo, tranNo);
                                // int.Parse throws on non-digit characters; the exception ends the
                                // read through the catch block.
                                AddTranFlowHD(tranNo, int.Parse(item.Substring(22, 2)), isFastFood);
                            }
                        }
                        else
                        {
                            // A segment of the wrong length marks the result failed but the loop
                            // goes on, so later valid tags are still added; an empty segment from
                            // a trailing '@' also has length 0.
                            result.IsSucceed = false;
                            result.Message = "磁盘数据错误，请重新写卡(" + item + ")";
                        }
                    }
                }
                // The cached row list is reloaded after the adds so it includes the rows just
                // created.
                _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(sse).GetPosTranFlowHDByFlowNo(tranFlowNo);
                var disposer2 = (rfid.Invoke("Dis_pose", typeof(Dis_pose)) as Dis_pose);
                ret = disposer2 == null ? 0 : disposer2.Invoke();

                // A release failure overwrites any earlier segment error message.
                if (ret != 0)
                {
                    result.IsSucceed = false;
                    result.Message = $"释放读头设备出错({ret})";
                }

                return JsonConvert.SerializeObject(result);
            }
            catch (Exception ex)
            {
                // On any exception the device is released before the error is returned; the
                // message names the warehouse account and ID.
                var disposer2 = (rfid.Invoke("Dis_pose", typeof(Dis_pose)) as Dis_pose);
                if (disposer2 != null) disposer2.Invoke();
                return JsonConvert.SerializeObject(
                   new ServiceResult
                   {
                       Message = $"磁盘数据错误，{_wareHouse.Account}-{_wareHouse.WareHouseID},错误信息：({ex.Message})"
                   });
            }
            finally
            {
                rfid.FreeLib();
            }
        }

        /// <summary>
        /// 确定接单
        /// </summary>
        public ServiceResult ConfirmOrder()
        {
            // hkIp is declared outside the try so the catch can name the host; it stays empty if
            // the POS lookup itself fails.
            string hkIp = "";
            try
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                hkIp = posInfo.IpAddress;
                var sse = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                ServiceResult result = new ServiceResult() { IsSucceed = true };
                // The "dog" system value and the desk number are joined with a tab; a missing
                // entry contributes an empty string rather than throwing.
                var dogNumber = ServiceBase.StaticGetService<ISysFenviZa>().GetSysInfosByNames(new string[] { "dog" })?.FirstOrDefault()?.PValue + "\t" + _currentPosDeskInfo.DeskNo;
                // The GB2312 bytes are Base64-encoded and '=', '/', '+' are replaced by '-', ')',
                // '(', characters that are not special in a URL query.
                var encryptDog = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(dogNumber)).Replace("=", "-").Replace("/", ")").Replace("+", "(");
                var tranFlowNo = _currentPosDeskInfo?.TranFlowno;
                var posFlowList = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(sse).GetPosTranFlowHDByFlowNo(tranFlowNo);

                // Only rows with Status 2 contribute their TId, joined by '-': TIds 11 and 12 give
                // "11-12", and no such rows give an empty string.
                var orderNumbers = string.Join("-", posFlowList.Where(p => p.Status == 2).Select(p => p.TId));

                // The password sent is the uppercased MD5 of account, lowercased user name and
                // password concatenated in that order.
                var pwd = GetMD5($"{_wareHouse.Account}{LoginUser.UserName.ToLower()}{LoginUser.Password}").ToUpper();
                var postUrl = string.Format(CONFIRMORDERURL, encryptDog, orderNumbers, LoginUser.UserName, pwd, _currentPosDeskInfo.DeskNo);
                var res = HttpProvider.PostResponse<string>(postUrl, "");
                // Only a reply body of exactly "1" counts as success; any other body becomes the
                // message with ErrorCode 404.
                if (res != "1")
                {
                    return new ServiceResult() { IsSucceed = false, ErrorCode = 404, Message = res };
                }
                else
                {
                    return result;
                }

            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException)
            {
                return new ServiceResult() { IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + hkIp + "]" };
            }
        }

        /// <summary>
        /// 取消所有下单流水
        /// </summary>
        /// <param name="tranReason"></param>
        /// <returns></returns>
        public bool CanelOrder(string tranReason)
        {
            try
            {

                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                var sse = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var tranflows = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(sse).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);
                // Quantities are summed per PluNo and negated so ModifyQty gives stock back: rows
                // of one item with quantities 2 and 1 give -3, and a row with no quantity adds 0.
                var foodNos = new Dictionary<string, decimal>();
                tranflows.ForEach((p) =>
                {
                    if (!foodNos.ContainsKey(p.PluNo))
                    {
                        foodNos.Add(p.PluNo, p.SaleQty.HasValue ? -p.SaleQty.Value : 0);
                    }
                    else
                    {
                        foodNos[p.PluNo] += p.SaleQty.HasValue ? -p.SaleQty.Value : 0;
                    }
                });
                ServiceBase.StaticGetServiceByKey<IFoodDisableService>(sse).ModifyQty(foodNos);
                // The rows are read again before removal so the cancel log is built from records
                // untouched by the later in-memory edits.
                var tranfls = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(sse).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);
                var deleted = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(sse).RemovePlaceOrderTranFlow(_currentPosDeskInfo.TranFlowno);
                var user = LoginUser;
                var printCommon = new PrintCommon();
                // The JSON round trip gives the print task its own copy, so the edits made to
                // tranflows below do not reach the printout.
                var printFlows = JsonConvert.DeserializeObject<List<PosTranFlowHD>>(JsonConvert.SerializeObject(tranflows));
                var printFlowNo = _currentPosDeskInfo.TranFlowno;
                // Kitchen printing runs in the background without being awaited and starts whether
                // or not the removal succeeded.
                Task.Factory.StartNew(() =>
                {
                    return ServiceBase.StaticGetServiceByKey<IPrintService>(sse).KitPrintCore(printFlows, null, printFlowNo, user, false, true, tranReason, "", "", "", "");
                });
                if (deleted)
                {
                    // After a successful removal the return value becomes the outcome of writing
                    // the cancel log.
                    deleted = ServiceBase.StaticGetService<ITranLogService>().AddTranLog(ConvertTranLogs(tranfls, tranReason));
                    // A desk whose name contains '-' is deleted outright; any other desk has its
                    // statistics cleared and its info reloaded.
                    if (_currentPosDeskInfo.DeskName.IndexOf("-") >= 0)
                    {
                        ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(sse).RemovePosDeskInfoByDeskNo(_currentPosDeskInfo.DeskNo);
                    }
                    else
                    {
                        ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(sse).ClearStatistics(_currentPosDeskInfo.TranFlowno);
                        _currentPosDeskInfo =
                            ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(sse).GetPosDeskInfoByNo(_currentPosDeskInfo.DeskNo);
                    }
                    //归纳取消的菜品
                    List<TsPosInfo> tsPosInfoList = new List<TsPosInfo>();
                    // Settings for this POS number are loaded once and cached in _tsPosInfos for
                    // later calls.
                    if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posInfo.PosNo))
                    {
                        _tsPosInfos = _tsPosInfos == null ? new Dictionary<string, List<TsPosInfo>>() : _tsPosInfos;
                        tsPosInfoList = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posInfo.PosNo);
                        _tsPosInfos.Add(posInfo.PosNo, tsPosInfoList);
                    }
                    else
                    {
                        tsPosInfoList = _tsPosInfos[posInfo.PosNo];
                    }

                    // The in-memory rows are marked as returned: the name gets a "【退菜】" prefix,
                    // the quantity is negated and Status is set to 0.
                    foreach (PosTranFlowHD tranFlowHD in tranflows)
                    {
                        tranFlowHD.PluName = "【退菜】" + tranFlowHD.PluName;
                        tranFlowHD.SaleQty = tranFlowHD.SaleQty.HasValue ? -tranFlowHD.SaleQty : null;
                        tranFlowHD.Status = 0;
                    }
                }
                // The nested browser form, when present, is told through the callNotifi script
                // that the order changed.
                if (_form != null)
                {
                    var form = _form as Form1;
                    if (form._form != null)
                    {
                        form._form.Browser.ExecuteScriptAsync("callNotifi('true')");
                    }
                }
                // IsTask is set on the download service on every path that does not throw.
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return deleted;
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException)
            {
                return false;
            }
        }
        #endregion
        /// <summary>
        ///获得未提交菜品的合计
        /// </summary>
        /// <returns></returns>
        public string GetTotal(bool isFastFood = false)
        {
            // For dine-in orders the total is also stored on the desk; ActualSaleAmt must parse as
            // a decimal, and QtyTotal is passed for both count arguments.
            var allDesk = GetOrderTotal(isFastFood);

            if (!isFastFood)
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                var sse = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var tranFlowNo = _currentPosDeskInfo?.TranFlowno;
                ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(sse).SetStatistics(tranFlowNo, Decimal.Parse(allDesk.ActualSaleAmt), allDesk.QtyTotal, allDesk.QtyTotal);
            }
            return JsonConvert.SerializeObject(allDesk);
        }

        /// <summary>
        /// Builds one cancel log entry (type "C") per row, taking amount and quantity straight from
        /// the row; DcTime is null when the row has no OperDate.
        /// </summary>
        public List<TranLog> ConvertTranLogs(List<PosTranFlowHD> posTranFlowHDs, string tranReason)
        {
            var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            return posTranFlowHDs.Select(p =>
            {
                return new TranLog
                {
                    Amt = p.SaleAmt,
                    DcTime = p.OperDate?.ToString("yyyy-MM-dd HH:mm:ss"),
                    OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    DeskNo = _currentPosDeskInfo.DeskNo,
                    Qty = p.SaleQty,
                    FoodName = p.PluName,
                    Foodno = p.PluNo,
                    PosNo = posInfo.PosNo,
                    TranReason = tranReason,
                    UnitName = p.UnitName,
                    TAccount = _wareHouse.Account.GetValueOrDefault(),
                    TranflowNo = _currentPosDeskInfo.TranFlowno,
                    TranType = "C",
                    TranRemark = string.Format("取消菜品:{0}", p.PluName),
                    WarehouseID = _currentPosDeskInfo.WarehouseId,
                    OperID = LoginUser.UserName,
                    TimeBand = "",
                    AuthID = "",
                    ShiftFlowNo = ""
                    
                };
            }).ToList();
        }

        /// <summary>
        /// Unlike ConvertTranLogs, the amount is UnitPrice times the given qty while Qty keeps the
        /// row's own SaleQty; a tranType other than "C" gives a "删除菜品" remark.
        /// </summary>
        public TranLog ConvertLog(PosTranFlowHD tranFlowHD, int qty, string tranReason, string tranType = "C")
        {
            var hkSec = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var sse = hkSec.HkSvrFlag == "Y" ? "Secondary" : null;
            var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            return new TranLog
            {
                Amt = tranFlowHD.UnitPrice * qty,
                DcTime = tranFlowHD.OperDate?.ToString("yyyy-MM-dd HH:mm:ss"),
                OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                DeskNo = _currentPosDeskInfo.DeskNo,
                Qty = tranFlowHD.SaleQty,
                FoodName = tranFlowHD.PluName,
                Foodno = tranFlowHD.PluNo,
                PosNo = posInfo.PosNo,
                TranReason = tranReason,
                UnitName = tranFlowHD.UnitName,
                TAccount = _wareHouse.Account.GetValueOrDefault(),
                TranflowNo = _currentPosDeskInfo.TranFlowno,
                TranType = tranType,
                TranRemark = $"{(tranType == "C" ? "取消菜品" : "删除菜品")}:{tranFlowHD.PluName}",
                WarehouseID = _currentPosDeskInfo.WarehouseId,
                OperID = LoginUser.UserName,
                TimeBand = "",
                AuthID = "",
                ShiftFlowNo = ""
            };
        }
    }
}
