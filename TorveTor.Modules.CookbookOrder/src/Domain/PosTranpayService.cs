/*
 * Forwards every call to PosTranpayRepository, with no logic of its own. The calls cover shift
 * checks, batch insert, paged and listed lookups by shift, flow number, return flow number or
 * time, upload marking, and the package id. It holds only the repository reference, so results,
 * paging and the handling of empty input come from the repository.
 */
using System;
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Core.Common.FormatModel;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class PosTranpayService : IPosTranpayService
    {
        private readonly PosTranpayRepository _repository;

        public PosTranpayService(PosTranpayRepository repository)
        {
            _repository = repository;
        }

        public bool IsShift(string shiftNo)
        {
            return _repository.IsShift(shiftNo);
        }

        public List<PosTranPay> GetPosTranPayByShiftNo(string shiftNo)
        {
            return _repository.GetPosTranPayByShiftNo(shiftNo);
        }

        public bool AddPosTranPay(List<PosTranPay> posTranFlowHDs)
        {
            return _repository.AddPosTranPay(posTranFlowHDs);
        }

        /// <summary>
        /// Yields a page of flow-number strings rather than records; GetUpPosTranPayByFlowNos
        /// accepts such numbers to load the records themselves.
        /// </summary>
        public Page<string> GetUpPosTranPayFlowNos(QueryParams queryParams)
        {
            return _repository.GetUpPosTranPayFlowNos(queryParams);
        }

        public List<PosTranPay> GetUpPosTranPayByFlowNos(params string[] flowNos)
        {
            return _repository.GetUpPosTranPayByFlowNos(flowNos);
        }

        public bool SetUpPloadByFlowNos(string flowNo)
        {
            return _repository.SetUpPloadByFlowNos(flowNo);
        }

        public PosTranPay GetUpPosTranPayById(int id)
        {
            return _repository.GetUpPosTranPayById(id);
        }

        public int GetPosTranPayPackageId()
        {
            return _repository.GetPosTranPayPackageId();
        }

        public bool RtnPosTranPayByFlowNo(string sourceFlowNo, string rtnFlowNo)
        {
            return _repository.RtnPosTranPayByFlowNo(sourceFlowNo, rtnFlowNo);
        }

        /// <summary>
        /// Unlike the flow-number paging above, this takes QueyTranPayParams and pages full
        /// PosTranPay records.
        /// </summary>
        public Page<PosTranPay> GetPosTranPayPaging(QueyTranPayParams queryParams)
        {
            return _repository.GetPosTranPayPaging(queryParams);
        }

        public List<PosTranPay> GetPosTranPayByRtnFlowNo(string flowNo)
        {
            return _repository.GetPosTranPayByRtnFlowNo(flowNo);
        }

        public List<PosTranPay> GetPosTranPayByBeginTime(DateTime beginTime, DateTime endTime)
        {
            return _repository.GetPosTranPayByBeginTime(beginTime, endTime);
        }

        /// <summary>
        /// Only a begin time is passed, whereas GetPosTranPayByBeginTime also takes an end time.
        /// </summary>
        public List<PosTranPay> GetPosTranPayByShift(DateTime beginTime)
        {
            return _repository.GetPosTranPayByShift(beginTime);
        }

        public List<PosTranPay> GetPosTranPayByFlowNo(string flowNo)
        {
            return _repository.GetPosTranPayByFlowNo(flowNo);
        }
    }
}
