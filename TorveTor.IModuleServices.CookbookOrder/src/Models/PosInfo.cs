using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Binding between a terminal and an operator, machine, IP and warehouse.
    /// </summary>
    public class PosInfo
    {
        public int Id { get; set; }
        /// <summary>
        /// Account is non-nullable and reads as 0 when it is not set.
        /// </summary>
        public int Account { get; set; }
        /// <summary>
        /// 操作员编号
        /// </summary>
        public string UserID { get; set; }

        /// <summary>
        /// 绑定机器名
        /// </summary>
        public string BindPcName { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// 绑定POS机编号
        /// </summary>
        public string PosNo { get; set; }

        /// <summary>
        /// 绑定仓库编号
        /// </summary>
        public string WarehouseID { get; set; }

        /// <summary>
        /// Hk服务器标志
        /// </summary>
        public string HkSvrFlag { get; set; }

        /// <summary>
        /// POS机密码
        /// </summary>
        public string UserPass { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>

        public DateTime? ModifyTime { get; set; }
    }
}
