// Stands in for the head-office server (appSettings "ServiceUrl") that TorveTor.Modules.DataSync calls
// through TorveTor.IModuleServices.DataSync's ServiceStatic, written from those callers:
//   POST /api/Authorization/VerifyOem   AuthorizedUser -> ServiceResult<OemVerify {Token, ProductName}>
//   POST /api/PosDef/BindPosDef         PosBindDef     -> ServiceResult<PosDefResult {SecurityId, accDate, ...}>
//        (UserPass is upper MD5(Account + lower(UserID) + password); both are checked against the store's users)
//   GET  /api/Crud/GetDowTable?tableName=&pageSize=&lastId=[&pos=]  -> ServiceResult<Package {Id, LastId, Data}>:
//        the table's rows with TId > lastId in TId order (tbl_warehouse: the store's one row)
//   uploads (POST): UpPayRecord/UpPayRecord, TranPay/AddTranLog, Shift/upShift, MbInfo/UpCardFlow, UpMbInfoLog,
//        AddMbInfo, UpMbCard, AddMbCard, MbUp, MbTranFlow, PosInfo/MoPosInfo, WareHouse/EditScInfoByPName
//   members and coupons: GET MbInfo/GetMbInfoById?Tid=, Coupons/GetCouponsListByMbNo?mbNo=&UsedState=,
//        Coupons/CouponsCancel?cpBarcode=&tranFlowNo=&checkDev=[&isRtn=true]
//   waiter tasks: GET WaiterTmp/GetWaiterTasks?isClient=false, POST WaiterTmp/UpdateWaiterTaskStatus {Ids},
//        POST WaiterTmp/AddClientTask PosTask; the waiter app's side: POST WaiterTmp/AddWaiterTask PosTask
//   GET /pic/...: the dish pictures of tbl_foodPicDef (PicPath)
// Every call but the first two carries the token from VerifyOem as a raw "Authorization" header; an unknown or
// expired token is answered (HTTP 200) with ErrorCode 401. Answers are ServiceResult JSON: IsSucceed, Message,
// ErrorCode, Entity. It keeps one store's data as JSON files in its data folder (data/headoffice: a file per
// table, an array of rows as head office names their fields) and writes what it is sent back to them.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIns
{
    public sealed class HeadOffice : HttpStandIn
    {
        /// <summary>The tables a terminal downloads through Crud/GetDowTable.</summary>
        public static readonly string[] DownloadTables =
        {
            "tbl_warehouse", "tbl_users", "pos_roomInfo", "pos_deskcat", "pos_deskInfo", "pos_tranflowhd", "pos_tranpayhd",
            "tbl_foodinfo", "tbl_foodbcat", "tbl_foodscat", "tbl_unit", "tbl_fooditemsize", "tbl_foodtaste", "tbl_tasteReason",
            "tbl_tasteReasonCat", "pos_mbInfo", "pos_mbtype", "pos_mbCard", "tbl_soludetail", "tbl_payment", "tbl_foodPicDef",
            "tbl_codeInfo", "tbl_posBill", "tbl_kitprtinfo", "ts_scInfo", "pm_spprice", "tbl_foodSuit", "tbl_foodsuitExt",
            "ts_posinfo", "ts_groups", "ts_sysinfo", "pos_mbCardFlow", "pos_mbInfo_log", "pos_tranflow", "pos_tranpay",
        };

        private sealed class Session
        {
            public int Account;
            public string Warehouse;
            public string UserId;
            public DateTime Expires;
        }

        private readonly object sync = new object();
        private readonly Dictionary<string, JArray> tables = new Dictionary<string, JArray>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();

        /// <summary>How long a token from VerifyOem is accepted.</summary>
        public TimeSpan TokenLifetime { get; set; } = TimeSpan.FromHours(2);

        /// <summary>The folder with the store's files.</summary>
        public string DataFolder { get; }

        /// <param name="dataFolder">the store's files; default data/headoffice next to the program</param>
        public HeadOffice(int port, string dataFolder = null) : base(port)
        {
            DataFolder = dataFolder ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "headoffice");
        }

        /// <summary>A copy of a table's rows.</summary>
        public List<JObject> Rows(string table)
        {
            lock (sync) return Table(table).Select(r => (JObject)r.DeepClone()).ToList();
        }

        /// <summary>Adds a row under the table's next TId, which it returns.</summary>
        public int Add(string table, JObject row)
        {
            lock (sync)
            {
                var rows = Table(table);
                var tid = rows.Count == 0 ? 1 : rows.Max(r => Int(r, "TId")) + 1;
                row = (JObject)row.DeepClone();
                Set(row, "TId", tid);
                rows.Add(row);
                Save(table);
                return tid;
            }
        }

        /// <summary>
        /// A waiter's task, as the waiter app hands it to head office (the terminal fetches it through GetWaiterTasks):
        /// TAccount, WarehouseId, DeskNo, BizCode, TaskData (the JSON of the task's data). Returns its TId.
        /// </summary>
        public int AddWaiterTask(JObject task)
        {
            task = (JObject)task.DeepClone();
            Set(task, "Status", 0);
            Set(task, "IsClient", false);
            if (task.GetValue("CreateTime", StringComparison.OrdinalIgnoreCase) == null) Set(task, "CreateTime", DateTime.Now);
            return Add("pos_task", task);
        }

        protected override Reply Answer(string method, string path, string rawQuery, byte[] body, NameValueCollection headers)
        {
            Reply reply;
            try
            {
                if (path.StartsWith("/pic/", StringComparison.OrdinalIgnoreCase))
                {
                    var file = Picture(path);
                    reply = file == null ? NotFound() : new Reply
                    {
                        ContentType = "image/" + Path.GetExtension(file).TrimStart('.').ToLowerInvariant().Replace("jpg", "jpeg"),
                        Body = File.ReadAllBytes(file),
                    };
                }
                else
                {
                    string text;
                    using (var reader = new StreamReader(new MemoryStream(body), Encoding.UTF8))
                        text = reader.ReadToEnd();
                    var query = Fields(rawQuery, Encoding.UTF8);
                    var answer = Answer(path.TrimEnd('/').ToLowerInvariant(), q => Field(query, q), text, headers["Authorization"]);
                    reply = Json(answer ?? Result(false, "no such call: " + path));
                    if (answer == null) reply.Status = 404;
                }
            }
            catch (Exception ex)
            {
                reply = Json(Result(false, ex.Message));
                reply.Status = 500;
            }
            Console.WriteLine("head office: {0} {1}{2} -> {3}", method, path, rawQuery.Length == 0 ? "" : "?" + rawQuery, reply.Status);
            return reply;
        }

        private object Answer(string path, Func<string, string> query, string body, string token)
        {
            switch (path)
            {
                case "/api/authorization/verifyoem": return VerifyOem(JObject.Parse(body));
                case "/api/posdef/bindposdef": return BindPosDef(JObject.Parse(body));
            }
            Session session;
            lock (sync)
            {
                if (path == "/api/waitertmp/addwaitertask") return Result(true, "", AddWaiterTask(JObject.Parse(body)));
                if (!sessions.TryGetValue(token ?? "", out session) || session.Expires < DateTime.Now)
                {
                    var refused = Result(false, "token无效或已过期,请重新登录");
                    refused["ErrorCode"] = 401;
                    return refused;
                }
                switch (path)
                {
                    case "/api/crud/getdowtable": return GetDowTable(session, query("tableName"), query("lastId"), query("pageSize"), query("pos"));
                    case "/api/uppayrecord/uppayrecord": return UpPayRecord(session, JArray.Parse(body));
                    case "/api/tranpay/addtranlog": return AddTranLog(session, JArray.Parse(body));
                    case "/api/shift/upshift": return Stored(Upsert("pos_shift", session, JObject.Parse(body), "flowno"));
                    case "/api/mbinfo/upcardflow": return Stored(JArray.Parse(body).Sum(f => Upsert("pos_mbCardFlow", session, (JObject)f, "cardId", "tranFlowNo", "AddType")));
                    case "/api/mbinfo/upmbinfolog": return Stored(JArray.Parse(body).Sum(l => Upsert("pos_mbInfo_log", session, (JObject)l, "mbno", "mbState", "operdate")));
                    case "/api/mbinfo/addmbinfo": return Stored(Upsert("pos_mbInfo", session, JObject.Parse(body), "mbNo"));
                    case "/api/mbinfo/upmbcard": return Stored(Upsert("pos_mbCard", session, JObject.Parse(body), "CardID"));
                    case "/api/mbinfo/addmbcard":
                    case "/api/mbinfo/mbup": return MbCardData(session, JObject.Parse(body));
                    case "/api/mbinfo/mbtranflow": return MbTranFlow(session, JObject.Parse(body));
                    case "/api/posinfo/moposinfo": return Stored(JArray.Parse(body).Sum(p => Upsert("ts_posinfo", session, (JObject)p, "posno", "paraName")));
                    case "/api/warehouse/editscinfobypname": return EditScInfoByPName(session, JObject.Parse(body));
                    case "/api/mbinfo/getmbinfobyid": return GetMbInfoById(session, query("Tid"));
                    case "/api/coupons/getcouponslistbymbno": return GetCoupons(session, query("mbNo"), query("UsedState"));
                    case "/api/coupons/couponscancel": return CouponsCancel(session, query("cpBarcode"), query("tranFlowNo"), query("isRtn") == "true");
                    case "/api/waitertmp/getwaitertasks": return GetWaiterTasks(session, query("isClient") == "true");
                    case "/api/waitertmp/updatewaitertaskstatus": return UpdateWaiterTaskStatus(session, JObject.Parse(body));
                    case "/api/waitertmp/addclienttask": return AddClientTask(session, JObject.Parse(body));
                }
            }
            return null;
        }

        #region sign-in and binding

        private object VerifyOem(JObject user)
        {
            lock (sync)
            {
                var why = CheckUser(user, out var account, out var warehouse, out var userId);
                if (why != null) return Result(false, why);
                var product = Table("ts_sysinfo").FirstOrDefault(r => Str(r, "PName") == "ProductName");
                return Result(true, "", new { Token = NewToken(account, warehouse, userId), ProductName = product == null ? "餐饮收银系统" : Str(product, "PValue") });
            }
        }

        private object BindPosDef(JObject def)
        {
            lock (sync)
            {
                var why = CheckUser(def, out var account, out var warehouse, out var userId);
                if (why != null) return Result(false, why);
                var posNo = Str(def, "PosNo");
                if (string.IsNullOrEmpty(posNo)) return Result(false, "终端号不能为空");
                var terminals = Table("pos_def");
                var terminal = terminals.Cast<JObject>().FirstOrDefault(t => Int(t, "TAccount") == account && Same(Str(t, "WarehouseID"), warehouse) && Str(t, "PosNo") == posNo);
                if (terminal == null)
                {
                    terminal = new JObject { ["TId"] = terminals.Count == 0 ? 1 : terminals.Max(t => Int(t, "TId")) + 1, ["TAccount"] = account, ["WarehouseID"] = warehouse, ["PosNo"] = posNo, ["SecurityId"] = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() };
                    terminals.Add(terminal);
                }
                foreach (var field in new[] { "BindPcName", "IpAddress", "HkSvrFlag" }) Set(terminal, field, Str(def, field));
                Set(terminal, "UserID", userId);
                Set(terminal, "BindTime", DateTime.Now);
                Save("pos_def");
                return Result(true, "绑定成功", new { token = NewToken(account, warehouse, userId), flowNo = "", shiftFlowNo = "", accDate = DateTime.Today.ToString("yyyy-MM-dd"), SecurityId = Str(terminal, "SecurityId") });
            }
        }

        /// <summary>Null when Account, WareHouseID, UserID and UserPass name a user of a store here; else why not.</summary>
        private string CheckUser(JObject sent, out int account, out string warehouse, out string userId)
        {
            account = Int(sent, "Account");
            warehouse = Str(sent, "WareHouseID") ?? "";
            userId = Str(sent, "UserID") ?? "";
            int acc = account;
            string ware = warehouse, id = userId;
            if (!Table("tbl_warehouse").Cast<JObject>().Any(w => Int(w, "TAccount") == acc && Same(Str(w, "WareHouseID"), ware)))
                return "门店不存在: " + account + " " + warehouse;
            var user = Table("tbl_users").Cast<JObject>().FirstOrDefault(u => Int(u, "TAccount") == acc && Same(Str(u, "UserID"), id));
            if (user == null || UserPass(user) != (Str(sent, "UserPass") ?? "").ToUpperInvariant())
                return "用户名或密码错误";
            if (!Same(Str(user, "WareHouseID"), ware))
                return "用户不属于该门店";
            return null;
        }

        /// <summary>The user's password as terminals send and keep it: upper MD5(account + lower(user id) + password).</summary>
        private static string UserPass(JObject user)
        {
            var stored = Str(user, "UserPass") ?? "";
            if (stored.Length == 32 && stored.All(Uri.IsHexDigit)) return stored.ToUpperInvariant();
            return Md5(Int(user, "TAccount") + (Str(user, "UserID") ?? "").ToLowerInvariant() + stored);
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
        }

        private string NewToken(int account, string warehouse, string userId)
        {
            var token = Guid.NewGuid().ToString("N");
            foreach (var old in sessions.Where(s => s.Value.Expires < DateTime.Now).Select(s => s.Key).ToList()) sessions.Remove(old);
            sessions[token] = new Session { Account = account, Warehouse = warehouse, UserId = userId, Expires = DateTime.Now + TokenLifetime };
            return token;
        }

        #endregion

        #region download

        private object GetDowTable(Session s, string tableName, string lastIdText, string pageSizeText, string pos)
        {
            if (!DownloadTables.Contains(tableName, StringComparer.OrdinalIgnoreCase)) return Result(false, "没有这个表: " + tableName);
            var rows = Table(tableName).Cast<JObject>().Where(r => InStore(r, s));
            if (tableName.Equals("tbl_warehouse", StringComparison.OrdinalIgnoreCase))
            {
                var store = rows.FirstOrDefault();
                return store == null ? Result(false, "门店不存在") : Result(true, "", store);
            }
            decimal.TryParse(lastIdText, NumberStyles.Number, CultureInfo.InvariantCulture, out var lastId);
            if (!int.TryParse(pageSizeText, out var pageSize) || pageSize <= 0) pageSize = 1000;
            if (tableName.Equals("ts_posinfo", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(pos))
                rows = rows.Where(r => Str(r, "posno") == pos);
            var page = rows.Where(r => Int(r, "TId") > lastId).OrderBy(r => Int(r, "TId")).Take(pageSize)
                .Select(r => (JObject)r.DeepClone()).ToList();
            if (tableName.Equals("tbl_users", StringComparison.OrdinalIgnoreCase))
                page.ForEach(u => Set(u, "UserPass", UserPass(u)));
            return Result(true, "", new { Id = lastId, LastId = page.Count == 0 ? (int?)null : Int(page.Last(), "TId"), Data = page });
        }

        #endregion

        #region uploads

        private object UpPayRecord(Session s, JArray records)
        {
            var count = 0;
            foreach (JObject record in records)
            {
                count += Replace("pos_tranpay", s, "flowno", record.GetValue("tranpay", StringComparison.OrdinalIgnoreCase) as JArray);
                count += Replace("pos_tranflow", s, "flowno", record.GetValue("tranflow", StringComparison.OrdinalIgnoreCase) as JArray);
            }
            return Stored(count);
        }

        private object AddTranLog(Session s, JArray logs)
        {
            return Stored(Replace("pos_tranlog", s, "tranflowNo", logs));
        }

        /// <summary>The rows sent for a key value (e.g. one bill's flowno) take the place of those kept for it.</summary>
        private int Replace(string table, Session s, string key, JArray sent)
        {
            if (sent == null || sent.Count == 0) return 0;
            var rows = Table(table);
            var values = sent.Select(r => Str((JObject)r, key)).Distinct().ToList();
            foreach (var old in rows.Cast<JObject>().Where(r => InStore(r, s) && values.Contains(Str(r, key))).ToList()) rows.Remove(old);
            var tid = rows.Count == 0 ? 0 : rows.Max(r => Int(r, "TId"));
            foreach (JObject row in sent)
            {
                var copy = (JObject)row.DeepClone();
                Set(copy, "TId", ++tid);
                rows.Add(copy);
            }
            Save(table);
            return sent.Count;
        }

        /// <summary>The row takes the place of the store's row with the same key fields, keeping its TId; else it is added.</summary>
        private int Upsert(string table, Session s, JObject row, params string[] keys)
        {
            if (row == null) return 0;
            var rows = Table(table);
            var copy = (JObject)row.DeepClone();
            var old = rows.Cast<JObject>().FirstOrDefault(r => InStore(r, s) && keys.All(k => Str(r, k) == Str(copy, k)));
            if (old != null)
            {
                Set(copy, "TId", Int(old, "TId"));
                rows[rows.IndexOf(old)] = copy;
            }
            else
            {
                Set(copy, "TId", rows.Count == 0 ? 1 : rows.Max(r => Int(r, "TId")) + 1);
                rows.Add(copy);
            }
            Save(table);
            return 1;
        }

        /// <summary>AddMbCard / MbUp: the card, its flow and the member's log line.</summary>
        private object MbCardData(Session s, JObject data)
        {
            var count = Upsert("pos_mbCard", s, Obj(data, "mbCard"), "CardID");
            count += Upsert("pos_mbCardFlow", s, Obj(data, "CardFlow"), "cardId", "tranFlowNo", "AddType");
            count += Upsert("pos_mbInfo_log", s, Obj(data, "mbInfoLog"), "mbno", "mbState", "operdate");
            return Stored(count);
        }

        /// <summary>
        /// MbTranFlow: a stored-value movement with the card as it stood before it, its flows, the member and the
        /// log line; the flows' amounts (addAmt) move the card's balances, as the till moves its own copy.
        /// </summary>
        private object MbTranFlow(Session s, JObject data)
        {
            var flows = ((data.GetValue("cardFlowList", StringComparison.OrdinalIgnoreCase) as JArray) ?? new JArray()).Cast<JObject>().ToList();
            var card = (JObject)Obj(data, "mbCard")?.DeepClone();
            if (card != null)
                foreach (var field in new[] { "CardCurrAmt", "CardAddAmt", "CardAmt_b" })
                    Set(card, field, Dec(card, field) + flows.Sum(f => Dec(f, "addAmt")));
            var count = Upsert("pos_mbCard", s, card, "CardID");
            foreach (var flow in flows)
                count += Upsert("pos_mbCardFlow", s, flow, "cardId", "tranFlowNo", "AddType");
            count += Upsert("pos_mbInfo", s, Obj(data, "mbinfo"), "mbNo");
            count += Upsert("pos_mbInfo_log", s, Obj(data, "mbLog"), "mbno", "mbState", "operdate");
            var hold = Obj(data, "holdRecFlow");
            if (!string.IsNullOrEmpty(Str(hold, "mbno"))) count += Upsert("pos_mbHoldRecFlow", s, hold, "mbno", "tranFlowNo");
            return Stored(count);
        }

        private object EditScInfoByPName(Session s, JObject values)
        {
            foreach (var p in values.Properties())
            {
                var row = Table("ts_scInfo").Cast<JObject>().FirstOrDefault(r => InStore(r, s) && Str(r, "PName") == p.Name);
                Upsert("ts_scInfo", s, new JObject { ["TAccount"] = s.Account, ["warehouseId"] = s.Warehouse, ["PName"] = p.Name, ["PValue"] = p.Value, ["Remark"] = row == null ? "" : Str(row, "Remark") }, "PName");
            }
            return Stored(values.Count);
        }

        #endregion

        #region members and coupons

        private object GetMbInfoById(Session s, string tid)
        {
            var member = Table("pos_mbInfo").Cast<JObject>().FirstOrDefault(m => InStore(m, s) && Str(m, "TId") == tid);
            if (member == null) return Result(false, "会员不存在");
            var card = Table("pos_mbCard").Cast<JObject>().FirstOrDefault(c => InStore(c, s) && Str(c, "CardID") == Str(member, "mbCardNo"))
                       ?? Table("pos_mbCard").Cast<JObject>().FirstOrDefault(c => InStore(c, s) && Str(c, "mbno") == Str(member, "mbNo"));
            var type = Table("pos_mbtype").Cast<JObject>().FirstOrDefault(t => InStore(t, s) && Str(t, "TypeID") == Str(member, "mbtype"));
            return Result(true, "", JsonConvert.SerializeObject(new { mbInfo = member, mbCard = card, mbType = type }));
        }

        private object GetCoupons(Session s, string mbNo, string usedState)
        {
            var infos = Table("tbl_couponInfo").Cast<JObject>().Where(c => InStore(c, s)).ToList();
            var list = Table("pos_mbCoupon").Cast<JObject>()
                .Where(c => InStore(c, s) && Str(c, "mbNo") == mbNo && (string.IsNullOrEmpty(usedState) || Str(c, "UsedState") == usedState))
                .Select(c => new
                {
                    couponInfo = infos.FirstOrDefault(i => Str(i, "cpNo") == Str(c, "cpNo")),
                    cpBarcode = Str(c, "cpBarcode"),
                    rcvDate = c.GetValue("rcvDate", StringComparison.OrdinalIgnoreCase),
                    startDate = c.GetValue("startDate", StringComparison.OrdinalIgnoreCase),
                    endDate = c.GetValue("endDate", StringComparison.OrdinalIgnoreCase),
                }).ToList();
            return Result(true, "", list);
        }

        /// <summary>Uses a member's coupon on a bill, or (isRtn) gives back the one the bill used.</summary>
        private object CouponsCancel(Session s, string barcode, string tranFlowNo, bool isReturn)
        {
            var coupon = Table("pos_mbCoupon").Cast<JObject>().FirstOrDefault(c => InStore(c, s) && Str(c, "cpBarcode") == barcode);
            if (coupon == null) return Result(false, "优惠券不存在: " + barcode);
            if (isReturn)
            {
                if (Str(coupon, "UsedState") != "1" || Str(coupon, "UsedFlowNo") != tranFlowNo) return Result(false, "该账单未使用此优惠券");
                Set(coupon, "UsedState", 0);
                Set(coupon, "UsedFlowNo", "");
                Save("pos_mbCoupon");
                return Result(true, "退还成功", barcode);
            }
            if (Str(coupon, "UsedState") != "0") return Result(false, "优惠券已使用");
            var now = DateTime.Now;
            if (now < (DateTime)coupon.GetValue("startDate", StringComparison.OrdinalIgnoreCase) || now > (DateTime)coupon.GetValue("endDate", StringComparison.OrdinalIgnoreCase))
                return Result(false, "优惠券不在有效期内");
            Set(coupon, "UsedState", 1);
            Set(coupon, "UsedFlowNo", tranFlowNo);
            Set(coupon, "UsedTime", now);
            Save("pos_mbCoupon");
            return Result(true, "核销成功", barcode);
        }

        #endregion

        #region waiter tasks

        private object GetWaiterTasks(Session s, bool clientTasks)
        {
            var tasks = Table("pos_task").Cast<JObject>()
                .Where(t => InStore(t, s) && Bool(t, "IsClient") == clientTasks && (clientTasks || Int(t, "Status") == 0))
                .OrderBy(t => Int(t, "TId")).ToList();
            return Result(true, "", tasks);
        }

        /// <summary>The tasks the terminal has carried out are finished.</summary>
        private object UpdateWaiterTaskStatus(Session s, JObject update)
        {
            var ids = ((update.GetValue("Ids", StringComparison.OrdinalIgnoreCase) as JArray) ?? new JArray()).Select(i => (int)i).ToList();
            var done = Table("pos_task").Cast<JObject>().Where(t => InStore(t, s) && ids.Contains(Int(t, "TId"))).ToList();
            done.ForEach(t => Set(t, "Status", 10));
            Save("pos_task");
            return Result(true, "", done.Count > 0);
        }

        /// <summary>The terminal's latest room, table, bill and payment lists for the waiters: one per kind and terminal.</summary>
        private object AddClientTask(Session s, JObject task)
        {
            var rows = Table("pos_task");
            foreach (var old in rows.Cast<JObject>().Where(t => InStore(t, s) && Bool(t, "IsClient") && Str(t, "PosNo") == Str(task, "PosNo") && Int(t, "BizCode") == Int(task, "BizCode")).ToList())
                rows.Remove(old);
            task = (JObject)task.DeepClone();
            Set(task, "IsClient", true);
            Add("pos_task", task);
            return Result(true, "", true);
        }

        #endregion

        private string Picture(string path)
        {
            var relative = Uri.UnescapeDataString(path).TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            if (relative.Split(Path.DirectorySeparatorChar).Any(p => p == "..")) return null;
            var file = Path.Combine(DataFolder, relative);
            return File.Exists(file) ? file : null;
        }

        /// <summary>A row belongs to the signed-in store unless its account or warehouse says otherwise.</summary>
        private static bool InStore(JObject row, Session s)
        {
            var account = row.GetValue("TAccount", StringComparison.OrdinalIgnoreCase);
            if (account != null && account.Type == JTokenType.Integer && (int)account != s.Account) return false;
            var warehouse = Str(row, "WarehouseID");
            return string.IsNullOrEmpty(warehouse) || Same(warehouse, s.Warehouse);
        }

        private JArray Table(string name)
        {
            if (!tables.TryGetValue(name, out var rows))
            {
                var file = Path.Combine(DataFolder, name + ".json");
                rows = File.Exists(file) ? JArray.Parse(File.ReadAllText(file, Encoding.UTF8)) : new JArray();
                tables[name] = rows;
            }
            return rows;
        }

        private void Save(string name)
        {
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(Path.Combine(DataFolder, name + ".json"), Table(name).ToString(Formatting.Indented), new UTF8Encoding(false));
        }

        private static JObject Result(bool ok, string message, object entity = null)
        {
            return new JObject { ["IsSucceed"] = ok, ["Message"] = message, ["ErrorCode"] = 0, ["Entity"] = entity == null ? null : JToken.FromObject(entity) };
        }

        private static JObject Stored(int count)
        {
            return Result(true, "上传成功", count.ToString(CultureInfo.InvariantCulture));
        }

        private static JObject Obj(JObject row, string name)
        {
            return row?.GetValue(name, StringComparison.OrdinalIgnoreCase) as JObject;
        }

        private static string Str(JToken row, string name)
        {
            var value = (row as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);
            if (value == null || value.Type == JTokenType.Null) return null;
            return value.Type == JTokenType.Date ? ((DateTime)value).ToString("s") : value.ToString();
        }

        private static int Int(JToken row, string name)
        {
            int.TryParse(Str(row, name), out var value);
            return value;
        }

        private static decimal Dec(JToken row, string name)
        {
            decimal.TryParse(Str(row, name), NumberStyles.Number, CultureInfo.InvariantCulture, out var value);
            return value;
        }

        private static bool Bool(JObject row, string name)
        {
            var value = row.GetValue(name, StringComparison.OrdinalIgnoreCase);
            return value != null && value.Type == JTokenType.Boolean && (bool)value;
        }

        private static void Set(JObject row, string name, JToken value)
        {
            var property = row.Properties().FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (property != null) property.Value = value;
            else row[name] = value;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase);
        }
    }
}
