// Stand-in for the COM library MSXML2 (Microsoft XML Core Services), which cannot be had here.
// Only what MELMEMEX.SuperMarket.control.smsSend uses: XMLHTTP (open, send, responseBody) and
// XMLDocument (constructed, never used). The request is made with HttpWebRequest.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace MSXML2
{
    /// <summary>
    /// Synchronous HTTP request: open(method, url, false, user, password), send(body), then
    /// responseBody holds the reply's bytes. As with XMLHTTP, an HTTP error status still gives
    /// a body; a failed connection throws from send.
    /// </summary>
    public class XMLHTTP
    {
        private string method;
        private string url;
        private ICredentials credentials;
        private byte[] body;

        public virtual void open(string bstrMethod, string bstrUrl, object varAsync = null, object bstrUser = null, object bstrPassword = null)
        {
            if (varAsync is bool && (bool)varAsync)
            {
                throw new NotSupportedException("Only synchronous requests (varAsync = false) are supported.");
            }
            method = bstrMethod;
            url = bstrUrl;
            credentials = bstrUser != null ? new NetworkCredential(Convert.ToString(bstrUser), Convert.ToString(bstrPassword)) : null;
            body = null;
        }

        public virtual void send(object varBody = null)
        {
            if (url == null)
            {
                throw new InvalidOperationException("open must be called before send.");
            }
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            if (credentials != null)
            {
                request.Credentials = credentials;
            }

            byte[] payload = varBody as byte[];
            if (payload == null && varBody is string && ((string)varBody).Length > 0)
            {
                payload = Encoding.UTF8.GetBytes((string)varBody);
            }
            if (payload != null && payload.Length > 0 && !string.Equals(method, "GET", StringComparison.OrdinalIgnoreCase))
            {
                request.ContentLength = payload.Length;
                using (var rs = request.GetRequestStream())
                {
                    rs.Write(payload, 0, payload.Length);
                }
            }

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (var stream = response.GetResponseStream())
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                body = ms.ToArray();
            }
        }

        /// <summary>
        /// The reply body as a byte[] (boxed, as the COM property gives a variant); null before
        /// send.
        /// </summary>
        public virtual object responseBody
        {
            get { return body; }
        }
    }

    /// <summary>
    /// smsSend only constructs it; it has no members here.
    /// </summary>
    public class XMLDocument
    {
    }
}
