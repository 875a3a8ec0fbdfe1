/*
 * Contract for user records, added in batches and found by one or more user names or from a
 * filled-in User value.
 */
namespace TorveTor.IModuleServices.CookbookOrder
{
    using Models;
    using System.Collections.Generic;

    public interface IUserService
    {

        User GetUserInfo(User user);

        bool AddUser(List<User> users);

        List<User> GetUserByUserName(params string[] username);

        int GetUserPackageId();

        bool RemoveAllData();
    }
}
