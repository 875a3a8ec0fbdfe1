/*
 * Holds the numeric pay-channel codes (1 to 9) and the asynchronous-task business codes as private
 * constants, exposing each through a static read-only property. Callers read a property rather
 * than a public const, so the numbers are fetched from this assembly at run time instead of being
 * copied into callers when they compile. The class is sealed and keeps no instance state, so
 * instances are never needed.
 */
namespace TorveTor.Core.Common.Pay.Model.YCDBWeb.TaskData
{
    /// <summary>
    /// 处理任务常量类
    /// </summary>
    public sealed class TaskConst
    {
        /// <summary>
        /// 支付渠道(1.支付宝;2.点乐宝平台微信刷卡支付;3.通联支付;4.扫呗支付;5.点菜会员卡微信台后储值1支付;6.SaaS平台会员卡微信台后储值(使用连锁账套，所以上线之前注意和进行合并, 默认用到这个)，7.乐刷支付)
        /// </summary>
        /// <remarks>
        /// 配置参考，配置级别太高不能保证准确，所以硬编码
        /// </remarks>
        const int PAY_CHANNEL_ALIPAY = 1;
        /// <summary>
        /// Constants without a modifier are private and reachable only through the properties
        /// below; each pay-channel value is distinct, so a channel number maps back to one
        /// property.
        /// </summary>
        const int PAY_CHANNEL_WXPAY = 2;
        const int PAY_CHANNEL_DUOLABAOPAY = 3;
        const int PAY_CHANNEL_SAOBEIPAY = 4;
        const int PAY_CHANNEL_YCCY_WX_CARD = 5;
        /// <summary>
        /// 5 and 6 both name WeChat member-card channels; the SAAS variant is 6.
        /// </summary>
        const int PAY_CHANNEL_YCCY_SAAS_WX_CARD = 6;
        const int PAY_CHANNEL_LESHUAPAY = 7;
        const int PAY_CHANNEL_CP = 8;         //8：优惠券（代金券、消费券）
        const int PAY_CHANNEL_STOCK = 9;      //9：积分兑换

        /// <summary>
        /// 异步任务处理模块编码
        /// </summary>
        const int BIZ_CODE_YIMADUOSAO = 1;
        /// <summary>
        /// Business codes skip 3, 5, 6, 8, 11 and 14; the values in use are all distinct.
        /// </summary>
        const int BIZ_CODE_WX_MEMBER_RECHARGE = 2;
        const int BIZ_CODE_WXDC_SEND_ORDER_PACK_TO_CLIENT = 4;
        const int BIZ_CODE_SAAS_WX_CARD_ADD_BALANCE = 7;
        const int BIZ_CODE_SAAS_YIMADUOSAO_PAY_CLIENT_DESK = 9;
        /// <summary>
        /// Non-SaaS and SaaS variants of the same task differ only by code: 10 and 9 for paying the
        /// client desk, 12 and 18 for first-send-to-client, so picking the wrong property yields
        /// the other variant's number.
        /// </summary>
        const int BIZ_CODE_YIMADUOSAO_PAY_CLIENT_DESK = 10;
        const int BIZ_CODE_YIMADUOSAO_PAY_FIRST_SEND_CLIENT = 12;   // 哎呀老门店一码多扫异步处理和多客户端合并为统一服务
        const int BIZ_CODE_SAAS_WX_CARD_IMPORT_DATA = 13;           // 点菜微信会员卡数据导入
        const int BIZ_CODE_SAAS_WXMP_SUBSCRIBED = 15;               // 会员通知微信新特征建议积分的时候的一些后台处理特征(异步通知)
        const int BIZ_CODE_SAAS_PROMOT = 16;                        // 会员分享二级分销通知(异步通知)
        const int BIZ_CODE_SAAS_WX_ACTIVE_CARD = 17;                        // 微信会员卡激活(异步通知)
        const int BIZ_CODE_SAAS_YIMADUOSAO_PAY_FIRST_SEND_CLIENT = 18;   // SaaS微现金支付确认客端处理异步通知
        const int BIZ_CODE_SAAS_WAIMAI_PAY_FIRST = 19;   // SaaS外卖业务，先支付，到时后，点菜屋ToPay，然后朔源接单

        /// <summary>
        /// 支付渠道(1.支付宝;2.微信;3.通联支付;4.扫呗支付;5.点菜会员卡微信台后储值;6.SaaS平台会员卡微信台后储值(使用连锁账套，所以上线之前注意和进行合并))
        /// </summary>
        public static int PayChannelAlipay
        {
            get
            {
                // Getters only return the constant, so reading them has no side effects and always
                // yields the same value.
                return PAY_CHANNEL_ALIPAY;
            }
        }

        /// <summary>
        /// 支付渠道(1.支付宝;2.微信;3.通联支付;4.扫呗支付;5.点菜会员卡微信台后储值;6.SaaS平台会员卡微信台后储值(使用连锁账套，所以上线之前注意和进行合并))
        /// </summary>
        public static int PayChannelWxpay
        {
            get
            {
                return PAY_CHANNEL_WXPAY;
            }
        }

        /// <summary>
        /// 支付渠道(1.支付宝;2.微信;3.通联支付;4.扫呗支付;5.点菜会员卡微信台后储值;6.SaaS平台会员卡微信台后储值(使用连锁账套，所以上线之前注意和进行合并))
        /// </summary>
        public static int PayChannelDuolabaopay
        {
            get
            {
                return PAY_CHANNEL_DUOLABAOPAY;
            }
        }

