using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// Private rooms; the tables inside a room come from
    /// IPosDeskFenviZa.GetPosDeskInfoByRoomNo.
    /// </summary>
    public interface IPosRoomFenviZa
    {
        /// <summary>
        /// 添加包间信息
        /// </summary>
        /// <param name="users">包间信息</param>
        /// <returns></returns>
        bool AddPosRoomInfo(List<PosRoomInfo> users);
        /// <summary>
        /// Returns the package id of the room package.
        /// </summary>
        int GetPosRoomInfoPackageId();
        /// <summary>
        /// 查询桌位信息
        /// </summary>
        /// <returns></returns>
        List<PosRoomInfo> GetPosRoomInfos();

        /// <summary>
        /// Clears all rooms before a full reload.
        /// </summary>
        bool RemoveAllData();
    }
}
