/*
 * Builds and reads a small `ServerResult` XML envelope carrying a return code, value, message and
 * list. Every instance starts as a failure: code "-1" and empty strings. `ParseResponse` fills an
 * instance from received XML through `GetSingleNodeXml`. `GetResponseXml` writes an instance back
 * out, and `GetEmptyResponse` writes a bare success or failure reply without an instance.
 */
using System;
using System.Security;
using System.Xml;

namespace TorveTor.Core.Common.Pay.Model.Command
{
    /// <summary>
    /// API通用响应XML解析
    /// </summary>
    public class ResponseCommand
    {
        private static string encoding = "GB2312";
        /// <summary>
        /// This initializer depends on `encoding` being declared above it, since static fields
        /// initialize in text order. Because it is static, `GetEmptyResponse` always declares
        /// GB2312, whatever encoding an instance was given.
        /// </summary>
        private static string XML_DECLARATION = "<?xml version=\"1.0\" encoding=\"" + encoding + "\"?>";
        /// <summary>
        /// Only changes the encoding name written into the declaration text; no bytes are encoded
        /// here.
        /// </summary>
        private string responseEncoding = encoding;

        public ResponseCommand()
        {
            this.ReturnMsg = string.Empty;
            this.ReturnValue = string.Empty;
            // Starting at "-1" means an instance nobody fills in reports `IsSuccess` as false.
            this.ReturnCode = "-1";
            this.ReturnList = string.Empty;
        }

        /// <summary>
        /// 指定编码格式初始化
        /// </summary>
        /// <param name="encoding"></param>
        public ResponseCommand(string encoding)
        {
            this.ReturnMsg = string.Empty;
            this.ReturnValue = string.Empty;
            this.ReturnCode = "-1";
            this.ReturnList = string.Empty;
            this.responseEncoding = encoding;
        }

        /// <summary>
        /// 当执行成功时，服务端返回参数
        /// </summary>
        public string ReturnValue { get; set; }
        /// <summary>
        /// 服务端处理结果消息
        /// </summary>
        public string ReturnMsg { get; set; }
        /// <summary>
        /// 处理请求成功标识：0-成功；-1：失败
        /// </summary>
        public string ReturnCode { get; set; }
        /// <summary>
        /// 服务端返回的列表数据
        /// </summary>
        public string ReturnList { get; set; }
        /// <summary>
        /// WEBAPI状态标识
        /// </summary>
        public string SessionId { get; set; }

        /// <summary>
        /// 检查响应码是否成功
        /// </summary>
        public bool IsSuccess
        {
            get
            {
                // This is an exact string match, so "00" or " 0" count as failure.
                return ReturnCode == "0";
            }
        }

        /// <summary>
        /// 序列化返回XML字符串
        /// </summary>
        public string GetResponseXml()
        {
            // `ReturnValue` and `ReturnMsg` are escaped, but `ReturnCode` and `ReturnList` go in
            // raw, so `ReturnList` can hold nested markup. `SessionId` is not written.
            return "<?xml version=\"1.0\" encoding=\"" + responseEncoding + "\"?>" + "<ServerResult>" +
                        "<ReturnCode>" + ReturnCode + "</ReturnCode>" +
                        "<ReturnValue>" + SecurityElement.Escape(ReturnValue) + "</ReturnValue>" +
                        "<ReturnMsg>" + SecurityElement.Escape(ReturnMsg) + "</ReturnMsg>" +
                        "<ReturnList>" + ReturnList + "</ReturnList>" +
                    "</ServerResult>";
        }

        /// <summary>
        /// 返回一个空响应信息的XML字符串
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="message">其它服务器消息</param>
        public static string GetEmptyResponse(bool isSuccess, string message)
        {
            // Has no `ReturnList` element, so parsing this reply gives an empty `ReturnList`.
            return XML_DECLARATION + "<ServerResult>" +
                       "<ReturnCode>" + (isSuccess ? "0" : "-1") + "</ReturnCode>" +
                       "<ReturnValue>" + string.Empty + "</ReturnValue>" +
                       "<ReturnMsg>" + SecurityElement.Escape(message) + "</ReturnMsg>" +
                   "</ServerResult>";
        }

        /// <summary>
        /// 解析通用服务端返回XML
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="whenError">失败时执行操作</param>
        public static ResponseCommand ParseResponse(string xml, Action<Exception> whenError = null)
        {
            ResponseCommand responseResult = new ResponseCommand();

            // Null, empty and whitespace-only input all return the default failure object with a
            // message, and `whenError` is not called.
            if (xml == null || xml.Trim().Length == 0)
            {
                responseResult.ReturnMsg = "返回消息为空。";
                return responseResult;
            }

            XmlDocument document = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            document.XmlResolver = null;
            try
            {
                document.LoadXml(xml);
            }
            catch (Exception ex)
            {
                // The callback gets the real exception, while the caller only sees a fixed
                // message.
                if (whenError != null)
                {
                    whenError(ex);
                }

                responseResult.ReturnMsg = "解析消息出错。";
                return responseResult;
            }

            // A missing element yields an empty string rather than keeping "-1", so `IsSuccess` is
            // still false.
            responseResult.ReturnCode = GetSingleNodeXml(document,"ServerResult/ReturnCode");
            responseResult.ReturnValue = GetSingleNodeXml(document, "ServerResult/ReturnValue");
            responseResult.ReturnMsg = GetSingleNodeXml(document, "ServerResult/ReturnMsg");

            responseResult.ReturnList = GetSingleNodeXml(document, "ServerResult/ReturnList");
            responseResult.SessionId = GetSingleNodeXml(document, "ServerResult/SessionId");
            return responseResult;
        }

        /// <summary>
        /// 返回节点的XML值，如果不存在则返回空字符串。
        /// </summary>
        private static string GetSingleNodeXml(XmlDocument document, string path)
        {
            try
            {
                var node = document.SelectSingleNode(path);
                if (node != null)
                {
                    // `InnerXml` returns markup, not decoded text. For example, a message "a&b"
                    // written by `GetResponseXml` as "a&amp;b" reads back as "a&amp;b".
                    return node.InnerXml;
                }
                return string.Empty;
            }
            catch (Exception)
            {
                // Any failure during the path lookup is treated the same as a missing node.
                return string.Empty;
            }
        }
    }
}
