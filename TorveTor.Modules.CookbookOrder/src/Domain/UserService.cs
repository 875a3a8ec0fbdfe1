/*
 * Passes user calls straight to UserRepository: looking up a user from a User object, reading
 * users by one or more names, reading the package ID, adding users and removing all data. It
 * derives from ServiceBase but calls none of its members here.
 */
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class UserService : ServiceBase, IUserService
    {
        private readonly UserRepository _repository;

        public UserService(UserRepository repository)
        {
            this._repository = repository;
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public User GetUserInfo(User user)
        {
            // The result is whatever the repository returns for the given User; no fields are
            // checked or changed here.
            return _repository.GetUserInfo(user);
        }

        /// <summary>
        /// 根据用户名获取用户
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public List<User> GetUserByUserName(params string[] username)
        {
            // Callers may pass names one by one or as an array; the array is handed on as given.
            return _repository.GetUserByUserName(username);
        }

        /// <summary>
        /// 获取用户表历史记录ID
        /// </summary>
        /// <returns></returns>
        public int GetUserPackageId()
        {
            return _repository.GetUserPackageId();
        }

        public bool AddUser(List<User> users)
        {
            return _repository.AddUser(users);
        }

        public bool RemoveAllData()
        {
            return _repository.RemoveAllData();
        }
    }
}
