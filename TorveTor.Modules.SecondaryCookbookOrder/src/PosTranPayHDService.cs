/*
 * Forwards reads and writes of PosTranPayHD records to the terminal at PosInfo.IpAddress, with the
 * same request shape as the other Secondary services. Each request puts PosInfo.PosNo into a
 * dictionary under "posNo", puts the arguments into a JSON object, and returns the Entity of the
 * result. Most methods name one record by id or a group of records by flowNo, and they return the
 * remote boolean, count or records unchanged. None of these methods stores a result, so they can
 * be called in any order and every read makes a new request. Failures on the request path become
 * CommunicateException, and GetPosTranPayHDPackageId makes no request and returns 0.
 */
using System;
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Core.System.Ioc;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Modules.ACookbookOrder.Extensions;
namespace TorveTor.Modules.SecondaryCookbookOrder.Domain
{
    [ModuleName("Secondary")]
    public partial class PosTranPayHDService : ServiceBase, IPosTranPayHDService
    {
        #region 实现接口

        /// <summary>
        /// The list goes under the key "posTranFlowHDs" although it holds PosTranPayHD items,
        /// because the JSON key comes from the anonymous property name and not from the parameter's
        /// type.
        /// </summary>
        public bool AddPosTranPayHD(List<PosTranPayHD> posTranFlowHDs)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                // The whole list travels in one request, and the result is a single bool for the
                // batch, not one per record.
                return posInfo.IpAddress.AddPosTranPayHD(dic, JsonConvert.SerializeObject(new
                {
                    posTranFlowHDs = posTranFlowHDs

                })).Entity;
            }
            catch (Exception)
            {

                // As in every method here, the original exception is dropped, so a failed PosInfo
                // lookup and a failed remote call look the same to callers.
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Unlike AddPosTranPayHD, this returns an int taken from Entity. The record travels under
        /// "payHD".
        /// </summary>
        public int AddSinglePosTranPayHD(PosTranPayHD payHD)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.AddSinglePosTranPayHD(dic, JsonConvert.SerializeObject(new
                {
                    payHD = payHD
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Sends {"flowNo": flowNo}. The trailing comma in the anonymous object is valid C# and
        /// adds no JSON property.
        /// </summary>
        public bool CanelDiscToAmt(string flowNo)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.CanelDiscToAmt(dic, JsonConvert.SerializeObject(new
                {
                    flowNo = flowNo,

                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// id and payAmt are sent together. For example, id 7 gives "id":7 as a JSON number next to
        /// payAmt, and nothing is checked locally before sending.
        /// </summary>
        public bool ModifyPosTranPayHDById(int id, decimal payAmt)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.ModifyPosTranPayHDById(dic, JsonConvert.SerializeObject(new
                {
                    id = id,
                    payAmt = payAmt
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// DelPosTranPayHDByDisCount, DelPosTranPayHDByDisCountAmt, DelPosTranPayHDByFlowNo and
        /// DelPosTranPayHDByMemberDisCount send the same body {"flowNo": flowNo}. Only the
        /// extension method called tells them apart, so changing one of these means finding the
        /// right call and not the payload.
        /// </summary>
        public bool DelPosTranPayHDByDisCount(string flowNo)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.DelPosTranPayHDByDisCount(dic, JsonConvert.SerializeObject(new
                {
                    flowNo = flowNo,
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 取消处理主单付款 之 单菜取消折让
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool DelPosTranPayHDByDisCountAmt(string flowNo)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                // Same flowNo-only body as DelPosTranPayHDByDisCount; only the extension method
                // differs.
                return posInfo.IpAddress.DelPosTranPayHDByDisCountAmt(dic, JsonConvert.SerializeObject(new
                {
                    flowNo = flowNo,
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        public bool DelPosTranPayHDByFlowNo(string flowNo)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                // Same flowNo-only body. The extension method named DelPosTranPayHDByFlowNo is the
                // only thing that separates this from the discount deletes above.
                return posInfo.IpAddress.DelPosTranPayHDByFlowNo(dic, JsonConvert.SerializeObject(new
                {
                    flowNo = flowNo,
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Deletes by id with {"id": id}. The id is not validated here, and the bool returned is
        /// whatever Entity holds.
        /// </summary>
        public bool DelPosTranPayHDById(int id)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.DelPosTranPayHDById(dic, JsonConvert.SerializeObject(new
                {
                    id = id
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        public bool DelPosTranPayHDByMemberDisCount(string flowNo)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                // Same flowNo-only body as the other flowNo deletes; only the extension method
                // differs.
                return posInfo.IpAddress.DelPosTranPayHDByMemberDisCount(dic, JsonConvert.SerializeObject(new
                {
                    flowNo = flowNo,
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 获得 流水账单
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public List<PosTranPayHD> GetPosTranPayHDByFlowNo(string flowNo)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                // The list is returned straight from Entity, and nothing here replaces a null list
                // with an empty one.
                return posInfo.IpAddress.GetPosTranPayHDByFlowNo(dic, JsonConvert.SerializeObject(new
                {
                    flowNo = flowNo,
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Single-record lookup by id. The record is returned from Entity without a null check, so
        /// callers must handle a missing record themselves.
        /// </summary>
        public PosTranPayHD GetPosTranPayHDById(int id)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.GetPosTranPayHDById(dic, JsonConvert.SerializeObject(new
                {
                    id = id
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        public List<PosTranPayHD> GetPosTranPayHDs()
        {
            try
            {
                // Follows the same path as the other methods, sends "{}" and returns every record
                // in Entity.
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.GetPosTranPayHDs(dic, JsonConvert.SerializeObject(new { })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 取得套餐id（折扣使用）
        /// </summary>
        /// <returns></returns>
        public int GetPosTranPayHDPackageId()
        {
            try
            {
                return 0;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }      

        #endregion
    }
}
