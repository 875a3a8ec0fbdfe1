using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 会员状态操作日志
    /// </summary>
    public class MbInfoLog
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 总部ID
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 总部ID
        /// </summary>
        public int? TId_local { get; set; }

        /// <summary>
        /// 结账标志
        /// </summary>
        public int Account { get; set; }

        /// <summary>
        /// 库房Id号
        /// </summary>
        public string WarehouseID { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public string MbNo { get; set; }

        /// <summary>
        /// 会员状态
        /// </summary>
        /// <remarks>
        /// S 正常
        /// F 挂失
        /// P 停用
        /// L 导入
        /// F' 解挂
        /// P' 启用
        /// </remarks>
        public string MbState { get; set; }

        /// <summary>
        /// 操作备注
        /// </summary>
        public string MbRemark { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string OperID { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime? Operdate { get; set; }

        /// <summary>
        /// Spare field, as MbExt is on the other member models.
        /// </summary>
        public string MbExt { get; set; }
    }
}
