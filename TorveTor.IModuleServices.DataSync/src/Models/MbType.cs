using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// 会员类型
    /// </summary>
    public class MbType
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
        public string WarehouseID { get; set; }
        /// <summary>
        /// 会员类型编号
        /// </summary>
        public string TypeID { get; set; }
        /// <summary>
        /// 会员类型名称
        /// </summary>
        public string TypeName { get; set; }
        /// <summary>
        /// 卡类属性（NORM|BONUS|PNT|GFT|MIX|BG）
        /// </summary>
        public string MbCardProp { get; set; }
        /// <summary>
        /// 会员折扣方式
        /// </summary>
        public string SellWay { get; set; }
        /// <summary>
        /// 会员折扣率
        /// </summary>
        public decimal? Discount { get; set; }
        /// <summary>
        /// 是否积分
        /// </summary>
        public string ScoreFlag { get; set; }
        /// <summary>
        /// 积分单位
        /// </summary>
        public decimal? ScoreUnit { get; set; }
        /// <summary>
        /// 是否领取优免券
        /// </summary>
        public string AmtFlag { get; set; }
        /// <summary>
        /// 是否允许自动充值
        /// </summary>
        public string AutoUpCardFlag { get; set; }
        /// <summary>
        /// 金额充值金额
        /// </summary>
        public decimal? UpCardMoney { get; set; }
        /// <summary>
        /// 是否突价
        /// </summary>
        public string SpPriceFlag { get; set; }
        /// <summary>
        /// 会员相关扩展信息
        /// </summary>
        public string MbExt { get; set; }
        /// <summary>
        /// 折扣服务
        /// </summary>
        public string DiscSolution { get; set; }
        /// <summary>
        /// 是否进行积分四舍五入
        /// </summary>
        public string RoundScore { get; set; }
        /// <summary>
        /// 售卡成本
        /// </summary>
        public decimal? CardCostAmt { get; set; }
        /// <summary>
        /// 特价品种
        /// </summary>
        public string SpPluFlag { get; set; }
        /// <summary>
        /// 进入会员日生日特惠
        /// </summary>
        public string DbirthFlag { get; set; }
        /// <summary>
        /// 生日特惠次数
        /// </summary>
        public int? DbirthNum { get; set; }
        /// <summary>
        /// 进入生日月特惠
        /// </summary>
        public string MbirthFlag { get; set; }
        /// <summary>
        /// 生日月特惠次数
        /// </summary>
        public int? MbirthNum { get; set; }
        /// <summary>
        /// 周规则
        /// </summary>
        public string WeekStr { get; set; }
        /// <summary>
        /// 周|次数
        /// </summary>
        public int? WeekNum { get; set; }
        /// <summary>
        /// 时间规则
        /// </summary>
        public string TimeFlag { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public string startTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public string endTime { get; set; }
        /// <summary>
        /// 时间内限制次数
        /// </summary>
        public int? TimeNum { get; set; }
        /// <summary>
        /// 日期规则
        /// </summary>
        public string DateFlag { get; set; }
        /// <summary>
        /// 开始日期
        /// </summary>
        public string startDate { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        public string endDate { get; set; }
        /// <summary>
        /// 日期|次数
        /// </summary>
        public int? DateNum { get; set; }
        /// <summary>
        /// 赠送积分方案
        /// </summary>
        public string ScoreSolu { get; set; }
        /// <summary>
        /// 充赠送方案
        /// </summary>
        public string AddSolu { get; set; }
        /// <summary>
        /// 充值退款类型
        /// </summary>
        public string RtnType { get; set; }
        /// <summary>
        /// 赠送金额比率
        /// </summary>
        public decimal? AddGiveRate { get; set; }
        /// <summary>
        /// 限制特价时间点（0.不限|1.按时间）
        /// </summary>
        public string LmtSpTime { get; set; }
        /// <summary>
        /// 特价开始时间
        /// </summary>
        public string LmtSTime { get; set; }
        /// <summary>
        /// 特价结束时间
        /// </summary>
        public string LmtETime { get; set; }
        /// <summary>
        /// 每天特价次数
        /// </summary>
        public int? LmtSpNum { get; set; }
        /// <summary>
        /// Second and third optional special-price windows, following the same pattern as LmtSTime,
        /// LmtETime and LmtSpNum.
        /// </summary>
        public string LmtSTime1 { get; set; }
        public string LmtETime1 { get; set; }
        public int? LmtSpNum1 { get; set; }
        public string LmtSTime2 { get; set; }
        public string LmtETime2 { get; set; }
        public int? LmtSpNum2 { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 创建者
        /// </summary>
        public string CreateMan { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 修改者
        /// </summary>
        public string ModifyMan { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 微信卡券方案ID
        /// </summary>
        public string wxCardSetId { get; set; }
        /// <summary>
        /// 允许跟储值混会员
        /// </summary>
        public int? LcMbFlag { get; set; }
        /// <summary>
        /// 允许查看其他方案卡余额
        /// </summary>
        public int? LcMbView { get; set; }
        /// <summary>
        /// 超市日限制次数
        /// </summary>
        public int? LmtDayTime { get; set; }
    }
}
