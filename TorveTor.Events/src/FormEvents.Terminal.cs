/*
 * Gives the browser front end its till-side actions: cash drawer, customer display, screen-lock
 * timer, member SMS, accounting date, Wi-Fi signal, data downloads, receipt printing, cancel
 * reasons and shift opening. Most methods get services through StaticGetService and return results
 * as JSON strings for the page. OpenMoneyBox, GuestShowed and PrintReceipt share the _tsPosInfos
 * cache of POS parameters, keyed by POS number and filled on first use. setTimer creates the lock
 * timer that resetLock restarts and OnTimedEvent handles. TaskOver writes the shift-opening
 * payment record and sets _accDate, which GetAccDate later returns.
 */
using Autofac;
using CyvaVel.Core.Logger;
using CalraRel.Core.Common;
using CalraRel.Core.Common.ServicesException;
using TorveTor.Core.Common;
using TorveTor.Core.Common.NativeWifi;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.Modules.CookbookOrder;
using TorveTor.Print;
using PrintCommon = TorveTor.Print.PrintCommon;
using TorveTor.WebUI;
using PosPrint;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELMEMEX.SuperMarket.control;
using TorveTor.Core.Common.Pay;
using TorveTor.Core.Common.Pay.BaseModel;
using CefSharp;
using System.Timers;
using System.Windows.Forms;
using System.Reflection;
using Newtonsoft.Json;
using static TorveTor.Core.Common.ServiceBase;

