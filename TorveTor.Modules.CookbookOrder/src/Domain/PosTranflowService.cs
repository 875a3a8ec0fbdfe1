/*
 * Forwards each of its calls to PosTranflowRepository and returns the result unchanged. The calls
 * cover batch insert, lookups by flow number, shift flow number or time range, returns, and the
 * package id. It keeps no state beyond the repository reference, so handling of empty or missing
 * input is left to the repository.
 */
using System;
using System.Collections.Generic;
using TorveTor.Modules.CookbookOrder.Repositories;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class PosTranflowService : IPosTranflowService
    {
        private readonly PosTranflowRepository _repository;

        public PosTranflowService(PosTranflowRepository repository)
        {
            _repository = repository;
        }

        public bool AddPosTranflow(List<PosTranflow> posTranFlowHDs)
        {
            return _repository.AddPosTranflow(posTranFlowHDs);
        }

        public List<PosTranflow> GetPosTranflowByBeginTime(DateTime beginTime, DateTime endTime)
        {
            return _repository.GetPosTranflowByBeginTime(beginTime, endTime);
        }

        public bool RtnPosTranFlowByFlowNo(string sourceFlowNo, string rtnFlowNo)
        {
            return _repository.RtnPosTranFlowByFlowNo(sourceFlowNo, rtnFlowNo);
        }

        public int GetPosTranflowPackageId()
        {
            return _repository.GetPosTranflowPackageId();
        }

        public List<PosTranflow> GetPosTranFlowByFlowNo(string flowNo)
        {
            return _repository.GetPosTranFlowByFlowNo(flowNo);
        }

        public List<PosTranflow> GetPosTranFlowByShiftFlowNo(string shiftflowNo)
        {
            return _repository.GetPosTranFlowByShiftFlowNo(shiftflowNo);
        }

        /// <summary>
        /// With params, callers can list any number of flow numbers inline; passing none reaches
        /// the repository as an empty array.
        /// </summary>
        public List<PosTranflow> GetUpPosTranFlowByFlowNos(params string[] flowNos)
        {
            return _repository.GetUpPosTranFlowByFlowNos(flowNos);
        }
    }
}
