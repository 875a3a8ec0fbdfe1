/*
 * Stores one shopping cart or order line: table and customer details, the chosen food with
 * quantity and prices, content text with its hash, and order and payment status codes. Status and
 * PayStatus are plain ints. The nested StatusFlag and PayStatusFlag enums name their values, and
 * IsPaySuccess and IsWaitingPay classify PayStatus by comparing it against the raw numbers.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo.SaasMc
{
    public class McOrderShoppingCartFlow
    {
        public int TId { get; set; }

        public int TAccount { get; set; }

        public string Warehouse { get; set; }

        public string DeskNo { get; set; }

        public string FlowNo { get; set; }

        public string OpenId { get; set; }

        public string CustomerName { get; set; }

        public int CustomerNumber { get; set; }

        public string CustomerPhone { get; set; }

        public string Remark { get; set; }

        public int OrderTakeType { get; set; }

        public DateTime OrderTakeDate { get; set; }

        public string HeadImgUrl { get; set; }

        public string FoodNo { get; set; }

        public string FoodName { get; set; }

        public string FoodExtInfo { get; set; }

        /// <summary>
        /// 点菜时的单品所属的分类
        /// </summary>
        public string CateName { get; set; }

        /// <summary>
        /// 此列和TDCOrderBillFlw的FCateId对应，不为空的时候，在新版统一结账的情况下可以 减免优惠、赠送、退菜
        /// </summary>
        public string CateNo { get; set; }

        public decimal SaleQty { get; set; }

        /// <summary>
        /// 下单价
        /// </summary>
        public decimal SalePrice { get; set; }
        public decimal SalePrice1 { get; set; }
        public decimal SalePrice2 { get; set; }
        public decimal SalePrice3 { get; set; }

        /// <summary>
        /// 主要包含三种内容 单品名称-口味1-口味2-口味3-单品当前属性（估清、推荐、试吃、特价）其中“-” 为分隔符
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 内容的HASH值
        /// </summary>
        public string ContentHash { get; set; }

        /// <summary>
        /// Status stores the number and not the enum, so these members only name its values: Hide
        /// is -1, and Finished is 1, the history-order value.
        /// </summary>
        public enum StatusFlag
        {
            //默认-1为订单删除，1 为结算完成的订单，2 为已下单待确定的订单，3 为待付款的订单
            Default = 0,
            Finished = 1,
            WaitingConfirm = 2,
            WaitingPay = 3,
            Hide = -1
        }

        /// <summary>
        /// 为1的状态标识是历史订单
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 订单类型 0：堂吃，1：外带，2：外卖：3：打包菜品
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Most Init and Success codes pair as code times ten plus one, for example WxInit 2 and
        /// WxSuccess 21. MixSuccess 61 has no Init member. Default 0 and Unknown 99 belong to
        /// neither group.
        /// </summary>
        public enum PayStatusFlag
        {
            //默认0，1：未支付、2：微信支付退款、3：服务台认领订单、4：支付宝认领订单、5：订单支付成功、6：待退款（对应MC_TDPOSSC支付流水 退款状态是1）
            Default = 0,
            Unknown = 99,
            AliInit = 1,
            WxInit = 2,
            DlbInit = 3,
            LcsbInit = 4,
            McInit = 5,
            LsInit = 7,

            AliSuccess = 11,
            WxSuccess = 21,
            DlbSuccess = 31,
            LcsbSuccess = 41,
            McSuccess = 51,
            LsSuccess = 71,
            MixSuccess = 61
        }

        /// <summary>
        /// 订单微信支付状态 默认0，1：未支付、2：微信支付退款、3：服务台认领订单、4：支付宝认领订单、5：订单支付成功、6：待退款（对应MC_TDPOSSC支付流水 退款状态是1）
        /// </summary>
        public int PayStatus { get; set; }

        /// <summary>
        /// 支付流水号
        /// </summary>
        public string PayFlowNo { get; set; }

        /// <summary>
        /// 预留字段
        /// </summary>
        public int Ver { get; set; }

        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal PayPrice { get; set; }

        /// <summary>
        /// 是否选择微买单
        /// 0 to 1
        /// </summary>
        public int MiniType { get; set; }

        /// <summary>
        /// 从Content中解析出Food
        /// 暂时不用此属性
        /// </summary>
        public McFoodInfo ContentFoodInfo { get; set; }


        /// <summary>
        /// 是否支付成功
        /// </summary>
        public bool IsPaySuccess
        {
            get
            {
                // True exactly for the Success codes 11, 21, 31, 41, 51, 61 and 71. Any other
                // PayStatus, including 0, 99 and every Init code, gives false.
                if (PayStatus == 11 || PayStatus == 21 || PayStatus == 31 || PayStatus == 41 || PayStatus == 51 ||
                    PayStatus == 61 || PayStatus == 71)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// 是否等待支付
        /// </summary>
        public bool IsWaitingPay
        {
            get
            {
                // True exactly for the Init codes 1, 2, 3, 4, 5 and 7. The value 6, 0, 99 and all
                // Success codes give false.
                if (PayStatus == 1 || PayStatus == 2 || PayStatus == 3 || PayStatus == 4 || PayStatus == 5 ||
                    PayStatus == 7)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// 标志位
        /// 0： 默认没有加打折菜或减免单品时
        /// 1： 当点打折菜 或者每道菜 减免钱 减免折扣的时候， value：值为1
        /// 2： 定义最低消费
        /// 3： 减免钱了达到最低消费后，更换烤鸭金额，此时course flag为3
        /// </summary>
        public int Flag { get; set; }

        public int WmOrderState { get; set; }
    }
}
