using System.Collections.Generic;
using HttpServerHost.Implementation;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// Exposed over HTTP at api/{Service}/{Method}.
    /// </summary>
    [ServiceBundle("api/{Service}/{Method}", true)]
    public interface IFoodDisableService
    {
        /// <summary>
        /// 添加估清菜品
        /// </summary>
        /// <param name="foodDisable"></param>
        bool AddFoodDisable(FoodDisable foodDisable);
        /// <summary>
        /// 根据菜品代码获取菜品信息
        /// </summary>
        List<FoodDisable> GetFoodDisablesByFoodNos(params string[] foodNos);
        /// <summary>
        /// 设置估清数量
        /// </summary>
        /// <param name="foodNo"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        bool ModifyFoodDisable(string foodNo, int num);
        /// <summary>
        /// 修改单个估清数量
        /// </summary>
        /// <param name="foodNo"></param>
        /// <param name="qty"></param>
        /// <returns></returns>
        bool ModifySingleQty(string foodNo, decimal qty);
        /// <summary>
        /// 修改多个估清数量
        /// </summary>
        /// <param name="foodNos"></param>
        /// <returns></returns>
        bool ModifyQty(Dictionary<string, decimal> foodNos);
        /// <summary>
        /// 获取所有估清菜品
        /// </summary>
        /// <returns></returns>
        List<FoodDisable> GetFoodDisables();
        /// <summary>
        /// 删除估清菜品
        /// </summary>
        /// <param name="foodNo"></param>
        /// <returns></returns>
        bool RemoveFoodDisable(string foodNo);
        /// <summary>
        /// 清空估清菜品
        /// </summary>
        /// <returns></returns>
        bool Clear();

    }
}
