using TorveTor.Core.Common.Pay.BaseModel;
using TorveTor.Core.Common.Pay.Client.Pay;

namespace WelbeRex.IModuleServices.Basic
{
    /// <summary>
    /// Payment service. Both calls return a Rslt wrapper rather than throwing on a declined
    /// payment.
    /// </summary>
    public interface IActPayService
    {
        /// <summary>
        /// 真实支付功能
        /// </summary>
        /// <param name="taccount"></param>
        /// <param name="wareName">门店名称</param>
        /// <param name="wareID">门店代码</param>
        /// <param name="dynamicId">动态id</param>
        /// <param name="paywayChannel">支付渠道</param>
        /// <param name="clientTradeNo">客户端交易号</param>
        /// <param name="totalFee">支付金额</param>
        /// <returns></returns>
        Rslt<PayClientResponse> RealPay(int taccount,string wareName,string wareID, string dynamicId, string totalFee,int paywayChannel, string clientTradeNo,bool isWxPay);


        /// <summary>
        /// 检查是否支付成功
        /// </summary>
        /// <param name="taccount"></param>
        /// <param name="wareID">门店代码</param>
        /// <param name="paywayChannel"></param>
        /// <param name="isWxPay"></param>
        /// <param name="outTradeNo">预支付返回给前台支付二维码的交易号</param>
        /// <param name="clientTradeNo"></param>
        Rslt<PayClientResponse> PayCheck(int taccount, string wareID, int paywayChannel,  bool isWxPay,string outTradeNo, string clientTradeNo);
    }
}
