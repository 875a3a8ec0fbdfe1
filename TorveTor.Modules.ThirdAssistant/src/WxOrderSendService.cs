/*
 * Builds the payment summary for a desk when a client command asks for it, returning it inside a
 * ServerResult. The desk is looked up by number, and a flow number is chosen from it. If no desk
 * matches, the first flow marked by the quick flag is used, or a new flow number is generated when
 * there is none. The flows for that number are totalled by GetOrderTotal and mapped into a
 * ClientDeskPayInfo. A return code of "0" means the summary was built, and "-1" means no flow
 * number could be found.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using SocketClient.Message;
using PosPrint;
using Newtonsoft.Json;
using SocketClient;

namespace TorveTor.Modules.ThirdAssistant.Domain
{
    public partial class WxOrderSendService : IWxOrderSendService
    {
        #region 依赖注入

        private readonly ConcurrentDictionary<string, string> _dic = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Path template for sound files; {0} is filled through string.Format.
        /// </summary>
        private const string baseSoundPath = @"\Sound\{0}";
        /// <summary>
        /// Built once when the type loads: it uses the OrderFeedHost app setting, or the fixed host
        /// when that key is missing, and leaves t={0} as a format placeholder.
        /// </summary>
        private static readonly string ORDERURL = (System.Configuration.ConfigurationManager.AppSettings["OrderFeedHost"] ?? "http://master.orders.example") + "/handler/SaasClientHandler.ashx?act=GetUnConfirmOrder&mode=0&t={0}";

        private readonly IPosDeskFenviZa _posDeskFenviZa;
        private readonly IPosTranFlowHDService _posTranFlowHDService;
        private readonly IPosTranPayHDService _posTranPayHDService;
        private readonly IPrintCommon _printCommon;
        private readonly IUserService _userService;
        private readonly IPosFenviZa _posFenviZa;
        private readonly IPosRoomFenviZa _posRoomFenviZa;
        private readonly IFoodBCatService _foodBCatService;
        private readonly IFoodSCatService _foodSCatService;
        private readonly IFoodFenviZa _foodFenviZa;
        private readonly IUnitService _unitService;
        private readonly IFoodDisableService _foodDisableService;
        private readonly PosInfo _posinfo;
        private readonly IScFenviZa _scFenviZa;
        private readonly ISysFenviZa _sysFenviZa;
        private readonly ITsGroupsService _tsGroupsService;

        public WxOrderSendService(IFoodFenviZa foodFenviZa,
            IFoodDisableService foodDisableService,
            IUnitService unitService,
            IPosFenviZa posFenviZa,

            IFoodBCatService foodBCatService,
            IFoodSCatService foodSCatService,
            IPosRoomFenviZa posRoomFenviZa,
            IUserService userService,
            IPrintCommon printCommon,
            IPosDeskFenviZa posDeskFenviZa,
            IPosTranFlowHDService posTranFlowHDService,
            IPosTranPayHDService posTranPayHDService,
            ISysFenviZa sysFenviZa,
            IScFenviZa scFenviZa,
            ITsGroupsService tsGroupsService)
        {
            _printCommon = printCommon;
            // POS info is read once here, so this instance keeps that snapshot for its whole life.
            _posinfo = posFenviZa.GetPosInfo();


            _posDeskFenviZa = posDeskFenviZa;
            _posTranFlowHDService = posTranFlowHDService;
            _posTranPayHDService = posTranPayHDService;
            _userService = userService;
            _posFenviZa = posFenviZa;
            _posRoomFenviZa = posRoomFenviZa;
            _foodBCatService = foodBCatService;
            _foodSCatService = foodSCatService;
            _foodFenviZa = foodFenviZa;
            _scFenviZa = scFenviZa;
            _unitService = unitService;
            _foodDisableService = foodDisableService;
            _sysFenviZa = sysFenviZa;
            _tsGroupsService = tsGroupsService;
        }
        #endregion

        #region 微信反结账

        /// <summary>
        /// 微信反结账
        /// </summary>
        /// <param name="clientcommand"></param>
        public ServerResult GetDeskPaymentInfo(ClientCommand clientcommand)
        {
            // Starts with code "0" and the default empty-desk message. The success path replaces
            // the message, while the failure path changes only the code, so a "-1" result still
            // carries this message.
            var serverResult = new ServerResult()
            {
                ReturnCode = "0",
                ReturnMsg = "当前桌台状态为[空台]！",
                SessionId = clientcommand.SessionId

            };
            var desk = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
            string TranFlowno = "";
            var posTranFlowHDs = new List<PosTranFlowHD>();
            // No desk matches the number, so the flows marked by the quick flag are used instead.
            if (desk == null)
            {
                List<PosTranFlowHD> posflows = ServiceBase.StaticGetService<IPosTranFlowHDService>().GetPosTranFlowHDByQuickFlag();
                // Takes the first quick-flag flow's number, or asks IBasicFenviZa for a fresh flow
                // number when the list is empty, so this branch always yields a number.
                TranFlowno = posflows.Count == 0 ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() : posflows.FirstOrDefault().FlowNo;
                posTranFlowHDs = _posTranFlowHDService.GetPosTranFlowHDByQuickFlag();
            }
            else
            {
                // A desk with no flow number leaves TranFlowno empty, which leads to the "-1"
                // result below.
                if (desk != null && !string.IsNullOrEmpty(desk.TranFlowno))
                {
                    TranFlowno = desk.TranFlowno;
                    posTranFlowHDs =
                        _posTranFlowHDService.GetPosTranFlowHDByFlowNo(desk.TranFlowno);
                }
            }
            if (!string.IsNullOrEmpty(TranFlowno))
            {
                // Totals the loaded flows for the chosen flow number; every amount below comes
                // from this result.
                var Data = GetOrderTotal(posTranFlowHDs, TranFlowno);

                // Both discount fields take DiscSaleAmt, and both Value and ShouldAmt take
                // ActualSaleAmt. SubAmt takes the gross SaleAmt, while service and small amounts
                // are fixed at "0". ClientCheckPay is always "N".
                var clientDeskPayInfo = new ClientDeskPayInfo
                {
                    ClientCheckPay = "N",
                    DiscAmt = Data.DiscSaleAmt,
                    HavePaidAmt = Data.PayedAmt,
                    MbDiscAmt = Data.DiscSaleAmt,
                    PosFlowNo = TranFlowno,

                    ServiceAmt = "0",
                    SmallAmt = "0",

                    Value = Data.ActualSaleAmt,

                    SubAmt = Data.SaleAmt,
                    ShouldAmt = Data.ActualSaleAmt

                };
                serverResult.ReturnValue = clientDeskPayInfo;
                serverResult.ReturnMsg = "返回成功!";
            }
            else
            {
                // Only reached when a desk exists but has no flow number, since the no-desk branch
                // always sets one.
                serverResult.ReturnCode = "-1";
            }

            return serverResult;
        }

        #endregion
    }
}
