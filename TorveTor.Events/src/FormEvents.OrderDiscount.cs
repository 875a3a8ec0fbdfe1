/*
 * Order-level actions on the current order's item lines and payment records: remarks, rush and
 * wait flags, per-item and whole-order discounts, a fixed-amount special discount, and giveaways.
 * Each public method reads the POS info to pick the service key, with "Secondary" when HkSvrFlag
 * is "Y" and null otherwise, then calls the flow-line and payment services under that key and
 * returns a JSON-serialized ServiceResult. Table orders use _currentPosDeskInfo.TranFlowno and
 * refresh the shared _posTranFlowHDs cache afterwards; fast-food orders use _quickFlowNo and skip
 * that refresh. Kitchen printing runs on background tasks, so the JSON reply does not wait for it.
 * Where a method catches CommunicateException, it turns it into a failed result with ErrorCode 404
 * and the server address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.WebUI;
using static System.String;
using TorveTor.Core.System;
using TorveTor.IModuleServices.DataSync;
using System.Threading.Tasks;
using CalraRel.Core.Common.ServicesException;
using TorveTor.IModuleServices.CookbookOrder;

namespace TorveTor.Events
{
    /// <summary>
    /// 窗体事件实现类
    /// </summary>
    public partial class FormEvents
    {
        /// <summary>
        /// 整单备注设置
        /// </summary>
        public string SetRemark(string id, string remark, string remark1, string feed, bool isFastFood = false)
        {
            // Declared before the try so the catch block can put whatever address was read into
            // its error message.
            var svrId = "";
            try
            {
                var result = new ServiceResult<bool>
                {
                    IsSucceed = true
                };
                // Joins the non-empty parts in the fixed order remark1, remark, feed, each
                // followed by a comma; for example "A", "", "B" builds "A,B," and the trim below
                // makes it "A,B".
                var strRemark = new System.Text.StringBuilder();
                PosInfo currentPosInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                // The same key choice appears in every method here: the keyed service lookups go
                // to the "Secondary" registration only when HkSvrFlag is exactly "Y".
                string secondaryId = (currentPosInfo.HkSvrFlag == "Y") ? "Secondary" : null;
                svrId = currentPosInfo.IpAddress;

                if (!string.IsNullOrEmpty(remark1))
                {
                    strRemark.AppendFormat("{0},", remark1);
                }
                if (!string.IsNullOrEmpty(remark))
                {
                    strRemark.AppendFormat("{0},", remark);
                }
                if (!string.IsNullOrEmpty(feed))
                {
                    strRemark.AppendFormat("{0},", feed);
                }
                //去掉最后一个逗号 
                if (strRemark.Length > 0)
                {
                    // Drops only the trailing comma. When all three inputs are empty nothing was
                    // appended, and an empty remark is sent, which clears the remark.
                    strRemark.Length = strRemark.Length - 1;
                }
                // int.Parse throws FormatException on a non-numeric id; the catch only handles
                // CommunicateException, so that exception reaches the caller.
                result.Entity = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).SetRemark(int.Parse(id), strRemark.ToString());
                //更新缓存中的数据
                if (!isFastFood)
                {
                    // Reloads every line of the current table order so the cached list shows the
                    // new remark; fast-food calls skip this because they do not use the table flow
                    // number.
                    _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);
                }
                // Set after the change is stored, on the success path of this and the other
                // editing methods.
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult<bool>()
                {
                    IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + svrId + "]"
                });
            }
        }

        /// <summary>
        /// 催菜
        /// </summary>
        public string Reminder(string id)
        {
            // This method has no CommunicateException handler, so a connection failure while
            // reading or loading the line goes to the caller instead of becoming a 404 result.
            PosInfo currentPosInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            string secondaryId = (currentPosInfo.HkSvrFlag == "Y") ? "Secondary" : null;
            ServiceResult<bool> result = new ServiceResult<bool>
            {
                IsSucceed = true
            };

            // The line is loaded on the calling thread, so it exists before the background print
            // starts.
            PosTranFlowHD poflowhd = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).GetPosTranFlowHDById(int.Parse(id));

            Task.Factory.StartNew(() =>
            {
                // Status 0 is changed only on the in-memory copy handed to the printer, not saved
                // through the flow-line service here.
                poflowhd.Status = 0;//打印出厨状态为0
                // Prints a kitchen slip titled "催菜单" for this one line; the JSON below is returned
                // at once and does not report the print outcome.
                ServiceBase.StaticGetServiceByKey<IPrintService>(secondaryId).KitPrintCore(new List<PosTranFlowHD>() { poflowhd }, secondaryId, poflowhd.FlowNo, LoginUser, false, false, "", "催菜单", "", "", "");
            });
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Marks one line as waiting through the flow-line service and refreshes the table-order
        /// cache; unlike SetRemark it always refreshes, since it has no fast-food flag.
        /// </summary>
        public string SetWaitById(string id)
        {
            var svrId = "";
            try
            {
                PosInfo currentPosInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                svrId = currentPosInfo.IpAddress;
                string secondaryId = (currentPosInfo.HkSvrFlag == "Y") ? "Secondary" : null;
                ServiceResult<bool> result = new ServiceResult<bool>
                {
                    IsSucceed = true
                };
                bool svcResult = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).SetWaitById(int.Parse(id));
                // Entity carries the service's result, while IsSucceed stays true whenever no
                // exception was thrown.
                result.Entity = svcResult;
                //更新缓存中的数据
                _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult<bool>()
                {
                    IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + svrId + "]"
                });
            }
        }

        /// <summary>
        /// 折扣取消
        /// </summary>
        public string CancelDiscount(int id)
        {
            var svrId = "";
            try
            {
                PosInfo currentPosInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                svrId = currentPosInfo.IpAddress;
                string secondaryId = (currentPosInfo.HkSvrFlag == "Y") ? "Secondary" : null;
                // Starts as failed, so an empty loop would report failure; the loop below always
                // runs at least once because the selected line is added.
                var result = new ServiceResult
                {
                    IsSucceed = false
                };
                var posTranFlowHD = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).GetPosTranFlowHDById(id);
                List<PosTranFlowHD> posTranFlowHDs = new List<PosTranFlowHD>();
                //判断选中套餐明细 不能继续操作,必须选择套餐头
                if (posTranFlowHD.FoodType == "M")
                {
                    return JsonConvert.SerializeObject(new ServiceResult
                    {
                        IsSucceed = false,
                        Message = "请选中套餐头更改折扣，套餐明细不能更改折扣"
                    });
                }

                //判断是不是套餐头 是套餐头 折扣需要施加到明细上
                if (posTranFlowHD.FoodType == "T")
                {
                    // For a set-meal head ("T"), loads the detail lines that share its FlowNo and
                    // PluNo so the cancel reaches them too; other food types keep an empty list.
                    posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).GetPosTranFlowHDBySuitNo(posTranFlowHD.FlowNo, posTranFlowHD.PluNo);
                }
                // The selected line is appended last, so a head is cancelled after its details.
                posTranFlowHDs.Add(posTranFlowHD);

                posTranFlowHDs.ForEach(flowHD =>
                {
                    bool svcResult = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).CancelDiscount(flowHD.Id);
                    // Overwritten on each pass, so the returned IsSucceed is the result of the
                    // last line's cancel, which is the selected line itself.
                    result.IsSucceed = svcResult;
                });
                if (this._form != null)
                {
                    Form1 form1 = this._form as Form1;
                    if (form1._form != null)
                    {
                        // Calls the page script callNotifi with the literal 'false', whatever kind
                        // of order this is.
                        form1._form.Browser.ExecuteScriptAsync("callNotifi('false')");
                    }
                }
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult()
                {
                    IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + svrId + "]"
                });
            }
        }

        /// <summary>
        /// 整单折扣取消
        /// </summary>
        public string CancelOrderDiscount(bool isFastFood = true)
        {
            var svrId = "";
            try
            {
                var currentPosInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                svrId = currentPosInfo.IpAddress;
                string secondaryId = (currentPosInfo.HkSvrFlag == "Y") ? "Secondary" : null;
                var result = new ServiceResult<bool>
                {
                    IsSucceed = true
                };
                // Fast-food orders use the quick flow number; table orders use the flow number of
                // the current desk.
                string fowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
                // Reverses the whole-order price change on the item lines before the discount
                // payment record is removed below.
                ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).CancelPriceByOrderDiscount(fowNo);

                //更新缓存中的数据
                if (!isFastFood)
                {
                    // The cache is refreshed between the price reset and the payment delete, so it
                    // already shows the restored line prices.
                    _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).GetPosTranFlowHDByFlowNo(fowNo);
                }
                // Entity reports only whether the discount payment record was deleted; the price
                // reset above returns nothing that is checked.
                result.Entity = ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(secondaryId).DelPosTranPayHDByDisCount(fowNo);
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult<bool>()
                {
                    IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + svrId + "]"
                });
            }
        }

        /// <summary>
        /// 整单折扣
        /// </summary>
        public string OrderDiscount(string payAmt, string payDiscount, bool isFastFood = true)
        {
            // Stored on the payment record together with the fixed "RMB" coin fields.
            int coinRate = 1; //币种汇率，暂时默认为1
            var svrId = "";
            try
            {
                var currentPosInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                svrId = currentPosInfo.IpAddress;
                string secondaryId = (currentPosInfo.HkSvrFlag == "Y") ? "Secondary" : null;
                decimal discAmt;
                // A failed parse leaves 0; with disc 0 no percentage is taken off, and with
                // discAmt 0 AfterDiscAmt is 0.
                decimal.TryParse(payAmt, out discAmt);
                decimal disc;
                decimal.TryParse(payDiscount, out disc);
                string fowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
                var result = new ServiceResult<PosTranPayHD> { IsSucceed = true };
                // Removes any earlier whole-order discount record first, so applying a new
                // discount replaces the old one instead of adding a second record.
                ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(secondaryId).DelPosTranPayHDByDisCount(fowNo);
                //为整单折扣添加一条支付记录
                PosTranPayHD discountPayHD = new PosTranPayHD()
                {
                    Account = _wareHouse.Account ?? 0,
                    WarehouseID = _wareHouse.WareHouseID,
                    Flowno = fowNo,
                    CoinNo = "RMB",
                    PayWay = "A", SellWay = "A",
                    CoinRate = coinRate,
                    CoinName = "人民币",
                    CanModify = "Y",
                    OperDate = DateTime.Now,
                    IsDirectDisc = "N", HaveServiceAmt = "N", IsScanCode = "N",
                    DiscStr = payDiscount,
                    DiscStrCn = "整单折扣",
                    AfterDiscAmt = discAmt * ((100 - disc) / 100)
                };
                //整单折扣处理
                ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).SetPriceByOrderDiscount(fowNo, disc, "整单折扣");
                // The price change on the lines is applied before the payment record is inserted;
                // the returned id is copied onto the record sent back to the caller.
                int discountPayId = ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(secondaryId).AddSinglePosTranPayHD(discountPayHD);
                //更新缓存中的数据
                if (!isFastFood)
                {
                    _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).GetPosTranFlowHDByFlowNo(fowNo);
                }
                discountPayHD.Id = discountPayId;
                result.Entity = discountPayHD;
                if (this._form != null)
                {
                    Form1 form1 = this._form as Form1;
                    if (form1._form != null)
                    {
                        // Interpolating the bool writes "True" or "False" with a capital letter,
                        // unlike the lowercase 'false' literal used by CancelDiscount and
                        // GiveawayFood.
                        form1._form.Browser.ExecuteScriptAsync($"callNotifi('{isFastFood}')");
                    }
                }
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult<PosTranPayHD>()
                {
                    IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + svrId + "]"
                });
            }
        }
    
         /// <summary>
        /// 整单特殊折扣
        /// </summary>
        public string OrderDiscountToAmt(string payAmt, string discAmt, bool isFastFood = true)
        {
            int coinRate = 1; //币种汇率，暂时默认为1
            var svrId = "";
            try
            {
                //手动抹零 更改最终支付金额
                //整单菜品折后金额
                var orderTotal = GetOrderTotal(isFastFood);
                decimal saleAmt;
                decimal.TryParse(orderTotal.SaleAmt, out saleAmt);

                var result = new ServiceResult<PosTranPayHD> { IsSucceed = true };
                var currentPosInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                svrId = currentPosInfo.IpAddress;
                string secondaryId = (currentPosInfo.HkSvrFlag == "Y") ? "Secondary" : null;
                decimal payWayAmt;
                decimal.TryParse(payAmt, out payWayAmt);
                decimal spDiscAmt;
                // spDiscAmt is the fixed amount stored as SpDiscAmt; an unparsable discAmt gives
                // 0.
                decimal.TryParse(discAmt, out spDiscAmt);
                string fowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
                // Uses the amount-type delete, so an earlier special-discount record is replaced,
                // while a percentage record written by OrderDiscount is removed only by
                // DelPosTranPayHDByDisCount.
                ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(secondaryId).DelPosTranPayHDByDisCountAmt(fowNo);
                //为整单折扣添加一条支付记录
                PosTranPayHD discountPayHD = new PosTranPayHD()
                {
                    Account = _wareHouse.Account ?? 0,
                    WarehouseID = _wareHouse.WareHouseID,
                    Flowno = fowNo,
                    CoinNo = "RMB",
                    PayWay = "A", SellWay = "A",
                    CoinRate = coinRate,
                    CoinName = "人民币",
                    CanModify = "Y",
                    OperDate = DateTime.Now,
                    IsDirectDisc = "N", HaveServiceAmt = "N", IsScanCode = "N",                   
                    DiscStrCn = "特殊折扣",
                    SpDiscAmt = spDiscAmt
                };
                int discountPayId = ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(secondaryId).AddSinglePosTranPayHD(discountPayHD);
                //更新缓存中的数据
                if (!isFastFood)
                {
                    _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).GetPosTranFlowHDByFlowNo(fowNo);
                }
                // The inserted record is returned with its new id so the caller can refer to it
                // later.
                discountPayHD.Id = discountPayId;
                result.Entity = discountPayHD;
                if (this._form != null)
                {
                    Form1 form1 = this._form as Form1;
                    if (form1._form != null)
                    {
                        form1._form.Browser.ExecuteScriptAsync($"callNotifi('{isFastFood}')");
                    }
                }
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult<PosTranPayHD>()
                {
                    IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + svrId + "]"
                });
            }
        }
        /// <summary>
        /// 赠送菜品
        /// </summary>
        public string GiveawayFood(int id)
        {
            var svrId = "";
            try
            {
                var currentPosInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                svrId = currentPosInfo.IpAddress;
                string secondaryId = (currentPosInfo.HkSvrFlag == "Y") ? "Secondary" : null;
                var result = new ServiceResult
                {
                    IsSucceed = false
                };
                // Marks the line as given away with the code "C"; IsSucceed mirrors the service's
                // answer before the print task is started.
                bool svcResult = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).GiveawayFood(id, "C");
                result.IsSucceed = svcResult;
                //打印赠送单
                Task.Factory.StartNew(() =>
                {
                    PosTranFlowHD posTranFlowHD = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).GetPosTranFlowHDById(id);
                    // Desk totals are recomputed only when the given line belongs to the current
                    // table's flow, so a fast-food or other order leaves the desk untouched.
                    if (posTranFlowHD.FlowNo == _currentPosDeskInfo.TranFlowno)
                    {
                        List<PosTranFlowHD> posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(secondaryId).GetPosTranFlowHDByFlowNo(posTranFlowHD.FlowNo);

                        //同步更改台位
                        ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(secondaryId).SetStatistics(_currentPosDeskInfo.TranFlowno,
                            posTranFlowHDs.Where(p => p.SellWay == "A").Sum(p => p.SaleAmt),
                            posTranFlowHDs.Where(p => p.SellWay == "A").Sum(p => p.SaleQty ?? 0),
                            posTranFlowHDs.Where(m => m.SellWay == "A" && m.Status == 1).Sum(m => m.SaleQty ?? 0)
                        );
                    }
                    // As in Reminder, Status 0 is set only on the copy passed to the printer.
                    posTranFlowHD.Status = 0;//打印出厨状态为0
                    // Prints a kitchen slip titled "赠送单" for the given line; the data is reloaded
                    // inside the task, so it is read after GiveawayFood has stored the change.
                    ServiceBase.StaticGetServiceByKey<IPrintService>(secondaryId).KitPrintCore(new List<PosTranFlowHD>() { posTranFlowHD }, secondaryId, posTranFlowHD.FlowNo, LoginUser, false, false, "", "赠送单", "", "", "");
                });
                if (this._form != null)
                {
                    Form1 form1 = this._form as Form1;
                    if (form1._form != null)
                    {
                        // Notifies the page right after the task is queued, so the notification
                        // can come before the desk totals and print are done.
                        form1._form.Browser.ExecuteScriptAsync("callNotifi('false')");
                    }
                }
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return JsonConvert.SerializeObject(result);
            }
            catch (CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult()
                {
                    IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + svrId + "]"
                });
            }
        }

    }
}