namespace TorveTor.Events
{
    /// <summary>
    /// 窗体脚本事件
    /// </summary>
    public partial class FormEvents
    {
        #region 硬件供应
        /// <summary>
        /// 钱箱打开
        /// </summary>
        /// <returns></returns>
        public string OpenMoneyBox()
        {
            try
            {
                // Gets the current POS record, then its parameter list from the per-POS cache.
                var posInfo = StaticGetService<IPosFenviZa>().GetPosInfo();
                var tsPosInfos = new List<TsPosInfo>();
                // The first call for a POS number loads its parameters from GetTsPosInfoByScat and
                // stores them. Once a number is cached, these methods never reload its list.
                if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posInfo.PosNo))
                {
                    if (_tsPosInfos == null)
                    {
                        _tsPosInfos = new Dictionary<string, List<TsPosInfo>>();
                    }
                    tsPosInfos = StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posInfo.PosNo);
                    _tsPosInfos.Add(posInfo.PosNo, tsPosInfos);
                }
                else
                {
                    tsPosInfos = _tsPosInfos[posInfo.PosNo];
                }
                // ToDictionary throws on a repeated ParaName, and the catch below turns that into
                // a failed result like any other error.
                HardwareProvider.OpenMoneyBox(tsPosInfos.ToDictionary(p=>p.ParaName,p=>p.ParaValue));
                return JsonConvert.SerializeObject(new ServiceResult() { IsSucceed = true });
            }
            catch(Exception es)
            {
                // Errors go back to the page as IsSucceed false with the exception text instead of
                // being thrown into the script call.
                return JsonConvert.SerializeObject(new ServiceResult() { IsSucceed = false,Message = es.Message });
            }
        }
        #endregion
        /// <summary>
        /// 获取时间段
        /// </summary>
        /// <returns></returns>

        public string GetTimeBand()
        {
            // Other1 and Other2 are parsed as a band's start and end times, and both bounds are
            // inclusive. The first band that contains the current time supplies def; if none does,
            // the last band is used. Example: with bands 06:00–10:59 and 11:00–16:59, at 17:30
            // neither matches, so def is the second band's Codeno.
            var time = DateTime.Now.TimeOfDay;
            List<CodeInfo> timebandList = StaticGetService<ICodeFenviZa>().GetTimeBand();
            return JsonConvert.SerializeObject(new
            {
                def = (timebandList.Where(p => Convert.ToDateTime(p.Other1).TimeOfDay <= time && Convert.ToDateTime(p.Other2).TimeOfDay >= time).FirstOrDefault() ?? timebandList.LastOrDefault()).Codeno,
                items = timebandList
            });
        }

        /// <summary>
        /// 获取产品名称
        /// </summary>
        /// <returns></returns>
        public string GetProductName()
        {
            // RootPath is set before Config is read. The method returns an empty string when the
            // config or its ProductName is null.
            ValvovanConfigure.RootPath = AppDomain.CurrentDomain.BaseDirectory;
            return ValvovanConfigure.Config?.ProductName ?? "";
        }

        public string getTsPosInfoByParaName(string name)
        {
            // Returns the parameter record as JSON; setTimer deserializes it back into TsPosInfo.
            return JsonConvert.SerializeObject(StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName(name));
        }

        /// <summary>
        /// 按系统参数设置锁屏定时器
        /// </summary>
        public void setTimer()
        {

            // The lock runs only when LockPOSFunc is exactly "Y".
            if (JsonConvert.DeserializeObject<TsPosInfo>(getTsPosInfoByParaName("LockPOSFunc")).ParaValue == "Y")
            {
                // LockPOSTime is read as seconds and multiplied by 1000 for the timer's
                // milliseconds. For example, "300" gives 300000 ms, a five-minute lock.
                LockTimer = new System.Timers.Timer(Convert.ToDouble(JsonConvert.DeserializeObject<TsPosInfo>(getTsPosInfoByParaName("LockPOSTime")).ParaValue) * 1000);

                LockTimer.Elapsed += OnTimedEvent;//到达时间的时候执行事件
                // With AutoReset on, the lock script fires again after each interval until
                // resetLock restarts the countdown.
                LockTimer.AutoReset = true;//设置是执行一次（false）还是一直执行(true)
                LockTimer.Enabled = true;//是否执行System.Timers.Timer.Elapsed事件
            }
            else
            {
                // When locking is switched off, an existing timer is disposed and no new one is
                // made.
                if (LockTimer != null)
                {
                    LockTimer.Dispose();
                }
            }
        }

        /// <summary>
        /// 重新开始锁屏计时
        /// </summary>
        public void resetLock()
        {
            if (LockTimer != null)
            {
                // Stop followed by Start begins a full new interval, so any user activity that
                // calls this pushes the lock back.
                LockTimer.Stop();
                LockTimer.Start();
            }
        }

        /// <summary>
        /// 到时锁屏
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        public void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread. ExecuteScriptAsync queues the lock script
            // into the browser, and it runs only when _form is a Form1.
            if (_form != null)
            {

                var form1 = _form as Form1;

                form1?.Browser.ExecuteScriptAsync("common.timeLock();");
            }
        }
        /// <summary>
        /// 充值消费发送短信
        /// </summary>
        /// <param name="mbName">会员名称</param>
        /// <param name="price">消费金额</param>
        /// <param name="cardCurrAmt">当前余额</param>
        /// <param name="cardCurrScore">当前积分</param>
        /// <param name="mbMobile">手机号</param>
        public void SendMbInfoMsg(string mbName, decimal price, decimal? cardCurrAmt, decimal? cardCurrScore, string mbMobile)
        {
            try
            {
                // Reads the SMS account name and password. The switch below sends only when
                // icCardSendSmsAddAmt is "Y".
                TSSysInfo webSmsUser = StaticGetService<ITSSysFenviZa>().GetTSSysInfoByName("WebSmsUser");
                TSSysInfo webSmsUserPass = StaticGetService<ITSSysFenviZa>().GetTSSysInfoByName("WebSmsUserPass");
                var isSendSaleSms = StaticGetService<ITSSysFenviZa>().GetTSSysInfoByName("icCardSendSmsAddAmt").PValue == "Y";
                if (isSendSaleSms)
                {
                    var tmpContext = StaticGetService<ITSSysFenviZa>().GetTSSysInfoByName("icCardSmsTmpSaleAmt");
                    // Fills the template's placeholders. Amounts use two decimals, so 12.5 becomes
                    // "12.50". A null balance or score passes null to Replace, which removes that
                    // placeholder. The store phone and name come from _wareHouse.
                    string content = tmpContext.PValue.Replace("{MbName}", mbName).Replace("{AddAmt}", price.ToString("0.00")).Replace("{LeftAmt}", cardCurrAmt?.ToString("0.00")).Replace("{LeftScore}", cardCurrScore?.ToString("0.00")).Replace("{StoreTel}", _wareHouse.WareHouseTel).Replace("{StoreName}", _wareHouse.WareHouseName);
                    // The send runs on its own task, so this method returns at once. An exception
                    // thrown inside sendSms is not caught by the catch below.
                    var task = new Task(() => { smsSend.sendSms(mbMobile, content, webSmsUser.PValue, webSmsUserPass.PValue); });
                    task.Start();
                }
            }
            catch (Exception e)
            {
                Log.Write(e.Message, MessageType.ERROR);
            }


        }

        /// <summary>
        /// 获取前台系统版本号
        /// </summary>
        /// <returns></returns>
        public string GetVersion()
        {
            return "V" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

     

        /// <summary>
        /// 获取会计日期
        /// </summary>
        /// <returns></returns>
        public DateTime GetAccDate()
        {
            // Rebuilds the date when the current shift has not been handed over, or when nothing
            // is cached. It uses the OperDate of the shift's opening payment row (SellWay "O", as
            // TaskOver writes).
            string currentFlowNo = StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            if (!StaticGetService<IPosTranpayService>().IsShift(currentFlowNo)|| _accDate == null)
            {
                var posTranPay = StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(currentFlowNo).Where(p => p.SellWay == "O").FirstOrDefault();
                if (posTranPay == null)
                {
                    // With no opening row, returns the current time and leaves _accDate as it was.
                    return DateTime.Now;
                }
                else
                {
                    _accDate = posTranPay.OperDate ?? DateTime.Now;
                }
            }
            // After hand-over with a cached value, the cached date is returned without a lookup.
            return _accDate ?? DateTime.Now;
        }

        /// <summary>
        /// 获取wifi信号
        /// </summary>
        /// <returns></returns>
        public string GetRssi()
        {
            try
            {
                // Reports the first connected wireless interface's profile name and RSSI.
                // Otherwise it reports a wired label, with 220 or -1 depending on client.Status.
                // On any exception it returns 210 with an empty ssid, so the page tells the cases
                // apart by these values.
                WlanClient client = new WlanClient();
                foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
                {
                    var availableNetworks = wlanIface.GetAvailableNetworkList(0);
                    foreach (var network in availableNetworks)
                    {
                        // This test does not use network, so the inner loop only requires at least
                        // one available network before the interface can be reported.
                        if (wlanIface.InterfaceState == Wlan.WlanInterfaceState.Connected && wlanIface.CurrentConnection.isState == Wlan.WlanInterfaceState.Connected)
                        {
                            return JsonConvert.SerializeObject(new { ssid = wlanIface.CurrentConnection.profileName, value = wlanIface.RSSI });
                        }
                    }
                }
               // 统一返回有线连接,方便客户端判断
               return JsonConvert.SerializeObject(new { ssid = "以太网-本地连接", value = client.Status ? 220 : -1 });
            }
            catch
            {
                return JsonConvert.SerializeObject(new { ssid = "", value = 210 });
            }

        }
        public string GetTableManagement()
        {
            TsPosInfo param = StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("TableManagement");
            // A missing TableManagement parameter counts as "Y".
            if (param != null)
            {
                return param.ParaValue;
            }
            else
            {
                return "Y";
            }
        }
        public string GetProgress()
        {
            // Returns the download service's current progress, which InitProgressMessage resets.
            return JsonConvert.SerializeObject(StaticGetService<IDownloadDataService>().ProgressMessage);
        }

        #region 会员储值
        /// <summary>
        /// VerifyICCard
        /// </summary>
        /// <returns></returns>
        public string VerifyICCard()
        {
            // Connects to the card reader and searches for a card, then reads the card ID with the
            // icCardPrivateKey value. Each failed step returns early with the reader's message.
            ITSSysFenviZa tsService = StaticGetService<ITSSysFenviZa>();
            var usingCard = tsService.GetTSSysInfoByName("icCard_using");
            var Privatekey = tsService.GetTSSysInfoByName("icCardPrivateKey");
            var rs = IcCardHelper.Connect();
            if (!rs.IsDefaultBizSuccess)
            {
                return JsonConvert.SerializeObject(new ServiceResult<bool>() { IsSucceed = false, Message = rs.Message });
            }
            rs = IcCardHelper.SearchCard();
            if (!rs.IsDefaultBizSuccess)
            {
                return JsonConvert.SerializeObject(new ServiceResult<bool>() { IsSucceed = false, Message = rs.Message });
            }
            // The ID read from the card in sr.Data goes to MemberVerifi, and that method's JSON is
            // the result.
            var sr = IcCardHelper.ReadCardID(Privatekey.PValue);
            return MemberVerifi(sr.Data);
        }
        #endregion

        /// <summary>
        /// 设置消费总价
        /// </summary>
        public void SetGuestShowedTotal(string price)
        {
            // Runs on a background task so the page is not held up by the display hardware.
            Task.Factory.StartNew(() =>
            {
                GuestShowed(price, "total");
            });
        }
        #region 客显
        /// <summary>
        /// Uses the same per-POS parameter cache as OpenMoneyBox. Failures are only logged, and
        /// nothing is returned to the caller.
        /// </summary>
        public void GuestShowed(string price,string type)
        {
            try
            {
                var posInfo = StaticGetService<IPosFenviZa>().GetPosInfo();
                var tsPosInfos = new List<TsPosInfo>();
                if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posInfo.PosNo))
                {
                    if (_tsPosInfos == null)
                    {
                        _tsPosInfos = new Dictionary<string, List<TsPosInfo>>();
                    }
                    tsPosInfos = StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posInfo.PosNo);
                    _tsPosInfos.Add(posInfo.PosNo, tsPosInfos);
                }
                else
                {
                    tsPosInfos = _tsPosInfos[posInfo.PosNo];
                }
                HardwareProvider.GuestShowed(tsPosInfos.ToDictionary(p => p.ParaName, p => p.ParaValue),price,type);
            }
            catch (Exception es)
            {
                Log.Write(es.Message, MessageType.ERROR,GetType(),es);
            }
        }
        #endregion

        /// <summary>
        /// 返回电脑名称
        /// </summary>
        /// <returns></returns>
        public string GetMachineName()
        {
            return System.Environment.MachineName;
        }


        #region  数据下载
        //重置下载消息
        public void InitProgressMessage()
        {
            // Replacing the progress object clears old messages, so GetProgress does not show a
            // previous run's state.
            StaticGetService<IDownloadDataService>().ProgressMessage = new TorveTor.IModuleServices.DataSync.Models.ProgressInfo();
        }
        /// <summary>
        /// 下载静态和变动数据
        /// </summary>
        /// <returns></returns>
        public ServiceResult DownloadUpdateData()
        {
            // The result is returned before the download task runs, so the caller first sees
            // IsSucceed true. The task writes the real outcome into this same object later.
            ServiceResult result = new ServiceResult() { IsSucceed = true };
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var isSucceed = StaticGetService<IDownloadDataService>().DownLoadUpdateData();
                    result.IsSucceed = isSucceed;
                    if (!isSucceed)
                    {
                        result.Message = "下载数据失败";
                    }
                }
                catch(Exception es)
                {
                    Log.Write(es.Message, MessageType.ERROR,GetType(),es);
                }
            });
            return result;
        }

        /// <summary> 
        /// 下载静态和变动数据
        /// </summary>
        /// <returns></returns>
        public ServiceResult DownloadData()
        {
            // Same pattern as DownloadUpdateData, but with no try/catch, so an exception from
            // Download stays inside the task.
            var result = new ServiceResult() { IsSucceed = true };
            Task.Factory.StartNew(() =>
            {
                var isSucceed = StaticGetService<IDownloadDataService>().Download();
                result.IsSucceed = isSucceed;
                if (!isSucceed)
                {
                    result.Message = "下载数据失败";
                }
            });

            return result;
        }
        #endregion

        /// <summary>
        /// 结账单打印
        /// </summary>
        public void PrintReceipt(string flow)
        {
            var posInfo = StaticGetService<IPosFenviZa>().GetPosInfo();
            // The "Secondary" key is used when the POS has HkSvrFlag "Y", and is passed on to the
            // print routine.
            string key = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
            // The transaction, payments, user and parameters are all captured on the calling
            // thread before printing moves to a background task.
            var posTranflow = StaticGetService<IPosTranflowService>().GetPosTranFlowByFlowNo(flow);
            var posTranPay = StaticGetService<IPosTranpayService>().GetPosTranPayByFlowNo(flow);
            PrintCommon pc = new PrintCommon();
            var user = LoginUser;
            var tsPosInfoItems = new List<TsPosInfo>();
            if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posInfo.PosNo))
            {
                if (_tsPosInfos == null)
                {
                    _tsPosInfos = new Dictionary<string, List<TsPosInfo>>();
                }
                tsPosInfoItems = StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posInfo.PosNo);
                _tsPosInfos.Add(posInfo.PosNo, tsPosInfoItems);
            }
            else
            {
                tsPosInfoItems = _tsPosInfos[posInfo.PosNo];
            }
            Task.Factory.StartNew(() =>
            {
                // Printing is skipped when PrinterType is "无" (none).
                var printtype = StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType");//判断打印机类型
                if (printtype.ParaValue != "无")
                    pc.posPrintCore(posTranflow, posTranPay, key, user, tsPosInfoItems,  posInfo.PosNo, false);
            });
        }

        public string GetCanelReason()
        {
            var result = new ServiceResult<List<CodeInfo>>() { IsSucceed = false };
            string ipadrress = "";
            try
            {
                var posInfo = StaticGetService<IPosFenviZa>().GetPosInfo();
                ipadrress = posInfo.IpAddress;
                // Picks the "Secondary" service when HkSvrFlag is "Y". It looks up the place-order
                // record for the current desk's flow number.
                var tranflowHdService = StaticGetServiceByKey<IPosTranFlowHDService>(posInfo.HkSvrFlag == "Y" ? "Secondary" : null);
                var result1 = tranflowHdService.GetPlaceOrderTranFlow(new List<string>() { _currentPosDeskInfo.TranFlowno });
                var placeOrder = result1.FirstOrDefault();
                // Reasons are returned only for an order that is both included and confirmed. In
                // every other case the result is IsSucceed false with no Entity.
                if (placeOrder != null && placeOrder.IsInclude && placeOrder.IsConfirm)
                {
                    var cancelReason = StaticGetService<ICodeFenviZa>().GetCanelReason();
                    result.Entity = cancelReason;
                    result.IsSucceed = true;
                }
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                // A CommunicateException becomes error code 404 with the POS IP in the message.
                // Other exceptions are not caught here.
                result.IsSucceed = false;
                result.ErrorCode = 404;
                result.Message = $"无法连接到远程云主机[{ipadrress}]";
                return JsonConvert.SerializeObject(result);
            }
        }
        #region 交接班

        public string TaskOver(string payAmt,string timeBand)
        {
            int CoinRate = 1;
            ServiceResult rs = new ServiceResult() { IsSucceed = false };
            List<PosTranPay> lstpay = new List<PosTranPay>();
            string currentFlowNo = StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            // A new shift may open only when the current one has been handed over or no shift flow
            // number exists.
            if (StaticGetService<IPosTranpayService>().IsShift(currentFlowNo) || string.IsNullOrEmpty(currentFlowNo))
            {
                string flowno = StaticGetService<IBasicFenviZa>().GetFlowNo();
                // Writes one opening row with SellWay "O", which GetAccDate looks for.
                // decimal.Parse throws on a non-numeric payAmt before anything is saved.
                lstpay.Add(new PosTranPay()
                {
                    Account = _wareHouse.Account??0,
                    CoinNo = "RMB",
                    PayAmt = decimal.Parse(payAmt),
                    GrosalAmt = 0,
                    DiscAmt = 0,
                    SaleAmt = 0,
                    Itemseq = 1,
                    PayWay = "A",
                    SellWay = "O",
                    WarehouseID = LoginUser.WareHouseID,
                    CoinRate = CoinRate,
                    TimeBand = timeBand,
                    OperId = LoginUser.UserName,
                    Flowno = flowno,
                    IsInRoom = "N",
                    OperDate = DateTime.Now,
                    ShiftFlowNo = StaticGetService<IBasicFenviZa>().GetShiftFlowNo(),
                    AccDate = DateTime.Now.ToString("yyyy-MM-dd"),
                    OpenDeskDate = DateTime.Now
                });
                StaticGetService<IPosTranpayService>().AddPosTranPay(lstpay);
                rs.IsSucceed = true;
                // Caches the opening time so GetAccDate returns it without another lookup.
                _accDate = DateTime.Now;
            }
            else
            {
                // When the current shift is still open, nothing is written and the message is
                // returned.
                rs.Message = "系统当前班别尚未交班，您无需执行开班";
            }
            return JsonConvert.SerializeObject(rs);
        }
        #endregion
    }
}
