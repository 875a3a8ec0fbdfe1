/*
 * Stores and reads the terminal's settings record in PosInfoTable, mapping between the PosInfo
 * model and its entity through a fresh SQLiteDataContext on each call. GetPosInfo and
 * UpdateHostAddress both act on whatever row FirstOrDefault returns, so they assume there is at
 * most one row. AddPosInfo, by contrast, inserts another row each time it is called.
 */
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Linq;
using IEntities = TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class PosInfoRepository
    {
        /// <summary>
        /// 添加PosInfo
        /// </summary>
        /// <param name="posInfo"></param>
        /// <returns></returns>
        public bool AddPosInfo(PosInfo posInfo)
        {
            using (var db = new DataAccess.CookbookOrder.SQLiteDataContext())
            {
                try
                {
                    // CreateTime and ModifyTime are filled from the local clock here rather than
                    // from the model, using two separate reads of DateTime.Now.
                    db.PosInfoTable.Add(new IEntities.PosInfo()
                    {
                        Account = posInfo.Account,
                        BindPcName = posInfo.BindPcName,
                        HkSvrFlag = posInfo.HkSvrFlag,
                        IpAddress = posInfo.IpAddress,
                        PosNo = posInfo.PosNo,
                        UserID = posInfo.UserID,
                        UserPass = posInfo.UserPass,
                        WarehouseID = posInfo.WarehouseID,
                        CreateTime = DateTime.Now,
                        ModifyTime = DateTime.Now
                    });
                    // True only when the insert wrote a row; any failure during the save is
                    // rethrown to the caller.
                    return db.SaveChanges() > 0;
                }catch(Exception ex)
                {
                    throw ex;
                }
                
            }
        }

        /// <summary>
        /// 更新服务器地址
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public bool UpdateHostAddress(string ipAddress)
        {
            using (var db = new DataAccess.CookbookOrder.SQLiteDataContext())
            {
                // With no settings row stored, FirstOrDefault gives null and nothing is updated.
                var posInfo = db.PosInfoTable.FirstOrDefault();
                if (posInfo == null)
                {
                    return false;
                }
                posInfo.IpAddress = ipAddress;
                // Any completed save gives true, also when ipAddress matched the stored value and
                // nothing was written; only a missing row gives false.
                return db.SaveChanges() >= 0;
            }
        }

        /// <summary>
        /// 获取pos机配置信息
        /// </summary>
        /// <returns></returns>
        public PosInfo GetPosInfo()
        {
            using (var db = new DataAccess.CookbookOrder.SQLiteDataContext())
            {
                var posInfo = db.PosInfoTable.FirstOrDefault();
                // Null when the table is empty; otherwise the first row is copied into a new
                // model, including its stored CreateTime and ModifyTime.
                return posInfo == null ? null : new PosInfo()
                {
                    Account = posInfo.Account,
                    BindPcName = posInfo.BindPcName,
                    HkSvrFlag = posInfo.HkSvrFlag,
                    IpAddress = posInfo.IpAddress,
                    PosNo = posInfo.PosNo,
                    UserID = posInfo.UserID,
                    ModifyTime = posInfo.ModifyTime,
                    CreateTime = posInfo.CreateTime,
                    UserPass = posInfo.UserPass,
                    WarehouseID = posInfo.WarehouseID
                };
            }
        }
    }
}
