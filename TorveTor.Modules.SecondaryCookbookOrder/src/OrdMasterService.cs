/*
 * Handles order master creation, lookups, state changes and paged listings by forwarding each
 * request to the ServiceStatic method of the same name. Every method follows one sequence: fetch
 * PosInfo from IPosFenviZa, build a dictionary holding posNo, serialize the arguments into an
 * anonymous JSON object, and return the Entity of the result. The service keeps no state between
 * calls, so each request uses the POS info current at that moment. Any exception, from the lookup
 * or the call, becomes CommunicateException.
 */
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.Core.System.Ioc;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.ACookbookOrder.Extensions;
using System;
using System.Collections.Generic;

namespace TorveTor.Modules.SecondaryCookbookOrder.Domain
{
    /// <summary>
    /// 實體訂單主檔服務
    /// </summary>
    [ModuleName("Secondary")]
    public class OrdMasterService : ServiceBase, IOrdMasterService
    {

        #region 本地化方法

        /// <summary>
        /// 新增訂單主檔，新增成功返回true
        /// </summary>
        /// <param name="ordMaster">條件</param>
        public bool AddOrdMaster(OrdMaster ordMaster)
        {
            try
            {
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add("posNo", pos.PosNo);

                // The body is {"ordMaster":{...}}, so the order object is nested rather than sent
                // at the top level.
                return ServiceStatic.AddOrdMaster(pos.IpAddress, kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { ordMaster = ordMaster })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }
        #endregion


		#region 新增实体服务接口方法

		/// <summary>
		/// 根据orderNo,wmFrom获取数据信息
		/// </summary>
		public OrdMaster GetOrdMasterByNo(string orderNo, string wmFrom)
		{
			try
			{
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add("posNo", pos.PosNo);
                // Both keys are always present; under Newtonsoft defaults a null wmFrom serializes
                // as "wmFrom":null rather than being dropped.
                return ServiceStatic.GetOrdMasterByNo(pos.IpAddress, kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { orderNo = orderNo, wmFrom = wmFrom })).Entity;
			}
			catch (Exception)
			{
				throw new CommunicateException();
			}
		}

		/// <summary>
		/// 根据flowNo获取数据信息
		/// </summary>
		public OrdMaster GetOrdMasterByFlowNo(string flowNo)
		{
			try
			{
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add("posNo", pos.PosNo);
				return ServiceStatic.GetOrdMasterByFlowNo(pos.IpAddress, kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { flowNo = flowNo })).Entity;
			}
			catch (Exception)
			{
				throw new CommunicateException();
			}
		}

		/// <summary>
		/// Passes flowNo, wmFrom and tranFlowNo to ServiceStatic.ConfirmOrder in one JSON body and
		/// returns its bool Entity.
		/// </summary>
		public bool ConfirmOrder(string flowNo, string wmFrom, string tranFlowNo)
		{
			try
			{
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add("posNo", pos.PosNo);

                // For example, flowNo "F1", wmFrom "W" and tranFlowNo "T" give
                // {"flowNo":"F1","wmFrom":"W","tranFlowNo":"T"}.
                return ServiceStatic.ConfirmOrder(pos.IpAddress, kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { flowNo = flowNo, wmFrom = wmFrom, tranFlowNo = tranFlowNo })).Entity;
			}
			catch (Exception)
			{
				throw new CommunicateException();
			}
		}

		/// <summary>
		/// Takes the same three values and payload shape as ConfirmOrder, but sends them to
		/// ServiceStatic.CancelPendeOrder.
		/// </summary>
		public bool CancelPendeOrder(string flowNo, string wmFrom, string tranFlowNo)
		{
			try
			{
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add("posNo", pos.PosNo);
                return ServiceStatic.CancelPendeOrder(pos.IpAddress, kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { flowNo = flowNo, wmFrom = wmFrom, tranFlowNo = tranFlowNo })).Entity;
			}
			catch (Exception)
			{
				throw new CommunicateException();
			}
		}

		/// <summary>
		/// 分页
		/// </summary>
		/// <param name="queryParams">查询参数</param>
		public Page<OrdMaster> GetPendingOrdMasterPaging(QueryOrdMasterParams queryParams)
		{
			try
			{
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add("posNo", pos.PosNo);

				// The query object is nested under a queryParams property, so the paging fields
				// sit one level down, and the returned Page comes straight from Entity.
				return ServiceStatic.GetPendingOrdMasterPaging(pos.IpAddress, kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { queryParams = queryParams })).Entity;
			}
			catch (Exception)
			{
				throw new CommunicateException();
			}
		}

		/// <summary>
		/// 分页
		/// </summary>
		/// <param name="queryParams">查询参数</param>
		public Page<OrdMaster> GetProcessOrdMasterPaging(QueryOrdMasterParams queryParams)
		{
			try
			{
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add("posNo", pos.PosNo);

                // Apart from the ServiceStatic method, this is identical to the pending query, so
                // the same QueryOrdMasterParams shape serves all three paged lists.
                return ServiceStatic.GetProcessOrdMasterPaging(pos.IpAddress, kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { queryParams = queryParams })).Entity;
			}
			catch (Exception)
			{
				throw new CommunicateException();
			}
		}

		/// <summary>
		/// 分页
		/// </summary>
		/// <param name="queryParams">查询参数</param>
		public Page<OrdMaster> GetCancelOrdMasterPaging(QueryOrdMasterParams queryParams)
		{
			try
			{
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add("posNo", pos.PosNo);

                return ServiceStatic.GetCancelOrdMasterPaging(pos.IpAddress, kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { queryParams = queryParams })).Entity;
			}
			catch (Exception)
			{
				throw new CommunicateException();
			}
		}

		/// <summary>
		/// Sends the whole order master under ordMaster, the same shape AddOrdMaster uses, to
		/// ServiceStatic.UpdateCancelOrder.
		/// </summary>
		public bool UpdateCancelOrder(OrdMaster ordMaster)
		{
			try
			{
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add("posNo", pos.PosNo);
                return ServiceStatic.UpdateCancelOrder(pos.IpAddress, kv, Newtonsoft.Json.JsonConvert.SerializeObject(new { ordMaster = ordMaster })).Entity;
			}
			catch (Exception)
			{
				// As in the other methods, the caught exception is discarded and only
				// CommunicateException reaches the caller.
				throw new CommunicateException();
			}
		}

		#endregion
    }
}
