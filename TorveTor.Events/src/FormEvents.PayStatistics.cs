/*
 * Records a completed sale and prepares payment statistics for reports.
 * Global_prn_SaveTransactionInit turns one transaction's pay lines into PosTranPay rows, puts the
 * sale totals on the first row only, then saves the header and those rows through
 * BookingOrderHelper. The statistics methods share one List<PayStatistics>. They map NetPay values
 * to pay codes with PaymentHelper.GetPaymentAll, return the matching rows and mostly remove them
 * from the caller's list, so call order decides which group claims a code listed in more than one
 * set. The remaining methods show the change-amount dialog, close the CefSharp host and open the
 * card payback form.
 */
using DeviceDriverProvider;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using TorveTor.Core.Common.File;
using TorveTor.Core.Common.Utility;
using TorveTor.Core.Logger;
using TorveTor.Core.System.Common;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Enum;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.IModuleServices.DataSync.Models;
using TorveTor.Models;
using TorveTor.Modules.CookbookOrder.Common;
using TorveTor.Modules.CookbookOrder.Common.Cache;
using TorveTor.Modules.CookbookOrder.Common.Extensions;
using TorveTor.Modules.CookbookOrder.Common.OrderUtil;
using TorveTor.Modules.CookbookOrder.Common.Static;
using TorveTor.Modules.CookbookOrder.Forms;
using TorveTor.Modules.CookbookOrder.PrintTIcket;
using TorveTor.Utility.Common;
using TorveTor.WebUI._4_基础信息设置.tables;
using TorveTor.WebUI.Class;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autofac.Core;
using Ninject.Activation;
using TorveTor.WebUI._0_ViewHelper;
using TorveTor.WebUI._11_查询打印.Forms;
using TorveTor.WebUI._12_云端分析.tables;
using TorveTor.WebUI._17_微点单;
using TorveTor.WebUI._18_促销管理;
using TorveTor.WebUI._18_促销管理.Models;
using TorveTor.WebUI._20_云备份;
using TorveTor.WebUI._21_统计报表.ReportdataView;
using TorveTor.WebUI._3_收银助手.Controls;
using TorveTor.WebUI._4_基础信息设置;
using TorveTor.WebUI._4_基础信息设置.helper;
using TorveTor.WebUI.Device.Printer;
using TorveTor.WebUI.Device.Printer.Helper;
using TorveTor.WebUI.Helper;
using TorveTor.WebUI.TableSelection;
using PosSysService.TableSelection;
using TorveTor.WebUI.Servers;
using PosPrint;
using System.Drawing;
using System.Timers;
using System.Web.Script.Serialization;
using Timer = System.Windows.Forms.Timer;
using Msg = TorveTor.Core.Common.JSON.Msg;
using SharpCuts = TorveTor.WebUI._4_基础信息设置.helper.SharpCuts;
using TorveTor.WebUI._16_权限管理;

using TorveTor.Utility.data;

