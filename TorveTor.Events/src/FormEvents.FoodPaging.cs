/*
 * Two Ajax handlers for the ordering page, each returning a ServiceResult serialized to JSON.
 * GetFoodInfosoPaging loads one page of dishes for a category, batch-fetches disable status,
 * pictures and special prices for that page's food numbers, and merges them onto each item; with
 * isSuccess it also sums the quantities already ordered. Takeaway requests share the _quickFlowNo
 * field across calls, so the first one fixes the flow used by later ones. GetFoodSuitExtFoods
 * returns the dishes that can replace a set-meal item, priced by their change amount. When the POS
 * HkSvrFlag is "Y", both use the "Secondary" keyed registration for the disable-status and
 * flow-header services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Newtonsoft.Json;
using WebUI.Core.Mvc;
using Newtonsoft.Json.Linq;
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Events
{
    /// <summary>
    /// Ajax handlers for the ordering page.
    /// </summary>
    public partial class FormEvents
    {

        /// <summary>
        /// 分页查询菜品
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="catNO"></param>
        /// <param name="isBcat"></param>
        /// <param name="isSuccess">畅销广告</param>
        /// <param name="isFastFood">外卖打包</param>
        /// <returns></returns>
        [Invoke(Invoke.Ajax)]
        public string GetFoodInfosoPaging(int pageIndex, string catNO, bool isBcat, bool isSuccess = true,
            bool isFastFood = false)
        {
            // Stays null unless the flag is "Y", so keyed lookups then use the null key.
            string hkSecondaryServices = null;//二级服务
            if (ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y")
            {
                hkSecondaryServices = "Secondary";//如果是二级服务器
            }

            ServiceResult<Page<FoodInfo>> serviceResult = new ServiceResult<Page<FoodInfo>>()
            { IsSucceed = true };//返回结果

            // Page size is fixed at 30, and catNO is sent as the query string together with
            // isBcat.
            Page<FoodInfo> Foodpage = ServiceBase.StaticGetService<IFoodFenviZa>()
                .GetFoodInfoPagingByCatNo(new QueryParams()
                {
                    QueryString = catNO,
                    Index = pageIndex,
                    Size = 30,
                    isBcat = isBcat
                });//查询菜品信息

            // Only this page's numbers are collected, so each batched lookup below asks for at
            // most 30 dishes.
            var foodNos = Foodpage.Items.Select(p => p.FoodNo).ToArray();//菜品编号

            List<FoodDisable> foodDisables = ServiceBase.StaticGetServiceByKey<IFoodDisableService>(hkSecondaryServices)
                .GetFoodDisablesByFoodNos(foodNos);//查询菜品状态

            List<PosFoodPicDef> foodpics = ServiceBase.StaticGetService<IPosFoodPicDefService>()
                .GetPosFoodPicDefByNos(foodNos);//查询菜品图片信息

            // Current time and date are passed as culture-formatted short strings.
            List<SpPrice> spPrices = ServiceBase.StaticGetService<ISpPriceService>()
                .GetPriceByFoodNos(foodNos.ToList(), DateTime.Now.ToShortTimeString().ToString(),
                    DateTime.Now.ToShortDateString().ToString());//查询菜品是否有特价
            // Starts as the desk's flow and is null when no desk is set; the takeaway branch below
            // replaces it.
            var flowNo = _currentPosDeskInfo?.TranFlowno;

            List<PosTranFlowHD> quickPosTranFlowHD = new List<PosTranFlowHD>();//获取外卖订单
            if (isFastFood)
            {
                quickPosTranFlowHD = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(hkSecondaryServices)
                    .GetPosTranFlowHDByQuickFlag();
                // On the first takeaway call, the first existing quick-flag header's FlowNo is
                // used, or a fresh number from GetTranFlowNo if there are none; the result is
                // cached in _quickFlowNo for later calls.
                if (_quickFlowNo == null)
                {
                    string excNo = quickPosTranFlowHD.Count == 0
                        ? ServiceBase.StaticGetService<IBasicFenviZa>()
                            .GetTranFlowNo()
                        : quickPosTranFlowHD.FirstOrDefault().FlowNo;
                    var no = excNo;
                    flowNo = excNo;
                    _quickFlowNo = no;
                }
                else
                {
                    flowNo = _quickFlowNo;
                }
            }


            // Both branches merge the same data; only this one also fills FoodCount.
            if (isSuccess)
            {
                Foodpage.Items.ForEach(p =>
                {
                    if (!isFastFood)
                    {
                        // Sums SaleQty over the loaded flow lines for this desk's flow and dish;
                        // nulls are skipped and GetValueOrDefault gives 0 when nothing matches.
                        p.FoodCount = _posTranFlowHDs.Where(m => m.FlowNo == _currentPosDeskInfo.TranFlowno &&
                                                                 m.PluNo == p.FoodNo).Sum(m => m.SaleQty).GetValueOrDefault();//菜品数量
                    }
                    else
                    {
                        // Takeaway counts come from the quick-flag headers, matched on the chosen
                        // flowNo.
                        p.FoodCount =
                            quickPosTranFlowHD.Where(m => m.FlowNo == flowNo && m.PluNo == p.FoodNo).Sum(m => m.SaleQty)
                                .GetValueOrDefault();//菜品数量
                    }
                    // Takes the first matching record, or null when the dish has none.
                    p.FoodDisable = foodDisables.Where(m => m.FoodNo == p.FoodNo).FirstOrDefault();//菜品状态
                    var picinfo = foodpics.Where(m => m.Foodno == p.FoodNo).FirstOrDefault();
                    //菜品定价
                    var price = spPrices.Where(m => m.ProductNo == p.FoodNo).FirstOrDefault();
                    // SpType is only overwritten when a special price exists; otherwise the loaded
                    // value stays.
                    if (price != null)
                    {
                        p.SpType = price.SpType;
                    }

                    if (picinfo != null)
                    {
                        // Keeps the file name after the last "/" and swaps "B-" for "S-", so
                        // PicPath "x/B-12.jpg" with PicCrc "ab" gives "../{BasePath}/ab/S-12.jpg";
                        // with no "/", LastIndexOf returns -1 and the whole path is kept.
                        p.PicPath = $"../{CalraRel.Core.Common.FileProvider.BasePath}/{picinfo.PicCrc}/{picinfo.PicPath.Substring(picinfo.PicPath.LastIndexOf("/") + 1).Replace("B-", "S-")}";
                    }
                });
            }
            else
            {
                // Same merge as above but leaves FoodCount as loaded.
                Foodpage.Items.ForEach(p =>
                {
                    p.FoodDisable = foodDisables.Where(m => m.FoodNo == p.FoodNo).FirstOrDefault();//菜品状态
                    var picinfo = foodpics.Where(m => m.Foodno == p.FoodNo).FirstOrDefault();
                    var price = spPrices.Where(m => m.ProductNo == p.FoodNo).FirstOrDefault();
                    if (price != null)
                    {
                        p.SpType = price.SpType;
                    }
                    if (picinfo != null)
                    {
                        p.PicPath = $"../{CalraRel.Core.Common.FileProvider.BasePath}/{picinfo.PicCrc}/{picinfo.PicPath.Substring(picinfo.PicPath.LastIndexOf("/") + 1).Replace("B-", "S-")}";
                    }
                });
            }
            // The same page object that was mutated above is returned.
            serviceResult.Entity = Foodpage;
            return JsonConvert.SerializeObject(serviceResult);
        }

        /// <summary>
        /// 获取套餐裡的菜品，可进行替换的菜品
        /// </summary>
        /// <param name="suitNo"></param>
        /// <param name="foodNo"></param>
        /// <returns></returns>
        [Invoke(Invoke.Ajax)]
        public string GetFoodSuitExtFoods(string suitNo, string foodNo)
        {
            string hkSecondaryServices = null;//二级服务
            if (ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y")
            {
                hkSecondaryServices = "Secondary";//如果是二级服务器
            }

            ServiceResult<List<FoodInfo>> serviceResult = new ServiceResult<List<FoodInfo>>()
            { IsSucceed = true };
            // Loads every member of the set meal plus the replacement rows for this suit and dish.
            List<FoodSuit> foodSuits = ServiceBase.StaticGetService<IFoodSuitService>().GetFoodSuitsBySuitNo(suitNo);
            List<FoodSuitExt> foodSuitExts = ServiceBase.StaticGetService<IFoodSuitExtService>()
                .GetFoodSuitExts(suitNo, foodNo);
            // The member being replaced is the first suit entry whose FoodNo appears among the
            // replacement rows' FoodNo.
            FoodSuit foodSuit =
                foodSuits.Where(p => foodSuitExts.Select(m => m.FoodNo).Contains(p.FoodNo)).FirstOrDefault();
            if (foodSuit != null)
            {
                // The list holds every replacement dish plus the original member, so both come
                // back to the client.
                List<string> foodNos = foodSuitExts.Select(p => p.ChangeFoodNo).ToList();
                foodNos.Add(foodSuit.FoodNo);
                var defFoodno = foodSuitExts.Select(p => p.FoodNo).FirstOrDefault();
                List<FoodInfo> foodInfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(foodNos);
                List<FoodDisable> foodDisables = ServiceBase.StaticGetServiceByKey<IFoodDisableService>(hkSecondaryServices).GetFoodDisablesByFoodNos(foodInfos.Select(p => p.FoodNo).ToArray()); ;//查询菜品状态
                if (defFoodno != null)
                {
                    foodNos.Add(defFoodno);
                }
                // Entity holds the same list, so the price and status changes made below are
                // included; if no member matched, Entity stays unset while IsSucceed is still
                // true.
                serviceResult.Entity = foodInfos;
                foodInfos.ForEach(p =>
                {
                    p.FoodDisable = foodDisables.Where(m => m.FoodNo == p.FoodNo).FirstOrDefault();//菜品状态
                    // Replacement dishes get their ChangeAmt as price; the original member has no
                    // matching row, so the null from FirstOrDefault becomes 0.
                    p.SalePrice1 = foodSuitExts.Where(m => m.ChangeFoodNo == p.FoodNo).Select(m => m.ChangeAmt)
                        .FirstOrDefault().GetValueOrDefault();
                });
            }
            // Serialized with Newtonsoft's default settings.
            return JsonConvert.SerializeObject(serviceResult);
        }
    }
}
