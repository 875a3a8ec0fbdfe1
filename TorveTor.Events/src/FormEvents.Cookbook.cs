/*
 * Builds the order lines for a set meal's component dishes, optionally swapping one dish for a
 * chosen replacement, and saves them under one flow number or under each number in
 * _multipleTranflowNos. The dishes' availability is then reduced through the same service channel.
 * A second helper rounds an amount according to the "RoundOption" POS parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using CalraRel.Core.Common.Extensions;
using Newtonsoft.Json;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        #region 点餐
        /// <summary>
        /// 将指定套餐品项添加到点餐单中
        /// </summary>
        /// <param name="suitNo"></param>
        /// <returns></returns>
        private ServiceResult AddPackageDetail(string suitNo, string flowNo, string quickFlag, string changeFoodNo = null)
        {
            // The result reports whether the order lines were saved, and an optional message.
            ServiceResult<bool> serviceResult = new ServiceResult<bool>
            {
                IsSucceed = true
            };

            bool isBol = false;
            PosInfo posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            // When HkSvrFlag is "Y", the order and availability services are resolved under the
            // "Secondary" key; otherwise the key is null.
            string channel = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;

            List<FoodSuit> foodSuits = ServiceBase.StaticGetService<IFoodSuitService>().GetFoodSuitsBySuitNo(suitNo);
            // Dishes flagged ForceChange are left out here, so a replacement can take their place.
            List<string> foodNos = foodSuits.Where(p => p.ForceChange != "Y").Select(p => p.FoodNo).ToList();

            // The number of ForceChange rows decides whether substitution is attempted.
            int count = foodSuits.Where(p => p.ForceChange == "Y").Count();

            FoodSuitExt foodSuitExt = null;

            // With two or more ForceChange rows, no substitution is done: every dish of the set is
            // used and a message is set that stays on the result even when the save succeeds.
            if (count > 1)
            {
                serviceResult.Message = "当前品项没有设置可替换的商品";
                foodNos = foodSuits.Select(p => p.FoodNo).ToList();
            }
            else
            {
                if (!string.IsNullOrEmpty(changeFoodNo))//设置的有替代商品
                {
                    // The replacement is added to the non-forced dishes, so the forced dishes
                    // themselves are not loaded.
                    foodNos.Add(changeFoodNo);
                    foodSuitExt = ServiceBase.StaticGetService<IFoodSuitExtService>().
                        GetFoodSuitExts(suitNo, changeFoodNo).
                        Where(p => p.ChangeFoodNo == changeFoodNo).
                        FirstOrDefault();
                    if (foodSuitExt != null)
                    {
                        // Renaming the matching set row to the replacement number lets the join
                        // below find the replacement and use that row's quantity and order.
                        foodSuits.Where(p => p.FoodNo == foodSuitExt.FoodNo).FirstOrDefault().FoodNo = changeFoodNo;
                    }
                }
                else
                {
                    // Without a replacement, every dish of the set is loaded, including any forced
                    // one.
                    foodNos = foodSuits.Select(p => p.FoodNo).ToList();
                }
            }

            List<FoodInfo> foodInfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(foodNos);

            List<FoodSCat> foodSCats = ServiceBase.StaticGetService<IFoodSCatService>().
               GetFoodSCatByNos(foodInfos.Select(p => p.CatNo).ToList());

            List<PosTranFlowHD> flowHDs = new List<PosTranFlowHD>();

            // The join keeps only dishes that have a set row and orders them by FIndex, highest
            // first. For example, FIndex values 1, 2 and 3 give the order 3, 2, 1.
            foodInfos = foodInfos.Join(foodSuits, q => q.FoodNo, m => m.FoodNo, (q, m) => new { q, m }).OrderByDescending(a => a.m.FIndex).Select(a => a.q).ToList();

            foodInfos.ForEach(foodInfo =>
            {
                // index is declared inside the loop, so DetailDefaultQty is 1 on every line.
                int index = 1;
                FoodSuit foodSuit = foodSuits.Where(p => p.FoodNo == foodInfo.FoodNo).FirstOrDefault();

                //foodSuit设置的替代 有可能是一样商品编号
                if (foodSuit == null)
                    foodSuit = foodSuits.Where(p => p.ForceChange == "Y").FirstOrDefault();

                FoodSCat foodSCat = foodSCats.Where(p => p.SCatNo == foodInfo.CatNo).FirstOrDefault();

                // A missing FoodQty counts as one portion.
                decimal suitQty = foodSuit.FoodQty == null ? 1 : foodSuit.FoodQty.GetValueOrDefault();
                decimal saleAmt = 0;

                // Only the replacement dish carries a price, taken from ChangeAmt, with null
                // treated as 0. Every other line is priced 0.
                if (foodSuitExt != null && foodSuitExt.ChangeFoodNo == foodInfo.FoodNo)
                {
                    saleAmt = foodSuitExt.ChangeAmt == null ? 0 : foodSuitExt.ChangeAmt.GetValueOrDefault();
                }

                // Sale, unit and original prices all take saleAmt, which is not multiplied by the
                // quantity. For example, ChangeAmt 3.00 with FoodQty 2 gives SaleAmt 3.00. The
                // unit name falls back to "" when _units has no match.
                flowHDs.Add(new PosTranFlowHD()
                {
                    Account = foodInfo.Account,
                    CanSellDay = foodInfo.CanSellDay,
                    ChangePxFlag = foodInfo.ChangepxFlag,
                    DiscFlag = foodInfo.DiscFlag,
                    FlagGroup = foodInfo.FlagGroup,
                    FlowNo = flowNo,
                    FoodType = "M",
                    Itemsize = foodInfo.ItemSize,
                    OperId = LoginUser.UserName,
                    FoodWareID = string.IsNullOrEmpty(foodInfo.WarehouseID) ? _wareHouse.WareHouseID : foodInfo.WarehouseID,
                    MemberPrice = foodInfo.MemberPrice,
                    PluName = foodInfo.FoodName,
                    PluNo = foodInfo.FoodNo,
                    InUse = "Y",
                    Posno = posInfo.PosNo,
                    OperDate = DateTime.Now,
                    PrintFlag = foodInfo.PrintFlag,
                    PrintKitAndKC = foodInfo.PrintKitAndKC,
                    PrintName = foodInfo.PrinterName,
                    UnitName = _units.Where(p => p.Unitno == foodInfo.UnitNo).Select(p => p.Unitname).FirstOrDefault() ?? "",
                    PrintNameBK = foodInfo.PrinterNameExt1,
                    PrintNameKC = foodInfo.PrinterNameExt2,
                    SalePrice = saleAmt,
                    SuitNo = suitNo,
                    SaleQty = suitQty,
                    SaleMan = LoginUser.UserName,
                    DCMan = LoginUser.UserName,
                    OrgPrice = saleAmt,
                    OrgUnitPrice = saleAmt,
                    SaleAmt = saleAmt,
                    SellWay = "A",
                    UnitPrice = saleAmt,
                    DetailDefaultQty = index,
                    QuickFlag = quickFlag,
                    BcatNo = foodSCat?.BCatNo,
                    ScatNo = foodSCat?.SCatNo,
                    WarehouseID = _wareHouse.WareHouseID
                });
            });

            // When _multipleTranflowNos is set, the flowNo argument is overwritten by each table
            // number. An empty list saves nothing, returns false, and still calls ModifySingleQty
            // with a quantity of 0.
            if (_multipleTranflowNos != null)
            {
                // The same line objects are saved once per table, with FlowNo rewritten before
                // each save. isBol holds only when every save did, and FlowNo is left at the last
                // table number afterwards.
                isBol = _multipleTranflowNos.Count > 0;
                _multipleTranflowNos.ForEach(p =>
                {
                    flowHDs.ForEach(m => m.FlowNo = p);
                    isBol &= ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(channel).AddPosTranFlowHD(flowHDs);
                });
                // Availability is reduced for each dish by its quantity times the number of
                // tables the lines are saved for.
                flowHDs.ForEach(flowHD =>
                {
                    // For example, a dish with SaleQty 2 saved for 3 tables is reduced by 6.
                    ServiceBase.StaticGetServiceByKey<IFoodDisableService>(channel).
                          ModifySingleQty(flowHD.PluNo, flowHD.SaleQty.GetValueOrDefault() * _multipleTranflowNos.Count);
                });
            }
            else
            {
                
                // The lines are saved once, under the flowNo they were built with.
                isBol = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(channel).AddPosTranFlowHD(flowHDs);
                flowHDs.ForEach(flowHD =>
                {
                    // Availability is reduced even when the save returned false.
                    ServiceBase.StaticGetServiceByKey<IFoodDisableService>(channel).
                        ModifySingleQty(flowHD.PluNo, flowHD.SaleQty.GetValueOrDefault());
                });
            }
            // The result reflects only the save outcome; availability updates do not affect it.
            serviceResult.IsSucceed = isBol;
            return serviceResult;
        }
        #endregion

        #region 试算模块
        /// <summary>
        /// 按抹零规则获取商品金额
        /// </summary>
        /// <param name="amt"></param>
        /// <returns></returns>
        private decimal GetFoodRoundAmt(decimal amt)
        {
            decimal amt1 = 0;
            // The rounding rule is read from the "RoundOption" parameter on every call.
            var tsPosInfo = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("RoundOption");
            // A missing parameter or an empty value keeps NotRound, so the amount is returned
            // unchanged. If a non-empty value fails to parse, TryParse leaves v at the enum's
            // default value.
            RoundOptionType v = RoundOptionType.NotRound;
            if (tsPosInfo != null && !string.IsNullOrEmpty(tsPosInfo.ParaValue))
            {
                Enum.TryParse(tsPosInfo.ParaValue, out v);
            }
            switch (v)
            {
                case RoundOptionType.TruncateFen:
                    // The same extension method is called with 2 here and with 1 in the next case.
                    amt1 = amt.ChineseRound2(2);
                    break;
                case RoundOptionType.TruncateJiao:
                    amt1 = amt.ChineseRound2(1);
                    break;
                case RoundOptionType.TruncateCent:
                    amt1 = amt.RemoveCent();
                    break;
                case RoundOptionType.TruncateDime:
                    amt1 = amt.RemoveDime();
                    break;
                case RoundOptionType.RoundUpJiao:
                    amt1 = amt.RoundIntoTen();
                    break;
                case RoundOptionType.UpJiao:
                    amt1 = amt.IntoTen();
                    break;
                // NotRound and any value without a case of its own return the amount as given.
                default:
                    amt1 = amt;
                    break;
            }
            return amt1;
        }
        #endregion
    }
}
