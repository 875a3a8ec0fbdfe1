/*
 * Generic XML envelope for a server reply, carrying an integer code, a payload of type T and a
 * message. IsSuccess is an unserialized view of the code, where zero means success.
 */
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Model.ServerResult
{
    [XmlRoot("ServerResult", Namespace = "", IsNullable = false)]
    public class ServerResult<T>
    {
        [XmlElement("ReturnCode")]
        public int ReturnCode { get; set; }
        /// <summary>
        /// 返回结果
        /// </summary>
        [XmlElement("ReturnValue")]
        public T ReturnValue { get; set; }
        /// <summary>
        /// 返回消息
        /// </summary>
        [XmlElement("ReturnMsg")]
        public string ReturnMsg { get; set; }
        public ServerResult()
        {
            ReturnCode = 0;
            ReturnValue = default(T);
            ReturnMsg = string.Empty;
        }

        [XmlIgnore]
        public bool IsSuccess
        {
            get { return ReturnCode == 0; }
            // Setting true writes 0 and false writes -1, so any other code is lost. Reading treats
            // every nonzero code, for example 3, as failure.
            set { ReturnCode = value?0:-1;}
        }
    }
}
