// Stands in for the SMS gateway that TorveTor.Core.Common MELMEMEX.SuperMarket.control.smsSend calls:
// GET {SmsGatewayUrl}id=USER&pwd=PASS&to=MOBILE&content=TEXT&time= with GB2312 percent-encoded values,
// answered in GB2312 with "code/..." (smsSend reads the code: -02 user, -03 password, -04 missing
// parameter, -05 mobile number, ...). It sends nothing: it keeps each message it accepts.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace StandIns
{
    public sealed class SmsGateway : HttpStandIn
    {
        /// <summary>A message the gateway accepted.</summary>
        public sealed class Message
        {
            public string User;
            public string Mobile;
            public string Content;
            public string Id;
            public DateTime Received;
        }

        private static readonly Encoding Gb2312 = Encoding.GetEncoding("GB2312");
        private readonly Dictionary<string, string> accounts;
        private readonly List<Message> messages = new List<Message>();

        /// <param name="accounts">user -> password of the SMS accounts; null takes any user with a password</param>
        public SmsGateway(int port, Dictionary<string, string> accounts = null) : base(port)
        {
            this.accounts = accounts;
        }

        /// <summary>The messages accepted so far, oldest first.</summary>
        public List<Message> Messages
        {
            get { lock (messages) return messages.ToList(); }
        }

        protected override Reply Answer(string method, string path, string rawQuery, byte[] body, NameValueCollection headers)
        {
            if (!path.TrimEnd('/').Equals("/sys_port/gateway", StringComparison.OrdinalIgnoreCase))
            {
                return NotFound();
            }
            var fields = Fields(rawQuery, Gb2312);
            string user = Field(fields, "id"), pwd = Field(fields, "pwd"), to = Field(fields, "to"), content = Field(fields, "content");
            if (!fields.ContainsKey("id") || !fields.ContainsKey("pwd") || !fields.ContainsKey("to") || !fields.ContainsKey("content"))
            {
                return Code("-04");
            }
            if (user.Length == 0 || (accounts != null && !accounts.ContainsKey(user)))
            {
                return Code("-02");
            }
            if (pwd.Length == 0 || (accounts != null && accounts[user] != pwd))
            {
                return Code("-03");
            }
            var mobiles = to.Split(',');
            if (mobiles.Any(m => !Regex.IsMatch(m, "^1[0-9]{10}$")))
            {
                return Code("-05");
            }
            if (content.Trim().Length == 0)
            {
                return Code("-04");
            }
            lock (messages)
            {
                var id = (messages.Count + 1).ToString("D8");
                foreach (var mobile in mobiles)
                {
                    messages.Add(new Message { User = user, Mobile = mobile, Content = content, Id = id, Received = DateTime.Now });
                }
                return Code("000/" + id);
            }
        }

        private static Reply Code(string text)
        {
            return Text(text, Gb2312, "text/plain");
        }
    }
}
