using System.Collections.Generic;
using HttpServerHost;
using HttpServerHost.Internal.Implementation;
using HttpServerHost.Implementation;
using TorveTor.IModuleServices.CookbookOrder.Models;

using SocketClient.Internal.Implementation;
using SocketClient.Message;
namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 席位信息
    /// </summary>
    [HttpServerHost.Implementation.ServiceBundle("api/{Service}/{Method}")]
    [SocketClient.Internal.Implementation.ServiceBundle("api/{Service}/{Method}", IsNodeCache = false)]
    public interface IPosDeskFenviZa 
    {
        /// <summary>
        /// 添加席位信息
        /// </summary>
        /// <param name="users">席位信息</param>
        /// <returns></returns>
        bool AddPosDeskInfo(List<PosDeskInfo> users);

        /// <summary>
        /// 根据流水单号获取桌牌信息
        /// </summary>
        /// <param name="flowNo">流水单号</param>
        /// <returns></returns>
        PosDeskInfo GetDeskInfoByFlowNo(string flowNo);

        /// <summary>
        /// 修改桌牌信息
        /// </summary>
        /// <param name="users">桌牌信息</param>
        /// <returns></returns>
        bool SetPosDeskInfo(List<PosDeskInfo> users);

        /// <summary>
        /// 获取包间下所有的桌位信息
        /// </summary>
        /// <param name="roomNo"></param>
        /// <returns></returns>
        List<PosDeskInfo> GetPosDeskInfoByRoomNo(string roomNo);

        /// <summary>
        /// 获取桌争信息
        /// </summary>
        /// <param name="flowNo">流水单号</param>
        /// <returns></returns>
        PosDeskInfo GetPosDeskInfoByFlowNo(string flowNo);

        /// <summary>
        /// 整单合并
        /// </summary>
        /// <param name="deskNos">接收方在前,合并桌席号在后依次排列</param>
        /// <returns></returns>
        bool CombinedOrder(string[] deskNos);

        /// <summary>
        /// 更新客户端就餐席位信息
        /// </summary>
        /// <returns></returns>
        [SocketClient.Internal.Implementation.ServiceRoute("GetDeskStateInfo")]
        ServerDeskResult GetDeskStateInfo(ClientCommand clientcommand);

        /// <summary>
        /// 根据代号获取席位
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        PosDeskInfo GetPosDeskInfoByNo(string no);

        /// <summary>
        /// 获取席位信息
        /// </summary>
        /// <param name="nos"></param>
        /// <returns></returns>
        List<PosDeskInfo> GetPosDeskInfoByNos(params string[] nos);

        /// <summary>
        /// 设置统计相关
        /// </summary>
        /// <param name="flowNo">流水单号</param>
        /// <param name="totalAmt">流水单总金额</param>
        /// <param name="foodCount">统计菜品数</param>
        /// <param name="okFoodCount">已上菜数</param>
        /// <returns></returns>
        bool SetStatistics(string flowNo, decimal totalAmt, decimal foodCount, decimal okFoodCount);

        /// <summary>
        /// 清空桌位关联的数据
        /// </summary>
        /// <param name="flowNo">流水单号</param>
        /// <returns></returns>
        bool ClearStatistics(string flowNo);

        /// <summary>
        /// 根据桌牌区域和桌位删除或更新桌位
        /// </summary>
        /// <param name="deskNo"></param>
        /// <returns></returns>
        bool RemovePosDeskInfoByDeskNo(string deskNo);

        /// <summary>
        /// 获取隐包版本号
        /// </summary>
        /// <returns></returns>
        int GetPosDeskInfoPackageId();

        /// <summary>
        /// 整单备注
        /// </summary>
        /// <param name="flowNo"></param>
        /// <param name="tasteList"></param>
        /// <returns></returns>
        bool SetWholeRemark(string flowNo, string[] tasteList);

        /// <summary>
        /// 桌备注
        /// </summary>
        /// <param name="deskNo"></param>
        /// <param name="tasteList"></param>
        /// <returns></returns>
        bool SetRemark(string deskNo, string tasteList);

        /// <summary>
        /// 整单备注
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        bool RemoveWholeRemark(string flowNo);


        /// <summary>
        /// 占用隐包桌位
        /// </summary>
        /// <param name="deskNo"></param>
        /// <param name="num"></param>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        bool UseOccupyDesk(string deskNo, int num, string flowNo = null);

        /// <summary>
        /// 获取包间下所有的未落台的桌位信息
        /// </summary>
        /// <param name="roomNo"></param>
        /// <returns></returns>
        List<PosDeskInfo> GetNotPlacedDeskInfoByRoomNo(string roomNo);

        /// <summary>
        /// 设置拼台关系
        /// </summary>
        /// <param name="deskNo"></param>
        /// <param name="targetDeskNo"></param>
        /// <returns></returns>
        bool SetLinkDesk(string deskNo, params string[] targetDeskNo);

        /// <summary>
        /// Returns the tables in a room that have been placed, the counterpart of
        /// GetNotPlacedDeskInfoByRoomNo.
        /// </summary>
        List<PosDeskInfo> GetPlacedDeskInfoByRoomNo(string roomNo);

        /// <summary>
        /// Returns the tables linked under the given flow number, as set by SetLinkDesk or
        /// CombinedOrder.
        /// </summary>
        List<PosDeskInfo> GetDeskInfoByLinkFlowNo(string no);

        /// <summary>
        /// Moves a seating from the source table to the target table.
        /// </summary>
        bool ChangeDesk(string sourceDeskNo, string targetDeskNo);

        /// <summary>
        /// Changes the number of guests recorded for a table.
        /// </summary>
        bool ModifyNum(string deskNo, int num);

        /// <summary>
        /// Clears every table record before a full reload.
        /// </summary>
        bool RemoveAllData();
    }
}
