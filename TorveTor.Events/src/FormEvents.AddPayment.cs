/*
 * Records payments against a POS order and tells the embedded browser page about them.
 * AddFastFoodTranPay saves a settled fast-food payment and then deletes the quick order's header
 * and order rows, both keyed by _quickFlowNo. AddPosTranPayHD adds a single payment line to either
 * the quick order or the current table's flow number and returns the saved line. Both methods read
 * POS info first to pick the keyed service role, reject amounts that are zero, negative or
 * unparsable, and set IsTask on the download service after a successful write. They use the shared
 * fields _wareHouse, _payments, _quickFlowNo, _currentPosDeskInfo and _form, and always return a
 * JSON ServiceResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Autofac;
using CefSharp;
using CefSharp.WinForms;
using TorveTor.WebUI;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.DataAccess.CookbookOrder;
using CalraRel.Core.Common.ServicesException;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// 增加快餐付款方式
        /// </summary>
        /// <param name="payNo">付款方式编号</param>
        /// <param name="sellWay">销售方式编号</param>
        /// <param name="payAmt">付款金额,原币</param>
        /// <param name="outTradeNo">第三方流水号</param>
        /// <param name="shiftFlowNo">班次流水号,用于同步增值服务结账时自动生成的key点记录</param>
        /// <param name="flowNo">收银小票号,来自接口的参数</param>
        /// <param name="canModify"></param>
        /// <param name="isScanCode">是否扫码支付,用于记录第三方支付过程中需要记录</param>
        /// <param name="vipNo"></param>
        /// <param name="cardNo"></param>
        /// <returns></returns>
        public string AddFastFoodTranPay(string payNo, string sellWay, string payAmt, string outTradeNo, string shiftFlowNo, string flowNo, string canModify = "Y", string isScanCode = "N", string vipNo = "", string cardNo = "")
        {
            const int rate = 1;
            // Declared outside the try so the catch can name the server; it stays empty if
            // GetPosInfo itself throws.
            string serverAddress = "";
            try
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                serverAddress = posInfo.IpAddress;
                // A null key selects the default keyed service; "Secondary" is used only when
                // HkSvrFlag is "Y".
                var serverRole = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                List<PosTranPay> PayInfos = new List<PosTranPay>();
				decimal tranAmt;
				// TryParse sets tranAmt to 0 on failure, so input such as "abc" or "" falls
				// through to the rejection result below, as a negative amount does.
				decimal.TryParse(payAmt, out tranAmt);
                if (tranAmt > 0)
                {
                    ServiceResult<bool> results = new ServiceResult<bool>
                    {
                        IsSucceed = true,
                    };
					//获取本次交易总金额
					dynamic totalCalc = GetOrderTotal(true);
					decimal SaleAmt = 0;
					// SaleAmt is replaced by ActualSaleAmt when the two differ. For example,
					// SaleAmt "100" and ActualSaleAmt "90" give 90. If ActualSaleAmt does not
					// parse, TryParse leaves the value at 0.
					decimal.TryParse(totalCalc.SaleAmt, out SaleAmt);
					if (totalCalc.SaleAmt != totalCalc.ActualSaleAmt)
					{
						decimal.TryParse(totalCalc.ActualSaleAmt, out SaleAmt);
					}
					decimal grosalAmt = 0;
					// grosalAmt always comes from SaleAmt, so it keeps the original price even
					// when the actual amount above was used.
					decimal.TryParse(totalCalc.SaleAmt ?? 0, out grosalAmt);
					// If payNo is not in _payments, payInfo is null and PayWay and PayWayName are
					// stored as null.
					var payInfo = _payments.Where(p => p.PayNo == payNo).FirstOrDefault();
					PayInfos.Add(new PosTranPay
					{
						Account = _wareHouse.Account ?? 0, //账套号
						WarehouseID = _wareHouse.WareHouseID, //仓库编号
						CoinNo = "RMB", //币种
						PayAmt = tranAmt, //原币值
						PayWay = payInfo?.PayNo, //付款方式编号 和门店PosPayKind. PayKindNo 对应
						PayWayName = payInfo?.PayName,
						SellWay = "A", //销售方式编号
						CoinRate = rate, //汇率
						OperDate = DateTime.Now, //操作日期
						IsDirectDisc = "N",
						SaleQty = totalCalc.QtyTotal,
						DiscAmt = 0,
						GrosalAmt = grosalAmt, //记录原价
						AccDate = GetAccDate().ToString("yyyy-MM-dd"),
						DiscStr = "",
						DiscStrCn = "",
						SaleAmt = SaleAmt,
						Flowno = flowNo,
						VoucherNo = _quickFlowNo,
						PaiHao = totalCalc.Paihao,
						ShiftFlowNo = shiftFlowNo,
						IsInRoom = "N",
						OpenDeskDate = DateTime.Now,
						OperId = LoginUser.UserName,
						CardNo = cardNo,
						VipNo = vipNo,
                        Itemseq = 1,
                        UploadFlag = "N",
                        OutTradeNo = outTradeNo
                    });
                    
                    // The payment rows are saved before the quick order is deleted. If a later
                    // call throws CommunicateException, the payment is already stored while the
                    // caller still gets the error result.
                    ServiceBase.StaticGetService<IPosTranpayService>().AddPosTranPay(PayInfos);
                    ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(serverRole).DelPosTranFlowHDByFlowNo(_quickFlowNo);//删除快餐订单
                    ServiceBase.StaticGetServiceByKey<IPosTranOrderService>(serverRole).RemovePosTranOrderByFlowNo(_quickFlowNo);
                    // The page is notified with 'false' only when both the host form and its inner
                    // form exist. Otherwise the payment is still saved and success is returned.
                    if (_form != null)
                    {
                        Form1 htmlUiForm = _form as Form1;
                        if (htmlUiForm._form != null)
                        {
                            htmlUiForm._form.Browser.ExecuteScriptAsync("callNotifi('false')");
                        }
                    }
                    // This flag is set only after the writes above have returned without throwing.
                    ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                    return JsonConvert.SerializeObject(results);
                }
				// Reached when the parsed amount is 0 or less.
				return JsonConvert.SerializeObject(new ServiceResult
				{
					IsSucceed = false,
					Message = "本次交易已经达成,不需要另外付款"
				}); 
            }
            catch (CommunicateException)
            {
                return JsonConvert.SerializeObject(new ServiceResult { IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + serverAddress + "]" });
            }
        }

        /// <summary>
        /// 新增Pos消费付款方式
        /// </summary>
        /// <param name="payNo">付款方式编号</param>
        /// <param name="sellWay">销售方式</param>
        /// <param name="payAmt">付款金额</param>
        /// <param name="outTradeNo"></param>
        /// <param name="itemSeq"></param>
        /// <param name="isFastFood"></param>
        /// <param name="canModify"></param>
        /// <param name="isScanCode"></param>
        /// <param name="vipNo"></param>
        /// <param name="cardNo"></param>
        /// <returns>包含了PosTranPayHD的ServiceResult实体对象的json字符</returns>
        public string AddPosTranPayHD(string payNo, string sellWay, string payAmt, string outTradeNo, int itemSeq, bool isFastFood = false, string canModify = "Y", string isScanCode = "N", string vipNo = "", string cardNo = "")
        {
            // A single currency is assumed, matching CoinNo "RMB" and CoinName below.
            const int rate = 1; //当前汇率
            string serverAddress = "";
            try
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
                serverAddress = posInfo.IpAddress;
                var serverRole = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
                // The same flow number fills both Flowno and VoucherNo, so a fast-food line is
                // tied to the quick order rather than to a table.
                string tranFlowno = isFastFood ? _quickFlowNo : _currentPosDeskInfo.TranFlowno;

                //输入的金额
                decimal tranAmt;
                decimal.TryParse(payAmt, out tranAmt);
                
                if (tranAmt > 0)
                {
                    var result = new ServiceResult<PosTranPayHD>
                    {
                        IsSucceed = true,
                    };
                    var singlePayInfo = new PosTranPayHD
                    {
                        Account = _wareHouse.Account ?? 0, //账套号
                        WarehouseID = _wareHouse.WareHouseID,
                        Flowno = tranFlowno, //餐桌状态交易流水号
                        CoinNo = "RMB", //币种
                        PayAmt = tranAmt, //原币值
                        PayWay = payNo, //付款方式编号 和门店PosPayKind. PayKindNo 对应
                        SellWay = "A", //销售方式
                        CoinRate = rate, //汇率
                        CoinName = "人民币",
                        CanModify = canModify, //是否允许修改  默认允许  maybe
                        OperDate = DateTime.Now, //操作日期
                        IsDirectDisc = "N",
                        HaveServiceAmt = "N",
                        OutTradeNo = outTradeNo,
                        IsScanCode = isScanCode,
                        VoucherNo = tranFlowno,
                        CardNo = cardNo,
                        VipNo = vipNo,
						ItemSeq =  Convert.ToDecimal(itemSeq)
					};
                    // The returned id is the new row's key. The value -1 is handled as a
                    // duplicate, and nothing else is checked.
                    int id = ServiceBase.StaticGetServiceByKey<IPosTranPayHDService>(serverRole).AddSinglePosTranPayHD(singlePayInfo);
                    if (id == -1) //如果该消费含有同样的付款方式付款，则不允许重复添加
                    {
                        return JsonConvert.SerializeObject(new ServiceResult<PosTranPayHD>
                        {
                            IsSucceed = false,
                            Message = "不要重复添加付款方式！"
                        });
                    }
                    // The generated id is copied into the entity so the caller receives it inside
                    // the serialized result.
                    singlePayInfo.Id = id;
                    result.Entity = singlePayInfo;
                    if (_form != null)
                    {
                        Form1 htmlUiForm = _form as Form1;
                        if (htmlUiForm._form != null)
                        {
                            // The bool is interpolated with its .NET text, so the script receives
                            // 'True' or 'False' with a capital letter, unlike the lowercase
                            // 'false' sent by AddFastFoodTranPay.
                            htmlUiForm._form.Browser.ExecuteScriptAsync($"callNotifi('{isFastFood}')");
                        }
                    }
                    ServiceBase.StaticGetService<IDownloadDataService>().IsTask = true;
                    return JsonConvert.SerializeObject(result);
                }
                // Returns the same generic result type as the success path, so callers can read
                // one JSON shape, with Entity null here.
                return JsonConvert.SerializeObject(new ServiceResult<PosTranPayHD>
                {
                    IsSucceed = false,
                    Message = "本次交易已经达成,不需要另外付款"
                });
            }
            catch (CommunicateException)
            {
                // ErrorCode 404 marks a connection failure, and the message names the server
                // address read before the failure.
                return JsonConvert.SerializeObject(new ServiceResult<PosTranPayHD> { IsSucceed = false, ErrorCode = 404, Message = "无法连接到远程云主机[" + serverAddress + "]" });
            }
        }
    }
}
