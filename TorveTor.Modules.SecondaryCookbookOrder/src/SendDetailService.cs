/*
 * Forwards SendDetail writes and reads to the terminal at PosInfo.IpAddress. Each method puts
 * PosInfo.PosNo under "posNo" in a new dictionary, serializes its argument into a JSON object, and
 * returns the Entity of the extension call's result. Reads come back either as the full list for
 * one flow number or as a Page built from QueryParams, and any exception becomes
 * CommunicateException.
 */
using System;
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Core.System.Ioc;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Modules.ACookbookOrder.Extensions;
using TorveTor.Core.Common.FormatModel;
namespace TorveTor.Modules.SecondaryCookbookOrder.Domain
{
    [ModuleName("Secondary")]
    public class SendDetailService : ServiceBase, ISendDetailService
    {
        /// <summary>
        /// The whole list is sent in one request under "sendDetails", and the result is one bool
        /// for the batch.
        /// </summary>
        public bool AddSendDetail(List<SendDetail> sendDetails)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.AddSendDetail(dic, JsonConvert.SerializeObject(new
                {
                    sendDetails = sendDetails
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Returns the list from Entity as it is; no null check or empty-list substitution happens
        /// here.
        /// </summary>
        public List<SendDetail> GetSendDetailByFlowNo(string flowNo)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.GetSendDetailByFlowNo(dic, JsonConvert.SerializeObject(new
                {
                    flowNo = flowNo
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// QueryParams is nested under "queryParams". Nothing here slices or counts records, so the
        /// Page is returned as Entity holds it.
        /// </summary>
        public Page<SendDetail> GetSendDetailPaging(QueryParams queryParams)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.GetSendDetailPaging(dic, JsonConvert.SerializeObject(new
                {
                    queryParams = queryParams
                })).Entity;
            }
            catch (Exception)
            {

                // The original exception is dropped, so callers see only CommunicateException.
                throw new CommunicateException();
            }
        }
    }
}
