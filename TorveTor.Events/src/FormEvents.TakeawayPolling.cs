/*
 * Polls three takeaway platform services, keyed "ele", "meituan" and "ycwm", and mirrors their
 * orders into the local order tables. GetNewOrder stores each unseen order as a master row, detail
 * lines and payment lines, then acknowledges it to the platform. GetAllCancelOrder finds local
 * orders that a platform cancelled, marks them cancelled, writes return pay and flow records under
 * a fresh "wm" transaction number, and acknowledges the cancellation. Both methods pick the local
 * service key from the POS info the same way. Both raise a system notice, refresh _sysNotices,
 * play a platform-specific sound and call Notice() for each order they act on.
 */
using System;
using System.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.waimai;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// Handles at most one pending order per platform per call, in the fixed order ele,
        /// meituan, ycwm; each platform block runs only when the fetched order has client detail
        /// and at least one payment entry.
        /// </summary>
        private void GetAllCancelOrder()
        {
            // When the POS info flag HkSvrFlag is exactly "Y", every local order service below is
            // resolved under the "Secondary" key; any other value, including null, passes a null
            // key.
            var key = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            // The ele block fetches through GetAllCanceled, while the meituan and ycwm blocks
            // below fetch through GetNewOrder; in each block ReturnValue is the flow number used
            // to find the local order.
            var orderdetail = ServiceBase.StaticGetServiceByKey<ITakeawayService>("ele").GetAllCanceled();
            if (orderdetail.ClientOrderDetail != null && orderdetail.OrderPay.Count() > 0)
            {
                var orderMaster = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(orderdetail.ReturnValue);
                // Cancellation is applied only when a local master exists, came from the same
                // platform and has StateFlag 1. Any other case goes to the else branch, which
                // acknowledges through AcceptAllCanceled without changing local data.
                if (orderMaster != null && orderMaster.WmFrom == "ele" && orderMaster.StateFlag == 1)
                {
                    // One transaction number is drawn here and shared by AddRtnTranPay and
                    // AddRtnTranFlow, so the return pay and return flow records for this
                    // cancellation carry the same value: a counter value of 123 becomes "wm123".
                    var tranFlowNo = string.Format("wm{0}", ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo());
                    var detail = ConvertOrdMaster(orderdetail, "ele", orderdetail.ReturnValue);
                    detail.StateFlag = -1;
                    // The ele path calls CancelPendeOrder, which receives only the flow number,
                    // the source and the transaction number; the meituan and ycwm paths instead
                    // pass the whole converted record with StateFlag -1 to UpdateCancelOrder.
                    ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).CancelPendeOrder(detail.FlowNo, detail.WmFrom, tranFlowNo);
                    ServiceBase.StaticGetServiceByKey<ITakeawayService>("ele").AcceptcancelOrder(orderdetail.ReturnValue);
                    var orddetail = ServiceBase.StaticGetServiceByKey<IOrdDetailService>(key).GetOrdDetailByFlowNo(orderdetail.ReturnValue);
                    var ordpaydetail = ServiceBase.StaticGetServiceByKey<IOrdPayDetailService>(key).GetOrdPayDetailByFlowNo(orderdetail.ReturnValue);
                    // The quantity passed is the total SaleQty over all stored detail lines, so
                    // lines of 2 and 1 items give 3. The detail and payment lines are read back
                    // from the local tables, not from the platform response.
                    AddRtnTranPay(orderMaster, ordpaydetail, detail.WmFrom, orddetail.Sum(p => p.SaleQty), tranFlowNo);
                    AddRtnTranFlow(orderMaster, orddetail, tranFlowNo);
                    // Type 0 marks a cancellation notice; GetNewOrder uses Type 1 for new orders.
                    // _sysNotices is reloaded only after the insert, so the field includes the
                    // notice just added.
                    ServiceBase.StaticGetService<ISysNoticeService>().AddNotice(new SysNotice() { CreateTime = DateTime.Now, UpdateTime = DateTime.Now, Type = 0 });
                    _sysNotices = ServiceBase.StaticGetService<ISysNoticeService>().GetSysNotices();
                    PlaySound("wmCancel_Ele.wav");
                    Notice();
                }
                else
                {
                    // No matching active local order; the platform is still acknowledged so the
                    // same item is not left pending there.
                    ServiceBase.StaticGetServiceByKey<ITakeawayService>("ele").AcceptAllCanceled(orderdetail.ReturnValue);
                }
            }

            var orderdetail1 = ServiceBase.StaticGetServiceByKey<ITakeawayService>("meituan").GetNewOrder();
            if (orderdetail1.ClientOrderDetail != null && orderdetail1.OrderPay.Count() > 0)
            {
                var orderMaster = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(orderdetail1.ReturnValue);
                if (orderMaster != null && orderMaster.WmFrom == "meituan" && orderMaster.StateFlag == 1)
                {
                    var tranFlowNo = string.Format("wm{0}", ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo());
                    var detail = ConvertOrdMaster(orderdetail1, "meituan", orderdetail1.ReturnValue);
                    detail.StateFlag = -1;
                    // The master row is looked up again by flow number before any local change. If
                    // it is missing, the platform cancellation is acknowledged and the method
                    // returns.
                    var ordpaydetail = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(orderdetail1.ReturnValue);
                    if (ordpaydetail == null)
                    {
                        ServiceBase.StaticGetServiceByKey<ITakeawayService>("meituan").AcceptcancelOrder(orderdetail1.ReturnValue);
                        // This return leaves the whole method, not just the meituan block, so the
                        // ycwm block below is not reached on this call.
                        return;
                    }
                        
                    // The local master is updated before the platform is acknowledged, so a
                    // failing update leaves the cancellation unacknowledged on the platform side.
                    ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).UpdateCancelOrder(detail);
                    ServiceBase.StaticGetServiceByKey<ITakeawayService>("meituan").AcceptcancelOrder(orderdetail1.ReturnValue);
                    var orddetail = ServiceBase.StaticGetServiceByKey<IOrdDetailService>(key).GetOrdDetailByFlowNo(orderdetail1.ReturnValue);
                    var ordpaydetaillist = ServiceBase.StaticGetServiceByKey<IOrdPayDetailService>(key).GetOrdPayDetailByFlowNo(orderdetail1.ReturnValue);
                    AddRtnTranPay(orderMaster, ordpaydetaillist, detail.WmFrom, orddetail.Sum(p => p.SaleQty), tranFlowNo);
                    AddRtnTranFlow(orderMaster, orddetail, tranFlowNo);
                    ServiceBase.StaticGetService<ISysNoticeService>().AddNotice(new SysNotice() { CreateTime = DateTime.Now, UpdateTime = DateTime.Now, Type = 0 });
                    _sysNotices = ServiceBase.StaticGetService<ISysNoticeService>().GetSysNotices();
                    PlaySound("wmCancel_Mt.wav");
                    Notice();
                }
                else
                {
                    ServiceBase.StaticGetServiceByKey<ITakeawayService>("meituan").AcceptAllCanceled(orderdetail1.ReturnValue);
                }
            }

            // Same sequence as the meituan block: check for an active ycwm order, update it as
            // cancelled, acknowledge, then write the return records and raise the notice.
            var orderdetail2 = ServiceBase.StaticGetServiceByKey<ITakeawayService>("ycwm").GetNewOrder();
            if (orderdetail2.ClientOrderDetail != null && orderdetail2.OrderPay.Count() > 0)
            {
                var orderMaster = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(orderdetail2.ReturnValue);
                if (orderMaster != null && orderMaster.WmFrom == "ycwm" && orderMaster.StateFlag == 1)
                {
                    var tranFlowNo = string.Format("wm{0}", ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo());
                    var detail = ConvertOrdMaster(orderdetail2, "ycwm", orderdetail2.ReturnValue);
                    detail.StateFlag = -1;
                    var orddetailModel = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(orderdetail2.ReturnValue);
                    if (orddetailModel == null)
                    {
                        ServiceBase.StaticGetServiceByKey<ITakeawayService>("ycwm").AcceptcancelOrder(orderdetail2.ReturnValue);
                        // As in the meituan block, this return ends the method early; being the
                        // last block, it only skips this order's return records and notice.
                        return;
                    }
                    ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).UpdateCancelOrder(detail);
                    ServiceBase.StaticGetServiceByKey<ITakeawayService>("ycwm").AcceptcancelOrder(orderdetail2.ReturnValue);
                    var orddetail = ServiceBase.StaticGetServiceByKey<IOrdDetailService>(key).GetOrdDetailByFlowNo(orderdetail2.ReturnValue);
                    var ordpaydetail = ServiceBase.StaticGetServiceByKey<IOrdPayDetailService>(key).GetOrdPayDetailByFlowNo(orderdetail2.ReturnValue);
                    AddRtnTranPay(orderMaster, ordpaydetail, detail.WmFrom, orddetail.Sum(p => p.SaleQty), tranFlowNo);
                    AddRtnTranFlow(orderMaster, orddetail, tranFlowNo);
                    ServiceBase.StaticGetService<ISysNoticeService>().AddNotice(new SysNotice() { CreateTime = DateTime.Now, UpdateTime = DateTime.Now, Type = 0 });
                    _sysNotices = ServiceBase.StaticGetService<ISysNoticeService>().GetSysNotices();
                    PlaySound("wmCancel_YcWm.wav");
                    Notice();
                }
                else
                {
                    ServiceBase.StaticGetServiceByKey<ITakeawayService>("ycwm").AcceptAllCanceled(orderdetail2.ReturnValue);
                }
            }
        }

        /// <summary>
        /// Imports at most one new order per platform per call, in the order ele, meituan, ycwm,
        /// under the same primary or "Secondary" key choice as the cancel method.
        /// </summary>
        private void GetNewOrder()
        {
            var key = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            var orderdetail = ServiceBase.StaticGetServiceByKey<ITakeawayService>("ele").GetNewOrder();
            // Cleared before polling, so after the call the field holds the order imported last,
            // with ycwm taking precedence over meituan and ele, or null when nothing was imported.
            _currentOrdMaster = null;
            if (orderdetail.ClientOrderDetail != null && orderdetail.OrderPay.Count() > 0)
            {
                var orderMaster = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(orderdetail.ReturnValue);
                // An order is imported when no local master has this flow number, or when one
                // exists from a different platform; a master with the same flow number and source
                // is treated as already imported and skipped.
                if (orderMaster == null || orderMaster.WmFrom != "ele")
                {
                    _currentOrdMaster = ConvertOrdMaster(orderdetail, "ele", orderdetail.ReturnValue);
                    ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).AddOrdMaster(_currentOrdMaster);
                    var detail = ConvertOrdDetail(orderdetail.ClientOrderDetail, "ele", orderdetail.ReturnValue);
                    // A box fee line is appended only for a non-zero BoxPrice, and the shipping
                    // check below works the same way. The current detail.Count is passed as the
                    // position of the new line: with 3 item lines the box line gets 3 and shipping
                    // gets 4, or shipping gets 3 when there is no box fee.
                    if (Convert.ToDecimal(orderdetail.BoxPrice) != 0)
                    {
                        detail.Add(ConvertBoxOrdDetail(orderdetail, "ele", orderdetail.ReturnValue, detail.Count));
                    }
                    if (Convert.ToDecimal(orderdetail.ShippingFee) != 0)
                    {
                        detail.Add(ConvertShippingFeeOrdDetail(orderdetail, "ele", orderdetail.ReturnValue, detail.Count));
                    }
                    // Writes go master, then details, then payments. The platform is acknowledged
                    // through AcceptOrder only after all three, so a failed write leaves the order
                    // unacknowledged.
                    ServiceBase.StaticGetServiceByKey<IOrdDetailService>(key).AddOrdDetail(detail);
                    ServiceBase.StaticGetServiceByKey<IOrdPayDetailService>(key).AddOrdPayDetail(ConvertOrdPayDetail(orderdetail.OrderPay, "ele", orderdetail.ReturnValue));
                    ServiceBase.StaticGetServiceByKey<ITakeawayService>("ele").AcceptOrder(orderdetail.ReturnValue);
                    // Type 1 marks a new-order notice; the list is refreshed before the sound
                    // plays and Notice() runs.
                    ServiceBase.StaticGetService<ISysNoticeService>().AddNotice(new SysNotice() { CreateTime = DateTime.Now, UpdateTime = DateTime.Now, Type = 1 });
                    _sysNotices = ServiceBase.StaticGetService<ISysNoticeService>().GetSysNotices();
                    PlaySound("wmNotify_Ele.wav");
                    Notice();
                }
            }

            // The meituan and ycwm blocks repeat the ele steps with their own key, source string
            // and sound file.
            var orderdetail1 = ServiceBase.StaticGetServiceByKey<ITakeawayService>("meituan").GetNewOrder();
            if (orderdetail1.ClientOrderDetail != null && orderdetail1.OrderPay.Count() > 0)
            {
                var orderMaster = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(orderdetail1.ReturnValue);

                if (orderMaster == null || orderMaster.WmFrom != "meituan")
                {
                    _currentOrdMaster = ConvertOrdMaster(orderdetail1, "meituan", orderdetail1.ReturnValue);
                    ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).AddOrdMaster(_currentOrdMaster);
                    var detail = ConvertOrdDetail(orderdetail1.ClientOrderDetail, "meituan", orderdetail1.ReturnValue);
                    if (Convert.ToDecimal(orderdetail1.BoxPrice) != 0)
                    {
                        detail.Add(ConvertBoxOrdDetail(orderdetail1, "meituan", orderdetail1.ReturnValue, detail.Count));
                    }
                    if (Convert.ToDecimal(orderdetail1.ShippingFee) != 0)
                    {
                        detail.Add(ConvertShippingFeeOrdDetail(orderdetail1, "meituan", orderdetail1.ReturnValue, detail.Count));
                    }
                    ServiceBase.StaticGetServiceByKey<IOrdDetailService>(key).AddOrdDetail(detail);
                    ServiceBase.StaticGetServiceByKey<IOrdPayDetailService>(key).AddOrdPayDetail(ConvertOrdPayDetail(orderdetail1.OrderPay, "meituan", orderdetail1.ReturnValue));
                    ServiceBase.StaticGetServiceByKey<ITakeawayService>("meituan").AcceptOrder(orderdetail1.ReturnValue);
                    ServiceBase.StaticGetService<ISysNoticeService>().AddNotice(new SysNotice() { CreateTime = DateTime.Now, UpdateTime = DateTime.Now, Type = 1 });
                    _sysNotices = ServiceBase.StaticGetService<ISysNoticeService>().GetSysNotices();
                    PlaySound("wmNotify_Mt.wav");
                    Notice();
                }
            }

            // The detail list from ConvertOrdDetail is extended in place with the optional box and
            // shipping lines before AddOrdDetail stores it.
            var orderdetail2 = ServiceBase.StaticGetServiceByKey<ITakeawayService>("ycwm").GetNewOrder();
            if (orderdetail2.ClientOrderDetail != null && orderdetail2.OrderPay.Count() > 0)
            {
                var orderMaster = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).GetOrdMasterByFlowNo(orderdetail2.ReturnValue);

                if (orderMaster == null || orderMaster.WmFrom != "ycwm")
                {
                    _currentOrdMaster = ConvertOrdMaster(orderdetail2, "ycwm", orderdetail2.ReturnValue);
                    ServiceBase.StaticGetServiceByKey<IOrdMasterService>(key).AddOrdMaster(_currentOrdMaster);
                    var detail = ConvertOrdDetail(orderdetail2.ClientOrderDetail, "ycwm", orderdetail2.ReturnValue);
                    if (Convert.ToDecimal(orderdetail2.BoxPrice) != 0)
                    {
                        detail.Add(ConvertBoxOrdDetail(orderdetail2, "ycwm", orderdetail2.ReturnValue, detail.Count));
                    }
                    if (Convert.ToDecimal(orderdetail2.ShippingFee) != 0)
                    {
                        detail.Add(ConvertShippingFeeOrdDetail(orderdetail2, "ycwm", orderdetail2.ReturnValue, detail.Count));
                    }
                    ServiceBase.StaticGetServiceByKey<IOrdDetailService>(key).AddOrdDetail(detail);
                    ServiceBase.StaticGetServiceByKey<IOrdPayDetailService>(key).AddOrdPayDetail(ConvertOrdPayDetail(orderdetail2.OrderPay, "ycwm", orderdetail2.ReturnValue));
                    ServiceBase.StaticGetServiceByKey<ITakeawayService>("ycwm").AcceptOrder(orderdetail2.ReturnValue);
                    ServiceBase.StaticGetService<ISysNoticeService>().AddNotice(new SysNotice() { CreateTime = DateTime.Now, UpdateTime = DateTime.Now, Type = 1 });
                    _sysNotices = ServiceBase.StaticGetService<ISysNoticeService>().GetSysNotices();
                    PlaySound("wmNotify_YcWm.wav");
                    Notice();
                }
            }
        }
    }
}
