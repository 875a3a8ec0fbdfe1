/*
 * Turns log calls into SysLog records and passes each one to the ISysLogService given at
 * construction, so entries are stored by that service and not written out here. Each record is
 * stamped with DateTime.Now (local time) and tagged LogType.PosControlHost. Log and Loginfo build
 * identical Info records, while TraceLog writes at Trace level and puts its second argument in
 * TraceInfo. A null message or traceMessage throws at ToString before anything reaches the
 * service.
 */
using HttpServerHost;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;

namespace TorveTor.Modules.CookbookOrder.Extensions
{
    /// <summary>
    /// 接受日志对象
    /// </summary>
    public class DefaultLogger : ILogger
    {
        /// <summary>
        /// All three log methods write through this field, and readonly means it cannot be replaced
        /// after construction.
        /// </summary>
        public readonly ISysLogService _sysLogService;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sysLogService"></param>
        public DefaultLogger(ISysLogService sysLogService)
        {
            // There is no null check here, so a null service shows up as a NullReferenceException
            // on the first log call.
            _sysLogService = sysLogService;
        }
        /// <summary>
        /// 输出一个日志信息
        /// </summary>
        /// <param name="message"></param>
        public void Log(object message)
        {
            //写入数据库系统日志中
            _sysLogService.AddSysLog(new SysLog()
            {
                CreateTime = DateTime.Now,
                Levevel = LogLevevel.Info,
                Message = message.ToString(),
                Type = LogType.PosControlHost,
            });
        }

        /// <summary>
        /// 输出一个日志信息
        /// </summary>
        /// <param name="message"></param>
        public void Loginfo(object message)
        {
            //写入数据库系统日志中
            _sysLogService.AddSysLog(new SysLog()
            {
                CreateTime = DateTime.Now,
                Levevel = LogLevevel.Info,
                Message = message.ToString(),
                Type = LogType.PosControlHost,
            });
        }

        /// <summary>
        /// 输出一个详细日志信息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="traceMessage"></param>
        public void TraceLog(object message, object traceMessage)
        {
            //写入数据库系统日志中
            _sysLogService.AddSysLog(new SysLog()
            {
                CreateTime = DateTime.Now,
                Levevel = LogLevevel.Trace,
                Message = message.ToString(),
                Type = LogType.PosControlHost,
                TraceInfo = traceMessage.ToString()
            });
        }
    }
}
