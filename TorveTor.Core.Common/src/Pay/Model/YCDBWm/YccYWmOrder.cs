/*
 * Holds one takeout order's fields and turns its numeric codes into display text. TypeDesc and
 * TypeClientDesc each map Type through an if/else chain. Only TypeDesc also reads OpState, so the
 * same order can read differently to the merchant and to the customer. OpStateDesc maps OpState on
 * its own. All three texts are rebuilt from the current property values on every read, so no call
 * order is needed, and changing Type or OpState changes the text at once.
 */
using System;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Model.YCDBWm
{
    /// <summary>
    /// Takeout order record whose Type and OpState codes are turned into readable text below.
    /// </summary>
    public class YccYWmOrder
    {
        public int TId { get; set; }

        public string OrderId { get; set; }

        public string DogNo { get; set; }

        public int Type { get; set; }

        /// <summary>
        /// None of the description properties below reads Status; only Type and OpState drive the
        /// texts.
        /// </summary>
        public int Status { get; set; }

        public decimal TotalAmount { get; set; }

        public string Phone { get; set; }

        public int IsCancel { get; set; }

        public int IsRefund { get; set; }

        /// <summary>
        /// 订单第三方派送状态
        /// </summary>

        public int OpState { get; set; }

        public DateTime CreateTime { get; set; }

        /// <summary>
        /// Merchant-side text for Type; with a non-zero OpState, codes 21 to 23 are third-party delivery texts.
        /// </summary>
        public string TypeDesc
        {
            // The merchant chain is tested first, so any code it names without an OpState
            // condition keeps its merchant text even when OpState is non-zero. For example, Type
            // 12 with OpState 2 still gives the merchant-accepted text. Only 1, 21, 22, 23, 100,
            // 101 and 254 can reach the third-party branch.
            get
            {
                if (this.Type == 10)
                {
                    return "订单生效";
                }
                else if (this.Type == 12)
                {
                    return "商户已接单";
                }
                else if (this.Type == 14)
                {
                    return "订单被取消";
                }
                else if (this.Type == 15)
                {
                    return "订单置为无效";
                }
                else if (this.Type == 17)
                {
                    return "订单强制无效";
                }
                else if (this.Type == 18)
                {
                    return "订单已完成";
                }
                else if (this.Type == 20)
                {
                    return "用户申请取消";
                }
                else if (this.Type == 21 && this.OpState == 0)
                {
                    // Example: Type 21 with OpState 0 gives the user-withdrew-cancellation text.
                    // With OpState 2 this test fails, every later merchant test fails too, and the
                    // else branch returns the rider-assignment text instead.
                    return "用户撤回取消";
                }
                else if (this.Type == 22 && this.OpState == 0)
                {
                    return "门店拒绝取消";
                }
                else if (this.Type == 23 && this.OpState == 0)
                {
                    return "门店同意取消";
                }
                else if (this.Type == 24)
                {
                    return "用户申请取消仲裁";
                }
                else if (this.Type == 25)
                {
                    return "客服仲裁取消有效";
                }
                else if (this.Type == 26)
                {
                    return "客服仲裁取消无效";
                }
                else if (this.Type == 30)
                {
                    return "用户申请退单";
                }
                else if (this.Type == 31)
                {
                    return "用户取消退单";
                }
                else if (this.Type == 32)
                {
                    return "门店拒绝退单";
                }
                else if (this.Type == 33)
                {
                    return "门店同意退单";
                }
                else if (this.Type == 34)
                {
                    return "用户申请退单仲裁";
                }
                else if (this.Type == 35)
                {
                    return "客服仲裁退单有效";
                }
                else if (this.Type == 36)
                {
                    return "客服仲裁退单无效";
                }
                else
                {
                    // Types 1, 100, 101 and 254 have no text while OpState is 0, so they drop to
                    // the unknown text below. For example, Type 1 with OpState 0 gives 未知状态(1).
                    if (this.OpState != 0)
                    {
                        if (this.Type == 1)
                        {
                            return "第三方派送已接单";
                        }
                        else if (this.Type == 21)
                        {
                            return "第三方派送正在分配骑手";
                        }
                        else if (this.Type == 22)
                        {
                            return "第三方派送骑手正在取餐";
                        }
                        else if (this.Type == 23)
                        {
                            return "第三方派送骑手正在配送";
                        }
                        else if (this.Type == 100)
                        {
                            return "第三方派送同意退款";
                        }
                        else if (this.Type == 101)
                        {
                            return "第三方派送拒绝退款";
                        }
                        else if (this.Type == 254)
                        {
                            // Types 100 and 254 give the same text.
                            return "第三方派送同意退款";
                        }
                    }

                    // Unknown codes keep the number, for example Type 99 gives "未知状态(99)".
                    return "未知状态(" + this.Type.ToString() + ")";
                }
            }
        }

        /// <summary>
        /// Customer-side text for Type; several codes fold into one message, for example 14, 15,
        /// 17, 20, 23, 25, 33 and 35 all read as cancelled, and it never looks at OpState.
        /// </summary>
        public string TypeClientDesc
        {
            // Types 21 and 22 return their merchant texts here whatever OpState holds. So Type 21
            // with OpState 2 reads as a withdrawn cancellation to the customer but as rider
            // assignment in TypeDesc. Types 1, 100, 101 and 254 always end in the unknown text
            // here.
            get
            {
                if (this.Type == 10)
                {
                    return "订单生效";
                }
                else if (this.Type == 12)
                {
                    // Types 12 and 18 give the same already-confirmed text, so the customer cannot
                    // tell an accepted order from a completed one.
                    return "订单已经确认过了";
                }
                else if (this.Type == 14)
                {
                    return "订单已经被取消了";
                }
                else if (this.Type == 15)
                {
                    return "订单已经被取消了";
                }
                else if (this.Type == 17)
                {
                    return "订单已经被取消了";
                }
                else if (this.Type == 18)
                {
                    return "订单已经确认过了";
                }
                else if (this.Type == 20)
                {
                    return "订单已经被取消了";
                }
                else if (this.Type == 21)
                {
                    // Types 21 and 22 keep the merchant wording, while 23, the store agreeing to
                    // cancel, folds into the cancelled text below.
                    return "用户撤回取消";
                }
                else if (this.Type == 22)
                {
                    return "门店拒绝取消";
                }
                else if (this.Type == 23)
                {
                    return "订单已经被取消了";
                }
                else if (this.Type == 24)
                {
                    return "用户申请取消仲裁";
                }
                else if (this.Type == 25)
                {
                    return "订单已经被取消了";
                }
                else if (this.Type == 26)
                {
                    return "客服仲裁取消无效";
                }
                else if (this.Type == 30)
                {
                    // Types 30, 31, 32, 34 and 36 keep the merchant wording. Only the refund
                    // outcomes 33 and 35 fold into the cancelled text.
                    return "用户申请退单";
                }
                else if (this.Type == 31)
                {
                    return "用户取消退单";
                }
                else if (this.Type == 32)
                {
                    return "门店拒绝退单";
                }
                else if (this.Type == 33)
                {
                    return "订单已经被取消了";
                }
                else if (this.Type == 34)
                {
                    return "用户申请退单仲裁";
                }
                else if (this.Type == 35)
                {
                    return "订单已经被取消了";
                }
                else if (this.Type == 36)
                {
                    return "客服仲裁退单无效";
                }
                else
                {
                    // The unknown text has the same format as in TypeDesc, with the raw Type
                    // number in the brackets.
                    return "未知状态(" + this.Type.ToString() + ")";
                }
            }
        }

        /// <summary>
        /// OpState 0 to 4 marks whether the order was accepted or cancelled and whether the
        /// delivery party has been told; other values give a generic text.
        /// </summary>
        public string OpStateDesc
        {
            // Reads only OpState and never Type. Unlike the Type texts, the fallback carries no
            // number, so OpState 7 and OpState -1 give the same string.
            get
            {
                if (this.OpState == 0)
                {
                    // OpState 0 is also the value TypeDesc tests to choose between the merchant
                    // and third-party meanings of Types 21 to 23.
                    return "第三方尚未接单";
                }
                else if (this.OpState == 1)
                {
                    // Values 1 and 2 are the accepted pair and 3 and 4 the cancelled pair. In each
                    // pair the higher value means the delivery party has already been told.
                    return "已接单，尚未通知第三方派送";
                }
                else if (this.OpState == 2)
                {
                    return "已接单，已通知第三方派送";
                }
                else if (this.OpState == 3)
                {
                    return "已取消，尚未通知第三方派送";
                }
                else if (this.OpState == 4)
                {
                    return "已取消，已通知第三方派送";
                }
                else
                {
                    return "未知的订单操作状态";
                }
            }
        }
    }
}
