using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Unit of measure, keyed by Unitno.
    /// </summary>
    public class Unit
    {
        /// <summary>
        /// 自增id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 同步Id
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 本地数据同步主键ID
        /// </summary>
        public int? TId_local { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int? Account { get; set; }

        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unitno { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string Unitname { get; set; }

        /// <summary>
        /// 注释
        /// </summary>
        public string Remark { get; set; }
    }
}
