/*
 * Groups member info, card and type into one object, with JsonProperty fixing the JSON keys
 * mbInfo, mbCard and mbType.
 */
using Newtonsoft.Json;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class MbInfoData
    {
        [JsonProperty("mbInfo")]
        public PosMbInfo MbInfo { get; set; }

        [JsonProperty("mbCard")]
        public MbCard MbCard { get; set; }

        [JsonProperty("mbType")]
        public MbType MbType { get; set; }
    }
}
