/*
 * Returns host information from the repository with a live count of POS terminals, worked out from
 * an in-memory list of recent accesses. AddPosAccessRecord stamps each posNo with the current
 * time, and GetHostInfo counts the stamps that are no older than three minutes. The list and its
 * lock are static, so all instances share one access history, and both methods touch the list only
 * while holding the lock.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class HostFenviZa : IHostFenviZa
    {
        private readonly HostInfoRepository _repository;
        /// <summary>
        /// Holds one entry per distinct posNo. Entries are updated in place and never removed, so
        /// old ones simply stop being counted.
        /// </summary>
        private static List<PosAccessRecord> _records = new List<PosAccessRecord>();
        private static readonly object _recordsLock = new object();


        public HostFenviZa(HostInfoRepository repository)
        {
            _repository = repository;
        }


        public void AddPosAccessRecord(string posNo)
        {
            lock (_recordsLock)
            {
                // A linear search. At most one record exists per posNo, because a new one is added
                // only when this search finds none.
                PosAccessRecord record = _records.Where(p => p.PosNo == posNo)
                    .FirstOrDefault();

                if (record == null)
                {
                    // The list is changed only while holding the lock, so calls at the same moment do not race.
                    _records.Add(new PosAccessRecord()
                    {
                        PosNo = posNo,
                        AccessDateTime = DateTime.Now
                    });
                }
                else
                {
                    // Refreshing the existing entry keeps the count per terminal rather than per
                    // access.
                    record.AccessDateTime = DateTime.Now;
                }
            }
        }

        public HostInfo GetHostInfo()
        {
            HostInfo hostInfo = _repository.GetHostInfo();
            // When the repository returns null, nothing is counted and null is returned.
            if (hostInfo != null)
            {
                lock (_recordsLock)
                {
                    // Overwrites any PosCount from the repository. For example, stamps that are 1,
                    // 2.5 and 4 minutes old give 2, because exactly 3 minutes still counts but 4
                    // does not. Local clock time both sets the stamps and measures their age.
                    hostInfo.PosCount = _records.Count(p => (DateTime.Now - p.AccessDateTime).TotalMinutes <= 3);
                }
            }
            return hostInfo;
        }

        public bool SetHostInfo(HostInfo info)
        {
            return _repository.SetHostInfo(info);
        }
    }
}
