/*
 * Flat set of string settings describing a membership card type: enable flag, default category,
 * names, phone, colour style, notice, background and logo URLs, description, privileges and a
 * creation marker.
 */
using CL.CommonTool;
using CL.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Model.DradaRo.SaasMc
{
    public class WxMpCardTypeSettingInfo
    {
        /// <summary>
        /// A string rather than a bool, so callers decide how the enabled value is encoded.
        /// </summary>
        public string WxMbEnabled { get; set; }

        public string WxMbDefaultCatId { get; set; }

        public string WxMbCardName { get; set; }

        public string WxMbBrandName { get; set; }

        public string WxMbCardStoreTel { get; set; }

        public string WxMbCardColorStyle { get; set; }

        public string WxMbCardUseNotice { get; set; }

        public string WxMbCardBgUrl { get; set; }

        public string WxMbCardLogoUrl { get; set; }

        public string WxMbCardDescription { get; set; }

        public string WxMbCardPrerogative { get; set; }

        public string WxMbCardRecCreated { get; set; }
    }
}
