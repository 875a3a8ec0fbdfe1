/*
 * Handles desk operations at a point-of-sale terminal: splitting a desk into a numbered temporary
 * sub-desk, moving an order to another desk and changing the guest count. The same class also
 * builds transaction log rows, fills the customer-facing second screen, and starts or stops the
 * embedded web hosts and relay socket client. Most desk methods read the POS info first and pick
 * the service key "Secondary" when HkSvrFlag is "Y", otherwise null, so every desk and flow call
 * in one method goes to the same backend. They act on the shared _currentPosDeskInfo, refresh it
 * after a successful change, set IDownloadDataService.IsTask to true and return a ServiceResult
 * serialized as JSON.
 */
using CalraRel.Core.Common.ServicesException;
using HttpServerHost;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.Core.System;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using SocketClient.Transport;
using SocketClient.Transport.Implementation;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Net;
using SocketClient;
using TorveTor.Models;
using CyvaVel.Core.Logger;
using System.Media;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// custNumber is parsed with int.Parse, so a non-numeric value throws a FormatException
        /// instead of returning a failed result.
        /// </summary>
        public string DismantleDesk(string custNumber)
        {
            ServiceResult serviceResult = new ServiceResult() { IsSucceed = false };
            PosInfo posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            string serviceKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
            // A desk whose name already contains "-" counts as a temporary desk, so a split desk
            // cannot be split again.
            if (_currentPosDeskInfo.DeskName.IndexOf("-") < 0)
            {
                // Counts existing sub-desks by loading desks with an empty room number and
                // matching names that contain the current name plus "-". For example, desk "A1"
                // with "A1-01" and "A1-02" gives a count of 2, so the new suffix is "03".
                int count = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).GetPosDeskInfoByRoomNo("").Count(p => p.DeskName.Contains($"{_currentPosDeskInfo.DeskName}-"));
                var nCount = (count + 1).ToString();
                // Pads the suffix to two digits: a count of 0 gives "01" and a count of 9 gives
                // "10".
                nCount = nCount.Length < 2 ? $"0{nCount}" : nCount;
                // The limit keeps the suffix at two digits, because a count of 99 would produce
                // "100".
                if (count >= 99)
                {
                    serviceResult.Message = "临时桌台已经超过最大限额,不能执行拆桌";
                }
                else
                {
                    // n matches the DeskNo given to the new row, so UseOccupyDesk targets exactly
                    // the desk just created.
                    string n = $"{_currentPosDeskInfo.DeskNo}-{nCount}";
                    serviceResult.IsSucceed = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).AddPosDeskInfo(new List<PosDeskInfo>
                {
                    new PosDeskInfo
                    {
                        // The sub-desk copies the parent's account, booking, customer and
                        // warehouse fields. Its amounts, food counts and flow numbers are reset,
                        // OrderNo is one above the parent's, and the guest count comes from the
                        // argument.
                        Account=_currentPosDeskInfo.Account,
                        Id_local=_currentPosDeskInfo.Id_local,
                        BookNo=_currentPosDeskInfo.BookNo,
                        CheckPay=_currentPosDeskInfo.CheckPay,
                        CreateDate=_currentPosDeskInfo.CreateDate,
                        CustChildNumber=_currentPosDeskInfo.CustChildNumber,
                        CustManNumber=_currentPosDeskInfo.CustManNumber,
                        CustNumber=int.Parse(custNumber),
                        CustType=_currentPosDeskInfo.CustType,
                        CustWoManNumber=_currentPosDeskInfo.CustWoManNumber,
                        DeskCatNo=_currentPosDeskInfo.DeskCatNo,
                        DeskName=$"{_currentPosDeskInfo.DeskName}-{nCount}",
                        DeskNo=$"{_currentPosDeskInfo.DeskNo}-{nCount}",
                        DeskPro=_currentPosDeskInfo.DeskPro,
                        DeskProperty=_currentPosDeskInfo.DeskProperty,
                        DeskRemark="",
                        DisableFlag=_currentPosDeskInfo.DisableFlag,
                        FoodCount=0,
                        LinkFlowNo="",
                        LinkSvsAmt=0,
                        ModifyDate=DateTime.Now,
                        OKFoodCount=0,
                        OpenDeskTime=DateTime.Now,
                        OrderNo=_currentPosDeskInfo.OrderNo+1,
                        PayFlowno="",
                        PrePrintTime=_currentPosDeskInfo.PrePrintTime,
                        QueueNo=_currentPosDeskInfo.QueueNo,
                        SalesMan=_currentPosDeskInfo.SalesMan,
                        TotalAmt=0,
                        TranFlowno="",
                        WxptDeskQrCode=_currentPosDeskInfo.WxptDeskQrCode,
                        RoomNo=_currentPosDeskInfo.RoomNo,
                        WarehouseId=_currentPosDeskInfo.WarehouseId,
                    }
                });
                    // The new desk is occupied only if the insert succeeded.
                    if (serviceResult.IsSucceed)
                    {
                        UseOccupyDesk(n, int.Parse(custNumber));
                    }
                }
            }
            else
            {
                serviceResult.Message = "当前桌台是临时桌台,不能执行拆桌";
            }

            // IsTask is set on every path, including the over-limit and temporary-desk failures.
            ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
            return JsonConvert.SerializeObject(serviceResult);
        }

        /// <summary>
        /// Moves the current desk's order to targetDeskNo. On success it logs the move, drops the
        /// cached desk list, switches the current desk to the target and prints a change slip. The
        /// JSON result is returned without waiting for the slip to print.
        /// </summary>
        public string ChangeDesk(string targetDeskNo)
        {
            ServiceResult serviceResult = new ServiceResult() { IsSucceed = false };
            PosInfo posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            string serviceKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
            bool result = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).ChangeDesk(_currentPosDeskInfo.DeskNo, targetDeskNo);
            if (result)
            {
                // Both desks are read again after the move; their names and numbers are used only
                // in the log text and the slip text.
                var sourceDesk = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).GetPosDeskInfoByNo(_currentPosDeskInfo.DeskNo);
                var targetDesk = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).GetPosDeskInfoByNo(targetDeskNo);
                ServiceBase.StaticGetService<ITranLogService>().AddTranLog(new List<TranLog> { ConvertTranLogs("CDESK", $"换桌: 从{sourceDesk.DeskName}({sourceDesk.DeskNo}) 到{targetDesk.DeskName}({targetDesk.DeskNo})") });
                _posDeskInfos = null;
                // From here on, the current desk is the target, so the print task and later calls
                // use the target's TranFlowno.
                _currentPosDeskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).GetPosDeskInfoByNo(targetDeskNo);
                #region 打印
                // The task reads _currentPosDeskInfo when it runs, not when it is queued.
                // Exceptions inside it are not seen by this method and do not change the returned
                // result.
                Task.Factory.StartNew(() =>
                {
                    var posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno).FirstOrDefault();
                    // Status is set to 0 on the first header row of the flow before it is handed
                    // to the kitchen print.
                    posTranFlowHDs.Status = 0;
                    ServiceBase.StaticGetServiceByKey<IPrintService>(serviceKey).KitPrintCore(new List<PosTranFlowHD>() { posTranFlowHDs }, key: serviceKey, flowNo: _currentPosDeskInfo.TranFlowno, LoginUser: LoginUser, isWM: false, isRtn: false, paiHao: "", typeName: "桌台更换单", content: $"桌台({sourceDesk.DeskName})的菜已换到桌台({targetDesk.DeskName})", rtnReasons: "", deskName: "");
                });
                #endregion
            }
            serviceResult.IsSucceed = result;

            ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
            return JsonConvert.SerializeObject(serviceResult);
        }
        /// <summary>
        /// Changes the guest count of the current desk and reloads it from the service only when
        /// the update succeeded, so the cached object keeps the old count on failure.
        /// </summary>
        public string ModifyNum(int num)
        {
            PosInfo posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            string serviceKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
            ServiceResult serviceResult = new ServiceResult() { IsSucceed = false };
            bool result = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).ModifyNum(_currentPosDeskInfo.DeskNo, num);
            if (result)
            {
                _currentPosDeskInfo = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(serviceKey).GetPosDeskInfoByNo(_currentPosDeskInfo.DeskNo);
            }
            serviceResult.IsSucceed = result;

            ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
            return JsonConvert.SerializeObject(serviceResult);
        }



        /// <summary>
        /// Builds one TranLog row for the current desk with zero amount and quantity. The shift
        /// number is fetched once and cached in _currentShiftNo while it is null.
        /// </summary>
        public TranLog ConvertTranLogs(string tranType, string tranRemark, string tranReason = "换桌")
        {
            PosInfo posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var posInfo1 = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var str = "";
            _currentShiftNo = _currentShiftNo == null ? ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo() : _currentShiftNo;
            // ShiftFlowNo is filled only when the shift has a pay record with SellWay "O" and none
            // with "F". Otherwise it stays an empty string.
            if (!string.IsNullOrEmpty(_currentShiftNo))
            {
                var currentSD = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(_currentShiftNo);
                var sd = currentSD.Where(p => p.SellWay == "O").FirstOrDefault();
                var fk = currentSD.Where(p => p.SellWay == "F").FirstOrDefault();
                if (sd != null && fk == null)
                {
                    str = _currentShiftNo;
                }
            }
            // Both timestamps come from separate DateTime.Now calls in the same format, and
            // TAccount falls back to 0 when the warehouse account is null.
            return new TranLog
            {
                Amt = 0,
                DcTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                DeskNo = _currentPosDeskInfo.DeskNo,
                Qty = 0,
                FoodName = "",
                Foodno = "",
                PosNo = posInfo.PosNo,
                TranReason = tranReason,
                UnitName = "",
                TAccount = _wareHouse.Account ?? 0,
                TranflowNo = _currentPosDeskInfo.TranFlowno,
                TranType = tranType,
                TranRemark = tranRemark,
                WarehouseID = _currentPosDeskInfo.WarehouseId,
                OperID = LoginUser.UserName,
                TimeBand = "",
                AuthID = "",
                ShiftFlowNo = str
            };
        }

        /// <summary>
        /// Builds the second-screen data from either the quick-sale flow or the current desk's
        /// flow. On a CommunicateException, or when there is no flow or no lines, only the
        /// warehouse title is returned.
        /// </summary>
        public string GetSecondaryScreen(bool isFastFood)
        {
            var secondaryScreenData = new SecondaryScreenData()
            {
                Title = _wareHouse.WareHouseName
            };
            try
            {
                var tranFlowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
                PosInfo posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                string serviceKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                if (tranFlowNo != null)
                {
                    var list = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByFlowNo(tranFlowNo);
                    // hj is the sum of SaleAmt over all lines in the flow and becomes both Total
                    // and Receivables.
                    var result = new { xs = list.Sum(p => p.SaleQty), hj = list.Sum(p => p.SaleAmt) };
                    // The line with the highest Id supplies the shown item name, unit price and
                    // quantity.
                    var g = list.OrderByDescending(p => p.Id).FirstOrDefault();
                    if (g == null) return JsonConvert.SerializeObject(secondaryScreenData);
                    secondaryScreenData.UnitPrice = g.UnitPrice;
                    secondaryScreenData.Qty = g.SaleQty;
                    secondaryScreenData.PluName = g.PluName;
                    secondaryScreenData.PluName = g.PluName;
                    secondaryScreenData.Total = result.hj;
                    secondaryScreenData.Receivables = result.hj;

                    var zfb_payList = GetPosTranPayHDByFlowNo(tranFlowNo, serviceKey);
                    var zd_payList = zfb_payList.Where(p => p.SellWay == "A").ToList();
                    var fk_payList = zfb_payList.Where(p => p.SellWay == "B").ToList();
                    var sd_payList = zfb_payList.Where(p => p.SellWay == "D").ToList();

                    // The net paid amount is the "A" payments minus the "B" payments, each reduced
                    // by OverAmt with a null treated as 0.
                    var chsumAmt = zd_payList.Sum(p => p.PayAmt - (p.OverAmt ?? 0)) - fk_payList.Sum(p => p.PayAmt - (p.OverAmt ?? 0));
                    var zl = result.hj - chsumAmt;
                    // Change is shown only when the net paid amount covers the total. For example,
                    // a total of 100 with 120 paid gives zl = -20 and Change = 20. With 80 paid,
                    // zl = 20 and Change is null. An exact payment gives 0.
                    secondaryScreenData.Change = zl <= 0 ? -zl : default(decimal?);
                }
                return JsonConvert.SerializeObject(secondaryScreenData);
            }
            catch (CommunicateException)
            {
                return JsonConvert.SerializeObject(secondaryScreenData);
            }
        }

        /// <summary>
        /// Records host info with the internal IP, port 4050 and status 1, then starts the web
        /// hosts only if that record was saved. When isClick is true and this POS's configured IP
        /// is the local address, it also opens the relay socket client. The return value reflects
        /// only SetHostInfo.
        /// </summary>
        public bool RunHost(bool isClick = false)
        {
            int port = 4050;
            string[] addrs = new string[] { GetInternalIP(), "127.0.0.1" };
            if (isClick)
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                clientFactory = ServiceBase.StaticGetService<ITransportClientFactory>();
                if (clientFactory == null)
                {
                    Log.Write($"clientFactory is null", CyvaVel.Core.Logger.MessageType.INFO);
                }
                Log.Write($"{clientFactory.GetType().Name}", CyvaVel.Core.Logger.MessageType.INFO);
                if (posInfo.IpAddress == GetInternalIP() || posInfo.IpAddress == "127.0.0.1")
                {
                    // The relay endpoint comes from the RelayHost and RelayPort app settings, with
                    // fallbacks when they are missing. A non-numeric RelayPort makes int.Parse
                    // throw.
                    var client = clientFactory
                        .CreateClientAsync(new IPEndPoint(IPAddress.Parse(System.Configuration.ConfigurationManager.AppSettings["RelayHost"] ?? "203.0.113.10"), int.Parse(System.Configuration.ConfigurationManager.AppSettings["RelayPort"] ?? "8032")));
                    // Init is blocked on with Wait, so Receive starts only after the client has
                    // identified itself with the warehouse account, ID and name.
                    client.Init(new UserValidModel
                    {
                        CltDogNo = $"{_wareHouse.Account}-{_wareHouse.WareHouseID}",
                        CltStoreName = _wareHouse.WareHouseName,
                        CltVersion = "V20200423"
                    }).Wait();
                    client.Receive();
                    Log.Write($"socket服务已启动 -{_wareHouse.Account} -{_wareHouse.WareHouseID}", CyvaVel.Core.Logger.MessageType.INFO);
                }
            }
            var result = ServiceBase.StaticGetService<IHostFenviZa>().SetHostInfo(new HostInfo
            {
                IpAddress = addrs[0],
                Port = port,
                Status = 1
            });
            if (result)
                foreach (var addr in addrs)
                {
                    // One host is started per address on a background task; each lambda gets its
                    // own addr because C# foreach variables are per iteration. The method can
                    // return before any host is listening.
                    Task.Factory.StartNew(() =>
                    {
                        var host = new WebHost(addr, port);
                        host.SetRoot(AppDomain.CurrentDomain.BaseDirectory);
                        host.Logger = ServiceBase.StaticGetService<ILogger>();
                        host.Start();
                        _hosts.Add(host);
                    });
                }
            return result;
        }

        /// <summary>
        /// Disposes the socket client factory if one was created, records status 0 for the internal
        /// IP on port 4050, and stops the started hosts on a background task only if that record
        /// was saved.
        /// </summary>
        public bool StopHost()
        {
            var addr = GetInternalIP();
            Log.Write($"{ServiceBase.StaticGetService<ITransportClientFactory>().GetType().Name}", CyvaVel.Core.Logger.MessageType.ERROR);
            clientFactory?.Dispose();
            var result = ServiceBase.StaticGetService<IHostFenviZa>().SetHostInfo(new HostInfo
            {
                IpAddress = GetInternalIP(),
                Port = 4050,
                Status = 0
            });
            if (result)
                Task.Factory.StartNew(() =>
                {
                    _hosts.ForEach(p => p.Stop());
                });
            return result;
        }

        /// <summary>
        /// IsSucceed is always true here; the entity is whatever host info the service returns.
        /// </summary>
        public string GetHostInfo()
        {
            ServiceResult<HostInfo> serviceResult = new ServiceResult<HostInfo>() { IsSucceed = true };
            HostInfo hostInfo = ServiceBase.StaticGetService<IHostFenviZa>().GetHostInfo();
            serviceResult.Entity = hostInfo;
            return JsonConvert.SerializeObject(serviceResult);
        }

        /// <summary>
        /// Returns one page of system logs for the given page index, with Type fixed at 0.
        /// </summary>
        public string GetRestSysLog(int index)
        {
            ServiceResult<Page<SysLog>> serviceResult = new ServiceResult<Page<SysLog>>() { IsSucceed = true };
            var data = ServiceBase.StaticGetService<ISysLogService>().GetRestSysLog(new QueySysLogParams { Index = index, Type = 0 });
            serviceResult.Entity = data;
            return JsonConvert.SerializeObject(serviceResult);
        }
    }
}
