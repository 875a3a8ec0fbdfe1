/*
 * Exposes desk (table) operations as methods that return JSON strings. Each method reads the POS
 * info and uses the service key "Secondary" when HkSvrFlag is "Y", or the default key otherwise.
 * It then queries the desk, flow, print and log services through that key. The methods share state
 * on the partial class: _currentPosDeskInfo is the desk being worked on, _posDeskInfos caches the
 * last room listing, and _quickFlowNo selects orders. Most methods read _currentPosDeskInfo
 * directly, so it must be set before they are called. The combine methods change data, write logs,
 * set IsTask on the download service and, for orders, print a notice in the background.
 */
using CefSharp;
using CalraRel.Core.Common.ServicesException;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.WebUI;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// Pushes the current desk to the page through callDeskNotifi when an inner form exists,
        /// and returns the same desk as plain JSON.
        /// </summary>
        public string GetCurrentPosDeskInfo()
        {
            if (_form != null)
            {
                var temp = (_form as Form1);
                if (temp._form != null)
                {
                    // The JSON is passed as an escaped JavaScript string literal, so quotes in any
                    // serialized value stay inside that string.
                    temp._form.Browser.ExecuteScriptAsync("callDeskNotifi("+ JsonConvert.SerializeObject(JsonConvert.SerializeObject(_currentPosDeskInfo)) + ")");  // //通知界面获得数据
                }
            }

            // This runs whether or not the script was sent; a null current desk serializes as
            // "null".
            return JsonConvert.SerializeObject(_currentPosDeskInfo);
        }

        /// <summary>
        /// Returns the transaction orders for _quickFlowNo from the service chosen by the same key
        /// rule.
        /// </summary>
        public string GetCurrentPosTranOrder()
        {
            var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;
            return JsonConvert.SerializeObject(ServiceBase.StaticGetServiceByKey<IPosTranOrderService>(key).GetPosTranOrdersByFlowNo(_quickFlowNo));
        }

        /// <summary>
        /// 根据餐厅编码获取餐桌信息集合
        /// </summary>
        /// <param name="roomNo"></param>
        /// <returns></returns>
        public string GetPosDeskInfos(string roomNo)
        {
            // Declared outside the try so the catch message can show the address; it stays "" if
            // GetPosInfo throws.
            string ipAddress = "";
            try
            {
                var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipAddress = posinfo.IpAddress;
                var key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var result = new TorveTor.Core.Common.ServiceResult<List<PosDeskInfo>>() { IsSucceed = true };
                var posDeskInfos = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPosDeskInfoByRoomNo(roomNo);
                // One batch lookup fetches the flows for every desk's TranFlowno instead of one
                // call per desk.
                var tranflows = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPlaceOrderTranFlow(posDeskInfos.Select(p => p.TranFlowno).ToList());

                // Counts desks per link number, e.g. desks A and B linked by "L1" and desk C with
                // "" give L1→2 and ""→1.
                var CombinedDeskCounts = posDeskInfos.GroupBy(q => q.LinkFlowNo).Select(tmp => new { LinkFlowNo = tmp.Key, Count = tmp.Count() }).ToList();
                posDeskInfos.ForEach(p =>
                {
                    // A desk is confirmed unless a matching flow has IsConfirm false, so a desk
                    // with no matching flow counts as confirmed.
                    p.IsConfirm = !tranflows.Any(m => m.FlowNo == p.TranFlowno && !m.IsConfirm);
                    // Takes IsInclude from the first matching flow, or the type's default when
                    // there is none.
                    p.IsPlaceOrder = tranflows.Where(m => m.FlowNo == p.TranFlowno).Select(m => m.IsInclude).FirstOrDefault();
                    // Blank or null link numbers yield 0, so in the example A and B get 2 and C
                    // gets 0.
                    p.CombinedDeskCount = CombinedDeskCounts.Where(m => m.LinkFlowNo != "" && m.LinkFlowNo != null && m.LinkFlowNo == p.LinkFlowNo).Select(m => m.Count).FirstOrDefault();
                });
                // Caches the full room listing before the current-desk check below.
                _posDeskInfos = posDeskInfos;
                result.Entity = posDeskInfos;
                if (_currentPosDeskInfo != null)
                {
                    // ErrorCode -1 flags that the current desk shows in this room with no
                    // TranFlowno; IsSucceed stays true and Entity is still filled.
                    var isExistsPosDeskInfo = _posDeskInfos.Any(p => p.DeskNo == _currentPosDeskInfo.DeskNo && string.IsNullOrEmpty(p.TranFlowno));
                    if (isExistsPosDeskInfo)
                    {
                        result.ErrorCode = -1;
                        return JsonConvert.SerializeObject(result);
                    }
                }
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                // Only CommunicateException is turned into a 404 result; other exceptions pass to
                // the caller.
                return JsonConvert.SerializeObject(new TorveTor.Core.Common.ServiceResult<List<PosDeskInfo>>() { IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + ipAddress + "]" });
            }
        }

        public string GetCombinedDeskInfoByRoomNo(string roomNo)
        {
            var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;
            // IsSucceed stays false here even when Entity is filled; the same holds for the other
            // list methods below.
            var result = new ServiceResult<List<PosDeskInfo>>() { IsSucceed = false };
            //获取有菜单的桌号
            var posDeskInfos = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPlacedDeskInfoByRoomNo(roomNo);
            posDeskInfos.ForEach(p =>
            {
                // A desk is marked combined when its non-blank link number equals the current
                // desk's link number.
                p.IsCombined = p.LinkFlowNo != "" && _currentPosDeskInfo.LinkFlowNo == p.LinkFlowNo;
            });
            // The current desk is left out of the list it is combined with.
            result.Entity = posDeskInfos.Where(p => p.DeskNo != _currentPosDeskInfo.DeskNo).ToList();
            return JsonConvert.SerializeObject(result);
        }

        public string GetPlacedDeskInfoByRoomNo(string roomNo)
        {
            var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;
            var result = new ServiceResult<List<PosDeskInfo>>() { IsSucceed = false };
            //获取有菜单的桌号
            var posDeskInfos = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPlacedDeskInfoByRoomNo(roomNo);
            // Same desk query as above but without the IsCombined marking, and again without the
            // current desk.
            result.Entity = posDeskInfos.Where(p => p.DeskNo != _currentPosDeskInfo.DeskNo).ToList();
            return JsonConvert.SerializeObject(result);
        }

        public string GetNotPlacedDeskInfos(string roomNo)
        {
            var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;
            var result = new ServiceResult<List<PosDeskInfo>>() { IsSucceed = false };
            //获取未下菜单的桌号
            var posDeskInfos = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetNotPlacedDeskInfoByRoomNo(roomNo);
            // The room's desks without orders are returned unfiltered, including the current desk
            // if it appears.
            result.Entity = posDeskInfos;
            return JsonConvert.SerializeObject(result);
        }

        public string GetDeskInfoByLinkFlowNo()
        {
            var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;
            var result = new ServiceResult<List<PosDeskInfo>>() { IsSucceed = false };
            // With no current desk, the lookup uses the fixed value "0003" in place of a link
            // number.
            var posDeskInfos = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetDeskInfoByLinkFlowNo(_currentPosDeskInfo == null ? "0003" : _currentPosDeskInfo.LinkFlowNo);
            var tranflows = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPlaceOrderTranFlow(posDeskInfos.Select(p => p.TranFlowno).ToList());

            var CombinedDeskCounts = posDeskInfos.GroupBy(q => q.LinkFlowNo)
                .Select(tmp => new { LinkFlowNo = tmp.Key, Count = tmp.Count() }).ToList();
            posDeskInfos.ForEach(p =>
            {
                // Unlike the room listing, a desk with no matching flow is unconfirmed here, since
                // FirstOrDefault yields false.
                p.IsConfirm = tranflows.Where(m => m.FlowNo == p.TranFlowno).Select(m => m.IsConfirm).FirstOrDefault();
                p.IsPlaceOrder = tranflows.Where(m => m.FlowNo == p.TranFlowno).Select(m => m.IsInclude).FirstOrDefault();
                p.CombinedDeskCount = CombinedDeskCounts.Where(m => m.LinkFlowNo != "" && m.LinkFlowNo != null && m.LinkFlowNo == p.LinkFlowNo).Select(m => m.Count).FirstOrDefault();
            });
            result.Entity = posDeskInfos;
            return JsonConvert.SerializeObject(result);
        }

        public string CombinedDesk(string targetDeskNo)
        {
            var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;
            // targetDeskNo is a comma-separated list of desk numbers.
            var deskNos = targetDeskNo.Split(',');
            var result = new ServiceResult() { IsSucceed = false };
            if (!string.IsNullOrEmpty(targetDeskNo))
            {
                // Union adds the current desk and drops duplicates, e.g. "5,6,5" with current desk
                // 3 gives 5, 6, 3; an empty input skips this and passes [""].
                deskNos = deskNos.Union(new string[] { _currentPosDeskInfo.DeskNo }).ToArray();
            }
            // The current desk and the full list go to SetLinkDesk, and its result becomes the
            // reply.
            var isSucceed = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).SetLinkDesk(_currentPosDeskInfo.DeskNo, deskNos);
            result.IsSucceed = isSucceed;
            ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
            return JsonConvert.SerializeObject(result);
        }

        public string CombinedOrder(string targetDeskNo)
        {
            var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var key = posinfo.HkSvrFlag == "Y" ? "Secondary" : null;
            var deskNos = targetDeskNo.Split(',');
            // Reported as succeeded unconditionally; a failure shows up only as an exception from
            // the calls below.
            var result = new ServiceResult();
            result.IsSucceed = true;
            // The source desks are read before both combine calls, so merging, logs and print text
            // use the flow numbers and names from this read.
            var desks = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPosDeskInfoByNos(deskNos);
            // The source desks' flows are merged into the current desk's flow before the desks
            // themselves are combined.
            ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).CombinedTranFlowHD(_currentPosDeskInfo.TranFlowno, desks.Select(p => p.TranFlowno).ToArray());
            ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).CombinedOrder(deskNos);
            List<PosTranFlowHD> flowHds = new List<PosTranFlowHD>();
            flowHds = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);
            // The merged flow is re-read from the store selected by key. Sums count only SellWay "A" lines; the
            // last figure further requires Status 1, and a null SaleQty counts as 0.
            ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).SetStatistics(_currentPosDeskInfo.TranFlowno, flowHds.Where(p=>p.SellWay=="A").Sum(p=>p.SaleAmt),
                flowHds.Where(p => p.SellWay == "A").Sum(p => p.SaleQty.GetValueOrDefault()),
                flowHds.Where(m => m.SellWay == "A" && m.Status == 1).Sum(m => m.SaleQty.GetValueOrDefault()));
            //插入日志
            List<TranLog> tranlogs = new List<TranLog>();
            // One BDESK log entry per source desk, recording its name and number along with the
            // target.
            desks.ForEach(p =>
            {
                tranlogs.Add(ConvertTranLogs("BDESK", string.Format("并桌: 从{0}({1}) 到{2}({3})", p.DeskName, p.DeskNo, _currentPosDeskInfo.DeskName, _currentPosDeskInfo.DeskNo), "并桌"));
            });
            // Printing runs on a task that is not awaited, so the reply returns without waiting
            // and its exceptions are not seen here.
            Task.Factory.StartNew(() =>
            {
                // Re-reads the merged flow and takes its first header line, setting Status 0 on
                // that instance before it is printed.
                var temp = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno).FirstOrDefault();
                temp.Status = 0;
                ServiceBase.StaticGetServiceByKey<IPrintService>(key).KitPrintCore(new List<PosTranFlowHD>() { temp },
                    null, _currentPosDeskInfo.TranFlowno, LoginUser, false, false, "", "桌台合并单", string.Format("桌台({0})的菜已合并到桌台({1})", string.Join(",", desks.Select(p => p.DeskName)), _currentPosDeskInfo.DeskName), "", "");
            });

            // Logs are written synchronously after the print task has started.
            ServiceBase.StaticGetService<ITranLogService>().AddTranLog(tranlogs);
            ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;

            return JsonConvert.SerializeObject(result);
        }
    }
}
