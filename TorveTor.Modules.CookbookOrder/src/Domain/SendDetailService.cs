/*
 * Forwards insert, per-flow-number lookup and paged query calls to SendDetailRepository, without
 * changing arguments or results.
 */
using System.Collections.Generic;
using TorveTor.Modules.CookbookOrder.Repositories;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Core.Common.FormatModel;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class SendDetailService : ISendDetailService
    {
        private readonly SendDetailRepository _repository;

        public SendDetailService(SendDetailRepository repository)
        {
            _repository = repository;
        }

        public bool AddSendDetail(List<SendDetail> sendDetails)
        {
            return _repository.AddSendDetail(sendDetails);
        }

        public List<SendDetail> GetSendDetailByFlowNo(string flowNo)
        {
            return _repository.GetSendDetailByFlowNo(flowNo);
        }

        /// <summary>
        /// Paging follows the shared QueryParams type.
        /// </summary>
        public Page<SendDetail> GetSendDetailPaging(QueryParams queryParams)
        {
            return _repository.GetSendDetailPaging(queryParams);
        }
    }
}
