/*
 * Describes one unit record by unitno and unitname with a remark. It also holds server and local
 * ids, a nullable account, and create and modify stamps.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class Unit
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// 本地端Id
        /// </summary>
        public Int32? TId_local { get; set; }//非开单机不填值
        public DateTime? TCreateTime { get; set; }

        /// <summary>
        /// TAccount is nullable here, unlike the models that declare it as a plain Int32.
        /// </summary>
        public Int32? TAccount { get; set; }

        public String ModifyMan { get; set; }

        public DateTime? ModifyDate { get; set; }
        public String CreateMan { get; set; }
        public DateTime? CreateDate { get; set; }

        public String unitno { get; set; }

        public String unitname { get; set; }

        public String Remark { get; set; }
    }
}
