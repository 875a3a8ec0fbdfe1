/*
 * Turns a takeaway order into till ledger rows: item lines in PosTranflow and payment lines in
 * PosTranPay, each in a sale form (SellWay "A") and a refund form (SellWay "B"). The item methods
 * fetch food records in one batch by dish name and their sub-categories by category number. A
 * detail with no name match falls back to a replacement food whose number comes from a setting.
 * The payment methods write one row per payment detail and put the order total and quantity on the
 * first row only. Every row carries the caller's tranFlowNo, the current shift flow number, the
 * _wareHouse account and warehouse, and LoginUser.UserName, and each method saves its rows in one
 * batch call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
namespace TorveTor.Events
{
    public partial class FormEvents
    {
        //新增交易流水账单
        public void AddTranFlow(OrdMaster ordMaster, List<OrdDetail> ordDetails, string tranFlowNo)
        {
            // Foods are fetched once for all detail names and matched back by name in the loop, so
            // a name with several food records resolves to the first one returned.
            List<FoodInfo> foodInfos =
                ServiceBase.StaticGetService<IFoodFenviZa>()
                    .GetFoodInfoByNames(ordDetails.Select(p => p.FoodName).ToList());
            // PValue of this setting is a food number; the food it names is the fallback for
            // details whose name matches no food record.
            ScInfo scInfo = ServiceBase.StaticGetService<IScFenviZa>().GetWmReplacePluNo();
            FoodInfo food = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(scInfo.PValue);
            // Sub-categories are also fetched in one batch, keyed by the CatNo of the matched
            // foods only; the fallback food's category is fetched separately below.
            List<FoodSCat> foodSCats =
                ServiceBase.StaticGetService<IFoodSCatService>()
                    .GetFoodSCatByNos(foodInfos.Select(p => p.CatNo).ToList());
            // food may be null when the setting names no existing food; null is then passed as the
            // category number.
            FoodSCat default1 = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(food?.CatNo);
            //取当前班次流水
            string shiftFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            // These two settings hold the food numbers of the delivery-fee item and the lunch-box
            // item, compared with ordDetail.FoodNo in the loop.
            ScInfo wmRpSellPlu = ServiceBase.StaticGetService<IScFenviZa>().GetWmRpShipPluNo();
            ScInfo scInfoBox = ServiceBase.StaticGetService<IScFenviZa>().GetWmRpBoxPluNo();
            ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(scInfoBox.PValue);
            // Incremented only when a row is actually built, so sequence numbers run 1..n without
            // gaps even when details are dropped.
            int Itemseq = 0;
            List<PosTranflow> posTranflows = new List<PosTranflow>();
            foreach (OrdDetail ordDetail in ordDetails)
            {
                FoodInfo foodInfo = foodInfos.Where(p => p.FoodName == ordDetail.FoodName).FirstOrDefault();
                // For a matched food the sub-category can still be null if no category row has
                // that number. The blank FoodSCat for an unmatched food is replaced at once by the
                // fallback's category.
                FoodSCat foodSCat = foodInfo == null
                    ? new FoodSCat()
                    : foodSCats.Where(p => p.SCatNo == foodInfo?.CatNo).FirstOrDefault();
                // Example: a detail named "X" with no food record is booked under the replacement
                // food's number and name, but keeps its own SalePrice and SaleQty.
                if (foodInfo == null)
                {
                    foodInfo = food;
                    foodSCat = default1;
                }

                //如果是配送费或者餐盒则查库赋值菜品信息
                if ((wmRpSellPlu.PValue == ordDetail.FoodNo) || (scInfoBox.PValue == ordDetail.FoodNo))
                {
                    // Delivery-fee and box lines are reloaded by number and override both the name
                    // match and the fallback. If no food has that number, foodInfo becomes null
                    // and the line is dropped.
                    foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(ordDetail.FoodNo);
                    foodSCat = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(foodInfo?.CatNo);
                }
                // Details that resolve to no food are left out of the ledger without any error.
                if (foodInfo != null)
                {
                    // SaleAmt, UnitPrice, orgUnitPrice and BeforeDiscAmt all take the unit
                    // SalePrice as is, with no multiplication by SaleQty. FoodWareID uses the
                    // food's own warehouse when set and the store's otherwise.
                    PosTranflow posTran = new PosTranflow
                    {
                        Account = _wareHouse.Account ?? 0,
                        //账套
                        Flowno = tranFlowNo,
                        ShiftFlowno = shiftFlowNo,
                        FoodType = foodInfo.FoodType,
                        Itemsize = foodInfo.ItemSize,
                        OperId = LoginUser.UserName,
                        orgUnitPrice = ordDetail.SalePrice,
                        PluName = foodInfo.FoodName,
                        Pluno = foodInfo.FoodNo,
                        operDate = DateTime.Now,
                        AccDate = GetAccDate().ToString("yyyy-MM-dd"),
                        SalePrice = ordDetail.SalePrice,
                        SaleQty = ordDetail.SaleQty,
                        SaleAmt = ordDetail.SalePrice,
                        SellWay = "A",
                        UnitPrice = ordDetail.SalePrice,
                        BCatno = foodSCat?.BCatNo,
                        SCatno = foodSCat?.SCatNo,
                        WarehouseID = _wareHouse.WareHouseID,
                        FoodWareID =
                            string.IsNullOrEmpty(foodInfo.WarehouseID) ? _wareHouse.WareHouseID : foodInfo.WarehouseID,
                        Itemseq = ++Itemseq,
                        BeforeDiscAmt = ordDetail.SalePrice,
                    };
                    //交易账单插入
                    posTranflows.Add(posTran);
                }
            }
            // All item rows go in one call; an order whose details all resolve to no food passes
            // an empty list.
            ServiceBase.StaticGetService<IPosTranflowService>().AddPosTranflow(posTranflows);
        }

        //新增交易支付账单
        public void AddTranPay(OrdMaster ordMaster, List<OrdPayDetail> ordPayDetails, string wmFrom, decimal qty, string tranFlowNo)
        {
            // Amounts are booked in a single currency, so the rate stays 1 for every row.
            int coinRate = 1;
            //取当前班次流水
            string shiftFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            // Declared outside the loop, so a detail whose PayNo matches no case keeps the model
            // chosen for the previous detail, or this fresh instance on the first pass.
            Payment paymentModel = new Payment();
            List<PosTranPay> posTranPays = new List<PosTranPay>();
            // The payment table is read once and searched in memory for each detail.
            List<Payment> payments = ServiceBase.StaticGetService<IPaymentService>().GetPayments();
            int itemSeq = 0;
            foreach (OrdPayDetail ordPayDetail in ordPayDetails)
            {
                decimal gorsalAmt = 0;
                // The total of all payment details is computed on every pass but used only on the
                // first row.
                decimal sumAmt = ordPayDetails.Sum(p => p.PayAmt);
                decimal saleQty = 0;
                // The incoming pay codes are translated to the till's own PayNo values. If no
                // Payment with that PayNo exists, FirstOrDefault leaves paymentModel null, and
                // the line is booked as PayWay "A" with a null name.
                switch (ordPayDetail.PayNo)
                {
                    case "ALI":
                        paymentModel = payments.Where(p => p.PayNo == "A").FirstOrDefault();
                        break;
                    case "WX":
                        paymentModel = payments.Where(p => p.PayNo == "B").FirstOrDefault();
                        break;
                    case "MC":
                        paymentModel = payments.Where(p => p.PayNo == "C").FirstOrDefault();
                        break;
                    case "SCA":
                        paymentModel = payments.Where(p => p.PayNo == "E").FirstOrDefault();
                        break;
                    case "DLB":
                        // DLB, LCSB and LS all map to the first payment with PayNo "F" whose
                        // PayName is one of these four names.
                        paymentModel = payments.Where(p => p.PayNo == "F" && new string[] { "Alipay", "WxPay", "AliBarcode", "WxBarcode" }.Any(c => c == p.PayName) == true).FirstOrDefault();
                        break;
                    case "LCSB":
                        paymentModel = payments.Where(p => p.PayNo == "F" && new string[] { "Alipay", "WxPay", "AliBarcode", "WxBarcode" }.Any(c => c == p.PayName) == true).FirstOrDefault();
                        break;
                    case "LS":
                        paymentModel = payments.Where(p => p.PayNo == "F" && new string[] { "Alipay", "WxPay", "AliBarcode", "WxBarcode" }.Any(c => c == p.PayName) == true).FirstOrDefault();
                        break;
                    case "SCD":
                        paymentModel = payments.Where(p => p.PayNo == "D").FirstOrDefault();
                        break;
                    case "CP":
                        paymentModel = payments.Where(p => p.PayNo == "J").FirstOrDefault();
                        break;
                    case "ELE":
                        paymentModel = payments.Where(p => p.PayNo == "K").FirstOrDefault();
                        break;
                    case "MT":
                        paymentModel = payments.Where(p => p.PayNo == "L").FirstOrDefault();
                        break;
                }
                // itemSeq is still 0 only on the first pass, because it is incremented in the
                // initializer below. Example: payments of 30 and 20 with qty 3 give a first row
                // with GrosalAmt 50 and SaleQty 3, and a second row with 0 and 0.
                if (itemSeq == 0)
                {
                    gorsalAmt = sumAmt;
                    saleQty = qty;
                }
                // OutTradeNo keeps the external trade number and VoucherNo keeps the detail's
                // FlowNo, so each row can be traced back to both.
                PosTranPay posTranPay = new PosTranPay
                {
                    Account = _wareHouse.Account ?? 0,
                    //账套
                    WarehouseID = _wareHouse.WareHouseID,
                    CoinNo = "RMB", //人民币
                    PayAmt = ordPayDetail.PayAmt,
                    PayWay = paymentModel?.PayNo ?? "A",
                    PayWayName = paymentModel?.PayName,
                    SellWay = "A",//正常消费
                    CoinRate = coinRate, // 汇率默认1
                    OperDate = DateTime.Now,
                    IsDirectDisc = "N",
                    SaleQty = saleQty,
                    DiscAmt = 0,
                    GrosalAmt = gorsalAmt,
                    AccDate = GetAccDate().ToString("yyyy-MM-dd"),
                    DiscStr = "",
                    DiscStrCn = "",
                    SaleAmt = ordPayDetail.PayAmt,
                    Flowno = tranFlowNo,
                    CardNo = ordPayDetail.PayCardNo,
                    ShiftFlowNo = shiftFlowNo,
                    IsInRoom = "N",
                    OpenDeskDate = DateTime.Now,
                    OutTradeNo = ordPayDetail.OutFlowNo,
                    OperId = LoginUser.UserName,
                    Itemseq = ++itemSeq,
                    VoucherNo = ordPayDetail.FlowNo,
                    UploadFlag = "N",
                    Remark = ordPayDetail.PayReamrk,
                };
                posTranPays.Add(posTranPay);
            }
            // Every payment row, one per detail, is saved in a single call.
            ServiceBase.StaticGetService<IPosTranpayService>().AddPosTranPay(posTranPays);
        }

        /// <summary>
        /// Refund form of AddTranFlow: it uses the same name match and fallback, but has no
        /// delivery-fee or box override, books SellWay "B" and sets OpenDeskDate to the order's
        /// OrgTime.
        /// </summary>
        public void AddRtnTranFlow(OrdMaster ordMaster, List<OrdDetail> ordDetails, string tranFlowNo)
        {
            List<FoodInfo> foodInfos =
             ServiceBase.StaticGetService<IFoodFenviZa>()
                 .GetFoodInfoByNames(ordDetails.Select(p => p.FoodName).ToList());
            ScInfo scInfo = ServiceBase.StaticGetService<IScFenviZa>().GetWmReplacePluNo();
            FoodInfo food = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(scInfo.PValue);
            List<FoodSCat> foodSCats =
                ServiceBase.StaticGetService<IFoodSCatService>()
                    .GetFoodSCatByNos(foodInfos.Select(p => p.CatNo).ToList());
            FoodSCat default1 = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(food?.CatNo);
            //取当前班次流水
            string shiftFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            int itemSeq = 0;
            List<PosTranflow> posTranflows = new List<PosTranflow>();
            foreach (OrdDetail ordDetail in ordDetails)
            {
                FoodInfo foodInfo = foodInfos.Where(p => p.FoodName == ordDetail.FoodName).FirstOrDefault();
                FoodSCat foodSCat = foodInfo == null
                    ? new FoodSCat()
                    : foodSCats.Where(p => p.SCatNo == foodInfo?.CatNo).FirstOrDefault();
                if (foodInfo == null)
                {
                    foodInfo = food;
                    foodSCat = default1;
                }
                // As in the sale form, details with neither a matched nor a fallback food are left
                // out, and itemSeq skips nothing.
                if (foodInfo != null)
                {
                    PosTranflow posTran = new PosTranflow
                    {
                        Account = _wareHouse.Account ?? 0,
                        //账套
                        Flowno = tranFlowNo,
                        ShiftFlowno = shiftFlowNo,
                        FoodType = foodInfo.FoodType,
                        Itemsize = foodInfo.ItemSize,
                        OperId = LoginUser.UserName,
                        orgUnitPrice = ordDetail.SalePrice,
                        PluName = foodInfo.FoodName,
                        Pluno = foodInfo.FoodNo,
                        operDate = DateTime.Now,
                        AccDate = GetAccDate().ToString("yyyy-MM-dd"),
                        SalePrice = ordDetail.SalePrice,
                        SaleQty = ordDetail.SaleQty,
                        SaleAmt = ordDetail.SalePrice,
                        SellWay = "B",
                        OpenDeskDate = ordMaster.OrgTime,
                        UnitPrice = ordDetail.SalePrice,
                        BCatno = foodSCat?.BCatNo,
                        SCatno = foodSCat?.SCatNo,
                        WarehouseID = _wareHouse.WareHouseID,
                        FoodWareID =
                            string.IsNullOrEmpty(foodInfo.WarehouseID) ? _wareHouse.WareHouseID : foodInfo.WarehouseID,
                        Itemseq = ++itemSeq,
                        BeforeDiscAmt = ordDetail.SalePrice,
                    };
                    //交易账单插入
                    posTranflows.Add(posTran);
                }
            }
            //交易账单插入
            ServiceBase.StaticGetService<IPosTranflowService>().AddPosTranflow(posTranflows);
        }

        /// <summary>
        /// The refund payment ignores each detail's own PayNo; every row is booked under one
        /// platform payment chosen by wmFrom.
        /// </summary>
        public void AddRtnTranPay(OrdMaster ordMaster, List<OrdPayDetail> ordPayDetails, string wmFrom, decimal qty, string tranFlowNo)
        {
            int coinRate = 1;
            //取当前班次流水
            string shiftFlowNo = ServiceBase.StaticGetService<IBasicFenviZa>().GetCurrentShiftFlowNo();
            // For a wmFrom other than "ele" or "meituan", this fresh instance is kept, so PayWay
            // and PayWayName take its default values.
            Payment paymentModel = new Payment();
            List<PosTranPay> posTranPays = new List<PosTranPay>();
            //外卖退款含赠送金额在付款里，所以只查固定值退款
            if (wmFrom == "ele")
            {
                paymentModel = ServiceBase.StaticGetService<IPaymentService>().GetElePayment();
            }
            else if (wmFrom == "meituan")
            {
                paymentModel = ServiceBase.StaticGetService<IPaymentService>().GetMeituanPayment();
            }

            int itemSeq = 0;
            foreach (OrdPayDetail ordPayDetail in ordPayDetails)
            {
                decimal gorsalAmt = 0;
                decimal sumAmt = ordPayDetails.Sum(p => p.PayAmt);
                decimal saleQty = 0;
                // The same first-row rule as the sale form: only the first refund row carries the
                // total and the quantity.
                if (itemSeq == 0)
                {
                    gorsalAmt = sumAmt;
                    saleQty = qty;
                }
                // RtnFlowNo links each refund row to the original sale's TranFlowNo. Unlike the
                // sale rows, CardNo and VoucherNo are not filled.
                PosTranPay posTranPay = new PosTranPay
                {
                    Account = _wareHouse.Account ?? 0,
                    //账套
                    WarehouseID = _wareHouse.WareHouseID,
                    CoinNo = "RMB", //人民币
                    PayAmt = ordPayDetail.PayAmt,
                    PayWay = paymentModel.PayNo,
                    PayWayName = paymentModel.PayName,
                    SellWay = "B",//退货消费
                    CoinRate = coinRate, // 汇率默认1
                    OperDate = DateTime.Now,
                    IsDirectDisc = "N",
                    SaleQty = saleQty,
                    DiscAmt = 0,
                    GrosalAmt = gorsalAmt,
                    AccDate = GetAccDate().ToString("yyyy-MM-dd"),
                    DiscStr = "",
                    DiscStrCn = "",
                    SaleAmt = ordPayDetail.PayAmt,
                    Flowno = tranFlowNo,
                    ShiftFlowNo = shiftFlowNo,
                    IsInRoom = "N",
                    RtnFlowNo = ordMaster.TranFlowNo,
                    OpenDeskDate = ordMaster.OrgTime,
                    OutTradeNo = ordPayDetail.OutFlowNo,
                    OperId = LoginUser.UserName,
                    Itemseq = ++itemSeq,
                    UploadFlag = "N",
                    Remark = ordPayDetail.PayReamrk,
                };
                posTranPays.Add(posTranPay);
            }

            // All refund payment rows are saved in one batch, as in AddTranPay.
            ServiceBase.StaticGetService<IPosTranpayService>().AddPosTranPay(posTranPays);
        }
    }
}
