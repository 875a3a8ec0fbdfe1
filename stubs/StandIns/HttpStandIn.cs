// Common part of the stand-ins that answer HTTP (head office, pay gateway, SMS gateway, takeaway platforms,
// cloud order feed): one HttpListener on 127.0.0.1 and the given port, each request answered on a pool thread.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace StandIns
{
    public abstract class HttpStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>The port it listens on (127.0.0.1 only).</summary>
        public int Port { get; }

        /// <summary>Listens from construction until Dispose.</summary>
        protected HttpStandIn(int port)
        {
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = GetType().Name }.Start();
        }

        /// <summary>A reply: status, content type and body.</summary>
        protected sealed class Reply
        {
            public int Status = 200;
            public string ContentType;
            public byte[] Body;
        }

        /// <summary>
        /// Answers one request: the path (without the query), the query and form fields as sent (still
        /// percent-encoded: decode them with Fields in the encoding the caller uses), the body and the headers.
        /// </summary>
        protected abstract Reply Answer(string method, string path, string rawQuery, byte[] body, NameValueCollection headers);

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            Reply reply;
            try
            {
                byte[] body;
                using (var ms = new MemoryStream())
                {
                    ctx.Request.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                var raw = ctx.Request.RawUrl ?? "/";
                var q = raw.IndexOf('?');
                reply = Answer(ctx.Request.HttpMethod, q < 0 ? raw : raw.Substring(0, q), q < 0 ? "" : raw.Substring(q + 1), body, ctx.Request.Headers);
            }
            catch (Exception ex)
            {
                reply = Text(ex.Message, Encoding.UTF8, "text/plain");
                reply.Status = 500;
            }
            try
            {
                ctx.Response.StatusCode = reply.Status;
                ctx.Response.ContentType = reply.ContentType;
                ctx.Response.ContentLength64 = reply.Body.Length;
                ctx.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                ctx.Response.Close();
            }
            catch (Exception)
            {
                // the caller has gone away
            }
        }

        protected static Reply Text(string text, Encoding encoding, string contentType)
        {
            return new Reply { ContentType = contentType + "; charset=" + encoding.WebName, Body = encoding.GetBytes(text) };
        }

        protected static Reply Json(object value)
        {
            return Text(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
        }

        protected static Reply Xml(XElement root)
        {
            return Text(new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + root, Encoding.UTF8, "text/xml");
        }

        protected static Reply NotFound()
        {
            var reply = Text("not found", Encoding.UTF8, "text/plain");
            reply.Status = 404;
            return reply;
        }

        /// <summary>
        /// Splits "a=1&amp;b=x%20y" into fields; '+' is a space and %XX bytes are read in the given encoding.
        /// A repeated name keeps its first value.
        /// </summary>
        public static Dictionary<string, string> Fields(string text, Encoding encoding)
        {
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in (text ?? "").Split('&'))
            {
                if (pair.Length == 0) continue;
                var eq = pair.IndexOf('=');
                var name = Decode(eq < 0 ? pair : pair.Substring(0, eq), encoding);
                if (!fields.ContainsKey(name)) fields.Add(name, eq < 0 ? "" : Decode(pair.Substring(eq + 1), encoding));
            }
            return fields;
        }

        /// <summary>The field's value, "" when it wasn't sent.</summary>
        public static string Field(Dictionary<string, string> fields, string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value ?? "" : "";
        }

        private static string Decode(string s, Encoding encoding)
        {
            var bytes = new List<byte>();
            for (var i = 0; i < s.Length; i++)
            {
                var c = s[i];
                if (c == '+') bytes.Add((byte)' ');
                else if (c == '%' && i + 2 < s.Length && IsHex(s[i + 1]) && IsHex(s[i + 2]))
                {
                    bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else bytes.AddRange(Encoding.UTF8.GetBytes(c.ToString()));
            }
            return encoding.GetString(bytes.ToArray());
        }

        private static bool IsHex(char c)
        {
            return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
        }

        /// <summary>
        /// Reads the store certificate the till sends as "t"/"cert": GB2312 text in Base64 with '=', '/'
        /// and '+' written as '-', ')' and '('. Null when it isn't one.
        /// </summary>
        public static string ReadCert(string cert)
        {
            if (string.IsNullOrEmpty(cert)) return null;
            try
            {
                var base64 = cert.Replace("-", "=").Replace(")", "/").Replace("(", "+");
                return Encoding.GetEncoding("GB2312").GetString(Convert.FromBase64String(base64));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        public virtual void Dispose()
        {
            listener.Close();
        }
    }
}