namespace TorveTor.Events
{
    /// <summary>
    /// FormEvents客户端事件
    /// </summary>
    public partial class FormEvents
    {
        /// <summary>
        /// 保存交易状态：HD数据及初始化
        /// </summary>
        private void Global_prn_SaveTransactionInit(TranFlowHD vo, List<PosTranPayHD> pays, dynamic total, bool isFastFood)
        {
            string tranflowNo = vo.Flowno;//当前交易的负流水
            decimal saleAmt = Convert.ToDecimal(total.SaleAmt);
            // The "H" pay line carries the discount text and after-discount amount, and the "M"
            // line carries the member card and VIP number. Either may be null, so both are read
            // with ?. below.
            var discount = pays.FirstOrDefault(p => p.PaySrc == "H");
            var member = pays.FirstOrDefault(p => p.PaySrc == "M");
            //抹零金额

            var saleAmt1 = saleAmt;
            decimal amt = saleAmt;


            //余回  
            var giveAmt =pays.Where(a=>a.Pay== paycommondata.lingGiveType).Sum(a => a.PayAmt);
            //优惠金额
            decimal? spAmt = total.DiscSaleAmt;

            //获取流水号
            string flowNo1 = tranflowNo =="" ?  new PosCommonSource().GetFlowno() :  tranflowNo;

            //获取交班表最近一笔数据
            var shiftNo = new PosPayTemp().GetCurPosShift(LoginUser.Eshopid, LoginUser.Eshopno, LoginUser.Loginid)?.ShiftFlowNo;

            int index = 0;

            var posTranFlows = new List<PosTranPay>();

            // Because && binds tighter than ||, a pay line is kept when it has a positive amount
            // and no DiscStr, or every pay line is kept whenever tranflowNo is non-empty.
            pays.Where(p => p.PayAmt > 0 &&string.IsNullOrEmpty(p.DiscStr)== true || string.IsNullOrEmpty(tranflowNo) == false).ForEach(p =>
            {

                index++;
                decimal SaleAmt = 0;//销售金额=计费金额-抹零金额
                decimal grosalAmt = 0; //交易毛额:优惠前总金额

                decimal DiscAmt = 0; //优惠金额


                // Only the first kept line gets the sale, gross and discount amounts, so these
                // totals appear on one row of the flow. Example: SaleAmt "100", ActualSaleAmt
                // "99.5", maLing 0.5 gives SaleAmt 99.5 + 0.5 = 100.0 and GrosalAmt 100.
                if (index == 1)
                {

                    decimal.TryParse(total.SaleAmt, out SaleAmt);
                    // When the actual amount differs from SaleAmt, the rounding-off amount maLing
                    // is added back to it.
                    if (total.SaleAmt != total.ActualSaleAmt)
                    {
                        decimal.TryParse(total.ActualSaleAmt, out SaleAmt);
                        SaleAmt = SaleAmt + Convert.ToDecimal(total.maLing);
                    }

                    decimal.TryParse(total.SaleAmt ?? 0, out grosalAmt);
                    if (discount != null)
                    {
                        // DiscAmt is filled only when an "H" discount pay line exists; otherwise
                        // it stays 0.
                        decimal.TryParse(total.DiscSaleAmt, out DiscAmt);
                    }

                    saleAmt1 = amt = SaleAmt;
             
                }
                else
                {
                    // From the second row on, discount and member point at blank objects, and the
                    // change lasts for the rest of the loop. AfterDiscAmt, VipNo and the
                    // card-number fallback are therefore empty on those rows, and DiscStr becomes
                    // "".
                    discount = new PosTranPayHD();
                    member = new PosTranPayHD();
                }

                // Desk, guest-count and room fields come from _currentPosDeskInfo, and DeskNo is
                // left null for fast food. Itemseq numbers the kept lines from 1.
                posTranFlows.Add(new PosTranPay
                {
                    Account = p.Account,
                    ADiscAuthId = p.ADiscAuthId,
                    AfterDiscAmt = discount?.AfterDiscAmt,
                    CardNo = p.CardNo ?? member?.CardNo,
                    DiscAmt = DiscAmt, //优惠前金额-交易毛额
                    CoinNo = p.CoinNo,
                    CoinRate = p.CoinRate,
                    SaleQty = total.QtyTotal,
                    PrePayFlag = "N",
                    GiveAmt = giveAmt,
                    GrosalAmt = grosalAmt,
                    AccDate = GetAccDate().ToString("yyyy-MM-dd"),
                    DeskNo = isFastFood ? null : _currentPosDeskInfo?.DeskNo,
                    CustWoManNumber = _currentPosDeskInfo?.CustWoManNumber,
                    CustChildNumber = _currentPosDeskInfo?.CustChildNumber,
                    CustManNumber = _currentPosDeskInfo?.CustManNumber,
                    CustNumber = _currentPosDeskInfo?.CustNumber,
                    CustType = _currentPosDeskInfo?.CustType,
                    DeskProperty = _currentPosDeskInfo?.DeskProperty,
                    DeskRemark = _currentPosDeskInfo?.DeskRemark,
                    DiscStr = discount?.DiscStr ?? "",
                    DiscStrCn = discount?.DiscStrCn ?? "",
                    SaleAmt = SaleAmt,
                    Flowno = flowNo1,
                    ShiftFlowNo = shiftNo,
                    IsInRoom = "Y",
                    IsDirectDisc = p.IsDirectDisc,
                    OpenDeskDate = _currentPosDeskInfo?.OpenDeskTime,
                    OutTradeNo = p.OutTradeNo,
                    OperDate = p.OperDate,
                    OperId = p.OperId ?? LoginUser.UserName,
                    PayWay = p.PayWay,
                    Itemseq = index,
                    UploadFlag = "N",
                    PayAmt = p.PayAmt,
                    PaiHao = total.Paihao,
                    RoomNo = _currentPosDeskInfo?.RoomNo,
                    Remark = p.Remark,
                    SaleMan = _currentPosDeskInfo?.SalesMan,
                    SpDiscAmt = spAmt ?? 0,
                    VipNo = member?.VipNo,
                    VoucherNo = p.VoucherNo,
                    WarehouseID = p.WarehouseID,
                    SellWay = p.SellWay, //销售渠道          					
                    TId = p.TId

                });
            });


            // The header is saved before the pay rows, and Paihao is cleared afterwards.
            BookingOrderHelper.SaveTranFlowHD(vo);
            BookingOrderHelper.SavePayFlow(posTranFlows);
            Paihao = "";
         
        }

