/*
 * Runs an HTTP listener whose accept thread hands each request to a pool thread. Handle looks the
 * trimmed path up in the route table that Start builds, calls the service through Invoke, serves a
 * file from the root for an unmatched GET, or answers 404. Invoke turns the body into a JObject,
 * lets ServiceEntry choose the overload and bind its arguments, resolves the service from
 * ServiceBase.Container and wraps the return value in a ServiceResult. Start fills _entries and
 * _listener, Stop clears _listener, and ServeFile only answers after SetRoot has set _root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Autofac;
using HttpServerHost.Internal.Implementation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorveTor.Core.Common;
using TorveTor.Core.System.Module;

namespace HttpServerHost
{
    /// <summary>
    /// Serves the program's services over HTTP on one address and port (System.Net.HttpListener).
    /// Every method of an interface marked [HttpServerHost.Implementation.ServiceBundle] in the program's
    /// assemblies (those the module loader loaded) is a route, e.g. POST /api/PosDeskInfo/AddPosDeskInfo.
    /// The JSON body's properties are the method's arguments by parameter name (GET: the query string);
    /// the service is the container's default registration of the interface, and the reply is a JSON
    /// ServiceResult&lt;T&gt; with the method's return value as Entity. The container's IActionFilter, if any,
    /// is called around each call. Other GET paths serve files from the root folder.
    /// </summary>
    public class WebHost
    {
        /// <summary>
        /// Ignore drops a reference that points back into an object already being written, so a
        /// returned entity with cycles still serializes.
        /// </summary>
        private static readonly JsonSerializerSettings ReplySettings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        private readonly string _ip;
        private readonly int _port;
        private HttpListener _listener;
        /// <summary>
        /// Keyed by path with case ignored, as built by CreateEntries; Start replaces the whole
        /// table.
        /// </summary>
        private Dictionary<string, ServiceEntry> _entries = new Dictionary<string, ServiceEntry>();
        /// <summary>
        /// Stays null until SetRoot is called, and while null ServeFile serves nothing.
        /// </summary>
        private string _root;

        public WebHost(string ip, int port)
        {
            _ip = ip;
            _port = port;
        }

        /// <summary>Receives the host's messages; none are written when unset.</summary>
        public ILogger Logger { private get; set; }

        /// <summary>The folder other GET paths are served from.</summary>
        public void SetRoot(string root)
        {
            // Kept as a full path so ServeFile's prefix test compares it with the equally
            // normalized path of the requested file.
            _root = Path.GetFullPath(root);
        }

        /// <summary>Finds the routes and starts listening; requests are answered on pool threads until Stop.</summary>
        public void Start()
        {
            // Routes are found once per Start, so an assembly loaded afterwards adds no route
            // until Start runs again.
            _entries = ServiceEntry.CreateEntries(ModuleLoader.Assemblies);
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://{0}:{1}/", _ip, _port));
            listener.Start();
            // Set only after listener.Start succeeds, so Stop never closes a listener that failed
            // to start.
            _listener = listener;
            // Listen is given this instance instead of reading _listener, so after Stop nulls the
            // field the loop still checks the listener it runs on.
            new Thread(() => Listen(listener)) { IsBackground = true, Name = "WebHost " + _ip + ":" + _port }.Start();
            Logger?.Loginfo(string.Format("WebHost listening on http://{0}:{1}/ with {2} routes", _ip, _port, _entries.Count));
        }

        public void Stop()
        {
            // Clearing the field first makes a second Stop return early and lets Listen's catch
            // see that its listener was replaced.
            var listener = _listener;
            _listener = null;
            if (listener == null) return;
            // Closing makes the GetContext call blocked in Listen fail, and that catch then
            // returns.
            listener.Close();
            Logger?.Loginfo(string.Format("WebHost on http://{0}:{1}/ stopped", _ip, _port));
        }

        private void Listen(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception ex)
                {
                    // After Stop the thread ends; any other accept error is logged and the loop
                    // goes on accepting.
                    if (ex is ObjectDisposedException || _listener != listener || !listener.IsListening) return;
                    Logger?.TraceLog("WebHost: " + ex.Message, ex);
                    continue;
                }
                // A slow service holds a pool thread rather than the accept loop; context is
                // declared inside the loop, so each work item gets its own.
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                // Trimmed like RoutePath, so "/api/X/Y/" and "api/X/Y" reach the same key; the
                // query string is not part of AbsolutePath.
                var path = context.Request.Url.AbsolutePath.Trim('/');
                // A route is chosen over a file at the same path, whatever the HTTP method.
                if (_entries.TryGetValue(path, out var entry))
                    Invoke(context, entry);
                else if (context.Request.HttpMethod == "GET" && ServeFile(context, path))
                    return;
                else
                {
                    Logger?.Log("WebHost: no route " + context.Request.HttpMethod + " /" + path);
                    Reply(context, 404, Error("No service at /" + path, 404));
                }
            }
            catch (Exception ex)
            {
                Logger?.TraceLog("WebHost: " + ex.Message, ex);
                // Writing the 500 can fail as well, for example when the response is already
                // closed; that error is dropped so it does not escape the pool thread.
                try { Reply(context, 500, Error("服务调用失败", 500)); } catch (Exception) { }
            }
        }

        private void Invoke(HttpListenerContext context, ServiceEntry entry)
        {
            JObject body;
            try
            {
                body = ReadBody(context.Request);
            }
            catch (JsonException ex)
            {
                // JObject.Parse throws a JsonException subtype both for invalid text and for a
                // root that is not an object.
                Reply(context, 400, Error("The request body is not a JSON object: " + ex.Message, 400));
                return;
            }
            // For Add(string name) and Add(string name, int count), {"name":"x"} picks the first
            // because count is missing, while {"name":"x","count":2} picks the second because it
            // matches two parameters.
            var method = entry.SelectMethod(body);
            var args = ServiceEntry.BindArguments(method, body);
            // A header sent more than once comes back from the collection as one comma-joined
            // value.
            var headers = context.Request.Headers.AllKeys
                .ToDictionary(k => k, k => context.Request.Headers[k], StringComparer.OrdinalIgnoreCase);
            var request = new ActionRequest(headers);
            var container = ServiceBase.Container;
            IActionFilter filter = null;
            container?.TryResolve(out filter);

            // This hook runs outside any try here, so if it throws, Handle replies 500, the
            // service never runs and OnActionExecuted is skipped.
            filter?.OnActionExecuting(new ActionExecutingContext(request));
            object value;
            try
            {
                // The service is resolved anew for each request, and its exceptions arrive wrapped
                // in TargetInvocationException.
                value = method.Invoke(container.Resolve(entry.ServiceType), args);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                // The inner exception is the one the service threw.
                Logger?.TraceLog("WebHost: /" + entry.RoutePath + ": " + ex.InnerException.Message, ex.InnerException);
                // The after-hook still runs on failure, before the 500 is written.
                AfterAction(filter, request);
                Reply(context, 500, Error("服务调用失败", 500));
                return;
            }
            AfterAction(filter, request);

            ServiceResult result;
            if (method.ReturnType == typeof(void))
                result = new ServiceResult();
            else
            {
                // T is the declared return type, known only at run time: an int method yields
                // ServiceResult<int>, and Entity is set through reflection.
                result = (ServiceResult)Activator.CreateInstance(typeof(ServiceResult<>).MakeGenericType(method.ReturnType));
                result.GetType().GetProperty("Entity").SetValue(result, value);
            }
            result.IsSucceed = true;
            Reply(context, 200, result);
        }

        /// <summary>The call's result stands whatever the filter does afterwards.</summary>
        private void AfterAction(IActionFilter filter, ActionRequest request)
        {
            try
            {
                // Any exception is logged and not rethrown.
                filter?.OnActionExecuted(new ActionExecutedContext(request));
            }
            catch (Exception ex)
            {
                Logger?.TraceLog("WebHost: action filter: " + ex.Message, ex);
            }
        }

        /// <summary>The JSON object of the body (clients may end it with a NUL), with the query string's values added.</summary>
        private static JObject ReadBody(HttpListenerRequest request)
        {
            string text;
            // Trailing NULs and a leading BOM are trimmed before parsing, and UTF-8 is used when
            // the request names no encoding.
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                text = reader.ReadToEnd().Trim('\0', ' ', '\t', '\r', '\n', '\uFEFF');
            // An empty body becomes an empty object, so a GET carrying only query values still
            // binds.
            var body = text.Length == 0 ? new JObject() : JObject.Parse(text);
            // A query value only fills a name the body lacks (case ignored): {"id":1} with ?id=2
            // keeps 1. Keys are null for bare values such as "?flag".
            foreach (var key in request.QueryString.AllKeys.Where(k => k != null && body.GetValue(k, StringComparison.OrdinalIgnoreCase) == null))
                body[key] = request.QueryString[key];
            return body;
        }

        private bool ServeFile(HttpListenerContext context, string path)
        {
            // A false return makes Handle answer 404.
            if (_root == null || path.Length == 0) return false;
            // Escapes such as %20 are decoded and GetFullPath resolves "..", so the next checks
            // refuse any path that lands outside _root.
            var file = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(path).Replace('/', Path.DirectorySeparatorChar)));
            // The trailing separator stops a sibling folder such as C:\site2 from passing the
            // prefix test for C:\site.
            var root = _root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? _root : _root + Path.DirectorySeparatorChar;
            if (!file.StartsWith(root, StringComparison.OrdinalIgnoreCase) || !File.Exists(file)) return false;
            var bytes = File.ReadAllBytes(file);
            context.Response.StatusCode = 200;
            context.Response.ContentType = GetContentType(Path.GetExtension(file));
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            return true;
        }

        private static string GetContentType(string extension)
        {
            // Matched in lower case, and an unknown or empty extension falls back to
            // application/octet-stream.
            switch (extension.ToLowerInvariant())
            {
                case ".html": case ".htm": return "text/html; charset=utf-8";
                case ".js": return "application/javascript";
                case ".css": return "text/css";
                case ".json": return "application/json";
                case ".png": return "image/png";
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".gif": return "image/gif";
                case ".svg": return "image/svg+xml";
                case ".ico": return "image/x-icon";
                default: return "application/octet-stream";
            }
        }

        private static ServiceResult Error(string message, int errorCode)
        {
            var result = ServiceResult.Error(message);
            // ErrorCode repeats the HTTP status the reply is sent with.
            result.ErrorCode = errorCode;
            return result;
        }

        private static void Reply(HttpListenerContext context, int status, ServiceResult result)
        {
            // UTF8Encoding(false) writes no BOM, so the bytes are exactly the JSON text and
            // ContentLength64 matches them.
            var bytes = new UTF8Encoding(false).GetBytes(JsonConvert.SerializeObject(result, ReplySettings));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
