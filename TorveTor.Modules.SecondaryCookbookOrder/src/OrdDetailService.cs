/*
 * Sends order detail writes and lookups by flow number to ServiceStatic for the current POS. Each
 * call fetches PosInfo, then passes its IP address, a one-entry dictionary carrying the POS number
 * under "posNo", and the arguments as a JSON object. A failure at any step is rethrown as
 * CommunicateException.
 */
using TorveTor.Core.Common;
using TorveTor.Core.System.Ioc;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.ACookbookOrder.Extensions;
using PosPrint.model;
using System;
using System.Collections.Generic;

namespace TorveTor.Modules.SecondaryCookbookOrder.Domain
{
    /// <summary>
    /// 実体訂單明細檔服務
    /// </summary>
    [ModuleName("Secondary")]
    public class OrdDetailService : ServiceBase, IOrdDetailService
    {
		#region 本地化方法

        /// <summary>
        /// 新增訂單明細檔，新增成功返回true
        /// </summary>
        /// <param name="orderDetails">條件</param>
		public bool AddOrdDetail(List<OrdDetail> orderDetails)
		{
			try
            {
				PosInfo pos=GetService<IPosFenviZa>().GetPosInfo();
                // A fresh dictionary is built on each call, so Add cannot hit a duplicate key, and
                // a null PosNo is stored as a null value.
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add("posNo", pos.PosNo);
                // The body serializes as {"orderDetails":[...]}.
                return ServiceStatic.AddOrdDetail(pos.IpAddress, kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { orderDetails=orderDetails })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
		}

		/// <summary>
		/// 根据flowNo获取数据信息
		/// </summary>
		public List<OrdDetail> GetOrdDetailByFlowNo(string flowNo)
		{
			try
            {
				PosInfo pos=GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add("posNo", pos.PosNo);
                // The flow number travels in the body as {"flowNo":"..."}, while posNo travels in
                // the dictionary.
                return ServiceStatic.GetOrdDetailByFlowNo(pos.IpAddress,kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { flowNo=flowNo })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
		}

        #endregion

    }
}
