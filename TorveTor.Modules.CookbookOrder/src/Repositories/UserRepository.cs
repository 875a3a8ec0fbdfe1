/*
 * Reads and writes users in the local SQLite database, copying the same nine properties between
 * the User model and the DataAccess User entity in each direction. Each method uses its own
 * short-lived SQLiteDataContext, so calls share no tracked state. The password is compared and
 * returned exactly as stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.CookbookOrder;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    ///  用户
    /// </summary>
    public class UserRepository
    {
        /// <summary>
        /// 验证员工信息
        /// </summary>
        public User GetUserInfo(User user)
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // Matches only when both UserName and Password equal a stored row exactly. Returns
                // null when no row matches, and the returned User carries the stored Password.
                return dbContext.UserTable.Where(p => p.UserName == user.UserName && p.Password == user.Password).
                   Select(p => new User()
                    {
                        Account = p.Account,
                        CreateTime = p.CreateTime,
                        TId = p.TId,
                        ModifyDate = p.ModifyDate,
                        Password = p.Password,
                        Name = p.Name,
                        PosGroupID = p.PosGroupID,
                        UserName = p.UserName,
                        WareHouseID = p.WareHouseID
                    }).FirstOrDefault();
            }
        }
        /// <summary>
        /// 根据用户名获取用户信息
        /// </summary>
        /// <param name="usernames"></param>
        /// <returns></returns>
        public List<User> GetUserByUserName(params string[] usernames)
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // Contains becomes an IN-style filter on UserName. An empty array returns an empty
                // list, and a name passed twice still yields each matching row only once.
                return dbContext.UserTable.Where(p => (usernames.Contains(p.UserName))).
                   Select(p => new User()
                   {
                       Account = p.Account,
                       CreateTime = p.CreateTime,
                       TId = p.TId,
                       ModifyDate = p.ModifyDate,
                       Password = p.Password,
                       Name = p.Name,
                       PosGroupID = p.PosGroupID,
                       UserName = p.UserName,
                       WareHouseID = p.WareHouseID
                   }).ToList();
            }

        }
        /// <summary>
        ///   删除所有的user
        /// </summary>
        /// <returns>是否删除成功</returns>
        public bool RemoveAllData()
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // Rows with Id 0 are not removed by this filter.
                var users = dbContext.UserTable.Where(a=>a.Id!=0);
                dbContext.UserTable.RemoveRange(users);
                // Returns false when no rows matched, for example on an empty table.
                return dbContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        ///  获取用户下载的包编号 最大值 ，默认为0 时下载所有用户
        /// </summary>
        /// <returns>用户下载的包编号</returns>
        public int GetUserPackageId()
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // Takes the highest TId among users: TIds 10, 12 and 11 give 12, and an empty
                // table gives 0 on the next line.
                var entity = dbContext.UserTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return entity == null ? 0 : entity.TId;
            }
        }

        /// <summary>
        /// 批量插入User
        /// </summary>
        /// <param name="users">用户列表</param>
        /// <returns></returns>
        public bool AddUser(List<User> users)
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // AddRange enumerates the lazy projection once, and the entity Id is not copied
                // from the model. A null list throws from Select.
                dbContext.UserTable.AddRange(users.Select(p => new DataAccess.CookbookOrder.Entities.User()
                {
                    Account = p.Account,
                    CreateTime = p.CreateTime,
                    TId = p.TId,
                    ModifyDate = p.ModifyDate,
                    Password = p.Password,
                    PosGroupID = p.PosGroupID,
                    UserName = p.UserName,
                    Name = p.Name,
                    WareHouseID=p.WareHouseID,
                }));
                // True when at least one row was saved; an empty list returns false.
                return dbContext.SaveChanges() > 0;
            }
        }
    }
}
