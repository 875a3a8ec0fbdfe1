/*
 * Keeps the list of private rooms for the POS terminal in PosRoomInfoTable, copying between the
 * PosRoomInfo model and its entity. Each method works inside its own SQLiteDataContext, which is
 * disposed when the method returns, so reads hand back detached copies. Rooms can be inserted in
 * bulk, read back in full, or cleared, and the highest stored TId can be looked up.
 */
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using System.Linq;
using IEntities = TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class PosRoomInfoRepository
    {
        /// <summary>
        /// 添加pos机包厢信息
        /// </summary>
        /// <param name="users"></param>
        /// <returns></returns>
        public bool AddPosRoomInfo(List<PosRoomInfo> users)
        {
            using (var db = new DataAccess.CookbookOrder.SQLiteDataContext())
            {
                // Each input room becomes one entity with ten fields copied. Id is not set here,
                // while Id_local and TId come from the caller.
                db.PosRoomInfoTable.AddRange(from p in users
                                             select new IEntities.PosRoomInfo()
                                             {
                                                 TId = p.TId,
                                                 Account = p.Account,
                                                 Id_local = p.Id_local,
                                                 PrinterName = p.PrinterName,
                                                 Remark = p.Remark,
                                                 RoomName = p.RoomName,
                                                 RoomNo = p.RoomNo,
                                                 WarehouseId = p.WarehouseId,
                                                 CreateDate = p.CreateDate,
                                                 ModifyDate = p.ModifyDate
                                             });

                // An empty users list saves nothing and returns false.
                return db.SaveChanges() > 0;
            }
        }

        public List<PosRoomInfo> GetPosRoomInfos()
        {
            using (var db = new DataAccess.CookbookOrder.SQLiteDataContext())
            {
                // Every row is returned in no set order, and the entity's Id is not among the
                // copied fields.
                var list = from p in db.PosRoomInfoTable
                           select new PosRoomInfo()
                           {
                               TId = p.TId,
                               Account = p.Account,
                               Id_local = p.Id_local,
                               PrinterName = p.PrinterName,
                               Remark = p.Remark,
                               RoomName = p.RoomName,
                               RoomNo = p.RoomNo,
                               WarehouseId = p.WarehouseId,
                               CreateDate = p.CreateDate,
                               ModifyDate = p.ModifyDate
                           };
                return list.ToList();
            }
        }

        /// <summary>
        /// 清除所有包厢信息
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllData()
        {
            using (var db = new DataAccess.CookbookOrder.SQLiteDataContext())
            {
                // This filter leaves rows with Id 0 in place, and the method returns false when
                // nothing was removed.
                var infos = db.PosRoomInfoTable.Where(a => a.Id != 0);
                db.PosRoomInfoTable.RemoveRange(infos);

                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取最大的版本包Id
        /// </summary>
        /// <returns></returns>
        public int GetPosRoomInfoPackageId()
        {
            using (var db = new DataAccess.CookbookOrder.SQLiteDataContext())
            {
                // Gives the largest TId across all rooms, or 0 on an empty table. For example,
                // rooms with TId 2 and 9 give 9.
                var posInfo = db.PosRoomInfoTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return posInfo == null ? 0 : posInfo.TId;
            }
        }
    }
}
