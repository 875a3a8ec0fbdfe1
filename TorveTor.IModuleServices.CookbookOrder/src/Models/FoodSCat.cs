using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Small category. BCatNo ties each row to a FoodBCat with the same BCatNo. CpViewRow and
    /// CpViewCol are nullable, so the button grid size may be unset.
    /// </summary>
    public class FoodSCat
    {
        /// <summary>
        /// 本地Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 总部ID
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 本地表主键
        /// </summary>
        public int? Id_local { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 结账标志
        /// </summary>
        public int Account { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 小类编号
        /// </summary>
        public string SCatNo { get; set; }

        /// <summary>
        /// 小类名称
        /// </summary>
        public string SCatName { get; set; }

        /// <summary>
        /// 大类编号
        /// </summary>
        public string BCatNo { get; set; }

        /// <summary>
        /// 允许折扣标志
        /// </summary>
        public string DiscFlag { get; set; }

        /// <summary>
        /// 允许前台查询标志
        /// </summary>
        public string CanViewFlag { get; set; }

        /// <summary>
        /// 前台查询标志
        /// </summary>
        public string CpViewFlag { get; set; }

        /// <summary>
        /// 停用标志
        /// </summary>
        public string DisableFlag { get; set; }

        /// <summary>
        /// 查询按钮显示行数
        /// </summary>
        public int? CpViewRow { get; set; }

        /// <summary>
        /// 查询按钮显示列数
        /// </summary>
        public int? CpViewCol { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int? FIndex { get; set; }

        /// <summary>
        /// Non-nullable decimal with no doc comment. It reads 0 until assigned.
        /// </summary>
        public decimal FoodCount { get; set; }
    }
}
