/*
 * Keeps named system settings as PName and PValue pairs in the local SQLite store. AddSysInfo
 * writes by name: it updates the value of an existing row or inserts a new one, rather than adding
 * a second row for a name it finds. The getters return settings either filtered by a set of names
 * or all of them, including Id. Each call opens its own context.
 */
using TorveTor.DataAccess.CookbookOrder;
using System.Collections.Generic;
using System.Linq;
using POCOModel = TorveTor.IModuleServices.CookbookOrder.Models;
using POCOEntity = TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// 系统信息
    /// </summary>
    public class SysInfoRepository
    {
        /// <summary>
        /// 添加系统信息
        /// </summary>
        /// <param name="sysInfo"></param>
        /// <returns></returns>
        public bool AddSysInfo(POCOModel.SysInfo sysInfo)
        {
            using (var dbContext =new SQLiteDataContext())
            {
                // Looks the setting up by PName; when a row is found, only PValue is overwritten
                // on the tracked entity, otherwise a new row is inserted. The result is true only
                // when SaveChanges reports a written row.
                var sysInfoEntity = dbContext.SysInfoTable.Where(p => p.PName == sysInfo.PName).FirstOrDefault();
                if (sysInfoEntity != null)
                {
                    sysInfoEntity.PValue = sysInfo.PValue;
                }
                else
                {
                    dbContext.SysInfoTable.Add(new POCOEntity.SysInfo()
                    {
                        PName = sysInfo.PName,
                        PValue = sysInfo.PValue
                    });
                }
                return dbContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取系统信息
        /// </summary>
        /// <returns></returns>
        public List<POCOModel.SysInfo> GetSysInfosByNames(params string[] names)
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // Names not present in the table are simply absent from the result, and a call
                // with no names returns an empty list.
                return dbContext.SysInfoTable.Where(p => names.Contains(p.PName))
                    .Select(p => new POCOModel.SysInfo()
                    {
                        Id = p.Id,
                        PName = p.PName,
                        PValue = p.PValue
                    }).ToList();
            }
        }

        public List<POCOModel.SysInfo> GetSysInfos()
        {
            using (var dbContext = new SQLiteDataContext())
            {
                return dbContext.SysInfoTable
                    .Select(p => new POCOModel.SysInfo()
                    {
                        Id = p.Id,
                        PName = p.PName,
                        PValue = p.PValue
                    }).ToList();
            }
        }
    }
}
