/*
 * Carries an authorization token's open id, app id and expiry time, which Json.NET reads and
 * writes under the short keys oid, aid and exp.
 */
using System;
using Newtonsoft.Json;

namespace TorveTor.Core.Common.Pay.Model.DradaRo.SaasMc
{
    /// <summary>
    /// Mp授权Token
    /// </summary>
    public class McMpToken
    {
        [JsonProperty("oid")]
        public string OpenId { get; set; }
        [JsonProperty("aid")]
        public string AppId { get; set; }
        [JsonProperty("exp")]
        public DateTime ExpireTime { get; set; }
    }
}
