/*
 * Turns the bill's payment rows and order lines into the records the bill is saved as.
 * ConvertPosTranPays builds one payment row for each selected payment, puts the bill-level amounts
 * from GetOrderTotal on the first of them, and adds a change row with SellWay "D" when the "A"
 * payments exceed the sale amount. ConvertPosTranflows maps each order line to a detail row under
 * a bill number and shift number that the caller supplies. GetPayNo picks a barcode payment method
 * from _payments. Rows from both converters read the shared desk state in _currentPosDeskInfo,
 * LoginUser and GetAccDate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalraRel.Core.Common.Pay.Model;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// 把桌帐主表实体类转换为桌帐明细实体类
        /// </summary>
        /// <param name="posTranPayHDs">桌帐主表</param>
        /// <param name="posTranflowhds">订单明细</param>
        /// <param name="flowNo">出参：生成的桌帐结账单号</param>
        private List<PosTranPay> ConvertPosTranPays(List<PosTranPayHD> posTranPayHDs,
            List<PosTranFlowHD> posTranflowhds, out string flowNo, bool isFastFood, string tranflowNo = null)
        {
            // The catch rethrows, so a failure in the service lookups or in Convert.ToDecimal on
            // maLing reaches the caller and no partial list is returned.
            try
            {
                var posTranFlows      = new List<PosTranPay>();
                // total holds string amounts (SaleAmt, ActualSaleAmt, ReductionAmount) that are
                // parsed below, plus maLing, QtyTotal and Paihao, which are copied or converted.
                var total             = GetOrderTotal(isFastFood);
                // index counts the rows as they are added. It gives each row its Itemseq, from 1,
                // and index 1 marks the row that carries the bill's amounts.
                int index             = 0;
                // The shift number is fetched once, so every row, the change row included, carries
                // the same ShiftFlowNo.
                string shiftNo        = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
                // Sums the SellWay "C" lines. Lines whose quantity or price is null add nothing,
                // because Sum over decimal? skips nulls.
                decimal? giveAmt      = posTranflowhds.Where(p => p.SellWay == "C").Sum(p => p.SaleQty * p.UnitPrice);
                var spDiscInfo        = posTranPayHDs.FirstOrDefault(p => p.Flowno != "");
                // flowNo is the out value. A passed tranflowNo is reused, so related rows share
                // one bill number. Otherwise a new number is fetched from the basic info service.
                var flowNo1           = flowNo = tranflowNo == null ? ServiceBase.StaticGetService<IBasicFenviZa>().GetFlowNo():tranflowNo;
                // member is the first "A" row that has a VipNo. If there is none, an empty row
                // stands in, so CardNo and VipNo come out null instead of throwing.
                var member            = posTranPayHDs.Where(p => p.SellWay == "A" && !string.IsNullOrEmpty(p.VipNo)).FirstOrDefault() ?? new PosTranPayHD();
                // discount may stay null. DiscAmt is then left at 0 and DiscStr becomes "".
                var discount          = posTranPayHDs.Where(p => !string.IsNullOrEmpty(p.DiscStr)).FirstOrDefault();
                // The list is copied, so later changes to the list itself do not reach the
                // caller's list. The row objects are still shared.
                posTranPayHDs         = posTranPayHDs.ToList();
                // If SaleAmt is missing or does not parse, saleAmt1 is 0, and the added row's
                // PayAmt becomes the whole paid sum.
                decimal.TryParse(total.SaleAmt, out decimal saleAmt1);
                // spAmt is the special discount of the first "A" row with a positive SpDiscAmt and
                // a non-null DiscStrCn. Every payment row gets it, or 0 when no row matches.
                var spAmt             = posTranPayHDs.FirstOrDefault(p => p.SellWay == "A" && p.SpDiscAmt > 0 && p.DiscStrCn != null)?.SpDiscAmt;
                
                // One payment line per payment (the body as FormEvents.PayStatistics.cs has it): with a given bill number every
                // payment, else the positive ones without a discount string; the first line carries the bill's amounts.
                posTranPayHDs.Where(p => p.PayAmt > 0 && string.IsNullOrEmpty(p.DiscStr) == true || string.IsNullOrEmpty(tranflowNo) == false).ToList().ForEach(p =>
                {
                    index++;
                    // SaleAmt, grosalAmt and DiscAmt stay 0 for every row after the first, so the
                    // bill totals are counted once.
                    decimal SaleAmt = 0;//销售金额=计费金额-抹零金额
                    decimal grosalAmt = 0; //交易毛额:优惠前总金额
                    decimal DiscAmt = 0; //优惠金额
                    // Trace: SaleAmt "103", ActualSaleAmt "100" and maLing 0.5 give SaleAmt 100.5
                    // and grosalAmt 103.
                    if (index == 1)
                    {
                        decimal.TryParse(total.SaleAmt, out SaleAmt);
                        // These are string comparisons. "100" and "100.00" count as different,
                        // which sends the value through the ActualSaleAmt branch.
                        if (total.SaleAmt != total.ActualSaleAmt)
                        {
                            decimal.TryParse(total.ActualSaleAmt, out SaleAmt);
                            // maLing is added back to the actual amount. Convert.ToDecimal throws
                            // if maLing cannot be converted.
                            SaleAmt = SaleAmt + Convert.ToDecimal(total.maLing);
                        }
                        decimal.TryParse(total.SaleAmt, out grosalAmt);
                        // DiscAmt takes the bill's ReductionAmount only when some input row has a
                        // discount string.
                        if (discount != null)
                        {
                            decimal.TryParse(total.ReductionAmount, out DiscAmt);
                        }
                        // The change check below compares against this first-row SaleAmt. If no
                        // payment row is selected, saleAmt1 keeps the value parsed from
                        // total.SaleAmt.
                        saleAmt1 = SaleAmt;
                    }
                    else
                    {
                        // The lambda captures discount and member, so replacing them here affects
                        // every later row. Those rows get an empty DiscStr, a null VipNo and a
                        // null AfterDiscAmt, and CardNo comes only from the payment itself.
                        discount = new PosTranPayHD();
                        member = new PosTranPayHD();
                    }
                    // DeskNo is null for fast food. The other desk fields are copied even then, as
                    // null when no desk is set. GiveAmt, SaleQty and SpDiscAmt repeat on every
                    // row.
                    posTranFlows.Add(new PosTranPay
                    {
                        Account         = p.Account,
                        ADiscAuthId     = p.ADiscAuthId,
                        AfterDiscAmt    = discount?.AfterDiscAmt,
                        CardNo          = p.CardNo ?? member?.CardNo,
                        DiscAmt         = DiscAmt,
                        CoinNo          = p.CoinNo,
                        CoinRate        = p.CoinRate,
                        SaleQty         = total.QtyTotal,
                        PrePayFlag      = "N",
                        GiveAmt         = giveAmt,
                        GrosalAmt       = grosalAmt,
                        AccDate         = GetAccDate().ToString("yyyy-MM-dd"),
                        DeskNo          = isFastFood ? null : _currentPosDeskInfo?.DeskNo,
                        CustWoManNumber = _currentPosDeskInfo?.CustWoManNumber,
                        CustChildNumber = _currentPosDeskInfo?.CustChildNumber,
                        CustManNumber   = _currentPosDeskInfo?.CustManNumber,
                        CustNumber      = _currentPosDeskInfo?.CustNumber,
                        CustType        = _currentPosDeskInfo?.CustType,
                        DeskProperty    = _currentPosDeskInfo?.DeskProperty,
                        DeskRemark      = _currentPosDeskInfo?.DeskRemark,
                        DiscStr         = discount?.DiscStr ?? "",
                        DiscStrCn       = discount?.DiscStrCn ?? "",
                        SaleAmt         = SaleAmt,
                        Flowno          = flowNo1,
                        ShiftFlowNo     = shiftNo,
                        IsInRoom        = "Y",
                        IsDirectDisc    = p.IsDirectDisc,
                        OpenDeskDate    = _currentPosDeskInfo?.OpenDeskTime,
                        OutTradeNo      = p.OutTradeNo,
                        OperDate        = p.OperDate,
                        OperId          = p.OperId ?? LoginUser.UserName,
                        PayWay          = p.PayWay,
                        Itemseq         = index,
                        UploadFlag      = "N",
                        PayAmt          = p.PayAmt,
                        PaiHao          = total.Paihao,
                        RoomNo          = _currentPosDeskInfo?.RoomNo,
                        Remark          = p.Remark,
                        SaleMan         = _currentPosDeskInfo?.SalesMan,
                        SpDiscAmt       = spAmt ?? 0,
                        VipNo           = member?.VipNo,
                        VoucherNo       = p.VoucherNo,
                        WarehouseID     = p.WarehouseID,
                        SellWay         = p.SellWay,
                        TId             = p.TId
                    });
                });
                // This reads all "A" rows of the copied list, including any that the row filter
                // above skipped.
                var data = posTranPayHDs.Where(p => p.SellWay == "A").ToList();
                // i is the total of the "A" payments that the change check compares with the sale
                // amount.
                var i = data.Sum(p => p.PayAmt);
                // A row is added once the "A" payments sum to more than the sale amount minus the
                // total's maLing value: the change.
                if (i > saleAmt1 - Convert.ToDecimal(total.maLing))
                {
                    // The change row copies its account, pay way, operator and the other payment
                    // fields from the first "A" row.
                    var m = data.FirstOrDefault();
                    // At most one row is added, with SellWay "D". Its PayAmt is what the "A"
                    // payments exceed the sale amount by. Paid 120 against a SaleAmt of 100 gives
                    // 20. SaleQty, GrosalAmt and SaleAmt are zero so the row carries only money.
                    posTranFlows.Add(new PosTranPay
                    {
                        Account         = m.Account,
                        ADiscAuthId     = m.ADiscAuthId,
                        AfterDiscAmt    = m.AfterDiscAmt,
                        CoinNo          = m.CoinNo ,
                        CoinRate        = m.CoinRate,
                        SaleQty         = 0,
                        GrosalAmt       = 0,
                        PrePayFlag      = "N",
                        AccDate         = GetAccDate().ToString("yyyy-MM-dd"),
                        DeskNo          = isFastFood ? null : _currentPosDeskInfo?.DeskNo,
                        CustWoManNumber = _currentPosDeskInfo?.CustWoManNumber,
                        CustChildNumber = _currentPosDeskInfo?.CustChildNumber,
                        CustManNumber   = _currentPosDeskInfo?.CustManNumber,
                        CustNumber      = _currentPosDeskInfo?.CustNumber,
                        CustType        = _currentPosDeskInfo?.CustType,
                        DeskProperty    = _currentPosDeskInfo?.DeskProperty,
                        DeskRemark      = _currentPosDeskInfo?.DeskRemark,
                        DiscStr         = "",
                        DiscStrCn       = m.DiscStrCn??"",
                        SaleAmt         = 0,
                        Flowno          = flowNo,
                        ShiftFlowNo     = shiftNo,
                        IsInRoom        = "Y",
                        IsDirectDisc    = m.IsDirectDisc,
                        OpenDeskDate    = _currentPosDeskInfo?.OpenDeskTime,
                        OutTradeNo      = m.OutTradeNo,
                        OperDate        = m.OperDate,
                        OperId          = m.OperId ?? LoginUser.UserName,
                        PayWay          = m.PayWay,
                        Itemseq         = ++index,
                        UploadFlag      = "N",
                        PayAmt          = i - saleAmt1,
                        PaiHao          = total.Paihao,
                        RoomNo          = _currentPosDeskInfo?.RoomNo,
                        Remark          = m.Remark,
                        SaleMan         = _currentPosDeskInfo?.SalesMan,
                        SpDiscAmt       = m.SpDiscAmt ?? 0,
                        VoucherNo       = m.VoucherNo,
                        WarehouseID     = m.WarehouseID,
                        SellWay         = "D",
                        TId             = m.TId
                    });
                }
                // The rows come back in Itemseq order, with the change row last when one was
                // added. The flowNo out value is already set by then.
                return posTranFlows;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Only WeChatPay maps to the WeChat barcode method. Any other provider, including null,
        /// gets the Alipay one. Either lookup returns null when no payment has that NetPay.
        /// </summary>
        private Payment GetPayNo(PayType? payProvider)
        {
            // When several payments share a NetPay code, the first match in _payments is used.
            if (payProvider == PayType.WeChatPay)
                return _payments.Where(p => p.NetPay == "WxBarcode").FirstOrDefault();
            return _payments.Where(p => p.NetPay == "AliBarcode").FirstOrDefault();
        }

        /// <summary>
        /// 将订单实体类转为桌帐明细实体类
        /// </summary>
        private List<PosTranflow> ConvertPosTranflows(List<PosTranFlowHD> posTranflowhds, string flowNo, string shiftNo)
        {
            var posTranFlows = new List<PosTranflow>();
            // index numbers the detail rows from 1, in the sorted order below.
            int index = 0;
            // Newest FlowNo first, then highest Id first, and Itemseq numbers the rows from 1 in
            // that order. Changing the sort renumbers the rows.
            posTranflowhds.OrderByDescending(p => p.FlowNo).ThenByDescending(p => p.Id).ToList().ForEach(p =>
            {
                // Every detail row gets a StockRate of 100 and a StockPrice of zero.
                var scale = 100;
                // Empty FoodType and the codes B, H, K, Z and C are stored as "D". Any other code
                // passes through, so "K" becomes "D" and "T" stays "T". A null DiscAmt becomes 0,
                // a missing FoodWareID falls back to the current warehouse, and BeforeDiscAmt
                // takes the SalePrice. Every row shares the given flowNo and shiftNo and a fixed
                // TCStr.
                posTranFlows.Add(new PosTranflow
                {
                    Account         = p.Account,
                    BCatno          = p.BcatNo,
                    Deskno          = _currentPosDeskInfo?.DeskNo,
                    DiscAmt         = p.DiscAmt ?? 0,
                    Flowno          = flowNo,
                    ShiftFlowno     = shiftNo,
                    DCMan           = LoginUser.UserName,
                    FoodType        = string.IsNullOrEmpty(p.FoodType)  || p.FoodType == "B" || p.FoodType == "H" || p.FoodType == "K" || p.FoodType == "Z" || p.FoodType == "C" ? "D" : p.FoodType,
                    FoodWareID      = p.FoodWareID ?? _wareHouse.WareHouseID,
                    TCStr           = "|0|0.00|0|0.00|0|0.00|NN|0.00|0.00|0.00|0.00|",
                    StockRate       = scale,
                    Itemseq         = ++index,
                    StockPrice      = decimal.Zero,
                    IsDirectDisc    = "N",
                    Itemsize        = p.Itemsize,
                    AccDate         = GetAccDate().ToString("yyyy-MM-dd"),
                    OpenDeskDate    = _currentPosDeskInfo?.OpenDeskTime,
                    operDate        = p.OperDate,
                    OperId          = p.OperId ?? LoginUser.UserName,
                    orgUnitPrice    = p.OrgUnitPrice,
                    OrgSuitDetail   = p.OrgSuitDetail,
                    Pluno           = p.PluNo,
                    SaleAmt         = p.SaleAmt,
                    SaleMan         = p.SaleMan,
                    SalePrice       = p.SalePrice,
                    BeforeDiscAmt   = p.SalePrice,
                    Uploadflag      = "N",
                    SaleQty         = p.SaleQty,
                    SCatno          = p.ScatNo,                                
                    SellWay         = p.SellWay,
                    DiscStr         = p.DiscStr??"",
                    SpMemberPrice   = p.SpMemberPrice,
                    SuitNo          = p.SuitNo,
                    TasteAmt        = p.TasteAmt,
                    TId             = p.TId,
                    TXMan           = p.TXMan,
                    UnitPrice       = p.UnitPrice,
                    WarehouseID     = p.WarehouseID,
                    SpDiscAmt       = p.SpPriceAmt,
                    SpDiscType      = p.GetSpType,
                    DiscStrCn       = p.DiscStrExt,
                    LdRtnQty        = p.ReturnQty
                });
            });
            // One detail row per input line. None are merged or dropped, so an empty input gives
            // an empty list.
            return posTranFlows;
        }
    }
}
