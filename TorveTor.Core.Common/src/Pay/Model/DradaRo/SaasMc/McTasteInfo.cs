/*
 * Carries one taste option's number, category, name, amount, style strings and quantity, and can
 * copy itself or render itself as an order-pack token.
 */
using CL.CommonTool;
using CL.CommonTool.Extension;
using TorveTor.Core.Common.Pay;
using TorveTor.Core.Common.Pay.Model.DradaRo;
using TorveTor.Core.Common.Pay.Model.DradaRo.SaasMc;

namespace TorveTor.Core.Common.Pay.Model.DradaRo.SaasMc
{
    public class McTasteInfo
    {
        public string TasteNo { get; set; }

        public string TasteCatNo { get; set; }

        public string TasteCatName { get; set; }

        public string TasteName { get; set; }

        public decimal ReasonAmt { get; set; }

        public string AmtStyle { get; set; }

        public string QtyStyle { get; set; }

        /// <summary>
        /// 操作数量
        /// </summary>
        public decimal TasteQty { get; set; }

        /// <summary>
        /// Copies every property from the argument, not from this instance, so the receiver's own
        /// values never affect the result; a null argument throws NullReferenceException.
        /// </summary>
        public McTasteInfo CloneTasteInfo(McTasteInfo info)
        {
            return new McTasteInfo()
            {
                TasteNo = info.TasteNo,
                TasteCatNo = info.TasteCatNo,
                TasteCatName = info.TasteCatName,
                TasteName = info.TasteName,
                ReasonAmt = info.ReasonAmt,
                AmtStyle = info.AmtStyle,
                QtyStyle = info.QtyStyle,
                TasteQty = info.TasteQty
            };
        }

        /// <summary>
        /// A custom taste becomes its name, a pipe, then the amount in current-culture form, e.g.
        /// TasteName "Hot" with ReasonAmt 2.50 gives "Hot|2.50"; otherwise only TasteNo is sent.
        /// </summary>
        public string GenTasteFormatForSendingOrderPack(bool isCustomeTaste)
        {
            if (isCustomeTaste)
            {
                return this.TasteName + "|" + this.ReasonAmt.ToString();
            }
            else
            {
                return this.TasteNo;
            }
        }

    }
}
