/*
 * Prints restaurant bills through the print service. PrintDeskBill handles a client command in one
 * of two modes: a desk mode that uses the desk's transaction flow number, or a quick mode that
 * uses the first quick-flagged flow. In both modes it stores the submitted payment header,
 * rebuilds item and payment lists from the stored headers, and prints them. PrintBill prints a
 * pre-settlement bill for a desk once a shift is open. It returns its outcome as serialized JSON.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using TorveTor.IModuleServices.ThirdAssistant.Models;
using SocketClient;
using SocketClient.Internal.Implementation;
using SocketClient.Message;
using System;
using System.Collections.Generic;
using System.Linq;
using MELMEMEX.Common.Client.PosServer;
using MELMEMEX.Common.Client.PosServer.Entity;

namespace TorveTor.Modules.ThirdAssistant.Domain
{
    public partial class WxOrderSendService : IWxOrderSendService
    {
        /// <summary>
        /// Control reaches the failure branch when QuickMode is "N" and the desk is unknown, or
        /// when QuickMode is anything other than "N" or "Y". ReturnCode stays "0" on every path.
        /// </summary>
        public ServerResult PrintDeskBill(ClientCommand clientcommand)
        {
            ServerResult serverresult = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "",
                SessionId = clientcommand.SessionId,
            };
            // The stored password is compared as the upper-case MD5 of the account, the
            // lower-cased user ID and the password, concatenated in that order.
            var md5UserPwd = GetMD5(string.Format("{0}{1}{2}", _posinfo.Account, clientcommand.UserID.ToLower(), clientcommand.UserPass)).ToUpper();
            var tsposinfo_list = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(_posinfo.PosNo);
            // This is the current shift's flow number, which goes into the item lines. It is a
            // different value from the desk's transaction flow number.
            var flowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            var deskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
            if (deskInfo != null && clientcommand.QuickMode == "N")
            {

                PrintCommon pc = new PrintCommon();
                var userinfo = ServiceBase.StaticGetService<IUserService>().GetUserInfo(new User { UserName = clientcommand.UserID, Password = md5UserPwd });

                //构建支付方式
                var tranpayhd = ConvertTranPayHD(clientcommand.OrderPay, deskInfo.TranFlowno);
                // The new payment header is saved before the headers are re-read on the next step,
                // so the printed payments include it.
                _posTranPayHDService.AddPosTranPayHD(tranpayhd);
                //构建支付方式end   
                var tranpayhdlist = ServiceBase.StaticGetService<IPosTranPayHDService>().GetPosTranPayHDByFlowNo(deskInfo.TranFlowno);

                var posTranFlowHDlst = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(deskInfo.TranFlowno);
                string payFlowNo;
                // ConvertPosTranPays fills payFlowNo, and the item conversion on the next line
                // then uses that value.
                var tranpaylist = ConvertPosTranPays(tranpayhdlist, posTranFlowHDlst, out payFlowNo, userinfo, deskInfo, deskInfo.TranFlowno);
                var tranflowlist = ConvertPosTranflows(posTranFlowHDlst, payFlowNo, flowNo, userinfo, deskInfo);

                // "NeedResultDataList" is a sentinel value. It makes PosPrintCore run with its
                // true flags, and the string it returns goes back to the caller in ReturnMsg. Any
                // other driver name prints with the false flags and discards the return value.
                if (clientcommand.PrintDriverName == "NeedResultDataList")
                {
                    serverresult.ReturnMsg = ServiceBase.StaticGetService<IPrintService>()
                                .PosPrintCore(tranflowlist, tranpaylist, null, userinfo ?? new User(), tsposinfo_list, _posinfo.PosNo, true, "结账单", "", null, true);
                }
                else
                {
                    ServiceBase.StaticGetService<IPrintService>().PosPrintCore(tranflowlist, tranpaylist, null, userinfo??new User(), tsposinfo_list, _posinfo.PosNo, false, "结账单", "", null, false);
                }
            }
            else if (clientcommand.QuickMode == "Y")
            {
                // Quick mode takes the flow number of the first record returned by the quick-flag
                // query, not the desk's flow.
                string tranflowNo = ServiceBase.StaticGetService<IPosTranFlowHDService>().GetPosTranFlowHDByQuickFlag().FirstOrDefault().FlowNo;
                PrintCommon pc = new PrintCommon();
                var userinfo = ServiceBase.StaticGetService<IUserService>().GetUserInfo(new User { UserName = clientcommand.UserID, Password = md5UserPwd });

                //构建支付方式
                var tranpayhd = ConvertTranPayHD(clientcommand.OrderPay, tranflowNo);
                _posTranPayHDService.AddPosTranPayHD(tranpayhd);
                //构建支付方式end   

                var posTranFlowHDlst = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(tranflowNo);
                // Quick mode has no separate payment flow, so the transaction flow number fills
                // that slot. The printer then receives an empty payment list.
                var tranflowlist = ConvertPosTranflows(posTranFlowHDlst, tranflowNo, flowNo, userinfo, deskInfo);

                if (clientcommand.PrintDriverName == "NeedResultDataList")
                {
                    serverresult.ReturnMsg = ServiceBase.StaticGetService<IPrintService>().PosPrintCore(tranflowlist, new List<PosTranPay>(), null, userinfo ?? new User(), tsposinfo_list, _posinfo.PosNo, true, "结账单", "", null, true);
                }
                else
                {
                    ServiceBase.StaticGetService<IPrintService>().PosPrintCore(tranflowlist, new List<PosTranPay>(), null, userinfo??new User(), tsposinfo_list, _posinfo.PosNo, false, "结账单", "", null, false);
                }
            }
            else
            {
                serverresult.ReturnMsg = "打印失败！桌台(" + clientcommand.DeskNo + "不存在)";
            }

            return serverresult;
        }
        /// <summary>
        /// The result is always a JSON-serialized ServiceResult and never throws a status back. The
        /// only failure it reports is a missing or closed shift.
        /// </summary>
        public string PrintBill(PosDeskInfo deskInfo, User user, List<TsPosInfo> tsPosInfoItems)
        {
            int coinRate = 1;
            PosInfo posInfoModel = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            string hkSvrFlagtemp = null;
            // When HkSvrFlag is "Y", the flow, payment and print services are resolved under the
            // "Secondary" key. Otherwise they are resolved under a null key.
            if (posInfoModel.HkSvrFlag == "Y")
            {
                hkSvrFlagtemp = "Secondary";
            }
            var serviceResult = new ServiceResult();
            string flowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            string tranflowNo = deskInfo.TranFlowno;
            // If there is no current shift flow number, or IsShift reports it as shifted, the
            // method returns a failure result before any data is loaded.
            if (string.IsNullOrEmpty(flowNo) || ServiceBase.StaticGetService<IPosTranpayService>().IsShift(flowNo))
            {
                return JsonConvert.SerializeObject(ServiceResult.Create(false, "", "未开班，不能打印账单"));
            }
            var posTranFlowHDlst = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(hkSvrFlagtemp).GetPosTranFlowHDByFlowNo(tranflowNo);
            var posTranpayHDlist = ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(hkSvrFlagtemp).GetPosTranPayHDByFlowNo(tranflowNo);

            // With no payment headers stored yet, one zero-amount RMB record at rate 1 and
            // sequence 1 is added. Its voucher number is the desk's flow number, so the payment
            // conversion still has a record to work from.
            if (posTranpayHDlist.Count() == 0)
            {
                posTranpayHDlist.Add(new PosTranPayHD()
                {
                    Account = deskInfo.Account,
                    WarehouseID = deskInfo.WarehouseId,
                    Flowno = tranflowNo,
                    CoinNo = "RMB",
                    PayAmt = 0,
                    PayWay = "",
                    SellWay = "A",
                    CoinRate = coinRate,
                    CoinName = "人民币",
                    OperDate = DateTime.Now,
                    IsDirectDisc = "N",
                    HaveServiceAmt = "N",
                    VoucherNo = tranflowNo,
                    CardNo = null,
                    VipNo = null,
                    ItemSeq = 1
                });//初始化，假设消费未打印结账单也未进行结账，则需要初始化一条记录，以便打印
            }
            string payFlowNo;
            var tranpaylist = ConvertPosTranPays(posTranpayHDlist, posTranFlowHDlst, out payFlowNo, user, deskInfo, tranflowNo);
            PrintCommon pc = new PrintCommon();

            var printdevice = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType");

            // When the configured printer type is "无", printing is skipped, yet the method still
            // reports success.
            if (printdevice.ParaValue != "无")
            {
                var tranflowlist = ConvertPosTranflows(posTranFlowHDlst, tranflowNo, flowNo, user, deskInfo);
                // Unlike PrintDeskBill, this call passes the raw flow headers as an extra argument
                // and uses the "预结单" title.
                ServiceBase.StaticGetServiceByKey<IPrintService>(hkSvrFlagtemp).PosPrintCore(tranflowlist, tranpaylist, null, user, tsPosInfoItems, posInfoModel.PosNo, false, "预结单", "", posTranFlowHDlst, false);
            }
            return JsonConvert.SerializeObject(ServiceResult.Create(true, "", ""));
        }
    }
}
