using System;
using System.Collections.Generic;
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.Core.Common.Pay.Model.ServerResult;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.waimai;
using Newtonsoft.Json;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TorveTor.Print;
using HttpServerHost;
using TorveTor.Core.Common.ServicesException;
using TorveTor.Core.System;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        #region 给流水添加优惠信息
        /// <summary>
        /// Spreads a whole-order discount (SpDiscAmt) over the item lines in place, then builds the
        /// flow records from the adjusted lines through the three-argument overload.
        /// </summary>
        private List<PosTranflow> ConvertPosTranflows(List<PosTranFlowHD> posTranflowhds, string flowNo, string shiftNo, PosTranPay posTranPay)
        {
            #region 整单优惠分摊
            // With no payment record, no discount is spread and the lines go through unchanged.
            if (posTranPay != null)
            {
                // Holds the part of the whole-order discount not yet given to a line; whatever is
                // left after the loop goes to the last eligible line.
                decimal BalancePrice = posTranPay.SpDiscAmt ?? 0;

                // Only lines with DiscFlag "Y" whose SellWay is neither "C" nor "B" take a share
                // here; the shares of all other lines stay in BalancePrice.
                foreach (PosTranFlowHD posTranflowhd in posTranflowhds)
                {
                    #region 单品折扣
                    // SellWay "C" and "B" lines are left out here and again when picking the last
                    // line, which matches the later comment on returned and gifted dishes.
                    if (posTranflowhd.DiscFlag == "Y" && posTranflowhd.SellWay != "C" && posTranflowhd.SellWay != "B")
                    {
                        // Holds the line's own discount as a percentage; if DiscStr does not
                        // parse, it stays 0.
                        decimal price;
                        decimal.TryParse(posTranflowhd.DiscStr, out price);
                        // Share is in proportion to the line's SaleAmt against the order gross,
                        // rounded to 2 places. For example, SaleAmt 30, GrosalAmt 100 and
                        // SpDiscAmt 10 give 3.00. GrosalAmt must be non-zero, because decimal
                        // division by 0 throws.
                        posTranflowhd.SpPriceAmt = decimal.Round(posTranflowhd.SaleAmt / (posTranPay.GrosalAmt ?? 0) * (posTranPay.SpDiscAmt ?? 0), 2);

                        //打折金额
                        decimal TotalDiscountAmt = posTranflowhd.SpPriceAmt ?? 0;
                        //原价
                        decimal OriginalPrice = posTranflowhd.OrgPrice ?? 0;

                        //折扣
                        posTranflowhd.DiscStr = posTranflowhd.DiscStr == null ? posTranflowhd.DiscStr : price.ToString();
                        //折扣金额
                        posTranflowhd.DiscAmt = posTranflowhd.DiscAmt == null ? posTranflowhd.DiscAmt : (OriginalPrice * ((100 - price) / 100) + TotalDiscountAmt);
                        //销售额
                        posTranflowhd.SalePrice = (posTranflowhd.DiscStr == null) ? (OriginalPrice - TotalDiscountAmt) : (((OriginalPrice * (price / 100))) - TotalDiscountAmt);
                        //销售金额
                        posTranflowhd.SaleAmt = (posTranflowhd.DiscStr == null ? (OriginalPrice - TotalDiscountAmt) : (((OriginalPrice * (price / 100))) - TotalDiscountAmt));
                        // DiscStrExt is assigned to itself, so it keeps its value.
                        posTranflowhd.DiscStrExt = posTranflowhd.DiscStrExt;

                        // Rounded shares are taken off the running balance. For example, three
                        // lines of 10 with a discount of 10 on a gross of 30 each get 3.33,
                        // leaving 0.01.
                        BalancePrice -= posTranflowhd.SpPriceAmt ?? 0;
                    }
                    #endregion
                }
                //过滤退菜和赠送后最后菜品 
                PosTranFlowHD lastHd = posTranflowhds.Where(p => (p.SellWay != "C" && p.SellWay != "B")).LastOrDefault();
                // If every line is "C" or "B", nothing takes the remainder, and the line totals
                // then miss BalancePrice.
                if (lastHd != null)
                {
                    // The last eligible line absorbs the rounding remainder and any undistributed
                    // shares, so that the line discounts add up to SpDiscAmt. This line need not
                    // have DiscFlag "Y".
                    lastHd.SaleAmt -= BalancePrice;
                    lastHd.SalePrice -= BalancePrice;
                    lastHd.DiscAmt += BalancePrice;
                }
            }
            #endregion
            // The overload without a payment record does the actual conversion; the lines passed
            // to it already carry the spread discount.
            return ConvertPosTranflows(posTranflowhds, flowNo, shiftNo);
        }
        #endregion

        /// <summary>
        /// 取得未确认的外卖订单
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public string GetPendingOrdMasterPaging(string queryParams)
        {
            // Declared outside the try so the error message can name the host even when the
            // failure happens after the lookup.
            var thispostip = "";
            try
            {
                // HkSvrFlag "Y" routes order data to the service registered under "Secondary"; any
                // other value uses the default registration.
                var thispos = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                thispostip = thispos.IpAddress;
                var key = thispos.HkSvrFlag == "Y" ? "Secondary" : null;
                ServiceResult<Page<OrdMaster>> result = new ServiceResult<Page<OrdMaster>>() { IsSucceed = true };
                QueryOrdMasterParams queryOrdMasterParams = JsonConvert.DeserializeObject<QueryOrdMasterParams>(queryParams);
                Page<OrdMaster> page = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetPendingOrdMasterPaging(queryOrdMasterParams);
                result.Entity = page;
                return JsonConvert.SerializeObject(result);
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException)
            {
                // Only CommunicateException is turned into a 404 result; any other exception
                // reaches the caller.
                return JsonConvert.SerializeObject(new ServiceResult<Page<PosTranPay>>() { IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + thispostip + "]" });
            }
        }

        /// <summary>
        /// 打印预点单
        /// </summary>
        /// <param name="no"></param>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public string PrintOrder(string no, string flowNo)
        {
            // Every failure in preparing or printing is only logged. The caller always gets back
            // the order number it passed in, whether printing worked or not.
            try
            {
                CyvaVel.Core.Logger.Log.Write("外卖接单打印开始", CyvaVel.Core.Logger.MessageType.Accessory_Logs);
                #region 数据准备
                var thispos = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                var key = thispos.HkSvrFlag == "Y" ? "Secondary" : null;
                var orderMaster = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(no);
                var orderDetailList = ServiceBase.StaticGetServiceByKey<IOrdDetailService>(key).GetOrdDetailByFlowNo(no);
                var payDetailList = ServiceBase.StaticGetServiceByKey<IOrdPayDetailService>(key).GetOrdPayDetailByFlowNo(no);
                PrintCommon pc = new PrintCommon();

                // Captured before the background task starts, so the print uses the user who was
                // logged in when the order was handled.
                var user = FormEvents.LoginUser;

                #region 取得小票参数
                // 控制打印票据
                var tsPosInfoItems = new List<TsPosInfo>();
                // 放入内存字典中保存
                if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(thispos.PosNo))
                {
                    // Printer parameters are loaded once per PosNo and then served from the
                    // dictionary, so changes to them are not seen until the dictionary is rebuilt.
                    _tsPosInfos = _tsPosInfos == null ? new Dictionary<string, List<TsPosInfo>>() : _tsPosInfos;
                    tsPosInfoItems = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(thispos.PosNo);
                    _tsPosInfos.Add(thispos.PosNo, tsPosInfoItems);
                }
                else
                {
                    tsPosInfoItems = _tsPosInfos[thispos.PosNo];
                }
                #endregion

                #endregion

                #region 打印账单和小票
                // Printing runs on a pool thread so the caller is not held up; exceptions inside
                // it are logged here, because nothing waits on the task.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        CyvaVel.Core.Logger.Log.Write("进入打印线程", CyvaVel.Core.Logger.MessageType.Accessory_Logs);

                        #region 打印小票
                        //新逻辑，需要先判断小票的类型，为“无”的时候直接跳过
                        TsPosInfo tsPosInfos = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType");

                        CyvaVel.Core.Logger.Log.Write("厨打线程开始", CyvaVel.Core.Logger.MessageType.Accessory_Logs);
                        // The kitchen ticket always prints, whatever the PrinterType setting; only
                        // the delivery receipt depends on that setting.
                        pc.KitPrintCore(ConvertTranFlowHd(orderDetailList, orderMaster.TranFlowNo, 0), key, orderMaster.TranFlowNo, user, true, false, "");
                        CyvaVel.Core.Logger.Log.Write("厨打线程结束", CyvaVel.Core.Logger.MessageType.Accessory_Logs);

                        // A PrinterType of "无" skips the delivery receipt. ParaValue is read
                        // without a null check, so the parameter must exist.
                        if (tsPosInfos.ParaValue!="无")  
                        {

                            CyvaVel.Core.Logger.Log.Write("外卖接单打印开始", CyvaVel.Core.Logger.MessageType.Accessory_Logs);
                        pc.wmPrint(orderMaster,orderDetailList, payDetailList,key,user, tsPosInfoItems, thispos.PosNo);
                        }

                           CyvaVel.Core.Logger.Log.Write("外卖接单打印结束", CyvaVel.Core.Logger.MessageType.Accessory_Logs);
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        CyvaVel.Core.Logger.Log.Write("打印失败" + ex.Message + ex.StackTrace, CyvaVel.Core.Logger.MessageType.Accessory_Logs);
                    }
                });
                #endregion
            }
            catch(Exception ex)
            {
                CyvaVel.Core.Logger.Log.Write("打印失败" + ex.Message + ex.StackTrace, CyvaVel.Core.Logger.MessageType.Accessory_Logs);
            }



            // Returns the input so the caller can match the print request to its order.
            return no;
        }
        /// <summary>
        /// 取得正在处理的订单记录
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public string GetProcessOrdMasterPaging(string queryParams)
        {
            var thispostip = "";
            try
            {
                var thispos = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                thispostip = thispos.IpAddress;
                var key = thispos.HkSvrFlag == "Y" ? "Secondary" : null;
                ServiceResult<Page<OrdMaster>> result = new ServiceResult<Page<OrdMaster>>() { IsSucceed = true };
                QueryOrdMasterParams queryOrdMasterParams = JsonConvert.DeserializeObject<QueryOrdMasterParams>(queryParams);
                Page<OrdMaster> page = ServiceBase.StaticGetServiceByKey< IOrdMasterService>(key).GetProcessOrdMasterPaging(queryOrdMasterParams);
                result.Entity = page;
                return JsonConvert.SerializeObject(result);
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult<Page<PosTranPay>>() { IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机["+thispostip+"]" });
            }
        }

        /// <summary>
        /// 取得已完成的订单记录
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public string GetCancelOrdMasterPaging(string queryParams)
        {
            var thispostip = "";
            try
            {
                var thispos = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                 thispostip = thispos.IpAddress;
                var key = thispos.HkSvrFlag == "Y" ? "Secondary" : null;
                ServiceResult<Page<OrdMaster>> result = new ServiceResult<Page<OrdMaster>>() { IsSucceed = true };
                QueryOrdMasterParams queryOrdMasterParams = JsonConvert.DeserializeObject<QueryOrdMasterParams>(queryParams);
                Page<OrdMaster> page = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetCancelOrdMasterPaging(queryOrdMasterParams);
                result.Entity = page;
                return JsonConvert.SerializeObject(result);
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult<Page<PosTranPay>>() { IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + thispostip + "]" });
            }
        }

        /// <summary>
        /// 取得外卖订法
        /// </summary>
        public void GetTakeway()
        {
            // Only one polling thread is started. It is a background thread, so it does not keep
            // the process alive on exit.
            if (this._timer == null)
            {
                SetAutoReadCard();
                this._timer = new Thread(TakewayEventHandler);
                this._timer.IsBackground = true;
                this._timer.Start();
            }
        }

        /// <summary>
        /// 将所有的提示设定为已读
        /// </summary>
        /// <param name="type"></param>
        public void SetReadByType(int? type)
        {
            ServiceBase.StaticGetService<ISysNoticeService>().SetReadByType(type);
            // Reloads the cached notices so that GetSysNotices reflects the new read state.
            this._sysNotices = ServiceBase.StaticGetService<ISysNoticeService>().GetSysNotices();
        }

        #region 取得系统提示
        /// <summary>
        /// 取得系统提示
        /// </summary>
        /// <returns></returns>
        public string GetSysNotices()
        {
            var serviceResult = new ServiceResult<SysNotice>() { IsSucceed = false };
            // Notices load only the first time; afterwards the cache is refreshed only by
            // SetReadByType.
            if (_sysNotices == null)
            {
                this._sysNotices = ServiceBase.StaticGetService<ISysNoticeService>().GetSysNotices();
            }

            return JsonConvert.SerializeObject(new { Count = this._sysNotices.Count(), List = this._sysNotices });
        }
        #endregion

        #region 确认外卖订单
        /// <summary>
        /// 确认外卖订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public string ConfirmOrderMaster(string orderNo, string wmfrom)
        {
            var thispos = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = thispos.HkSvrFlag == "Y" ? "Secondary" : null;
            var serviceResult = new ServiceResult() { IsSucceed = false };
            //去微中通内容才同意接单
            ServerResult<object> serverResult = ServiceBase.StaticGetServiceByKey<ITakeawayService>(wmfrom).ConfirmOrder(orderNo);
            // A flow number is drawn even when the platform rejects the confirmation, so numbers
            // can be used up without a sale.
            var tranFlowNo = "wm" + ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo();

            // Local order state, payment and sale flow are written only after the platform
            // accepts. The platform call comes first, so a local failure after that point leaves
            // the platform showing the order as accepted.
            if (serverResult.IsSuccess)
            {
                serviceResult.IsSucceed = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).ConfirmOrder(orderNo, wmfrom, tranFlowNo);
                //从ordmaster单表取得单头
                var ordMaster = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(orderNo);
                //取得订单明细从ordmaster单表
                var ordDetail = ServiceBase.StaticGetServiceByKey<IOrdDetailService>(key).GetOrdDetailByFlowNo(orderNo);
                //从ordmaster单表中获取支付信息
                var ordPaydetail = ServiceBase.StaticGetServiceByKey<IOrdPayDetailService>(key).GetOrdPayDetailByFlowNo(orderNo);
                //添加支付表posstranpay的记录
                AddTranPay(ordMaster, ordPaydetail, wmfrom, ordDetail.Sum(p => p.SaleQty), tranFlowNo);
                // Payment is recorded before the sale flow, and both use the same tranFlowNo so
                // they line up.
                AddTranFlow(ordMaster, ordDetail, tranFlowNo);
                var quserId = ServiceBase.StaticGetService<IBasicFenviZa>().GetTakeawayFlowNo();
            }

            try
            {
                // Printing is started whatever the confirmation result was, and this call does not
                // wait for it.
                Task.Factory.StartNew(() =>
                {
                    return this.PrintOrder(orderNo, tranFlowNo);
                });
            }
            catch (Exception exp)
            {
                CyvaVel.Core.Logger.Log.Write(exp.Message + exp.StackTrace, CyvaVel.Core.Logger.MessageType.Accessory_Logs);
            }

            return JsonConvert.SerializeObject(serviceResult);

        }
        #endregion

        #region 同意退单
        /// <summary>
        /// 同意退单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public string AgreeRefundOrder(string orderNo, string wmfrom)
        {
            var thispos = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = thispos.HkSvrFlag == "Y" ? "Secondary" : null;
            var serviceResult = new ServiceResult() { IsSucceed = false };

            ServerResult<object> serverResult = ServiceBase.StaticGetServiceByKey<ITakeawayService>(wmfrom).AgreerefundOrder(orderNo);
            if (serverResult.IsSuccess)
            {
                // A fresh "wm" flow number is drawn for the return records, separate from the one
                // used when the order was accepted.
                var tranFlowNo = "wm" + ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo();
                // The order header is read before CancelPendeOrder changes its status.
                var ordMaster = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(orderNo);

                //更新本地状态
                serviceResult.IsSucceed = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).CancelPendeOrder(orderNo, wmfrom,tranFlowNo);
                var ordDetail = ServiceBase.StaticGetServiceByKey<IOrdDetailService>(key).GetOrdDetailByFlowNo(orderNo);
                var ordPaydetail = ServiceBase.StaticGetServiceByKey<IOrdPayDetailService>(key).GetOrdPayDetailByFlowNo(orderNo);
                // Return payment and return flow mirror the records written on acceptance, and
                // they share the new flow number.
                AddRtnTranPay(ordMaster, ordPaydetail, wmfrom, ordDetail.Sum(p => p.SaleQty), tranFlowNo);
                AddRtnTranFlow(ordMaster, ordDetail, tranFlowNo);
            }

            return JsonConvert.SerializeObject(serviceResult);
        }
        #endregion

        //拒绝同意退款
        public string DisagreerefundOrder(string orderNo, string wmfrom)
        {
            var thispos = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = thispos.HkSvrFlag == "Y" ? "Secondary" : null;

            var serviceResult = new ServiceResult() { IsSucceed = false };

            ServerResult<object> serverResult = ServiceBase.StaticGetServiceByKey<ITakeawayService>(wmfrom).DisagreerefundOrder(orderNo);

            if (serverResult.IsSuccess)
            {
                // A refused refund puts the order back to the confirmed state locally; passing
                // null leaves its flow number as it is.
                serviceResult.IsSucceed = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).ConfirmOrder(orderNo, wmfrom, null);
            }

            return JsonConvert.SerializeObject(serviceResult);
        }

        #region 取消外卖订单
        /// <summary>
        /// 取消外卖订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public string CancelOrder(string orderNo, string wmfrom)
        {
            var thispos = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = thispos.HkSvrFlag == "Y" ? "Secondary" : null;
            var serviceResult = new ServiceResult() { IsSucceed = false };
            ServerResult<object> serverResult = ServiceBase.StaticGetServiceByKey<ITakeawayService>(wmfrom).CancelOrder(orderNo);
            if (serverResult.IsSuccess)
            {
                // Cancelling passes null as the flow number, so no return payment or return flow
                // is written, unlike RefuseOrder.
                serviceResult.IsSucceed = ServiceBase.StaticGetServiceByKey< IOrdMasterService>(key).CancelPendeOrder(orderNo, wmfrom, null);
            }


            return JsonConvert.SerializeObject(serviceResult);
        }
        #endregion

        #region 拒绝
        /// <summary>
        /// 拒绝接单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public string RefuseOrder(string orderNo, string wmfrom)
        {
            var thispos = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = thispos.HkSvrFlag == "Y" ? "Secondary" : null;
            var serviceResult = new ServiceResult() { IsSucceed = false };

            // Refusing uses the same platform CancelOrder call as cancelling, but it also writes
            // return records locally.
            ServerResult<object> serverResult = ServiceBase.StaticGetServiceByKey<ITakeawayService>(wmfrom).CancelOrder(orderNo);
            if (serverResult.IsSuccess)
            {
                var tranFlowNo = "wm" + ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo();
                var ordMaster = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(orderNo);
                //更新本地状态
                serviceResult.IsSucceed = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).CancelPendeOrder(orderNo, wmfrom, tranFlowNo);

                var ordDetail = ServiceBase.StaticGetServiceByKey<IOrdDetailService>(key).GetOrdDetailByFlowNo(orderNo);
                var ordPaydetail = ServiceBase.StaticGetServiceByKey<IOrdPayDetailService>(key).GetOrdPayDetailByFlowNo(orderNo);
                AddRtnTranPay(ordMaster, ordPaydetail, wmfrom, ordDetail.Sum(p => p.SaleQty), tranFlowNo);
                AddRtnTranFlow(ordMaster, ordDetail, tranFlowNo);
            }

            return JsonConvert.SerializeObject(serviceResult);
        }
        #endregion
        #region 取得订单详情
        /// <summary>
        /// 取得订单详情
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public string GetOrdDetail(string flowNo)
        {
            #region 离线状态下
            var thispos = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = thispos.HkSvrFlag == "Y" ? "Secondary" : null;
            var serviceResult = new ServiceResult() { IsSucceed = false };

            var thisTable = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(flowNo);
            var payDetailInfos = ServiceBase.StaticGetServiceByKey<IOrdPayDetailService>(key).GetOrdPayDetailByFlowNo(flowNo);
            var ordDetails = ServiceBase.StaticGetServiceByKey<IOrdDetailService>(key).GetOrdDetailByFlowNo(flowNo);
            // DetailList holds the payment details, and ordDetails holds the item lines.
            return JsonConvert.SerializeObject(new { Table = thisTable, DetailList = payDetailInfos, ordDetails= ordDetails });
            #endregion

        }
        #endregion

        #region 推送
        /// <summary>
        /// Polling loop: fetch new orders, optionally auto-accept the current one, then check for
        /// cancellations, about every 2.8 seconds.
        /// </summary>
        private void TakewayEventHandler()
        {
            while (true)
            {
                try
                {
                    GetNewOrder();
                    // _currentOrdMaster is read after this pause, so it reflects whatever
                    // GetNewOrder set.
                    Thread.Sleep(800);
                    if (this._currentOrdMaster != null)
                    {
                        //获取自动接单配置---------------------------------------------------
                        if (ServiceBase.StaticGetService<IScFenviZa>().GetWmAutoAcceptBill().PValue == "Y")
                        {
                            // Auto-accept is read on every cycle, so changing the setting takes
                            // effect without a restart.
                            this.ConfirmOrderMaster(this._currentOrdMaster.FlowNo, this._currentOrdMaster.WmFrom);
                        }
                    }

                    GetCancelOrder();
                    GetAllCancelOrder();
                    Thread.Sleep(2000);
                }
                catch (Exception ex)
                {
                    // After an error the loop logs it, waits 10 seconds and then runs again.
                    CyvaVel.Core.Logger.Log.Write(ex.Message + ex.StackTrace, CyvaVel.Core.Logger.MessageType.Accessory_Logs);
                    Thread.Sleep(10000);
                }


            }
        }
        #endregion
    }
}
