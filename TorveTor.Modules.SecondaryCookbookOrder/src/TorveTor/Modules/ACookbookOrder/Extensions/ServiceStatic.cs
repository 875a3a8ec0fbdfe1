/*
 * Wraps each endpoint of a remote POS terminal in a static method that builds a URL from the
 * terminal's host and returns the terminal's reply typed as a ServiceResult. Every method works
 * the same way. It fills BaseUrl with the ip argument, then appends /api/, a controller segment
 * and an action literal. The controller segment comes from one of the private name constants, or
 * from the literal KitDetail for the kitchen-print calls. The caller's pParam body and headers
 * dictionary go to HttpProvider.PostData as they are, except for two parameterless reads that use
 * GetResponse. The class keeps no state beyond its constant strings, so no method depends on
 * another having run first.
 */
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.Core.System;
using TorveTor.IModuleServices.CookbookOrder.Models;
using PosPrint.model;
using System.Collections.Generic;

namespace TorveTor.Modules.ACookbookOrder.Extensions
{
    /// <summary>
    /// cookbook到pos远程设备通讯的静态类
    /// </summary>
    internal static class ServiceStatic
    {
        #region 常量

        /// <summary>
        /// Composite format template with a single {0} slot for the terminal host, which each
        /// method fills from its ip argument. Every request therefore goes over plain http to port
        /// 4050. For ip pos1 the base is host pos1 on port 4050. The host is inserted verbatim, so
        /// ip must be a bare host name or address with no scheme, path or port of its own. A null
        /// ip formats as an empty host, because string.Format renders null arguments as empty text.
        /// </summary>
        private static readonly string BaseUrl = "http://{0}:4050";

        /// <summary>
        /// POS桌台信息
        /// </summary>
        private const string PosDeskInfoName = "PosDeskInfo";

        /// <summary>
        /// POS单头表
        /// </summary>
        private const string PosTranFlowHDName = "PosTranFlowHD";

        /// <summary>
        /// POS付款单头表
        /// </summary>
        private const string PosTranPayHDName = "PosTranPayHD";

        /// <summary>
        /// 已发送
        /// </summary>
        private const string SendMasterName = "SendMaster";

        /// <summary>
        ///已发送明细
        /// </summary>
        private const string SendDetailName = "SendDetail";


        /// <summary>
        ///付款明细
        /// </summary>
        private const string OrdPayDetailName = "OrdPayDetail";

        /// <summary>
        ///订单主表
        /// </summary>
        private const string OrdMasterName = "OrdMaster";

        /// <summary>
        ///订单明细
        /// </summary>
        private const string OrdDetailName = "OrdDetail";

        /// <summary>
        ///停售菜品
        /// </summary>
        private const string FoodDisableName = "FoodDisable";

        /// <summary>
        ///下单
        /// </summary>
        private const string PosTranOrderName = "PosTranOrder";


        /// <summary>
        /// 厨打
        /// </summary>
        private const string PrintName = "Print";

        #endregion


