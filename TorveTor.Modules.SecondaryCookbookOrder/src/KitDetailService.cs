/*
 * Forwards kit detail, kit master, bill and kit print requests to ServiceStatic, addressed by the
 * IP address of the current POS from IPosFenviZa. Each method looks up the POS info on every call,
 * wraps any argument in a one-property JSON object, and returns the Entity of the result. Unlike
 * the order services, these calls send no posNo pair. Any exception on the way, including a failed
 * POS lookup, reaches the caller as a bare CommunicateException.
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
    /// 实体台卡明细档服务
    /// </summary>
    [ModuleName("Secondary")]
    public class KitDetailService : ServiceBase, IKitDetailService
    {
        #region 本地化方法

        /// <summary>
        /// 新增台卡明细档，新增成功返回true
        /// </summary>
        /// <param name="KitDetail">条件</param>
        public bool AddKitDetail(List<KitDetail> KitDetail)
        {
            try
            {
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                // The list goes under the property name kitDetail, so two items serialize as
                // {"kitDetail":[{...},{...}]}, and a null list gives {"kitDetail":null}.
                return ServiceStatic.AddKitDetail(pos.IpAddress, Newtonsoft.Json.JsonConvert.SerializeObject(new {kitDetail=KitDetail})).Entity;
            }
            catch (Exception)
            {
                // The caught exception is not attached, so callers see only CommunicateException
                // with no inner cause.
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 新增台卡明细档，新增成功返回true
        /// </summary>
        /// <param name="KitDetail">条件</param>
        public bool AddKitDetails(List<KitDetail> KitDetail)
        {
            try
            {
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                // Same payload shape as AddKitDetail; only the ServiceStatic method called
                // differs.
                return ServiceStatic.AddKitDetails(pos.IpAddress, Newtonsoft.Json.JsonConvert.SerializeObject(new { kitDetail= KitDetail })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 新增台卡主档，新增成功返回true
        /// </summary>
        /// <param name="KitMaster">条件</param>
        public bool AddKitMaster(List<KitMaster> KitMaster)
        {
            try
            {
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                // Here the property name is kitMaster, which matches the list type.
                return ServiceStatic.AddKitMaster(pos.IpAddress, Newtonsoft.Json.JsonConvert.SerializeObject(new { kitMaster= KitMaster })).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Sends only the POS IP address and no JSON body.
        /// </summary>
        public List<TblPosBill> GetPosBillAll()
        {
            try
            {
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
                return ServiceStatic.GetPosBillAll(pos.IpAddress).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }

        public List<tblkitPrtInfo> GetKitPrintAll()
        {
            try
            {
                PosInfo pos = GetService<IPosFenviZa>().GetPosInfo();
               // A null result from ServiceStatic would throw on .Entity inside the try and so
               // also become CommunicateException.
               return ServiceStatic.GetKitPrintAll(pos.IpAddress).Entity;
            }
            catch (Exception)
            {
                throw new CommunicateException();
            }
        }


        #endregion

    }
}
