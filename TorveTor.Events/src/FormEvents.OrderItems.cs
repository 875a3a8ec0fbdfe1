/*
 * Exposes order-line operations to the embedded browser page. Each public method returns a
 * ServiceResult serialized to JSON. Where a form is attached, each method except
 * GetFastFoodTranFlowHDByFlowNo also pushes a refresh through CefSharp scripts: callNotifi, plus
 * callflowHdNotifi for the list. Keyed services are resolved per call with a key that is
 * "Secondary" when the POS info's HkSvrFlag is "Y" and null otherwise. The methods share the
 * partial class's state: _posTranFlowHDs holds the current order lines, reloaded after each
 * desk-order change using _currentPosDeskInfo.TranFlowno, while fast-food calls skip that reload.
 * Methods that change data also adjust bound stock and set IDownloadDataService.IsTask, and turn a
 * CommunicateException into a 404 result naming the POS IP address.
 */
using CefSharp;
using CalraRel.Core.Common;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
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
    /// <summary>
    /// 订单菜单事件帮助类
    /// </summary>
    public partial class FormEvents
    {

        #region +GetPosTranFlowHDByFlowNo 根据flowNo查询订单信息
        /// <summary>
        /// 根据flowNo查询订单信息
        /// </summary>
        /// <param name="isFastFood">是否是速食</param>
        /// <returns></returns>
        public string GetPosTranFlowHDByFlowNo(bool isFastFood=false)
        {
            // Starts as a success with an empty list; only Entity is replaced below, and there is
            // no try block, so any exception from the service or the sort reaches the caller
            // instead of a failure result.
            ServiceResult<List<PosTranFlowHD>> result = new ServiceResult<List<PosTranFlowHD>>() { IsSucceed = true, Entity = new List<PosTranFlowHD>() };
            // In fast-food mode the desk context is dropped and the shared list is reloaded from
            // the quick-flag query. Otherwise the method returns whatever _posTranFlowHDs already
            // holds from the last change or reload, so that field must not be null here.
            if (isFastFood)
            {
                // Clearing this means later desk-order calls that read
                // _currentPosDeskInfo.TranFlowno need it set again first. The delegate below runs
                // at once and builds the service key: 'Secondary' when HkSvrFlag is "Y", null
                // otherwise.
                _currentPosDeskInfo = null;
                //获取POS_TRANFLOW_HD表中修改标志为为速食的数据
                _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(((Func<string>)delegate
                {
                    //POS信息
                    return
                        ServiceBase.StaticGetService<IPosFenviZa>()
                            .GetPosInfo()
                            .HkSvrFlag == "Y"
                            ? "Secondary"
                            : null;
                })()).GetPosTranFlowHDByQuickFlag();
            }
            // Sorted newest first by FlowNo, with Id descending breaking ties; for example rows
            // (FlowNo 5, Id 10), (5, 12) and (7, 3) come out as (7, 3), (5, 12), (5, 10).
            result.Entity = _posTranFlowHDs.OrderByDescending(p => p.FlowNo).ThenByDescending(p=>p.Id).ToList();
            // The UI push happens only when a form is attached. The cast assumes _form is a Form1,
            // because any other type leaves formUi null and the next check then throws.
            if (_form != null)
            {
                
                var formUi = _form as Form1;
                
                // ExecuteScriptAsync doesn't wait for the page. string.Format writes the bool as
                // 'True' or 'False'. For callflowHdNotifi the result is serialized to JSON, then
                // JsonConvert.ToString wraps that text as an escaped single-quoted JavaScript
                // string, so the page receives JSON text to parse, followed by the literal 'true'.
                if (formUi._form != null)
                {
                    //js回调方法
                    formUi._form.Browser.ExecuteScriptAsync(string.Format("callNotifi('{0}')", isFastFood));
                    //点击区域刷新订单信息
                    formUi._form.Browser.ExecuteScriptAsync("callflowHdNotifi(" + JsonConvert.ToString(JsonConvert.SerializeObject(result), '\'') + ",'true')");
                }
            }


            // The same result is serialized again for the caller, so the page gets the list both
            // through the callback and as this return value.
            return JsonConvert.SerializeObject(result);
        }
        #endregion

        #region +GetFastFoodTranFlowHDByFlowNo 速食根据取餐号查询
        /// <summary>
        /// 根据flowNo查询订单信息
        /// </summary>
        /// <returns></returns>
        public string GetFastFoodTranFlowHDByFlowNo(string flowNo)
        {
            // Unlike the list read above, this queries by the given flowNo directly and touches
            // neither _posTranFlowHDs nor the browser.
            ServiceResult<List<PosTranFlowHD>> result = new ServiceResult<List<PosTranFlowHD>>
            {
                IsSucceed = true,
                Entity = new List<PosTranFlowHD>()
            };

            // The inline delegate is invoked immediately to build the service key: 'Secondary'
            // when HkSvrFlag is "Y", null otherwise.
            var list = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(((Func<string>) delegate
            {
                //POS信息
                return
                    ServiceBase.StaticGetService<IPosFenviZa>()
                        .GetPosInfo()
                        .HkSvrFlag == "Y"
                        ? "Secondary"
                        : null;
            })()).GetPosTranFlowHDByFlowNo(flowNo);
            // Sorted by Id alone, newest first.
            result.Entity = list.OrderByDescending(p => p.Id).ToList();
            return JsonConvert.SerializeObject(result);
        }
        #endregion


        #region +GetWeight获取当前重量
        /// <summary>
        /// 获取当前重量
        /// </summary>
        /// <returns></returns>
        public string GetWeight()
        {
            // Reads the scale once and reports the value without storing it; TakeWeight uses the
            // same reading steps but writes the weight into an order line.
            try
            {
                ServiceResult<decimal> result = new ServiceResult<decimal>()
                {
                    IsSucceed = true
                };
                //POS信息
                var posSvrFlag = ServiceBase.StaticGetService<IPosFenviZa>()
                        .GetPosInfo()
                        .HkSvrFlag == "Y"
                        ? "Secondary"
                        : null;
                //WeightDevCom=称重设备串口号  
                var weighDevCom = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WeightDevCom");
                //WeightDevRate=称重设备波特率
                var weighDevRate = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WeightDevRate");
                //WtDevRoundOp=称重设备重量保留小数点位数
                var wtDevRoundOp = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WtDevRoundOp");
                //WeightDevType=称重设备厂家型号
                var weightDevType = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WeightDevType");
                //WeightDevSPValue=称重设备自定义值SP
                var weightDevSPValue = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WeightDevSPValue");
                var wtManualConfirm = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WtManualConfirm");
                // The using block disposes the reader on every exit, including the early return
                // when InitCom fails. An empty WeightDevRate falls back to 9600; any other value
                // goes through int.Parse, so non-numeric text throws. 300 is passed unchanged as
                // the third InitCom argument.
                using (WeightReader weightReader = new WeightReader())
                {
                    ////初始化端口号
                    if (!weightReader.InitCom(weighDevCom.ParaValue,
                            string.IsNullOrEmpty(weighDevRate.ParaValue)
                                ? 9600
                                : int.Parse(weighDevRate.ParaValue), 300))
                    {
                        // A failed open is reported as IsSucceed false with code 404 and a
                        // configuration hint, before any reading is taken.
                        return JsonConvert.SerializeObject(new ServiceResult<decimal>()
                        {
                            IsSucceed = false,
                            ErrorCode = 404,
                            Message = "计价秤连接失败,请检查配置"
                        });
                    }
                    // The device type setting is handed to ReadInfo, and the reading comes back as
                    // text in WData.
                    WeightInformation weightInfo = weightReader.ReadInfo(weightDevType.ParaValue);
                    decimal weightPrice = 0;
                    // With a WtDevRoundOp value, the number of decimals is its length minus two: a
                    // four-character value such as "0.00" gives 2, so 1.2345 becomes 1.23.
                    // Math.Round on decimal rounds half to even, so 1.225 becomes 1.22. A
                    // one-character value gives -1 decimals, which Math.Round rejects with an
                    // exception.
                    if (!string.IsNullOrEmpty(wtDevRoundOp.ParaValue))
                    {
                        weightPrice = Math.Round(decimal.Parse(weightInfo.WData), wtDevRoundOp.ParaValue.Length - 2);
                    }
                    else
                    {
                        // Without a rounding setting the reading keeps full precision;
                        // decimal.Parse uses the current culture, so the reading's decimal
                        // separator must match it.
                        weightPrice = decimal.Parse(weightInfo.WData);
                    }
                    result.Entity = weightPrice;

                    // Here the refresh always sends the fixed 'false', as this method has no
                    // fast-food parameter.
                    if (_form != null)
                    {

                        var formUi = _form as Form1;
                        if (formUi._form != null)
                        {
                            //刷新
                            formUi._form.Browser.ExecuteScriptAsync("callNotifi('false')");
                        }
                    }


                    return JsonConvert.SerializeObject(result);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed parse of the reading, ends here and returns
                // IsSucceed true with Entity at its default of 0 and no message.
                return JsonConvert.SerializeObject(new ServiceResult<decimal>()
                {
                    IsSucceed = true,

                });
            }
        }
        #endregion


        #region +CanelDiscToAmt 取消折扣
        /// <summary>
        /// 取消折扣
        /// </summary>
        /// <param name="isFastFood">是否速食</param>
        /// <returns></returns>
        public string CanelDiscToAmt(bool isFastFood = false)
        {
            // Declared outside the try so the catch can name the address; if GetPosInfo itself
            // throws, the message shows empty brackets.
            string ipAddress = "";
            try
            {
                var p = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipAddress = p.IpAddress;
                var posSvrFlag = p.HkSvrFlag == "Y"
                    ? "Secondary"
                    : null;
                ServiceResult result = new ServiceResult { IsSucceed = false };
                // Fast-food mode uses _quickFlowNo. Otherwise _currentPosDeskInfo must be set;
                // after GetPosTranFlowHDByFlowNo(true) it is null, and this line then throws a
                // NullReferenceException that the catch below doesn't handle.
                var tranflowNo = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;
                var data = ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(posSvrFlag).CanelDiscToAmt(tranflowNo);
                // IsSucceed mirrors the service's boolean outcome; a false return still triggers
                // the refresh and the IsTask flag below.
                result.IsSucceed = data;
                if (_form != null)
                {

                    var formUi = _form as Form1;
                    if (formUi._form != null)
                    {

                        formUi._form.Browser.ExecuteScriptAsync(string.Format("callNotifi('{0}')", isFastFood));

                    }
                }

                //修改标志
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;

                return JsonConvert.SerializeObject(result);
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException cx)
            {
                // Only CommunicateException is converted to a 404 result; other exceptions reach
                // the caller.
                return JsonConvert.SerializeObject(new ServiceResult()
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = "无法连接到远程云主机[" + ipAddress + "]"
                });
            }
        }
        #endregion

        #region +TakeWeight 称重
        /// <summary>
        /// 称重
        /// </summary>
        /// <param name="id">流水id</param>
        /// <param name="isFastFood">是否速食</param>
        /// <returns></returns>
        public string TakeWeight(string id, bool isFastFood = false)
        {
            // Weighs the item and writes the weight into order line id through the same
            // UpdatePosTranFlowHD(int, decimal) call that the manual quantity change uses.
            string ipAddress = "";
            try
            {
                ServiceResult<decimal> result = new ServiceResult<decimal>
                {
                    IsSucceed = true
                };
                var p = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipAddress = p.IpAddress;
                var posSvrFlag = p.HkSvrFlag == "Y"
                    ? "Secondary"
                    : null;
                //WeightDevCom=称重设备串口号  
                var weighDevCom = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WeightDevCom");
                //WeightDevRate=称重设备波特率
                var weighDevRate = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WeightDevRate");
                //WtDevRoundOp=称重设备重量保留小数点位数
                var wtDevRoundOp = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WtDevRoundOp");
                //WeightDevType=称重设备厂家型号
                var weightDevType = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WeightDevType");
                //WeightDevSPValue=称重设备自定义值SP
                var weightDevSPValue = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WeightDevSPValue");
                var wtManualConfirm = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("WtManualConfirm");
                // Port setup, baud-rate fallback, rounding and parsing follow GetWeight step for
                // step.
                using (WeightReader weightReader = new WeightReader())
                {
                    ////初始化端口号
                    if (!weightReader.InitCom(weighDevCom.ParaValue,
                            string.IsNullOrEmpty(weighDevRate.ParaValue)
                                ? 9600
                                : int.Parse(weighDevRate.ParaValue), 300))
                    {
                        return JsonConvert.SerializeObject(new ServiceResult<decimal>
                        {
                            IsSucceed = false,
                            ErrorCode = 404,
                            Message = "计价秤连接失败,请检查配置"
                        });
                    }
                    WeightInformation weightInfo = weightReader.ReadInfo(weightDevType.ParaValue);
                    decimal weightPrice = 0;
                    if (!string.IsNullOrEmpty(wtDevRoundOp.ParaValue))
                    {
                        weightPrice = Math.Round(decimal.Parse(weightInfo.WData), wtDevRoundOp.ParaValue.Length - 2);
                    }
                    else
                    {
                        weightPrice = decimal.Parse(weightInfo.WData);
                    }

                    // The row is fetched before the update so model.SaleQty still holds the old
                    // quantity for the stock adjustment below; int.Parse throws FormatException on
                    // a non-numeric id, outside the handled exception type.
                    var model = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag).GetPosTranFlowHDById(int.Parse(id));
                    ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag).UpdatePosTranFlowHD(int.Parse(id), weightPrice);
                    // Entity carries the weight that was read, not the update's boolean outcome.
                    result.Entity = weightPrice;

                    #region 重新获取列表
                    // Only desk orders reload the shared list, using the current desk's
                    // TranFlowno, so the next list read returns the changed lines.
                    if (!isFastFood)
                    {
                        _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);
                    }
                    #endregion

                    #region 如果库存被绑定的重新计算
                    // Stock moves by the new quantity minus the old one. The ?? applies to the
                    // whole subtraction, so a null old SaleQty gives 0 and no change. Example: a
                    // weight of 1.25 over an old quantity of 1 passes 0.25; 0.8 over 1 passes
                    // -0.2.
                    if (model != null)
                    {
                        ServiceBase.StaticGetServiceByKey<IFoodDisableService>(posSvrFlag)
                            .ModifySingleQty(model.PluNo,
                                (weightPrice - model.SaleQty ?? 0));
                    }
                    #endregion

                    #region +刷新
                    // The refresh sends callNotifi with 'True' or 'False' for the mode.
                    if (_form != null)
                    {

                        var formUi = _form as Form1;
                        if (formUi._form != null)
                        {
                            //刷新
                            formUi._form.Browser.ExecuteScriptAsync(string.Format("callNotifi('{0}')", isFastFood));
                        }
                    }
                    #endregion


                    //修改标志
                    ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;

                    return JsonConvert.SerializeObject(result);
                }
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException cx)
            {
                return JsonConvert.SerializeObject(new ServiceResult<decimal>()
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = "无法连接到远程云主机[" + ipAddress + "]"
                });
            }
        }
        #endregion

        #region +UpdatePosTranFlowHD 修改单个品项数量变
        /// <summary>
        /// 修改单个品项数量变
        /// </summary>
        /// <param name="id">流水id</param>
        /// <param name="saleQty">修改数量</param>
        /// <param name="isFastFood">是否速食</param>
        /// <returns></returns>
        public string UpdatePosTranFlowHD(string id, string saleQty, bool isFastFood = false)
        {
            string key;
            var ipAddress = "";
            try
            {
                ServiceResult<bool> result = new ServiceResult<bool>
                {
                    IsSucceed = true
                };
                var p = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipAddress = p.IpAddress;
                var posSvrFlag = p.HkSvrFlag == "Y"
                    ? "Secondary"
                    : null;
                key = posSvrFlag;
                // Loads the chosen line so its FoodType can decide how far the change reaches;
                // int.Parse throws on a non-numeric id.
                var data = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag).GetPosTranFlowHDById(int.Parse(id));
                List<PosTranFlowHD> priceList = new List<PosTranFlowHD>();
                // Lines with FoodType "M" are refused with a message telling the user to pick the
                // set head instead; nothing is changed.
                if (data.FoodType == "M")
                {
                    return JsonConvert.SerializeObject(new ServiceResult<bool>
                    {
                        IsSucceed = false,
                        Message = "请选中套餐头更改数量，套餐明细不能更改数量；"
                    });
                }
                // For a "T" line, the lines found by its FlowNo and PluNo are fetched and the line
                // itself is appended, so the whole set gets the same new quantity. Any other type
                // changes just this line.
                if (data.FoodType == "T")
                {
                    priceList = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag).GetPosTranFlowHDBySuitNo(data.FlowNo, data.PluNo);
                }
                priceList.Add(data);
                // Each line is updated, then its stock moves by the new minus its old quantity;
                // setting 3 on a line holding 2 passes 1. A non-numeric saleQty throws on the
                // first line before any update. Entity ends with the last outcome, which belongs
                // to the selected line, as it was appended last.
                priceList.ForEach(flowHD =>
                {
                    #region 修改
                    bool pdata =
                     ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag).UpdatePosTranFlowHD(flowHD.Id,
                        decimal.Parse(saleQty));
                    #endregion



                    #region 库存绑定
                    ServiceBase.StaticGetServiceByKey<IFoodDisableService>(posSvrFlag)
                        .ModifySingleQty(flowHD.PluNo,
                            (decimal.Parse(saleQty) - flowHD.SaleQty ?? 0));
                    #endregion

                    result.Entity = pdata;
                });

                #region 重新获取列表
                if (!isFastFood)
                {
                    _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);
                }
                #endregion
                #region +刷新
                if (_form != null)
                {

                    var formUi = _form as Form1;
                    if (formUi._form != null)
                    {
                        //刷新
                        formUi._form.Browser.ExecuteScriptAsync(string.Format("callNotifi('{0}')", isFastFood));
                    }
                }
                #endregion


                //修改标志
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;

                // IsSucceed stays true whatever the updates return; only Entity reports the last
                // one.
                return JsonConvert.SerializeObject(result);
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException cx)
            {
                return JsonConvert.SerializeObject(new ServiceResult<bool>()
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = "无法连接到远程云主机[" + ipAddress + "]"
                });
            }
        }
        #endregion

        #region +DeletePosTranFlowHDById 删除单个流水
        /// <summary>
        /// 删除单个流水
        /// </summary>
        /// <param name="id">流水id</param>
        /// <param name="isFastfood">是否速食</param>
        /// <returns></returns>
        public string DeletePosTranFlowHDById(string id, bool isFastfood=false)
        {
            string ipAddress = "";
            try
            {
                ServiceResult<bool> result = new ServiceResult<bool>
                {
                    IsSucceed = true
                };
                var p = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipAddress = p.IpAddress;
                var posSvrFlag = p.HkSvrFlag == "Y"
                    ? "Secondary"
                    : null;
                
                // Same FoodType gate as the quantity change: "M" is refused, "T" pulls in the rest
                // of its set, anything else deletes only this line.
                var data = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag).GetPosTranFlowHDById(int.Parse(id));
                List<PosTranFlowHD> priceList = new List<PosTranFlowHD>();
                if (data.FoodType == "M")
                {
                    result = new ServiceResult<bool>
                    {
                        IsSucceed = false,
                        Message = "请选中套餐头进行删除，套餐明细不能删除!"
                    };
                    return JsonConvert.SerializeObject(result);
                }
                if (data.FoodType == "T")
                {
                    priceList = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag).GetPosTranFlowHDBySuitNo(data.FlowNo, data.PluNo);
                }
                priceList.Add(data);
                // For each line the stock is restored by its negative quantity before the row is
                // deleted, so bound stock goes back up by what the line held.
                priceList.ForEach(flowHD =>
                {
                    // When _multipleTranflowNos is set, rows are deleted by PluNo within each
                    // listed transaction number instead of by Id. The stock restore runs inside
                    // that loop, once per number: three numbers and a SaleQty of 2 mean three
                    // calls with -2.
                    if (_multipleTranflowNos != null)
                    {
                        _multipleTranflowNos.ForEach(tranflowNo =>
                        {
                            #region 恢复库存绑定
                            if (flowHD != null)
                            {
                                ServiceBase.StaticGetServiceByKey<IFoodDisableService>(posSvrFlag).ModifySingleQty(flowHD.PluNo, -(flowHD.SaleQty ?? 0));
                            }
                            #endregion

                            #region 删除
                            bool pdata =
                                ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag)
                                    .DeletePosTranFlowHDByFoodNo(
                                        flowHD.PluNo, tranflowNo);
                            result.Entity = pdata;
                            #endregion
                        });
                    }
                    else
                    {
                        #region 恢复库存绑定
                        if (flowHD != null)
                        {
                            ServiceBase.StaticGetServiceByKey<IFoodDisableService>(posSvrFlag).ModifySingleQty(flowHD.PluNo, -(flowHD.SaleQty ?? 0));
                        }
                        #endregion

                        #region 删除
                        // Without a list of transaction numbers the row is deleted by its own Id.
                        bool pdata =
                            ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag)
                                .DeletePosTranFlowHDById(
                                     flowHD.Id);
                        // As in the quantity change, Entity reflects the last deletion, which is
                        // the selected line's.
                        result.Entity = pdata;
                        #endregion
                    }
                });

                #region 重新获取列表
                if (!isFastfood)
                {
                    _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag).GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);
                }
                #endregion

                #region +刷新
                if (_form != null)
                {

                    var formUi = _form as Form1;
                    if (formUi._form != null)
                    {
                        //刷新
                        formUi._form.Browser.ExecuteScriptAsync(string.Format("callNotifi('{0}')", isFastfood));
                    }
                }
                #endregion


                //修改标志
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;


                // IsSucceed stays true here; a failed delete shows only as Entity false.
                return JsonConvert.SerializeObject(result);
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException cx)
            {
                return JsonConvert.SerializeObject(new ServiceResult<bool>()
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = "无法连接到远程云主机[" + ipAddress + "]"
                });
            }
        }
        #endregion

        #region +DeletePosTranFlowHDByIds 批量删除
        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="flowId">流水id</param>
        /// <param name="isFastFood">是否速食</param>
        /// <returns></returns>
        public string DeletePosTranFlowHDByIds(string flowId, bool isFastFood = false)
        {
            string ipAddress = "";
            try
            {
                // The ids arrive as one comma-separated string: "3,7" yields two ids. int.Parse
                // accepts surrounding spaces, but an empty piece from a trailing comma throws
                // FormatException, which the catch doesn't handle.
                string[] flowIds = flowId.Split(',');
                ServiceResult<bool> result = new ServiceResult<bool>
                {
                    IsSucceed = true
                };
                var p = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                ipAddress = p.IpAddress;
                var posSvrFlag = p.HkSvrFlag == "Y"
                    ? "Secondary"
                    : null;
                // Ids are handled in order, each restoring stock and then deleting, so an early
                // stop leaves the earlier ones already deleted.
                foreach (var id in flowIds)
                {
                    var data = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag).GetPosTranFlowHDById(
                        int.Parse(id));
                    // Any set line, "T" or "M", stops the loop with a failure result. Lines
                    // deleted before it stay deleted, and the list reload, refresh and IsTask flag
                    // below still run.
                    if (data.FoodType == "T" || data.FoodType == "M")
                    {
                        result = new ServiceResult<bool>
                        {
                            IsSucceed = false,
                            Message = "请选中套餐头进行删除，套餐明细不能删除!"
                        };
                        break;
                    }
                    // Same transaction-number branch as the single delete, applied to each id: the
                    // stock restore and the delete by PluNo repeat for every listed number.
                    if (_multipleTranflowNos != null)
                    {
                        _multipleTranflowNos.ForEach(tranflowNo =>
                        {
                            #region 恢复库存绑定
                            if (data != null)
                            {
                                ServiceBase.StaticGetServiceByKey<IFoodDisableService>(posSvrFlag).ModifySingleQty(data.PluNo, -(data.SaleQty ?? 0));
                            }
                            #endregion

                            #region 删除
                            var deleteData =
                                ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag)
                                    .DeletePosTranFlowHDByFoodNo(
                                        data.PluNo, tranflowNo);
                            // Only the outcome of the last delete is kept.
                            result.Entity = deleteData;
                            #endregion
                        });
                    }
                    else
                    {
                        #region 恢复库存绑定
                        if (data != null)
                        {
                            ServiceBase.StaticGetServiceByKey<IFoodDisableService>(posSvrFlag).ModifySingleQty(data.PluNo, -(data.SaleQty ?? 0));
                        }
                        #endregion

                        #region 删除
                        // Without transaction numbers the row goes by its parsed id.
                        var deleteData =
                            ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag)
                                .DeletePosTranFlowHDById(
                                    int.Parse(id));
                        // IsSucceed stays true whatever the delete returns; Entity holds only the
                        // last outcome.
                        result.Entity = deleteData;
                        #endregion
                    }
                }
                #region 重新获取列表
                if (!isFastFood)
                {
                    _posTranFlowHDs =
                        ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(posSvrFlag)
                            .GetPosTranFlowHDByFlowNo(_currentPosDeskInfo.TranFlowno);
                }
                #endregion

                #region +刷新
                if (_form != null)
                {

                    var formUi = _form as Form1;
                    if (formUi._form != null)
                    {
                        //刷新
                        formUi._form.Browser.ExecuteScriptAsync(string.Format("callNotifi('{0}')", isFastFood));
                    }
                }
                #endregion


                //修改标志
                ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;


                return JsonConvert.SerializeObject(result);
            }
            catch (CalraRel.Core.Common.ServicesException.CommunicateException cx)
            {
                return JsonConvert.SerializeObject(new ServiceResult<bool>()
                {
                    IsSucceed = false,
                    ErrorCode = 404,
                    Message = "无法连接到远程云主机[" + ipAddress + "]"
                });
            }
        }
        #endregion
    }
}
