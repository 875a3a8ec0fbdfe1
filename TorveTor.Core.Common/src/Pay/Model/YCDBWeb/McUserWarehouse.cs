/*
 * Links a user OpenId to one store, given by TAccount plus WarehouseId, with a favourite flag,
 * status, creation and update times and an optional last visit time.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    public class McUserWarehouse
    {
        public int TId { get; set; }

        public int TAccount { get; set; }

        /// <summary>
        /// 门店Id
        /// </summary>
        public string WarehouseId { get; set; }

        public string OpenId { get; set; }

        /// <summary>
        /// 是否收藏
        /// 1 允许
        /// </summary>

        public string IsFavorite { get; set; }

        public int Status { get; set; }

        /// <summary>
        /// 初始化时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }

        public DateTime? VisitTime { get; set; }
    }
}
