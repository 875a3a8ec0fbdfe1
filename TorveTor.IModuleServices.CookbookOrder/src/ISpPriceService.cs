using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// Member prices and time-based dish prices; lookups match the given time and date against each
    /// price's valid period.
    /// </summary>
    public interface ISpPriceService
    {
        /// <summary>
        /// 添加会员及时价菜品价格
        /// </summary>
        /// <param name="spPrice">会员及时价菜品价格</param>
        /// <returns></returns>
        bool AddSpPrice(List<SpPrice> spPrice);

        /// <summary>
        /// Returns the package id of the special-price package.
        /// </summary>
        int GetSpPricePackageId();

        /// <summary>
        /// 根据菜品编号以及生效开始时间和生效结束时间查询时价菜品价格range
        /// </summary>
        /// <param name="foodNos">菜品编号</param>
        /// <param name="time"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        List<SpPrice> GetPriceByFoodNos(List<string> foodNos, string time, string date);

        /// <summary>
        /// 根据菜品编号以及生效开始时间和生效结束时间查询时价菜品价格
        /// </summary>
        /// <param name="foodNo"></param>
        /// <param name="time"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        SpPrice GetPrice(string foodNo, string time, string date);

        /// <summary>
        /// Clears all special prices before a full reload.
        /// </summary>
        bool RemoveAllData();
    }
}
