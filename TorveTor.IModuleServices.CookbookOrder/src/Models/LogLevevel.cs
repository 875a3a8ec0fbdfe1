namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 日志等级
    /// </summary>
    public enum LogLevevel
    {
        /// <summary>
        /// 异常追踪
        /// </summary>
        Trace,

        /// <summary>
        /// 调试日志
        /// </summary>
        Debug,

        /// <summary>
        /// 一般日志
        /// </summary>
        Info,

        /// <summary>
        /// 警告日志
        /// </summary>
        Warn,

        /// <summary>
        /// 错误日志
        /// </summary>
        Error
    }
}
