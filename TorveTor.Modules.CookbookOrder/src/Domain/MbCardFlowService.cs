/*
 * Forwards MbCardFlow writes, lookups, paged queries and upload-flag updates to the injected
 * MbCardFlowRepository, adding no checks or state of its own. Two AddMbCardFlow overloads let
 * callers pass either a list or a single flow, and the argument type decides which repository
 * overload runs.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;
using TorveTor.Core.Common.FormatModel;


namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class MbCardFlowService : IMbCardFlowService
    {
        private readonly MbCardFlowRepository _mbCardFlowRepository;


        public MbCardFlowService(MbCardFlowRepository mbCardFlowRepository)
        {
            _mbCardFlowRepository = mbCardFlowRepository;
        }

        /// <summary>
        /// 添加MbCardFlow数据
        /// </summary>
        public bool AddMbCardFlow(List<MbCardFlow> mbCardFlow)
        {
            return _mbCardFlowRepository.AddMbCardFlow(mbCardFlow);
        }

        public bool AddMbCardFlow(MbCardFlow mbCardFlow)
        {
            return _mbCardFlowRepository.AddMbCardFlow(mbCardFlow);
        }

        public int GetMbCardFlowPackageId()
        {
            return _mbCardFlowRepository.GetMbCardFlowPackageId();
        }

        /// <summary>
        /// Returns whatever the repository yields for the id, which is passed through unchanged.
        /// </summary>
        public MbCardFlow GetMbCardFlowById(int id)
        {
            return _mbCardFlowRepository.GetMbCardFlowById(id);
        }

        /// <summary>
        /// The page carries int items rather than MbCardFlow objects, and queryParams goes through
        /// as given.
        /// </summary>
        public Page<int> GetMbCardFlows(QueryParams queryParams)
        {
            return _mbCardFlowRepository.GetMbCardFlows(queryParams);
        }

        /// <summary>
        /// Takes only the id; any further state change is made by the repository.
        /// </summary>
        public bool SetUpPloadById(int id)
        {
            return _mbCardFlowRepository.SetUpPloadById(id);
        }
    }
}
