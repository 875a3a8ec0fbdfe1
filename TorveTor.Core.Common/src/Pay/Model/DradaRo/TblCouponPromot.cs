using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// Promotion header. PromType is a string holding digit codes, but PromState is an int. Compare
    /// each with the matching type.
    /// </summary>
    public class TblCouponPromot : TDEntityBase
    {
        /// <summary> 门店编码 </summary>
        public string WarehouseId { get; set; }

        /// <summary> 促销编号 </summary>
        public int PromNo { get; set; }

        /// <summary> 促销名称 </summary>
        public string PromName { get; set; }

        /// <summary> 促销类型。0 商品折扣; 1 赠送优惠券; 2 促销卡购物赠送优惠券;3免费领取优惠券;4商城兑换优惠券 </summary>
        public string PromType { get; set; }

        /// <summary> 促销状态。0 暂存 1 发布 2 结束 3 审核 </summary>
        public int PromState { get; set; }

        /// <summary> 活动开始日期 </summary>
        public DateTime PromStartDate { get; set; }

        /// <summary> 活动结束时间 </summary>
        public DateTime PromEndDate { get; set; }

        /// <summary> 促销参与限制,N：不限制，1：限制</summary>
        public int PromLmtUser { get; set; }

        /// <summary> 限制客户列表</summary>
        public string PromLmtUserStr { get; set; }

        /// <summary> 优惠券类型。S：购物领取，C：兑换</summary>
        public string PromCpType { get; set; }

        /// <summary>
        /// 优惠券编码
        /// </summary>
        public int CpNo { get; set; }

        /// <summary>
        /// 赠送优惠券数量
        /// </summary>
        public int PromGivCpQty { get; set; }

        /// <summary> 每次操作赠送优惠券数量是否一样。Y：一样，N：不一样</summary>
        public string PromFrequenFlag { get; set; }

        /// <summary> 关联参与次数 </summary>
        public int PromFrequen { get; set; }

        /// <summary>
        /// 最近操作日期
        /// </summary>
        public DateTime PromLstDate { get; set; }

        /// <summary>
        /// 最近操作领取优惠券数量
        /// </summary>
        public int PromLstCpCnt { get; set; }

        /// <summary>
        /// 记录促销兑换过程的最近一次操作
        /// </summary>
        public string PromLstRemark { get; set; }

        /// <summary> 促销赠送积分 </summary>
        public int PromGiveScore { get; set; }
        /// <summary> 日期效验(0 优惠券有效期为被赠送后计算有效期，1 优惠券有效期为优惠券实际有效期) </summary>
        public int PromDateLmt { get; set; }

        /// <summary> 活动目标人数 </summary>
        public int PromTargetNum { get; set; }

        /// <summary> 活动执行人数 </summary>
        public int PromExecNum { get; set; }

        /// <summary> 用户参与限制人数 </summary>
        public int PromUserLmtNum { get; set; }
        /// <summary> 活动方案页面url </summary>
        public string PromUrl1 { get; set; }
        /// <summary> 活动方案通知消息url </summary>
        public string PromUrl2 { get; set; }
        /// <summary> 通知消息 </summary>
        public string PromMsg { get; set; }
        ///<summary>存储积分期初或积分影响SN</summary>
        public string PromData1 { get; set; }

    }
}
