using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// Coupon definition. Amounts are non-nullable decimals and counts are non-nullable ints, so a
    /// missing JSON value binds as 0 rather than null. The stock, used, frozen and per-user limit
    /// counts are kept as separate ints, and nothing here keeps them consistent with each other.
    /// The time-window and weekday limits are plain strings, so their format is set by the sending
    /// side and not checked here. cpStartDay and cpExpiredDay are nullable, so null means the value
    /// was not sent, which a reader must handle apart from 0.
    /// </summary>
    public class CouponInfo
    {
        /// <summary>
        /// iD
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 流水
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// 系统机构编号
        /// </summary>
        public int TAccount { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string warehouseId { get; set; }
        /// <summary>
        /// 优免券编号
        /// </summary>
        public int cpNo { get; set; }
        /// <summary>
        /// 优免券名称
        /// </summary>
        public string cpName { get; set; }
        /// <summary>
        /// 优免券说明
        /// </summary>
        public string cpRemark { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string cpType { get; set; }
        /// <summary>
        /// 优免券金额
        /// </summary>
        public decimal cpAmt { get; set; }
        /// <summary>
        /// 消费限额
        /// </summary>
        public decimal cpLmtAmt { get; set; }
        /// <summary>
        /// 时间规则类型
        /// </summary>
        public int cpTimeFlag { get; set; }
        /// <summary>
        /// 使用开始时间
        /// </summary>
        public DateTime cpStartDate { get; set; }
        /// <summary>
        /// 使用结束时间
        /// </summary>
        public DateTime cpEndDate { get; set; }
        /// <summary>
        /// 生效天数
        /// </summary>
        public int? cpStartDay { get; set; }
        /// <summary>
        /// 有效天数
        /// </summary>
        public int? cpExpiredDay { get; set; }
        /// <summary>
        /// 库存数量
        /// </summary>
        public int cpStockQty { get; set; }
        /// <summary>
        /// 已用数量
        /// </summary>
        public int cpUsedQty { get; set; }
        /// <summary>
        /// 冻结数量
        /// </summary>
        public int cpCheckedQty { get; set; }
        /// <summary>
        /// 限制领取数量
        /// </summary>
        public int cpUserLmtQty { get; set; }
        /// <summary>
        /// 限制消费类型
        /// </summary>
        public string cpLmtCat { get; set; }
        /// <summary>
        /// 限制周规则
        /// </summary>
        public string cpLmtWeekStr { get; set; }
        /// <summary>
        /// 限制时间开始时间
        /// </summary>
        public string cpLmtStartTime { get; set; }
        /// <summary>
        /// 限制时间结束时间
        /// </summary>
        public string cpLmtEndTime { get; set; }
        /// <summary>
        /// 限制使用仓库
        /// </summary>
        public string cpLmtWareId { get; set; }
        /// <summary>
        /// 优免券短提示
        /// </summary>
        public string cpShortHint { get; set; }
        /// <summary>
        /// 优免券长提示
        /// </summary>
        public string cpLongHint { get; set; }
        /// <summary>
        /// 允许消费品种数
        /// </summary>
        public int cpMixFlag { get; set; }
        /// <summary>
        /// 允许多用次数
        /// </summary>
        public int cpPromotCnt { get; set; }
        /// <summary>
        /// 赠与品项
        /// </summary>
        public string cpFoodNo { get; set; }
        /// <summary>
        /// 赠与品项名称
        /// </summary>
        public string cpFoodName { get; set; }
        /// <summary>
        /// 赠与品项优免金额
        /// </summary>
        public decimal cpDiscountAmt { get; set; }
        /// <summary>
        /// 赠与品数量
        /// </summary>
        public int cpFoodQty { get; set; }
        /// <summary>
        /// 变更人
        /// </summary>
        public string ModifyMan { get; set; }
        /// <summary>
        /// 变更时间
        /// </summary>
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateMan { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int? cpState { get; set; }
    }
}
