/*
 * Adds order payment details and reads them back by flow number through ServiceStatic for the
 * current POS. Both methods send the POS IP address, a posNo dictionary entry and a JSON body, and
 * both turn any exception into CommunicateException.
 */
using TorveTor.Core.Common;
using TorveTor.Core.System.Ioc;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.ACookbookOrder.Extensions;
using System;
using System.Collections.Generic;

namespace TorveTor.Modules.SecondaryCookbookOrder.Domain
{
    /// <summary>
    /// 实体訂單付款明細檔服务
    /// </summary>
    [ModuleName("Secondary")]
    public class OrdPayDetailService : ServiceBase, IOrdPayDetailService
    {
		#region 本地化方法

        /// <summary>
        /// 新增訂單付款明細檔，新增成功返回true
        /// </summary>
        /// <param name="ordPayDetail">條件</param>
		public bool AddOrdPayDetail(List<OrdPayDetail> ordPayDetail)
		{
			try
            {
				PosInfo pos=GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> kv = new Dictionary<string, string>();
                // posNo goes in the dictionary, separate from the JSON body, so the body carries
                // only the payment list.
                kv.Add("posNo", pos.PosNo);

                // The body is {"ordPayDetail":[...]}, where the singular property name holds the
                // whole list.
                return ServiceStatic.AddOrdPayDetail(pos.IpAddress, kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { ordPayDetail=ordPayDetail })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
		}

        /// <summary>
        /// 根据flowNo获取数据信息
        /// </summary>
        public List<OrdPayDetail> GetOrdPayDetailByFlowNo(string flowNo)
		{
			try
            {
				PosInfo pos=GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add("posNo", pos.PosNo);
                // The Entity list is returned as given, with no filtering or null check here.
                return ServiceStatic.GetOrdPayDetailByFlowNo(pos.IpAddress, kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { flowNo=flowNo })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
		}

        #endregion

    }
}
