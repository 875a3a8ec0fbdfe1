/*
 * Holds one log entry: level, type, message, trace text and creation time.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class SysLog
    {
        public int Id { get; set; }
        public LogLevevel Levevel { get; set; }
        public LogType Type { get; set; }
        public string Message { get; set; }
        public string TraceInfo { get; set; }
        /// <summary>
        /// CreateTime is non-nullable, so an unset entry reads DateTime.MinValue.
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
