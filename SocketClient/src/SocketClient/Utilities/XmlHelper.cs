/*
 * Turns objects into XML strings and back with XmlSerializer; each direction returns null or an
 * empty string on failure instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SocketClient.Utilities
{
    /// <summary>
    /// xml序列化操作类
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        ///     反序列化
        /// </summary>
        public static object Deserialize(Type type, string xml)
        {
            try
            {
                using (var sr = new StringReader(xml))
                {
                    var xmldes = new XmlSerializer(type);
                    // Malformed XML, or XML that does not match type, is caught and returns null.
                    return xmldes.Deserialize(sr);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string Serializer(Type type, object obj, string encodingName = "utf-8",
            string xmlRootName = "")
        {
            // A non-blank xmlRootName replaces the root element name. The serializer is built
            // outside the try, so a type it cannot handle throws to the caller.
            var xmlser = string.IsNullOrWhiteSpace(xmlRootName)
                ? new XmlSerializer(type)
                : new XmlSerializer(type, new XmlRootAttribute(xmlRootName));

            try
            {
                using (var msForRequest = new MemoryStream())
                {
                    XmlWriterSettings requestWriter = new XmlWriterSettings();
                    requestWriter.Encoding = Encoding.GetEncoding(encodingName);
                    requestWriter.OmitXmlDeclaration = false;
                    //格式化文档(如果对于XML有特殊需求,则设置为false)
                    requestWriter.Indent = false;
                    XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
                    // Mapping an empty prefix to an empty namespace stops the serializer from
                    // adding xsi and xsd namespace declarations to the root.
                    xsn.Add(String.Empty, String.Empty);
                    // Written through a StreamWriter: Mono's XmlWriter fails flushing a gb2312 encoder itself ("Conversion buffer overflow").
                    XmlWriter writer = XmlWriter.Create(new StreamWriter(msForRequest, Encoding.GetEncoding(encodingName)), requestWriter);
                    xmlser.Serialize(writer, obj, xsn);
                    // Rewinds the stream so the reader decodes what was just written back into a
                    // string, using the same encoding.
                    msForRequest.Position = 0;
                    using (StreamReader sr = new StreamReader(msForRequest, Encoding.GetEncoding(encodingName)))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
            catch (Exception)
            {
                return  string.Empty ;
            }
        }
    }
}
