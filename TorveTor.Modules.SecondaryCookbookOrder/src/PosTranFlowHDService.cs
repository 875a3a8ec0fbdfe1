/*
 * Sends flow-line operations over the network rather than touching any local store. Each public
 * method except GetPosTranFlowHDPackageId works the same way. It reads the pos info from the
 * IPosFenviZa service and puts its PosNo into a fresh dictionary under the key "posNo". It
 * serializes its arguments into a JSON object with Newtonsoft and hands the pos info's IpAddress,
 * the dictionary and the JSON to the ServiceStatic method of the same name, returning that
 * result's Entity. The class holds no fields, so calls share no state, need no order and look up
 * pos info anew each time; any failure is rethrown as CommunicateException.
 */
using TorveTor.Core.Common;
using TorveTor.Core.System.Ioc;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.ACookbookOrder.Extensions;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace TorveTor.Modules.SecondaryCookbookOrder.Domain
{
    /// <summary>
    /// Implements IPosTranFlowHDService on top of ServiceBase, whose GetService supplies the
    /// IPosFenviZa instance used by every networked method.
    /// </summary>
    [ModuleName("Secondary")]
    public class PosTranFlowHDService : ServiceBase, IPosTranFlowHDService
    {
        /// <summary>
        /// Sends the whole list in a single request. An empty list still makes a request, carrying
        /// an empty array. A null list is written as null under default serializer settings.
        /// </summary>
        public bool AddPosTranFlowHD(List<PosTranFlowHD> posTranFlowHDs)
        {
            try
            {
                // The pos info is read inside the try block. If the service or its info cannot be
                // obtained, that surfaces as CommunicateException, not as its own exception type.
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                // A new dictionary per call means Add can never hit an existing posNo key. A null
                // PosNo is simply stored as a null value, since dictionary values may be null.
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // The list goes under the JSON key "posTranFlowHDs", so the body looks like
                // {"posTranFlowHDs":[...]}. The main terminal reads the lines from that key, so renaming
                // the anonymous property changes the request.
                return ServiceStatic.AddPosTranFlowHD(posInfo.IpAddress, param, JsonConvert.SerializeObject(new {posTranFlowHDs = posTranFlowHDs})).Entity;
            }
            catch (System.Exception)
            {
                // The new exception is built with no arguments, so callers see the same type
                // whatever failed: serialization, the remote call, or reading Entity when the call
                // returns null. The caught exception is not carried along.
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Performs the same exchange as AddPosTranFlowHD but for one record. That record is
        /// wrapped under the key posTranFlowHD, so the body holds an object rather than an array.
        /// </summary>
        public bool AddSinglePosTranFlowHD(PosTranFlowHD posTranFlowHD)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.AddSinglePosTranFlowHD(posInfo.IpAddress, param, JsonConvert.SerializeObject(new {posTranFlowHD = posTranFlowHD })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 合并流水单
        /// </summary>
        /// <param name="targetFlowNo">目标流水单号</param>
        /// <param name="flowNos">合并的流水单号</param>
        /// <returns></returns>
        public bool CombinedTranFlowHD(string targetFlowNo, string[] flowNos)
        {
            try
            {
                // Both the target and the sources travel in one body. For example, targetFlowNo
                // "T1" with flowNos ["A","B"] becomes {"targetFlowNo":"T1","flowNos":["A","B"]}.
                // Nothing here checks that the array is non-empty or that it excludes the target.
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.CombinedTranFlowHD(posInfo.IpAddress, param, JsonConvert.SerializeObject(new {targetFlowNo = targetFlowNo, flowNos = flowNos })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 取消折扣
        /// </summary>
        /// <param name="id">单品id</param>
        /// <returns></returns>
        public bool CancelDiscount(int id)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // Only the line id goes into the body, e.g. {"id":12} for id 12. The terminal
                // number travels separately in the dictionary, never in the JSON.
                return ServiceStatic.CancelDiscount(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { id = id }) ).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 赠菜
        /// </summary>
        /// <param name="id">单品id</param>
        /// <param name="sellway">卖赠理由id</param>
        /// <returns></returns>
        public bool GiveawayFood(int id, string sellway)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // sellway is passed through as given. A null sellway becomes "sellway":null under
                // default settings rather than being dropped.
                return ServiceStatic.GiveawayFood(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { id = id, sellway = sellway })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 单品改价
        /// </summary>
        /// <param name="id">单品id</param>
        /// <param name="discount">折扣</param>
        /// <param name="dscStrExt">理由</param>
        /// <returns></returns>
        public bool DiscountFood(int id, decimal discount,string dscStrExt)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // discount is a decimal written as a JSON number, e.g. 0.85m as 0.85, so no
                // rounding or range check happens on this side.
                return ServiceStatic.DiscountFood(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { id = id, discount = discount, dscStrExt = dscStrExt })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 根据id，从未下单流水单里删除一条流水单
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeletePosTranFlowHDById(int id)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // Identifies the record by integer id, whereas DelPosTranFlowHDByFlowNo below
                // sends a flow number string.
                return ServiceStatic.DeletePosTranFlowHDById(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { id = id })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Sends {"flowNo":...}. The whole selection rests on that one string, and a null flowNo is
        /// sent as null rather than rejected.
        /// </summary>
        public bool DelPosTranFlowHDByFlowNo(string flowNo)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.DelPosTranFlowHDByFlowNo(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Returns the Entity list exactly as received. Whether it can be null or empty depends on
        /// the response, since no default is substituted here.
        /// </summary>
        public List<PlaceOrder> GetPlaceOrderTranFlow(List<string> flowNos)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.GetPlaceOrderTranFlow(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNos = flowNos })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        public List<PosTranFlowHD> GetPosTranFlowHD()
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // new { } serializes to {}, so the body carries no filter at all. The posNo in the
                // dictionary is the only input passed along.
                return ServiceStatic.GetPosTranFlowHD(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Sends the same body shape as GetPosTranFlowHDByFlowNoOrStats. The two differ only in
        /// which ServiceStatic method receives the request.
        /// </summary>
        public List<PosTranFlowHD> GetPosTranFlowHDByFlowNo(string flowNo)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.GetPosTranFlowHDByFlowNo(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 根据流水单号，获取所有流水单
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public List<PosTranFlowHD> GetPosTranFlowHDByFlowNoOrStats(string flowNo)
        {
            try
            {
                // Sends {"flowNo":...} just like GetPosTranFlowHDByFlowNo. Any difference in which
                // records come back lies in the ServiceStatic method called, not in the request
                // built here.
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.GetPosTranFlowHDByFlowNoOrStats(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Returns a single PosTranFlowHD rather than a list. The caller receives whatever Entity
        /// holds, including null if the response carries none.
        /// </summary>
        public PosTranFlowHD GetPosTranFlowHDById(int id)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.GetPosTranFlowHDById(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { id = id})).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Unlike every other member, this makes no request and reads no pos info. Its result is
        /// the constant 0 regardless of any flow state.
        /// </summary>
        public int GetPosTranFlowHDPackageId()
        {
            return 0;
        }

        /// <summary>
        /// 撤销已下单的支付单
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool RemovePlaceOrderTranFlow(string flowNo)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // Sends only the flow number, in the same shape as DelPosTranFlowHDByFlowNo. The
                // two methods differ solely in the ServiceStatic method they call.
                return ServiceStatic.RemovePlaceOrderTranFlow(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 根据流水单，从数据库和内存删除一批未下单的流水单
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool RemoveUnPlaceOrderTranFlow(string flowNo,string[] excludeFoodNo=null)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // excludeFoodNo defaults to null. Omitting it sends "excludeFoodNo":null under
                // default settings, while an empty array sends [], so the receiver sees two
                // different bodies for these cases.
                return ServiceStatic.RemoveUnPlaceOrderTranFlow(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo, excludeFoodNo = excludeFoodNo })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 单品退菜
        /// </summary>
        /// <param name="id">单品id</param>
        /// <param name="qty">退菜数量</param>
        /// <param name="tranReason">理由</param>
        /// <returns></returns>
        public bool ReturnFood(int id, decimal qty,string tranReason)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // For example, ReturnFood(5, 1.5m, "r") sends {"id":5,"qty":1.5,"tranReason":"r"}.
                // No check here keeps qty positive or within the line's quantity.
                return ServiceStatic.ReturnFood(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { id = id, qty = qty, tranReason = tranReason })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 设置流水单
        /// </summary>
        /// <param name="flowNo">流水单号</param>
        /// <param name="inUse"></param>
        /// <returns></returns>
        public bool SetPosTranFlowSuccess(string flowNo,string inUse)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // inUse is a string parameter, so it is sent as a quoted JSON string rather than a
                // boolean. Callers must pass whatever text the receiver expects.
                return ServiceStatic.SetPosTranFlowSuccess(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo, inUse = inUse })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 做法备注
        /// </summary>
        /// <param name="id">单品id</param>
        /// <param name="taste">备注</param>
        /// <returns></returns>
        public bool SetRemark(int id,string taste)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // The remark text goes under the key taste. Renaming the parameter would rename
                // the JSON key the receiver reads.
                return ServiceStatic.SetRemark(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { id = id, taste = taste })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 将流水单待请求
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool SetWaitById(int id)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // Sends the integer id. SetWaitByFlowNo below performs the same kind of request
                // keyed by a flow number instead.
                return ServiceStatic.SetWaitById(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { id = id})).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 转菜
        /// </summary>
        /// <param name="id">单品id</param>
        /// <param name="targetFlowNO">目标流水单</param>
        /// <returns></returns>
        public bool TurnFood(int id,string targetFlowNO)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // The key is spelled targetFlowNO with a capital O, unlike flowNo elsewhere. Keys
                // are case-sensitive in the body, so this spelling must be kept.
                return ServiceStatic.TurnFood(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { id = id, targetFlowNO = targetFlowNO })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// 更新菜品
        /// </summary>
        /// <param name="id">菜品id</param>
        /// <param name="saleQty">菜品数量</param>
        /// <returns></returns>
        public bool UpdatePosTranFlowHD(int id, decimal saleQty)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                // Identifies the line by integer id and sends saleQty as a decimal number.
                // UpdatePosTranFlowHD1 instead identifies it by flowNo plus a foodId string.
                return ServiceStatic.UpdatePosTranFlowHD(posInfo.IpAddress, param, JsonConvert.SerializeObject(new {id=id,saleQty=saleQty })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }
        /// <summary>
        /// Sends both foodNo and flowNo in one body. Either being null is sent as null, with no
        /// local check.
        /// </summary>
        public bool DeletePosTranFlowHDByFoodNo(string foodNo, string flowNo)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.DeletePosTranFlowHDByFoodNo(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { foodNo = foodNo, flowNo = flowNo })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }
        /// <summary>
        /// Like GetPosTranFlowHD, this sends an empty {} body, so the request differs from that
        /// method only by the ServiceStatic method called.
        /// </summary>
        public List<PosTranFlowHD> GetPosTranFlowHDByQuickFlag()
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.GetPosTranFlowHDByQuickFlag(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }
        /// <summary>
        /// Builds the same {"flowNo","inUse"} body as SetPosTranFlowSuccess, with inUse again sent
        /// as a string.
        /// </summary>
        public bool SetTakeOrderUse(string flowNo, string inUse)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.SetTakeOrderUse(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo, inUse = inUse })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// The flow-number counterpart of SetWaitById. The body is {"flowNo":...} with no id.
        /// </summary>
        public bool SetWaitByFlowNo(string flowNo)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.SetWaitByFlowNo(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }
        /// <summary>
        /// Extends DiscountFood's body with discountAmt. Both discount and discountAmt are sent as
        /// given, and nothing here keeps them consistent with each other.
        /// </summary>
        public bool DiscountFood1(int id, decimal discount, decimal discountAmt, string dscStrExt)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.DiscountFood1(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { id = id, discount = discount, discountAmt = discountAmt, dscStrExt = dscStrExt })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }
        /// <summary>
        /// Takes only the flow number. Whatever is cancelled is decided by the receiver for that
        /// whole flow, not per line.
        /// </summary>
        public bool CancelPriceByOrderDiscount(string flowNo)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.CancelPriceByOrderDiscount(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }
        /// <summary>
        /// Carries the same discount and dscStrExt fields as DiscountFood, but keyed by flowNo
        /// instead of a line id.
        /// </summary>
        public bool SetPriceByOrderDiscount(string flowNo, decimal discount, string dscStrExt)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.SetPriceByOrderDiscount(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo, discount = discount, dscStrExt = dscStrExt })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }
        /// <summary>
        /// The key TotalAmt keeps its capital T. For example, ("A1", 100m, 5m, "x") becomes
        /// {"flowNo":"A1","TotalAmt":100.0,"spDisc":5.0,"dscStrExt":"x"}, since Newtonsoft gives
        /// whole decimals a ".0".
        /// </summary>
        public bool SetPriceByOrderSpDiscount(string flowNo, decimal TotalAmt, decimal spDisc, string dscStrExt)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.SetPriceByOrderSpDiscount(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo, TotalAmt = TotalAmt, spDisc = spDisc, dscStrExt = dscStrExt })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// foodId is a string here, while other line methods take an integer id. saleQty travels as
        /// a decimal number.
        /// </summary>
        public bool UpdatePosTranFlowHD1(string flowNo, string foodId, decimal saleQty)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.UpdatePosTranFlowHD1(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo, foodId = foodId, saleQty = saleQty })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Sends flowNo with both discount and discountAmt, mirroring DiscountFood1 at flow level.
        /// No relation between the two values is enforced.
        /// </summary>
        public bool SetPriceByOrderDiscount1(string flowNo, decimal discount, decimal discountAmt, string dscStrExt)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.SetPriceByOrderDiscount1(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo, discount = discount, discountAmt = discountAmt, dscStrExt = dscStrExt })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }
        /// <summary>
        /// The id travels beside the serialized record rather than inside it, so the body has two
        /// top-level keys, id and posTranFlowHD.
        /// </summary>
        public bool EditPackagePosTranFlowHD(int id, PosTranFlowHD posTranFlowHD)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.EditPackagePosTranFlowHD(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { id = id, posTranFlowHD = posTranFlowHD })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }
        public List<PosTranFlowHD> GetPosTranFlowHDBySuitNo(string flowNo,string suitNo)
        {
            try
            {
                // Both flowNo and suitNo are sent. A null suitNo is serialized as null rather than
                // omitted under default settings.
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.GetPosTranFlowHDBySuitNo(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNo = flowNo, suitNo = suitNo })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }
        /// <summary>
        /// 根据流水涞水获取流水表，不移除数据
        /// </summary>
        /// <param name="flowNos"></param>
        /// <returns></returns>
        public List<PosTranFlowHD> GetPosTranFlowHDByFlowNos(string[] flowNos)
        {
            try
            {
                // The string array serializes to a JSON array, the same shape
                // GetPlaceOrderTranFlow produces from its List<string>.
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.GetPosTranFlowHDByFlowNos(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { flowNos = flowNos })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }

        /// <summary>
        /// Because of params, DeletePosTranFlowHDByUnconfirmed(3, 7) sends {"tids":[3,7]}. A call
        /// with no arguments still makes a request, with an empty array.
        /// </summary>
        public bool DeletePosTranFlowHDByUnconfirmed(params int[] tids)
        {
            try
            {
                var posInfo = GetService<IPosFenviZa>().GetPosInfo();
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("posNo", posInfo.PosNo);
                return ServiceStatic.DeletePosTranFlowHDByUnconfirmed(posInfo.IpAddress, param, JsonConvert.SerializeObject(new { tids = tids })).Entity;
            }
            catch (System.Exception)
            {
                throw new CommunicateException();
            }
        }
    }
}
