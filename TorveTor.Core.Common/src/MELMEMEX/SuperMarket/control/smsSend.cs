/*
 * Sends a text message through an HTTP GET to an SMS gateway and reports gateway error codes to
 * the log and in a message box. sendSms builds the query from the credentials, number and content,
 * each percent-encoded as GB2312 bytes by EncodeQueryValue, then calls the gateway synchronously
 * and decodes the GB2312 reply. Every path of sendSms that gets past the content filter ends with
 * a one-second sleep. GetHtmlFromUrl runs the same GET-and-decode for any URL and returns the text
 * instead of acting on it.
 */
using System;
using System.Text;

using Microsoft.CSharp;
using MSXML2;
using System.Windows.Forms;
using CyvaVel.Core.Logger;

namespace MELMEMEX.SuperMarket.control
{
    public class smsSend
    {
        /// <summary>
        /// Read once from the SmsGatewayUrl app setting, with the built-in gateway used when that
        /// setting is absent.
        /// </summary>
        private static readonly string gatewayUrl = System.Configuration.ConfigurationManager.AppSettings["SmsGatewayUrl"] ?? "http://service.winic.org/sys_port/gateway/?";
        /// <summary>
        /// Static and shared across calls; sendSms clears it and rebuilds it on each send.
        /// </summary>
        private static string url = gatewayUrl;//gb2312编码  
        private static string strUid = "id=";
        private static string strKey = "&pwd=";
        private static string strMob = "&to=";
        private static string strContent = "&content=";
        private static string time = "&time=";

        public static void sendSms(string mobile, string Content, string webSmsUser, string webSmsUserPass)
        {
            url = ""; //清空为空
            // Without credentials, it only logs, waits one second and returns, and no request is
            // made.
            if (string.IsNullOrEmpty(webSmsUser) || string.IsNullOrEmpty(webSmsUserPass))
            {
                Log.Write("发送短信失败,未设置短信用户名密码", MessageType.Error);
                System.Threading.Thread.Sleep(1000);
                return;
            }
            // Strips every 'x' and 'X' from the text, so "Box" is sent as "Bo".
            Content = Content.Replace("x", "").Replace("X", "");


            // The query ends with "&time=" and no value after it.
            url = gatewayUrl
                + strUid + EncodeQueryValue(webSmsUser)
                 + strKey + EncodeQueryValue(webSmsUserPass)
                 + strMob + EncodeQueryValue(mobile)
                 + strContent + EncodeQueryValue(Content)
                 + time;
            if (url == null || url.Trim().ToString() == "")
            {
                System.Threading.Thread.Sleep(1000);
                return;
            }
            try
            {
                MSXML2.XMLHTTP Http = new MSXML2.XMLHTTP();
                // Passing false opens the request in synchronous mode, so send blocks until the
                // gateway replies.
                Http.open("GET", url, false, null, null);
                Http.send("");
                XMLDocument xmldoc = new XMLDocument();

                //短信中心发给web的消息编码是GB2312的 网站端编码是UTF-8的，所以显示配置网站编码GB2312显示成乱码  

                byte[] htm = (byte[])Http.responseBody;

                string str = Encoding.GetEncoding("GB2312").GetString(htm).Trim();

                // The part before the first '/' is treated as the status code. A reply such as
                // "-03/…" maps to the wrong-password message, and any code not listed leaves the
                // message empty, so nothing is shown.
                string[] sArray = str.Split('/');

                string massage = "";
                switch (sArray[0])
                {
                    case "-01":
                        massage = mobile + "发送短信失败，当前账号余额不足！";
                        break;
                    case "-02":
                        massage = mobile + "发送短信失败，当前用户ID错误！";
                        break;
                    case "-03":
                        massage = mobile + "发送短信失败，当前密码错误！";
                        break;
                    case "-04":
                        massage = mobile + "发送短信失败，参数不够或参数内容的类型错误！";
                        break;
                    case "-05":
                        massage = mobile + "发送短信失败，手机号码格式不对！";
                        break;
                    case "-06":
                        massage = mobile + "发送短信失败，短信内容编码不对！";
                        break;
                    case "-07":
                        massage = mobile + "发送短信失败，短信内容含有敏感字符！";
                        break;
                    case "-09":
                        massage = mobile + "发送短信失败，短信系统维护中，请联系开发商！";
                        break;
                    case "-12":
                        massage = mobile + "发送短信失败，其它错误！";
                        break;
                }
                if (!string.IsNullOrEmpty(massage))
                {
                    Log.Write(massage, MessageType.Error);
                    // The message box is modal and holds the calling thread until it is dismissed.
                    MessageBox.Show(massage);
                }
                System.Threading.Thread.Sleep(1000);
            }
            catch (Exception)
            {
                Log.Write("发送短信失败", MessageType.Error);
                System.Threading.Thread.Sleep(1000);
            }

        }

        /// <summary>
        /// Percent-encodes a query value over its GB2312 bytes. ASCII letters, digits and "-_.~"
        /// are kept, and every other byte becomes %XX, so "a b" becomes "a%20b" and each Chinese
        /// character becomes two %XX groups. Null or empty input is returned unchanged.
        /// </summary>
        private static string EncodeQueryValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.GetEncoding("GB2312").GetBytes(value))
            {
                // Bytes of 0x80 and above become chars outside every kept range, so they are
                // always encoded.
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~')
                {
                    sb.Append(c);
                }
                else
                {
                    sb.AppendFormat("%{0:X2}", b);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the response body decoded as GB2312 and trimmed. It returns null for a null or
        /// blank URL and after any exception, which is logged with the same send-failure text.
        /// </summary>
        public string GetHtmlFromUrl(string url)
        {
            string strRet = null;

            if (url == null || url.Trim().ToString() == "")
            {
                return strRet;
            }
            try
            {
                MSXML2.XMLHTTP Http = new MSXML2.XMLHTTP();
                Http.open("GET", url, false, null, null);
                Http.send("");
                XMLDocument xmldoc = new XMLDocument();

                //短信中心发给web的消息编码是GB2312的 网站端编码是UTF-8的，所以显示配置网站编码GB2312显示成乱码  

                byte[] htm = (byte[])Http.responseBody;

                strRet = Encoding.GetEncoding("GB2312").GetString(htm).Trim();
            }
            catch (Exception)
            {
                Log.Write("发送短信失败", MessageType.Error);
                strRet = null;
            }
            return strRet;
        }
    }
}