        #region 取付款方式统计报表

        /// <summary>
        /// NetPay values that count as scan-code payments; they are matched against NetPay, not
        /// against the pay code itself.
        /// </summary>
        List<string> lstScanWay = new List<string>() { "WxCode", "WxCodeJD", "AliCode", "AliCardCode", "WxCard", "WxCodeHb", "UPush" };

        /// <summary>
        /// 获取扫码方式的统计信息
        /// </summary>
        public List<PayStatistics> GetScanWayPayStatistics(List<PayStatistics> payList)
        {
            // Translates those NetPay values into Paycode values, which is what
            // PayStatistics.PayTypeNo holds.
            var payModes = PaymentHelper.GetPaymentAll();
            var paies = payModes.Where(p => lstScanWay.Contains(p.NetPay)).Select(p => p.Paycode).ToArray();
            // Collected before RemoveAll, so the returned rows are exactly the ones taken out of
            // payList; the caller's list is changed in place.
            var reList = payList.Where(p => paies.Contains(p.PayTypeNo)).ToList();
            payList.RemoveAll(p => paies.Contains(p.PayTypeNo));
            return reList;
        }
        #endregion

        List<string> lstTDPS = new List<string>() { "Account", "Meituan", "Eleme", "MT" };
        /// <summary>
        /// WxCard, WxCodeHb and AliCardCode are also in lstScanWay, so whichever method runs first
        /// on the same list removes those rows.
        /// </summary>
        List<string> lstHaoCan = new List<string>() { "RCheck", "CloudTotal", "Reship", "WxCard", "WxCodeHb", "AliCardCode" };
        List<string> lstNotDisplay = new List<string>() {
            "DIRECT", "CloudTotal", "FREE", "TDPayAll", "CloudTotal", "CloudTotal2", "CloudTotal3", "WxCard2", "CloudTotal4", "AliCardCode", "aCrad", "WxCard", "wVip", "WxCodeHb" };
        /// <summary>
        /// Returns the lstHaoCan rows, which are removed from payList. It also returns the lstTDPS
        /// rows through payList_TDP, and those rows stay in payList.
        /// </summary>
        public List<PayStatistics> GetHaocanAndTdp(List<PayStatistics> payList, out List<PayStatistics> payList_TDP)
        {
            var paymentList = PaymentHelper.GetPaymentAll();
            var payModes = paymentList.Where(p => lstHaoCan.Contains(p.NetPay)).Select(p => p.Paycode).ToArray();
            var pays = paymentList.Where(p => lstTDPS.Contains(p.NetPay)).Select(p => p.Paycode).ToArray();
            var reList = payList.Where(p => payModes.Contains(p.PayTypeNo)).ToList();
            var tdp_List = payList.Where(p => pays.Contains(p.PayTypeNo)).ToList();
            payList.RemoveAll(p => payModes.Contains(p.PayTypeNo));//好餐付款

            foreach (var item in tdp_List)
            {
                // A lstTDPS row is folded into the payList row whose Remark is "大" plus its pay
                // name. Its Qty is added with += to Description, and its PayAmt_Origin is added to
                // both amounts, so 30 raises OriginalAmount and PayAmount by 30 each. Remark is
                // then cleared, so that row matches only once.
                var list = payList.FirstOrDefault(p => p.Remark == "大"+item.PayTypeName);
                if (list != null)
                {
                    list.Description += item.Qty;
                    list.OriginalAmount += item.PayAmt_Origin;
                    list.PayAmount += item.PayAmt_Origin;
                    list.Remark = "";
                }
            }
            payList_TDP = tdp_List;//(app订单)
            return reList;
        }

