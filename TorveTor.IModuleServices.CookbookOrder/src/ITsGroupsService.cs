/*
 * Contract for group records: batch add, listing, clearing, a package id, and a per-group
 * permission check.
 */
namespace TorveTor.IModuleServices.CookbookOrder
{
    using Models;
    using System.Collections.Generic;

    public interface ITsGroupsService
    {
        bool AddTsGroups(List<TsGroups> tsGroups);

        /// <summary>
        /// AtObUseGuest has the same value as OpenDesk, so passing either one checks the same
        /// right.
        /// </summary>
        bool IsAuth(PosGrpAuthType posGrpAuthType, string groupID);

        int GetTsGroupsPackageId();

        List<TsGroups> GetTsGroups();

        bool RemoveAllData();
    }
}