        /// <summary>
        /// 支付渠道(1.支付宝;2.微信;3.通联支付;4.扫呗支付;5.点菜会员卡微信台后储值;6.SaaS平台会员卡微信台后储值(使用连锁账套，所以上线之前注意和进行合并))
        /// </summary>
        public static int PayChannelSaobeipay
        {
            get
            {
                return PAY_CHANNEL_SAOBEIPAY;
            }
        }

        /// <summary>
        /// 支付渠道(1.支付宝;2.微信;3.通联支付;4.扫呗支付;5.点菜会员卡微信台后储值;6.SaaS平台会员卡微信台后储值(使用连锁账套，所以上线之前注意和进行合并))
        /// </summary>
        public static int PayChannelYccyWxCard
        {
            get
            {
                return PAY_CHANNEL_YCCY_WX_CARD;
            }
        }

        /// <summary>
        /// 支付渠道(1.支付宝;2.微信;3.通联支付;4.扫呗支付;5.点菜会员卡微信台后储值;6.SaaS平台会员卡微信台后储值(使用连锁账套，所以上线之前注意和进行合并))
        /// </summary>
        public static int PayChannelYccySaasWxCard
        {
            get
            {
                return PAY_CHANNEL_YCCY_SAAS_WX_CARD;
            }
        }

        /// <summary>
        /// 支付渠道(1.支付宝;2.微信;3.通联支付;4.扫呗支付;5.点菜会员卡微信台后储值;6.SaaS平台会员卡微信台后储值(使用连锁账套，所以上线之前注意和进行合并)，7.乐刷支付)
        /// </summary>
        public static int PayChannelLeshuapay
        {
            get
            {
                return PAY_CHANNEL_LESHUAPAY;
            }
        }

        /// <summary>
        /// 支付渠道-支持使用优惠券
        /// </summary>
        public static int PayChannelCoupons
        {
            get
            {
                return PAY_CHANNEL_CP;
            }
        }

        /// <summary>
        /// 支付渠道-支持使用积分兑换
        /// </summary>
        public static int PayChannelStocks
        {
            get
            {
                // Returns 9, which is also BizCodeSaaSYiMaDuoSaoPayClientDesk; pay-channel and
                // business codes share the values 1, 2, 4, 7 and 9, so a number means something
                // only together with the group it came from.
                return PAY_CHANNEL_STOCK;
            }
        }

        /// <summary>
        /// 异步任务处理模块编码
        /// </summary>
        public static int BizCodeYiMaDuoSao
        {
            get
            {
                // Returns 1. No business code is 0, so a zero BizCode matches none of these
                // properties.
                return BIZ_CODE_YIMADUOSAO ;
            }
        }

        public static int BizCodeWxMemberRecharge
        {
            get
            {
                return BIZ_CODE_WX_MEMBER_RECHARGE;
            }
        }

        public static int BizCodeWxdcSendOrderPackToClient
        {
            get
            {
                return BIZ_CODE_WXDC_SEND_ORDER_PACK_TO_CLIENT;
            }
        }

        public static int BizCodeSaaSWxCardAddBalance
        {
            get
            {
                return BIZ_CODE_SAAS_WX_CARD_ADD_BALANCE;
            }
        }

        public static int BizCodeSaaSYiMaDuoSaoPayClientDesk
        {
            get
            {
                return BIZ_CODE_SAAS_YIMADUOSAO_PAY_CLIENT_DESK;
            }
        }

        public static int BizCodeYiMaDuoSaoPayClientDesk
        {
            get
            {
                return BIZ_CODE_YIMADUOSAO_PAY_CLIENT_DESK;
            }
        }

        public static int BizCodeSaaSYiMaDuoSaoPayFirstSendClient
        {
            get
            {
                return BIZ_CODE_SAAS_YIMADUOSAO_PAY_FIRST_SEND_CLIENT;
            }
        }

        public static int BizCodeYiMaDuoSaoPayFirstSendClient
        {
            get
            {
                return BIZ_CODE_YIMADUOSAO_PAY_FIRST_SEND_CLIENT;
            }
        }


        public static int BizCodeSaaSWxCardImportData
        {
            get
            {
                return BIZ_CODE_SAAS_WX_CARD_IMPORT_DATA;
            }
        }

        /// <summary>
        /// Returns 19; it is exposed before BizCodeSaaSWxMpSubscribed (15), so property order here
        /// does not follow numeric order.
        /// </summary>
        public static int BizCodeSaaSWaiMaiPayFirst
        {
            get
            {
                return BIZ_CODE_SAAS_WAIMAI_PAY_FIRST;
            }
        }
        
        public static int BizCodeSaaSWxMpSubscribed
        {
            get
            {
                return BIZ_CODE_SAAS_WXMP_SUBSCRIBED;
            }
        }

        public static int BizCodeSaaSPromot
        {
            get
            {
                return BIZ_CODE_SAAS_PROMOT;
            }
        }

        public static int BizCodeSaaSWxActiveCard
        {
            get
            {
                // Returns 17; with this, each of the thirteen business codes has a property.
                return BIZ_CODE_SAAS_WX_ACTIVE_CARD;
            }
        }
    }
}
