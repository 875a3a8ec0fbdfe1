/*
 * Builds the endpoint URLs of a remote web API and hands each call to HttpProvider, returning the
 * reply as a ServiceResult of the requested type. Every URL has the form
 * {BaseUrl}/api/{module}/{action}: BaseUrl is captured once in the static constructor, and the
 * module names come from the private constants. Download methods call HttpProvider.GetResponse
 * with a caller-built urlParam string and a token, and most of them hit the same Crud/GetDowTable
 * action, differing only in the result type. Upload and command methods call HttpProvider.PostData
 * with a string body, an empty third argument and the token, except Verify and BindPosDef, which
 * also send an empty token. The class keeps no state besides BaseUrl, so its methods need no call
 * order, but callers must supply the token themselves.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.DataSync.Models;
using FoodItemSize = TorveTor.IModuleServices.CookbookOrder.Models.FoodItemSize;
using FoodTaste = TorveTor.IModuleServices.CookbookOrder.Models.FoodTaste;
using TorveTor.IModuleServices.ThirdAssistant.Models;

namespace TorveTor.IModuleServices.DataSync.Extensions
{
    /// <summary>
    /// Holds only static members, so it is used through its type name. Each method makes one
    /// synchronous call, because it returns the result directly rather than a Task, so the caller
    /// waits for the HTTP round trip. Nothing here catches or converts failures except
    /// AddClientTasks, and that one rethrows, so any exception from HttpProvider reaches the
    /// caller.
    /// </summary>
    public class ServiceStatic
    {
        /// <summary>
        /// Read once when the type is initialized. Later changes to
        /// ValvovanConfiguration.ServiceUrl do not reach this class until the process restarts.
        /// </summary>
        static readonly string BaseUrl;
        /// <summary>
        /// 会员管理模块
        /// </summary>
        const string UserModuleName = "User";
        /// <summary>
        /// 授权管理模块
        /// </summary>
        const string AuthorizationModuleName = "Authorization";
        /// <summary>
        /// 服务器设置模块
        /// </summary>
        const string PosDefModuleName = "PosDef";
        /// <summary>
        /// Pos授权模块
        /// </summary>
        const string PosInfoModuleName = "PosInfo";
        /// <summary>
        /// Crud模块
        /// </summary>
        const string CrudModuleName = "Crud";
        /// <summary>
        /// 结账记录模块
        /// </summary>
        const string UpPayRecordModuleName = "UpPayRecord";
        /// <summary>
        /// 会员管理模块
        /// </summary>
        const string MbInfoModuleName = "MbInfo";
        /// <summary>
        /// 账单模块
        /// </summary>
        const string TranPayModuleName = "TranPay";
        /// <summary>
        /// 交班模块
        /// </summary>
        const string ShiftModuleName = "Shift";

        /// <summary>
        /// 优惠券模块
        /// </summary>
        const string CouponsModuleName = "Coupons";

        /// <summary>
        /// 第三方接入
        /// </summary>
        const string WaiterTmpModuleName = "WaiterTmp";
        /// <summary>
        /// 仓库接口
        /// </summary>
        const string WareHouseModuleName = "WareHouse";

        /// <summary>
        /// Runs once, before the first use of any member of the class, so every URL below uses the
        /// value ServiceUrl had at that moment. If reading ValvovanConfiguration.ServiceUrl throws,
        /// the runtime wraps the error in a TypeInitializationException, and every later use of
        /// ServiceStatic fails the same way for the life of the process.
        /// </summary>
        static ServiceStatic()
        {
            // The value is not trimmed or checked. string.Format renders a null BaseUrl as empty,
            // which gives URLs that start with "/api/". A ServiceUrl ending in a slash gives
            // "//api/", because the format string adds its own slash before "api".
            BaseUrl = ValvovanConfiguration.ServiceUrl;
        }

        /// <summary>
        /// Posts pParam as the body to {BaseUrl}/api/Authorization/VerifyOem. Both trailing
        /// arguments are empty strings, so no token is sent and the caller needs none for this
        /// call. The reply is read as ServiceResult&lt;OemVerify&gt;.
        /// </summary>
        public static ServiceResult<OemVerify> Verify(string pParam)
        {
            return HttpProvider.PostData<ServiceResult<OemVerify>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, AuthorizationModuleName, "VerifyOem"), "", "");
        }
        /// <summary>
        /// Same shape as Verify but aimed at {BaseUrl}/api/PosDef/BindPosDef. It also sends an
        /// empty token and reads the reply as ServiceResult&lt;PosDefResult&gt;.
        /// </summary>
        public static ServiceResult<PosDefResult> BindPosDef(string pParam)
        {
            return HttpProvider.PostData<ServiceResult<PosDefResult>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, PosDefModuleName, "BindPosDef"), "", "");
        }
        /// <summary>
        /// 取用户信息数据
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<User>>> GetUserPackage(string urlParam, string token)
        {
            // Every Crud download below uses this same URL, {BaseUrl}/api/Crud/GetDowTable. Only
            // urlParam, the token and the generic type that HttpProvider produces differ. So
            // urlParam is the only input on the request side that tells, say, the User download
            // apart from the FoodInfo download.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<User>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }

        /// <summary>
        /// 取会员日志包
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<MbInfoLog>>> GetMbInfoLogPackage(string urlParam, string token)
        {
            // Uses the shared GetDowTable action. The rows come wrapped as
            // Package<IEnumerable<MbInfoLog>> inside ServiceResult, so callers unwrap two layers
            // to reach them.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<MbInfoLog>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        public static ServiceResult<Package<IEnumerable<SoluDetail>>> GetSoluDetailPackage(string urlParam, string token)
        {
            // Another GetDowTable download; it differs from its neighbours only in the SoluDetail
            // result type.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<SoluDetail>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 根据会员ID获取信息
        /// </summary>
        /// <param name="urlParam">URL参数</param>
        /// <param name="token">token</param>
        public static ServiceResult<String> GetMbInfoById(string urlParam, string token)
        {
            // Unlike the Crud downloads, this calls the MbInfo module's own GetMbInfoById action.
            // Its payload type is String, so the member data comes back as text and not as a typed
            // model; any parsing is left to the caller.
            return HttpProvider.GetResponse<ServiceResult<String>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, MbInfoModuleName, "GetMbInfoById"), token);
        }

        /// <summary>
        /// Mbtype包
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<MbType>>> GetMbTypePackage(string urlParam, string token)
        {
            // GetDowTable download whose rows are typed as MbType; the request is built exactly as
            // for the other Crud tables.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<MbType>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// Mbcard卡包
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<MbCard>>> GetMbCardPackage(string urlParam, string token)
        {
            // GetDowTable download typed as MbCard rows. Uploading cards goes through the MbInfo
            // module instead; see AddMbCard and PostMbCard.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<MbCard>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 会员批量流拉包
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<MbCardFlow>>> GetMbCardFlowPackage(string urlParam, string token)
        {
            // GetDowTable download typed as MbCardFlow rows. Card flow uploads go the other way
            // through MbInfo/UpCardFlow in PostUpCardFlow.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<MbCardFlow>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 会员下载
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<PosMbInfo>>> GetMbInfo(string urlParam, string token)
        {
            // Downloads PosMbInfo rows through the same GetDowTable action. The result type
            // differs from both MbInfoLog and the single member string that GetMbInfoById returns.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<PosMbInfo>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }

        /// <summary>
        /// 桌台信息
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<PosDeskInfo>>> GetPosDeskInfoPackage(string urlParam, string token)
        {
            // GetDowTable download typed as PosDeskInfo rows; the desk category rows come
            // separately from GetPosDeskCatPackage.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<PosDeskInfo>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }

        /// <summary>
        /// 优惠码下载
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<CodeInfo>>> GetCodeInfoPackage(string urlParam, string token)
        {
            // GetDowTable download typed as CodeInfo rows, returned in the usual Package wrapper.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<CodeInfo>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// TSPOS权限下载
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<TsPosInfo>>> GetTsPosInfoPackage(string urlParam, string token)
        {
            // GetDowTable download typed as TsPosInfo rows. Sending POS data the other way goes to
            // PosInfo/MoPosInfo in PostTsPosInfo, not to Crud.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<TsPosInfo>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// TSPOS群分包
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<TsGroups>>> GetTsGroupsPackage(string urlParam, string token)
        {
            // GetDowTable download typed as TsGroups rows; the request is built the same way as
            // every other Crud table.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<TsGroups>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 菜品搭配包
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<FoodSuit>>> GetFoodSuitPackage(string urlParam, string token)
        {
            // GetDowTable download typed as FoodSuit rows; the sub-item rows are fetched on their
            // own by GetFoodSuitExtPackage.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<FoodSuit>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 菜品搭配子项包
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<FoodSuitExt>>> GetFoodSuitExtPackage(string urlParam, string token)
        {
            // GetDowTable download typed as FoodSuitExt rows. It is a separate request from
            // GetFoodSuitPackage, so the two results come from two different round trips.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<FoodSuitExt>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 包厢包
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<PosRoomInfo>>> GetPosRoomInfoPackage(string urlParam, string token)
        {
            // GetDowTable download typed as PosRoomInfo rows, returned in the usual Package
            // wrapper.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<PosRoomInfo>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 仓库
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<WareHouse> GetWareHousePackage(string urlParam, string token)
        {
            // Calls the same GetDowTable action, but reads the payload as a single WareHouse
            // object, not as a Package of rows like its neighbours. The reply for the urlParam
            // used here must have that single-object shape.
            return HttpProvider.GetResponse<ServiceResult<WareHouse>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 流单
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<PosTranFlowHD>>> GetPosTranFlowHDPackage(string urlParam, string token)
        {
            // GetDowTable download typed as PosTranFlowHD rows; GetPosTranflowPackage reads the
            // same action into the separate PosTranflow type.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<PosTranFlowHD>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 流账
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<PosTranPayHD>>> GetPosTranPayHDPackage(string urlParam, string token)
        {
            // GetDowTable download typed as PosTranPayHD rows. The PosTranPay type is read by
            // GetPosTranPayPackage from the same action.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<PosTranPayHD>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }

        /// <summary>
        /// 菜品包
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<FoodInfo>>> GetFoodInfoPackage(string urlParam, string token)
        {
            // GetDowTable download typed as FoodInfo rows, returned in the usual Package wrapper.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<FoodInfo>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 菜品规格包
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<FoodItemSize>>> GetFoodItemSizePackage(string urlParam, string token)
        {
            // FoodItemSize resolves through the using alias at the top of the file to
            // TorveTor.IModuleServices.CookbookOrder.Models.FoodItemSize, not to a DataSync model.
            // Changing that alias changes the type this reply is read into.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<FoodItemSize>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 菜肴口味
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<FoodTaste>>> GetFoodTastePackage(string urlParam, string token)
        {
            // FoodTaste also resolves through its alias to the CookbookOrder.Models type. Any
            // FoodTaste class in DataSync.Models is therefore not the one used here.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<FoodTaste>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 菜肴品牌
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<FoodBCat>>> GetFoodBCatPackage(string urlParam, string token)
        {
            // GetDowTable download typed as FoodBCat rows; the FoodSCat rows come from
            // GetFoodSCatPackage.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<FoodBCat>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 菜肴口味原因
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<TasteReason>>> GetTasteReasonPackage(string urlParam, string token)
        {
            // GetDowTable download typed as TasteReason rows; the category rows come separately
            // from GetTasteReasonCatPackage.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<TasteReason>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 菜肴口味原因分类
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<TasteReasonCat>>> GetTasteReasonCatPackage(string urlParam, string token)
        {
            // GetDowTable download typed as TasteReasonCat rows, returned in the usual Package
            // wrapper.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<TasteReasonCat>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 菜肴类型
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<FoodSCat>>> GetFoodSCatPackage(string urlParam, string token)
        {
            // GetDowTable download typed as FoodSCat rows; the request is built like every other
            // Crud table.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<FoodSCat>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 桌台类型
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<PosDeskCat>>> GetPosDeskCatPackage(string urlParam, string token)
        {
            // GetDowTable download typed as PosDeskCat rows, the counterpart of
            // GetPosDeskInfoPackage.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<PosDeskCat>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 支付方式
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<Payment>>> GetPaymentPackage(string urlParam, string token)
        {
            // GetDowTable download typed as Payment rows, returned in the usual Package wrapper.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<Payment>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 操作员流账
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<PosTranflow>>> GetPosTranflowPackage(string urlParam, string token)
        {
            // GetDowTable download typed as PosTranflow, with a lowercase f, which is a different
            // type from PosTranFlowHD above.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<PosTranflow>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 菜品图片定义
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<PosFoodPicDef>>> GetPosFoodPicDefPackage(string urlParam, string token)
        {
            // GetDowTable download typed as PosFoodPicDef rows, returned in the usual Package
            // wrapper.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<PosFoodPicDef>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 操作员流账
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<PosTranPay>>> GetPosTranPayPackage(string urlParam, string token)
        {
            // Shares its summary text with GetPosTranflowPackage, but the rows are typed as
            // PosTranPay, so the two methods return different models.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<PosTranPay>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 获取优惠折扣下载
        /// </summary>
        /// <param name="urlParam">优惠折扣下载参数</param>
        /// <param name="token">授权码</param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<ScInfo>>> GetScInfoPackage(string urlParam, string token)
        {
            // GetDowTable download typed as ScInfo rows. Edits to ScInfo go out through
            // WareHouse/EditScInfoByPName in EditScInfoByPName.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<ScInfo>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }

        /// <summary>
        /// 得到优惠券列表
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<IEnumerable<Coupon>> GetCouponsListByMbNo(string urlParam, string token)
        {
            // Uses the Coupons module, not Crud. The payload is a bare IEnumerable<Coupon> with no
            // Package wrapper, so callers read the list straight from the ServiceResult.
            return HttpProvider.GetResponse<ServiceResult<IEnumerable<Coupon>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CouponsModuleName, "GetCouponsListByMbNo"), token);
        }
        /// <summary>
        /// 作废使用优惠券
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<string> UseCoupon(string urlParam, string token)
        {
            // Sent through GetResponse to Coupons/CouponsCancel, so the coupon details travel in
            // urlParam and not in a posted body. The reply payload is a string.
            return HttpProvider.GetResponse<ServiceResult<string>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CouponsModuleName, "CouponsCancel"), token);
        }

        /// <summary>
        /// 第三方接入
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<List<PosTask>> GetWaiterTasks(string urlParam, string token)
        {
            // Reads {BaseUrl}/api/WaiterTmp/GetWaiterTasks into a List<PosTask>. It is the only
            // download here that asks for a concrete List instead of an IEnumerable.
            return HttpProvider.GetResponse<ServiceResult<List<PosTask>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, WaiterTmpModuleName, "GetWaiterTasks"), token);
        }

        /// <summary>
        /// 更新任务状态
        /// </summary>
        /// <param name="pParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<bool> UpdateWaiterTaskStatus(string pParam, string token)
        {
            // Posts pParam to WaiterTmp/UpdateWaiterTaskStatus with the token. The reply payload
            // is a bool, unlike the string replies of the other upload methods.
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, WaiterTmpModuleName, "UpdateWaiterTaskStatus"), "", token);
        }
        /// <summary>
        /// 放到任务集合中
        /// </summary>
        /// <param name="pParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<bool> AddClientTasks(string pParam, string token)
        {
            try
            {
                // The action segment is AddClientTask, in the singular, even though the method is
                // named AddClientTasks. The reply payload is a bool, as in UpdateWaiterTaskStatus.
                return HttpProvider.PostData<ServiceResult<bool>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, WaiterTmpModuleName, "AddClientTask"), "", token);
            }
            catch (Exception e)
            {
                // Rethrows the same exception object, so callers see the same exception type that
                // PostData raised; the parentheses make this a plain throw of e.
                throw (e);
            }
        }

        /// <summary>
        /// 打印机信息下载
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<KitPrtInfo>>> PostKitPrtInfoPackage(string urlParam, string token)
        {
            // Despite the Post prefix, this calls GetResponse on Crud/GetDowTable like the other
            // table downloads, and the KitPrtInfo rows arrive in a Package.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<KitPrtInfo>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 特价表
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<SpPrice>>> GetSpPricePackage(string urlParam, string token)
        {
            // GetDowTable download typed as SpPrice rows, returned in the usual Package wrapper.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<SpPrice>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 取TS信息
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<TSSysInfo>>> GetTSSysInfoPackage(string urlParam, string token)
        {
            // GetDowTable download typed as TSSysInfo rows; the request is built like every other
            // Crud table.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<TSSysInfo>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 转单记录
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<PosBill>>> GetPosBillPackage(string urlParam, string token)
        {
            // GetDowTable download typed as PosBill rows, returned in the usual Package wrapper.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<PosBill>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 取单位包
        /// </summary>
        /// <param name="urlParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<Package<IEnumerable<Unit>>> GetUnitPackage(string urlParam, string token)
        {
            // GetDowTable download typed as Unit rows. It is the last of the Crud table downloads;
            // the methods below post data to module-specific actions.
            return HttpProvider.GetResponse<ServiceResult<Package<IEnumerable<Unit>>>>(urlParam, string.Format("{0}/api/{1}/{2}", BaseUrl, CrudModuleName, "GetDowTable"), token);
        }
        /// <summary>
        /// 上传单据结算记录
        /// </summary>
        /// <param name="pParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<string> PostPayRecord(string pParam, string token)
        {
            // UpPayRecordModuleName fills both the module and the action slot, so the URL is
            // {BaseUrl}/api/UpPayRecord/UpPayRecord.
            return HttpProvider.PostData<ServiceResult<string>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, UpPayRecordModuleName, UpPayRecordModuleName), "", token);
        }

        /// <summary>
        /// 上传Card资金流转
        /// </summary>
        /// <param name="pParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<string> PostUpCardFlow(string pParam, string token)
        {
            // Posts to MbInfo/UpCardFlow. Like the other MbInfo uploads, it passes an empty third
            // argument and the caller's token, and reads the reply payload as a string.
            return HttpProvider.PostData<ServiceResult<string>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, MbInfoModuleName, "UpCardFlow"), "", token);
        }
        /// <summary>
        /// 上传会员日志
        /// </summary>
        /// <param name="pParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<string> PostMbInfoLog(string pParam, string token)
        {
            // Posts to MbInfo/UpMbInfoLog, the upload counterpart of the MbInfoLog rows read by
            // GetMbInfoLogPackage.
            return HttpProvider.PostData<ServiceResult<string>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, MbInfoModuleName, "UpMbInfoLog"), "", token);
        }

        /// <summary>
        /// 上传Mbinfo
        /// </summary>
        /// <param name="pParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<string> PostMbInfo(string pParam, string token)
        {
            // Posts to MbInfo/AddMbInfo. Member data can also go through MbUp and MbTranFlow,
            // which are separate actions in the same module.
            return HttpProvider.PostData<ServiceResult<string>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, MbInfoModuleName, "AddMbInfo"), "", token);
        }
        /// <summary>
        /// 添加会员卡
        /// </summary>
        /// <param name="pParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<string> AddMbCard(string pParam, string token)
        {
            // Calls MbInfo/AddMbCard, which is a different action from UpMbCard used by
            // PostMbCard. Choose between them by the server action you need, not by the similar
            // method names.
            return HttpProvider.PostData<ServiceResult<string>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, MbInfoModuleName, "AddMbCard"), "", token);
        }
        /// <summary>
        /// 上传mbinfoflow
        /// </summary>
        /// <param name="pParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<string> MbTranFlow(string pParam, string token)
        {
            // Posts to MbInfo/MbTranFlow; the method name and the action segment are the same
            // here.
            return HttpProvider.PostData<ServiceResult<string>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, MbInfoModuleName, "MbTranFlow"), "", token);
        }
        /// <summary>
        /// 上传spst / spdz 关联文件
        /// </summary>
        /// <param name="pParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<string> EditScInfoByPName(string pParam, string token)
        {
            // Goes to the WareHouse module's EditScInfoByPName action, not to Crud or MbInfo, even
            // though ScInfo rows are downloaded through Crud/GetDowTable.
            return HttpProvider.PostData<ServiceResult<string>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, WareHouseModuleName, "EditScInfoByPName"), "", token);
        }
        /// <summary>
        /// MbUp
        /// </summary>
        /// <param name="pParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<string> MbUp(string pParam, string token)
        {
            // Posts to MbInfo/MbUp with the caller's token and reads the reply payload as a
            // string.
            return HttpProvider.PostData<ServiceResult<string>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, MbInfoModuleName, "MbUp"), "", token);
        }
        /// <summary>
        /// 上传Card卡
        /// </summary>
        /// <returns></returns>
        public static ServiceResult<string> PostMbCard(string pParam, string token)
        {
            // Calls MbInfo/UpMbCard. Compare AddMbCard, which targets AddMbCard in the same
            // module.
            return HttpProvider.PostData<ServiceResult<string>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, MbInfoModuleName, "UpMbCard"), "", token);
        }
        /// <summary>
        /// 上传交班记录
        /// </summary>
        /// <param name="pParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<string> PostShiftRecord(string pParam, string token)
        {
            // The action segment is written upShift, starting with a lowercase letter, unlike the
            // other actions in this class; keep it as written when building the URL.
            return HttpProvider.PostData<ServiceResult<string>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, ShiftModuleName, "upShift"), "", token);
        }
        /// <summary>
        /// 上传账单日志
        /// </summary>
        /// <param name="pParam">上传参数</param>
        /// <param name="token">授权码</param>
        public static ServiceResult<string> PostTranLog(string pParam, string token)
        {
            // Posts to TranPay/AddTranLog, the only use of the TranPay module constant.
            return HttpProvider.PostData<ServiceResult<string>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, TranPayModuleName, "AddTranLog"), "", token);
        }
        /// <summary>
        /// 上传Pos授权
        /// </summary>
        /// <param name="pParam"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static ServiceResult<string> PostTsPosInfo(string pParam, string token)
        {
            // Posts to PosInfo/MoPosInfo, the only use of PosInfoModuleName; the reply payload is
            // a string like the other uploads.
            return HttpProvider.PostData<ServiceResult<string>>(pParam, string.Format("{0}/api/{1}/{2}", BaseUrl, PosInfoModuleName, "MoPosInfo"), "", token);
        }
    }
}