        #region 已发送
        #region 新增已发送
        /// <summary>
        /// 新增已发送
        /// </summary>
        public static ServiceResult<bool> AddSendMaster(this string ip, Dictionary<string, string> headers, string pParam)
        {
            // Declared with this on the string, so callers can write ip.AddSendMaster(headers,
            // body). The base URL is rebuilt on every call rather than cached. That keeps each
            // method independent of every other and of call order.
            string baseUrl = string.Format(BaseUrl, ip);
            // Appends the controller and action as path segments. With host pos1 the request path
            // becomes /api/SendMaster/AddSendMaster. The terminal route is matched by the literal
            // action string, so renaming the C# method does not change where the request goes.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, SendMasterName, "AddSendMaster");
            // pParam is forwarded as the request body as is; this class neither builds nor checks
            // it. The caller must supply the body format the terminal expects, with the headers
            // passed alongside.
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 获取已发送订单列表
        /// <summary>
        /// 获取已发送订单列表
        /// </summary>
        public static ServiceResult<Page<SendMaster>> GetSendMasterPaging(this string ip, Dictionary<string, string> headers, string pParam)
        {
            // Paged query whose reply is deserialized as a ServiceResult wrapping a Page of
            // SendMaster. Whatever paging criteria the terminal reads must already be inside
            // pParam, because this method adds nothing to the body or the URL.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, SendMasterName, "GetSendMasterPaging");
            return HttpProvider.PostData<ServiceResult<Page<SendMaster>>>(pParam, url, headers);
        }
        #endregion

        #region 新增已发送明细
        /// <summary>
        /// 新增已发送明细
        /// </summary>
        public static ServiceResult<bool> AddSendDetail(this string ip, Dictionary<string, string> headers, string pParam)
        {
            // Posts to the SendDetail controller. GetSendDetailByFlowNo and GetSendDetailPaging,
            // further down, use the same controller and differ from this call only in action
            // literal and response type.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, SendDetailName, "AddSendDetail");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 新增订单明细
        /// <summary>
        /// 新增订单明细
        /// </summary>
        public static ServiceResult<bool> AddOrdDetail(string ip, Dictionary<string, string> headers, string pParam)
        {
            // Unlike the SendMaster and SendDetail calls above it, this method takes ip as an
            // ordinary parameter rather than with this. It must be called as
            // ServiceStatic.AddOrdDetail(ip, headers, body), not on the string.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdDetailName, "AddOrdDetail");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 根据单头Flowno查询已发送订单明细信息
        /// <summary>
        /// 根据单头Flowno查询已发送订单明细信息
        /// </summary>
        public static ServiceResult<List<OrdDetail>> GetOrdDetailByFlowNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The URL carries no query string, so the flow number to match has to travel inside
            // pParam. The reply is read back as a List of OrdDetail and returned without
            // inspection.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdDetailName, "GetOrdDetailByFlowNo");
            return HttpProvider.PostData<ServiceResult<List<OrdDetail>>>(pParam, url, headers);
        }
        #endregion
        #endregion

        #region 远程厨打、远程pos打印
        #region 远程厨打
        /// <summary>
        /// 远程厨打
        /// </summary>
        /// <param name="ip">IP地址</param>
        /// <param name="headers">请求头</param>
        /// <param name="pParam">请求参数</param>
        /// <returns></returns>
        public static ServiceResult<bool> KitPrintCore(this string ip, Dictionary<string, string> headers, string pParam)
        {
            // Both remote print calls target the shared Print controller and differ only in the
            // action literal: KitPrintCore here and PosPrintCore below. Each is an extension
            // method on the host string.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PrintName, "KitPrintCore");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 远程pos打印
        /// <summary>
        ///  远程pos打印
        /// </summary>
        /// <param name="ip">IP地址</param>
        /// <param name="headers">请求头</param>
        /// <param name="pParam">请求参数</param>
        /// <returns></returns>
        public static ServiceResult<bool> PosPrintCore(this string ip, Dictionary<string, string> headers, string pParam)
        {
            // The bool inside ServiceResult is the terminal's answer to the print request. This
            // method neither inspects that answer nor repeats the request, so checking for failure
            // is left to the caller.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PrintName, "PosPrintCore");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion
        #endregion

        #region 订单主表已发送

        #region 新增订单主表
        /// <summary>
        /// 新增订单主表
        /// </summary>
        public static ServiceResult<bool> AddOrdMaster(string ip, Dictionary<string, string> headers, string pParam)
        {
            // First of the OrdMaster calls. They all share the OrdMaster controller segment, so
            // only the action literal decides which handler runs on the terminal.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdMasterName, "AddOrdMaster");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 取消订单
        /// <summary>
        /// 取消订单
        /// </summary>
        public static ServiceResult<bool> UpdateCancelOrder(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Two OrdMaster methods carry the same cancel summary. This one posts to
            // UpdateCancelOrder, and CancelPendeOrder further down posts to its own action. Choose
            // between them by action name, because the summaries do not tell them apart.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdMasterName, "UpdateCancelOrder");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 根据订单主表flowno查询订单主表信息
        /// <summary>
        /// 根据订单主表flowno查询订单主表信息
        /// </summary>
        public static ServiceResult<OrdMaster> GetOrdMasterByFlowNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The reply holds a single OrdMaster rather than a list. GetOrdMasterByNo, next, has
            // the same reply shape but reaches its own action, selecting by order number instead
            // of flow number.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdMasterName, "GetOrdMasterByFlowNo");
            return HttpProvider.PostData<ServiceResult<OrdMaster>>(pParam, url, headers);
        }
        #endregion

        #region 根据订单表单号查询订单主表
        /// <summary>
        /// 根据订单表单号查询订单主表
        /// </summary>
        public static ServiceResult<OrdMaster> GetOrdMasterByNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Same request and reply shape as the flow-number lookup above; only the literal
            // GetOrdMasterByNo differs. An empty pParam is still posted, since nothing here checks
            // it.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdMasterName, "GetOrdMasterByNo");
            return HttpProvider.PostData<ServiceResult<OrdMaster>>(pParam, url, headers);
        }
        #endregion

        #region 查询待处理订单列表
        /// <summary>
        /// 查询待处理订单列表
        /// </summary>
        public static ServiceResult<Page<OrdMaster>> GetProcessOrdMasterPaging(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // First of three paged OrdMaster lists: process, cancel and pending. All three
            // deserialize into a Page of OrdMaster, and only the action literal chooses which set
            // the terminal pages over.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdMasterName, "GetProcessOrdMasterPaging");
            return HttpProvider.PostData<ServiceResult<Page<OrdMaster>>>(pParam, url, headers);
        }
        #endregion

        #region 查询已取消订单列表
        /// <summary>
        /// 查询已取消订单列表
        /// </summary>
        public static ServiceResult<Page<OrdMaster>> GetCancelOrdMasterPaging(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Same argument list and Page of OrdMaster reply as the process list. The caller's
            // body is posted to GetCancelOrdMasterPaging without change.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdMasterName, "GetCancelOrdMasterPaging");
            return HttpProvider.PostData<ServiceResult<Page<OrdMaster>>>(pParam, url, headers);
        }
        #endregion

        #region 查询待发送订单
        /// <summary>
        /// 查询待发送订单
        /// </summary>
        public static ServiceResult<Page<OrdMaster>> GetPendingOrdMasterPaging(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Third paged list. Because the three differ only in action literal, a typo in one of
            // these strings sends the request to a different route or to none.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdMasterName, "GetPendingOrdMasterPaging");
            return HttpProvider.PostData<ServiceResult<Page<OrdMaster>>>(pParam, url, headers);
        }
        #endregion

        #region 确认订单
        /// <summary>
        /// 确认订单
        /// </summary>
        public static ServiceResult<bool> ConfirmOrder(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Posts to ConfirmOrder on OrdMaster. This method raises no error of its own; the
            // outcome comes back only as the returned ServiceResult and its bool.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdMasterName, "ConfirmOrder");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 取消订单
        /// <summary>
        /// 取消订单
        /// </summary>
        public static ServiceResult<bool> CancelPendeOrder(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The action literal keeps the spelling CancelPendeOrder. The URL is built from this
            // exact string, so it must stay as written to reach the terminal route.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdMasterName, "CancelPendeOrder");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion
        #endregion

        #region 付款明细表已发送
        #region 新增付款明细
        /// <summary>
        /// 新增付款明细
        /// </summary>
        public static ServiceResult<bool> AddOrdPayDetail(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Routed to the OrdPayDetail controller through OrdPayDetailName. The surrounding
            // region also holds two SendDetail calls, but the controller segment here comes only
            // from that constant.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdPayDetailName, "AddOrdPayDetail");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 根据单头Flowno查询POS付款单号信息
        /// <summary>
        /// 根据单头Flowno查询POS付款单号信息
        /// </summary>
        public static ServiceResult<List<OrdPayDetail>> GetOrdPayDetailByFlowNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Reads back a List of OrdPayDetail. Whatever the terminal returns, including an empty
            // list, is passed through untouched for the caller to interpret through ServiceResult.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, OrdPayDetailName, "GetOrdPayDetailByFlowNo");
            return HttpProvider.PostData<ServiceResult<List<OrdPayDetail>>>(pParam, url, headers);
        }
        #endregion

        #region 根据单头Flowno查询已发送订单明细信息
        /// <summary>
        /// 根据单头Flowno查询已发送订单明细信息
        /// </summary>
        public static ServiceResult<List<SendDetail>> GetSendDetailByFlowNo(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Declared with this, like the other SendDetail calls. It posts to SendDetail, not
            // OrdPayDetail, even though it sits under the payment-detail region, and returns a
            // List of SendDetail.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, SendDetailName, "GetSendDetailByFlowNo");
            return HttpProvider.PostData<ServiceResult<List<SendDetail>>>(pParam, url, headers);
        }
        #endregion

        #region 分页获取订单明细
        /// <summary>
        /// 分页获取订单明细
        /// </summary>
        public static ServiceResult<Page<SendDetail>> GetSendDetailPaging(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Paged counterpart of GetSendDetailByFlowNo on the same controller. The reply wraps
            // SendDetail rows in a Page instead of a plain List.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, SendDetailName, "GetSendDetailPaging");
            return HttpProvider.PostData<ServiceResult<Page<SendDetail>>>(pParam, url, headers);
        }
        #endregion
        #endregion

        #region 桌台资料设置与查询
        #region 新增桌台资料
        /// <summary>
        /// 新增桌台资料
        /// </summary>
        public static ServiceResult<bool> AddPosDeskInfo(string ip, Dictionary<string, string> headers, string pParam)
        {
            // All desk calls from here through UseOccupyDesk share the PosDeskInfo controller
            // segment and the same post-with-headers pattern. None of them is declared with this,
            // so ip is passed as the first ordinary argument.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "AddPosDeskInfo");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 换桌
        /// <summary>
        /// 换桌
        /// </summary>
        public static ServiceResult<bool> ChangeDesk(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The desk change is posted as a single request. Whatever identifies the desks
            // involved must be inside pParam, since no other argument carries it.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "ChangeDesk");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 清除桌台统计信息
        /// <summary>
        /// 清除桌台统计信息
        /// </summary>
        public static ServiceResult<bool> ClearStatistics(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Counterpart of SetStatistics further down. Both take the same arguments and differ
            // only in the action literal.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "ClearStatistics");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 合台订单桌台资料设置
        /// <summary>
        /// 合台订单桌台资料设置
        /// </summary>
        public static ServiceResult<bool> CombinedOrder(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Desk-side request for combining orders. CombinedTranFlowHD under PosTranFlowHD is a
            // separate call, and nothing here issues one from the other, so a caller wanting both
            // must make both requests.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "CombinedOrder");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 根据单Flowno查询桌台资料
        /// <summary>
        /// 根据单Flowno查询桌台资料
        /// </summary>
        public static ServiceResult<PosDeskInfo> GetDeskInfoByFlowNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // GetDeskInfoByFlowNo here and GetPosDeskInfoByFlowNo further down both return a
            // single PosDeskInfo for a flow number. They reach different routes on the terminal,
            // so choose between them by action name.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "GetDeskInfoByFlowNo");
            return HttpProvider.PostData<ServiceResult<PosDeskInfo>>(pParam, url, headers);
        }
        #endregion

        #region 根据拼台Flowno查询桌台资料
        /// <summary>
        /// 根据拼台Flowno查询桌台资料
        /// </summary>
        public static ServiceResult<List<PosDeskInfo>> GetDeskInfoByLinkFlowNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The reply is a List of PosDeskInfo, while the plain flow-number lookups return one
            // PosDeskInfo. Callers must handle zero, one or many entries.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "GetDeskInfoByLinkFlowNo");
            return HttpProvider.PostData<ServiceResult<List<PosDeskInfo>>>(pParam, url, headers);
        }
        #endregion

        #region 根据包厢号查询未开台桌台信息
        /// <summary>
        /// 根据包厢号查询未开台桌台信息
        /// </summary>
        public static ServiceResult<List<PosDeskInfo>> GetNotPlacedDeskInfoByRoomNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Paired with GetPlacedDeskInfoByRoomNo below. Both have the same room-number request
            // shape and both deserialize into a List of PosDeskInfo; only the action literal
            // separates them.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "GetNotPlacedDeskInfoByRoomNo");
            return HttpProvider.PostData<ServiceResult<List<PosDeskInfo>>>(pParam, url, headers);
        }
        #endregion

        #region 根据包厢号查询已开台桌台信息
        /// <summary>
        /// 根据包厢号查询已开台桌台信息
        /// </summary>
        public static ServiceResult<List<PosDeskInfo>> GetPlacedDeskInfoByRoomNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // GetPosDeskInfoByRoomNo further down has the same placed-desk summary but posts to
            // its own action. The two names lead to separate terminal routes.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "GetPlacedDeskInfoByRoomNo");
            return HttpProvider.PostData<ServiceResult<List<PosDeskInfo>>>(pParam, url, headers);
        }
        #endregion

        #region 根据单FlowNO查询桌台资料
        /// <summary>
        /// 根据单FlowNO查询桌台资料
        /// </summary>
        public static ServiceResult<PosDeskInfo> GetPosDeskInfoByFlowNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Returns one PosDeskInfo, like GetDeskInfoByFlowNo above, through a separate action
            // literal that begins with GetPos.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "GetPosDeskInfoByFlowNo");
            return HttpProvider.PostData<ServiceResult<PosDeskInfo>>(pParam, url, headers);
        }
        #endregion

        #region 根据最新OrderNo查询桌台资料
        /// <summary>
        /// 根据最新OrderNo查询桌台资料
        /// </summary>
        public static ServiceResult<PosDeskInfo> GetPosDeskInfoByNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Single lookup returning one PosDeskInfo. GetPosDeskInfoByNos, next, is the batch
            // form, and its reply is a List.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "GetPosDeskInfoByNo");
            return HttpProvider.PostData<ServiceResult<PosDeskInfo>>(pParam, url, headers);
        }
        #endregion

        #region 根据最新OrderNo查询桌台资料
        /// <summary>
        /// 根据最新OrderNo查询桌台资料
        /// </summary>
        public static ServiceResult<List<PosDeskInfo>> GetPosDeskInfoByNos(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Batch form of the lookup above. It differs in the action literal and in returning a
            // List of PosDeskInfo, which callers iterate instead of reading a single object.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "GetPosDeskInfoByNos");
            return HttpProvider.PostData<ServiceResult<List<PosDeskInfo>>>(pParam, url, headers);
        }
        #endregion

        #region 根据包厢号查询已开台桌台信息
        /// <summary>
        /// 根据包厢号查询已开台桌台信息
        /// </summary>
        public static ServiceResult<List<PosDeskInfo>> GetPosDeskInfoByRoomNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Shares a summary with GetPlacedDeskInfoByRoomNo but posts to GetPosDeskInfoByRoomNo.
            // The reply is a List that is returned without filtering.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "GetPosDeskInfoByRoomNo");
            return HttpProvider.PostData<ServiceResult<List<PosDeskInfo>>>(pParam, url, headers);
        }
        #endregion

        #region 根据条件查询取当前最大PacKageID
        /// <summary>
        /// 根据条件查询取当前最大PacKageID
        /// </summary>
        public static ServiceResult<int> GetPosDeskInfoPackageId(string ip, Dictionary<string, string> headers, string pParam)
        {
            // Uses the same PosDeskInfo controller as the desk lookups, although its reply is an
            // int rather than desk rows.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "GetPosDeskInfoPackageId");
            // The payload is an int inside ServiceResult, not a success flag. Callers read the
            // current highest package ID from it.
            return HttpProvider.PostData<ServiceResult<int>>(pParam, url, headers);
        }
        #endregion

        #region 修改桌台人数
        /// <summary>
        /// 修改桌台人数
        /// </summary>
        public static ServiceResult<bool> ModifyNum(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The new head count reaches the terminal inside pParam. Nothing here validates it, so
            // a zero or negative count is posted exactly as given.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "ModifyNum");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 根据桌号删除桌台信息
        /// <summary>
        /// 根据桌号删除桌台信息
        /// </summary>
        public static ServiceResult<bool> RemovePosDeskInfoByDeskNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Rows to delete are selected by the desk number inside pParam. The reply is only a
            // bool, so the caller learns nothing about how many rows went.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "RemovePosDeskInfoByDeskNo");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 桌台整单备注
        /// <summary>
        /// 桌台整单备注
        /// </summary>
        public static ServiceResult<bool> RemoveWholeRemark(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Posts to RemoveWholeRemark on PosDeskInfo. SetWholeRemark, further down on the same
            // controller, shares this method's summary; the action literal is what separates
            // removing from setting.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "RemoveWholeRemark");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 设置桌台拼台/解台
        /// <summary>
        /// 设置桌台拼台/解台
        /// </summary>
        public static ServiceResult<bool> SetLinkDesk(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // A single action covers both linking and unlinking desks, per its summary. The
            // direction must therefore be expressed inside pParam, because no separate unlink
            // method exists here.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "SetLinkDesk");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 设置桌台统计信息
        /// <summary>
        /// 设置桌台统计信息
        /// </summary>
        public static ServiceResult<bool> SetStatistics(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Writes statistics through the same controller that ClearStatistics clears. The body
            // is posted without any check.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "SetStatistics");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 桌台整单备注
        /// <summary>
        /// 桌台整单备注
        /// </summary>
        public static ServiceResult<bool> SetWholeRemark(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Desk-level whole-order remark with the same argument list as RemoveWholeRemark. The
            // reply bool reports only whether the terminal accepted the request.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "SetWholeRemark");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 桌台备注
        /// <summary>
        /// 桌台备注
        /// </summary>
        public static ServiceResult<bool> SetDeskRemark(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The C# name SetDeskRemark differs from the action "SetRemark". The PosTranFlowHD
            // controller also has a SetRemark action for dish remarks, and the PosDeskInfo
            // controller here keeps the two apart.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "SetRemark");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 启用预占桌
        /// <summary>
        /// 启用预占桌
        /// </summary>
        public static ServiceResult<bool> UseOccupyDesk(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Last PosDeskInfo action. It posts the pre-occupied desk request unchanged, and the
            // bool in ServiceResult is the only report of whether the terminal accepted it.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosDeskInfoName, "UseOccupyDesk");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion
        #endregion

        #region POS点菜
        #region 新增单头表
        /// <summary>
        /// 新增单头表
        /// </summary>
        public static ServiceResult<bool> AddPosTranFlowHD(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Although it sits in the ordering region, this call posts to the PosTranFlowHD
            // controller, as does AddSinglePosTranFlowHD further down. The two differ only in
            // action literal.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "AddPosTranFlowHD");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 批量添加多个购物车菜品订单
        /// <summary>
        /// 批量添加多个购物车菜品订单
        /// </summary>
        public static ServiceResult<bool> AddPosTranOrders(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The PosTranOrder calls are declared with this and post to the PosTranOrder
            // controller. This one sends the whole batch of cart entries in one body and gets back
            // one bool, so the batch has a single outcome flag.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranOrderName, "AddPosTranOrders");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 桌台下单
        /// <summary>
        /// 桌台下单
        /// </summary>
        public static ServiceResult<bool> PlaceOrder(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Posts to PlaceOrder on PosTranOrder and returns a ServiceResult of bool. That is
            // separate from the PlaceOrder model type, which GetPlaceOrderTranFlow reads back as a
            // list.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranOrderName, "PlaceOrder");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 设置整单备注
        /// <summary>
        /// 设置整单备注
        /// </summary>
        public static ServiceResult<bool> SetTranOrderWholeRemark(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The action name "SetWholeRemark" also exists under PosDeskInfo. The PosTranOrder
            // controller segment is what makes this the order-level call, so the C# method carries
            // a distinct name.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranOrderName, "SetWholeRemark");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 外卖下单
        /// <summary>
        /// 外卖下单(0-内部点菜即时出单 1-外部点菜预点模式)
        /// </summary>
        public static ServiceResult<bool> TakeOrder(this string ip, Dictionary<string, string> headers, string pParam)
        {
            // Takeout ordering shares the PosTranOrder controller with desk ordering. Only the
            // action literal TakeOrder separates it from PlaceOrder.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranOrderName, "TakeOrder");
            // Per its summary, the request body selects the mode: 0 is in-house ordering that
            // prints at once, and 1 is external pre-ordering.
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 根据单头Flowno删除指定下单菜品
        /// <summary>
        /// 根据单头Flowno删除指定下单菜品
        /// </summary>
        public static ServiceResult<bool> RemovePosTranOrderByFlowNo(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Deletes on PosTranOrder by flow number. Nothing here also calls
            // DelPosTranFlowHDByFlowNo on PosTranFlowHD, so a caller that needs that request too
            // must make it separately.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranOrderName, "RemovePosTranOrderByFlowNo");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 批量查询菜品订单
        /// <summary>
        /// 批量查询菜品订单
        /// </summary>
        public static ServiceResult<List<PosTranOrder>> GetPosTranOrders(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Batch read returning a List of PosTranOrder. The selection criteria travel in
            // pParam, in whatever form the caller gives them.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranOrderName, "GetPosTranOrders");
            return HttpProvider.PostData<ServiceResult<List<PosTranOrder>>>(pParam, url, headers);
        }
        #endregion

        #region 根据条件查询下单数量
        /// <summary>
        /// 根据条件查询下单数量
        /// </summary>
        public static ServiceResult<int> GetPosTranOrderCount(this string ip, Dictionary<string, string> headers, string pParam)
        {
            // Counting uses the same PosTranOrder controller as the batch read above, with its own
            // action literal GetPosTranOrderCount.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranOrderName, "GetPosTranOrderCount");
            // The terminal returns the count as an int inside ServiceResult. A zero count is a
            // valid result and does not signal that the call failed.
            return HttpProvider.PostData<ServiceResult<int>>(pParam, url, headers);
        }
        #endregion

        #region 根据单FlowNO查询菜品订单
        /// <summary>
        /// 根据单FlowNO查询菜品订单
        /// </summary>
        public static ServiceResult<PosTranOrder> GetPosTranOrdersByFlowNo(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranOrderName, "GetPosTranOrdersByFlowNo");
            // The method is named with the plural "Orders", but the response is typed as a single
            // PosTranOrder rather than a list.
            return HttpProvider.PostData<ServiceResult<PosTranOrder>>(pParam, url, headers);
        }
        #endregion

        #region POS单头表
        #region 新增POS单头表(含点菜下单和包厢消费)
        /// <summary>
        /// 新增POS单头表(含点菜下单和包厢消费)
        /// </summary>
        public static ServiceResult<bool> AddSinglePosTranFlowHD(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Posts one header to the PosTranFlowHD controller. This call and every other
            // PosTranFlowHD call down to UpdatePosTranFlowHD take ip as a plain parameter and pass
            // on the caller's headers.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "AddSinglePosTranFlowHD");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 合台更改pos单头单号
        /// <summary>
        /// 合台更改pos单头单号
        /// </summary>
        public static ServiceResult<bool> CombinedTranFlowHD(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Merge request for header numbers, posted with the caller's body and headers as they
            // are. The bool reply does not say which numbers changed.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "CombinedTranFlowHD");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 取消按单折扣
        /// <summary>
        /// 取消按单折扣
        /// </summary>
        public static ServiceResult<bool> CancelDiscount(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Removes the whole-order discount. The per-dish discount calls, DiscountFood and
            // DiscountFood1, post to other actions on this same controller.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "CancelDiscount");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 赠送菜品
        /// <summary>
        /// 赠送菜品
        /// </summary>
        public static ServiceResult<bool> GiveawayFood(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Gift-dish request on PosTranFlowHD. Which dishes are affected is decided only by
            // pParam, since no other argument names them.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "GiveawayFood");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 按会员价点菜
        /// <summary>
        /// 按会员价点菜
        /// </summary>
        public static ServiceResult<bool> SetMemberPrice(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Switches ordering to member pricing by posting to SetMemberPrice. No price is
            // computed in this class; only the body the caller built is sent.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "SetMemberPrice");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 菜品折扣
        /// <summary>
        /// 菜品折扣
        /// </summary>
        public static ServiceResult<bool> DiscountFood(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Per-dish discount action. DiscountFood1 further down is a separate action whose
            // summary ties it to payment methods.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "DiscountFood");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 按单折扣取消按量调价
        /// <summary>
        /// 按单折扣取消按量调价
        /// </summary>
        public static ServiceResult<bool> CancelPriceByOrderDiscount(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Cancel counterpart of the SetPriceByOrderDiscount family that follows. All of them
            // post to PosTranFlowHD and return a bool.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "CancelPriceByOrderDiscount");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 消费续单时根据单折扣设置进行折扣
        /// <summary>
        /// 消费续单时根据单折扣设置进行折扣
        /// </summary>
        public static ServiceResult<bool> SetPriceByOrderDiscount(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Three variants exist. This is the base action; SetPriceByOrderSpDiscount is the
            // variant for a specified payment method, and SetPriceByOrderDiscount1 the variant for
            // rule-based amount discounts. Each has its own action literal and the same bool
            // reply.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "SetPriceByOrderDiscount");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 消费续单时根据单折扣设置进行折扣(设置专业折扣指定付款方式)
        /// <summary>
        /// 消费续单时根据单折扣设置进行折扣(设置专业折扣指定付款方式)
        /// </summary>
        public static ServiceResult<bool> SetPriceByOrderSpDiscount(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Same arguments as the base action. The payment method it concerns has to be named in
            // pParam, because no parameter carries it.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "SetPriceByOrderSpDiscount");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 修改POS单头表(不含NetAmt和Amt)
        /// <summary>
        /// 修改POS单头表(不含NetAmt和Amt)
        /// </summary>
        public static ServiceResult<bool> UpdatePosTranFlowHD1(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // This is the variant that leaves NetAmt and Amt untouched. Use UpdatePosTranFlowHD
            // when the amounts must change too.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "UpdatePosTranFlowHD1");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 消费续单时根据单折扣设置进行折扣(调取规则金额优惠折扣)
        /// <summary>
        /// 消费续单时根据单折扣设置进行折扣(调取规则金额优惠折扣)
        /// </summary>
        public static ServiceResult<bool> SetPriceByOrderDiscount1(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The trailing 1 is part of the action literal, so this request reaches a different
            // terminal route from SetPriceByOrderDiscount.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "SetPriceByOrderDiscount1");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 修改套餐POS单头表[修改单头子头关系]
        /// <summary>
        /// 修改套餐POS单头表[修改单头子头关系]
        /// </summary>
        public static ServiceResult<bool> EditPackagePosTranFlowHD(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Updates the parent-child header relation of a package. The link data must arrive
            // fully formed in pParam, because nothing here reads the current rows first.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "EditPackagePosTranFlowHD");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 根据套餐标识查询POS单头表
        /// <summary>
        /// 根据套餐标识查询POS单头表
        /// </summary>
        public static ServiceResult<List<PosTranFlowHD>> GetPosTranFlowHDBySuitNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Returns every header matching the package key as a List. It is the read-side partner
            // of EditPackagePosTranFlowHD above.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "GetPosTranFlowHDBySuitNo");
            return HttpProvider.PostData<ServiceResult<List<PosTranFlowHD>>>(pParam, url, headers);
        }
        #endregion

        #region 按单菜品折扣
        /// <summary>
        /// 按单菜品折扣(new付款方式相关)
        /// </summary>
        public static ServiceResult<bool> DiscountFood1(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Shares its argument list and bool reply with DiscountFood. Only the action literal
            // DiscountFood1 distinguishes the two requests.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "DiscountFood1");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 修改打折方式后删除PosTranFlowHD
        /// <summary>
        /// 修改打折方式后删除PosTranFlowHD
        /// </summary>
        public static ServiceResult<bool> SetPosTranFlowByDisc(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Posted after a discount-mode change, per its summary. This class runs each request
            // on its own, so ordering it against the discount calls is left to the caller.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "SetPosTranFlowByDisc");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 删除POS订单头表
        /// <summary>
        /// 删除POS订单头表
        /// </summary>
        public static ServiceResult<bool> DeletePosTranFlowHDById(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Selects the header by ID. DelPosTranFlowHDByFlowNo selects rows by number and
            // DeletePosTranFlowHDByUnconfirmed by confirmation state; each uses its own action
            // literal.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "DeletePosTranFlowHDById");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 根据单号删除POS订单头表和菜品订单表
        /// <summary>
        /// 根据单号删除POS订单头表和菜品订单表
        /// </summary>
        public static ServiceResult<bool> DelPosTranFlowHDByFlowNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "DelPosTranFlowHDByFlowNo");
            // This single call removes both the order header rows and the dish order rows for the
            // given number.
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 查询已下单菜品
        /// <summary>
        /// 查询已下单菜品
        /// </summary>
        public static ServiceResult<List<PlaceOrder>> GetPlaceOrderTranFlow(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The reply rows are typed as PlaceOrder models rather than PosTranFlowHD, even though
            // the request goes to the PosTranFlowHD controller.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "GetPlaceOrderTranFlow");
            return HttpProvider.PostData<ServiceResult<List<PlaceOrder>>>(pParam, url, headers);
        }
        #endregion

        #region 根据查询条件获取POS单头表列表
        /// <summary>
        /// 根据查询条件获取POS单头表列表
        /// </summary>
        public static ServiceResult<List<PosTranFlowHD>> GetPosTranFlowHD(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // General query by the criteria in pParam. The narrower header lookups below, by flow
            // number, by several flow numbers, by flow number or status, and by quick flag, return
            // the same List of PosTranFlowHD shape.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "GetPosTranFlowHD");
            return HttpProvider.PostData<ServiceResult<List<PosTranFlowHD>>>(pParam, url, headers);
        }
        #endregion

        #region 根据Flowno查询POS单头表
        /// <summary>
        /// 根据Flowno查询POS单头表
        /// </summary>
        public static ServiceResult<List<PosTranFlowHD>> GetPosTranFlowHDByFlowNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Flow-number lookup that still replies with a List, so callers should not assume
            // exactly one header comes back.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "GetPosTranFlowHDByFlowNo");
            return HttpProvider.PostData<ServiceResult<List<PosTranFlowHD>>>(pParam, url, headers);
        }
        #endregion

        #region 根据当前桌台(包厢)flownos查询POS单头表
        /// <summary>
        /// 根据当前桌台(包厢)flownos查询POS单头表
        /// </summary>
        public static ServiceResult<List<PosTranFlowHD>> GetPosTranFlowHDByFlowNos(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Plural lookup for the current desk or room. All the flow numbers must be carried in
            // the one pParam body.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "GetPosTranFlowHDByFlowNos");
            return HttpProvider.PostData<ServiceResult<List<PosTranFlowHD>>>(pParam, url, headers);
        }
        #endregion

        #region 删除未确认的POS单头表
        /// <summary>
        /// 删除未确认的POS单头表
        /// </summary>
        public static ServiceResult<bool> DeletePosTranFlowHDByUnconfirmed(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Deletes headers by confirmation state rather than by an ID or number given here.
            // This class applies no filter of its own.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "DeletePosTranFlowHDByUnconfirmed");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 根据Flowno或Stats查询POS单头表
        /// <summary>
        /// 根据Flowno或Stats查询POS单头表
        /// </summary>
        public static ServiceResult<List<PosTranFlowHD>> GetPosTranFlowHDByFlowNoOrStats(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Either criterion, flow number or status, goes in pParam. The reply is a List even
            // when only one row matches.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "GetPosTranFlowHDByFlowNoOrStats");
            return HttpProvider.PostData<ServiceResult<List<PosTranFlowHD>>>(pParam, url, headers);
        }
        #endregion

        #region 根据查询条件获取单个POS单头信息
        /// <summary>
        /// 根据查询条件获取单个POS单头信息
        /// </summary>
        public static ServiceResult<PosTranFlowHD> GetPosTranFlowHDById(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Returns a single PosTranFlowHD, although its summary speaks of query criteria.
            // GetPosTranFlowHD is the list form.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "GetPosTranFlowHDById");
            return HttpProvider.PostData<ServiceResult<PosTranFlowHD>>(pParam, url, headers);
        }
        #endregion

        #region 删除已下单菜品
        /// <summary>
        /// 删除已下单菜品
        /// </summary>
        public static ServiceResult<bool> RemovePlaceOrderTranFlow(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Removes dishes that have already been placed. DeletePosTranFlowHDByFoodNo further
            // down also removes unplaced dishes, but picks them by food number.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "RemovePlaceOrderTranFlow");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 删除未下单菜品
        /// <summary>
        /// 删除未下单菜品
        /// </summary>
        public static ServiceResult<bool> RemoveUnPlaceOrderTranFlow(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "RemoveUnPlaceOrderTranFlow");
            // This removes dishes that have not been placed yet. RemovePlaceOrderTranFlow, above
            // it, removes dishes that have already been placed.
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 退菜
        /// <summary>
        /// 退菜
        /// </summary>
        public static ServiceResult<bool> ReturnFood(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Returned dishes go through the ReturnFood action. The bool reply carries no detail
            // of which lines changed.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "ReturnFood");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 设置订单头表完成
        /// <summary>
        /// 设置订单头表完成
        /// </summary>
        public static ServiceResult<bool> SetPosTranFlowSuccess(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Marks the header as completed. The method stands alone, so nothing forces it to
            // follow placing or payment; that order is up to the caller.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "SetPosTranFlowSuccess");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 菜品备注
        /// <summary>
        /// 菜品备注
        /// </summary>
        public static ServiceResult<bool> SetRemark(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Everything the remark needs travels in pParam. Nothing here trims the text or limits
            // its length.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "SetRemark");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 按单叫起
        /// <summary>
        /// 按单叫起
        /// </summary>
        public static ServiceResult<bool> SetWaitById(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "SetWaitById");
            // SetWaitById and SetWaitByFlowNo both put an order on hold, one selected by row ID
            // and the other by flow number.
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 按单叫起
        /// <summary>
        /// 按单叫起
        /// </summary>
        public static ServiceResult<bool> SetWaitByFlowNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Flow-number form of the hold call. Its body is built by the caller like every other
            // request in this class.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "SetWaitByFlowNo");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 转菜
        /// <summary>
        /// 转菜
        /// </summary>
        public static ServiceResult<bool> TurnFood(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Dish transfer request. Whatever identifies the dishes and where they go must be
            // packed into pParam, since the method takes no other identifiers.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "TurnFood");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 删除指定未下单菜品
        /// <summary>
        /// 删除指定未下单菜品
        /// </summary>
        public static ServiceResult<bool> DeletePosTranFlowHDByFoodNo(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Selects unplaced dishes by food number, a narrower key than
            // RemoveUnPlaceOrderTranFlow uses by its name.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "DeletePosTranFlowHDByFoodNo");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 查询快速点菜POS订单头表
        /// <summary>
        /// 查询快速点菜POS订单头表
        /// </summary>
        public static ServiceResult<List<PosTranFlowHD>> GetPosTranFlowHDByQuickFlag(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Quick-order headers come back as a List of PosTranFlowHD, the same reply shape as
            // the other header queries.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "GetPosTranFlowHDByQuickFlag");
            return HttpProvider.PostData<ServiceResult<List<PosTranFlowHD>>>(pParam, url, headers);
        }
        #endregion

        #region 使用外卖单
        /// <summary>
        /// 使用外卖单
        /// </summary>
        public static ServiceResult<bool> SetTakeOrderUse(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Marks a takeout order as used on PosTranFlowHD. It is separate from TakeOrder, which
            // posts takeout orders to PosTranOrder.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "SetTakeOrderUse");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 修改POS单头表(包含NetAmt和Amt)
        /// <summary>
        /// 修改POS单头表(包含NetAmt和Amt)
        /// </summary>
        public static ServiceResult<bool> UpdatePosTranFlowHD(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranFlowHDName, "UpdatePosTranFlowHD");
            // This update includes NetAmt and Amt, while UpdatePosTranFlowHD1 leaves them out.
            // Choose between the two by whether the amounts should be overwritten.
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion
        #endregion
        #endregion

        #region POS付款
        #region 新增POS付款单头表(CreState =1 PosTranFlowHD点菜成功)
        /// <summary>
        /// 新增POS付款单头表(CreState =1 PosTranFlowHD点菜成功)
        /// </summary>
        public static ServiceResult<bool> AddPosTranPayHD(this string ip,Dictionary<string, string> headers, string pParam)
        {
            // The payment calls are declared with this and post to the PosTranPayHD controller
            // with the caller's headers.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranPayHDName, "AddPosTranPayHD");
            // Per its summary, this header is created with CreState = 1, which marks the
            // PosTranFlowHD order as placed.
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 新增POS付款单头表(CreState =1 PosTranFlowHD点菜成功,返回当前POS付款单单号对应的单头表列表最新的一条记录的流水ID)
        /// <summary>
        /// 新增POS付款单头表(CreState =1 PosTranFlowHD点菜成功,返回当前POS付款单单号对应的单头表列表最新的一条记录的流水ID)
        /// </summary>
        public static ServiceResult<int> AddSinglePosTranPayHD(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranPayHDName, "AddSinglePosTranPayHD");
            // Unlike AddPosTranPayHD, this call reports back an int rather than a bool. Per its
            // summary, that int is the flow ID of the newest header row for the payment number.
            return HttpProvider.PostData<ServiceResult<int>>(pParam, url, headers);
        }
        #endregion

        #region 根据单号删除POS付款单头表
        /// <summary>
        /// 根据单号删除POS付款单头表
        /// </summary>
        public static ServiceResult<bool> DelPosTranPayHDByFlowNo(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Deletes payment headers by number. DelPosTranPayHDById further down removes by ID,
            // and the discount-related Del actions between them each have their own literal.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranPayHDName, "DelPosTranPayHDByFlowNo");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 折扣付款
        /// <summary>
        /// 折扣付款
        /// </summary>
        public static ServiceResult<bool> DelPosTranPayHDByDisCountAmt(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Amount-based discount action on the payment headers. The Amt suffix in its literal
            // keeps it apart from the rate-based DelPosTranPayHDByDisCount below.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranPayHDName, "DelPosTranPayHDByDisCountAmt");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 按折扣率打折类型
        /// <summary>
        /// 按折扣率打折类型
        /// </summary>
        public static ServiceResult<bool> DelPosTranPayHDByDisCount(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranPayHDName, "DelPosTranPayHDByDisCount");
            // The action literal here is DelPosTranPayHDByDisCount, which is distinct from the
            // ByFlowNo and ByMemberDisCount actions on the same controller.
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 取消按照优惠类型[折扣/金额]
        /// <summary>
        /// 取消按照优惠类型[折扣/金额]
        /// </summary>
        public static ServiceResult<bool> CanelDiscToAmt(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The action literal is spelled CanelDiscToAmt. The route is matched on this exact
            // string, so it must not be respelled on this side alone.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranPayHDName, "CanelDiscToAmt");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 会员折扣类型
        /// <summary>
        /// 会员折扣类型
        /// </summary>
        public static ServiceResult<bool> DelPosTranPayHDByMemberDisCount(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Member discount type on the payment headers. Like the other discount actions it
            // returns only a bool.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranPayHDName, "DelPosTranPayHDByMemberDisCount");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 根据Id删除POS付款单头表
        /// <summary>
        /// 根据Id删除POS付款单头表
        /// </summary>
        public static ServiceResult<bool> DelPosTranPayHDById(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Deletes one payment header by ID, the narrow form next to DelPosTranPayHDByFlowNo.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranPayHDName, "DelPosTranPayHDById");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 根据单FlowNO查询POS付款单头表
        /// <summary>
        /// 根据单FlowNO查询POS付款单头表
        /// </summary>
        public static ServiceResult<List<PosTranPayHD>> GetPosTranPayHDByFlowNo(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Returns a List of PosTranPayHD for a flow number, so callers should be ready for any
            // count of payment rows.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranPayHDName, "GetPosTranPayHDByFlowNo");
            return HttpProvider.PostData<ServiceResult<List<PosTranPayHD>>>(pParam, url, headers);
        }
        #endregion

        #region 查询所有POS付款单头表
        /// <summary>
        /// 查询所有POS付款单头表
        /// </summary>
        public static ServiceResult<List<PosTranPayHD>> GetPosTranPayHDs(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Even this read-all call is a POST with a body and headers, unlike the KitDetail
            // reads below, which use a bare GET.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranPayHDName, "GetPosTranPayHDs");
            return HttpProvider.PostData<ServiceResult<List<PosTranPayHD>>>(pParam, url, headers);
        }
        #endregion

        #region 根据条件查询获取POS付款单头信息
        /// <summary>
        /// 根据条件查询获取POS付款单头信息
        /// </summary>
        public static ServiceResult<PosTranPayHD> GetPosTranPayHDById(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Single-row lookup returning one PosTranPayHD. The lookup criteria go in pParam.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranPayHDName, "GetPosTranPayHDById");
            return HttpProvider.PostData<ServiceResult<PosTranPayHD>>(pParam, url, headers);
        }
        #endregion

        #region 修改POS付款单头表
        /// <summary>
        /// 修改POS付款单头表
        /// </summary>
        public static ServiceResult<bool> ModifyPosTranPayHDById(this string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Update by ID. The updated values ride in pParam, and the reply is only a bool.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, PosTranPayHDName, "ModifyPosTranPayHDById");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion
        #endregion

        #region 厨打
        #region 记录KitDetail厨打顺序
        /// <summary>
        /// 记录KitDetail厨打顺序
        /// </summary>
        public static ServiceResult<bool> AddKitDetail(string ip, string pParam)
        {
            // The kitchen-print calls take only ip and pParam and are not declared with this.
            // Their controller segment is the literal KitDetail rather than one of the private
            // constants.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, "KitDetail", "AddKitDetail");
            // The kitchen-print calls take no headers dictionary. They use the overload that takes
            // two empty strings instead, so they do not send the header set the other calls carry.
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, "", "");
        }
        #endregion

        #region 批量记录KitDetail厨打顺序
        /// <summary>
        /// 批量记录KitDetail厨打顺序
        /// </summary>
        public static ServiceResult<bool> AddKitDetails(string ip, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Batch form of AddKitDetail. All the records go in the one body, and the reply is a
            // single bool for the whole batch.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, "KitDetail", "AddKitDetails");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, "", "");
        }
        #endregion

        #region 记录KitMaster厨打顺序
        /// <summary>
        /// 记录KitMaster厨打顺序
        /// </summary>
        public static ServiceResult<bool> AddKitMaster(string ip, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // This call is routed to the KitDetail controller, not a separate KitMaster one.
            // Master and detail kitchen-print records share one controller on the terminal.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, "KitDetail", "AddKitMaster");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, "", "");
        }
        #endregion

        #region 查询所有厨打单头信息
        /// <summary>
        /// 查询所有厨打单头信息
        /// </summary>
        public static ServiceResult<List<TblPosBill>> GetPosBillAll(string ip)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, "KitDetail", "GetPosBillAll");
            // This is a GET with no body and no headers, unlike the POST calls above, so it cannot
            // carry filter parameters. It returns every kitchen-print bill header the terminal
            // holds.
            return HttpProvider.GetResponse<ServiceResult<List<TblPosBill>>>(url);
        }
        #endregion

        #region 查询所有厨打单身信息
        /// <summary>
        /// 查询所有厨打单身信息
        /// </summary>
        public static ServiceResult<List<tblkitPrtInfo>> GetKitPrintAll(string ip)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, "KitDetail", "GetKitPrintAll");
            // This is also a parameterless GET. It fetches the full set of kitchen-print lines in
            // one response, so the result size grows with whatever the terminal has stored.
            return HttpProvider.GetResponse<ServiceResult<List<tblkitPrtInfo>>>(url);
        }
        #endregion
        #endregion

        #region 停售菜品
        #region 批量保存停售记录
        /// <summary>
        /// 批量保存停售记录
        /// </summary>
        public static ServiceResult<bool> AddFoodDisable(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Batch save of sold-out records under the FoodDisable controller. These calls go back
            // to the PostData overload that takes the caller's headers.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, FoodDisableName, "AddFoodDisable");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 删除所有停售记录
        /// <summary>
        /// 删除所有停售记录
        /// </summary>
        public static ServiceResult<bool> Clear(string ip, Dictionary<string, string> headers, string pParam)
        {
            // pParam is still posted even though the action clears everything. Headers must be
            // supplied as for the other FoodDisable calls.
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, FoodDisableName, "Clear");
            // This removes every sold-out record on the terminal, not just the ones named in
            // pParam.
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 查询菜品信息
        /// <summary>
        /// 查询菜品信息
        /// </summary>
        public static ServiceResult<List<FoodDisable>> GetFoodDisables(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Two reads share this summary. This one posts to GetFoodDisables, while
            // GetFoodDisablesByFoodNos below narrows the result by food numbers; both return a
            // List of FoodDisable.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, FoodDisableName, "GetFoodDisables");
            return HttpProvider.PostData<ServiceResult<List<FoodDisable>>>(pParam, url, headers);
        }
        #endregion

        #region 查询菜品信息
        /// <summary>
        /// 查询菜品信息
        /// </summary>
        public static ServiceResult<List<FoodDisable>> GetFoodDisablesByFoodNos(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // The food numbers to match ride in pParam. This method does not check that each
            // requested number appears in the returned List.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, FoodDisableName, "GetFoodDisablesByFoodNos");
            return HttpProvider.PostData<ServiceResult<List<FoodDisable>>>(pParam, url, headers);
        }
        #endregion

        #region 批量变更菜品每份几量
        /// <summary>
        /// 批量变更菜品每份几量
        /// </summary>
        public static ServiceResult<bool> ModifyFoodDisable(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Batch change of the per-portion amounts. ModifySingleQty and ModifyQty below set
            // stock instead.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, FoodDisableName, "ModifyFoodDisable");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 设置菜品存量，按每份几量设置
        /// <summary>
        /// 设置菜品存量，按每份几量设置
        /// </summary>
        public static ServiceResult<bool> ModifySingleQty(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, FoodDisableName, "ModifySingleQty");
            // Stock here is set in terms of the quantity per portion. ModifyQty, which follows,
            // sets the plain stock figure instead.
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 设置菜品存量
        /// <summary>
        /// 设置菜品存量
        /// </summary>
        public static ServiceResult<bool> ModifyQty(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // No bounds check is applied, so a zero or negative stock value is posted exactly as
            // given.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, FoodDisableName, "ModifyQty");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion

        #region 删除该菜品停售
        /// <summary>
        /// 删除该菜品停售
        /// </summary>
        public static ServiceResult<bool> RemoveFoodDisable(string ip, Dictionary<string, string> headers, string pParam)
        {
            string baseUrl = string.Format(BaseUrl, ip);
            // Removes the sold-out mark for the dish named in pParam. It is the targeted
            // counterpart of Clear, which removes every record.
            var url = string.Format("{0}/api/{1}/{2}", baseUrl, FoodDisableName, "RemoveFoodDisable");
            return HttpProvider.PostData<ServiceResult<bool>>(pParam, url, headers);
        }
        #endregion
        #endregion
    }
}
