/*
 * Member card type contract: lists of MbType are added, then read back in full, filtered by a list
 * of ids, or singly by type id, while MbTypeInfo is looked up separately by vip number.
 */
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 会员卡类型
    /// </summary>
    public interface IMbTypeService
    {
        bool AddMbType(List<MbType> mbtypes);
        int GetMbTypePackageId();
        MbType GetMbTypeByTypeId(string typeId);
        MbTypeInfo GetMbTypeInfoByVipNo(string vipNo);
        List<MbType> GetMbTypes();

        /// <summary>
        /// 返回匿名组合, 获取会员类型及折扣
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        List<MbType> GetTypesByIds(List<string> ids);

        bool RemoveAllData();
    }
}
