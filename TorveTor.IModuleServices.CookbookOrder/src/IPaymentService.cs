using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// Payment methods, including the delivery-platform ones returned by GetMeituanPayment and
    /// GetElePayment.
    /// </summary>
    public interface IPaymentService
    {
        /// <summary>
        /// 添加支付方式
        /// </summary>
        /// <param name="posDeskCats">支付方式</param>
        /// <returns></returns>
        bool AddPayment(List<Payment> posDeskCats);
        /// <summary>
        /// Returns the package id of the payment-method package.
        /// </summary>
        int GetPaymentPackageId();
        /// <summary>
        /// Returns all payment methods.
        /// </summary>
        List<Payment> GetPayments();
        /// <summary>
        /// 根据支付方式代号数组获取对应的支付方式
        /// </summary>
        /// <param name="payNos">支付方式代号数组</param>
        /// <returns>返回支付方式</returns>
        List<Payment> GetPaymentsByPayNos(params string[] payNos);

        /// <summary>
        /// 获取美团支付方式
        /// </summary>
        /// <returns></returns>
        Payment GetMeituanPayment();
        /// <summary>
        /// 获取饿了么支付方式
        /// </summary>
        /// <returns></returns>
        Payment GetElePayment();

        /// <summary>
        /// Clears all payment methods, so a full package can be reloaded.
        /// </summary>
        bool RemoveAllData();
    }
}
