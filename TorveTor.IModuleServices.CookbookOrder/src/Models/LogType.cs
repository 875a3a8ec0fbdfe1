namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 日志类型
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// Rest服务记录的日志
        /// </summary>
        Rest,

        /// <summary>
        /// Pos主机(HttpServerHost)记录的日志
        /// </summary>
        PosControlHost,
    }
}
