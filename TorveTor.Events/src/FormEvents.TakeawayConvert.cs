/*
 * Maps a platform order result into a local order header, payment lines and item lines, adds
 * box-fee and shipping-fee lines, and builds flow records that carry category, unit and printer
 * data for each item. Dishes are matched to the local catalog by exact name through one batched
 * lookup, and any item without a match falls back to the dish numbered by the WmReplacePluNo
 * setting, so each input item yields one output row. Empty numeric strings become zero and other
 * text goes through Parse, except box price and shipping fee, which fall back to zero.
 * GetCancelOrder polls three platforms in turn, reuses ConvertOrdMaster to mark a matching local
 * order cancelled, acknowledges it, records a notice and refreshes the page through Notice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CyvaVel.Core.Logger;
using TorveTor.Core.Common;
using TorveTor.Core.Common.Pay.Model.ServerResult;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.WebUI;
using PosPrint;
using TorveTor.Modules.CookbookOrder.waimai;
using TorveTor.IModuleServices.DataSync;
using Newtonsoft.Json;
using SocketClient;
using CefSharp;
using System.Media;

namespace TorveTor.Events
{
    /// <summary>
    /// 主页面事件
    /// </summary>
    public partial class FormEvents
    {
        /// <summary>
        /// 平台订单转换客享来订单
        /// </summary>
        /// <param name="order"></param>
        /// <param name="wmFrom"></param>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public OrdMaster ConvertOrdMaster(ServerResultOrderDetail order, string wmFrom, string flowNo)
        {
            // The bill amount is the sum of all payment entries, with an empty PayAmt counted as
            // zero; entries "12.50", "" and "7.5" give 20.00. A non-numeric PayAmt makes
            // decimal.Parse throw, and an empty OrderPay list sums to zero.
            var billAmt = order.OrderPay.Sum(p =>
            {
                return string.IsNullOrEmpty(p.PayAmt) ? decimal.Zero : decimal.Parse(p.PayAmt);
            });
            // FlowNo is taken from order.ReturnValue, the same value GetCancelOrder uses to look
            // up the stored order. The record starts with StateFlag 0, NoticeFlag "0" and the
            // local conversion time, and callers may overwrite StateFlag afterwards, as
            // GetCancelOrder does.
            return new OrdMaster()
            {
                BillAmt = billAmt,
                BillState = string.IsNullOrEmpty(order.MtBillStatus) ? 0 : int.Parse(order.MtBillStatus),
                CustAddr = order.CustAddr,
                CustName = order.CustName,
                CustRemark = order.CustRemark,
                CustTel = order.CustTel,
                DeliveryTime = order.DeliveryTime,
                FlowNo = order.ReturnValue,
                IncomeAmt = string.IsNullOrEmpty(order.Income) ? decimal.Zero : decimal.Parse(order.Income),
                InvoiceTitle = order.InvoiceTitle,
                InvoiceType = order.InvoiceType,
                NoticeFlag = "0",
                OrgTime = DateTime.Now,
                StateFlag = 0,
                TaxpayerId = order.TaxpayerId,
                WmFrom = wmFrom
            };
        }

        /// <summary>
        ///转换付款明细
        /// </summary>
        /// <returns></returns>
        public List<OrdPayDetail> ConvertOrdPayDetail(List<OrderPay> orderPays, string wmFrom,
            string flowNo)
        {
            // Produces one payment line per entry, in the same order, each stamped with the given
            // flowNo and source; an empty PayAmt becomes zero and a non-numeric one throws.
            return orderPays.Select(p =>
            {
                return new OrdPayDetail()
                {
                    FlowNo = flowNo,
                    OutFlowNo = p.OutFlowNo,
                    PayAmt = string.IsNullOrEmpty(p.PayAmt) ? decimal.Zero : decimal.Parse(p.PayAmt),
                    PayCardNo = p.PayCardNo,
                    PayNo = p.PayNo,
                    PayReamrk = p.PayReamrk,
                    WmFrom = wmFrom
                };
            }).ToList();
        }

        /// <summary>
        /// 转换餐盒费
        /// </summary>
        /// <param name="orderDetail"></param>
        /// <param name="wmFrom"></param>
        /// <param name="flowNo"></param>
        /// <param name="itemSeq"></param>
        /// <returns></returns>
        public OrdDetail ConvertBoxOrdDetail(ServerResultOrderDetail orderDetail, string wmFrom,
            string flowNo, int itemSeq)
        {
            // TryParse leaves boxPrice at zero when BoxPrice is null, empty or not a number, so a
            // bad price does not throw here, unlike a bad BoxNum below.
            decimal boxPrice;
            decimal.TryParse(orderDetail.BoxPrice, out boxPrice);

            // The box-fee line is booked against the dish whose number is the PValue of the box
            // setting; if no dish has that number, FoodNo, ItemSize and FoodType stay null while
            // price and quantity are still filled in.
            ScInfo scInfo = ServiceBase.StaticGetService<IScFenviZa>().GetWmRpBoxPluNo();
            FoodInfo foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(scInfo.PValue);

            // Quantity is the box count, so a price of 1.5 with BoxNum "3" gives a line of 3 units
            // at 1.5. ItemSeq comes from the caller rather than from the platform data.
            return new OrdDetail()
            {
                FoodNo =foodInfo?.FoodNo,
                SalePrice = boxPrice,
                WmFrom = wmFrom,
                FoodName = "餐盒费",
                ItemSeq = itemSeq,
                ItemSize = foodInfo?.ItemSize,
                FoodType = foodInfo?.FoodType,
                SaleQty = string.IsNullOrEmpty(orderDetail.BoxNum) ? decimal.Zero : decimal.Parse(orderDetail.BoxNum),
                FlowNo = flowNo,
            };
        }

        /// <summary>
        /// 转换配送费
        /// </summary>
        /// <param name="orderDetail"></param>
        /// <param name="wmFrom"></param>
        /// <param name="flowNo"></param>
        /// <param name="itemSeq"></param>
        /// <returns></returns>
        public OrdDetail ConvertShippingFeeOrdDetail(ServerResultOrderDetail orderDetail, string wmFrom,
            string flowNo, int itemSeq)
        {
            // As with the box price, a missing or unreadable ShippingFee becomes zero instead of
            // throwing.
            decimal shippingFee;
            decimal.TryParse(orderDetail.ShippingFee, out shippingFee);

            // The fee is booked against the dish numbered by the shipping setting's PValue, with
            // the same null fallback as the box-fee line.
            ScInfo scInfo = ServiceBase.StaticGetService<IScFenviZa>().GetWmRpShipPluNo();
            FoodInfo foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(scInfo.PValue);

            // Shipping is a single unit, so the line total equals the parsed fee.
            return new OrdDetail()
            {
                FoodNo = foodInfo?.FoodNo,
                SalePrice = shippingFee,
                WmFrom = wmFrom,
                FoodName = "配送费",
                ItemSeq = itemSeq,
                ItemSize = foodInfo?.ItemSize,
                FoodType = foodInfo?.FoodType,
                SaleQty = 1,
                FlowNo = flowNo,
            };
        }

        /// <summary>
        ///转换订单明细
        /// </summary>
        /// <param name="clientOrderDetail"></param>
        /// <returns></returns>
        public List<OrdDetail> ConvertOrdDetail(ClientOrderDetail clientOrderDetail, string wmFrom,
            string flowNo)
        {
            // Names are collected first so the catalog is queried once for the whole order instead
            // of once per item.
            var foodNames = clientOrderDetail.DataList.Select(p => { return p.FoodName; }).ToList();

            //根据菜品名称批量查询菜品关联表 客享来菜品
            var foodInfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNames(foodNames);

            //待替换菜品
            var replaceFoodNo = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("WmReplacePluNo");
            // The replacement dish is fetched once up front and used for every item whose name has
            // no catalog match.
            var replaceFoodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(replaceFoodNo);

            List<OrdDetail> orders = new List<OrdDetail>();

            foreach (var item in clientOrderDetail.DataList)
            {
                // Matching is by exact string equality, so a difference in case or spacing sends
                // the item to the replacement dish; if several catalog dishes share a name, the
                // first one returned wins.
                var foodInfo = foodInfos.FirstOrDefault(t => t.FoodName == item.FoodName);

                // Both branches copy the same platform fields and differ only in FoodNo, so the
                // item's own name, price, tastes and size are kept even when it is mapped to the
                // replacement dish. ItemSeq and SaleQty treat empty as zero and throw on other
                // non-numeric text.
                if (foodInfo != null)
                {
                    // 根据名称转换为客享来菜品编码
                    orders.Add(new OrdDetail()
                    {
                        FoodNo = foodInfo.FoodNo,
                        SalePrice = string.IsNullOrEmpty(item.SalePrice) ? decimal.Zero : decimal.Parse(item.SalePrice),
                        WmFrom = wmFrom,
                        FoodName = item.FoodName,
                        TasteDef = item.TasteDef,
                        TasteManual = item.TasteManual,
                        ItemSeq = string.IsNullOrEmpty(item.ItemSeq) ? 0 : int.Parse(item.ItemSeq),
                        ItemSize = item.ItemSize,
                        FoodType = item.FoodType,
                        SaleQty =
                            string.IsNullOrEmpty(item.SaleQty) ? decimal.Zero : decimal.Parse(item.SaleQty),
                        FlowNo = flowNo,
                    });
                }
                else
                {
                    // If no dish has the WmReplacePluNo number, FoodNo is left null.
                    orders.Add(new OrdDetail()
                    {
                        FoodNo = replaceFoodInfo?.FoodNo,
                        SalePrice = string.IsNullOrEmpty(item.SalePrice) ? decimal.Zero : decimal.Parse(item.SalePrice),
                        WmFrom = wmFrom,
                        FoodName = item.FoodName,
                        TasteDef = item.TasteDef,
                        TasteManual = item.TasteManual,
                        ItemSeq = string.IsNullOrEmpty(item.ItemSeq) ? 0 : int.Parse(item.ItemSeq),
                        ItemSize = item.ItemSize,
                        FoodType = item.FoodType,
                        SaleQty =
                            string.IsNullOrEmpty(item.SaleQty) ? decimal.Zero : decimal.Parse(item.SaleQty),
                        FlowNo = flowNo,
                    });
                }
            }

            // The result has one line per DataList entry, in the same order; an empty DataList
            // gives an empty list.
            return orders;
        }

        /// <summary>
        ///转换单据状态明细
        /// </summary>
        /// <param name="orders"></param>
        /// <returns></returns>
        public List<PosTranFlowHD> ConvertTranFlowHd(List<OrdDetail> orders, string flowNo, short status)
        {
            // The catalog is queried again by name because this method needs each dish's category,
            // unit and printer data, which it looks up here rather than reading from the input
            // lines.
            var foodNames = orders.Select(p => { return p.FoodName; }).ToList();

            //根据菜品名称批量查询菜品关联表 客享来菜品
            var foodInfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNames(foodNames);

            var replaceFoodNo = ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("WmReplacePluNo");
            var replaceFoodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(replaceFoodNo);

            Log.Write("外卖订单数据详细" + orders.Count, MessageType.DEBUG);

            List<PosTranFlowHD> posTranFlowHds = new List<PosTranFlowHD>();

            foreach (var item in orders)
            {
                // This is the same exact-name match as ConvertOrdDetail, so a line mapped to the
                // replacement dish there is mapped to it here too, as long as the catalog has not
                // changed between the calls.
                var foodInfo = foodInfos.FirstOrDefault(t => t.FoodName == item.FoodName);

                if (foodInfo != null)
                {
                    // 根据名称转换为客享来菜品编码
                    var foodsortTo = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(foodInfo.CatNo);
                    var unit = ServiceBase.StaticGetService<IUnitService>().GetUnitByNo(foodInfo.UnitNo);
                    // SaleAmt is price times quantity, so 18.5 with a quantity of 2 gives 37.0.
                    // PluName is the catalog name, which equals the line's name because matching
                    // was by equality, and a missing unit gives a single-space UnitName.
                    posTranFlowHds.Add(new PosTranFlowHD()
                    {
                        FlowNo = flowNo,
                        ItemSeq = item.ItemSeq,
                        PluNo = foodInfo.FoodNo,
                        PluName = foodInfo.FoodName,
                        SalePrice = item.SalePrice,
                        SaleQty = item.SaleQty,
                        SaleAmt = Convert.ToDecimal(item.SalePrice) * Convert.ToDecimal(item.SaleQty),
                        FoodType = item.FoodType,
                        PrintFlag = foodInfo.PrintFlag,
                        PrintName = foodInfo.PrinterName,
                        SellWay = "A",
                        BcatNo = foodsortTo.BCatNo,
                        ScatNo = foodsortTo.SCatNo,
                        UnitName = (unit == null ? " " : unit.Unitname),
                        Status = status
                    });
                }
                else
                {
                    // For unmatched lines every catalog-derived value goes through ?., so a
                    // missing replacement dish, category or unit leaves those fields null. Here
                    // UnitName becomes null instead of a space, and PluName keeps the platform's
                    // dish name.
                    var unit = ServiceBase.StaticGetService<IUnitService>().GetUnitByNo(replaceFoodInfo?.UnitNo);
                    var foodsortTo =
                        ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(replaceFoodInfo?.CatNo);
                    posTranFlowHds.Add(new PosTranFlowHD()
                    {
                        FlowNo = flowNo,
                        ItemSeq = item.ItemSeq,
                        PluNo = replaceFoodInfo?.FoodNo,
                        PluName = item.FoodName,
                        SalePrice = item.SalePrice,
                        SaleQty = item.SaleQty,
                        SaleAmt = Convert.ToDecimal(item.SalePrice) * Convert.ToDecimal(item.SaleQty),
                        FoodType = item.FoodType,
                        PrintFlag = replaceFoodInfo?.PrintFlag,
                        PrintName = replaceFoodInfo?.PrinterName,
                        SellWay = "A",
                        BcatNo = foodsortTo?.BCatNo,
                        ScatNo = foodsortTo?.SCatNo,
                        UnitName = (unit?.Unitname),
                        Status = status
                    });
                }
            }

            // One flow record per input line, in input order, each carrying the caller's flowNo
            // and status.
            return posTranFlowHds;
        }

        /// <summary>
        /// 提醒
        /// </summary>
        private void Notice()
        {
            // Runs only when the stored form is a Form1, the type that exposes the browser;
            // otherwise the call does nothing.
            if (_form != null)
            {
                var form = _form as Form1;
                // Both scripts go through CefSharp's ExecuteScriptAsync, which does not wait for a
                // result, so this method returns before the page has reloaded the order list and
                // notices.
                if (form != null)
                {
                    //订单刷新
                    form.Browser.ExecuteScriptAsync("win.loadOrdDetail();");

                    //刷新消息提醒
                    form.Browser.ExecuteScriptAsync("common.loadSysNotice();");
                }
            }
        }

        /// <summary>
        /// 获取外卖取消订单
        /// </summary>
        private void GetCancelOrder()
        {
            // The "Secondary" key selects a different IOrdMasterService registration when the POS
            // flag HkSvrFlag is "Y"; otherwise the null key is used. Every order lookup and update
            // below goes through that same key.
            string ecode = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;

            //饿了么
            var cancelOrder = ServiceBase.StaticGetServiceByKey<ITakeawayService>("ele")
                .GetCancelOrder();
            // A cancellation is processed only when the platform returned order details and at
            // least one payment entry. Each platform is asked for one cancelled order per call.
            if (cancelOrder.ClientOrderDetail != null && cancelOrder.OrderPay.Count() > 0)
            {
                var order = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(ecode).GetOrdMasterByFlowNo
                    (cancelOrder.ReturnValue);
                // The stored order must exist, come from the same platform and still be Normal, so
                // an order already in another state, or a number that belongs to another platform,
                // is left alone.
                if (order != null && order.WmFrom == "ele" &&
                    order.StateFlag == (short) OrdMaster.OrdMasterState.Normal)
                {
                    // The header is rebuilt from the cancellation data and set to Cancel before
                    // UpdateCancelOrder stores it. The platform is acknowledged only after that
                    // call returns, so an exception in the local update leaves the cancellation
                    // unacknowledged.
                    var ordMaster = ConvertOrdMaster(cancelOrder, "ele", cancelOrder.ReturnValue);
                    ordMaster.StateFlag = (int) OrdMaster.OrdMasterState.Cancel;
                    ServiceBase.StaticGetServiceByKey<IOrdMasterService>(ecode).UpdateCancelOrder(ordMaster);
                    ServiceBase.StaticGetServiceByKey<ITakeawayService>("ele")
                        .AcceptcancelOrder(cancelOrder.ReturnValue);

                    // A Type 0 notice is added, then the cached _sysNotices list is reloaded so it
                    // includes the new entry before the page is told to refresh.
                    ServiceBase.StaticGetService<ISysNoticeService>().AddNotice(new SysNotice()
                    {
                        CreateTime = DateTime.Now,
                        UpdateTime = DateTime.Now,
                        Type = 0
                    });
                    _sysNotices = ServiceBase.StaticGetService<ISysNoticeService>().GetSysNotices();

                    // Each platform has its own sound file; Notice then asks the browser to reload
                    // the order list and notices.
                    PlaySound("wmCancel_Ele.wav");
                    Notice();
                }
            }

            //美团
            var cancelOrder_Mt = ServiceBase.StaticGetServiceByKey<ITakeawayService>("meituan")
                .GetCancelOrder();
            // Same steps as the first platform, with the "meituan" key, source value and sound
            // file.
            if (cancelOrder_Mt.ClientOrderDetail != null && cancelOrder_Mt.OrderPay.Count() > 0)
            {
                var order = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(ecode).GetOrdMasterByFlowNo
                    (cancelOrder_Mt.ReturnValue);
                if (order != null && order.WmFrom == "meituan" &&
                    order.StateFlag == (short) OrdMaster.OrdMasterState.Normal)
                {
                    var ordMaster = ConvertOrdMaster(cancelOrder_Mt, "meituan", cancelOrder_Mt.ReturnValue);
                    ordMaster.StateFlag = (int) OrdMaster.OrdMasterState.Cancel;
                    ServiceBase.StaticGetServiceByKey<IOrdMasterService>(ecode).UpdateCancelOrder(ordMaster);
                    ServiceBase.StaticGetServiceByKey<ITakeawayService>("meituan")
                        .AcceptcancelOrder(cancelOrder_Mt.ReturnValue);

                    ServiceBase.StaticGetService<ISysNoticeService>().AddNotice(new SysNotice()
                    {
                        CreateTime = DateTime.Now,
                        UpdateTime = DateTime.Now,
                        Type = 0
                    });
                    _sysNotices = ServiceBase.StaticGetService<ISysNoticeService>().GetSysNotices();

                    PlaySound("wmCancel_Mt.wav");
                    Notice();
                }
            }

            //渝川外卖
            var cancelOrder_YcWm = ServiceBase.StaticGetServiceByKey<ITakeawayService>("ycwm")
                .GetCancelOrder();
            // Same steps again for "ycwm". The three platforms run one after another, so an
            // exception in an earlier block stops the later ones for this call.
            if (cancelOrder_YcWm.ClientOrderDetail != null && cancelOrder_YcWm.OrderPay.Count() > 0)
            {
                var order = ServiceBase.StaticGetServiceByKey<IOrdMasterService>(ecode).GetOrdMasterByFlowNo
                    (cancelOrder_YcWm.ReturnValue);
                if (order != null && order.WmFrom == "ycwm" &&
                    order.StateFlag == (short) OrdMaster.OrdMasterState.Normal)
                {
                    var ordMaster = ConvertOrdMaster(cancelOrder_YcWm, "ycwm", cancelOrder_YcWm.ReturnValue);
                    ordMaster.StateFlag = (int) OrdMaster.OrdMasterState.Cancel;
                    ServiceBase.StaticGetServiceByKey<IOrdMasterService>(ecode).UpdateCancelOrder(ordMaster);
                    ServiceBase.StaticGetServiceByKey<ITakeawayService>("ycwm")
                        .AcceptcancelOrder(cancelOrder_YcWm.ReturnValue);

                    ServiceBase.StaticGetService<ISysNoticeService>().AddNotice(new SysNotice()
                    {
                        CreateTime = DateTime.Now,
                        UpdateTime = DateTime.Now,
                        Type = 0
                    });
                    _sysNotices = ServiceBase.StaticGetService<ISysNoticeService>().GetSysNotices();

                    PlaySound("wmCancel_YcWm.wav");
                    Notice();
                }
            }
        }
    }
}
