using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 系统参数
    /// </summary>
    public interface IScFenviZa
    {
        /// <summary>
        /// 批量添加系统参数，覆盖
        /// </summary>
        /// <param name="scinfos"></param>
        /// <returns></returns>
        bool AddScInfos(List<ScInfo> scinfos);
        /// <summary>
        /// 获取点单渠道
        /// </summary>
        /// <returns></returns>
        ScInfo GetPaywayChannel();
        /// <summary>
        /// 获取外卖餐盒请购编号
        /// </summary>
        /// <returns></returns>
        ScInfo GetWmRpBoxPluNo();
        /// <summary>
        /// 获取外卖配送费请购编号
        /// </summary>
        /// <returns></returns>
        ScInfo GetWmRpShipPluNo();
        /// <summary>
        /// 获取自动外卖接单开关
        /// </summary>
        /// <returns></returns>
        ScInfo GetWmAutoAcceptBill();
        /// <summary>
        /// 获取外卖替换菜品编号
        /// </summary>
        /// <returns></returns>
        ScInfo GetWmReplacePluNo();
        /// <summary>
        /// 删除所有系统参数
        /// </summary>
        /// <returns></returns>
        bool RemoveAllData();

        /// <summary>
        /// Returns the package id of the system-parameter package.
        /// </summary>
        int GetScInfoPackageId();

        /// <summary>
        /// 根据参数名称获取值
        /// </summary>
        /// <param name="pName">参数名称</param>
        /// <returns></returns>
        string GetPvalueByName(string pName);
        /// <summary>
        /// Returns all system parameters.
        /// </summary>
        List<ScInfo> GetScInfoAll();

        /// <summary>
        /// 根据名称编辑
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        bool EditScInfoByPName(Dictionary<string, string> data);
    }
}
