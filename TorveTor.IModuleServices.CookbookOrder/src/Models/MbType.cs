using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 会员类型资料
    /// </summary>
    public class MbType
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
        /// 库房ID号
        /// </summary>
        public string WarehouseID { get; set; }

        /// <summary>
        /// 类型编码
        /// </summary>
        public string TypeID { get; set; }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// 会员卡得性质
        /// </summary>
        /// <remarks>
        /// F：会员；
        /// U：员工
        /// </remarks>
        public string MbCardProp { get; set; }

        /// <summary>
        /// 优惠方式
        /// </summary>
        /// <remarks>
        /// 优惠方式
        /// D:折扣
        /// G:赠送
        /// </remarks>
        public string SellWay { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        public decimal? Discount { get; set; }

        /// <summary>
        /// 积分标志
        /// </summary>
        /// <remarks>
        /// 积分标志
        /// Y:积分
        /// N:所在类型不积分,于积分比率有关,积分比率为0时为不累计积分
        /// </remarks>
        public string ScoreFlag { get; set; }

        /// <summary>
        /// 积分比率
        /// </summary>
        public decimal? ScoreUnit { get; set; }

        /// <summary>
        /// 加额标志
        /// </summary>
        public string AmtFlag { get; set; }

        /// <summary>
        /// 自动升级
        /// </summary>
        public string AutoUpCardFlag { get; set; }

        /// <summary>
        /// 升级金额
        /// </summary>
        public decimal? UpCardMoney { get; set; }

        /// <summary>
        /// 特价参与
        /// </summary>
        public string SpPriceFlag { get; set; }

        /// <summary>
        /// 备用字段
        /// </summary>
        public string MbExt { get; set; }

        /// <summary>
        /// 优惠方案
        /// </summary>
        /// <remarks>
        /// 优惠方案
        /// 1：小计折扣
        /// 2：分摊折扣
        /// </remarks>
        public string DiscSolution { get; set; }

        /// <summary>
        /// 积分取整
        /// </summary>
        public string RoundScore { get; set; }

        /// <summary>
        /// 工本费金额
        /// </summary>
        public decimal? CardCostAmt { get; set; }

        /// <summary>
        /// 特价商品优惠方式
        /// </summary>
        /// <remarks>
        /// Y- 折相同
        /// N-折优惠
        /// </remarks>
        public string SpPluFlag { get; set; }

        /// <summary>
        /// 生日当天消费允许积分倍数
        /// </summary>
        public int? DbirthNum { get; set; }

        /// <summary>
        /// 生日月允许积分倍数
        /// </summary>
        public string DbirthFlag { get; set; }

        /// <summary>
        /// 生日月
        /// </summary>
        public int? MbirthNum { get; set; }

        /// <summary>
        /// 生日月消费允许积分倍数
        /// </summary>
        public string MbirthFlag { get; set; }

        /// <summary>
        /// 周几积分倍数方式
        /// </summary>
        public string WeekStr { get; set; }

        /// <summary>
        /// 周几允许积分倍数
        /// </summary>
        public int? WeekNum { get; set; }

        /// <summary>
        /// 某时间段积分倍数
        /// </summary>
        public string TimeFlag { get; set; }

        /// <summary>
        /// 时间开始时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 时间结束时间
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// 时间段积分倍数
        /// </summary>
        public int? TimeNum { get; set; }

        /// <summary>
        /// 某天积分倍数
        /// </summary>
        public string DateFlag { get; set; }

        /// <summary>
        /// 起始日期
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 某天允许积分倍数
        /// </summary>
        public int? DateNum { get; set; }

        /// <summary>
        /// 积分方案
        /// </summary>
        public string ScoreSolu { get; set; }

        /// <summary>
        /// 非等价方案
        /// </summary>
        public string AddSolu { get; set; }

        /// <summary>
        /// 会员卡返回方式
        /// </summary>
        /// <remarks>
        /// X：不退卡
        /// A:余额退款
        /// B:工本费退款
        /// C:余额工本费退款
        /// </remarks>
        public string RtnType { get; set; }

        /// <summary>
        /// (新发放)赠送比例
        /// </summary>
        public decimal? AddGiveRate { get; set; }

        /// <summary>
        /// 特殊积分时段
        /// </summary>
        public string LmtSpTime { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string LmtSTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string LmtETime { get; set; }

        /// <summary>
        /// 积分倍率
        /// </summary>
        public int? LmtSpNum { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string LmtSTime1 { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string LmtETime1 { get; set; }

        /// <summary>
        /// 积分倍率
        /// </summary>
        public int? LmtSpNum1 { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string LmtSTime2 { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string LmtETime2 { get; set; }

        /// <summary>
        /// 积分倍率
        /// </summary>
        public int? LmtSpNum2 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateMan { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyMan { get; set; }

        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 卡样式ID
        /// </summary>
        public string WxCardSetId { get; set; }

        /// <summary>
        /// 发卡模式
        /// </summary>
        /// <remarks>
        /// 0.随机生成
        /// 1.自定义卡号（随机）
        /// </remarks>
        public int? LcMbFlag { get; set; }

        /// <summary>
        /// 卡号生成规则
        /// </summary>
        public int? LcMbView { get; set; }

        /// <summary>
        /// 固定时间周期积分倍数（天）
        /// </summary>
        public int? LmtDayTime { get; set; }
    }
}
