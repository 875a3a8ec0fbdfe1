/*
 * Adds a dish as a line on a bill and manages the take-order lifecycle, and each public method
 * returns its outcome as a JSON ServiceResult string for the web UI. AddTranFlowHD resolves the
 * bill's flow number, prices the line from list, custom, weighed, special or per-size prices,
 * saves it and then starts background work for stock, fast-food orders and the customer display.
 * The other methods count, confirm and remove take orders, or report a suit's forced-change food.
 * They share _quickFlowNo: AddTranFlowHD fills it for fast food, and ConfirmTranOrder switches it
 * to the confirmed flow so later fast-food lines go there. Each service lookup is keyed by
 * "Secondary" when the POS HkSvrFlag is "Y" and by null otherwise.
 */
using CefSharp;
using CyvaVel.Core.Logger;
using Newtonsoft.Json.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.WebUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// Returns the serialized ServiceResult. IsSucceed reflects only the save step, and Message
        /// may carry a package or scale warning even when the save succeeded. Only
        /// CommunicateException is caught, so a parse failure on price or sizeId, or any other
        /// exception, reaches the caller.
        /// </summary>
        public string AddTranFlowHD(string no, bool isFastFood = false, string price = null, string changeFoodNo = null, string sizeId ="0")
        {
            int quantity = 1;
            // Declared outside the try so that the catch block can name the host, which stays
            // empty if GetPosInfo itself failed.
            string ipport = "";
            try
            {
                bool operationState = false;

                var configIp = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipport = configIp.IpAddress;
                string posVer = configIp.HkSvrFlag == "Y" ? "Secondary" : null;
                ServiceResult<bool> serviceResult = new ServiceResult<bool>() { IsSucceed = true };
                FoodInfo foodInfo = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(no);
                // The unit list is loaded on the first call and then cached on the instance for
                // every later call.
                if (_units == null)
                {
                    _units = ServiceBase.StaticGetService<IUnitService>().GetUnit();
                }
                FoodSCat foodSCat = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(foodInfo.CatNo);
                // For dine-in this is the current desk's flow number, or null when no desk is
                // selected.
                string flowno = _currentPosDeskInfo?.TranFlowno;
                string isQuickFlag = "N";
                if (isFastFood)//快餐
                {
                    // The first fast-food call reuses the first flow flagged as quick, or asks for
                    // a new flow number if there is none, and caches it. Later calls reuse the
                    // cached value until ConfirmTranOrder replaces it.
                    if (_quickFlowNo == null)
                    {
                        var tranflow = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posVer).GetPosTranFlowHDByQuickFlag();
                        var quickFlowNo = tranflow.Count == 0 ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() : tranflow.FirstOrDefault().FlowNo;
                        _quickFlowNo = quickFlowNo;
                        flowno = quickFlowNo;
                        _quickFlowNo = _quickFlowNo;
                    }
                    else
                    {
                        flowno = _quickFlowNo;
                    }
                    isQuickFlag = "Y";
                }
                // Package dishes first get their detail rows added under the same flow. Only that
                // step's message is kept, and the main line is saved whatever it returns.
                if (foodInfo.FoodType == "T")//套菜添加明细
                {
                    var result = AddPackageDetail(foodInfo.FoodNo, flowno, isQuickFlag, changeFoodNo);
                    serviceResult.Message = result.Message;
                }

                decimal amt = 1;
                // The default total is one unit at the list price, or the caller's price string,
                // rounded to two places. For example, price "12.345" gives 12.35.
                decimal amtTotal = Math.Round(decimal.Parse(price == null ? (amt * foodInfo.SalePrice1).GetValueOrDefault().ToString() : price), 2);

                // The fifth character of FlagGroup marks a weighed dish, so FlagGroup must have at
                // least five characters. For such dishes, quantity and total come from the scale
                // instead of 1.
                if (foodInfo.FlagGroup.Substring(4, 1) == "Y")//计价
                {
                    try
                    {
                        var weighDevCom = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WeightDevCom");
                        var comRate = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WeightDevRate");
                        var wtDevRoundOp = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WtDevRoundOp");
                        var priceDev = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WeightDevType");
                        var priceSt = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WeightDevSPValue");
                        var forceConfirm = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WtManualConfirm");

                        using (var dev = new WeightReader())
                        {
                            // The baud rate falls back to 9600 when the setting is empty. A failed
                            // InitCom only sets the message, and ReadInfo is still called.
                            if (!dev.InitCom(weighDevCom.ParaValue, string.IsNullOrEmpty(comRate.ParaValue) ? 9600 : int.Parse(comRate.ParaValue), 300))
                            {
                                serviceResult.Message = "计价秤连接失败,请检查配置";
                            }

                            var weightInfos = dev.ReadInfo(priceDev.ParaValue);

                            // The number of decimal places is the setting's length minus two. For
                            // example, "0.00" gives 2, so a reading of "1.2345" becomes 1.23. A
                            // setting shorter than two characters gives a negative count, and
                            // Math.Round then throws into the catch below.
                            if (!string.IsNullOrEmpty(wtDevRoundOp.ParaValue))
                            {
                                amt = Math.Round(decimal.Parse(weightInfos.WData), wtDevRoundOp.ParaValue.Length - 2);
                            }
                            else
                            {
                                amt = decimal.Parse(weightInfos.WData);
                            }
                        }

                        // ErrorCode -1 signals that the weight must be confirmed by hand, while
                        // IsSucceed still follows the save result.
                        if (forceConfirm.ParaValue == "Y")
                        {
                            serviceResult.ErrorCode = -1;
                        }

                        var salePriceVal = string.IsNullOrEmpty(price) ? foodInfo.SalePrice1.GetValueOrDefault() : decimal.Parse(price);

                        // For example, 1.23 kg at 20.00 gives 24.60.
                        amtTotal = Math.Round(amt * salePriceVal, 2);
                    }
                    catch (System.Exception ex)
                    {
                        // Any scale or parse error leaves a zero quantity, and amtTotal keeps its
                        // earlier one-unit value.
                        amt = 0;
                        serviceResult.Message = "取重失败,请检查计价秤配置";
                    }
                }


                // SalePrice, OrgPrice and SaleAmt all start at amtTotal, and UnitPrice and
                // OrgUnitPrice take the caller's price or the list price. UnitName is empty when
                // the unit number is not in the cached list. The warehouse falls back to the
                // current one when the dish has none.
                PosTranFlowHD posTranFlowHD = new PosTranFlowHD()
                {
                    Account = foodInfo.Account,
                    CanSellDay = foodInfo.CanSellDay,
                    ChangePxFlag = foodInfo.ChangepxFlag,
                    DiscFlag = foodInfo.DiscFlag,
                    FlagGroup = foodInfo.FlagGroup,
                    FlowNo = flowno,
                    FoodType = foodInfo.FoodType,
                    Itemsize = foodInfo.ItemSize,
                    OperId = LoginUser.UserName,
                    FoodWareID = string.IsNullOrEmpty(foodInfo.WarehouseID) ? _wareHouse.WareHouseID : foodInfo.WarehouseID,
                    MemberPrice = foodInfo.MemberPrice,
                    PluName = foodInfo.FoodName,
                    PluNo = foodInfo.FoodNo,
                    InUse = "Y",
                    Posno = configIp.PosNo,
                    OperDate = DateTime.Now,
                    PrintFlag = foodInfo.PrintFlag,
                    PrintKitAndKC = foodInfo.PrintKitAndKC,
                    PrintName = foodInfo.PrinterName,
                    UnitName = _units.Where(p => p.Unitno == foodInfo.UnitNo).Select(p => p.Unitname).FirstOrDefault() ?? "",
                    PrintNameBK = foodInfo.PrinterNameExt1,
                    PrintNameKC = foodInfo.PrinterNameExt2,
                    SalePrice = amtTotal,
                    SaleQty = amt,
                    SaleMan = LoginUser.UserName,
                    DCMan = LoginUser.UserName,
                    OrgPrice = amtTotal,
                    OrgUnitPrice = string.IsNullOrEmpty(price) ? foodInfo.SalePrice1.GetValueOrDefault() : decimal.Parse(price),
                    SaleAmt = amtTotal,
                    SellWay = "A",
                    UnitPrice = string.IsNullOrEmpty(price) ? foodInfo.SalePrice1.GetValueOrDefault() : decimal.Parse(price),
                    DetailDefaultQty = quantity,
                    QuickFlag = isQuickFlag,
                    BcatNo = foodSCat?.BCatNo,
                    ScatNo = foodSCat?.SCatNo,
                    WarehouseID = _wareHouse.WareHouseID
                };
                //是否有特价优先级

                var spResult = ServiceBase.StaticGetService<ISpPriceService>().GetPrice(no, DateTime.Now.ToShortTimeString().ToString(), DateTime.Now.ToShortDateString().ToString());
                // A special price replaces the sale amount and unit price but keeps OrgPrice.
                // SpPriceAmt is the difference from the normal total: for example, quantity 1 at
                // list 20 with special 15 gives SaleAmt 15 and SpPriceAmt -5.
                if (spResult != null)
                {
                    posTranFlowHD.SaleAmt = Math.Round((amt * spResult.spPrice) ?? 0, 2);
                    posTranFlowHD.SalePrice = posTranFlowHD.SaleAmt;
                    posTranFlowHD.UnitPrice = spResult.spPrice.GetValueOrDefault();
                    posTranFlowHD.GetSpType = spResult.SpType;
                    posTranFlowHD.DiscStrExt = spResult.SpType == "T" ? "特价" : "";
                    posTranFlowHD.SpPriceAmt = posTranFlowHD.SaleAmt - amtTotal;
                }

                //是否为多规格菜
                if (!string.IsNullOrEmpty(sizeId) && sizeId != "0")
                {
                    // A size id other than "0" is parsed as an int and looked up. Because this
                    // runs after the special-price step, the size's prices overwrite any special
                    // price set above.
                    var foodItemSize = ServiceBase.StaticGetService<IFoodItemSizeService>().GetFoodItemSizeListById(int.Parse(sizeId));
                    var amtTime = Math.Round((amt * foodItemSize.salePrice1) ?? 0, 2);
                    // The stored amounts are the size's unit price rounded to two places, taken as
                    // they stand and not scaled by amt.
                    amtTime = Math.Round(foodItemSize.salePrice1.GetValueOrDefault(), 2);
                    posTranFlowHD.SaleAmt = amtTime;
                    posTranFlowHD.OrgPrice = amtTime;
                    posTranFlowHD.SalePrice = amtTime;
                    posTranFlowHD.OrgUnitPrice = foodItemSize.salePrice1.GetValueOrDefault();
                    posTranFlowHD.MemberPrice = foodItemSize.MemberPrice;
                    posTranFlowHD.UnitPrice = foodItemSize.salePrice1.GetValueOrDefault(); ;
                    posTranFlowHD.Itemsize = foodItemSize.itemsize;
                }

                // When several bills are selected, the same line object is saved once per bill
                // with only FlowNo changed. operationState ends up holding only the last save's
                // result. Stock is reduced once per bill.
                if (_multipleTranflowNos != null)
                {
                    _multipleTranflowNos.ForEach(p =>
                    {
                        posTranFlowHD.FlowNo = p;
                        operationState = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posVer).AddSinglePosTranFlowHD(posTranFlowHD);
                    });
                    Task.Factory.StartNew(() =>
                    {
                        ServiceBase.StaticGetServiceByKey<IFoodDisableService>(posVer).ModifySingleQty(posTranFlowHD.PluNo, posTranFlowHD.SaleQty.GetValueOrDefault() * _multipleTranflowNos.Count);
                    });
                }
                else
                {
                    // With one bill the line is saved once, and stock is reduced by its quantity
                    // on a background task. That task is not awaited, so its outcome does not
                    // change the returned result.
                    operationState = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posVer).AddSinglePosTranFlowHD(posTranFlowHD);
                    Task.Factory.StartNew(() =>
                    {
                        ServiceBase.StaticGetServiceByKey<IFoodDisableService>(posVer).ModifySingleQty(posTranFlowHD.PluNo, posTranFlowHD.SaleQty.GetValueOrDefault());
                    });
                }

                serviceResult.IsSucceed = operationState;
                serviceResult.Entity = operationState;

                if (isFastFood)
                {
                    // Runs on a background task: it clears _cardItem and records a take order with
                    // status 0 for this flow, using the parsed ActualSaleAmt from
                    // GetOrderTotal(true) as its total.
                    Task.Factory.StartNew(() =>
                    {
                        _cardItem.Clear();
                        var posTranOrderService = ServiceBase.StaticGetService<IPosTranOrderService>();
                        posTranOrderService.AddPosTranOrders(new PosTranOrder()
                        {
                            Account = _wareHouse.Account.GetValueOrDefault(),
                            WarehouseID = _wareHouse.WareHouseID,
                            Status = 0,
                            TotalAmt = decimal.Parse(GetOrderTotal(true).ActualSaleAmt),
                            TranFlowNo = flowno
                        });
                    });
                }

                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Sends the dish's list price to the customer display. The try/catch keeps
                        // display errors inside the task, where they are only logged.
                        GuestShowed(foodInfo.SalePrice1.GetValueOrDefault().ToString(), "price");
                    }
                    catch (Exception ex)
                    {
                        Log.Write(ex.ToString(), MessageType.Error, typeof(Program), ex);
                    }
                });

                if (_form != null)
                {
                    // The script gets the flag as C# formats it, so the call reads
                    // callNotifi('True') or callNotifi('False').
                    if ((_form as Form1)._form != null)
                    {
                        (_form as Form1)._form.Browser.ExecuteScriptAsync($"callNotifi('{isFastFood}')");
                    }
                }
                // The same flag is set after each successful write in this class.
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return Newtonsoft.Json.JsonConvert.SerializeObject(serviceResult);
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException ex)
            {
                // Connection failures come back as ErrorCode 404 with the configured host in the
                // message, not as an exception.
                return Newtonsoft.Json.JsonConvert.SerializeObject(new ServiceResult<bool>()
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = $"无法连接到远程云主机[{ipport}]"
                });
            }

        }

        /// <summary>
        /// Returns the take-order count from the keyed service. On a connection failure it returns
        /// a bool-typed result with ErrorCode 404 instead.
        /// </summary>
        public string GetPosTranOrderCount()
        {
            string ipport = "";
            try
            {
                var configIp = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipport = configIp.IpAddress;

                string posVer = configIp.HkSvrFlag == "Y" ? "Secondary" : null;
                return Newtonsoft.Json.JsonConvert.SerializeObject(new ServiceResult<int>()
                {
                    IsSucceed = true,
                    Entity = ServiceBase.StaticGetServiceByKey<IPosTranOrderService>(posVer).GetPosTranOrderCount(),
                });
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException ex)
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(new ServiceResult<bool>()
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = $"无法连接到远程云主机[{ipport}]"
                });
            }
        }

        /// <summary>
        /// Checks a suit for its first item marked ForceChange "Y". Both branches serialize the
        /// same result object, so when no item matches, Entity is simply null. The property name
        /// FooodName is what the UI receives. Nothing here catches exceptions.
        /// </summary>
        public string IsSuitForceChange(string suitNo)
        {
            var serviceResult = new ServiceResult<object>()
            {
                IsSucceed = true
            };

            var suitData = ServiceBase.StaticGetService<IFoodSuitService>().GetFoodSuitsBySuitNo(suitNo).Where(p => p.ForceChange == "Y").FirstOrDefault();
            if (suitData != null)
            {
                // The food name is null when the food number has no FoodInfo.
                serviceResult.Entity = new { FoodNo = suitData.FoodNo, FooodName = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(suitData.FoodNo)?.FoodName };
                return Newtonsoft.Json.JsonConvert.SerializeObject(serviceResult);
            }
            else
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(serviceResult);
            }
        }

        /// <summary>
        /// Turns a called order number into a flow number and confirms it. An unknown number
        /// returns IsSucceed false, and a known one returns ConfirmTranOrder's JSON unchanged.
        /// </summary>
        public string CallTranOrder(string num)
        {
            new ServiceResult<bool>()
            {

                IsSucceed = true,
            };
            var tranflowno = ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNoByNum(num);

            var op = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();

            string posVer = op.HkSvrFlag == "Y" ? "Secondary" : null;

            var order = ServiceBase.StaticGetServiceByKey<IPosTranOrderService>(posVer).GetPosTranOrdersByFlowNo(tranflowno);
            if (order == null)
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(new ServiceResult<bool>
                {
                    Entity = false,
                    IsSucceed = false,
                    Message = "此号不存在"
                });
            }
            else
            {
                return ConfirmTranOrder(tranflowno);
            }
        }

        /// <summary>
        /// Makes flowNo the current quick flow. The previous quick flow's take-order use is set to
        /// "N", the new one is set to "Y", and TakeOrder moves from the old flow to the new one.
        /// _quickFlowNo is read before it is overwritten, so this order of steps is needed.
        /// </summary>
        public string ConfirmTranOrder(string flowNo)
        {
            string ipport = "";
            try
            {
                ServiceResult<bool> serviceResult = new ServiceResult<bool>()
                {
                    IsSucceed = true
                };
                var configIp = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipport = configIp.IpAddress;

                string posVer = configIp.HkSvrFlag == "Y" ? "Secondary" : null;
                if (_quickFlowNo != null)
                {
                    ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posVer).SetTakeOrderUse(_quickFlowNo, "N");
                }
                // This result is overwritten by TakeOrder on the next line, so only TakeOrder
                // decides what is returned.
                var operationState = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posVer).SetTakeOrderUse(flowNo, "Y");

                operationState = ServiceBase.StaticGetServiceByKey<IPosTranOrderService>(posVer).TakeOrder(_quickFlowNo, flowNo);
                // From here on, fast-food lines added by AddTranFlowHD go to the confirmed flow.
                _quickFlowNo = flowNo;
                serviceResult.IsSucceed = operationState;
                serviceResult.Entity = operationState;
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return Newtonsoft.Json.JsonConvert.SerializeObject(serviceResult);
            }
            catch (Exception ex)
            {

                return Newtonsoft.Json.JsonConvert.SerializeObject(new ServiceResult<bool>()
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = $"无法连接到远程云主机[{ipport}]"
                });
            }
        }

        /// <summary>
        /// Removes the placed-order flow lines and then the take order for flowNo. Only the second
        /// call's result is returned, and only CommunicateException is turned into the 404 message.
        /// </summary>
        public string RemoveTranOrder(string flowNo)
        {
            string ipport = "";
            try
            {
                ServiceResult<bool> serviceResult = new ServiceResult<bool>()
                {
                    IsSucceed = true
                };
                var configIp = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipport = configIp.IpAddress;

                string posVer = configIp.HkSvrFlag == "Y" ? "Secondary" : null;
                var operationState = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posVer).RemovePlaceOrderTranFlow(flowNo);
                operationState = ServiceBase.StaticGetServiceByKey<IPosTranOrderService>(posVer).RemovePosTranOrderByFlowNo(flowNo);
                serviceResult.IsSucceed = operationState;
                serviceResult.Entity = operationState;
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                return Newtonsoft.Json.JsonConvert.SerializeObject(serviceResult);
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException ex)
            {

                return Newtonsoft.Json.JsonConvert.SerializeObject(new ServiceResult<bool>()
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = $"无法连接到远程云主机[{ipport}]"
                });
            }
        }
    }
}
