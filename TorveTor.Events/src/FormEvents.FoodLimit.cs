/*
 * Methods that let a calling UI read and change per-item sale-quantity records, sub-category
 * counts, units and member coupons, with every result returned as a JSON-serialized ServiceResult.
 * The quantity-record methods and the fast-food flow lookup get their service by key: "Secondary"
 * when the POS info's HkSvrFlag is "Y", otherwise a null key. Shared state on the partial class
 * links the calls: _currentPosDeskInfo, _posTranFlowHDs, _quickFlowNo and _currentMbInfo. Coupon
 * checking reads the held flow rows and the order total from GetOrderTotal.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Core.System;
using TorveTor.IModuleServices;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using Coupon = TorveTor.IModuleServices.DataSync.Models.Coupon;
using CouponInfo = TorveTor.IModuleServices.DataSync.Models.CouponInfo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;
using TorveTor.DataAccess.CookbookOrder;
using PosPrint;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        public string GetFoodSInfos(bool isSuccess = true, bool isFastFood = false)
        {
            string svrFlag = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            ServiceResult<List<FoodSCat>> result = new ServiceResult<List<FoodSCat>>()
            {
                IsSucceed = true
            };
            // Entity refers to the same list as entitys, so the FoodCount values set below end up
            // in the JSON, because serialization happens last.
            var entitys = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCats();
            result.Entity = entitys;
            List<PosTranFlowHD> fastPosTranFlow = new List<PosTranFlowHD>();
            // The default flow is the current desk's flow number, or null when no desk is set.
            var flowNo = _currentPosDeskInfo?.TranFlowno;
            if (isFastFood)
            {
                fastPosTranFlow = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(svrFlag).GetPosTranFlowHDByQuickFlag();
                // _quickFlowNo is cached across calls. The first fast-food call takes the FlowNo
                // of the first quick-flag flow, or a new one from GetTranFlowNo when there is
                // none. Later calls reuse the cached number, although the flow rows are fetched
                // again every time.
                if (_quickFlowNo == null)
                {
                    var _tempFlowNo = fastPosTranFlow.Count == 0 ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() : fastPosTranFlow.FirstOrDefault().FlowNo;
                    flowNo = _tempFlowNo;
                    _quickFlowNo = _tempFlowNo;
                }
                else
                {
                    flowNo = _quickFlowNo;
                }
            }
            // With isSuccess false, the categories are returned with whatever FoodCount the
            // service gave them.
            if (isSuccess)
            {
                entitys.ForEach(p =>
                {
                    if (!isFastFood)
                    {
                        // Sums SaleQty over the held rows of the desk's flow in this sub-category
                        // and rounds to 2 places; for example, quantities 1.5 and 2.25 give 3.75.
                        p.FoodCount = Math.Round((Decimal)_posTranFlowHDs.Where(m => m.FlowNo == _currentPosDeskInfo.TranFlowno && m.ScatNo == p.SCatNo).Sum(m => m.SaleQty), 2);
                        return;
                    }
                    // Fast-food counts come from the freshly fetched quick-flag rows, filtered by
                    // the cached or new flowNo.
                    p.FoodCount = Math.Round((Decimal)fastPosTranFlow.Where(m => m.FlowNo == flowNo && m.ScatNo == p.SCatNo).Sum(m => m.SaleQty), 2);
                });
            }
            return JsonConvert.SerializeObject(result);
        }

        public string GetUnitByNo(string no)
        {
            ServiceResult<Unit> result = new ServiceResult<Unit>()
            {
                IsSucceed = true
            };
            // IsSucceed stays true even when no unit matches and Entity is null.
            Unit entity = ServiceBase.StaticGetService<IUnitService>().GetUnitByNo(no);
            result.Entity = entity;
            return JsonConvert.SerializeObject(result);
        }

        public string GetFoodDisable()
        {
            string svrFlag = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            ServiceResult<List<FoodDisable>> result = new ServiceResult<List<FoodDisable>>()
            {
                IsSucceed = true
            };
            List<FoodDisable> entitys = ServiceBase.StaticGetServiceByKey<IFoodDisableService>(svrFlag).GetFoodDisables();
            result.Entity = entitys;
            return JsonConvert.SerializeObject(result);
        }

        public string GetFoodDisableByNo(string foodNo)
        {
            string svrFlag = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            ServiceResult<FoodDisable> result = new ServiceResult<FoodDisable>()
            {
                IsSucceed = false
            };
            // Looks up with a one-element array and keeps the first match; Entity is null when the
            // item has no record.
            FoodDisable entity = ServiceBase.StaticGetServiceByKey<IFoodDisableService>(svrFlag).GetFoodDisablesByFoodNos(new string[] { foodNo }).FirstOrDefault();
            result.Entity = entity;
            return JsonConvert.SerializeObject(result);
        }

        public string ModifyFoodDisable(string foodNo, int num)
        {
            string svrFlag = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            ServiceResult result = new ServiceResult();
            result.IsSucceed = false;
            // The outcome is exactly the service's boolean result.
            result.IsSucceed = ServiceBase.StaticGetServiceByKey<IFoodDisableService>(svrFlag).ModifyFoodDisable(foodNo, num);
            return JsonConvert.SerializeObject(result);
        }

        public string RemoveFoodDisable(string foodNo)
        {
            try
            {
                string svrFlag = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
                ServiceResult result = new ServiceResult();
                result.IsSucceed = true;
                // A null or empty foodNo clears every record instead of removing one; any
                // exception is turned into IsSucceed false with its message.
                if (!string.IsNullOrEmpty(foodNo))
                {
                    ServiceBase.StaticGetServiceByKey<IFoodDisableService>(svrFlag).RemoveFoodDisable(foodNo);
                }
                else
                {
                    ServiceBase.StaticGetServiceByKey<IFoodDisableService>(svrFlag).Clear();
                }
                return JsonConvert.SerializeObject(result);
            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject(new ServiceResult
                {
                    IsSucceed = false,
                    Message = ex.Message
                });
            }
        }

        public string AddFoodDisable(string foodNo, int num)
        {
            string svrFlag = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            ServiceResult result = new ServiceResult()
            {
                IsSucceed = false
            };
            FoodInfo foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(foodNo);
            List<FoodDisable> foodDisable = ServiceBase.StaticGetServiceByKey<IFoodDisableService>(svrFlag).GetFoodDisablesByFoodNos(new string[] { foodNo });
            // An unknown foodNo leaves IsSucceed false with no message; an item that already has a
            // record gets a message and is not added again.
            if (foodInfo != null)
            {
                if (foodDisable.Count() > 0)
                {
                    result.Message = string.Format("品项({0})已经存在", foodInfo.FoodName);
                }
                else
                {
                    var unit = ServiceBase.StaticGetService<IUnitService>().GetUnitByNo(foodInfo.UnitNo);
                    // A new record starts with InitQty, LeftQty and AlterQty all equal to num and
                    // SaleQty 0, and is stamped with today's date as yyyy-MM-dd and the logged-in
                    // user.
                    result.IsSucceed = ServiceBase.StaticGetServiceByKey<IFoodDisableService>(svrFlag).AddFoodDisable(new FoodDisable()
                    {
                        AlterQty = num,
                        FoodName = foodInfo.FoodName,
                        FoodNo = foodInfo.FoodNo,
                        InitQty = num,
                        LeftQty = num,
                        OperDate = DateTime.Now.ToString("yyyy-MM-dd"),
                        OperId = LoginUser.UserName,
                        SaleQty = 0,

                        UnitName = unit == null ? foodInfo.UnitNo : unit.Unitname,
                    });
                }
            }
            return JsonConvert.SerializeObject(result);
        }
        public string GetCouponList()
        {
            // Fetches the coupons of the current member; _currentMbInfo must be set before this is
            // called.
            var result = ServiceBase.StaticGetService<IBasicDataPackageService>().GetCouponsListByMbNo(_currentMbInfo.MbNo, 0);
            if (result.Entity != null)
            {
                // A single batch lookup fetches the items for all coupon item numbers; the results
                // are then matched to each coupon in memory.
                var foodInfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(result.Entity.Select(p => p.CouponInfo.cpFoodNo)?.ToList());
                foreach (var entity in result.Entity)
                {
                    var foodInfo = foodInfos.Where(p => p.FoodNo == entity.CouponInfo.cpFoodNo)?.FirstOrDefault(); ;
                    // The item name is filled in only for type "G" coupons whose item was found.
                    if (foodInfo != null&&entity.CouponInfo.cpType=="G")
                    {
                        entity.CouponInfo.cpFoodName = foodInfo.FoodName;
                    }
                    if (entity.CouponInfo.cpType == "D")
                    {
                        // Type "D" coupons get cpDiscountAmt as cpAmt divided by 10; for example,
                        // cpAmt 85 gives 8.5.
                        entity.CouponInfo.cpDiscountAmt = entity.CouponInfo.cpAmt / 10;
                    }
                }
            }
            return JsonConvert.SerializeObject(result);
        }
        public string VerifyCoupon(string jsonData,bool isFastFood =true)
        {

            var result = new ServiceResult { IsSucceed = true};
          // The mix-flag rule is checked across the whole list, but the time, item and amount
          // rules look only at the first coupon; an empty list passes with IsSucceed true.
          var coupons=  JsonConvert.DeserializeObject<List<Coupon>>(jsonData);
            var currCoupons=coupons.FirstOrDefault();
            if (currCoupons != null)
            {
                // Only the time of day is compared, so the date part of the limit strings is
                // ignored. DateTime.Parse throws on a string it cannot read.
                var couponStartTime = DateTime.Parse(currCoupons.CouponInfo.cpLmtStartTime).TimeOfDay;
                var couponEndTime= DateTime.Parse(currCoupons.CouponInfo.cpLmtEndTime).TimeOfDay;
                var nowTime = DateTime.Now.TimeOfDay;
                // The checks never return early: each failing check sets IsSucceed false and
                // overwrites Message, so the caller sees the message of the last rule that failed.
                if(nowTime<couponStartTime||nowTime>couponEndTime)
                {
                    result.IsSucceed = false;
                    result.Message = "必须在"+currCoupons.CouponInfo.cpLmtStartTime+"- "+currCoupons.CouponInfo.cpLmtEndTime+" 时间段使用";
                }
                if (currCoupons.CouponInfo.cpType == "G")
                {
                    // A type "G" coupon needs a held row whose PluNo equals the coupon's item
                    // number; this uses _posTranFlowHDs whatever isFastFood is.
                    var isFood = _posTranFlowHDs.Any(p => p.PluNo == currCoupons.CouponInfo.cpFoodNo);
                    if (!isFood)
                    {
                        result.IsSucceed = false;
                        result.Message = "没有此品项,不能使用此优惠券";
                    }
                }
                // If more than one coupon is given and any of them has cpMixFlag 0, the whole set
                // is rejected.
                if (coupons.Any(p => p.CouponInfo.cpMixFlag == 0)&& coupons.Count()>1)
                {
                    result.IsSucceed = false;
                    result.Message = "优惠券不可其它优惠混用" ;
                }
                var total = GetOrderTotal(isFastFood);
                decimal totals = 0;
                // If ActualSaleAmt cannot be parsed, totals stays 0, so any positive minimum
                // fails. For example, a cpLmtAmt of 50 against "45.00" is rejected.
                decimal.TryParse(total.ActualSaleAmt, out totals);
                if (currCoupons.CouponInfo.cpLmtAmt > totals)
                {
                    result.IsSucceed = false;
                    result.Message = string.Format("消费金额没有达到￥{0},不能使用此优惠券", currCoupons.CouponInfo.cpLmtAmt);
                }


            }
            return JsonConvert.SerializeObject(result);
        }
    }
}
