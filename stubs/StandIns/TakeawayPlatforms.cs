// Stands in for the takeaway relay of the delivery platforms (ele, meituan, ycwm) that TorveTor.Modules.CookbookOrder's
// EleTakeawayService, MeituanTakeawayService and YcWmTakeawayService call, written from those callers:
//   GET /api/api/{platform}/NewOrder?cert=C&cmd=new|cancel|allcanceled   -> one order (or none) as XML
//   GET /api/api/{platform}/Order?cert=C&cmd=accept|confirm|cancel|agreerefund|disagreerefund|
//                                    acceptcancel|acceptallcanceled&id=ORDERNO -> ServerResult XML
// C is the store's "dog" text (GB2312, Base64 with '=' '/' '+' written '-' ')' '('). The orders come
// from its data (a JSON file, or AddOrder in-process); guests' cancellations and refund requests from
// GuestCancels / GuestAsksRefund (or, in the data, RefundWhenConfirmed). It keeps every answer the till gives (Answers).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace StandIns
{
    public sealed class TakeawayPlatforms : HttpStandIn
    {
        public sealed class Line
        {
            public string FoodNo = "", FoodName = "", FoodType = "O", ItemSize = "", TasteDef = "", TasteManual = "";
            public decimal SaleQty = 1, SalePrice;
        }

        public sealed class Pay
        {
            public string PayNo = "", PayCardNo = "", PayRemark = "", OutFlowNo = "";
            public decimal PayAmt;
        }

        public sealed class Order
        {
            /// <summary>ele, meituan or ycwm.</summary>
            public string Platform;
            /// <summary>The store's "dog" text; null: any store.</summary>
            public string Store;
            public string OrderNo;
            public List<Line> Lines = new List<Line>();
            public List<Pay> Pays = new List<Pay>();
            public string CustName = "", CustAddr = "", CustTel = "", CustRemark = "", DeliveryTime = "", MtBillStatus = "";
            public decimal ShippingFee, BoxPrice, BoxNum, Income;
            /// <summary>new, accepted, confirmed (out for delivery), cancelled, refunded.</summary>
            public string State = "new";
            /// <summary>What the guest asks and the store hasn't answered: null, "cancel" or "refund".</summary>
            public string GuestRequest;
            /// <summary>The guest asks for a refund once the store has confirmed (a data file's way of asking later).</summary>
            public bool RefundWhenConfirmed;
        }

        /// <summary>One answer of the till: the command, the order, and whether the platform took it.</summary>
        public sealed class TillAnswer
        {
            public string Platform, Command, OrderNo, Result;
            public bool Accepted;
            public DateTime Time;
        }

        private static readonly string[] Platforms = { "ele", "meituan", "ycwm" };
        private readonly List<Order> orders = new List<Order>();
        private readonly List<TillAnswer> answers = new List<TillAnswer>();

        /// <param name="dataFile">(relative to the program's folder) a JSON array of orders to serve (optional)</param>
        public TakeawayPlatforms(int port, string dataFile = null) : base(port)
        {
            dataFile = dataFile == null ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dataFile);
            if (dataFile != null && File.Exists(dataFile))
            {
                foreach (var order in JsonConvert.DeserializeObject<List<Order>>(File.ReadAllText(dataFile, Encoding.UTF8)))
                {
                    AddOrder(order);
                }
            }
        }

        /// <summary>A guest has placed an order on a platform.</summary>
        public void AddOrder(Order order)
        {
            order.Platform = (order.Platform ?? "").ToLowerInvariant();
            if (!Platforms.Contains(order.Platform) || string.IsNullOrEmpty(order.OrderNo))
            {
                throw new ArgumentException("an order needs a platform (ele, meituan, ycwm) and a number");
            }
            lock (orders)
            {
                if (orders.Any(o => o.Platform == order.Platform && o.OrderNo == order.OrderNo))
                {
                    throw new ArgumentException("order " + order.OrderNo + " exists");
                }
                orders.Add(order);
            }
        }

        /// <summary>The guest cancels the order (it is listed by cmd=cancel until the store answers).</summary>
        public bool GuestCancels(string platform, string orderNo)
        {
            return Ask(platform, orderNo, "cancel");
        }

        /// <summary>The guest asks for the money back (listed by cmd=allcanceled until the store answers).</summary>
        public bool GuestAsksRefund(string platform, string orderNo)
        {
            return Ask(platform, orderNo, "refund");
        }

        private bool Ask(string platform, string orderNo, string request)
        {
            lock (orders)
            {
                var order = orders.FirstOrDefault(o => o.Platform == platform.ToLowerInvariant() && o.OrderNo == orderNo);
                if (order == null || order.State == "cancelled" || order.State == "refunded") return false;
                order.GuestRequest = request;
                return true;
            }
        }

        /// <summary>The state of an order ("new", "accepted", ...), null when unknown.</summary>
        public string StateOf(string platform, string orderNo)
        {
            lock (orders) return orders.FirstOrDefault(o => o.Platform == platform.ToLowerInvariant() && o.OrderNo == orderNo)?.State;
        }

        /// <summary>The till's answers so far, oldest first.</summary>
        public List<TillAnswer> Answers
        {
            get { lock (answers) return answers.ToList(); }
        }

        protected override Reply Answer(string method, string path, string rawQuery, byte[] body, NameValueCollection headers)
        {
            var parts = path.Trim('/').Split('/');
            if (parts.Length != 4 || parts[0] != "api" || parts[1] != "api" || !Platforms.Contains(parts[2].ToLowerInvariant()))
            {
                return NotFound();
            }
            var platform = parts[2].ToLowerInvariant();
            var query = Fields(rawQuery, Encoding.UTF8);
            var store = ReadCert(Field(query, "cert"));
            if (string.IsNullOrEmpty(store))
            {
                return Result(-1, "证书无效");
            }
            var cmd = Field(query, "cmd").ToLowerInvariant();
            lock (orders)
            {
                var mine = orders.Where(o => o.Platform == platform && (o.Store == null || o.Store == store)).ToList();
                if (parts[3].Equals("NewOrder", StringComparison.OrdinalIgnoreCase))
                {
                    Order next;
                    switch (cmd)
                    {
                        case "new": next = mine.FirstOrDefault(o => o.State == "new"); break;
                        case "cancel": next = mine.FirstOrDefault(o => o.GuestRequest == "cancel"); break;
                        case "allcanceled": next = mine.FirstOrDefault(o => o.GuestRequest == "refund"); break;
                        default: return Result(-1, "未知命令:" + cmd);
                    }
                    return next == null ? Result(0, "没有订单") : Xml(OrderXml(next));
                }
                if (parts[3].Equals("Order", StringComparison.OrdinalIgnoreCase))
                {
                    var orderNo = Field(query, "id");
                    var order = mine.FirstOrDefault(o => o.OrderNo == orderNo);
                    var error = order == null ? "订单不存在" : Apply(order, cmd);
                    lock (answers)
                    {
                        answers.Add(new TillAnswer { Platform = platform, Command = cmd, OrderNo = orderNo, Accepted = error == null, Result = error ?? order.State, Time = DateTime.Now });
                    }
                    return error == null ? Result(0, "操作成功") : Result(-1, error);
                }
                return NotFound();
            }
        }

        /// <summary>Carries out the store's answer; null when done, else why not.</summary>
        private static string Apply(Order order, string cmd)
        {
            switch (cmd)
            {
                case "accept":
                    if (order.State != "new") return "订单不是新订单";
                    order.State = "accepted";
                    return null;
                case "confirm":
                    if (order.State != "accepted") return "订单未接单";
                    order.State = "confirmed";
                    if (order.RefundWhenConfirmed) order.GuestRequest = "refund";
                    return null;
                case "cancel":
                    if (order.State != "new" && order.State != "accepted") return "订单不能取消";
                    order.State = "cancelled";
                    order.GuestRequest = null;
                    return null;
                case "acceptcancel":
                case "acceptallcanceled":
                    if (order.GuestRequest == null) return "顾客没有取消订单";
                    order.State = "cancelled";
                    order.GuestRequest = null;
                    return null;
                case "agreerefund":
                    if (order.GuestRequest != "refund") return "顾客没有申请退款";
                    order.State = "refunded";
                    order.GuestRequest = null;
                    return null;
                case "disagreerefund":
                    if (order.GuestRequest != "refund") return "顾客没有申请退款";
                    order.GuestRequest = null;
                    return null;
                default:
                    return "未知命令:" + cmd;
            }
        }

        private static Reply Result(int code, string message)
        {
            return Xml(new XElement("ServerResult", new XElement("ReturnCode", code), new XElement("ReturnMsg", message)));
        }

        private static string Money(decimal value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        private static XElement OrderXml(Order o)
        {
            return new XElement("ServerResult",
                new XElement("ReturnCode", 0),
                new XElement("ReturnValue", o.OrderNo),
                new XElement("ReturnMsg", ""),
                new XElement("OrderDetail", o.Lines.Select((l, i) => new XElement("Data",
                    new XAttribute("ItemSeq", i + 1), new XAttribute("foodNo", l.FoodNo), new XAttribute("foodName", l.FoodName),
                    new XAttribute("FoodType", l.FoodType), new XAttribute("ItemSize", l.ItemSize), new XAttribute("SaleQty", Money(l.SaleQty)),
                    new XAttribute("SalePrice", Money(l.SalePrice)), new XAttribute("TasteDef", l.TasteDef), new XAttribute("TasteManual", l.TasteManual)))),
                new XElement("OrderPay", o.Pays.Select(p => new XElement("Data",
                    new XAttribute("PayNo", p.PayNo), new XAttribute("PayAmt", Money(p.PayAmt)), new XAttribute("PayCardNo", p.PayCardNo),
                    new XAttribute("PayReamrk", p.PayRemark), new XAttribute("OutFlowNo", p.OutFlowNo)))),
                new XElement("CustName", o.CustName),
                new XElement("CustAddr", o.CustAddr),
                new XElement("CustRemark", o.CustRemark),
                new XElement("CustTel", o.CustTel),
                new XElement("ShippingFee", Money(o.ShippingFee)),
                new XElement("BoxPrice", Money(o.BoxPrice)),
                new XElement("BoxNum", Money(o.BoxNum)),
                new XElement("Income", Money(o.Income)),
                new XElement("DeliveryTime", o.DeliveryTime),
                new XElement("MtBillStatus", o.MtBillStatus));
        }
    }
}
