/*
 * Turns held order rows (PosTranPayHD and PosTranFlowHD) into PosTranPay and PosTranflow records,
 * filling in desk details, shift flow number, flow number and an accounting date. Both converters
 * call GetAccDate for each record they build, and GetAccDate asks the shift and payment services
 * every time. ConvertPosTranPays makes its own flow number through its out parameter, while
 * ConvertPosTranflows takes the flow and shift numbers from its caller. GetMD5 and PlaySound are
 * separate helpers with no shared state.
 */
using Newtonsoft.Json.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using SocketClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace TorveTor.Modules.ThirdAssistant.Domain
{
    public partial class WxOrderSendService : IWxOrderSendService
    {
        /// <summary>
        /// Builds at most one extra payment line for the table, never one per input row. The
        /// returned list is empty unless the guard below holds. flowNo is always assigned: it is
        /// tranflowNo when one is passed, otherwise a fresh number from IBasicFenviZa.
        /// </summary>
        private List<PosTranPay> ConvertPosTranPays(List<PosTranPayHD> posTranPayHDs, List<PosTranFlowHD> posTranflowhds, out string flowNo, User user, PosDeskInfo deskInfo,string tranflowNo = null)
        {
            try
            {
                var posTranFlows = new List<PosTranPay>();

                // The order total comes from the line rows whose FlowNo matches the first row's
                // FlowNo; an empty list passes a null flow number.
                var total = GetOrderTotal(posTranflowhds, posTranflowhds.FirstOrDefault()?.FlowNo);
                var index = 0;
                // The shift number is read once here and stamped on the pay line as ShiftFlowNo.
                var shiftNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();

                var giveAmt = posTranflowhds.Where(p => p.SellWay == "C").Sum(p => (p.SaleQty * p.UnitPrice));

                var posPayhd = posTranPayHDs.Where(p => p.Flowno != "").FirstOrDefault();
                // Both variables start as the caller's tranflowNo; the out parameter must be set
                // on every path, including the null case below.
                string flowNo1 = flowNo = tranflowNo;
                if (tranflowNo == null)
                {
                    flowNo1 = flowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetFlowNo();
                }

                var member = posTranPayHDs.Where(p => p.SellWay == "A" && !string.IsNullOrEmpty(p.VipNo)).FirstOrDefault() ?? new PosTranPayHD();

                var discount = posTranPayHDs.Where(p => !String.IsNullOrEmpty(p.DiscStr)).FirstOrDefault();

                posTranPayHDs = posTranPayHDs.ToList();

                decimal amt = 0;

                // If SaleAmt does not parse, TryParse leaves saleAmt1 at 0, and the whole "A"
                // payment total becomes PayAmt.
                decimal.TryParse(total.SaleAmt, out decimal saleAmt1);

                var spAmt = posTranPayHDs.Where(p => p.SellWay == "A" && p.SpDiscAmt > 0 && p.DiscStrCn != null).FirstOrDefault()?.SpDiscAmt;

                posTranPayHDs.ForEach(p =>
                {
                    if (p.PayWay == "V")
                    {
                        flowNo1 = p.Flowno;

                    }
                });
                // Only rows with SellWay "A" feed the extra line; payTotal is their summed PayAmt.
                var shopPhdList = posTranPayHDs.Where(p => p.SellWay == "A").ToList();
                decimal payTotal = shopPhdList.Sum(p => p.PayAmt);
                // amt stays 0 (as in FormEvents' ConvertPosTranPays), so the line is added once the
                // "A" payments sum to more than 0.
                if (payTotal > amt)
                {
                    // The first "A" row gives the account, payment way, trade number, operator and
                    // remark fields copied below.
                    var posph = shopPhdList.FirstOrDefault();

                    // The new line always has SellWay "D", and zero SaleQty, GrosalAmt and
                    // SaleAmt. PayAmt is the "A" total minus the order SaleAmt: payments of 120
                    // and 30 against a SaleAmt of "130" give 20. Itemseq is always 1, because only
                    // one line is added.
                    posTranFlows.Add(new PosTranPay
                    {
                        Account = posph.Account,
                        ADiscAuthId = posph.ADiscAuthId,
                        AfterDiscAmt = posph.AfterDiscAmt,
                        CoinNo = posph.CoinNo,
                        CoinRate = posph.CoinRate,
                        SaleQty = 0,
                        GrosalAmt = 0,
                        PrePayFlag = "N",
                        AccDate = GetAccDate().ToString("yyyy-MM-dd"),
                        DeskNo = deskInfo?.DeskNo,
                        CustWoManNumber = deskInfo?.CustWoManNumber,
                        CustChildNumber = deskInfo?.CustChildNumber,
                        CustManNumber = deskInfo?.CustManNumber,
                        CustNumber = deskInfo?.CustNumber,
                        CustType = deskInfo?.CustType,
                        DeskProperty = deskInfo?.DeskProperty,
                        DeskRemark = deskInfo?.DeskRemark,
                        DiscStr = "",
                        DiscStrCn = posph.DiscStrCn ?? "",
                        SaleAmt = 0,
                        Flowno = flowNo,
                        ShiftFlowNo = shiftNo,
                        IsInRoom = "Y",
                        IsDirectDisc = posph.IsDirectDisc,
                        OpenDeskDate = deskInfo?.OpenDeskTime,
                        OutTradeNo = posph.OutTradeNo,
                        OperDate = posph.OperDate,
                        OperId = posph.OperId ?? user?.UserName ?? "wxUser",
                        PayWay = posph.PayWay,
                        Itemseq = ++index,
                        UploadFlag = "N",
                        PayAmt = payTotal - saleAmt1,
                        PaiHao = total.Paihao,
                        RoomNo = deskInfo?.RoomNo,
                        Remark = posph.Remark,
                        SaleMan = deskInfo?.SalesMan,
                        SpDiscAmt = posph.SpDiscAmt ?? 0,
                        VoucherNo = posph.VoucherNo,
                        WarehouseID = posph.WarehouseID,
                        SellWay = "D",
                        TId = posph.TId,
                    });
                }

                // If no "A" row pays more than 0, the list comes back empty.
                return posTranFlows;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Builds one PosTranflow for each input row, in input order, all sharing the given flow
        /// and shift numbers. Itemseq runs 1, 2, 3 and so on. FoodType becomes "D" when it is empty
        /// or one of M, B, H, K, Z or C; any other value is kept. FoodWareID falls back to the
        /// desk's warehouse. OperId falls back to the user name, then to "wxUser". BeforeDiscAmt
        /// copies SalePrice, and SpDiscAmt, SpDiscType and DiscStrCn come from SpPriceAmt,
        /// GetSpType and DiscStrExt. An empty input gives an empty list.
        /// </summary>
        private List<PosTranflow> ConvertPosTranflows(List<PosTranFlowHD> posTranflowhds, string flowNo, string shiftNo, User user, PosDeskInfo deskInfo)
        {
            var posTranFlows = new List<PosTranflow>();
            var index = 0;
            posTranflowhds.ForEach(p =>
            {
                // Every row gets a fixed stock rate of 100 and a stock price of 0.
                var stockRate = 100;
                posTranFlows.Add(new PosTranflow()
                {
                    Account = p.Account,
                    BCatno = p.BcatNo,
                    Deskno = deskInfo?.DeskNo,
                    DiscAmt = p.DiscAmt ?? 0,
                    Flowno = flowNo,
                    ShiftFlowno = shiftNo,
                    DCMan = user?.UserName,
                    FoodType = (string.IsNullOrEmpty(p.FoodType) || p.FoodType == "M" || p.FoodType == "B" || p.FoodType == "H" ||
                    p.FoodType == "K" || p.FoodType == "Z" || p.FoodType == "C" ? "D" : p.FoodType),
                    FoodWareID = p.FoodWareID ?? deskInfo?.WarehouseId,
                    TCStr = "|0|0.00|0|0.00|0|0.00|NN|0.00|0.00|0.00|0.00|",
                    StockRate = stockRate,
                    Itemseq = ++index,
                    StockPrice = 0.00m,
                    IsDirectDisc = "N",
                    Itemsize = p.Itemsize,
                    AccDate = GetAccDate().ToString("yyyy-MM-dd"),
                    OpenDeskDate = deskInfo?.OpenDeskTime,
                    operDate = p.OperDate,
                    OperId = p.OperId ?? user?.UserName ?? "wxUser",
                    orgUnitPrice = p.OrgUnitPrice,
                    OrgSuitDetail = p.OrgSuitDetail,
                    Pluno = p.PluNo,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SalePrice = p.SalePrice,
                    BeforeDiscAmt = p.SalePrice,
                    Uploadflag = "N",
                    SaleQty = p.SaleQty,
                    SCatno = p.ScatNo,
                    SellWay = p.SellWay,
                    DiscStr = p.DiscStr ?? "",
                    SpMemberPrice = p.SpMemberPrice,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TId = p.TId,
                    TXMan = p.TXMan,
                    UnitPrice = p.UnitPrice,
                    WarehouseID = p.WarehouseID,
                    SpDiscAmt = p.SpPriceAmt,
                    SpDiscType = p.GetSpType,
                    DiscStrCn = p.DiscStrExt
                });
            });

            return posTranFlows;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the input with MD5 and returns the 16-byte digest as 32
        /// lowercase hex characters. The bytes are written as uppercase "X2" pairs, then lowered,
        /// so 0xAB becomes "ab". A null input makes GetBytes throw; the catch below then returns
        /// null.
        /// </summary>
        private string GetMD5(string encypStr)
        {
            try
            {
                //创建MD5类的实例，通过实例调用对象
                MD5 md5 = MD5.Create();
                //将要加密字符串转换为字节数组
                byte[] byteOld = Encoding.UTF8.GetBytes(encypStr);
                //调用加密方法
                byte[] byteNew = md5.ComputeHash(byteOld);
                StringBuilder sb = new StringBuilder();
                foreach (byte b in byteNew)
                {
                    //将字节转换成16进制表示的字符串
                    sb.Append(b.ToString("X2"));
                }
                //将加密结果返回
                return sb.ToString().ToLower(); ;
            }
            catch (Exception ex)
            {
                // Any failure is only written to standard error, so callers must handle a null
                // result.
                Console.Error.WriteLine(ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Returns the current time, unless IsShift reports false for the current shift flow
        /// number. In that case it uses the OperDate of that shift's first payment with SellWay
        /// "O", or the current time if there is no such payment or its OperDate is null.
        /// </summary>
        private DateTime GetAccDate()
        {
            string shiftNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            DateTime accDate = DateTime.Now;
            if (!ServiceBase.StaticGetService<IPosTranpayService>().IsShift(shiftNo))
            {
                // Only the first matching "O" payment counts; any others in the shift are ignored.
                var tp = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(shiftNo).Where(p => p.SellWay == "O").FirstOrDefault();
                if (tp == null)
                {
                    return DateTime.Now;
                }
                accDate = tp.OperDate ?? DateTime.Now;
            }
            return accDate;
        }

        /// <summary>
        /// Plays a sound file whose path is the application base directory plus baseSoundPath
        /// formatted with fileName.
        /// </summary>
        private void PlaySound(string fileName)
        {
            using (System.Media.SoundPlayer player = new System.Media.SoundPlayer())
            {
                try
                {
                    player.SoundLocation = AppDomain.CurrentDomain.BaseDirectory + string.Format(baseSoundPath, fileName);
                    // Load reads the file synchronously, so a missing or unreadable file throws
                    // here, before Play.
                    player.Load();
                    player.Play();
                }
                catch (Exception ex)
                {
                    // The exception reaches the caller; the using block still disposes the player.
                    throw ex;

                }
            }
        }
    }
}
