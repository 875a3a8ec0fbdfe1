/*
 * Forwards each order operation of this terminal to the terminal at PosInfo.IpAddress and caches
 * only the order count. Every method asks the IPosFenviZa service for PosInfo, puts PosInfo.PosNo
 * into a new dictionary under "posNo", serializes its arguments into a JSON object with
 * Newtonsoft, calls the matching extension method on IpAddress, and returns the Entity of its
 * result. Any exception on that path reaches the caller as a new CommunicateException, whether it
 * comes from the PosInfo lookup, serialization, the call or reading Entity. GetPosTranOrderCount
 * keeps its answer in _orderCount, and the four methods that change orders clear that field before
 * their request.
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
    /// <summary>
    /// 追加点菜或 细单 的基础底台服务
    /// </summary>
    [ModuleName("Secondary")]
    public class PosTranOrderService : ServiceBase, IPosTranOrderService
    {
        /// <summary>
        /// 点菜总数缓存
        /// </summary>
        int? _orderCount;

        /// <summary>
        /// The order is wrapped as {"posTranOrder": ...}, so the JSON body holds it under that key
        /// and not as the top-level object.
        /// </summary>
        public bool AddPosTranOrders(PosTranOrder posTranOrder)
        {
            try
            {
                // The cache is cleared before the remote call, so a call that throws still makes
                // the next GetPosTranOrderCount ask again.
                _orderCount = null;
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                // Each call builds a new dictionary that holds only posNo, so Add cannot hit a
                // duplicate key.
                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                // A false Entity is returned as it is; only exceptions become
                // CommunicateException.
                return posInfo.IpAddress.AddPosTranOrders(dic, JsonConvert.SerializeObject(new
                {
                    posTranOrder = posTranOrder,
                })).Entity;               
            }
            catch (Exception)
            {

                // The caught exception is not passed on, so callers see only CommunicateException
                // and not the original type or message.
                throw new CommunicateException();
            }           
        }

        /// <summary>
        /// 获取订单数
        /// </summary>
        /// <returns></returns>
        public int GetPosTranOrderCount()
        {
            try
            {
                // The count is fetched from the primary terminal once and then served from
                // _orderCount. AddPosTranOrders, PlaceOrder, RemovePosTranOrderByFlowNo and TakeOrder
                // set it back to null, so the next call asks again.
                if (!_orderCount.HasValue)
                {
                    //一号位下单 服务器直接下单 调用网络命令
                    PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                    var dic = new Dictionary<string, string>();
                    dic.Add("posNo", posInfo.PosNo);
                    // The anonymous object has no properties and serializes to "{}", so the
                    // request carries nothing beyond the posNo entry.
                    var result = posInfo.IpAddress.GetPosTranOrderCount(dic, JsonConvert.SerializeObject(new
                    {
                    }));
                    _orderCount = result.Entity;
                }
                return _orderCount.GetValueOrDefault();
            }
            catch (Exception)
            {

                // If the request fails before the assignment above, _orderCount stays unset, so
                // the next call tries the request again.
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 获取服务器 所有 点单
        /// </summary>
        /// <returns></returns>
        public List<PosTranOrder> GetPosTranOrders()
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                // Each call makes a new request; the list is neither cached nor filtered before it
                // is returned.
                return posInfo.IpAddress.GetPosTranOrders(dic, JsonConvert.SerializeObject(new
                {

                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 根据流水号 获得订单
        /// </summary>
        /// <returns></returns>
        public PosTranOrder GetPosTranOrdersByFlowNo(string flowNo)
        {
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                // Newtonsoft includes null properties by default, so a null flowNo is sent as
                // {"flowNo":null} and is not left out.
                return posInfo.IpAddress.GetPosTranOrdersByFlowNo(dic, JsonConvert.SerializeObject(new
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
        /// 下单
        /// </summary>
        /// <param name="flowNo"></param>
        /// <param name="totalAmt"></param>
        public bool PlaceOrder(string flowNo, decimal totalAmt)
        {
            try
            {
                // Placing an order changes the count, so the cache is cleared here before the
                // request, as in AddPosTranOrders.
                _orderCount = null;
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                // flowNo and totalAmt are sent together in one JSON object; totalAmt is written as
                // a JSON number.
                return posInfo.IpAddress.PlaceOrder(dic, JsonConvert.SerializeObject(new
                {
                    flowNo = flowNo,
                    totalAmt = totalAmt
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 根据流水号 移除 订单
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool RemovePosTranOrderByFlowNo(string flowNo)
        {
            try
            {
                // Removing an order changes the count, so the cache is cleared before the request.
                _orderCount = null;
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.RemovePosTranOrderByFlowNo(dic, JsonConvert.SerializeObject(new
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
        /// 设置整单备注
        /// </summary>
        /// <param name="flowNo"></param>
        /// <param name="tasteList"></param>
        /// <returns></returns>
        public bool SetWholeRemark(string flowNo, string[] tasteList)
        {
            // tasteList is sent as a JSON array of strings. This write leaves _orderCount as it
            // is, so a cached count survives it.
            try
            {
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                // The extension method called here is named SetTranOrderWholeRemark and not
                // SetWholeRemark.
                return posInfo.IpAddress.SetTranOrderWholeRemark(dic, JsonConvert.SerializeObject(new
                {
                    flowNo = flowNo,
                    tasteList = tasteList
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Both flow numbers go in one body. For example, TakeOrder("A1", "B2") sends
        /// {"flowNo":"A1","newFlowNo":"B2"}.
        /// </summary>
        public bool TakeOrder(string flowNo, string newFlowNo)
        {
            try
            {
                // The count cache is cleared first, as in the other methods that change orders.
                _orderCount = null;
                //一号位下单 服务器直接下单 调用网络命令
                PosInfo posInfo = GetService<IPosFenviZa>().GetPosInfo();

                var dic = new Dictionary<string, string>();
                dic.Add("posNo", posInfo.PosNo);
                return posInfo.IpAddress.TakeOrder(dic, JsonConvert.SerializeObject(new
                {
                    flowNo = flowNo,
                    newFlowNo = newFlowNo
                })).Entity;
            }
            catch (Exception)
            {

                throw new CommunicateException();
            }
        }

    }
}
