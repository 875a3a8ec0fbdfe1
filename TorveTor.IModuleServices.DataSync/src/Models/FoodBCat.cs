using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// Top-level menu category. The disabled, POS-visible and self-service-visible flags are
    /// strings, not bools, so a reader must compare them against the codes the back office sends.
    /// TAccount is a non-nullable int, so a missing value binds as 0. fIndex is nullable, so code
    /// that orders categories by it has to decide where rows without a position go.
    /// </summary>
    public class FoodBCat
    {
        /// <summary>
        /// 流水id
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 自增ID
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// 表添加时间
        /// </summary>
        public DateTime? TCreateTime { get; set; }
        /// <summary>
        /// 租户
        /// </summary>
        public int TAccount { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyMan { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public string CreateMan { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 大类
        /// </summary>
        public string bcatno { get; set; }
        /// <summary>
        /// 大类描述
        /// </summary>
        public string bcatName { get; set; }
        /// <summary>
        /// 是否禁用
        /// </summary>
        public string disableFlag { get; set; }
        /// <summary>
        /// POS显示
        /// </summary>
        public string CanViewFlag { get; set; }
        /// <summary>
        /// 自助机显示
        /// </summary>
        public string CpViewFlag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 显示顺序
        /// </summary>
        public int? fIndex { get; set; }

    }
}
