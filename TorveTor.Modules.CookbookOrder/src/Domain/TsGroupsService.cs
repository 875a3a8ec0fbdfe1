using System.Collections.Generic;
using System.Linq;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    /// <summary>
    /// Holds staff groups and answers permission checks from the group's authorization string.
    /// </summary>
    public class TsGroupsService : ITsGroupsService
    {
        /// <summary>
        /// Filled on the first read. Adds and removals through this class clear it so the next
        /// read reloads.
        /// </summary>
        private List<TsGroups> _tsGroups;
        private readonly TsGroupsRepository _tsGroupsRepository;
         
        public TsGroupsService(TsGroupsRepository tsGroupsRepository)
        {
            this._tsGroupsRepository = tsGroupsRepository;
        }

        public bool AddTsGroups(List<TsGroups> tsGroups)
        {
            _tsGroups = null;
            return _tsGroupsRepository.AddTsGroups(tsGroups);
        }

        public int GetTsGroupsPackageId()
        {
            return _tsGroupsRepository.GetTsGroupsPackageId();
        }

        public List<TsGroups> GetTsGroups()
        {
            if (_tsGroups == null)
            {
                _tsGroups= _tsGroupsRepository.GetTsGroups();
            }
            return _tsGroups;

        }

        /// <summary>
        /// 权限
        /// </summary>
        /// <param name="posGrpAuthType"></param>
        /// <param name="groupID"></param>
        /// <returns></returns>
        public bool IsAuth(PosGrpAuthType posGrpAuthType, string groupID)
        {
            // A group ID with no matching group is denied every permission.
            bool isAuth = false;
            var tsGroups = GetTsGroups().Where(p => p.GroupID == groupID).FirstOrDefault();
            if (tsGroups != null)
            {
                // Characters are read one place after the enum value. For example, an auth type of
                // 0 reads PosGrpAuth[1], and 3 reads PosGrpAuth[4].
                var index = (int) posGrpAuthType + 1;
                // Only an uppercase 'Y' grants the permission. A string too short for the index
                // throws.
                isAuth = (tsGroups.PosGrpAuth[index] == 'Y');
            }
            return isAuth;
        }

        public bool RemoveAllData()
        {
            _tsGroups = null;
            return _tsGroupsRepository.RemoveAllData();
        }
    }
}
