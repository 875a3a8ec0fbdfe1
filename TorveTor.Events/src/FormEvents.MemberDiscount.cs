/*
 * Applies, inspects and removes a member discount on the current transaction's payment-header
 * rows, discounts single dishes, and returns results to the browser front end as JSON strings.
 * Each method picks the flow number from _quickFlowNo in fast-food mode or from the current desk's
 * TranFlowno otherwise. When the POS info's HkSvrFlag is "Y", each method uses the model key
 * "Secondary" to choose the keyed service. _currentMbInfo is shared state: GetMemberDiscount and
 * GetDiscountMethod load it, SetMemberPrice reads it and must run after one of them, and
 * ClearMember resets it. SetMemberPrice and DiscountFood then call the page's callNotifi script
 * and set IsTask, and ClearMember sets IsTask as well.
 */
using CefSharp;
using CalraRel.Core.Common.ServicesException;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.WebUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// Finds the first header row with PayWay "A" and a VipNo, then loads that member with its
        /// type and card. With no such row it returns IsSucceed false and no entity. A
        /// CommunicateException becomes a 404 result that names the host IP.
        /// </summary>
        public string GetMemberDiscount(bool isFastFood = false)
        {
            // Declared outside the try so the catch can include it in the message; it stays empty
            // if GetPosInfo itself throws.
            var ipAddress = "";
            try
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipAddress = posInfo.IpAddress;
                // A null key selects the default service instance; "Secondary" selects the keyed
                // one.
                string modelKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var result = new ServiceResult<PosMbInfo> { IsSucceed = false };
                string flowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
                var tranPayHd = GetPosTranPayHDByFlowNo(flowNo, modelKey);
                //当前门店会员折扣时
                if (tranPayHd.Any(p => p.PayWay == "A" && !string.IsNullOrEmpty(p.VipNo)))
                {
                    result.IsSucceed = true;
                    var vip = tranPayHd.Where(p => p.PayWay == "A" && !string.IsNullOrEmpty(p.VipNo)).Select(p => p.VipNo).FirstOrDefault();
                    // Also cached in _currentMbInfo, which SetMemberPrice later copies into the
                    // new header row.
                    result.Entity = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoByMbNo(vip);
                    _currentMbInfo = result.Entity;
                    var mbType = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeByTypeId(result.Entity.Mbtype);
                    var mbCards = ServiceBase.StaticGetService<IMbCardService>().GetMbCardByCardIds(new[] { result.Entity.MbCardNo });
                    result.Entity.TypeName = mbType == null ? "" : mbType.TypeName;
                    result.Entity.SellWay = mbType?.SellWay;
                    // When the member type is not found, TypeName becomes empty, SellWay null and
                    // Discount 100.
                    result.Entity.Discount = mbType?.Discount ?? 100;
                    // FirstOrDefault yields null for an empty card list or a null amount, and
                    // either case becomes 0.
                    result.Entity.CardCurrAmt = mbCards.Select(p => p.CardCurrAmt).FirstOrDefault() ?? 0m;
                }
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult() { IsSucceed = false, ErrorCode = 404, Message = $"无法连接到远程云主机[{ipAddress}]" });
            }
        }
        /// <summary>
        /// Only tests whether any row with PayWay "A" carries a DiscStr; it loads no member and
        /// changes no state.
        /// </summary>
        public bool GetOrderDiscount(bool isFastFood = false)
        {
            var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            string modelKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
            var result = new ServiceResult { IsSucceed = false };
            string flowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
            var tranPayHd = GetPosTranPayHDByFlowNo(flowNo, modelKey);
            //当前门店会员折扣时
            return tranPayHd.Any(p => p.PayWay == "A" && !string.IsNullOrEmpty(p.DiscStr));
        }
        public string GetOrderDetail(string flowNo)
        {
            var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            string modelKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
            // The payment and flow rows are read by flow number through unkeyed services, unlike
            // the header reads elsewhere.
            var payDtl = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByFlowNo(flowNo);
            var tranflow = ServiceBase.StaticGetService<IPosTranflowService>().GetPosTranFlowByFlowNo(flowNo);
            var pluNos = tranflow.Select(p => p.Pluno).ToList();
            var foods = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(pluNos);
            // A descending sort followed by LastOrDefault picks the row with the lowest SellWay;
            // for SellWay values "B" and "A" it returns the "A" row, and it returns null when
            // there are no payment rows.
            var orderInfo = payDtl.OrderByDescending(p => p.SellWay).LastOrDefault();
            if (orderInfo != null)
            {
                // For SellWay "A", Type is dine-in or takeaway depending on IsInRoom; other sell
                // ways use their converted name.
                var companyType = orderInfo.IsInRoom == "Y" ? "堂食" : "外带";
                orderInfo.SellWayName = ConvertSellWay(orderInfo.SellWay);
                // DeskName stays null when no known desk matches the order's DeskNo.
                orderInfo.DeskName = _posDeskInfos.Where(m => m.DeskNo == orderInfo.DeskNo).Select(m => m?.DeskName).FirstOrDefault();
                orderInfo.Type = orderInfo.SellWay == "A" ? companyType : ConvertSellWay(orderInfo.SellWay);
            }
            // Each flow row gets its dish name by matching Pluno to FoodNo, and gets null when no
            // food matches.
            tranflow.ForEach(p =>
            {
                var food = foods.Where(m => m.FoodNo == p.Pluno).FirstOrDefault();
                p.PluName = food?.FoodName;
            });
            // The front end receives keys Order, Payment and TranFlow; Order may be null.
            return JsonConvert.SerializeObject(new { Order = orderInfo, Payment = payDtl, TranFlow = tranflow });
        }
        /// <summary>
        /// Always reports IsSucceed true. It refreshes _currentMbInfo from the member row, or sets
        /// it to null, and separately reports a level discount.
        /// </summary>
        public string GetDiscountMethod(bool isFastFood = false)
        {
            var result = new ServiceResult<object>() { IsSucceed = true };
            string flowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
            string modelKey = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            var tranPayhds = GetPosTranPayHDByFlowNo(flowNo, modelKey);
            //当前门店会员折扣
            var tranPayhd = tranPayhds.Where(p => !string.IsNullOrEmpty(p.VipNo) && p.PayWay == "A").FirstOrDefault();
            if (!string.IsNullOrEmpty(tranPayhd?.VipNo))
            {
                _currentMbInfo = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoByMbNo(tranPayhd?.VipNo);
            }
            else
            {
                _currentMbInfo = null;
            }
            //会员级别折扣
            var tranPayhd2 = tranPayhds.Where(p => !string.IsNullOrEmpty(p.DiscStr) && p.IsDirectDisc == "N").FirstOrDefault();
            // DiscStr is divided by 10, so "85" becomes 8.5. Discount is null when no such row
            // exists.
            result.Entity = new
            {
                Discount = !string.IsNullOrEmpty(tranPayhd2?.DiscStr) ? (decimal?)decimal.Parse(tranPayhd2.DiscStr) / 10 : null,
                MbInfo = _currentMbInfo
            };
            return JsonConvert.SerializeObject(result);
        }
        /// <summary>
        /// The cached member is cleared only when the delete returns true, but IsTask is set either
        /// way.
        /// </summary>
        public bool ClearMember(bool isFastFood = false)
        {
            string modelKey = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            string flowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
            var result = ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(modelKey).DelPosTranPayHDByMemberDisCount(flowNo);
            if (result)
            {
                _currentMbInfo = null;
            }
            ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
            return result;
        }
        /// <summary>
        /// Deletes the transaction's member-discount rows through the same call as ClearMember,
        /// then inserts a fresh PayWay "A" row. _currentMbInfo must already hold the member,
        /// because its card and member numbers are read without a null check.
        /// </summary>
        public string SetMemberPrice(bool isFastFood = false)
        {
            //当前币值
            int coinRate = 1;
            var ipAddress = "";
            try
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipAddress = posInfo.IpAddress;
                string modelKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var result = new ServiceResult { IsSucceed = false };
                string flowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
                // Runs before the insert so the new member row replaces any previous one rather
                // than being added beside it.
                ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(modelKey).DelPosTranPayHDByMemberDisCount(flowNo);
                var model = new PosTranPayHD
                {
                    Account = _wareHouse.Account ?? 0,
                    WarehouseID = _wareHouse.WareHouseID,
                    Flowno = flowNo,
                    CoinNo = "RMB",
                    PayWay = "A",
                    SellWay = "A",
                    CoinRate = coinRate,
                    CoinName = "人民币",
                    CanModify = "Y",
                    OperDate = DateTime.Now,
                    IsDirectDisc = "N",
                    HaveServiceAmt = "N",
                    IsScanCode = "N",
                    CardNo = _currentMbInfo.MbCardNo,
                    VipNo = _currentMbInfo.MbNo,
                };
                // Success means the insert reported at least one affected row.
                var rows = ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(modelKey).AddSinglePosTranPayHD(model);
                result.IsSucceed = rows > 0;
                //调用前台JS事件
                if (_form != null)
                {
                    var formCh = _form as Form1;
                    if (formCh._form != null)
                    {
                        // A bool formats as True or False, so the script receives 'True' or
                        // 'False'.
                        formCh._form.Browser.ExecuteScriptAsync(string.Format("callNotifi('{0}')", isFastFood));
                    }
                }
                //设置状态，前台重新获取
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult() { IsSucceed = false, ErrorCode = 404, Message = $"无法连接到远程云主机[{ipAddress}]" });
            }
        }
        //菜品打折
        public string DiscountFood(int id, string discount, string tranReason)
        {
            // Discounts one dish row by id, or a whole set when the id is a set head. A
            // CommunicateException becomes the same 404 result as in the other methods.
            var ipAddress = "";
            try
            {
                // The discount is a percentage of the original price. For example, "80" on an
                // OrgPrice of 30 gives 24 before GetFoodRoundAmt rounds it.
                var discountAmt = decimal.Parse(discount);
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipAddress = posInfo.IpAddress;
                string modelKey = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                var result = new ServiceResult { IsSucceed = false };
                var tranFlowHd = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(modelKey).GetPosTranFlowHDById(id);
                var tranFlowHds = new List<PosTranFlowHD>();
                // Rows flagged "N" cannot be discounted, and set detail rows ("M") must be
                // discounted through their head.
                if (tranFlowHd.DiscFlag == "N")
                {
                    return JsonConvert.SerializeObject(new ServiceResult() { IsSucceed = false, Message = "此品项不能进行折扣。" });
                }
                if (tranFlowHd.FoodType == "M")
                {
                    return JsonConvert.SerializeObject(new ServiceResult() { IsSucceed = false, Message = "请选中套餐头更改折扣，套餐明细不能更改折扣" });
                }
                // For a set head ("T"), its detail rows are fetched by flow number and set number
                // so the head and all its items get the same discount.
                if (tranFlowHd.FoodType == "T")
                {
                    tranFlowHds = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(modelKey).GetPosTranFlowHDBySuitNo(tranFlowHd.FlowNo, tranFlowHd.PluNo);
                }
                // The head, or the single dish, is added last, so it is always processed and its
                // own row is included.
                tranFlowHds.Add(tranFlowHd);
                tranFlowHds.ForEach(flowHD =>
                {
                    //当前折扣金额
                    decimal curDiscAmt = GetFoodRoundAmt(flowHD.OrgPrice.GetValueOrDefault() * (discountAmt / 100));
                    var flag = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(modelKey).DiscountFood1(flowHD.Id, discountAmt, curDiscAmt, "前台打折");
                    // Each pass overwrites the flag, so the result reflects the last row
                    // processed, which is the row for the given id.
                    result.IsSucceed = flag;
                });
                //调用前台JS事件
                if (_form != null)
                {
                    var formCh = _form as Form1;
                    if (formCh._form != null)
                    {
                        // Unlike SetMemberPrice, this always passes 'false' to the script.
                        formCh._form.Browser.ExecuteScriptAsync("callNotifi('false')");
                    }
                }
                //设置状态，前台重新获取
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult() { IsSucceed = false, ErrorCode = 404, Message = $"无法连接到远程云主机[{ipAddress}]" });
            }
        }
    }
}
