namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    using System.ComponentModel;

    /// <summary>
    /// 响应码
    /// </summary>
    public enum EnumCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        [Description("成功")]
        eSuccess = 200,

        /// <summary>
        /// 请求参数错误(Controller、MessageApi中的出现的错误)
        /// </summary>
        [Description("参数错误")]
        eParameterException = 400,

        /// <summary>
        /// 权限错误(当前操作员没有指定页面的权限)
        /// </summary>
        [Description("权限异常")]
        ePermissionException = 401,

        /// <summary>
        /// 业务逻辑异常(Service、MessageApiHelper中捕获的异常)
        /// </summary>
        [Description("业务逻辑异常")]
        eIllogical = 402,

        /// <summary>
        /// 未知异常(都没有捕获到的异常)
        /// </summary>
        [Description("未捕获的异常")]
        eUnknownException = 500
    }
}
