/*
 * Carries the amounts for one table's bill as strings and derives two payment flags from them with
 * float.Parse. The constructor sets five of the amounts to "0", so an object the parser returns
 * without reading any XML answers CanPay true and CanLeave false. Once parsed, absent attributes
 * become empty strings instead.
 */
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Client.PosServer.Entity
{
    public class ClientDeskPaymentInfo
    {
        public string SubAmt { get; set; }

        public string DiscAmt { get; set; }

        public string SmallAmt { get; set; }

        public string ShouldAmt { get; set; }

        public string PosFlowNo { get; set; }

        public string HavePaidAmt { get; set; }

        public string MbDiscAmt { get; set; }

        public string ServiceAmt { get; set; }

        public string ClientCheckPay { get; set; }

        public ClientDeskPaymentInfo()
        {
            SubAmt = "0";
            DiscAmt = "0";
            SmallAmt = "0";
            ShouldAmt = "0";
            HavePaidAmt = "0";
        }

        /// <summary>
        /// True when nothing has been paid, meaning HavePaidAmt is null, blank, or parses to zero,
        /// such as "0.00". Any nonzero value, or one float.Parse rejects, gives false.
        /// </summary>
        public bool CanPay
        {
            get
            {
                if(HavePaidAmt.IsNullOrTrimEmpty())
                {
                    return true;
                }

                try
                {
                    if (float.Parse(HavePaidAmt) == 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True only when nothing is still owed but the bill is not empty. For example, SubAmt "58"
        /// with ShouldAmt "0" gives true. SubAmt "0" gives false, and a null, empty or unparsable
        /// value makes float.Parse throw, which also gives false.
        /// </summary>
        public bool CanLeave
        {
            get
            {
                try
                {
                    if (float.Parse(ShouldAmt) == 0 && float.Parse(SubAmt) != 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
        }
    }
}
