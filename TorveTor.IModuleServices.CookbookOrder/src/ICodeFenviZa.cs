using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 基础资料服务代理
    /// </summary>
    public interface ICodeFenviZa
    {
        /// <summary>
        /// 添加基础资料CodeInfos
        /// </summary>
        bool AddCodeInfo(List<CodeInfo> codeInfos);
        /// <summary>
        /// 获取基础资料CodeInfo的最大版本号
        /// </summary>
        int GetCodeInfoPackageId();
        /// <summary>
        /// 获取取消类别
        /// </summary>
        List<CodeInfo> GetCanelReason();
        /// <summary>
        /// 根据时段获取对应的时段名称
        /// </summary>
        /// <param name="timeBand"></param>
        /// <returns></returns>
        string GetReasonNameByTimeBand(string timeBand);
        /// <summary>
        /// 获取对应的时段
        /// </summary>
        /// <returns></returns>
        List<CodeInfo> GetTimeBand();
        /// <summary>
        /// 删除所有本地菜品信息（包括菜单的所有分类和菜品）
        /// </summary>
        /// <returns></returns>
        bool RemoveAllData();
    }
}
