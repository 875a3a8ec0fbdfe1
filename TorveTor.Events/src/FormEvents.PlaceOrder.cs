/*
 * Places, moves and discards kitchen orders for the current table or a fast-food ticket, using
 * services looked up from ServiceBase. Each public method first reads the POS info. It picks the
 * "Secondary" service key when HkSvrFlag is "Y", otherwise null, so every keyed call in that
 * method targets the same backend. After a successful update, PlaceOrder and TurnFood recompute
 * table statistics, and each method sets IDownloadDataService.IsTask to true on any path that does
 * not throw CommunicateException. Fast-food calls share the _quickFlowNo field, which is resolved
 * lazily and cleared by PlaceOrder once the order is placed.
 */
using CalraRel.Core.Common;
using CalraRel.Core.Common.ServicesException;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Core.System;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.Print;
using TorveTor.WebUI;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CefSharp;
namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// Marks the pending lines of one or many flows as placed. Batch mode is chosen whenever
        /// _multipleTranflowNos is non-null, whatever the value of isFastFood.
        /// </summary>
        public ServiceResult PlaceOrder(bool isFastFood = false)
        {
            // Declared outside the try so the catch block can name the unreachable host; it stays
            // empty if GetPosInfo itself throws.
            string posIpAddress = "";
            try
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                posIpAddress = posInfo.IpAddress;
                // A flag of "Y" routes every later keyed call to the "Secondary" services; any
                // other value, including null, uses the default key.
                var serviceKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                ServiceResult result = new ServiceResult() { IsSucceed = false };


                // In batch mode result.IsSucceed holds only when every flow number was sent.
                if (_multipleTranflowNos != null)
                {
                    // Starts true only for a non-empty list, so an empty batch reports failure;
                    // each iteration then ANDs in its own result.
                    result.IsSucceed = _multipleTranflowNos.Count > 0;
                    _multipleTranflowNos.ForEach((p) =>
                    {
                        // The flow is marked placed before its lines are read, and kitchen detail
                        // rows are added for the returned lines even when marking failed.
                        bool isSucceed = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).SetPosTranFlowSuccess(p, "Y");

                        var tranFlows = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByFlowNoOrStats(p);

                        // Builds one KitDetail per flow line, copying its warehouse, item name and
                        // flow number.
                        ServiceBase.StaticGetServiceByKey<IKitDetailService>(serviceKey).AddKitDetail(tranFlows.Select(x =>
                        {
                            return new KitDetail()
                            {
                                WarehouseID = x.WarehouseID,
                                pluName = x.PluName,
                                flowno = x.FlowNo,
                            };
                        }).ToList());

                        if (isSucceed)
                        {
                            List<PosTranFlowHD> deskFoods = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByFlowNo(p);

                            // Statistics count only SellWay "A" lines: total amount, total
                            // quantity, and quantity of lines with Status 1, with a null SaleQty
                            // counted as 0. E.g. lines (A, qty 2, status 1), (A, qty 3, status 0)
                            // and (B, qty 1) give quantity 5 and status-1 quantity 2.
                            ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).SetStatistics(p, deskFoods.Where(m => m.SellWay == "A").Sum(m => m.SaleAmt), deskFoods.Where(m => m.SellWay == "A").Sum(m => m.SaleQty.GetValueOrDefault()), deskFoods.Where(m => m.SellWay == "A" && m.Status == 1).Sum(m => m.SaleQty.GetValueOrDefault()));

                        }


                        result.IsSucceed &= isSucceed;

                    });
                }
                else
                {
                    // With no current desk the flow number is null, unless the fast-food branch
                    // below sets it.
                    var flowNo = _currentPosDeskInfo?.TranFlowno;
                    var placeFlag = "Y";
                    if (isFastFood)
                    {
                        // Reuses the cached quick flow if there is one. Otherwise it takes the
                        // first flow from the quick-flag query, or requests a new flow number when
                        // that query is empty, and caches the result.
                        if (_quickFlowNo == null)
                        {
                            var dkjList = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByQuickFlag();
                            flowNo = _quickFlowNo = dkjList.Count == 0
                                          ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo()
                                          : dkjList.FirstOrDefault().FlowNo;
                        }
                        else
                        {
                            flowNo = _quickFlowNo;
                        }
                        // Fast-food lines are marked "N" instead of "Y", and an order record is
                        // created with the total from GetOrderTotal(true). decimal.Parse throws if
                        // ActualSaleAmt is not numeric.
                        placeFlag = "N";
                        ServiceBase.StaticGetServiceByKey<IPosTranOrderService>(serviceKey).PlaceOrder(flowNo, decimal.Parse(GetOrderTotal(true).ActualSaleAmt));
                    }
                    
                    // Lines are read before the success flag is written, so the print job receives
                    // the list as it stood at this point.
                    var foodInfoList = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByFlowNo(flowNo);
                    var flag = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).SetPosTranFlowSuccess(flowNo, placeFlag);

                    // Kitchen printing runs on a background task that is not awaited, so its
                    // outcome never affects the returned result.
                    Task.Factory.StartNew(() =>
                    {
                        PrintCommon printCommon = new PrintCommon();
                        ServiceBase.StaticGetServiceByKey<IPrintService>(serviceKey).KitPrintCore(foodInfoList, null, flowNo, LoginUser, false);
                    });

                    if (isFastFood)
                    {
                        // Clearing the cache makes the next fast-food order resolve a quick flow
                        // again.
                        _quickFlowNo = null;
                    }

                    if (flag && !isFastFood)
                    {
                        List<PosTranFlowHD> foods = new List<PosTranFlowHD>();

                        // Statistics are recalculated only under the default service key; with the
                        // "Secondary" key, a successful dine-in placement skips this step.
                        if (serviceKey == null)
                        {
                            foods = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByFlowNo(flowNo);

                            ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).SetStatistics(flowNo, foods.Where(p => p.SellWay == "A").Sum(p => p.SaleAmt), foods.Where(p => p.SellWay == "A").Sum(m => m.SaleQty.GetValueOrDefault()), foods.Where(p => p.SellWay == "A" && p.Status == 1).Sum(m => m.SaleQty.GetValueOrDefault()));

                        }
                    }

                    result.IsSucceed = flag;

                }
               
                

                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return result;
            }
            catch (CommunicateException)
            {
                // Returns ErrorCode 404 with a message holding the POS IP address, which may still
                // be empty if GetPosInfo threw.
                ServiceResult result = new ServiceResult() { IsSucceed = false, ErrorCode = 404, Message = $"无法连接到远程云主机[{posIpAddress}]" };
                return result;
            }
        }

        /// <summary>
        /// Moves the line identified by id to targetFlowNO and returns a JSON-serialized
        /// ServiceResult.
        /// </summary>
        public string TurnFood(int id, string targetFlowNO)
        {
            string posIpAddress = "";
            try
            {
                ServiceResult result = new ServiceResult() { IsSucceed = false };
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                posIpAddress = posInfo.IpAddress;
                var serviceKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var flag = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).TurnFood(id, targetFlowNO);

                if (flag)
                {
                    // After a successful move, the current desk's flow and the target flow are
                    // each recounted by the same SellWay "A" rules as PlaceOrder. One transfer log
                    // entry is then written.
                    List<PosTranFlowHD> foods = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);

                    ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).SetStatistics(_currentPosDeskInfo.TranFlowno, foods.Where(p => p.SellWay == "A").Sum(p => p.SaleAmt), foods.Where(p => p.SellWay == "A").Sum(m => m.SaleQty.GetValueOrDefault()), foods.Where(p => p.SellWay == "A" && p.Status == 1).Sum(m => m.SaleQty.GetValueOrDefault()));

                    foods = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByFlowNo(targetFlowNO);

                    ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).SetStatistics(targetFlowNO, foods.Where(p => p.SellWay == "A").Sum(p => p.SaleAmt), foods.Where(p => p.SellWay == "A").Sum(m => m.SaleQty.GetValueOrDefault()), foods.Where(p => p.SellWay == "A" && p.Status == 1).Sum(m => m.SaleQty.GetValueOrDefault()));


                    ServiceBase.StaticGetService<ITranLogService>().AddTranLog(new List<TranLog>
                    {
                        ConvertTranLog(targetFlowNO,id)
                    });
                }
                // Set whether or not the move succeeded.
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                result.IsSucceed = flag;

                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                ServiceResult result = new ServiceResult() { IsSucceed = false, ErrorCode = 404, Message = $"无法连接到远程云主机[{posIpAddress}]" };
                return JsonConvert.SerializeObject(result);
            }
        }


        /// <summary>
        /// Discards the unplaced lines of the current desk or quick flow, returning their
        /// quantities to stock first. It returns false on a connection failure.
        /// </summary>
        public bool RemoveUnPlaceOrderTranFlow(bool isFastFood = false)
        {
            try
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                
                var serviceKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var flowNo = _currentPosDeskInfo?.TranFlowno;
                if (isFastFood)
                {
                    if (_quickFlowNo == null)
                    {
                        var dkjList = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByQuickFlag();
                        // Resolves the quick flow the same way as PlaceOrder, but this method
                        // never clears _quickFlowNo.
                        flowNo = _quickFlowNo = dkjList.Count == 0
                                      ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo()
                                      : dkjList.FirstOrDefault().FlowNo;
                    }
                    else
                    {
                        flowNo = _quickFlowNo;
                    }
                }

                //还原菜品总数
                var list = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByFlowNo(flowNo);
                // 专摄 取消  更新菜品库存
                var foodNos = new Dictionary<string, decimal>();
                // Sums negated quantities per PluNo. E.g. two lines of one item with quantities 2
                // and 1 give -3, so ModifyQty gets one entry per item.
                list.ForEach(p =>
                {
                    if (!foodNos.ContainsKey(p.PluNo))
                    {
                        foodNos.Add(p.PluNo, -p.SaleQty.GetValueOrDefault());
                    }
                    else
                    {
                        foodNos[p.PluNo] += -p.SaleQty.GetValueOrDefault();
                    }
                });
                // Stock is adjusted before the removal call, using quantities taken from the list
                // read above.
                ServiceBase.StaticGetServiceByKey<IFoodDisableService>(serviceKey).ModifyQty(foodNos);
                var flag = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).RemoveUnPlaceOrderTranFlow(flowNo);
                // For a desk, its info is reloaded so the field reflects the removal. For fast
                // food, the wait counter and card items are reset and the order record for the
                // flow is deleted.
                if (!isFastFood)
                {
                    _currentPosDeskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).GetPosDeskInfoByNo(_currentPosDeskInfo.DeskNo);

                }
                else
                {
                    _timeWait = 0;
                    _cardItem.Clear();
                    ServiceBase.StaticGetServiceByKey<IPosTranOrderService>(serviceKey).RemovePosTranOrderByFlowNo(flowNo);
                }

                if (_form != null)
                {
                    var mainForm = _form as Form1;
                    if (mainForm._form != null)
                    {
                        // Passes isFastFood to the page script; string.Format renders it as "True"
                        // or "False".
                        mainForm._form.Browser.ExecuteScriptAsync(string.Format("callNotifi('{0}')", isFastFood));
                    }
                }

                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return flag;
            }
            catch (CommunicateException)
            {
                // Connection failures are reported only as false, with no message.
                return false;
            }
        }
    }
}