        //获取内部消费信息
        public List<PayStatistics> GetInnerConsumption(List<PayStatistics> payList, decimal giveAmt)
        {
            var paymentList = PaymentHelper.GetPaymentAll();
            // Uses the same lstTDPS codes as GetHaocanAndTdp.
            var pays = paymentList.Where(p => lstTDPS.Contains(p.NetPay)).Select(p => p.Paycode).ToArray();
            var innerConsumption = payList.Where(p => pays.Contains(p.PayTypeNo)).ToList();

            foreach (var item in pays)
            {
                var ls = innerConsumption.FirstOrDefault(p => p.PayTypeNo == item);
                // A code with no statistics row gets a zero row in payList, named from the
                // params_23 pay list.
                if (ls == null) payList.Add(new PayStatistics()
                {
                    PayTypeNo = item,
                    PayTypeName = params_23.Instance.GetParams_6().FirstOrDefault(p=>p.PayCode==item)?.PayName,
                    Qty=0,
                    OriginalAmount=0,
                    PayAmount=0
                });
            }


            // giveAmt is subtracted from every matched row: a row of 50 with giveAmt 5 becomes 45,
            // and two matched rows lose 5 each.
            innerConsumption.ForEach(p => { p.OriginalAmount -= giveAmt; p.PayAmount -= giveAmt; });
            // Removes every lstTDPS-coded row from payList, including the zero rows added above,
            // and returns the matched rows.
            payList.RemoveAll(p => pays.Contains(p.PayTypeNo));
            return innerConsumption;
        }


        /// <summary>
        /// 未支付原因统计
        /// </summary>
        /// <param name="noPayData"></param>
        private void TranFlowHDStatistics(List<NoPayData> noPayData)
        {
            noPayData = NoPayDataHelper.GetNoPayData(GetAccDate(), LoginUser.Eshopid);
        }



        //选金额弹出框
        public decimal GiveAmtBanner(decimal amt, decimal giveAmt)
        {
            decimal giveMoney = 0;
            // Zero change needs no confirmation, so no dialog is shown.
            if (giveAmt == 0)
            {
                return giveMoney;
            }
            var text = $"应收金额:{amt} , 实收金额:{amt + (decimal)giveAmt} , 余回金额:{(decimal)giveAmt} ";
            // Each key is a text segment with a flag and a colour; amounts get true and labels
            // false. Keys must be unique for Add, and the trailing space on the last key keeps
            // giveAmt distinct from amt when both are, say, 10.
            var modelText = new System.Collections.Generic.Dictionary<string, KeyValuePair<bool, Color>>();
            modelText.Add("应收金额:", new KeyValuePair<bool, Color>(false, Color.Black));
            modelText.Add(amt.ToString(), new KeyValuePair<bool, Color>(true, Color.Black));
            modelText.Add(" , 实收金额:", new KeyValuePair<bool, Color>(false, Color.Black));
            modelText.Add((amt + (decimal)giveAmt).ToString(), new KeyValuePair<bool, Color>(true, Color.Black));
            modelText.Add(" , 余回金额:", new KeyValuePair<bool, Color>(false, Color.Black));
            modelText.Add(((decimal)giveAmt).ToString() + " ", new KeyValuePair<bool, Color>(true, Color.Black));

            // The dialog has only an OK button and its result is not used; the method returns 0.
            DialogResult n = ShowMessageHandle.ShowMessage("请查看金额是否正确:", MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, modelText);
            return giveMoney;
        }

        /// <summary>
        /// Static handler that ignores its message argument and tells the CefSharp helper instance
        /// to exit.
        /// </summary>
        public static void BeforeClosing(object message)
        {
            CefSharpHelper.GetInstance().Exit();
        }

        public decimal CardPayBack(decimal pay)
        {
            decimal card_PayAmt = 0;
            // Finds the pay mode for the stored-value card type and reads its first net-pay entry.
            pay_mode mode = paycommondata.Pay_mode.Find((pay_mode p) => p.pay == paycommondata.PetCardType);
            NetPayInfo netPayInfo = mode.list_netpayinfo[0];
            P_OfflineMemberPay p = new P_OfflineMemberPay();

            // The payback form opens only for an "M" net pay with a non-empty netpay and a loaded
            // member; otherwise 0 is returned.
            if (netPayInfo.paytype == "M" && netPayInfo.netpay != "")
            {
                if (member == null)
                {
                    return card_PayAmt;
                }

                frm_card_payback frmBaseDialog2 = new frm_card_payback();
                frmBaseDialog2.strCardNo_Out = member.CardNo;
                // Passes the member card number and its converted number from
                // ZaldaRaApiHelper.getPetCnNo to the form.
                frmBaseDialog2.strPET_CardNo_CN_Out = ZaldaRaApiHelper.getPetCnNo(member.CardNo);

                frmBaseDialog2.StartPosition = FormStartPosition.CenterScreen;
                frmBaseDialog2.TopMost = true;
                frmBaseDialog2.WindowState = FormWindowState.Normal;
                frmBaseDialog2.Location = new System.Drawing.Point(280, 230);

                // ShowDialog is modal and returns only after the form closes; the amount entered
                // there is then returned.
                frmBaseDialog2.ShowDialog();
                card_PayAmt = frmBaseDialog2.PayAmt;
            }


            return card_PayAmt;
        }

    }
}
