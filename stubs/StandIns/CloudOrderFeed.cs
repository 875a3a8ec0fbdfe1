// Stands in for the cloud server that keeps the orders guests place from their phones at a table
// (SaasClientHandler.ashx), written from its callers: TorveTor.Modules.ThirdAssistant WxOrderSendService.WxOrderNotify reads the
// unconfirmed orders, TorveTor.Events FormEvents ConfirmOrder / CanelNotConfirmOrder / DelNotConfirmOrder confirm
// or drop them. All are POSTs with the fields in the query:
//   act=GetUnConfirmOrder&mode=0&t=CERT(dog)                       -> <Orders><Desk DeskNo=..><Data TId=.. .../></Desk></Orders>
//   act=SubmitDeskOrder&mode=0&t=CERT(dog\tdesk)&ids=1-2&uid=&upwd=&deskNo=&dpwd=   -> "1", else why not
//   act=DeleteDeskOrder&mode=0&t=CERT(dog\tdesk)&ids=1-2         -> "1", else why not
// CERT is GB2312 text in Base64 with '=' '/' '+' written '-' ')' '('. Guests' orders come from its data
// (a JSON file, or AddOrder in-process).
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
    public sealed class CloudOrderFeed : HttpStandIn
    {
        /// <summary>One dish a guest ordered at a table.</summary>
        public sealed class Line
        {
            public int TId;
            /// <summary>The store's "dog" text.</summary>
            public string Store;
            public string DeskNo;
            public string FoodNo = "", FoodName = "", CustomerName = "";
            public decimal SaleQty = 1, SalePrice;
            /// <summary>unconfirmed, confirmed or deleted.</summary>
            public string State = "unconfirmed";
            /// <summary>The cashier who confirmed it.</summary>
            public string ConfirmedBy;
            public DateTime Created = DateTime.Now;
        }

        private readonly List<Line> lines = new List<Line>();
        private int lastTId;

        /// <param name="dataFile">(relative to the program's folder) a JSON array of lines to serve (optional)</param>
        public CloudOrderFeed(int port, string dataFile = null) : base(port)
        {
            dataFile = dataFile == null ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dataFile);
            if (dataFile != null && File.Exists(dataFile))
            {
                foreach (var g in JsonConvert.DeserializeObject<List<Line>>(File.ReadAllText(dataFile, Encoding.UTF8)).GroupBy(l => new { l.Store, l.DeskNo }))
                {
                    AddOrder(g.Key.Store, g.Key.DeskNo, g.ToArray());
                }
            }
        }

        /// <summary>A guest orders these dishes at a table of a store; returns their numbers (TId).</summary>
        public List<int> AddOrder(string store, string deskNo, params Line[] dishes)
        {
            lock (lines)
            {
                foreach (var line in dishes)
                {
                    line.TId = ++lastTId;
                    line.Store = store;
                    line.DeskNo = deskNo;
                    line.State = "unconfirmed";
                    lines.Add(line);
                }
                return dishes.Select(l => l.TId).ToList();
            }
        }

        /// <summary>unconfirmed, confirmed or deleted; null when unknown.</summary>
        public string StateOf(int tid)
        {
            lock (lines) return lines.FirstOrDefault(l => l.TId == tid)?.State;
        }

        /// <summary>The lines of a table still waiting for the store.</summary>
        public List<Line> Unconfirmed(string store, string deskNo)
        {
            lock (lines) return lines.Where(l => l.Store == store && l.DeskNo == deskNo && l.State == "unconfirmed").ToList();
        }

        protected override Reply Answer(string method, string path, string rawQuery, byte[] body, NameValueCollection headers)
        {
            if (!path.Equals("/handler/SaasClientHandler.ashx", StringComparison.OrdinalIgnoreCase))
            {
                return NotFound();
            }
            var query = Fields(rawQuery, Encoding.UTF8);
            var cert = ReadCert(Field(query, "t"));
            switch (Field(query, "act"))
            {
                case "GetUnConfirmOrder":
                    return cert == null ? Text("证书无效", Encoding.UTF8, "text/plain") : Xml(Waiting(cert));
                case "SubmitDeskOrder":
                    if (Field(query, "uid").Length == 0 || Field(query, "upwd").Length == 0)
                    {
                        return Text("收银员未登录", Encoding.UTF8, "text/plain");
                    }
                    return Settle(cert, Field(query, "ids"), Field(query, "deskNo"), "confirmed", Field(query, "uid"));
                case "DeleteDeskOrder":
                    return Settle(cert, Field(query, "ids"), null, "deleted", null);
                default:
                    return Text("未知操作", Encoding.UTF8, "text/plain");
            }
        }

        private XElement Waiting(string store)
        {
            lock (lines)
            {
                return new XElement("Orders", lines.Where(l => l.Store == store && l.State == "unconfirmed").GroupBy(l => l.DeskNo)
                    .Select(desk => new XElement("Desk", new XAttribute("DeskNo", desk.Key), desk.Select(l => new XElement("Data",
                        new XAttribute("TId", l.TId), new XAttribute("DogNo", store), new XAttribute("FlowNo", ""),
                        new XAttribute("CustomerName", l.CustomerName), new XAttribute("Avatar", ""),
                        new XAttribute("FoodNo", l.FoodNo), new XAttribute("FoodName", l.FoodName),
                        new XAttribute("SaleQty", l.SaleQty.ToString("0.##", CultureInfo.InvariantCulture)),
                        new XAttribute("SalePrice", l.SalePrice.ToString("0.##", CultureInfo.InvariantCulture)),
                        new XAttribute("ContentHash", ""), new XAttribute("CreateTime", l.Created.ToString("yyyy-MM-dd HH:mm:ss")))))));
            }
        }

        /// <summary>
        /// Confirms or drops the lines "ids" (numbers joined by '-') of the table the certificate names
        /// ("dog\tdesk"); all or nothing. "1" when done.
        /// </summary>
        private Reply Settle(string cert, string ids, string deskNo, string state, string user)
        {
            var tab = cert == null ? -1 : cert.LastIndexOf('\t');
            if (tab < 0)
            {
                return Text("证书无效", Encoding.UTF8, "text/plain");
            }
            string store = cert.Substring(0, tab), desk = cert.Substring(tab + 1);
            if (deskNo != null && deskNo != desk)
            {
                return Text("桌台不符", Encoding.UTF8, "text/plain");
            }
            var numbers = new List<int>();
            foreach (var id in ids.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int n;
                if (!int.TryParse(id, out n)) return Text("订单号无效:" + id, Encoding.UTF8, "text/plain");
                numbers.Add(n);
            }
            lock (lines)
            {
                var found = lines.Where(l => numbers.Contains(l.TId) && l.Store == store && l.DeskNo == desk).ToList();
                if (found.Count != numbers.Distinct().Count())
                {
                    return Text("订单不存在", Encoding.UTF8, "text/plain");
                }
                if (found.Any(l => l.State != "unconfirmed"))
                {
                    return Text("订单已处理", Encoding.UTF8, "text/plain");
                }
                foreach (var line in found)
                {
                    line.State = state;
                    line.ConfirmedBy = user;
                }
            }
            return Text("1", Encoding.UTF8, "text/plain");
        }
    }
}
