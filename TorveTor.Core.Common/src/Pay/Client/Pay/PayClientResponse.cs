/*
 * Maps an XML payment-gateway reply with root element Pospay onto objects through XmlSerializer: a
 * result code, a result message and a nested ResultVal block of trade details. Most string fields
 * in ResultVal keep a nullable backing field but read back as an empty string, so callers such as
 * NeedClientCheck can call string methods without null checks. NeedClientCheck combines the outer
 * code with two inner values to flag replies that still need a client-side check.
 */
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Client.Pay
{
    /// <summary>
    /// Namespace is empty, so the root element must be an unqualified Pospay, and IsNullable false
    /// means no xsi:nil root is accepted.
    /// </summary>
    [XmlRoot("Pospay", Namespace = "", IsNullable = false)]
    public class PayClientResponse
    {
        [XmlElement("ResultCode")]
        public int ResultCode { get; set; }
        [XmlElement("ResultMsg")]
        public string ResultMsg { get; set; }
        [XmlElement("ResultVal")]
        public PayClientResponseVal ResultVal { get; set; }

        /// <summary>
        /// Computed only and marked XmlIgnore, so it is never written or read as XML.
        /// </summary>
        [XmlIgnore]
        public bool NeedClientCheck
        {
            get
            {
                // All four tests must hold: code 1, a ResultVal present, FundChange equal to n in
                // any case, and IsPaySuccess false. For example code 1 with Fund_change "N" and
                // IsPaySuccess false gives true; code 1 with a missing ResultVal gives false.
                if (ResultCode == 1 && ResultVal != null
                    && ResultVal.FundChange.ToLower() == "n" && !ResultVal.IsPaySuccess)
                {
                    return true;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Trade details inside ResultVal; a missing element leaves its backing field null, which the
    /// matching getter turns into an empty string.
    /// </summary>
    public class PayClientResponseVal
    {
        /// <summary>
        /// This null-to-empty getter pattern repeats for every backing-field property below, so
        /// reading never yields null even though the field can hold null.
        /// </summary>
        private string clientTradeNo;
        [XmlElement("ClientTradeNo")]
        public string ClientTradeNo
        {
            get
            {
                if (clientTradeNo != null)
                {
                    return clientTradeNo;
                }
                else
                {
                    return "";
                }
            }
            set { clientTradeNo = value; }
        }
        private string outTradeNo;
        [XmlElement("Out_trade_no")]
        public string OutTradeNo
        {
            get
            {
                if (outTradeNo != null)
                {
                    return outTradeNo;
                }
                else
                {
                    return "";
                }
            }
            set { outTradeNo = value; }
        }

        private string tradeNo;
        [XmlElement("Trade_no")]
        public string TradeNo
        {
            get
            {
                if (tradeNo != null)
                {
                    return tradeNo;
                }
                else
                {
                    return "";
                }
            }
            set { tradeNo = value; }
        }

        /// <summary>
        /// XmlSerializer does not fill this flag, so after deserialization it stays false until
        /// some code assigns it; NeedClientCheck reads this value, not the raw element.
        /// </summary>
        [XmlIgnore]
        public bool IsPaySuccess { get; set; }
        /// <summary>
        /// Holds the IsPaySuccess element exactly as text, with no conversion to bool and no
        /// null-to-empty handling.
        /// </summary>
        [XmlElement("IsPaySuccess")]
        public string IsPaySuccessXmlRaw { get; set; }
        private string message;
        [XmlElement("Message")]
        public string Message
        {
            get
            {
                if (message != null)
                {
                    return message;
                }
                else
                {
                    return "";
                }
            }
            set { message = value; }
        }
        private string picUrl;
        [XmlElement("Pic_url")]
        public string PicUrl
        {
            get
            {
                if (picUrl != null)
                {
                    return picUrl;
                }
                else
                {
                    return "";
                }
            }
            set { picUrl = value; }
        }
        private string qrCode;
        [XmlElement("Qr_code")]
        public string QrCode
        {
            get
            {
                if (qrCode != null)
                {
                    return qrCode;
                }
                else
                {
                    return "";
                }
            }
            set { qrCode = value; }
        }
        private string smallPicUrl;
        [XmlElement("Small_pic_url")]
        public string SmallPicUrl
        {
            get
            {
                if (smallPicUrl != null)
                {
                    return smallPicUrl;
                }
                else
                {
                    return "";
                }
            }
            set { smallPicUrl = value; }
        }
        /// <summary>
        /// Compared case-insensitively against n by NeedClientCheck; an absent element reads as
        /// empty and so never matches.
        /// </summary>
        private string fundChange;
        [XmlElement("Fund_change")]
        public string FundChange
        {
            get
            {
                if (fundChange != null)
                {
                    return fundChange;
                }
                else
                {
                    return "";
                }
            }
            set { fundChange = value; }
        }
        /// <summary>
        /// Amounts such as this one and ReceiptAmount are kept as text, so no numeric parsing or
        /// rounding happens here.
        /// </summary>
        private string totalFee;
        [XmlElement("Total_fee")]
        public string TotalFee
        {
            get
            {
                if (totalFee != null)
                {
                    return totalFee;
                }
                else
                {
                    return "";
                }
            }
            set { totalFee = value; }
        }

        /// <summary>
        /// Has no XmlElement attribute but is a public read-write property, so XmlSerializer maps
        /// it to an element named MpWxpayData; unlike the fields above it can return null.
        /// </summary>
        public string MpWxpayData
        {
            get;
            set;
        }

        private string receiptAmount;
        [XmlElement("Receipt_Amount")]
        public string ReceiptAmount
        {
            get
            {
                if (receiptAmount != null)
                {
                    return receiptAmount;
                }
                else
                {
                    return "";
                }
            }
            set { receiptAmount = value; }
        }

        /// <summary>
        /// Plain auto-property that can return null, unlike ClientTradeNo; XmlSerializer maps it to
        /// an element named RawClientTradeNo.
        /// </summary>
        public string RawClientTradeNo
        {
            get;
            set;
        }
    }
}
