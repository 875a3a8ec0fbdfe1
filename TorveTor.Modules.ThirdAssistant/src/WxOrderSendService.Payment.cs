/*
 * Settles a table's bill from a client command and maps third-party payment codes to the
 * configured payment methods. PayDesk finds the open flow number, either the table's own or a
 * quick-sale one, and checks the operator. It then turns the order's payments into pending pay
 * rows through ConvertTranPayHD, which calls GetPayment for each row. Next it writes the final
 * flow and pay records and prints the bill. Only after printing does it delete the pending rows
 * and release the table, and it returns the totals to the client.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using SocketClient.Message;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.ThirdAssistant.Domain
{
    public partial class WxOrderSendService:IWxOrderSendService
    {
        /// <summary>
        /// 收银台结账逻辑
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        public ServerResult PayDesk(ClientCommand clientcommand)
        {
            // The result starts as a success; the only change to the code is the failed login
            // below, which sets "-1".
            ServerResult serverResult = new ServerResult()
            {
                ReturnCode = "0",
                ReturnMsg = "返回成功！",
                SessionId = clientcommand.SessionId
            };
            PosDeskInfo posDesk = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
            // TranFlowNo is null when no table matches. It stays null when the table exists but
            // has no open flow, because neither branch below runs then.
            string TranFlowNo = posDesk?.TranFlowno;
            List<PosTranFlowHD> posTransFlows = new List<PosTranFlowHD>();
            // No matching table means a quick-sale bill: the first quick-flag row's flow number is
            // used, or a new one is taken when there are none.
            if (posDesk == null)
            {
                posTransFlows = ServiceBase.StaticGetService<IPosTranFlowHDService>().GetPosTranFlowHDByQuickFlag();
                TranFlowNo = posTransFlows.Count == 0 ?
                    ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() :
                    posTransFlows.FirstOrDefault().FlowNo;
            }
            else if (posDesk != null && !string.IsNullOrEmpty(posDesk.TranFlowno))//当餐台未结账时
            {
                // posTransFlows is read here, before the pending rows are deleted further down, so
                // the totals at the end still see the bill's lines.
                posTransFlows = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(posDesk.TranFlowno);
            }

            // Any CheckOnly value other than "N" or empty skips the whole block, and the success
            // result is returned with no ReturnValue.
            string curShiftFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            //非预结业务逻辑
            if (clientcommand.CheckOnly == "N" || clientcommand.CheckOnly == "")
            {
                #region ==操作员和密码==
                // The password hash is the MD5 of the account, the lowercased user ID and the
                // password, in that order, and is then uppercased before lookup.
                string md5psw = GetMD5(string.Format("{0}{1}{2}", _posinfo.Account, clientcommand.UserID.ToLower(), clientcommand.UserPass));
                md5psw = md5psw.ToUpper();
                User user = ServiceBase.StaticGetService<IUserService>().GetUserInfo(new User() { UserName = clientcommand.UserID, Password = md5psw });
                // A failed login returns before anything is written, so no pending or final rows
                // change.
                if (user == null)
                {
                    serverResult.ReturnCode = "-1";
                    serverResult.ReturnMsg = "用户密码错误!";
                    return serverResult;
                }
                #endregion
                // The new payments are saved before the read-back on the next line, so hdpays
                // holds every pending payment for the flow, both earlier ones and these.
                _posTranPayHDService.AddPosTranPayHD(ConvertTranPayHD(clientcommand.OrderPay, TranFlowNo));
                List<PosTranPayHD> hdpays = ServiceBase.StaticGetService<IPosTranPayHDService>().GetPosTranPayHDByFlowNo(TranFlowNo);
                List<PosTranFlowHD> hdlsit = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(TranFlowNo);
                //转换支付信息
                string payFlowNo = null;
                // payFlowNo is filled by this call and then passed to ConvertPosTranflows, so the
                // pay and flow records share one number.
                List<PosTranPay> posTranPays1 = ConvertPosTranPays(hdpays, hdlsit,out payFlowNo,user,posDesk,null);
                List<PosTranflow> flowList = ConvertPosTranflows(hdlsit,payFlowNo, curShiftFlowNo,user, posDesk);

                // Pay records are written only when the flow records were added.
                if (ServiceBase.StaticGetService<IPosTranflowService>().AddPosTranflow(flowList))
                {
                    ServiceBase.StaticGetService<IPosTranpayService>().AddPosTranPay(posTranPays1);
                }
                List<TsPosInfo> tsPosInfos = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(_posinfo.PosNo);
                new SocketClient.Internal.Implementation.PrintCommon();
                // The pay list is rebuilt with TranFlowNo for printing. The records already saved
                // came from the first conversion, which passed null.
                posTranPays1 = ConvertPosTranPays(hdpays, hdlsit, out payFlowNo, user, posDesk,TranFlowNo);
                // With "NeedResultDataList" the print output is returned to the client as
                // ReturnMsg; otherwise it is printed with both flags false.
                if(clientcommand.PrintDriverName == "NeedResultDataList")
                {
                    serverResult.ReturnMsg = ServiceBase.StaticGetService<IPrintService>().PosPrintCore(flowList, posTranPays1, (string)null, user ?? new User(), tsPosInfos, _posinfo.PosNo, true, "结账单", "", hdlsit, true);
                }
                else
                {
                    ServiceBase.StaticGetService<IPrintService>().PosPrintCore(flowList, posTranPays1, (string)null, user ?? new User(), tsPosInfos, _posinfo.PosNo, false, "结账单", "", hdlsit, false);
                }
                //结账后删除单据数据以及释放餐台资源
                ServiceBase.StaticGetService<IPosTranFlowHDService>().DelPosTranFlowHDByFlowNo(TranFlowNo);
                // Deleting happens after printing because the print call uses the in-memory hdlsit
                // and pay lists built from these rows.
                ServiceBase.StaticGetService<IPosTranPayHDService>().DelPosTranPayHDByFlowNo(TranFlowNo);
                ServiceBase.StaticGetService<IPosDeskFenviZa>().ClearStatistics(TranFlowNo);
                //返回信息给客户端
                //获取合计信息
                dynamic orderTotal = GetOrderTotal(posTransFlows, TranFlowNo);
                // DiscAmt and MbDiscAmt both take the same discount total, while the service and
                // rounding amounts are fixed at "0".
                ClientDeskPayInfo clientdeskpayinfo = new SocketClient.Message.ClientDeskPayInfo()
                {
                    ClientCheckPay = "N",                 // 是否是预结账
                    DiscAmt = orderTotal.DiscSaleAmt, // 整单折扣金额=菜品折扣金额+菜品折让金额+促销折扣金额
                    HavePaidAmt = orderTotal.PayedAmt,// 已付款金额=食材付款金额+无法出品付款金额+菜品付款金额
                    MbDiscAmt = orderTotal.DiscSaleAmt, // 会员折扣金额=菜品折扣金额+菜品折让金额+促销折扣金额
                    PosFlowNo = $"{_posinfo.Account}-{TranFlowNo}", // 前台流水号
                    ServiceAmt = "0",                // 服务费
                    SmallAmt = "0",                   // 抹零金额
                    Value = orderTotal.PayAmt,   // 本次应收金额（实际应付金额）
                    SubAmt = orderTotal.SaleAmt,     // 菜品退菜后的金额
                    ShouldAmt = orderTotal.PayAmt, // 应收金额=菜品付款金额+无法出品添加额付款金额+服务费+抹零金额(四舍五入取整)
                };
                serverResult.ReturnValue = clientdeskpayinfo;
            }
            return serverResult;
        }
        /// <summary>
        /// 转换PosTranPay
        /// </summary>
        /// <param name="orderPay">第三方支付信息</param>
        /// <returns>外卖平台的支付模式与本系统的支付模式相同</returns>
        public List<PosTranPayHD> ConvertTranPayHD(Pay orderPay,string flowNo)
        {
            // Each payment becomes one pending row with sell way "A". decimal.Parse throws on
            // amount text it cannot read, and PayWay is null when GetPayment finds no configured
            // method.
            List<PosTranPayHD> hdpays =
                orderPay.OrderPay.Select(p => new PosTranPayHD
                {
                    Account = _posinfo.Account,
                    WarehouseID = _posinfo.WarehouseID,
                    PayWay = GetPayment(p.PayNo)?.PayNo,
                    PayAmt = decimal.Parse(p.PayAmt),
                    Flowno = flowNo,
                    CardNo = p.PayCardNo,
                    OperDate = DateTime.Now,
                    SellWay = "A",
                    Remark = p.PayRemark,
                    OutTradeNo = p.OutFlowNo
                }).ToList();
            // Change is read only from the first payment, and an empty OrderPay list throws here.
            // For example, a payment of "100" with change "20" gives two rows: 100 with "A" and 20
            // with "D".
            if (Convert.ToDecimal(orderPay.OrderPay[0].ChangeAmt) > 0)
            {
                hdpays.Add(new PosTranPayHD
                {
                    Account = _posinfo.Account,
                    WarehouseID = _posinfo.WarehouseID,
                    PayWay = GetPayment(orderPay.OrderPay[0].PayNo)?.PayNo,
                    PayAmt = decimal.Parse(orderPay.OrderPay[0].ChangeAmt),
                    Flowno = flowNo,
                    CardNo = orderPay.OrderPay[0].PayCardNo,
                    OperDate = DateTime.Now,
                    SellWay = "D",
                    Remark = orderPay.OrderPay[0].PayRemark,
                    OutTradeNo = orderPay.OrderPay[0].OutFlowNo
                });
            }
            return hdpays;
        }

        /// <summary>
        /// 获取付款模式
        /// </summary>
        /// <param name="payNo"></param>
        /// <returns></returns>
        private Payment GetPayment(string payNo)
        {
            // The payment list is loaded on every call, once for each payment row converted.
            List<Payment> payments = ServiceBase.StaticGetService<IPaymentService>().GetPayments();
            Payment payment = new Payment();
            // An unknown or null code returns the empty Payment made above, not null. A known code
            // with no matching configured method gets null from FirstOrDefault.
            switch (payNo)
            {
                case "ALI":
                    payment = payments.Where(p => p.NetPay == "Alipay" || p.NetPay == "AliBarcode").FirstOrDefault();
                    break;
                case "WX":
                    payment = payments.Where(p => p.NetPay == "WxPay" || p.NetPay == "WxBarcode").FirstOrDefault();
                    break;
                case "MC":
                    payment = payments.Where(p => p.PayNo == "D").FirstOrDefault();
                    break;
                case "SCA":
                    payment = payments.Where(p => p.PayNo == "A").FirstOrDefault();
                    break;
                case "DLB":
                    // For DLB, LCSB, LS and SXF the first configured payment whose NetPay is any
                    // of the four values wins, in the list's order.
                    string[] paies = { "Alipay", "WxPay", "AliBarcode", "WxBarcode" };
                    payment = payments.Where(p => paies.Contains(p.NetPay)).FirstOrDefault();
                    break;
                case "LCSB":   // 来客
                    string[] lcpaies = { "Alipay", "WxPay", "AliBarcode", "WxBarcode" };
                    payment = payments.Where(p => lcpaies.Contains(p.NetPay)).FirstOrDefault();
                    break;
                case "LS":
                    string[] lspaies = { "Alipay", "WxPay", "AliBarcode", "WxBarcode" };
                    payment = payments.Where(p => lspaies.Contains(p.NetPay)).FirstOrDefault();
                    break;
                case "SXF":
                    string[] sxfpaies = { "Alipay", "WxPay", "AliBarcode", "WxBarcode" };
                    payment = payments.Where(p => sxfpaies.Contains(p.NetPay)).FirstOrDefault();
                    break;
                case "SCD":
                    payment = payments.Where(p => p.PayNo == "D").FirstOrDefault();
                    break;
                case "CP":
                    payment = payments.Where(p => p.NetPay == "yccp").FirstOrDefault();
                    break;
                case "ELE":
                    payment = payments.Where(p => p.NetPay == "EleWm").FirstOrDefault();
                    break;
                case "MT":
                    payment = payments.Where(p => p.NetPay == "MtWm").FirstOrDefault();
                    break;
            }
            return payment;
        }
    }
}
