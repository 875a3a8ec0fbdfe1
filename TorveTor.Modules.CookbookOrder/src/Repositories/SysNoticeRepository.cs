/*
 * Stores system notices and manages their read flag in the local SQLite store. Notices are added
 * with the caller's Id and are listed only while unread. They are marked read either all at once
 * or by type. Each method opens its own context.
 */
using TorveTor.DataAccess.CookbookOrder;
using System.Collections.Generic;
using System.Linq;
using POCOModel = TorveTor.IModuleServices.CookbookOrder.Models;
using POCOEntity = TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// 系统公告数据访问层
    /// </summary>
    public class SysNoticeRepository
    {
        /// <summary>
        /// 添加系统公告
        /// </summary>
        /// <param name="sysNotice"></param>
        /// <returns></returns>
        public bool AddNotice(POCOModel.SysNotice sysNotice)
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // The caller's Id is written as given, together with the read flag and both
                // timestamps.
                dataContext.SysNoticeTable.Add(new POCOEntity.SysNotice()
                {
                    CreateTime = sysNotice.CreateTime,
                    Id = sysNotice.Id,
                    IsRead = sysNotice.IsRead,
                    Type = sysNotice.Type,
                    UpdateTime = sysNotice.UpdateTime
                });
                return dataContext.SaveChanges() > 0;
            }
        }

        public List<POCOModel.SysNotice> GetSysNotices()
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // Only unread notices are returned, so a notice drops out of this list once
                // SetReadByType has covered it.
                return dataContext.SysNoticeTable
                    .Where(p => p.IsRead == false)
                    .Select(p => new POCOModel.SysNotice()
                    {
                        CreateTime = p.CreateTime,
                        Id = p.Id,
                        IsRead = p.IsRead,
                        Type = p.Type,
                        UpdateTime = p.UpdateTime
                    }).ToList();
            }
        }

        public bool SetReadByType(int? type)
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // A null type marks every unread notice as read, and a value limits this to
                // notices of that type. The matching rows are loaded and changed in memory, then
                // saved together, so the result is false when no unread notice matched.
                if (!type.HasValue)
                {
                    dataContext.SysNoticeTable.Where(p => p.IsRead == false).ToList().ForEach(p => p.IsRead = true);
                }
                else
                {
                    dataContext.SysNoticeTable.Where(p => p.IsRead == false && p.Type == type).ToList().ForEach(p => p.IsRead = true);
                }
                return dataContext.SaveChanges() > 0;
            }
        }
    }
}
