/*
 * Property bag linking an OpenId to a TAccount, user id and password, with bind time and remark;
 * no behaviour.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary> 平台微信绑定关系表
    /// </summary>
    public class MasterTsWxBindInfo
    {
        public int TId { get; set; }
        public string OpenId { get; set; }
        public int TAccount { get; set; }
        public string UserId { get; set; }
        public string UserPass { get; set; }
        public DateTime BindTime { get; set; }
        public string Remark { get; set; }
    }
}
