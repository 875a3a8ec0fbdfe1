/*
 * Serves an HTML form's page with login, shift checks and lookup data, with most methods returning
 * JSON from services resolved through ServiceBase.StaticGetService. ValidateUserInfo hashes the
 * typed password and tries a local user lookup, with a remote Verify call as the fallback. On
 * success it sets the static LoginUser and warnShift, then starts a background task that may open
 * a socket client. checkShift, GetLoginUser and GetUserCenterInfo read that shared static state,
 * so they rely on a prior successful login. Static fields are shared by every FormEvents instance,
 * while fields such as clientFactory and _payments belong to one instance.
 */
using Autofac;
using CefSharp;
using TorveTor.Core.Common;
using TorveTor.Core.System;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.WebUI;
using SocketClient.Transport;
using SocketClient.Transport.Implementation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Config = SocketClient.Config.Config;
using User = TorveTor.IModuleServices.CookbookOrder.Models.User;
using AuthorizedUser = TorveTor.IModuleServices.DataSync.Models.AuthorizedUser;
using CyvaVel.Core.Logger;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Newtonsoft.Json;
using SocketClient.Config;
using PosPrint;
using log4net;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// Assigned only by the constructor that takes a form, so it stays null when the
        /// parameterless constructor is used.
        /// </summary>
        private readonly HtmlUIForm _form;
        /// <summary>
        /// Shared by all instances; ValidateUserInfo overwrites it on every call, even with null
        /// when the local lookup finds nothing.
        /// </summary>
        private static User LoginUser;
        /// <summary>
        /// Assigned only inside the background task started after a successful login; Logout casts
        /// it to IDisposable and disposes it.
        /// </summary>
        private ITransportClientFactory clientFactory;
        private string serviceKey;
        /// <summary>
        /// Armed by a successful login and cleared by the first checkShift call, so the shift check
        /// runs once per login.
        /// </summary>
        private static bool warnShift = false;
        private static WareHouse _wareHouse;
        private System.Threading.Thread _timer;
        private List<SysNotice> _sysNotices;
        private OrdMaster _currentOrdMaster;
        private const string baseSoundPath = "\\Sound\\{0}";
        private static PosMbInfo _currentMbInfo;
        private static PosDeskInfo _currentPosDeskInfo;
        private static List<string> _multipleTranflowNos;
        private static string _LinkDeskName;
        private static bool _isPay;
        private static List<PosDeskInfo> _posDeskInfos;
        public static List<HttpServerHost.WebHost> _hosts;
        private System.Threading.Thread _icThread;
        private int _timeWait;
        private System.Threading.Thread _autoThread;
        /// <summary>
        /// Format template whose placeholders {0} to {4} are filled by callers; the host comes from
        /// the OrderFeedHost app setting, with a built-in fallback when that setting is absent.
        /// </summary>
        private static readonly string CONFIRMORDERURL = (System.Configuration.ConfigurationManager.AppSettings["OrderFeedHost"] ?? "http://master.orderhost.example") + "/handler/SaasClientHandler.ashx?act=SubmitDeskOrder&mode=0&t={0}&ids={1}&uid={2}&upwd={3}&deskNo={4}&dpwd=";
        private static readonly string DELCONFIRMORDERURL = (System.Configuration.ConfigurationManager.AppSettings["OrderFeedHost"] ?? "http://master.orderhost.example") + "/handler/SaasClientHandler.ashx?act=DeleteDeskOrder&mode=0&t={0}&ids={1}";
        private static List<PosTranFlowHD> _posTranFlowHDs;
        private static Tuple<List<PosTranPayHD>, DateTime> _posTranPayHD;
        private List<Unit> _units;
        private static string _quickFlowNo;
        private static System.Timers.Timer LockTimer;
        private static System.Timers.Timer PosdekTimer;
        private Dictionary<string, List<TsPosInfo>> _tsPosInfos;
        private DateTime? _accDate;
        public object _shifts;
        private string _currentShiftNo;
        private List<SysInfo> _sysInfos;
        private readonly Dictionary<string, string> _tradeNos = new Dictionary<string, string>();
        private List<Payment> _payments = new List<Payment>();
        private IDictionary<string, string> _cardItem = new Dictionary<string, string>();
        private IDictionary<string, string> _cardPayItem = new Dictionary<string, string>();
        private Dictionary<string, string> paiHaoList = new Dictionary<string, string>();
        /// <summary>
        /// Ordered so that a DayOfWeek's numeric value indexes it, with Sunday at 0.
        /// </summary>
        public readonly string[] _week = { "星期天", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };

        public FormEvents()
        {

        }

        public FormEvents(HtmlUIForm form)
        {
            _form = form;
        }

        /// <summary>
        /// Deserializes the JSON form into a User and replaces the plain password with a salted
        /// hash before any lookup, so the local store and Verify both receive the hash.
        /// </summary>
        public ServiceResult ValidateUserInfo(string formData)
        {
            Log.Write("验证用户", MessageType.DEBUG);
            ServiceResult result = new ServiceResult();
            result.IsSucceed = false;
            User user = JsonConvert.DeserializeObject<User>(formData);
            var wareHouse = ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();
            // The input is account, then lowercased user name, then plain password. For account
            // 1001, user "Admin" and password "pw", the string "1001adminpw" is hashed and the
            // lowercase hex from GetMD5 is uppercased.
            user.Password = GetMD5(string.Format("{0}{1}{2}",
                            wareHouse.Account,
                            user.UserName.ToLower(),
                            user.Password)).ToUpper();

            // The local lookup runs first, and its result decides which of the two Verify branches
            // follows.
            var userInfo = ServiceBase.StaticGetService<IUserService>().GetUserInfo(user);
            LoginUser = userInfo;
            var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            result.IsSucceed = userInfo != null;
            // With no local match, success depends entirely on the remote token: it must be
            // neither empty nor the literal "error".
            if (!result.IsSucceed)
            {
                ServiceBase.StaticGetService<IAuthorizedService>().User = new TorveTor.IModuleServices.DataSync.Models.User
                {
                    UserID = user.UserName,
                    UserPass = user.Password
                };

                var token = ServiceBase.StaticGetService<IAuthorizedService>().Verify(new AuthorizedUser()
                {
                    Account = wareHouse.Account.GetValueOrDefault(),
                    UserPass = user.Password,
                    UserID = user.UserName,
                    WareHouseID = wareHouse.WareHouseID,
                    PosNo = posinfo.PosNo,
                    IsSys = 4
                });
                if (string.IsNullOrEmpty(token) || token == "error")
                {
                    result.Message = "用户名或者密码错误";
                }
                else
                {
                    // After a remote success, the user is read back by name; FirstOrDefault leaves
                    // LoginUser null when no row matches.
                    LoginUser = ServiceBase.StaticGetService<IUserService>().GetUserByUserName(new[]
                    {
                        user.UserName
                    })
                    .FirstOrDefault();
                    result.IsSucceed = true;
                }
            }
            else
            {
                ServiceBase.StaticGetService<IAuthorizedService>().User = new TorveTor.IModuleServices.DataSync.Models.User
                {
                    UserID = LoginUser.UserName,
                    UserPass = user.Password
                };
                // This Verify call omits PosNo and IsSys. An empty token turns the login into a
                // failure, an "error" token keeps it a success with an empty message, and any
                // other token leaves the earlier success unchanged.
                var token = ServiceBase.StaticGetService<IAuthorizedService>().Verify(new AuthorizedUser()
                {
                    Account = wareHouse.Account.GetValueOrDefault(),
                    UserPass = user.Password,
                    UserID = user.UserName,
                    WareHouseID = wareHouse.WareHouseID
                });
                if (string.IsNullOrEmpty(token))
                {
                    result.IsSucceed = false;
                    result.Message = "用户名或者密码错误";
                }
                if (token == "error")
                {
                    result.IsSucceed = true;
                    result.Message = "";
                }
            }
            // The result is returned at once; the socket setup below runs on a thread-pool task
            // and cannot change it.
            if (result.IsSucceed)
            {
                warnShift = true;
                Log.Write("登录成功", MessageType.DEBUG);
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();

                        clientFactory = ServiceBase.StaticGetService<ITransportClientFactory>();
                        var wareHouses =
                            ServiceBase.StaticGetService<IWareHouseService>()
                                .GetWareHouseById();
                        if (posInfo != null)
                        {
                            // "Secondary" is chosen only when HkSvrFlag is "Y"; otherwise the key
                            // is null.
                            serviceKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                        }
                        // The relay client is created only when the POS record's IP equals this
                        // machine's IPv4 address from GetInternalIP or the loopback address.
                        if(posInfo.IpAddress== GetInternalIP() || posInfo.IpAddress == "127.0.0.1")
                        {
                            Log.Write("CreateClientAsyncStart", MessageType.DEBUG);
                            // The endpoint comes from the RelayHost and RelayPort settings, with
                            // defaults. A non-numeric port makes int.Parse throw, and the catch
                            // below logs that like any other exception.
                            var client =
                                   clientFactory.CreateClientAsync(new IPEndPoint(IPAddress.Parse(System.Configuration.ConfigurationManager.AppSettings["RelayHost"] ?? "203.0.113.10"), int.Parse(System.Configuration.ConfigurationManager.AppSettings["RelayPort"] ?? "8032")));
                            // Init is waited on synchronously so that the handshake finishes
                            // before Receive starts. CltDogNo joins account and warehouse ID with
                            // a hyphen, e.g. "1001-5".
                            client.Init(new UserValidModel()
                                                {
                                                    CltDogNo = $"{wareHouse.Account}-{wareHouse.WareHouseID}",
                                                    CltStoreName = wareHouses.WareHouseName,
                                                    CltVersion = "V20200423"
                                                }).Wait();
                            client.Receive();
                            Log.Write($"socket服务已启动 -{wareHouse.Account} -{wareHouse.WareHouseID}", MessageType.INFORM);

                            serviceKey = null;
                        }

                    }
                    catch (Exception ex)
                    {
                        // Exceptions in the task are only logged, as message and stack trace,
                        // because the caller has already received its result.
                        Log.Write(ex.Message, MessageType.DEBUG);
                        Log.Write(ex.StackTrace, MessageType.DEBUG);
                    }
                });

            }
            return result;
        }
        /// <summary>
        /// Relies on clientFactory having been set by the post-login task. The automatic-mode
        /// thread is torn down only when the Zpdev_AutoMode parameter is "Y" and the thread exists.
        /// </summary>
        public void Logout()
        {
            ((IDisposable)clientFactory).Dispose();
            var ts = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("Zpdev_AutoMode")?.ParaValue;
            if (_autoThread != null && ts == "Y")
            {
                _autoThread.Abort();
                _autoThread.DisableComObjectEagerCleanup();
                _autoThread = null;
            }
        }

        /// <summary>
        /// Returns "ok" unless a login has armed warnShift; it then disarms it and inspects the pay
        /// records of the current shift flow number.
        /// </summary>
        public string checkShift()
        {
            if (warnShift)
            {
                warnShift = false;
                string flowNo = ServiceBase.StaticGetService<IBasicFenviZa>()
                                    .GetCurrentShiftFlowNo();
                var shift = ServiceBase.StaticGetService<IPosTranpayService>()
                            .GetPosTranPayByShiftNo(flowNo);
                if (shift.Count > 0)
                {

                    // Any record with SellWay "F" takes priority and yields the open-shift
                    // message. Otherwise only the first record's AccDate is compared with today in
                    // yyyy-MM-dd form, so a record from the previous day yields the hand-over
                    // message.
                    if (shift.FirstOrDefault(p => p.SellWay == "F") != null)
                    {
                        return "未开班,请去开班";
                    }
                    else if (shift[0].AccDate != DateTime.Now.ToString("yyyy-MM-dd"))
                    {
                        return "未交班,请去交班";
                    }
                    return "ok";
                }
                else
                {
                    // A shift with no pay records at all is treated as not yet opened.
                    return "未开班,请去开班";
                }
            }
            return "ok";
        }

        /// <summary>
        /// Fills the shared warehouse cache as a side effect, but returns only LoginUser, which
        /// serializes as "null" before any login.
        /// </summary>
        public string GetLoginUser()
        {
            if (_wareHouse == null)
            {
                _wareHouse = ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();

            }
            return JsonConvert.SerializeObject(LoginUser);
        }

        /// <summary>
        /// Reads LoginUser's members directly, so it needs a successful login first.
        /// </summary>
        public string GetUserCenterInfo()
        {
            var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            return JsonConvert.SerializeObject(new UserCenterInfo()
            {
                Account = LoginUser.Account,
                UserName = LoginUser.UserName,
                PosNo = posInfo.PosNo,
                Version = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                RemoteIPAddress = posInfo.IpAddress,
                Name = LoginUser.Name,
                WareHouseID = LoginUser.WareHouseID,
                IPAddress = GetInternalIP(),
            });
        }

        /// <summary>
        /// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters: "X2" writes uppercase
        /// and ToLower converts at the end. Any exception is written to stderr and null is
        /// returned.
        /// </summary>
        string GetMD5(string encypStr)
        {
            try
            {
                MD5 m5 = MD5.Create();
                var inputBye = Encoding.UTF8.GetBytes(encypStr);
                var outputBye = m5.ComputeHash(inputBye);
                StringBuilder sb = new StringBuilder();
                foreach (byte item in outputBye)
                {
                    sb.Append(item.ToString("X2"));
                }
                return sb.ToString().ToLower();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.StackTrace);
                return null;
            }
        }

        private static string GetInternalIP()
        {

            var host = Dns.GetHostEntry(Dns.GetHostName());

            return host?.AddressList.Where(p => p.AddressFamily == AddressFamily.InterNetwork)
                .LastOrDefault()?.ToString() ?? "127.0.0.1";
        }

        /// <summary>
        /// Loads the warehouse once per process into the static cache and serializes the warehouse
        /// itself, not a ServiceResult wrapper.
        /// </summary>
        public string GetWareHouse()
        {
            if (_wareHouse == null)
            {
                var result = new ServiceResult<WareHouse>();
                result.IsSucceed = true;
                var wareHouses = ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();
                result.Entity = wareHouses;
                _wareHouse = wareHouses;
            }
            return JsonConvert.SerializeObject(_wareHouse);
        }

        public string GetRemark()
        {
            // IsSucceed stays false even when remarks are returned, so the page must read Entity
            // instead of relying on the flag.
            var result = new ServiceResult<List<TasteReason>>
            {
                IsSucceed = false
            };
            var remarks = ServiceBase.StaticGetService<ITasteReasonService>().GetRemarks();

            result.Entity = remarks;
            return JsonConvert.SerializeObject(result);
        }

        public string GetPractices()
        {
            var result = new ServiceResult<List<TasteReasonCat>>
            {
                IsSucceed = false
            };
            var remarks = ServiceBase.StaticGetService<ITasteReasonCatService>().GetPracticeCats();

            result.Entity = remarks;
            return JsonConvert.SerializeObject(result);
        }

        public string GetTasteCatAndList()
        {
            ServiceResult<object> result = new ServiceResult<object>
            {
                IsSucceed = false
            };
            var cats = ServiceBase.StaticGetService<ITasteReasonCatService>().GetTasteCats();
            // With no taste categories, Entity is null and the tastes service is not called.
            if (cats.Count > 0)
            {
                var catNo = cats.Select(t => t.TasteCatNo).ToArray();
                var tastes = ServiceBase.StaticGetService<ITasteReasonService>().GetTasteReasonByTasteNos(catNo);
                result.Entity = new
                {
                    cats,
                    tastes
                };
                return JsonConvert.SerializeObject(result);
            }
            result.Entity = null;
            return JsonConvert.SerializeObject(result);
        }


        public string GetFoodTasteListByFoodNo(string foodNo)
        {
            var result = new ServiceResult<object>
            {
                IsSucceed = true
            };
            var tastes = ServiceBase.StaticGetService<IFoodTasteService>().GetFoodTasteListByFoodNo(foodNo);
            result.Entity = tastes;
            return JsonConvert.SerializeObject(result);
        }
        /// <summary>
        /// tasteNo is a comma-separated list of taste numbers. Only tastes whose category appears
        /// in cats are kept and grouped one list per category, in first-seen order; a final list of
        /// tastes matching the given numbers is appended. For "T1,T3" the last list holds those two
        /// tastes, provided they are in a listed category.
        /// </summary>
        public string GetFoodTasteCatAndList(string tasteNo)
        {
            var result = new ServiceResult<object>
            {
                IsSucceed = true
            };
            var cats = ServiceBase.StaticGetService<ITasteReasonCatService>().GetTasteCats();
            var tastes = ServiceBase.StaticGetService<ITasteReasonService>().GetTasteReasons();

            var catNo = cats.Select(t => t.TasteCatNo).ToArray();
            tastes = tastes.Where(t => catNo.Contains(t.TasteCatno)).ToList();

            var list = tastes.GroupBy(t => t.TasteCatno).Select(t => t.ToList()).ToList();
            var realTasteNo = tasteNo.Split(',');
            var realTastes = tastes.Where(t => realTasteNo.Contains(t.TasteNo)).ToList();
            list.Add(realTastes);

            result.Entity = new
            {
                cats,
                tastes = list
            };
            return JsonConvert.SerializeObject(result);
        }

        public string GetPayments()
        {
            var result = new ServiceResult<List<Payment>>
            {
                IsSucceed = true
            };
            // Each payment getter refreshes the instance's _payments cache with the full list
            // before any filtering.
            _payments = ServiceBase.StaticGetService<IPaymentService>().GetPayments();
            result.Entity = _payments;
            return JsonConvert.SerializeObject(result);
        }

        public string GetPayments1()
        {
            var result = new ServiceResult<List<Payment>>
            {
                IsSucceed = true
            };
            _payments = ServiceBase.StaticGetService<IPaymentService>().GetPayments();
            string[] payments = { "AliBarcode", "Alipay", "WxPay", "WxBarcode" };
            // Keeps only the four barcode or wallet NetPay codes plus the payment whose PayNo is
            // "A".
            result.Entity = _payments.Where(p => payments.Contains(p.NetPay) || p.PayNo == "A").ToList();
            return JsonConvert.SerializeObject(result);
        }

        public string GetMobilePayments()
        {
            var result = new ServiceResult<List<Payment>>
            {
                IsSucceed = true
            };
            _payments = ServiceBase.StaticGetService<IPaymentService>().GetPayments();
            // Excludes PayNo "D" and "E" and the listed NetPay codes; every other payment is
            // returned.
            result.Entity = _payments.Where(t => t.PayNo != "D" && t.PayNo != "E" && t.NetPay != "MtWm" &&
                                                 t.NetPay != "EleWm" && t.NetPay != "yccp" && t.NetPay != "mtdpcp").ToList();
            return JsonConvert.SerializeObject(result);
        }
    }

}
