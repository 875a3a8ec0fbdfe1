/*
 * Plain record of a WeChat member card application: account and warehouse identifiers, category,
 * target AppId, card name, memo, resulting CardId, a Reason text, integer Status and creation
 * time.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb.WxMpCard
{
    public class WxMemberCardApply
    {
        public int TId { get; set; }

        public int TAccount { get; set; }

        public string WarehouseId { get; set; }

        public string CateNo { get; set; }

        /// <summary>
        /// appid(点菜屋为集中管理的微信服务号)
        /// </summary>
        public string AppId { get; set; }

        public string CardName { get; set; }

        public string Memo { get; set; }

        public string CardId { get; set; }

        public string Reason { get; set; }

        public int Status { get; set; }

        public DateTime CreateTime { get; set; }
    }

}
