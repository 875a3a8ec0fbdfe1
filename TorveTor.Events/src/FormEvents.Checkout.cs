/*
 * Settles a bill for either a dine-in table or a fast-food order and reports the outcome as a
 * JSON-serialized ServiceResult. PayBill checks the shift, reads the pending payment and item
 * headers for the order's flow number, and converts them into final flow and payment records,
 * writing payments only after the flows are saved. It then prints in the background, deletes the
 * pending headers, and clears table statistics or removes the fast-food order. State shared across
 * calls through the partial class includes _quickFlowNo, _multipleTranflowNos, _isPay, the
 * _tsPosInfos cache, paiHaoList and _timeWait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalraRel.Core.Common.ServicesException;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.Models;
using TorveTor.Modules.CookbookOrder;
using TorveTor.Print;
using PrintCommon = TorveTor.Print.PrintCommon;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// One provider instance is kept per FormEvents object and used from the background print
        /// task started in PayBill.
        /// </summary>
        private readonly PrintProvider _printProvider = new PrintProvider();


        #region 菜品扩展类
        /// <summary>
        /// 结账
        /// </summary>
        /// <param name="isFastFood"></param>
        /// <returns></returns>
        public string PayBill(bool isFastFood = false)
        {
            // Used only as the CoinRate of the extra payment row added when the order total has a
            // nonzero maLing amount.
            var maLing = 1;
            try
            {
                var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                // When HkSvrFlag is "Y" the keyed services are resolved with "Secondary";
                // otherwise the key is null. The same key is used for every keyed lookup below.
                string key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var result = new ServiceResult();
                var shiftNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
                // Fast-food orders use the running _quickFlowNo; table orders use the flow number
                // of the currently selected desk.
                var tranFlowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
                // Settlement proceeds only when a shift flow number exists and IsShift returns
                // false for it; every other case returns the not-open-shift message.
                if (!string.IsNullOrEmpty(shiftNo) && !ServiceBase.StaticGetService<IPosTranpayService>().IsShift(shiftNo))
                {
                    var tranPayHDs = GetPosTranPayHDByFlowNo(tranFlowNo, key);
                    // Nothing is written when there are no pending payment headers; the caller
                    // gets a failure asking for a payment method.
                    if (tranPayHDs.Count() == 0)
                    {
                        return JsonConvert.SerializeObject(ServiceResult.Create(false, "", "请选择付款方式"));
                    }
                    var flows = new List<PosTranFlowHD>();
                    // All flow numbers in _multipleTranflowNos are loaded together only when that
                    // list contains this order and _isPay is set; otherwise only this order's
                    // items are loaded.
                    if (_multipleTranflowNos != null && _multipleTranflowNos.Contains(tranFlowNo) && _isPay)
                    {
                        flows = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPosTranFlowHDByFlowNos(_multipleTranflowNos.ToArray());
                    }
                    else
                    {
                        flows = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPosTranFlowHDByFlowNo(tranFlowNo);
                    }
                    // ConvertPosTranPays also returns, through flowNo, the flow number that
                    // ConvertPosTranflows stamps on the converted item records.
                    var tranPaies = ConvertPosTranPays(tranPayHDs, flows, out string flowNo, isFastFood);
                    // Picks the first payment carrying a special discount, or null when none has
                    // one, and passes it into the flow conversion.
                    var tranPay = tranPaies.Where(p => p.SpDiscAmt > 0).FirstOrDefault();//折扣付款方式
                    var s = ServiceBase.StaticGetService<IPosTranflowService>().AddPosTranflow(ConvertPosTranflows(flows, flowNo, shiftNo, tranPay));
                    // Payments are saved only when the flow records were saved; s then holds the
                    // payment save result, so a failure at either step skips the cleanup below.
                    if (s)
                    {
                        var orderTotal = GetOrderTotal(isFastFood);
                        // The extra row copies account, flow, voucher, warehouse and sell-way
                        // fields from the first converted payment. Its Itemseq is the row count
                        // plus one, so with three rows it gets 4.
                        if (Convert.ToDecimal(orderTotal.maLing) != 0)
                        {
                            tranPaies.Add(new PosTranPay()
                            {
                                Account = tranPaies[0].Account,
                                ADiscAuthId = null,
                                AfterDiscAmt = 0,
                                CardNo = "",
                                DiscAmt = 0,
                                CoinNo = "RMB",
                                CoinRate = maLing,
                                SaleQty = 0,
                                PrePayFlag = "N",
                                GiveAmt = 0,
                                GrosalAmt = 0,
                                AccDate = GetAccDate().ToString("yyyy-MM-dd"),
                                DeskNo = isFastFood ? null : _currentPosDeskInfo?.DeskNo,
                                CustWoManNumber = _currentPosDeskInfo?.CustWoManNumber,
                                CustChildNumber = _currentPosDeskInfo?.CustChildNumber,
                                CustManNumber = _currentPosDeskInfo?.CustManNumber,
                                CustNumber = _currentPosDeskInfo?.CustNumber,
                                CustType = _currentPosDeskInfo?.CustType,
                                DeskProperty = _currentPosDeskInfo?.DeskProperty,
                                DeskRemark = _currentPosDeskInfo?.DeskRemark,
                                DiscStr = "",
                                DiscStrCn = "手输折扣",
                                SaleAmt = 0,
                                Flowno = tranPaies[0].Flowno,
                                ShiftFlowNo = shiftNo,
                                IsInRoom = "",
                                IsDirectDisc = "N",
                                OpenDeskDate = _currentPosDeskInfo?.OpenDeskTime,
                                OutTradeNo = null,
                                OperDate = tranPaies[0].OperDate,
                                OperId = tranPaies[0].OperId ?? LoginUser.UserName,
                                PayWay = "0",
                                Itemseq = tranPaies.Count() + 1,
                                PayAmt = Convert.ToDecimal(orderTotal.maLing),
                                UploadFlag = "N",
                                RoomNo = _currentPosDeskInfo?.RoomNo,
                                Remark = "",
                                PaiHao = "",
                                SaleMan = _currentPosDeskInfo?.SalesMan,
                                SpDiscAmt = 0,
                                VipNo = "",
                                VoucherNo = tranPaies[0].VoucherNo,
                                WarehouseID = tranPaies[0].WarehouseID,
                                SellWay = tranPaies[0].SellWay
                            });
                        }
                        s = ServiceBase.StaticGetService<IPosTranpayService>().AddPosTranPay(tranPaies);
                    }
                    if (s)
                    {
                        var printCommon = new PrintCommon();
                        var user = LoginUser;
                        var tsPosInfoItems = new List<TsPosInfo>();
                        // Terminal info is fetched once per PosNo and cached in _tsPosInfos; later
                        // settlements on the same POS reuse the cached list.
                        if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posinfo.PosNo))
                        {
                            _tsPosInfos = _tsPosInfos ?? new Dictionary<string, List<TsPosInfo>>();
                            tsPosInfoItems = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posinfo.PosNo);
                            _tsPosInfos.Add(posinfo.PosNo, tsPosInfoItems);
                        }
                        else
                        {
                            tsPosInfoItems = _tsPosInfos[posinfo.PosNo];
                        }
                        var quickflowno = "";
                        if (isFastFood)
                        {
                            quickflowno = _quickFlowNo;
                        }
                        // Capturing the current dictionary keeps the print task working on it even
                        // after paiHaoList is replaced for the next fast-food order.
                        var paiHaos = paiHaoList;
                        // Printing runs on a task that is not awaited, so the pending headers are
                        // deleted and the method returns while printing may still be running on
                        // the flows loaded above.
                        Task.Factory.StartNew(() =>
                        {
                            // The first flow record supplies the printed header, and its Items
                            // list holds copies of every flow record, including the first.
                            var sendHD = LoginHelper.CopyItemValue<PosTranFlowHD, SendPosTranFlowHD>(flows[0]);
                            var sends = flows.Select(p =>
                            {
                                var item = LoginHelper.CopyItemValue<PosTranFlowHD, SendPosTranFlowHD>(p);
                                // For items with PriceFlag "A0", every paiHaos value whose key
                                // equals the item's Flowno is parsed as a decimal and added to
                                // Qty. For example, values "2" and "1.5" raise a Qty of 1 to 4.5.
                                item.Qty += item.PriceFlag == "A0" ? paiHaos.Where(s1 => s1.Key == item.Flowno).Select(s1 => Convert.ToDecimal(s1.Value)).Sum() : 0;
                                return item;
                            }).ToList();
                            sendHD.Items = (List<SendPosTranFlowHD>)sends;
                            _printProvider.PrintTran("QPMIK004003004002", tranFlowNo, LoginUser.PosGroupID).PrintHandle(printCommon, user, tsPosInfoItems, quickflowno, sendHD, !isFastFood);
                        });
                        // Pending headers are deleted only for tranFlowNo, even when several flow
                        // numbers were settled together.
                        ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).DelPosTranFlowHDByFlowNo(tranFlowNo);
                        ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(key).DelPosTranPayHDByFlowNo(tranFlowNo);
                        if (!isFastFood)
                        {
                            // Blocks the calling thread for 500 ms before the desk statistics are
                            // cleared.
                            Thread.Sleep(500);
                            if (_multipleTranflowNos == null || !_multipleTranflowNos.Contains(tranFlowNo))
                            {
                                // Clears only the selected desk when this order is not part of a
                                // multiple-order settlement; otherwise each listed flow number is
                                // cleared.
                                ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).ClearStatistics(_currentPosDeskInfo.TranFlowno);
                            }
                            else
                            {
                                _multipleTranflowNos.ForEach(p =>
                                {
                                    ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).ClearStatistics(p);
                                });
                            }
                        }
                        else
                        {
                            // Fast-food orders have no desk to clear; the stored order for
                            // _quickFlowNo is removed instead.
                            ServiceBase.StaticGetServiceByKey<IPosTranOrderService>(key).RemovePosTranOrderByFlowNo(_quickFlowNo);
                        }
                        // _timeWait is reset only after a successful settlement.
                        _timeWait = 0;
                    }
                    // Set once the shift check passes, whether or not saving succeeded.
                    ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                    if (isFastFood)
                    {
                        // Runs even after a failed save, so the next fast-food order starts with
                        // empty paiHao entries and a new flow number.
                        paiHaoList = new Dictionary<string, string>();
                        _quickFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo();
                    }
                    return JsonConvert.SerializeObject(ServiceResult.Create(s, "", ""));
                }
                else
                {
                    return JsonConvert.SerializeObject(ServiceResult.Create(false, "", "未开班，不能进行结账"));
                }
            }
            catch (CommunicateException ex)
            {
                return JsonConvert.SerializeObject(ServiceResult.Create(false, "", ex.Message));
            }
        }
        #endregion
    }
}
