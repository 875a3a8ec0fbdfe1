using HttpServerHost;
using HttpServerHost.Implementation;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Extensions
{
    /// <summary>
    /// 拦截器
    /// </summary>
    public class DefaultActionFilter : IActionFilter
    {
        /// <summary>
        /// action 执行后执行
        /// </summary>
        /// <param name="filterContext"></param>
        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
            //请求里面是否包含posNo  
            if (filterContext.Request.Headers.ContainsKey("posNo"))
            {
                //记录POS访问记录
                ServiceBase.StaticGetService<IHostFenviZa>().AddPosAccessRecord(filterContext.Request.Headers["posNo"]);
            }

        }
        /// <summary>
        /// action执行前执行
        /// </summary>
        /// <param name="filterContext"></param>
        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
        }
    }
}
