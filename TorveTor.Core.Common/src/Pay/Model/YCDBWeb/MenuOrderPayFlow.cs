using System;
using System.Collections.Generic;
using TorveTor.Core.Common.Pay.Model.ServerResult;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 处理_微商城支付主表
    /// </summary>
    /// <remarks>
    /// 思路: 微信支付等需要标记是否支付成功
    /// </remarks>
    public class MenuOrderPayFlow
    {
        /// <summary>
        /// 自增流水号
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 点菜屋账套
        /// </summary>
        public string DogNo { get; set; }

        /// <summary>
        /// 桌台号
        /// </summary>
        public string DeskNo { get; set; }

        /// <summary>
        /// 客户姓名
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// 客户人数
        /// </summary>
        public Int32 CustomerNumber { get; set; }

        /// <summary>
        /// 商城订单客户端的订单流水号
        /// </summary>
        public string ClientFlowNo { get; set; }

        /// <summary>
        /// 表明操作类型(保留内容)
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 页面输入的支付金额
        /// </summary>
        public decimal PayAmt { get; set; }

        /// <summary>
        /// 支付找零金额
        /// (针对现金支付有找零)
        /// </summary>
        public decimal ChangeAmt { get; set; }

        /// <summary>
        /// 充值金额(其他支付方式产生的充值，如微信，第三方支付)
        /// </summary>
        public decimal RechargeAmt { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal GiftAmt { get; set; }

        /// <summary>
        /// 是否使用了会员价（T：使用过会员价）
        /// </summary>
        public string UseMemberPrice { get; set; }

        /// <summary>
        /// 外部流水号 (充值方，如微信，第三方充值时候，需要传进该值)
        /// </summary>
        public string OutFlowNo { get; set; }

        /// <summary>
        /// 支付类型代码 SCD：储值卡支付,
        /// </summary>
        public string PayNo { get; set; }

        /// <summary>
        /// 会员卡账套
        /// </summary>
        public string MbNo { get; set; }

        /// <summary>
        /// 支付卡号 (会员卡支付需要先验证密码和谁余额)
        /// </summary>
        public string PayCardNo { get; set; }

        /// <summary>
        /// 支付备注
        /// </summary>
        public string PayRemark { get; set; }

        /// <summary>
        /// 0:新记录未支付（预处理） 1：已经支付 -1 支付失败
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 支付渠道(1.支付宝;2.微信;3.通联)
        /// </summary>
        public Int32 PayChannel { get; set; }

        public string PayHost { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 支付方式描述
        /// </summary>
        public string PayNoDesc
        {
            get
            {
                // These are exact, case-sensitive code matches. A null or unlisted PayNo falls
                // through to the unknown-method text. Adding a payment code means adding a branch
                // here.
                if (this.PayNo == "ALI" )
                {
                    return "支付宝支付";
                }
                else if (this.PayNo == "WX" )
                {
                    return "微信支付";
                }
                else if(this.PayNo == "DLB")
                {
                    return "第三方支付D";
                }
                else if (this.PayNo == "LCSB")
                {
                    return "第三方支付L";
                }
                else if (this.PayNo == "SCD")
                {
                    return "会员卡支付";
                }
                else if (this.PayNo == "LS")
                {
                    return "第三方支付S";
                }
                else if (this.PayNo == "CP")
                {
                    return "优惠券支付";
                }
                return "未知支付方式";
            }
        }

        /// <summary>
        /// 支付明细
        /// </summary>
        public List<OrderPay> OrderPay { get; set; }
    }
}
