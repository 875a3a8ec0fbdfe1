/*
 * Forwards SendMaster writes and paged reads to the terminal at PosInfo.IpAddress, following the
 * same pattern as SendDetailService. PosInfo.PosNo goes into a dictionary under "posNo", the
 * argument is wrapped in a JSON object, Entity is returned, and any failure becomes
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
    public class SendMasterService : ServiceBase, ISendMasterService
    {
        /// <summary>
        /// The record goes under "sendMaster". A false Entity is returned as it is and is not
        /// treated as an error.
        /// </summary>
        public bool AddSendMaster(SendMaster sendMaster)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.AddSendMaster(dic, JsonConvert.SerializeObject(new
                {
                    sendMaster = sendMaster
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Like GetSendDetailPaging, this nests QueryParams under "queryParams" and does no paging
        /// itself.
        /// </summary>
        public Page<SendMaster> GetSendMasterPaging(QueryParams queryParams)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.GetSendMasterPaging(dic, JsonConvert.SerializeObject(new
                {
                    queryParams = queryParams
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }
    }
}
