/*
 * Forwards payment method inserts, reads and the full clear to the injected PaymentRepository,
 * with no checks, caching or state. Besides the full list and the lookup by pay numbers, two
 * parameterless methods each return a single Payment chosen by the repository.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    /// <summary>
    /// 支付方式服务
    /// </summary>
    public class PaymentService : IPaymentService
    {
        private readonly PaymentRepository _repository;

        public PaymentService(PaymentRepository repository)
        {
            _repository = repository;
        }
		
		/// <summary>
        /// 添加支付方式数据
        /// </summary>
        public bool AddPayment(List<Payment> payment)
        {
            return _repository.AddPayment(payment);
        }

        public int GetPaymentPackageId()
        {
            return _repository.GetPaymentPackageId();
        }

        public List<Payment> GetPayments()
        {
            return _repository.GetPayments();
        }

        /// <summary>
        /// params lets callers list pay numbers inline; calling with none passes an empty array.
        /// </summary>
        public List<Payment> GetPaymentsByPayNos(params string[] payNos)
        {
            return _repository.GetPaymentsByPayNos(payNos);
        }

        public Payment GetMeituanPayment()
        {
            // Takes no arguments, so the repository alone decides which payment comes back.
            return _repository.GetMeituanPayment();
        }

        public Payment GetElePayment()
        {
            return _repository.GetElePayment();
        }

        /// <summary>
        /// 清楚支付方式信息
        /// </summary>
        public bool RemoveAllData()
        {
            return _repository.RemoveAllData();
        }
    }
}
