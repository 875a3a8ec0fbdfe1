using System;
using Newtonsoft.Json;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// 会员卡流水表(tdPosMbCardFlow)
    /// </summary>
    public class TDPosMbCardFlow : TDEntityBase
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public String WarehouseID { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public String MbNo { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public String CardID { get; set; }

        /// <summary>
        /// 物理号
        /// </summary>
        public String PhysiNo { get; set; }

        /// <summary>
        /// 发生日期
        /// </summary>
        public DateTime? OperDate { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        [JsonIgnore]
        public String AddType { get; set; }

        /// <summary>
        /// 发生额
        /// </summary>
        public decimal? AddAmt { get; set; }

        /// <summary>
        /// 实际额
        /// </summary>
        public decimal? RealAmt { get; set; }

        /// <summary>
        /// 剩余额
        /// </summary>
        public decimal? RemainAmt { get; set; }

        /// <summary>
        /// 期初金额
        /// </summary>
        public decimal? LastCardAmt { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public String OperId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public String Remark { get; set; }

        /// <summary>
        /// (会员兑换) 发生该记录的会员手机号（当前门店的数据库暂不使用）
        /// </summary>
        public String MbMobile { get; set; }

        /// <summary>
        /// 机台号
        /// </summary>
        public String PosNo { get; set; }

        /// <summary>
        /// Text flag with no documented values here.
        /// </summary>
        public String UploadStatus { get; set; }

        /// <summary>
        /// 会计日期
        /// </summary>
        public String Accdate { get; set; }

        /// <summary>
        /// 收款交班流水号
        /// </summary>
        public String ShiftFlowNo { get; set; }

        /// <summary>
        /// 销售纪录流水号
        /// </summary>
        public String TranFlowNo { get; set; }

        /// <summary>   
        /// 获取或设置 积分值
        /// </summary>
        public decimal? AddScore { get; set; }

        /// <summary>
        /// 前台销售接口流水号
        /// </summary>
        public String TranFlowNoHD { get; set; }

        /// <summary>
        /// 挂账付清标志
        /// </summary>
        public String PaidFlag { get; set; }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal? DiscountAmt { get; set; }

        /// <summary>
        /// 已支付额（原始额）
        /// </summary>
        public decimal? PaidAmt { get; set; }

        /// <summary>
        /// 支付方式代码
        /// </summary>
        public string PayWay { get; set; }

        /// <summary>
        /// 会员扩展代码
        /// </summary>
        public String MbExt { get; set; }

        /// <summary>
        /// 业务员编号
        /// </summary>
        public String SalesMan { get; set; }

        /// <summary>
        ///  加提成额
        /// </summary>
        public decimal? AddTcAmt { get; set; }

        /// <summary>
        ///  转账金额
        /// </summary>
        public decimal? ShiftAmt { get; set; }

        /// <summary>
        ///  转账卡数
        /// </summary>
        public int? CardCnt { get; set; }

        /// <summary>
        /// 交易流水号
        /// </summary>
        public String OutTradeNo { get; set; }

        /// <summary>
        /// 对应单边账原始卡号
        /// </summary>
        public String OrgCardId { get; set; }

        /// <summary>
        /// 备份日结-卡账户余额-本金
        /// </summary>
        public decimal? CardAmt_B { get; set; }

        /// <summary>
        /// 备份日结-卡账户余额-赠送
        /// </summary>
        public decimal? CardAmt_G { get; set; }

        /// <summary>
        /// 日结-卡账户金额剩余-本金
        /// </summary>
        public decimal? CardAmtLeft_B { get; set; }

        /// <summary>
        /// 日结-卡账户金额剩余-赠送
        /// </summary>
        public decimal? CardAmtLeft_G { get; set; }

        /// <summary>
        /// Labels come from AddType, which Json.NET skips. After a JSON round trip AddType is null,
        /// and this reads 其他. This getter has no setter, so it is written out but never read back.
        /// </summary>
        public string AddTypeDesc
        {
            get
            {
                // Exact, case-sensitive single-letter codes. A null AddType skips every branch.
                if (AddType == "N")
                {
                    return "会员卡开卡";
                }
                else if (AddType == "A")
                {
                    return "会员卡充值";
                }
                else if (AddType == "T")
                {
                    return "会员卡取现";
                }
                else if (AddType == "S")
                {
                    return "消费扣款";
                }
                else if (AddType == "B")
                {
                    return "商品退货";
                }
                else if (AddType == "R")
                {
                    return "退卡";
                }
                else if (AddType == "D")
                {
                    return "会员卡作废";
                }
                else if (AddType == "X")
                {
                    return "会员卡挂账";
                }
                else if (AddType == "Y")
                {
                    return "折扣优惠";
                }
                else if (AddType == "Z")
                {
                    return "积分充减";
                }
                else if (AddType == "G")
                {
                    return "礼品兑换";
                }
                else if (AddType == "U")
                {
                    return "会员卡升级";
                }
                else if (AddType == "H")
                {
                    return "会员卡挂失";
                }
                else if (AddType == "O")
                {
                    return "会员卡启用";
                }
                // Any unlisted or missing type shows 其他 instead of an empty string.
                return "其他";
            }
        }
    }
}
