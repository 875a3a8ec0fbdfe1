// Stands in for the pay master server (RouteHandler.ashx, which names the pay host of an account) and the
// scan-code pay gateway (/pay/*.ashx) that TorveTor.Core.Common PayClientRouter, MasterSvrClient and PayClient talk to.
// Written from those callers: form posts with an ActionCmd and an MD5 signature, JSON answers (the till
// sends no "xml" argument, which would ask for XML ones).
// No money moves here: every payment stays unpaid; only MarkPaid, called by a test in the same process,
// makes one paid.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace StandIns
{
    public sealed class PayGateway : HttpStandIn
    {
        /// <summary>One payment the gateway was asked to take.</summary>
        public sealed class Payment
        {
            public string Handler;        // Alipay, WxNativePay, DuolabaoPay, Saobei, Leshua, TianQue
            public string DogNo;          // "account-warehouse"
            public string ClientTradeNo;  // the till's number (cuid)
            public string OutTradeNo;     // the gateway's number
            public string DynamicId;      // the guest's payment code
            public string Subject;
            public decimal Total;
            public bool Paid;
            public decimal Refunded;
            public DateTime Created;

            internal Payment Copy() { return (Payment)MemberwiseClone(); }
        }

        private static readonly string[] Handlers = { "Alipay", "WxNativePay", "DuolabaoPay", "Saobei", "Leshua", "TianQue" };
        private readonly string signKey;
        private readonly List<Payment> payments = new List<Payment>();
        private int lastNumber;

        /// <param name="signKey">the key both sides sign with (the till's PayClient uses "YOUR_SIGN_KEY")</param>
        public PayGateway(int port, string signKey = "YOUR_SIGN_KEY") : base(port)
        {
            this.signKey = signKey;
        }

        /// <summary>The payments asked for so far, oldest first (copies).</summary>
        public List<Payment> Payments
        {
            get { lock (payments) return payments.Select(p => p.Copy()).ToList(); }
        }

        /// <summary>
        /// The guest has paid: for a test only, in-process. False when no payment has that number
        /// (the till's clientTradeNo or the gateway's outTradeNo).
        /// </summary>
        public bool MarkPaid(string tradeNo)
        {
            lock (payments)
            {
                var payment = Find(tradeNo, tradeNo);
                if (payment == null) return false;
                payment.Paid = true;
                return true;
            }
        }

        protected override Reply Answer(string method, string path, string rawQuery, byte[] body, NameValueCollection headers)
        {
            var form = Fields(Encoding.UTF8.GetString(body), Encoding.UTF8);
            if (path.Equals("/handler/RouteHandler.ashx", StringComparison.OrdinalIgnoreCase))
            {
                return Route(form);
            }
            var handler = Handlers.FirstOrDefault(h => path.Equals("/pay/" + h + ".ashx", StringComparison.OrdinalIgnoreCase));
            if (handler == null || method != "POST")
            {
                return NotFound();
            }
            string cmd;
            form.TryGetValue("ActionCmd", out cmd);
            switch ((cmd ?? "").ToLowerInvariant())
            {
                case "barcode":
                    return Signed(form, new[] { "dogNo", "dynamicId", "subject", "total", "body", "member", "cuid" }) ?? BarCode(handler, form);
                case "query2":
                case "query3":
                    return Signed(form, new[] { "dogNo", "out", "cuidold", "cuid" }) ?? Query(form);
                case "refund2":
                    return Signed(form, new[] { "dogNo", "out", "cuid", "cuidold", "amount", "reason" }) ?? Refund(form);
                default:
                    return Failed("不支持的操作:" + cmd);
            }
        }

        /// <summary>The master server: the pay host of an account is this gateway.</summary>
        private Reply Route(Dictionary<string, string> form)
        {
            string act, account;
            form.TryGetValue("act", out act);
            form.TryGetValue("tAccount", out account);
            int number;
            if (act != "get-saas-pay-config-domain-name")
            {
                return Json(new { IsDefaultBizSuccess = false, Message = "未知操作", Data = (string)null });
            }
            if (!int.TryParse(account, out number) || number <= 0)
            {
                return Json(new { IsDefaultBizSuccess = false, Message = "商户号无效", Data = (string)null });
            }
            return Json(new { IsDefaultBizSuccess = true, Message = "", Data = "127.0.0.1:" + Port });
        }

        /// <summary>Null when the signature is right, else the failed answer.</summary>
        private Reply Signed(Dictionary<string, string> form, string[] signedFields)
        {
            var values = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (var name in signedFields)
            {
                string value;
                form.TryGetValue(name, out value);
                values[name] = value ?? "";
            }
            var link = string.Join("&", values.Select(v => v.Key + "=" + v.Value)).ToLower() + "&key=" + signKey;
            string sign;
            form.TryGetValue("sign", out sign);
            return string.Equals(sign, Md5(link), StringComparison.OrdinalIgnoreCase) ? null : Failed("签名错误");
        }

        private Reply BarCode(string handler, Dictionary<string, string> form)
        {
            decimal total;
            if (!decimal.TryParse(Field(form, "total"), NumberStyles.Number, CultureInfo.InvariantCulture, out total) || total <= 0)
            {
                return Failed("金额无效");
            }
            if (string.IsNullOrEmpty(Field(form, "dynamicId")) || string.IsNullOrEmpty(Field(form, "cuid")))
            {
                return Failed("付款码或交易号为空");
            }
            lock (payments)
            {
                var payment = Find(Field(form, "cuid"), null);
                if (payment == null)
                {
                    payment = new Payment
                    {
                        Handler = handler,
                        DogNo = Field(form, "dogNo"),
                        ClientTradeNo = Field(form, "cuid"),
                        OutTradeNo = "T" + DateTime.Now.ToString("yyyyMMdd") + (++lastNumber).ToString("D6"),
                        DynamicId = Field(form, "dynamicId"),
                        Subject = Field(form, "subject"),
                        Total = total,
                        Created = DateTime.Now,
                    };
                    payments.Add(payment);
                }
                return Answer(payment, payment.Paid ? "支付成功" : "等待用户付款");
            }
        }

        private Reply Query(Dictionary<string, string> form)
        {
            lock (payments)
            {
                var payment = Find(Field(form, "cuidold"), Field(form, "out"));
                if (payment == null || payment.DogNo != Field(form, "dogNo"))
                {
                    return Failed("订单不存在");
                }
                return payment.Paid ? Answer(payment, "支付成功") : Failed("订单未支付");
            }
        }

        private Reply Refund(Dictionary<string, string> form)
        {
            decimal amount;
            lock (payments)
            {
                var payment = Find(Field(form, "cuidold"), Field(form, "out"));
                if (payment == null || payment.DogNo != Field(form, "dogNo"))
                {
                    return Failed("订单不存在");
                }
                if (!payment.Paid)
                {
                    return Failed("订单未支付");
                }
                if (!decimal.TryParse(Field(form, "amount"), NumberStyles.Number, CultureInfo.InvariantCulture, out amount) || amount <= 0 || payment.Refunded + amount > payment.Total)
                {
                    return Failed("退款金额无效");
                }
                payment.Refunded += amount;
                return Answer(payment, "退款成功");
            }
        }

        private Payment Find(string clientTradeNo, string outTradeNo)
        {
            return payments.FirstOrDefault(p => (!string.IsNullOrEmpty(clientTradeNo) && p.ClientTradeNo == clientTradeNo)
                || (!string.IsNullOrEmpty(outTradeNo) && p.OutTradeNo == outTradeNo));
        }

        /// <summary>ResultCode 1: the call went through; IsPaySuccess says whether the guest has paid.</summary>
        private static Reply Answer(Payment payment, string message)
        {
            return Json(new
            {
                ResultCode = 1,
                ResultMsg = message,
                ResultVal = new
                {
                    ClientTradeNo = payment.ClientTradeNo,
                    OutTradeNo = payment.OutTradeNo,
                    TradeNo = payment.OutTradeNo,
                    IsPaySuccess = payment.Paid,
                    Message = message,
                    FundChange = payment.Paid ? "y" : "n",
                    TotalFee = payment.Total.ToString("0.00"),
                    ReceiptAmount = payment.Paid ? payment.Total.ToString("0.00") : "0.00",
                },
            });
        }

        /// <summary>ResultCode 0: the gateway's failure.</summary>
        private static Reply Failed(string message)
        {
            return Json(new { ResultCode = 0, ResultMsg = message });
        }

        internal static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
