/*
 * Builds the JSON payloads for the ordering screen: top-level food categories, the sub-categories
 * under one of them, the foods in a sub-category, and the item sizes of a food. Each method wraps
 * its list in a ServiceResult marked as succeeded and serializes it with Json.NET. The category
 * and food methods also stamp each item with the quantity already ordered. That quantity comes
 * from the shared _posTranFlowHDs for the current desk's TranFlowno, or in fast-food mode from
 * quick-flag records fetched from the service. In fast-food mode all three methods share the flow
 * number cached in _quickFlowNo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTor.Core.Common;
using Newtonsoft.Json;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.CookbookOrder;
using CalraRel.Core.Common;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        #region 点单界面，菜单中菜肴列表
        /// <summary>
        /// 点单界面，菜单中菜肴列表（根据小类查询菜肴）
        /// </summary>
        /// <returns></returns>
        public string GetFoodInfos(string catNO, bool isSuccess=true, bool isFastFood=false)
        {
            // When the POS HkSvrFlag is "Y", the disable and transaction services are resolved
            // under the "Secondary" key. Otherwise a null key selects the default registration.
            string serviceKey = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            var result = new ServiceResult<List<FoodInfo>>();
            result.IsSucceed = true;

            var foodInfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByCatNo(catNO);

            // The food numbers are collected once so that the disable, picture and special-price
            // lookups each run as a single batch query instead of one query per food.
            var foodNos = foodInfos.Select(p => p.FoodNo).ToArray();
            var foodDisables = ServiceBase.StaticGetServiceByKey<IFoodDisableService>(serviceKey).GetFoodDisablesByFoodNos(foodNos);
            var foodpics = ServiceBase.StaticGetService<IPosFoodPicDefService>().GetPosFoodPicDefByNos(foodNos);
            // The special-price lookup receives the current time and date as short strings,
            // formatted by the current culture.
            var spPrices = ServiceBase.StaticGetService<ISpPriceService>().GetPriceByFoodNos(foodNos.ToList(), DateTime.Now.ToShortTimeString().ToString(), DateTime.Now.ToShortDateString().ToString());

            // The null-conditional leaves flowNo null when no desk is selected. Only the fast-food
            // branch below overwrites it.
            string flowNo = _currentPosDeskInfo?.TranFlowno;
            List<PosTranFlowHD> posTranFlowHD = new List<PosTranFlowHD>();
            if (isFastFood)
            {
                // Fast-food quantities are read fresh from the service on every call, not from the
                // cached _posTranFlowHDs.
                posTranFlowHD = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByQuickFlag();
                if (_quickFlowNo == null)
                {
                    // With no quick-flag records a new flow number is generated. Otherwise the
                    // first record's FlowNo is reused. The result is cached in _quickFlowNo, so
                    // later calls of any of the three methods reuse it while it stays non-null.
                    string flowNoTmp = posTranFlowHD.Count == 0 ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() : posTranFlowHD.FirstOrDefault().FlowNo;
                    flowNo = flowNoTmp;
                    _quickFlowNo = flowNoTmp;
                }
                else
                {
                    flowNo = _quickFlowNo;
                }
            }

            // When isSuccess is false, the quantity step is skipped and FoodCount keeps whatever
            // the food service returned. Disable, picture and special-type data are still
            // attached.
            if (isSuccess)
            {
                foodInfos.ForEach(p =>
                {
                    if (isFastFood)
                    {
                        // The lines for this food on the flow are summed. For example, SaleQty 1
                        // and 2 give 3, and a food with no lines gets 0.
                        p.FoodCount = posTranFlowHD.Where(m => m.FlowNo == flowNo && m.PluNo == p.FoodNo).Sum(m => m.SaleQty).GetValueOrDefault();
                    }
                    else
                    {
                        p.FoodCount = _posTranFlowHDs.Where(m => m.FlowNo == _currentPosDeskInfo.TranFlowno && m.PluNo == p.FoodNo).Sum(m => m.SaleQty).GetValueOrDefault();
                    }
                    // FirstOrDefault leaves FoodDisable null for foods without a disable record.
                    // If a food has several records, the first one wins.
                    p.FoodDisable = foodDisables.Where(m => m.FoodNo == p.FoodNo).FirstOrDefault();
                    var picModel = foodpics.Where(m => m.Foodno == p.FoodNo).FirstOrDefault();
                    var sp = spPrices.Where(m => m.ProductNo == p.FoodNo).FirstOrDefault();
                    if (sp != null)
                    {
                        p.SpType = sp.SpType;
                    }
                    if (picModel!=null)
                    {
                        // Only the file name after the last "/" is kept, and every "B-" in it
                        // becomes "S-". For example, PicPath "x/B-12.jpg" with PicCrc "ab" gives
                        // "../{BasePath}/ab/S-12.jpg". A path without "/" is used whole, because
                        // LastIndexOf returns -1 and the substring starts at 0.
                        p.PicPath = string.Format("../{0}/{1}/{2}", FileProvider.BasePath, picModel.PicCrc, picModel.PicPath.Substring(picModel.PicPath.LastIndexOf("/") + 1).Replace("B-", "S-"));
                    }
                });
            }
            else
            {
                foodInfos.ForEach(p =>
                {
                    p.FoodDisable = foodDisables.Where(m => m.FoodNo == p.FoodNo).FirstOrDefault();
                    var picModel = foodpics.Where(m => m.Foodno == p.FoodNo).FirstOrDefault();
                    var sp = spPrices.Where(m => m.ProductNo == p.FoodNo).FirstOrDefault();
                    if (sp != null)
                    {
                        p.SpType = sp.SpType;
                    }
                    if (picModel != null)
                    {
                        p.PicPath = string.Format("../{0}/{1}/{2}", FileProvider.BasePath, picModel.PicCrc, picModel.PicPath.Substring(picModel.PicPath.LastIndexOf("/") + 1).Replace("B-", "S-"));
                    }
                });
            }

            // The foods were updated in place, so the serialized list carries the stamped counts,
            // disables, special types and picture paths.
            result.Entity = foodInfos;

            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// 点单界面，菜单大类
        /// </summary>
        /// <returns></returns>
        public string GetFoodBInfos()
        {
            var result = new ServiceResult<List<FoodBCat>>();
            result.IsSucceed = true;

            // Unlike GetFoodBInfos1, this method neither hides categories flagged CanViewFlag "N"
            // nor supports fast-food mode. It always counts from _posTranFlowHDs for the current
            // desk.
            var foodInfos = ServiceBase.StaticGetService<IFoodBCatService>().GetFoodBCats();
            foodInfos.ForEach(p =>
            {
                // Quantities are rounded to two decimals. Math.Round without a mode rounds
                // midpoints to even.
                p.FoodCount = Math.Round(_posTranFlowHDs.Where(m => m.FlowNo == _currentPosDeskInfo.TranFlowno && m.BcatNo == p.BCatNo).Sum(m => m.SaleQty).GetValueOrDefault(), 2);
            });

            result.Entity = foodInfos;
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// 下单-部位集合
        /// </summary>
        /// <returns></returns>
        public string GetFoodItemSizeListByFoodNo(string foodNo)
        {
            var enty = new ServiceResult<List<FoodItemSize>>();
            enty.IsSucceed = true;

            // The size list is returned exactly as the service provides it, with no filtering or
            // quantity stamping.
            var list = ServiceBase.StaticGetService<IFoodItemSizeService>().GetFoodItemSizeListByFoodNo(foodNo);
            enty.Entity = list;

            return JsonConvert.SerializeObject(enty);
        }

        /// <summary>
        /// 点单界面，菜单大类
        /// </summary>
        /// <returns></returns>
        public string GetFoodBInfos1(bool isSuccess=true, bool isFastFood=false)
        {
            string serviceKey = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            var result = new ServiceResult<List<FoodBCat>>();
            result.IsSucceed = true;

            // Only categories whose CanViewFlag is exactly "N" are hidden. A null or any other
            // value stays visible.
            var foodInfos = ServiceBase.StaticGetService<IFoodBCatService>().GetFoodBCats().Where(t => t.CanViewFlag != "N").ToList();

            List<PosTranFlowHD> posTranFlowHD = new List<PosTranFlowHD>();
            string flowNo = _currentPosDeskInfo?.TranFlowno;
            if (isFastFood)
            {
                posTranFlowHD = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByQuickFlag();
                if (_quickFlowNo == null)
                {
                    string flowNoTmp = posTranFlowHD.Count == 0 ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() : posTranFlowHD.FirstOrDefault().FlowNo;
                    flowNo = flowNoTmp;
                    _quickFlowNo = flowNoTmp;
                }
                else
                {
                    flowNo = _quickFlowNo;
                }
            }
            if (isSuccess)
            { 
                foodInfos.ForEach(p =>
                {
                    if (isFastFood)
                    {
                        // Fast-food quantities are matched by the top-level category number BcatNo
                        // on the shared quick flow.
                        p.FoodCount = Math.Round(posTranFlowHD.Where(m => m.FlowNo == flowNo && m.BcatNo == p.BCatNo).Sum(m => m.SaleQty).GetValueOrDefault(),2);
                    }
                    else
                    {
                        p.FoodCount = Math.Round(_posTranFlowHDs.Where(m => m.FlowNo == _currentPosDeskInfo.TranFlowno && m.BcatNo == p.BCatNo).Sum(m => m.SaleQty).GetValueOrDefault(), 2);
                    }
                });
            }

            result.Entity = foodInfos;
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// 点单界面，菜单中菜肴列表（根据大类编号查询小类）
        /// </summary>
        /// <returns></returns>
        public string GetFoodSInfos1(string bcatNo, bool isSuccess=true, bool isFastFood=false)
        {
            string serviceKey = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            var result = new ServiceResult<List<FoodSCat>>();
            result.IsSucceed = true;
            // Sub-categories flagged CanViewFlag "N" are dropped. The Entity is assigned before
            // the counts are set, but it holds the same list, so the updates below still reach the
            // serialized output.
            var foodInfos = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByBcatNos(bcatNo).Where(t => t.CanViewFlag != "N").ToList();
            result.Entity = foodInfos;

            List<PosTranFlowHD> posTranFlowHD = new List<PosTranFlowHD>();
            string flowNo = _currentPosDeskInfo?.TranFlowno;
            if (isFastFood)
            {
                posTranFlowHD = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serviceKey).GetPosTranFlowHDByQuickFlag();
                if (_quickFlowNo == null)
                {
                    string flowNoTmp = posTranFlowHD.Count == 0 ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() : posTranFlowHD.FirstOrDefault().FlowNo;
                    flowNo = flowNoTmp;
                    _quickFlowNo = flowNoTmp;
                }
                else
                {
                    flowNo = _quickFlowNo;
                }
            }
            // When isSuccess is false, FoodCount keeps the value loaded by the sub-category
            // service.
            if (isSuccess)
            {
                foodInfos.ForEach(p =>
                {
                    if (isFastFood)
                    {
                        // Fast-food quantities here are matched by the sub-category number ScatNo
                        // and rounded to two decimals.
                        p.FoodCount = Math.Round(posTranFlowHD.Where(m => m.FlowNo == flowNo && m.ScatNo == p.SCatNo).Sum(m => m.SaleQty).GetValueOrDefault(), 2);
                    }
                    else
                    {
                        p.FoodCount = Math.Round(_posTranFlowHDs.Where(m => m.FlowNo == _currentPosDeskInfo.TranFlowno && m.ScatNo == p.SCatNo).Sum(m => m.SaleQty).GetValueOrDefault(), 2);
                    }
                });
            }

            // Serialization happens only after the counts are stamped, so the JSON reflects them.
            return JsonConvert.SerializeObject(result);
        }
        #endregion
    }
}
