using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 商品大类
    /// </summary>
    public class FoodBCat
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
        /// 总部ID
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
        /// 大类编号
        /// </summary>
        public string BCatNo { get; set; }

        /// <summary>
        /// 大类名称
        /// </summary>
        public string BCatName { get; set; }

        /// <summary>
        /// 停用标志
        /// </summary>
        public string DisableFlag { get; set; }

        /// <summary>
        /// 允许前台查询标志
        /// </summary>
        public string CanViewFlag { get; set; }

        /// <summary>
        /// 前台查询标志
        /// </summary>
        public string CpViewFlag { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int? FIndex { get; set; }

        /// <summary>
        /// Has no doc comment. It is a non-nullable decimal, so it reads 0 until assigned, and it
        /// can hold fractional counts.
        /// </summary>
        public decimal FoodCount { get; set; }
    }
}
