/*
 * Makes two pass-through calls to SendMasterRepository: one adds a single SendMaster and one
 * returns a page of them for the given QueryParams. It holds no state besides the repository.
 */
using TorveTor.Modules.CookbookOrder.Repositories;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Core.Common.FormatModel;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class SendMasterService : ISendMasterService
    {
        private readonly SendMasterRepository _repository;

        public SendMasterService(SendMasterRepository repository)
        {
            _repository = repository;
        }

        public bool AddSendMaster(SendMaster sendMaster)
        {
            return _repository.AddSendMaster(sendMaster);
        }

        public Page<SendMaster> GetSendMasterPaging(QueryParams queryParams)
        {
            return _repository.GetSendMasterPaging(queryParams);
        }
    }
}
