/*
 * Passes payment-line records to PosTranPayHDRepository. When lines are read by flow number, it
 * fills in their display names from IPaymentService. Most methods return the repository result
 * unchanged; the single-add path turns the boolean result into an id.
 */
using System.Collections.Generic;
using System.Linq;
using TorveTor.Modules.CookbookOrder.Repositories;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class PosTranPayHDService : IPosTranPayHDService
    {
        private readonly PosTranPayHDRepository _repository;
        private readonly IPaymentService _paymentService;

        public PosTranPayHDService(PosTranPayHDRepository repository, IPaymentService paymentService)
        {
            _repository = repository;
            _paymentService = paymentService;
        }

        public bool AddPosTranPayHD(List<PosTranPayHD> posTranFlowHDs)
        {

            return _repository.AddPosTranPayHD(posTranFlowHDs);
        }

        public int GetPosTranPayHDPackageId()
        {
            return _repository.GetPosTranPayHDPackageId();
        }

        /// <summary>
        /// After the repository reports success, returns the Id read from the same object; a false
        /// result gives -1, which callers must treat as the failure value.
        /// </summary>
        public int AddSinglePosTranPayHD(PosTranPayHD payHD)
        {
            if (_repository.AddPosTranPayHD(payHD))
            {
                return payHD.Id;
            }
            else return -1;
        }

        public bool DelPosTranPayHDById(int id)
        {
            return _repository.DelPosTranPayHDById(id);
        }

        public bool ModifyPosTranPayHDById(int id, decimal payAmt)
        {
            return _repository.ModifyPosTranPayHDById(id, payAmt);
        }

        public List<PosTranPayHD> GetPosTranPayHDByFlowNo(string flowNo)
        {
            var payHDs = _repository.GetPosTranPayHDByFlowNo(flowNo);

            // The PayWay codes of every loaded line, duplicates included, go to the payment
            // service in one batch lookup.
            string[] nos = payHDs.Select(p => p.PayWay).ToArray();

            var payments = _paymentService.GetPaymentsByPayNos(nos);

            payHDs.ForEach(p =>
            {
                // The loaded objects are changed in place. A line whose PayWay matches no payment
                // keeps a null PayWayName.
                p.PayWayName = payments.Where(m => m.PayNo == p.PayWay).Select(m => m.PayName).FirstOrDefault();

            });

            return payHDs;
        }

        public bool DelPosTranPayHDByFlowNo(string flowNo)
        {
            return _repository.DelPosTranPayHDByFlowNo(flowNo);
        }

        public PosTranPayHD GetPosTranPayHDById(int id)
        {
            return _repository.GetPosTranPayHDById(id);
        }

        public bool DelPosTranPayHDByDisCountAmt(string flowNo)
        {
            return _repository.DelPosTranPayHDByDisCountAmt(flowNo);
        }

        public bool DelPosTranPayHDByDisCount(string flowNo)
        {
            return _repository.DelPosTranPayHDByDisCount(flowNo);
        }

        public bool DelPosTranPayHDByMemberDisCount(string flowNo)
        {
            return _repository.DelPosTranPayHDByMemberDisCount(flowNo);
        }

        public List<PosTranPayHD> GetPosTranPayHDs()
        {
            return _repository.GetPosTranPayHDs();
        }

        public bool CanelDiscToAmt(string flowNo)
        {
            return _repository.CanelDiscToAmt(flowNo);
        }
    }
}
