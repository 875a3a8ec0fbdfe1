/*
 * Keeps one connection setting of IP address, port and status in the host table, treating the
 * first row as the current one. GetHostInfo reads that row, and SetHostInfo updates it or inserts
 * one when the table is empty, so SetHostInfo adds a row only when none exists.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// 保存获取主机配置数据到数据库
    /// </summary>
    public class HostInfoRepository
    {
        /// <summary>
        /// 获取当前IP端口连接配置
        /// </summary>
        public HostInfo GetHostInfo()
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // With no orderby, the row returned when several exist is not fixed by this query;
                // an empty table gives null, which callers must check.
                var result = (from p in dbContext.HostInfoTable
                              select new HostInfo()
                              {
                                  CreateTime = p.CreateTime,
                                  IpAddress = p.IpAddress,
                                  Port = p.Port,
                                  Status = p.Status,
                                  UpdateTime = p.UpdateTime
                              }).FirstOrDefault();
                return result;
            }
        }

        /// <summary>
        /// 设置连接ip端口值
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool SetHostInfo(HostInfo info)
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // The fetched row is tracked by this context, so the assignments below become an
                // update at SaveChanges.
                var model = dbContext.HostInfoTable.FirstOrDefault();
                if (model != null)
                {
                    model.IpAddress = info.IpAddress;
                    model.Port = info.Port;
                    model.Status = info.Status;
                    // On update, CreateTime is kept and UpdateTime is stamped with the local
                    // clock, so both timestamps passed in info are ignored.
                    model.UpdateTime = System.DateTime.Now;
                }
                else
                {
                    // On insert, both timestamps are taken from info as given rather than from the
                    // clock.
                    dbContext.HostInfoTable.Add(new DataAccess.CookbookOrder.Entities.HostInfo()
                    {
                        CreateTime = info.CreateTime,
                        IpAddress = info.IpAddress,
                        Port = info.Port,
                        Status = info.Status,
                        UpdateTime = info.UpdateTime
                    });
                }
                return dbContext.SaveChanges() > 0;
            }
        }
    }
}
