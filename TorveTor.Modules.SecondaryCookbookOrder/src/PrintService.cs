/*
 * Sends kitchen tickets and checkout bills to the terminal at PosInfo.IpAddress for printing and
 * retries when a print does not succeed. Both methods build the usual "posNo" dictionary and a
 * JSON body of their arguments, then call the matching extension method up to four times. They
 * pause 2 seconds after each unsuccessful result and stop at the first success. Unlike the other
 * Secondary services they never throw CommunicateException: KitPrintCore reports failure as false,
 * and PosPrintCore returns "True", "False" or the exception's message as a string.
 */
using System;
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Core.System.Ioc;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Modules.ACookbookOrder.Extensions;
using System.Threading;
using PosPrint;
using SocketClient;
namespace TorveTor.Modules.SecondaryCookbookOrder.Domain
{
    [ModuleName("Secondary")]
    public class PrintService : ServiceBase, IPrintService
    {
        #region 厨打

        /// <summary>
        /// 打印厨打
        /// </summary>
        /// <param name="foodInfoList">菜单数据集合</param>
        /// <param name="key">账单类型</param>
        /// <param name="flowNo">主单流水号</param>
        /// <param name="LoginUser">操作账户</param>
        /// <param name="isWM">是否打印外卖</param>
        /// <param name="isRtn">是否退菜</param>
        /// <param name="rtnReasons">退单原因</param>
        /// <param name="paiHao">业务类型</param>
        /// <returns>厨打成功True,厨打失败False</returns>
        public bool KitPrintCore(List<PosTranFlowHD> foodInfoList, string key, string flowNo, User LoginUser, bool isWM, bool isRtn = false, string rtnReasons = "", string typeName = "", string content = "", string paiHao = "", string deskName = "")
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                //失败后再补打 三次
                var result = new ServiceResult<bool>();
                // i runs from 0 to 3 inclusive, which gives one try plus three retries. If all
                // four fail, the caller also waits 4 × 2 s = 8 s in Thread.Sleep on top of the
                // request times, because the sleep follows the last failure too.
                for (int i = 0; i <= 3; i++)
                {
                    result = posInfo.IpAddress.KitPrintCore(dic, JsonConvert.SerializeObject(new
                    {
                        foodInfoList = foodInfoList,
                        key = key,
                        flowNo = flowNo,
                        LoginUser = LoginUser,
                        isWM = isWM,
                        isRtn = isRtn,
                        rtnReasons = rtnReasons,
                        typeName = typeName,
                        content = content,
                        paiHao = paiHao,
                        deskName = deskName
                    }));
                    // Only IsSucceed decides whether to retry. Entity is never read, so a
                    // succeeded call counts as printed whatever its Entity holds.
                    if (result.IsSucceed)
                    {
                        break;
                    }
                    else
                    {
                        // Thread.Sleep blocks the calling thread for the whole 2 s pause.
                        Thread.Sleep(2000);
                    }
                }
                return result.IsSucceed;
            }
            catch (Exception)
            {

                // An exception in any attempt leaves the loop at once and returns false, so
                // exceptions are not retried the way unsuccessful results are.
                return false;
            }
        }

        #endregion

        #region 结账打印
        /// <summary>
        /// The posNo argument goes into the JSON body, while the dictionary carries PosInfo.PosNo,
        /// so the two values can differ.
        /// </summary>
        public string PosPrintCore(List<PosTranflow> foodInfoList, List<PosTranPay> tanPayList, string key,
           User LoginUser, List<TsPosInfo> tsPosInfos, string posNo, bool isQuick = false, string posBillType = "结账单",
            string deskLinNos = "", List<PosTranFlowHD> flowHDs = null, bool isString = false)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                //失败后再补打 三次
                var result = new ServiceResult<bool>();
                // Same retry rule as KitPrintCore: at most four attempts with 2 s pauses after
                // each unsuccessful result.
                for (int i = 0; i <= 3; i++)
                {
                    //打印结账单
                    result = posInfo.IpAddress.PosPrintCore(dic, JsonConvert.SerializeObject(new
                    {
                        foodInfoList = foodInfoList,
                        tanPayList = tanPayList,
                        key = key,
                        LoginUser = LoginUser,
                        tsPosInfos = tsPosInfos,
                        posNo = posNo,
                        isQuick = isQuick,
                        posBillType = posBillType,
                        deskLinNos = deskLinNos,
                        flowHDs = flowHDs,
                    }));

                    if (result.IsSucceed)
                    {
                        break;
                    }
                    else
                    {
                        Thread.Sleep(2000);
                    }
                }
                // bool.ToString gives "True" or "False" with a capital letter, so callers
                // comparing the string must match that case.
                return result.IsSucceed.ToString();
            }
            catch (Exception ex)
            {
                // The message text is returned in place of "True"/"False", so callers can tell an
                // exception apart only because the string is neither of those two words.
                return ex.Message;
            }
        }

        #endregion
    }
}
