/*
 * Sends synchronous and asynchronous HTTP requests through HttpWebRequest and returns each
 * response body as a string, decoded with a chosen encoding that defaults to UTF-8. GET, raw-byte
 * POST, URL-encoded form POST and multipart POST with file uploads all follow one pattern. Each
 * sets process-wide ServicePointManager options, builds the request, applies optional headers and
 * then the afterRequestCreate hook, then gzip and proxy settings, writes any body and reads the
 * response. The string and form POST variants encode their input to bytes and delegate to the
 * raw-byte methods. Failures inside the try blocks are reported through whenError, and the
 * synchronous methods then return an empty string. The async methods pass an AsyncContext to
 * BeginGetResponseStringCallback, which finishes the read and invokes whenDone.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Web;
using System.Security.Cryptography.X509Certificates;

namespace TorveTor.Core.Common.Pay.CommonTool.Http {
    /// <summary>
    /// SimpleHttpHelper 提供最简单的 HTTP 服务功能
    /// 
    /// 你需要做的就是构造出请求字符串 (HTTP 参数和 HTTP 头都完全由你自己控制)
    /// 适合以下的场景:
    /// 1. 访问 API
    /// 2. 模拟用户操作方式的网页存取 (例如抓取网站资讯)
    /// 
    /// 本类_不_适合进行单机的网站测试(User Exprience Testing)
    /// 因为本类功能没有关于 .NET 发出 HTTP 请求的相关特能 (例如会忽略 Client Cache)
    /// </summary>
    public class SimpleHttpHelper {
        /// <summary>
        /// Written into ServicePointManager.DefaultConnectionLimit at the start of every request
        /// method. That setting is process-wide, so it also affects HttpWebRequest traffic issued
        /// by other code in the application.
        /// </summary>
        private const int DEFAULT_CONNECTION_LIMIT = 1024;
        /// <summary>
        /// Used as the fallback content type by SyncPostSimpleFormRequest and always by
        /// AsyncPostSimpleFormRequest.
        /// </summary>
        public const string FORM_CONTENT_TYPE = "application/x-www-form-urlencoded";
        /// <summary>
        /// The multipart methods build their own header value with a boundary parameter instead of
        /// using this constant.
        /// </summary>
        public const string MULTIPART_FORM_CONTENT_TYPE = "multipart/form-data";
        /// <summary>
        /// The methods in this class assign only GET and POST; the remaining verbs appear only as
        /// these constants and their properties.
        /// </summary>
        public const string METHOD_GET = "GET";
        public const string METHOD_PUT = "PUT";
        public const string METHOD_POST = "POST";
        public const string METHOD_DELETE = "DELETE";
        public const string METHOD_HEAD = "HEAD";
        public const string METHOD_OPTIONS = "OPTIONS";
        public const string METHOD_TRACE = "TRACE";

        /// <summary>
        /// 简单的 Form 数据容器 (key-value)
        /// </summary>
        public class FormData {
            /// <summary>
            /// Backing store. NameValueCollection compares keys case-insensitively by default, so
            /// "Name" and "name" are one entry.
            /// </summary>
            NameValueCollection data = new NameValueCollection();
            /// <summary>
            /// 向 Form 添加 key-value 数据
            /// </summary>
            /// <param name="key"></param>
            /// <param name="val"></param>
            /// <returns></returns>
            public FormData AddData(string key, string val) {
                // Set replaces any earlier value for the same key, so adding a key twice keeps
                // only the last value. Returning this allows chaining, e.g.
                // NewFormData().AddData("a", "1").AddData("b", "2").
                data.Set(key, val);
                return this;
            }

            /// <summary>
            /// Returns the live collection rather than a copy. The request builders walk it in
            /// AllKeys order, and that order becomes the field order in the body.
            /// </summary>
            public NameValueCollection GetPostData() { return data; }
        }

        /// <summary>
        /// Read-only accessor for FORM_CONTENT_TYPE; the Method* properties below do the same for
        /// each verb constant.
        /// </summary>
        public static string FormContentType {
            get { return FORM_CONTENT_TYPE; }
        }

        public static string MethodGet {
            get { return METHOD_GET; }
        }

        public static string MethodPut {
            get { return METHOD_PUT; }
        }

        public static string MethodPost {
            get { return METHOD_POST; }
        }

        public static string MethodDelete {
            get { return METHOD_DELETE; }
        }

        public static string MethodHead {
            get { return METHOD_HEAD; }
        }

        public static string MethodOptions {
            get { return METHOD_OPTIONS; }
        }

        public static string MethodTrace {
            get { return METHOD_TRACE; }
        }

        /// <summary>
        /// 创建新的 Form 数据容器
        /// </summary>
        /// <returns></returns>
        public static FormData NewFormData() {
            // Each call returns a fresh, empty container, so no data is shared between requests.
            return new FormData();
        }

        /// <summary>
        /// HTTP 错误说明请求
        /// </summary>
        public class HttpError {
            /// <summary>
            /// The caught exception. For a non-success HTTP status this is a WebException whose
            /// Response holds the server's reply.
            /// </summary>
            public Exception InnerException { get; set; }
            public string ErrorMessage { get; set; }
            /// <summary>
            /// The url string the caller passed in. For async failures while reading the response,
            /// it is the request's RequestUri rendered with ToString.
            /// </summary>
            public string Url { get; set; }
        }

        /// <summary>
        ///  同步发出 Get 请求
        /// </summary>
        /// <param name="url">请求网址</param>
        /// <param name="afterRequestCreate">调整 Request 对象</param>
        /// <param name="useGzip">是否启动 Gzip</param>
        /// <param name="timeout">过期时间</param>
        /// <param name="keepAlive">是否保持活跃</param>
        /// <param name="proxy">是否使用代理服务器</param>
        /// <param name="contentType">内容类型</param>
        /// <param name="headerKeyValues">请求头键值对</param>
        /// <param name="responseEncoding">响应字符集编码格式</param>
        /// <param name="whenError">当遇到错误时进行的操作</param>
        /// <returns></returns>
        public static string SyncGetRequest(
            string url,
            Action<HttpWebRequest> afterRequestCreate = null,
            bool useGzip = false,
            int timeout = 6000,
            bool keepAlive = false,
            WebProxy proxy = null,
            string contentType = null,
            Dictionary<string, string> headerKeyValues = null,
            Encoding responseEncoding = null,
            Action<HttpError> whenError = null) {
            // Exceptions raised while building, sending or reading the request are caught below.
            // They become a whenError call and an empty string instead of reaching the caller.
            try {
                // Assigned on every call. The limit applies to ServicePoint objects created after
                // the assignment; ones already created for a host keep theirs.
                ServicePointManager.DefaultConnectionLimit = DEFAULT_CONNECTION_LIMIT;
                // The validation callback is installed on ServicePointManager, not on this
                // request. It stays in force for every later HTTPS request in the process and
                // replaces any callback set before. The scheme check is a case-insensitive prefix
                // test on the raw string.
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase)) {
                    ServicePointManager.ServerCertificateValidationCallback
                        = new RemoteCertificateValidationCallback(CheckValidationResult);
                }
                if (responseEncoding == null) {
                    responseEncoding = Encoding.UTF8;
                }

                // WebRequest.Create picks the request class from the URI scheme. An unknown scheme
                // throws NotSupportedException and a malformed URL throws UriFormatException; both
                // land in the general catch. For a registered non-HTTP scheme such as file, the
                // as-cast yields null and the next line throws.
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;      // as HttpWebRequest AS 选择
                request.Method = METHOD_GET;
                request.KeepAlive = keepAlive;
                // Milliseconds, so the default of 6000 allows six seconds for GetResponse.
                request.Timeout = timeout;

                if (contentType != null) {
                    request.ContentType = contentType;
                }

                // Headers.Add appends each pair. Restricted headers such as Content-Type or Host
                // make it throw ArgumentException, which ends in the general catch, so those must
                // be set through request properties instead.
                if (headerKeyValues != null) {
                    foreach (var kv in headerKeyValues) {
                        request.Headers.Add(kv.Key, kv.Value);
                    }
                }

                // The hook runs after method, timeout, content type and custom headers are set, so
                // it can override them. Gzip and proxy settings come afterwards and win over the
                // hook when useGzip is true or proxy is non-null.
                if (afterRequestCreate != null) {
                    afterRequestCreate(request);
                }

                // AutomaticDecompression makes the response stream yield decompressed bytes, so
                // the StreamReader below decodes plain text.
                if (useGzip) {
                    request.Headers.Add("Accept-Encoding", "gzip");
                    request.AutomaticDecompression = DecompressionMethods.GZip;
                }

                if (proxy != null) {
                    request.Proxy = proxy;
                }

                // GetResponse throws WebException for transport failures and for non-success
                // status codes, so only successful responses are read here. The whole body is
                // decoded with responseEncoding, whatever charset the server declares.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse()) {
                    using (StreamReader streamReader = new StreamReader(
                        response.GetResponseStream(), responseEncoding)) {
                        return streamReader.ReadToEnd();
                    }
                }
            } catch (WebException ex) {
                // A failure returns string.Empty, which looks the same as an empty successful
                // body. Only whenError tells the two apart.
                whenError?.Invoke(new HttpError() {
                    InnerException = ex,
                    ErrorMessage = ex.Message,
                    Url = url
                });
                return string.Empty;
            } catch (Exception ex) {
                // Covers every non-WebException failure, such as a bad URL, an unsupported scheme
                // or a rejected header, and reports it the same way.
                whenError?.Invoke(new HttpError() {
                    InnerException = ex,
                    ErrorMessage = ex.Message,
                    Url = url
                });
                return string.Empty;
            }
        }

        /// <summary>
        /// 同步发出 Post 请求 (手动构造)
        /// </summary>
        /// <param name="url">请求网址</param>
        /// <param name="postStr">请求字符串</param>
        /// <param name="contentType">内容类型</param>
        /// <param name="headerKeyValues">请求头键值对</param>
        /// <param name="afterRequestCreate">调整 Request 对象</param>
        /// <param name="useGzip">是否开启 GZIP</param>
        /// <param name="timeout">连接超时</param>
        /// <param name="keepAlive">是否保持活跃</param>
        /// <param name="proxy">是否使用代理服务器</param>
        /// <param name="requestEncoding">请求使用的字符集</param>
        /// <param name="responseEncoding">响应内容使用的字符集</param>
        /// <param name="whenError">发生错误的时候会进行的操作</param>
        /// <returns></returns>
        public static string SyncPostStringRequest(
            string url,
            string postStr,
            string contentType,
            Dictionary<string, string> headerKeyValues = null,
            Action<HttpWebRequest> afterRequestCreate = null,
            bool useGzip = false,
            int timeout = 6000,
            bool keepAlive = false,
            WebProxy proxy = null,
            Encoding requestEncoding = null,
            Encoding responseEncoding = null,
            Action<HttpError> whenError = null) {
            // req
            if (requestEncoding == null) {
                // The encodings are resolved here because requestEncoding is needed to turn
                // postStr into bytes before the call below.
                requestEncoding = Encoding.UTF8;
            }
            if (responseEncoding == null) {
                responseEncoding = Encoding.UTF8;
            }
            // A null postStr makes GetBytes throw ArgumentNullException here, outside any try, so
            // that error reaches the caller rather than whenError. Example: "a=1" under UTF-8
            // becomes 3 bytes, and the request is sent with Content-Length 3.
            return SyncPostSimpleRequest(
                url,
                requestEncoding.GetBytes(postStr),
                afterRequestCreate,
                useGzip,
                timeout,
                keepAlive,
                contentType,
                headerKeyValues,
                proxy,
                responseEncoding,
                whenError);
        }

        /// <summary>
        /// WebForm 内容类型规定的请求方式
        /// </summary>
        /// <param name="url"></param>
        /// <param name="formData"></param>
        /// <param name="afterRequestCreate"></param>
        /// <param name="useGzip"></param>
        /// <param name="timeout"></param>
        /// <param name="keepAlive"></param>
        /// <param name="contentType">请求时的内容类型</param>
        /// <param name="headerKeyValues"></param>
        /// <param name="proxy"></param>
        /// <param name="requestEncoding"></param>
        /// <param name="responseEncoding"></param>
        /// <param name="whenError"></param>
        /// <returns></returns>
        public static string SyncPostSimpleFormRequest(
            string url,
            FormData formData,
            Action<HttpWebRequest> afterRequestCreate = null,
            bool useGzip = false,
            int timeout = 6000,
            bool keepAlive = false,
            string contentType = null,
            Dictionary<string, string> headerKeyValues = null,
            WebProxy proxy = null,
            Encoding requestEncoding = null,
            Encoding responseEncoding = null,
            Action<HttpError> whenError = null) {
            // req
            if (requestEncoding == null) {
                requestEncoding = Encoding.UTF8;
            }
            if (responseEncoding == null) {
                responseEncoding = Encoding.UTF8;
            }

            // build post str
            string wfData = string.Empty;
            // A null formData sends an empty but non-null byte array, so the request goes out with
            // Content-Length 0.
            if (formData != null) {
                NameValueCollection dic = formData.GetPostData();
                foreach (var key in dic.AllKeys) {
                    // Values are URL-encoded with requestEncoding, but keys are appended as given.
                    // Example: a = "x y" and b = "1&2" produce "a=x+y&b=1%262&" before trimming. A
                    // null value encodes to null and yields just "a=".
                    wfData += key + "=" + HttpUtility.UrlEncode(dic[key], requestEncoding) + "&";
                }
                // Removes the separator left after the last pair. With no keys the string stays
                // empty.
                wfData = wfData.TrimEnd('&');
            }

            // A contentType from the caller replaces the form type; otherwise
            // application/x-www-form-urlencoded is sent.
            return SyncPostSimpleRequest(
                url,
                requestEncoding.GetBytes(wfData),
                afterRequestCreate,
                useGzip,
                timeout,
                keepAlive,
                (contentType == null) ? FORM_CONTENT_TYPE : contentType,
                headerKeyValues,
                proxy,
                responseEncoding,
                whenError);
        }

        /// <summary>
        /// 同步发出 Post 请求 (手动构造)
        /// </summary>
        /// <param name="url">请求网址</param>
        /// <param name="requestData">请求字符串</param>
        /// <param name="afterRequestCreate">调整 Request 对象</param>
        /// <param name="useGzip">是否开启 GZIP</param>
        /// <param name="timeout">连接超时</param>
        /// <param name="keepAlive">是否保持活跃</param>
        /// <param name="contentType">内容类型</param>
        /// <param name="headerKeyValues">请求头键值对</param>
        /// <param name="proxy">是否使用代理服务器</param>
        /// <param name="responseEncoding">响应内容使用的字符集</param>
        /// <param name="whenError">发生错误的时候会进行的操作</param>
        /// <returns></returns>
        public static string SyncPostSimpleRequest(
            string url,
            byte[] requestData,
            Action<HttpWebRequest> afterRequestCreate = null,
            bool useGzip = false,
            int timeout = 6000,
            bool keepAlive = false,
            string contentType = null,
            Dictionary<string, string> headerKeyValues = null,
            WebProxy proxy = null,
            Encoding responseEncoding = null,
            Action<HttpError> whenError = null) {
            try {
                ServicePointManager.DefaultConnectionLimit = DEFAULT_CONNECTION_LIMIT;
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase)) {
                    ServicePointManager.ServerCertificateValidationCallback
                        = new RemoteCertificateValidationCallback(CheckValidationResult);
                }
                if (responseEncoding == null) {
                    responseEncoding = Encoding.UTF8;
                }
                
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;          // as HttpWebRequest AS 选择
                request.Method = METHOD_POST;
                request.KeepAlive = keepAlive;
                request.Timeout = timeout;
                if (contentType != null) {
                    request.ContentType = contentType;
                }

                if (headerKeyValues != null) {
                    foreach (var kv in headerKeyValues) {
                        request.Headers.Add(kv.Key, kv.Value);
                    }
                }

                // The hook runs before the body is written, so it can still change headers and
                // ContentType for this request.
                if (afterRequestCreate != null) {
                    afterRequestCreate(request);
                }

                if (useGzip) {
                    request.Headers.Add("Accept-Encoding", "gzip");
                    request.AutomaticDecompression = DecompressionMethods.GZip;
                }

                if (proxy != null) {
                    request.Proxy = proxy;
                }

                // ContentLength has to be set before GetRequestStream, because HttpWebRequest
                // fixes it once the stream is obtained. The body goes out in one Write, and the
                // stream is closed before GetResponse.
                if (requestData != null) {
                    request.ContentLength = requestData.Length;
                    using (Stream sw = request.GetRequestStream()) {
                        sw.Write(requestData, 0, requestData.Length);
                    }
                } else {
                    // A POST without a body still announces a zero length, so the server does not
                    // wait for body bytes.
                    request.ContentLength = 0;                                              // RFC2616 4.3, RFC2616 14.13
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse()) {
                    using (StreamReader streamReader = new StreamReader(
                        response.GetResponseStream(), responseEncoding)) {
                        return streamReader.ReadToEnd();
                    }
                }
            } catch (WebException ex) {
                // Only the timeout status is marked, by appending "(TimeOut)" to the message.
                // Example: a server that does not answer within the 6000 ms default yields a
                // message ending in "(TimeOut)".
                if (ex.Status == WebExceptionStatus.Timeout) {
                    whenError?.Invoke(new HttpError() {
                        InnerException = ex,
                        ErrorMessage = ex.Message + "(TimeOut)",
                        Url = url
                    });
                } else {
                    whenError?.Invoke(new HttpError() {
                        InnerException = ex,
                        ErrorMessage = ex.Message,
                        Url = url
                    });
                }
                // As in SyncGetRequest, an empty string signals failure only together with
                // whenError.
                return string.Empty;
            } catch (Exception ex) {
                whenError?.Invoke(new HttpError() {
                    InnerException = ex,
                    ErrorMessage = ex.Message,
                    Url = url
                });
                return string.Empty;
            }
        }

        /// <summary>
        /// 同步发出 Post 请求 (构造 WebForm 数据)
        /// </summary>
        /// <param name="url">请求网址</param>
        /// <param name="formData">提交的数据</param>
        /// <param name="fileNameAndPath">上传的文件</param>
        /// <param name="afterRequestCreate">调整 Request 对象</param>
        /// <param name="useGzip">是否开启 GZIP</param>
        /// <param name="timeOut">连接超时</param>
        /// <param name="keepAlive">是否保持活跃</param>
        /// <param name="proxy">是否使用代理服务器</param>
        /// <param name="requestEncoding"></param>
        /// <param name="responseEncoding"></param>
        /// <param name="whenError"></param>
        /// <returns></returns>
        public static string SyncPostMultipartFormRequest(
            string url,
            FormData formData,
            FormData fileNameAndPath,
            Action<HttpWebRequest> afterRequestCreate = null,
            bool useGzip = false,
            int timeOut = 6000,
            bool keepAlive = false,
            WebProxy proxy = null,
            Encoding requestEncoding = null,
            Encoding responseEncoding = null,
            Action<HttpError> whenError = null) {
            try {
                ServicePointManager.DefaultConnectionLimit = DEFAULT_CONNECTION_LIMIT;
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase)) {
                    ServicePointManager.ServerCertificateValidationCallback
                        = new RemoteCertificateValidationCallback(CheckValidationResult);
                }
                // requestEncoding encodes the boundary lines, the part headers and the field
                // values, so non-ASCII names and values are sent as bytes in this encoding.
                if (requestEncoding == null) {
                    requestEncoding = Encoding.UTF8;
                }
                if (responseEncoding == null) {
                    responseEncoding = Encoding.UTF8;
                }

                // Generate post objects
                string boundary = "-----" + DateTime.Now.Ticks.ToString("x"); //分隔符
                // The boundary is "-----" followed by the current tick count in hex, so ticks 255
                // would give "-----ff" and the delimiter line "-------ff". Each part starts with
                // CRLF, "--", the boundary and CRLF. That leading CRLF also ends the previous
                // part's content, so values need no trailing line break.
                byte[] beginBoundary = requestEncoding.GetBytes("\r\n--" + boundary + "\r\n");
                // The closing delimiter is the same text with "--" appended, written once after
                // all parts.
                byte[] endBoundary = requestEncoding.GetBytes("\r\n--" + boundary + "--\r\n");

                //new request
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;    // as HttpWebRequest AS 选择
                request.Method = METHOD_POST;
                request.KeepAlive = keepAlive;
                request.Timeout = timeOut;
                // The boundary in this header must match the one written into the body. A hook
                // that replaces ContentType has to keep the same boundary parameter.
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                // This method has no contentType or headerKeyValues parameter, so the hook is the
                // only way to add headers. Gzip and proxy settings are applied after it.
                if (afterRequestCreate != null) {
                    afterRequestCreate(request);
                }

                if (useGzip) {
                    request.Headers.Add("Accept-Encoding", "gzip");
                    request.AutomaticDecompression = DecompressionMethods.GZip;
                }

                if (proxy != null) {
                    request.Proxy = proxy;
                }

                // write request data in memory
                byte[] paramsData = null;                    // Store all params bytes
                // The whole body, including every file, is built in memory first, because
                // ContentLength must be known before the request stream is opened.
                using (MemoryStream memStream = new MemoryStream()) {
                    // For key "k" and value "v", one part is the begin boundary, then
                    // Content-Disposition: form-data; name="k", a blank line, and "v". Names go in
                    // unescaped, and a null value makes GetBytes throw into the general catch.
                    if (formData != null) {
                        NameValueCollection dic = formData.GetPostData();
                        // write all params as bytes
                        foreach (var key in dic.AllKeys) {
                            // append boundary
                            memStream.Write(beginBoundary, 0, beginBoundary.Length);
                            // prepare param content header
                            byte[] paramHeaderBytes = requestEncoding.GetBytes(
                                string.Format("Content-Disposition: form-data; name=\"{0}\"\r\n\r\n",
                                key));
                            // append param content header bytes
                            memStream.Write(paramHeaderBytes, 0, paramHeaderBytes.Length);
                            // get param value bytes
                            byte[] formItemBytes = requestEncoding.GetBytes(dic[key]);
                            // append param value bytes
                            memStream.Write(formItemBytes, 0, formItemBytes.Length);
                        }
                    }
                    // write files
                    if (fileNameAndPath != null) {
                        // Each entry maps a form field name to a local file path. Only the
                        // file-name part of the path goes into the header, and every file is
                        // labelled application/octet-stream.
                        NameValueCollection dic = fileNameAndPath.GetPostData();
                        foreach (var key in dic.AllKeys) {
                            string file = dic[key];
                            memStream.Write(beginBoundary, 0, beginBoundary.Length);
                            byte[] headerBytes = requestEncoding.GetBytes(
                                string.Format(
                                    "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"" +
                                    "\r\n" +
                                    "Content-Type: application/octet-stream" +
                                    "\r\n" +
                                    "\r\n",
                                    key,
                                    Path.GetFileName(file)));
                            memStream.Write(headerBytes, 0, headerBytes.Length);
                            // Reads the entire file into memory. A missing or unreadable path
                            // throws here, before the request stream is opened, so no body is sent
                            // and the failure goes to whenError.
                            byte[] buffer = File.ReadAllBytes(file);
                            memStream.Write(buffer, 0, buffer.Length);
                        }
                    }
                    // Written even when both collections are null or empty, so the smallest body
                    // is just the closing delimiter.
                    memStream.Write(endBoundary, 0, endBoundary.Length);
                    paramsData = memStream.ToArray();
                }

                // Set from the finished buffer before GetRequestStream, as HttpWebRequest
                // requires.
                request.ContentLength = paramsData.Length;
                using (Stream sw = request.GetRequestStream()) {
                    sw.Write(paramsData, 0, paramsData.Length);
                }

                //发送post请求到服务器并读取服务器返回信息
                using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse()) {
                    // As in SyncGetRequest, responseEncoding decides the decoding regardless of
                    // any charset sent by the server.
                    using (StreamReader streamReader = new StreamReader(
                        webResponse.GetResponseStream(), responseEncoding)) {
                        return streamReader.ReadToEnd();
                    }
                }
            } catch (WebException ex) {
                whenError?.Invoke(new HttpError() {
                    InnerException = ex,
                    ErrorMessage = ex.Message,
                    Url = url
                });
                return string.Empty;
            } catch (Exception ex) {
                whenError?.Invoke(new HttpError() {
                    InnerException = ex,
                    ErrorMessage = ex.Message,
                    Url = url
                });
                return string.Empty;
            }
        }

        /// <summary>
        /// 异步发出 Get 请求
        /// </summary>
        /// <param name="url">请求网址</param>
        /// <param name="whenDone"></param>
        /// <param name="useGzip"></param>
        /// <param name="timeout"></param>
        /// <param name="afterRequestCreate"></param>
        /// <param name="keepAlive"></param>
        /// <param name="proxy"></param>
        /// <param name="responseEncoding"></param>
        /// <param name="whenError"></param>
        public static void AsyncGetRequest(
            string url,
            Action<string> whenDone,
            bool useGzip = false,
            int timeout = 6000,
            Action<HttpWebRequest> afterRequestCreate = null,
            bool keepAlive = false,
            WebProxy proxy = null,
            Encoding responseEncoding = null,
            Action<HttpError> whenError = null) {
            try {
                ServicePointManager.DefaultConnectionLimit = DEFAULT_CONNECTION_LIMIT;
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase)) {
                    ServicePointManager.ServerCertificateValidationCallback
                        = new RemoteCertificateValidationCallback(CheckValidationResult);
                }
                if (responseEncoding == null) {
                    responseEncoding = Encoding.UTF8;
                }
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;          // as HttpWebRequest AS 选择
                request.Method = METHOD_GET;
                request.KeepAlive = keepAlive;
                request.Timeout = timeout;
                // There is no headerKeyValues or contentType parameter here, so the hook is the
                // only way to set headers before the request starts.
                if (afterRequestCreate != null) {
                    afterRequestCreate(request);
                }

                if (useGzip) {
                    request.Headers.Add("Accept-Encoding", "gzip");
                    request.AutomaticDecompression = DecompressionMethods.GZip;
                }

                if (proxy != null) {
                    request.Proxy = proxy;
                }

                // Returns once the request is started. The response is read later in
                // BeginGetResponseStringCallback, which gets the request, encoding and both
                // callbacks from the AsyncContext state object. whenDone can therefore run on
                // another thread after this method has returned.
                request.BeginGetResponse(
                    new AsyncCallback(BeginGetResponseStringCallback),
                    new AsyncContext() {
                        Request = request,
                        ResponseEncoding = responseEncoding,
                        CallbackWhenDone = whenDone,
                        WhenError = whenError
                    });
            } catch (WebException ex) {
                // These catches report only failures while building or starting the request.
                // Failures while getting the response are reported from
                // BeginGetResponseStringCallback.
                whenError?.Invoke(new HttpError() {
                    InnerException = ex,
                    ErrorMessage = ex.Message,
                    Url = url
                });
            } catch (Exception ex) {
                whenError?.Invoke(new HttpError() {
                    InnerException = ex,
                    ErrorMessage = ex.Message,
                    Url = url
                });
            }
        }

        /// <summary>
        /// 异步发出 Post 请求 (WebForm)
        /// </summary>
        /// <param name="url"></param>
        /// <param name="formData"></param>
        /// <param name="whenDone"></param>
        /// <param name="afterRequestCreate"></param>
        /// <param name="useGzip"></param>
        /// <param name="timeout"></param>
        /// <param name="keepAlive"></param>
        /// <param name="proxy"></param>
        /// <param name="requestEncoding"></param>
        /// <param name="responseEncoding"></param>
        /// <param name="whenError"></param>
        public static void AsyncPostSimpleFormRequest(
            string url,
            FormData formData,
            Action<string> whenDone,
            Action<HttpWebRequest> afterRequestCreate = null,
            bool useGzip = false,
            int timeout = 6000,
            bool keepAlive = false,
            WebProxy proxy = null,
            Encoding requestEncoding = null,
            Encoding responseEncoding = null,
            Action<HttpError> whenError = null) {
            // req
            if (requestEncoding == null) {
                requestEncoding = Encoding.UTF8;
            }
            if (responseEncoding == null) {
                responseEncoding = Encoding.UTF8;
            }

            // build post str
            string wfData = string.Empty;
            // Builds the same key=value&... body as SyncPostSimpleFormRequest: values URL-encoded
            // with requestEncoding, keys as given, and the trailing '&' removed.
            if (formData != null) {
                NameValueCollection dic = formData.GetPostData();
                foreach (var key in dic.AllKeys) {
                    wfData += key + "=" + HttpUtility.UrlEncode(dic[key], requestEncoding) + "&";
                }
                wfData = wfData.TrimEnd('&');
            }

            // Always sends application/x-www-form-urlencoded, because unlike the synchronous form
            // method there is no contentType parameter to override it.
            AsyncPostSimpleRequest(
                url,
                requestEncoding.GetBytes(wfData),
                whenDone,
                afterRequestCreate,
                useGzip,
                timeout,
                keepAlive,
                FORM_CONTENT_TYPE,
                proxy,
                responseEncoding,
                whenError);
        }

        /// <summary>
        /// 异步发出 Post 请求 (手动构造)
        /// </summary>
        /// <param name="url">请求网址</param>
        /// <param name="requestData">请求字符串</param>
        /// <param name="whenDone">完成后进行的操作</param>
        /// <param name="afterRequestCreate">调整 Request 对象</param>
        /// <param name="useGzip">是否开启 GZIP</param>
        /// <param name="timeout">连接超时</param>
        /// <param name="keepAlive">是否保持活跃</param>
        /// <param name="contentType">内容类型</param>
        /// <param name="proxy">是否使用代理服务器</param>
        /// <param name="responseEncoding">响应内容使用的字符集</param>
        /// <param name="whenError">发生错误的时候会进行的操作</param>
        /// <returns></returns>
        public static void AsyncPostSimpleRequest(
            string url,
            byte[] requestData,
            Action<string> whenDone,
            Action<HttpWebRequest> afterRequestCreate = null,
            bool useGzip = false,
            int timeout = 6000,
            bool keepAlive = false,
            string contentType = null,
            WebProxy proxy = null,
            Encoding responseEncoding = null,
            Action<HttpError> whenError = null) {
            try {
                ServicePointManager.DefaultConnectionLimit = DEFAULT_CONNECTION_LIMIT;
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase)) {
                    ServicePointManager.ServerCertificateValidationCallback
                        = new RemoteCertificateValidationCallback(CheckValidationResult);
                }
                if (responseEncoding == null) {
                    responseEncoding = Encoding.UTF8;
                }

                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;                 // as HttpWebRequest AS 选择
                request.Method = METHOD_POST;
                request.KeepAlive = keepAlive;
                request.Timeout = timeout;
                if (contentType != null) {
                    request.ContentType = contentType;
                }

                // The hook runs before gzip, proxy and body writing, so it can still adjust
                // headers and ContentType.
                if (afterRequestCreate != null) {
                    afterRequestCreate(request);
                }

                if (useGzip) {
                    request.Headers.Add("Accept-Encoding", "gzip");
                    request.AutomaticDecompression = DecompressionMethods.GZip;
                }

                if (proxy != null) {
                    request.Proxy = proxy;
                }

                // GetRequestStream and the body write run on the caller's thread; only waiting for
                // the response is asynchronous. ContentLength is set first for the same reason as
                // in SyncPostSimpleRequest.
                if (requestData != null) {
                    request.ContentLength = requestData.Length;
                    using (Stream sw = request.GetRequestStream()) {
                        sw.Write(requestData, 0, requestData.Length);
                    }
                } else {
                    // An explicit zero length, as in SyncPostSimpleRequest.
                    request.ContentLength = 0;                                                    // RFC2616 4.3, RFC2616 14.13
                }

                // whenDone receives the decoded body inside BeginGetResponseStringCallback.
                // Failures from this point on reach whenError only through that callback.
                request.BeginGetResponse(
                    new AsyncCallback(BeginGetResponseStringCallback),
                    new AsyncContext() {
                        Request = request,
                        ResponseEncoding = responseEncoding,
                        CallbackWhenDone = whenDone,
                        WhenError = whenError
                    });
            } catch (WebException ex) {
                whenError?.Invoke(new HttpError() {
                    InnerException = ex,
                    ErrorMessage = ex.Message,
                    Url = url
                });
            } catch (Exception ex) {
                whenError?.Invoke(new HttpError() {
                    InnerException = ex,
                    ErrorMessage = ex.Message,
                    Url = url
                });
            }
        }

        /// <summary>
        /// 异步发出 Post 请求 (构造 WebForm 数据)
        /// </summary>
        /// <param name="url">请求网址</param>
        /// <param name="formData">提交的数据</param>
        /// <param name="fileNameAndPath">上传的文件</param>
        /// <param name="whenDone">完成后进行的操作</param>
        /// <param name="afterRequestCreate">调整 Request 对象</param>
        /// <param name="useGzip">是否开启 GZIP</param>
        /// <param name="timeOut">连接超时</param>
        /// <param name="keepAlive">是否保持活跃</param>
        /// <param name="proxy">是否使用代理服务器</param>
        /// <param name="requestEncoding"></param>
        /// <param name="responseEncoding"></param>
        /// <param name="whenError"></param>
        public static void AsyncPostMultipartFormRequest(
            string url,
            FormData formData,
            FormData fileNameAndPath,
            Action<string> whenDone,
            Action<HttpWebRequest> afterRequestCreate = null,
            bool useGzip = false,
            int timeOut = 6000,
            bool keepAlive = false,
            WebProxy proxy = null,
            Encoding requestEncoding = null,
            Encoding responseEncoding = null,
            Action<HttpError> whenError = null) {
            try {
                ServicePointManager.DefaultConnectionLimit = DEFAULT_CONNECTION_LIMIT;
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase)) {
                    ServicePointManager.ServerCertificateValidationCallback
                        = new RemoteCertificateValidationCallback(CheckValidationResult);
                }
                if (requestEncoding == null) {
                    requestEncoding = Encoding.UTF8;
                }
                if (responseEncoding == null) {
                    responseEncoding = Encoding.UTF8;
                }

                // Generate post objects
                string boundary = "-----" + DateTime.Now.Ticks.ToString("x"); //分隔符
                // Boundary format and part layout are the same as in SyncPostMultipartFormRequest.
                byte[] beginBoundary = requestEncoding.GetBytes("\r\n--" + boundary + "\r\n");
                byte[] endBoundary = requestEncoding.GetBytes("\r\n--" + boundary + "--\r\n");

                //new request
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;            // as HttpWebRequest AS 选择
                request.Method = METHOD_POST;
                request.KeepAlive = keepAlive;
                request.Timeout = timeOut;
                // As in the synchronous version, a hook that replaces this header must keep the
                // same boundary.
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                if (afterRequestCreate != null) {
                    afterRequestCreate(request);
                }

                if (useGzip) {
                    request.Headers.Add("Accept-Encoding", "gzip");
                    request.AutomaticDecompression = DecompressionMethods.GZip;
                }

                if (proxy != null) {
                    request.Proxy = proxy;
                }

                // write request data in memory
                byte[] paramsData = null;                    // Store all params bytes
                // The full body, including file contents, is buffered in memory so ContentLength
                // can be set before the upload.
                using (MemoryStream memStream = new MemoryStream()) {
                    if (formData != null) {
                        NameValueCollection dic = formData.GetPostData();
                        // write all params as bytes
                        foreach (var key in dic.AllKeys) {
                            // append boundary
                            memStream.Write(beginBoundary, 0, beginBoundary.Length);
                            // prepare param content header
                            byte[] paramHeaderBytes = requestEncoding.GetBytes(
                                string.Format("Content-Disposition: form-data; name=\"{0}\"\r\n\r\n",
                                key));
                            // append param content header bytes
                            memStream.Write(paramHeaderBytes, 0, paramHeaderBytes.Length);
                            // get param value bytes
                            byte[] formItemBytes = requestEncoding.GetBytes(dic[key]);
                            // append param value bytes
                            memStream.Write(formItemBytes, 0, formItemBytes.Length);
                        }
                    }
                    // write files
                    if (fileNameAndPath != null) {
                        NameValueCollection dic = fileNameAndPath.GetPostData();
                        foreach (var key in dic.AllKeys) {
                            string file = dic[key];
                            memStream.Write(beginBoundary, 0, beginBoundary.Length);
                            byte[] headerBytes = requestEncoding.GetBytes(
                                string.Format(
                                    "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"" +
                                    "\r\n" +
                                    "Content-Type: application/octet-stream" +
                                    "\r\n" +
                                    "\r\n",
                                    key,
                                    Path.GetFileName(file)));
                            memStream.Write(headerBytes, 0, headerBytes.Length);
                            // A missing file throws here, before any bytes are sent, and is
                            // reported through whenError.
                            byte[] buffer = File.ReadAllBytes(file);
                            memStream.Write(buffer, 0, buffer.Length);
                        }
                    }
                    memStream.Write(endBoundary, 0, endBoundary.Length);
                    paramsData = memStream.ToArray();
                }

                // Like the raw async POST, the upload runs synchronously on the caller's thread;
                // only the response wait is deferred.
                request.ContentLength = paramsData.Length;
                using (Stream writer = request.GetRequestStream()) {
                    writer.Write(paramsData, 0, paramsData.Length);
                }

                // The callback receives the same AsyncContext shape as the other async methods.
                request.BeginGetResponse(
                        new AsyncCallback(BeginGetResponseStringCallback),
                        new AsyncContext() {
                            Request = request,
                            ResponseEncoding = responseEncoding,
                            CallbackWhenDone = whenDone,
                            WhenError = whenError
                        });
            } catch (WebException ex) {
                whenError?.Invoke(new HttpError() {
                    InnerException = ex,
                    ErrorMessage = ex.Message,
                    Url = url
                });
            } catch (Exception ex) {
                whenError?.Invoke(new HttpError() {
                    InnerException = ex,
                    ErrorMessage = ex.Message,
                    Url = url
                });
            }
        }

        /// <summary>
        /// State object carried through BeginGetResponse's AsyncState. The request is needed to
        /// call EndGetResponse and to report its URI. The encoding and callbacks carry the caller's
        /// choices to the completion thread.
        /// </summary>
        class AsyncContext {
            public HttpWebRequest Request { get; set; }
            public Encoding ResponseEncoding { get; set; }
            public Action<string> CallbackWhenDone { get; set; }
            public Action<HttpError> WhenError { get; set; }
        }

        /// <summary>
        /// Completion routine shared by every async request method. EndGetResponse rethrows any
        /// failure of the request, including non-success status codes. The body is decoded with the
        /// context's encoding before whenDone receives it.
        /// </summary>
        private static void BeginGetResponseStringCallback(IAsyncResult asyncResult) {
            // A null result carries no context, so there is no one to report to and the call is
            // ignored.
            if (asyncResult == null) {
                return;
            }
            // Each BeginGetResponse call in this class passes an AsyncContext, so this cast holds
            // for them.
            AsyncContext context = (AsyncContext)asyncResult.AsyncState;
            try {
                using (HttpWebResponse response
                    = (HttpWebResponse)context.Request.EndGetResponse(asyncResult)) {
                    using (StreamReader streamReader
                        = new StreamReader(
                            response.GetResponseStream(), context.ResponseEncoding)) {
                        // whenDone runs inside the try, so an exception it throws is caught below
                        // and reported to WhenError as if the request had failed.
                        context.CallbackWhenDone?.Invoke(streamReader.ReadToEnd());
                    }
                }
            } catch (Exception ex) {
                // The URL comes from the request's RequestUri and may be a normalised form of the
                // caller's string, e.g. a lower-cased host or an added trailing slash.
                context.WhenError?.Invoke(new HttpError() {
                    InnerException = ex,
                    ErrorMessage = ex.Message,
                    Url = context.Request.RequestUri.ToString()
                });
                return;
            }
        }

        // 仅接受校验无误的证书
        private static bool CheckValidationResult(
            object sender, 
            X509Certificate certificate, 
            X509Chain chain, 
            SslPolicyErrors errors) {
            // Accepts a server certificate only when there are no SSL policy errors at all. Any
            // name mismatch, chain error or missing certificate makes the handshake fail, and the
            // request ends in whenError.
            return errors == SslPolicyErrors.None;
        }

        /// <summary>将 Stream 写入 MemoryStream</summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        private static MemoryStream ReadStreamToMemory(Stream stream) {
            //创建MemoryStream对象
            MemoryStream memoer = new MemoryStream();
            // Copies in 2048-byte chunks until Read returns 0. The input stream is neither rewound
            // nor disposed here.
            int read = 0;
            var bts = new byte[2048];
            while ((read = stream.Read(bts, 0, bts.Length)) > 0) {
                memoer.Write(bts, 0, read);
            }
            //重置数据流当前位置
            memoer.Position = 0;
            // Position is reset to 0 so the caller reads from the start. The caller owns the
            // returned stream.
            return memoer;
        }
    }
}
