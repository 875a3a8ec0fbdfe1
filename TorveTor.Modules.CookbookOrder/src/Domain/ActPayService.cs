/*
 * Checks and performs barcode payments for a store account through one of several payment clients,
 * chosen by the integer paywayChannel. Both methods get a PayClient from a new PayClientRouter for
 * the account. They then call the channel's query or barcode method with a key made of taccount, a
 * hyphen and wareID (1001 and "W01" give "1001-W01"), plus the client trade number. Channel 0
 * splits further on isWxPay, and channels 1 to 4 each map to one client method. Any other value
 * gets a business error without calling a client, and a failed client result is rewrapped as a
 * fresh error carrying only its message.
 */
using TorveTor.Core.Common.Pay.Client.Pay;
using TorveTor.Core.Common.Pay.BaseModel;
using WelbeRex.IModuleServices.Basic;


namespace TorveTor.Modules.CookbookOrder.Domain
{
    /// <summary>
    /// 支付相关的方法实现
    /// </summary>
    public class ActPayService: IActPayService
    {
        #region 支付宝、微信支付验证

        /// <summary>
        /// 验证是否可以支付，查询一次实际的支付情况
        /// </summary>
        /// <param name="taccount"></param>
        /// <param name="wareID"></param>
        /// <param name="paywayChannel"></param>
        /// <param name="isWxPay"></param>
        /// <param name="outTradeNo"></param>
        /// <param name="clientTradeNo"></param>
        /// <returns></returns>
        public Rslt<PayClientResponse> PayCheck(int taccount,
            string wareID,
            int paywayChannel,
            bool isWxPay,
            string outTradeNo,
            string clientTradeNo = "63708634399116918049675529")
        {
            // Queries the state of an existing trade and reduces the answer to pass or fail. On
            // success the client's response is dropped and a success result with null data is
            // returned, so callers learn only that the query succeeded, not its details. The trade
            // key and clientTradeNo are formed the same way as in RealPay, and outTradeNo is sent
            // as the second argument of every query call.
            PayClientRouter router = new PayClientRouter();
            PayClient payClient = null;

            //检测是支付宝还是微信
            if (paywayChannel == 0)
            {
                // The router is asked for a client only inside a supported branch; the unsupported
                // branch returns without calling GetPayClient.
                payClient = router.GetPayClient(taccount);
                Rslt<PayClientResponse> rslt = null;
                // With channel 0, isWxPay picks StartWxpayQuery2 when true and StartAlipayQuery2
                // when false; channels 1 to 4 ignore isWxPay.
                if (!isWxPay)
                {
                    //做一个无收银员的假设
                    rslt = payClient.StartAlipayQuery2(
                        taccount.ToString() + "-" + wareID,
                        outTradeNo,
                        "",
                        clientTradeNo,
                        "",
                        "",
                        "");
                }
                else
                {
                    //做一个无收银员的假设
                    rslt = payClient.StartWxpayQuery2(
                       taccount.ToString() + "-" + wareID,
                        outTradeNo,
                        "",
                        clientTradeNo,
                        "",
                        "",
                        "");
                }
                // Anything other than default business success ends the check here, and the
                // query's Message becomes the text of the new error result, with no response data
                // attached.
                if (!rslt.IsDefaultBizSuccess)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message);
                }
            }
            else if (paywayChannel == 1)//检测是否是多拉宝支付
            {
                payClient = router.GetPayClient(taccount);
                // Channels 1 to 4 differ from channel 0 only in the client method called; the key,
                // argument order and error handling are the same.
                Rslt<PayClientResponse> rslt = payClient.StartDuolabaopayQuery2(
                    taccount.ToString() + "-" + wareID,
                    outTradeNo,
                    "",
                    clientTradeNo,
                    "",
                    "",
                    "");
                if (!rslt.IsDefaultBizSuccess)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message);
                }
            }
            else if (paywayChannel == 2)//检测是否是扫呗支付
            {
                payClient = router.GetPayClient(taccount);
                Rslt<PayClientResponse> rslt = payClient.StartSaobeipayQuery2(
                    taccount.ToString() + "-" + wareID,
                    outTradeNo,
                    "",
                    clientTradeNo,
                    "",
                    "",
                    "");
                if (!rslt.IsDefaultBizSuccess)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message);
                }
            }
            else if (paywayChannel == 3)//检测是否是乐刷支付
            {
                payClient = router.GetPayClient(taccount);
                Rslt<PayClientResponse> rslt = payClient.StartLeshuapayQuery2(
                    taccount.ToString() + "-" + wareID,
                    outTradeNo,
                    "",
                    clientTradeNo,
                    "",
                    "",
                    "");
                if (!rslt.IsDefaultBizSuccess)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message);
                }
            }
            else if (paywayChannel == 4)//检测是否是随行付支付
            {
                payClient = router.GetPayClient(taccount);
                Rslt<PayClientResponse> rslt = payClient.StartSuiXinFupayQuery2(
                    taccount.ToString() + "-" + wareID,
                    outTradeNo,
                    "",
                    clientTradeNo,
                    "",
                    "",
                    "");
                if (!rslt.IsDefaultBizSuccess)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message);
                }
            }
            else
            {
                // Any paywayChannel outside 0 to 4, including negative values, ends here with a
                // message saying the merchant has not enabled online payment.
                return new Rslt<PayClientResponse>().BizErrorRslt("商家尚未开通线上支付功能。");
            }

            // Reached only after a branch's query succeeded, because every failure has already
            // returned.
            return new Rslt<PayClientResponse>().BizSuccessRslt(null);
        }

        /// <summary>
        /// 真正执行扫码支付
        /// </summary>
        /// <param name="taccount"></param>
        /// <param name="wareName"></param>
        /// <param name="wareID"></param>
        /// <param name="dynamicId"></param>
        /// <param name="totalFee"></param>
        /// <param name="paywayChannel"></param>
        /// <param name="clientTradeNo"></param>
        /// <param name="isWxPay"></param>
        /// <returns></returns>
        public Rslt<PayClientResponse> RealPay(int taccount,
            string wareName,
            string wareID,
            string dynamicId,
            string totalFee,
            int paywayChannel,
            string clientTradeNo,
            bool isWxPay)
        {
            // Starts a barcode payment. dynamicId is forwarded as the second argument of each
            // barcode call, and totalFee stays a string that is never parsed or checked here.
            string subject = string.Format("{0}结账", wareName);
            // For wareName "Shop" and totalFee "12.50", subject is "Shop结账" and body is
            // "Shop结账-12.50"; the fee text is appended exactly as the caller formatted it.
            string body = string.Format("{0}结账-", wareName) + totalFee;

            PayClientRouter router = new PayClientRouter();
            PayClient payClient = null;

            // Unlike PayCheck, each successful branch returns the client's own result, so the
            // caller receives the PayClientResponse it holds.
            if (paywayChannel == 0)
            {
                payClient = router.GetPayClient(taccount);

                Rslt<PayClientResponse> rslt = null;
                if (!isWxPay)
                {
                    // The sixth and seventh arguments are string.Empty and the last three are
                    // empty strings; clientTradeNo is always the eighth argument, in the same
                    // order for every channel.
                    rslt = payClient.StartAlipayBarcode(
                        taccount.ToString() + "-" + wareID,
                        dynamicId,
                        subject,
                        body,
                        totalFee,
                        string.Empty,
                        string.Empty,
                        clientTradeNo,
                        "",
                        "",
                        "");
                }
                else
                {
                    rslt = payClient.StartWxpayBarcode(
                        taccount.ToString() + "-" + wareID,
                        dynamicId,
                        subject,
                        body,
                        totalFee,
                        string.Empty,
                        string.Empty,
                        clientTradeNo,
                        "",
                        "",
                        "");
                }

                // A failed payment is rewrapped so that only the message survives; response data
                // the client put into the failed result is not passed on.
                if (!rslt.IsDefaultBizSuccess)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message);
                }

                return rslt;//如果成功赶紧返回
            }
            else if (paywayChannel == 1)//是否是多拉宝支付
            {
                payClient = router.GetPayClient(taccount);
                // Channels 1 to 4 repeat the channel 0 pattern with their own barcode method, and
                // isWxPay has no effect on them.
                Rslt<PayClientResponse> rslt = payClient.StartDuolabaopayBarcode(
                    taccount.ToString() + "-" + wareID,
                    dynamicId,
                    subject,
                    body,
                    totalFee,
                    string.Empty,
                    string.Empty,
                    clientTradeNo,
                    "",
                    "",
                    "");

                if (!rslt.IsDefaultBizSuccess)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message);
                }

                return rslt;//如果成功赶紧返回
            }
            else if (paywayChannel == 2)//是否是扫呗支付
            {
                payClient = router.GetPayClient(taccount);
                Rslt<PayClientResponse> rslt = payClient.StartSaobeipayBarcode(
                    taccount.ToString() + "-" + wareID,
                    dynamicId,
                    subject,
                    body,
                    totalFee,
                    string.Empty,
                    string.Empty,
                    clientTradeNo,
                    "",
                    "",
                    "");

                if (!rslt.IsDefaultBizSuccess)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message);
                }

                return rslt;//如果成功赶紧返回
            }
            else if (paywayChannel == 3)//是否是乐刷支付
            {
                payClient = router.GetPayClient(taccount);
                Rslt<PayClientResponse> rslt = payClient.StartLeshuapayBarcode(
                    taccount.ToString() + "-" + wareID,
                    dynamicId,
                    subject,
                    body,
                    totalFee,
                    string.Empty,
                    string.Empty,
                    clientTradeNo,
                    "",
                    "",
                    "");

                if (!rslt.IsDefaultBizSuccess)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message);
                }

                return rslt;//如果成功赶紧返回
            }
            else if (paywayChannel == 4)//是否是随行付支付
            {
                payClient = router.GetPayClient(taccount);
                Rslt<PayClientResponse> rslt = payClient.StartSuiXinFupayBarcode(
                    taccount.ToString() + "-" + wareID,
                    dynamicId,
                    subject,
                    body,
                    totalFee,
                    string.Empty,
                    string.Empty,
                    clientTradeNo,
                    "",
                    "",
                    "");

                if (!rslt.IsDefaultBizSuccess)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message);
                }

                return rslt;//如果成功赶紧返回
            }
            else
            {
                // Unsupported channels fail before any payment is attempted, with the same message
                // PayCheck uses.
                return new Rslt<PayClientResponse>().BizErrorRslt("商家尚未开通线上支付功能。");
            }
        }
        #endregion
    }
}
