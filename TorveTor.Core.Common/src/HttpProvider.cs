/*
 * Static helpers send HTTP GET and POST requests and turn the response body into an object, either
 * with Json.NET or with XmlDeserialize. The four methods built on HttpClient create a new client
 * per call, block on .Result, and return default(T) on a non-success status instead of throwing.
 * The HttpWebRequest overloads set per-call timeouts, send an Authorization header and throw on
 * error statuses. The first PostData waits on GetResponseAsync, so its error arrives wrapped in an
 * AggregateException. The static constructor tunes process-wide ServicePointManager settings
 * before any member runs, and the https branches change the process-wide TLS setting.
 */
using Newtonsoft.Json;
using System;
using System.Data.SqlClient;
using System.Dynamic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace TorveTor.Core.Common
{
	public static class HttpProvider
	{
		static HttpProvider()
		{
			// Applies to every ServicePoint created afterwards: up to 65500 simultaneous
			// connections per host.
			ServicePointManager.DefaultConnectionLimit = 65500;
			// Small writes go out immediately instead of being coalesced, which lowers latency for
			// short JSON requests.
			ServicePointManager.UseNagleAlgorithm = false;
			// 3600000 ms is one hour that an idle pooled connection is kept before it is closed.
			ServicePointManager.MaxServicePointIdleTime = 3600000;
		}

		/// <summary>
		/// 发送Get请求，并返回数据实体
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="url"></param>
		/// <returns></returns>
		public static T GetResponse<T>(string url) where T : class, new()
		{
			if (url.StartsWith("https"))
			{
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
			}

			var httpClient = new HttpClient();
			httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
			// Blocks the calling thread until the response arrives.
			var responseMessage = httpClient.GetAsync(url).Result;
			T result = default(T);
			// A non-2xx status gives the caller null (T is a reference type) rather than an
			// exception, and the body is never read.
			if(!responseMessage.IsSuccessStatusCode)
			{
				return result;
			}
			result = JsonConvert.DeserializeObject<T>(responseMessage.Content.ReadAsStringAsync().Result);
			 responseMessage.Dispose();httpClient.Dispose();
			return result;
		}

		/// <summary>
		/// 发送Get请求，并返回Xml数据实体
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="url"></param>
		/// <returns></returns>
		public static T GetXmlResponse<T>(string url) where T : class, new()
		{
			try
			{
				if (url.StartsWith("https"))
				{
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
				}
				var httpClient = new HttpClient();
				// Only the Accept header and the parser differ from the JSON GetResponse above.
				httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/xml"));
				var responseMessage = httpClient.GetAsync(url).Result;
				T result = default(T);
				if (!responseMessage.IsSuccessStatusCode)
				{
					return result;
				}
				// Malformed XML makes XmlDeserialize throw its wrapped exception, which the catch
				// below passes on.
				result = XmlDeserialize<T>(responseMessage.Content.ReadAsStringAsync().Result);
				responseMessage.Dispose();
				httpClient.Dispose();
				return result;
			}
			catch(Exception ex)
			{
				throw ex;
			}

		}

		/// <summary>
		/// 发送Post请求，并返回数据实体
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="url"></param>
		/// <param name="postData"></param>
		/// <returns></returns>
		public static T PostResponse<T>(string url, string postData)
		{
			// Unlike the other HttpClient methods, T has no class constraint, so value types and
			// strings are allowed.
			var httpClient = new HttpClient();
			T result = default(T);

			if (url.StartsWith("https"))
			{
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
			}

			HttpContent httpContent = new StringContent(postData);
			// Replaces StringContent's default text/plain type, so the request is labelled
			// application/json.
			httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
			var responseMessage = httpClient.PostAsync(url, httpContent).Result;

			// For a value type T this returns its default, for example 0 for int.
			if (!responseMessage.IsSuccessStatusCode)
			{
				responseMessage.Dispose();
				httpClient.Dispose();
				return result;
			}

			string postResult = responseMessage.Content.ReadAsStringAsync().Result;
			responseMessage.Dispose();
			httpClient.Dispose();

			// For types such as string or int, the raw body is converted directly: T=string
			// returns the body unchanged, and T=int with body "42" returns 42. A JSON object body
			// with T=int throws FormatException.
			if (postResult != null && typeof(IConvertible).IsAssignableFrom(typeof(T)))
			{
				return (T)Convert.ChangeType(postResult, typeof(T));
			}
			// All other types are parsed as JSON.
			result = JsonConvert.DeserializeObject<T>(postResult);
			return result;
		}

		/// <summary>
		/// 发送Post请求，并返回Xml数据实体
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="url"></param>
		/// <param name="xmlString"></param>
		/// <returns></returns>
		public static T PostXmlResponse<T>(string url, string xmlString) where T : class, new()
		{
			var httpClient = new HttpClient();
			T result = default(T);

			if (url.StartsWith("https"))
			{
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
			}
		
			// The XML text is sent as the request body under a text/xml content type.
			HttpContent httpContent = new StringContent(xmlString);
			httpContent.Headers.ContentType = new MediaTypeHeaderValue("text/xml");
			var responseMessage = httpClient.PostAsync(url, httpContent).Result;
			if (!responseMessage.IsSuccessStatusCode)
			{
				return result;
			}

			result = XmlDeserialize<T>(responseMessage.Content.ReadAsStringAsync().Result);
			responseMessage.Dispose();
			httpClient.Dispose();
			return result;
		}

		/// <summary>
		/// Sends RequestPara as a JSON POST body with extra headers, a 3000 ms timeout and
		/// gzip/deflate decompression.
		/// </summary>
		public static T  PostData<T>(string RequestPara, string url, Dictionary<string,string> headers, string urlParam = "", string token="")
		{
			Console.WriteLine( url);
			HttpWebRequest request = WebRequest.Create( string.IsNullOrEmpty(urlParam)?url:string.Format("{0}?{1}", url, urlParam)) as HttpWebRequest;
			request.Timeout = 3000;
			request.Proxy = null;
			request.Headers.Add(HttpRequestHeader.AcceptEncoding , "gzip,deflate");
			// Always added, even as the empty default when no token is passed.
			request.Headers.Add("Authorization", token);
			request.KeepAlive = false;
			// A null headers dictionary throws here. Each entry is added after the fixed headers.
			foreach (var header in headers.Keys)
			{
				request.Headers.Add(header, headers[header]);
			}
			// With buffering off, the request needs ContentLength to be known before
			// GetRequestStream, so it is set from the encoded bytes below.
			request.AllowWriteStreamBuffering = false;
			request.ServicePoint.UseNagleAlgorithm = false;
			request.ServicePoint.ConnectionLimit = 65500;
			request.ServicePoint.Expect100Continue = false;
			// The body is exactly the UTF-8 text, as in the other overloads.
			byte[] paraBytes = System.Text.Encoding.GetEncoding("utf-8").GetBytes(RequestPara);
			request.ContentType = "application/json";
			request.ContentLength = paraBytes.Length;
			request.Method = "POST";
			request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

			System.IO.Stream stream = request.GetRequestStream();
			// An empty RequestPara gives ContentLength 0 and nothing is written. A null
			// RequestPara already threw at the GetBytes call.
			if (!string.IsNullOrEmpty(RequestPara))
			{
				stream.Write(paraBytes, 0, paraBytes.Length);
				stream.Close();
			}
			// .Result waits synchronously, so a failed status or timeout surfaces as an
			// AggregateException.
			var weresponse = request.GetResponseAsync();
			System.IO.StreamReader Reader = new System.IO.StreamReader(weresponse.Result.GetResponseStream(), System.Text.Encoding.GetEncoding("utf-8"));
			var reslut =Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Reader.ReadToEndAsync().Result);
			Reader.Close();
			if (weresponse != null)
				weresponse.Result.Close();
			return reslut;
		}
		/// <summary>
		/// Same as the headers overload of PostData, but without Accept-Encoding or automatic
		/// decompression, with a 5000 ms timeout and a synchronous GetResponse.
		/// </summary>
		public static T PostDataNoZip<T>(string RequestPara, string url, Dictionary<string, string> headers, string urlParam = "", string token = "")
		{
			Console.WriteLine(url);
			HttpWebRequest request = WebRequest.Create(string.IsNullOrEmpty(urlParam) ? url : string.Format("{0}?{1}", url, urlParam)) as HttpWebRequest;
			request.Timeout = 5000;
			request.Proxy = null;
			request.Headers.Add("Authorization", token);
			request.KeepAlive = false;
			foreach(var header in headers.Keys)
			{
				request.Headers.Add(header, headers[header]);
			}
			request.AllowWriteStreamBuffering = false;
			request.ServicePoint.UseNagleAlgorithm = false;
			request.ServicePoint.ConnectionLimit = 65500;
			request.ServicePoint.Expect100Continue = false;
			byte[] paraBytes = System.Text.Encoding.GetEncoding("utf-8").GetBytes(RequestPara);
			request.ContentType = "application/json";
			request.ContentLength = paraBytes.Length;
			request.Method = "POST";

			Stream stream = request.GetRequestStream();
			if (!string.IsNullOrEmpty(RequestPara))
			{
				stream.Write(paraBytes, 0, paraBytes.Length);
				stream.Close();
			}
			// Throws WebException on a 4xx/5xx status or a timeout.
			var webResponse = (HttpWebResponse)request.GetResponse();
			//获取响应流
			Stream responseStream = webResponse.GetResponseStream();
			System.IO.StreamReader Reader = new System.IO.StreamReader(responseStream, System.Text.Encoding.GetEncoding("utf-8"));
			var reslut = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Reader.ReadToEnd());
			Reader.Close();
			if (webResponse != null)
				webResponse.Close();
			return reslut;
		}

		/// <summary>
		/// Same as the headers overload, with no extra headers and a 50000 ms timeout.
		/// </summary>
		public static T PostData<T>(string RequestPara, string url, string urlParam = "", string token = "")
		{
			Console.WriteLine(url);
			HttpWebRequest request = WebRequest.Create(string.IsNullOrEmpty(urlParam) ? url : string.Format("{0}?{1}", url, urlParam)) as HttpWebRequest;
			request.Timeout = 50000;
			request.Proxy = null;
			request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip,deflate");
			request.Headers.Add("Authorization", token);
			request.KeepAlive = false;
			request.AllowWriteStreamBuffering = false;
			request.ServicePoint.UseNagleAlgorithm = false;
			request.ServicePoint.ConnectionLimit = 65500;
			request.ServicePoint.Expect100Continue = false;
			byte[] paraBytes = System.Text.Encoding.GetEncoding("utf-8").GetBytes(RequestPara);
			request.ContentType = "application/json";
			request.ContentLength = paraBytes.Length;
			request.Method = "POST";
			request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

			Stream stream = request.GetRequestStream();
			if (!string.IsNullOrEmpty(RequestPara))
			{
				stream.Write(paraBytes, 0, paraBytes.Length);
				stream.Close();
			}
			var webResponse = (HttpWebResponse)request.GetResponse();
			//获取响应流
			Stream responseStream = webResponse.GetResponseStream();
			System.IO.StreamReader Reader = new System.IO.StreamReader(responseStream, System.Text.Encoding.GetEncoding("utf-8"));
			var reslut =Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Reader.ReadToEnd());
			Reader.Close();
			if (webResponse != null)
				webResponse.Close();
			return reslut;
		}

		public static T GetResponse<T>(string requestPara, string url,string token="")
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("{0}?{1}", url, requestPara));
			request.ContentType = "application/json";
			request.Method = "GET";
			request.Timeout = 50000;
			request.Proxy = null;

			request.ServicePoint.UseNagleAlgorithm = false;
			request.ServicePoint.ConnectionLimit = 65500;
			request.ServicePoint.Expect100Continue = false;
			request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip,deflate");
			request.Headers.Add("Authorization", token);
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			request.KeepAlive = false;
			request.AllowWriteStreamBuffering = false;
			//请求响应
			var webResponse = (HttpWebResponse)request.GetResponse();

			//获取响应流
			Stream responseStream = webResponse.GetResponseStream();

			//二进制数据的读取
			StreamReader streamReader = new StreamReader(responseStream);
			var result= Newtonsoft.Json.JsonConvert.DeserializeObject<T>(streamReader.ReadToEnd());
			webResponse.Close();
			streamReader.Close();

			//释放资源
			return result;
		}

		/// <summary>
		/// Same request as the query-string GetResponse, but with a 5000 ms timeout, and the body
		/// is read as XML into T.
		/// </summary>
		public static T GetXmlResponse<T>(string requestPara, string url, string token = "") where T:class,new()
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("{0}?{1}", url, requestPara));
			request.ContentType = "application/json";
			request.Method = "GET";
			request.Timeout = 5000;
			request.Proxy = null;
			request.ServicePoint.UseNagleAlgorithm = false;
			request.ServicePoint.ConnectionLimit = 65500;
			request.ServicePoint.Expect100Continue = false;
			request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip,deflate");
			request.Headers.Add("Authorization", token);
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			request.KeepAlive = false;
			request.AllowWriteStreamBuffering = false;
			//请求响应
			var webResponse = (HttpWebResponse)request.GetResponse();

			//获取响应流
			Stream responseStream = webResponse.GetResponseStream();

			//二进制数据的读取
			StreamReader streamReader = new StreamReader(responseStream);
			var result = XmlDeserialize<T>(streamReader.ReadToEnd());
			webResponse.Close();
			streamReader.Close();

			//释放资源
			return result;
		}

		/// <summary>
		/// Xml反序列化
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="xmlString"></param>
		/// <returns></returns>
		public static T XmlDeserialize<T>(string xmlString) where T : class, new()
		{
			try
			{
				XmlSerializer ser = new XmlSerializer(typeof(T));
				// DTDs are skipped and no external entities or documents are fetched while
				// parsing.
				XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
				using (System.IO.StringReader stream = new System.IO.StringReader(xmlString))
				using (XmlReader reader = XmlReader.Create(stream, settings))
				{
					return ser.Deserialize(reader) as T;
				}
			}
			catch(Exception ex)
			{
				// The message carries the full input text plus the original message.
				throw new Exception("XmlDeserialize发生异常：xmlString:" + xmlString+ "异常信息："+ex.Message);
			}
		}
	}
}
