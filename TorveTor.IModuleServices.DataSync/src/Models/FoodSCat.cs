using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// Sub-category of a menu category. bcatno is a plain string key to FoodBCat.bcatno, and
    /// nothing here enforces that the parent exists. The flags are strings, not bools. CpViewRow
    /// and CpViewCol are nullable grid coordinates for the self-service screen, so a reader must
    /// decide where to place a sub-category when either is null. fIndex is also nullable.
    /// </summary>
    public class FoodSCat
    {
        /// <summary>
        /// 流水id
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 自增id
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
        /// 小类
        /// </summary>
        public string scatno { get; set; }
        /// <summary>
        /// 小类描述
        /// </summary>
        public string scatName { get; set; }
        /// <summary>
        /// 大类
        /// </summary>
        public string bcatno { get; set; }
        /// <summary>
        /// 禁止折扣
        /// </summary>
        public string discFlag { get; set; }
        /// <summary>
        /// POS显示
        /// </summary>
        public string CanViewFlag { get; set; }
        /// <summary>
        /// 自助机
        /// </summary>
        public string CpViewFlag { get; set; }
        /// <summary>
        /// 是否禁用
        /// </summary>
        public string DisableFlag { get; set; }
        /// <summary>
        /// 自助行
        /// </summary>
        public int? CpViewRow { get; set; }
        /// <summary>
        /// 自助列
        /// </summary>
        public int? CpViewCol { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 显示顺序
        /// </summary>
        public int? fIndex { get; set; }

    }
}
