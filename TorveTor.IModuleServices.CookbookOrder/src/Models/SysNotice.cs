using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 系统进件消息
    /// </summary>
    public class SysNotice
    {
        /// <summary>
        /// Unread notices have IsRead false, which is also the default for a new instance.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 类型 1：外卖订单 
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 是否已读
        /// </summary>
        public Boolean IsRead { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
