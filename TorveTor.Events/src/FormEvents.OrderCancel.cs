/*
 * Cancels orders at a table, pages payment records, stores table tags, checks whether checkout may
 * go ahead, and starts or stops background card-reading threads, all over the shared FormEvents
 * state. Most methods read the POS info to choose the service key, act on `_currentPosDeskInfo`'s
 * flow number, then notify the browser page through `callNotifi` and set `IsTask` on the download
 * data service. Cancelling gives stock back by passing negated sale quantities to the food service
 * before it removes flow rows and frees or deletes the table. Methods that return strings
 * serialize a ServiceResult to JSON and turn a CommunicateException into an ErrorCode 404 result
 * naming the server IP. `_currentPosDeskInfo` must be set before the order and checkout methods
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using CefSharp;
using CefSharp.WinForms;
using CalraRel.Core.Common.ServicesException;
using Newtonsoft.Json;
using TorveTor;
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.WebUI;

namespace TorveTor.Events {
    public partial class FormEvents {
        #region 取消点菜

        /// <summary>
        /// Cancels the current table's order with no remote call: gives back stock, removes the
        /// flow rows, frees or deletes the table and reloads its info. It returns the removal
        /// result, or false on a CommunicateException.
        /// </summary>
        public bool CanelOrderNoLog() {
            try {
                #region 连接本地还是远程数据库
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                // An HkSvrFlag of "Y" sends the data calls to the services registered under
                // "Secondary". Any other value passes null, which selects the default
                // registration.
                string connectKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;

                #endregion

                #region 删除已经下好的菜的小票

                var posTranFlows = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(connectKey).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);

                // Quantities are summed per PluNo and negated. For example, two rows of one PLU
                // with SaleQty 2 and 1 give -3, and a null SaleQty counts as 0. ModifyQty receives
                // these negative amounts to give the items back.
                var foodNos = new Dictionary<string, decimal>();
                posTranFlows.ForEach(p => {
                    if (!foodNos.ContainsKey(p.PluNo)) {
                        foodNos.Add(p.PluNo, -(p.SaleQty ?? 0));
                    } else {
                        foodNos[p.PluNo] += -(p.SaleQty ?? 0);
                    }
                });
                ServiceBase.StaticGetServiceByKey<IFoodDisableService>(connectKey).ModifyQty(foodNos);
                #endregion

                #region 清空当前台位的小票单

                bool flag = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(connectKey).RemoveUnPlaceOrderTranFlow(_currentPosDeskInfo.TranFlowno);

                #endregion

                #region 删除对应的餐桌

                // A desk name that contains "-" has its desk row removed. Other desks are kept,
                // and only the statistics for the flow number are cleared.
                if (_currentPosDeskInfo.DeskName.IndexOf("-") >= 0) {
                    ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(connectKey).RemovePosDeskInfoByDeskNo(_currentPosDeskInfo.DeskNo);
                } else {
                    ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(connectKey).ClearStatistics(_currentPosDeskInfo.TranFlowno);
                }

                // Reloads the table by DeskNo so that later calls on this object see its state
                // after the cancel.
                _currentPosDeskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(connectKey).GetPosDeskInfoByNo(_currentPosDeskInfo.DeskNo);

                #endregion

                // The notification is sent only when the owning form has an inner browser form.
                // The cast expects `_form` to be a Form1.
                if (_form != null) {
                    var form = ((Form1)_form);
                    if (form._form != null) {
                        form._form.Browser.ExecuteScriptAsync($"callNotifi('false')");
                    }
                }

                // Marks the download data service once the data has changed. Each cancel path sets
                // this flag before it returns.
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;

                return flag;
            } catch (CommunicateException) {
                return false;
            }
        }
        #endregion

        /// <summary>
        ///     查询台位流水信息
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public string GetPosTranPayPaging(string queryParams) {
            // Declared outside the try so that the catch can name the server in its message. It
            // stays "" if GetPosInfo itself fails.
            string ipAddress = "";
            try {
                ipAddress = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().IpAddress;

                //实例化一个结果集
                ServiceResult<Page<PosTranPay>> result = new ServiceResult<Page<PosTranPay>> {
                    IsSucceed = true
                };

                // queryParams is JSON that is mapped onto QueyTranPayParams and passed unchanged
                // to the paging query.
                QueyTranPayParams model = JsonConvert.DeserializeObject<QueyTranPayParams>(queryParams);

                // Payment methods are fetched once and kept in `_payments`. A null or empty list
                // is fetched again on the next call.
                if (_payments == null || _payments.Count() == 0) {
                    //获取支付方式
                    _payments = ServiceBase.StaticGetService<IPaymentService>().GetPayments();

                }

                Page<PosTranPay> posTranPay = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayPaging(model);
                posTranPay.Items.ForEach(p => {
                    // Type uses "堂食" or "外带" from IsInRoom only when SellWay is "A". Every other
                    // sell way uses its converted name.
                    string type = p.IsInRoom == "Y" ? "堂食" : "外带";
                    p.SellWayName = ConvertSellWay(p.SellWay);
                    // PayWayName and DeskName become null when nothing matches. DeskName is also
                    // null when `_posDeskInfos` is null.
                    p.PayWayName = _payments.Where(m => m.PayNo == p.PayWay).Select(m => m.PayName).FirstOrDefault();
                    p.Type = p.SellWay == "A" ? type : ConvertSellWay(p.SellWay);
                    // A null discount is stored as 0 in the serialized page.
                    p.DiscAmt = p.DiscAmt ?? 0;
                    p.DeskName = _posDeskInfos?.Where(m => m.DeskNo == p.DeskNo).Select(m => m.DeskName).FirstOrDefault();
                });
                result.Entity = posTranPay;
                return JsonConvert.SerializeObject(result);
            } catch (CommunicateException) {
                return JsonConvert.SerializeObject(new ServiceResult<Page<PosTranPay>> { IsSucceed = false, ErrorCode = 404, Message = $"无法连接到远程云主机[{ipAddress}]" });
            }
        }

        #region 菜单打印

        /// <summary>
        ///     更新牌号
        /// </summary>
        /// <param name="paihao"></param>
        public void SetPaiHao(string paihao, bool isFastFood = false) {
            //更新或者新增牌号
            if (isFastFood) {
                // Removing the key first lets Add store the new tag even when one already exists.
                // Fast-food tags are keyed by `_quickFlowNo`.
                paiHaoList.Remove(_quickFlowNo);
                paiHaoList.Add(_quickFlowNo, paihao);
                return;
            }

            // Table tags are keyed by the current table's flow number.
            paiHaoList.Remove(_currentPosDeskInfo.TranFlowno);
            paiHaoList.Add(_currentPosDeskInfo.TranFlowno, paihao);
        }
        #endregion


        /// <summary>
        /// 是否可以结账
        /// </summary>
        /// <returns></returns>
        public string IsPlaceOrder() {
            string ipAddress = "";
            try {
                ServiceResult result = new ServiceResult {
                    IsSucceed = true
                };
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipAddress = posInfo.IpAddress;
                // Takes the first placed-order flow for the current table's flow number. It is
                // null when none exists.
                var flowHd = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posInfo.HkSvrFlag == "Y" ? "Secondary" : null).GetPlaceOrderTranFlow(new List<string> { _currentPosDeskInfo.TranFlowno }).FirstOrDefault();

                #region 结账前要先判断是否以开班
                var shiftFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
                // The checks run in sequence, and each later failure overwrites Message. The shift
                // message is therefore replaced whenever a table check also fails. IsSucceed stays
                // false once any check sets it.
                if (ServiceBase.StaticGetService<IPosTranpayService>().IsShift(shiftFlowNo) || string.IsNullOrEmpty(shiftFlowNo)) {
                    result.IsSucceed = false;
                    result.Message = "未开班，执行操作失败。 ";
                }
                #endregion
                if (flowHd == null || flowHd.IsInclude == false) {
                    result.Message = $"选择桌台'{_currentPosDeskInfo.DeskName}'为待下单状态, 不能执行结账操作";
                    result.IsSucceed = false;
                }



                // A null flowHd fails both table checks, so the message returned is the one about
                // the unconfirmed state.
                if (flowHd == null || flowHd.IsConfirm == false) {
                    result.Message = $"选择桌台'{_currentPosDeskInfo.DeskName}'为待确认状态, 不能执行结账操作";
                    result.IsSucceed = false;
                }
                return JsonConvert.SerializeObject(result);
            } catch (CommunicateException) {
                return JsonConvert.SerializeObject(new ServiceResult { IsSucceed = false, ErrorCode = 404, Message = $"无法连接到远程云主机[{ipAddress}]" });
            }
        }

        #region 取消未确认的订单

        /// <summary>
        ///     取消未确认订单
        /// </summary>
        /// <returns></returns>
        public bool CanelNotConfirmOrder() {
            // Works like CanelOrderNoLog, but first posts the status-2 flow ids to
            // DELCONFIRMORDERURL. It returns false unless the reply is "1", and in that case no
            // local data is changed.
            try {
                #region 连接本地还是远程数据库

                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                string connectKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;

                #endregion


                var posTranFlows = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(connectKey).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);
                //台位验证
                var sysInfo = ServiceBase.StaticGetService<ISysFenviZa>().GetSysInfosByNames("dog").FirstOrDefault();
                // The plain text is the "dog" sys value, a tab, then the DeskNo. If the sys info
                // is missing, the text starts with the tab. It is encoded as GB2312 and then
                // Base64, and "=", "/" and "+" are swapped for "-", ")" and "(" before it goes
                // into the URL.
                var plainText = sysInfo?.PValue + "\t" + _currentPosDeskInfo.DeskNo;
                var text = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(plainText)).Replace("=", "-").Replace("/", ")").Replace("+", "(");
                // Only rows with Status 2 are sent, joined with "-". For example, TIds 5 and 9
                // give "5-9", and no match gives "".
                string ids = string.Join("-", posTranFlows.Where(p => p.Status == 2).Select(p => p.TId));

                if (HttpProvider.PostResponse<string>(string.Format(DELCONFIRMORDERURL, text, ids), "") != "1") {
                    return false;
                }
                #region 库存还原

                // Stock is given back for every row of the flow, not only for the status-2 rows
                // that were sent.
                var foodNos = new Dictionary<string, decimal>();
                posTranFlows.ForEach(p => {
                    if (!foodNos.ContainsKey(p.PluNo)) {
                        foodNos.Add(p.PluNo, -(p.SaleQty ?? 0));
                    } else {

                        foodNos[p.PluNo] += -(p.SaleQty ?? 0);
                    }
                });

                ServiceBase.StaticGetServiceByKey<IFoodDisableService>(connectKey).ModifyQty(foodNos);
                #endregion

                #region 删除对应的菜谱

                // Removal runs only after the remote delete has replied "1".
                bool flag = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(connectKey).RemoveUnPlaceOrderTranFlow(_currentPosDeskInfo.TranFlowno);
                #endregion

                #region 删除对应的餐桌

                if (_currentPosDeskInfo.DeskName.IndexOf("-") >= 0) {
                    ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(connectKey).RemovePosDeskInfoByDeskNo(_currentPosDeskInfo.DeskNo);
                }
                else {
                    ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(connectKey).ClearStatistics(_currentPosDeskInfo.TranFlowno);
                }
                _currentPosDeskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(connectKey).GetPosDeskInfoByNo(_currentPosDeskInfo.DeskNo);
 
                #endregion

                if (_form != null) {
                    var form = ((Form1)_form);
                    if (form._form != null) {
                        form._form.Browser.ExecuteScriptAsync($"callNotifi('false')");
                    }
                }

                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;

                return flag;
            } catch (CommunicateException) {
                return false;
            }
        }


        /// <summary>
        ///     取消一条未确认的订单
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="isFastFood"></param>
        /// <returns></returns>
        public string DelNotConfirmOrder(string flowId, bool isFastFood = false) {
            string ipAddress = "";
            try {
                //对流水号以`,`继续分割，可以取消单菜品，也可以取消全部菜品,于标准单和手工单的支持
                string[] ids = flowId.Split(',');
                // IsSucceed starts false and is set true only after every id has been handled.
                var result = new ServiceResult<bool> { IsSucceed = false };
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipAddress = posInfo.IpAddress;
                string connectKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                foreach (string t in ids) {
                    // Ids with no flow row are skipped. A non-numeric id throws FormatException,
                    // which is not a CommunicateException, so it leaves the method.
                    var flowHD = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(connectKey).GetPosTranFlowHDById(int.Parse(t));
                    if (flowHD == null) {
                        continue;
                    }
                    // The token is rebuilt for each id in the same way as in CanelNotConfirmOrder.
                    var sysInfo = ServiceBase.StaticGetService<ISysFenviZa>().GetSysInfosByNames("dog").FirstOrDefault();
                    var plainText = sysInfo?.PValue + "\t" + _currentPosDeskInfo.DeskNo;
                    var text = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(plainText)).Replace("=", "-").Replace("/", ")").Replace("+", "(");
                    var response = HttpProvider.PostResponse<string>(string.Format(DELCONFIRMORDERURL, text, flowHD.TId), "");
                    // Any reply other than "1" returns at once with that reply as the message. Ids
                    // handled earlier in the loop keep their deletions and stock changes.
                    if (response != "1") {
                        return JsonConvert.SerializeObject(new ServiceResult { IsSucceed = false, ErrorCode = 404, Message = response });
                    }
                    #region 商品库存变更
                    // When several tran flows are grouped, the item is deleted by PluNo from each
                    // grouped flow instead of by id. Stock is restored once per grouped flow.
                    if (_multipleTranflowNos != null) {
                        _multipleTranflowNos.ForEach(p => {
                            // `-flowHD.SaleQty ?? 0` parses as `(-SaleQty) ?? 0`, so a null
                            // quantity restores 0.
                            ServiceBase.StaticGetServiceByKey<IFoodDisableService>(connectKey).ModifySingleQty(flowHD.PluNo, -flowHD.SaleQty ?? 0);
                            bool flag = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(connectKey).DeletePosTranFlowHDByFoodNo(flowHD.PluNo, p);
                            result.Entity = flag;
                        });
                        // Skips the delete by id below, because the grouped branch has already
                        // removed the item.
                        continue;
                    }

                    #endregion
                    ServiceBase.StaticGetServiceByKey<IFoodDisableService>(connectKey).ModifySingleQty(flowHD.PluNo, -flowHD.SaleQty ?? 0);
                    bool flag1 = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(connectKey).DeletePosTranFlowHDById(int.Parse(t));
                    // Entity reflects only the last deletion.
                    result.Entity = flag1;

                }

                // Fast food skips reloading the table's flow rows into `_posTranFlowHDs`.
                if (!isFastFood) _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(connectKey).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);
                if (_form != null) {
                    var form = ((Form1)_form);
                    if (form._form != null) {
                        // The bool is interpolated as "True" or "False", unlike the literal
                        // 'false' sent by the cancel methods.
                        form._form.Browser.ExecuteScriptAsync($"callNotifi('{isFastFood}')");
                    }
                }

                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;

                result.IsSucceed = true;
                return JsonConvert.SerializeObject(result);
            } catch (CommunicateException) {
                return JsonConvert.SerializeObject(new ServiceResult<bool> { IsSucceed = false, ErrorCode = 404, Message = $"无法连接到远程云主机[{ipAddress}]" });
            }
        }
        #endregion

        #region 自动刷卡

        /// <summary>
        ///     设置自动读卡
        /// </summary>
        public void SetAutoReadCard() {
            // Auto reading starts only when the Zpdev_AutoMode parameter is "Y" and no thread
            // exists yet. A missing parameter gives null, so no thread starts.
            string autoCardPay = ServiceBase.StaticGetService<ITsPosFenviZa>()
                .GetTsPosInfoByParaName("Zpdev_AutoMode")?.ParaValue;
            if (_autoThread == null && autoCardPay == "Y") {
                // A background thread does not keep the process running after the forms close.
                _autoThread = new Thread(AutoReadCard) { IsBackground = true };
                _autoThread.Start();
            }
        }

        #endregion

        #region IC卡

        /// <summary>
        ///     自动刷卡
        /// </summary>
        public void AutoICCard() {
            // The loop polls the card every 3 seconds. A transient error is skipped and polling
            // goes on. The abort from CloseAutoICCardPay ends the loop, and the thread must then
            // be started again.
            while (true) {
                try {
                    // The total is dynamic, so SaleAmt is resolved at run time. A missing member
                    // throws, lands in the generic catch and is retried after the sleep.
                    dynamic total = GetOrderTotal(true);
                    ICCardPay(total.SaleAmt);
                    Thread.Sleep(3000);
                } catch (ThreadAbortException) {
                    break;
                } catch (Exception) {
                    Thread.Sleep(3000);
                }
            }
        }

        /// <summary>
        ///     设置自动读卡
        /// </summary>
        public void SetAutoICCardPay() {
            // At most one IC thread is created. Calling this again while `_icThread` is set does
            // nothing.
            if (_icThread == null) {
                _icThread = new Thread(AutoICCard) { IsBackground = true };
                _icThread.Start();
            }
        }

        /// <summary>
        /// Aborts the polling thread and clears the field so that SetAutoICCardPay can create a
        /// fresh thread. It does nothing when no thread is running.
        /// </summary>
        public void CloseAutoICCardPay() {
            if (_icThread != null) {
                _icThread.Abort();
                _icThread.DisableComObjectEagerCleanup();
                _icThread = null;
            }
        }
        #endregion
    }
}
