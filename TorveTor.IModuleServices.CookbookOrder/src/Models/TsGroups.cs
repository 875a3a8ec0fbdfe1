using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Role definition; users refer to it through PosGroupID.
    /// </summary>
    public class TsGroups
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
        /// 创建时间
        /// </summary>
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 角色序号
        /// </summary>
        public int? Account { get; set; }

        /// <summary>
        /// 角色类别
        /// </summary>
        public string GroupID { get; set; }

        /// <summary>
        /// 角色类型
        /// </summary>
        public string GroupType { get; set; }

        /// <summary>
        /// 角色名称
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 角色状态
        /// </summary>
        public string GroupStatus { get; set; }

        /// <summary>
        /// 操作口令
        /// </summary>
        public string CostAuth { get; set; }

        /// <summary>
        /// POS最大折扣
        /// </summary>
        public decimal? PosDiscAmt { get; set; }

        /// <summary>
        /// POS最大特折
        /// </summary>
        public decimal? PosSpDiscAmt { get; set; }

        /// <summary>
        /// POS操作权限
        /// </summary>
        public string PosGrpAuth { get; set; }

        /// <summary>
        /// 高级折扣
        /// </summary>
        public string PromotFlag { get; set; }

        /// <summary>
        /// 服务费收取
        /// </summary>
        public string ServiceFlag { get; set; }

        /// <summary>
        /// 组合方案
        /// </summary>
        public string GrpTcStyle { get; set; }

        /// <summary>
        /// 超市角色权限
        /// </summary>
        public string ScGrpAuth { get; set; }
    }
}
