using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.CommonTool.Tool
{
    /// <summary>
    /// XmlSerializer wrappers. They do not throw: a failure goes to whenError (when given) and
    /// the result is string.Empty or default(T).
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Reads an object of type T from XML text.
        /// </summary>
        public static T DeserializeObject<T>(string xml, Action<Exception> whenError)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                using (var reader = new StringReader(xml))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                whenError?.Invoke(ex);
                return default(T);
            }
        }

        /// <summary>
        /// Writes obj as UTF-8 XML text (see the overload taking an encoding).
        /// </summary>
        public static string SerializeObject(object obj, Action<Exception> whenError, bool omitXmlDeclaration, bool removeNamespaces)
        {
            return SerializeObject(obj, Encoding.UTF8, whenError, omitXmlDeclaration, removeNamespaces);
        }

        /// <summary>
        /// Writes obj as XML text without indentation. encoding is what the declaration names
        /// (null means UTF-8); omitXmlDeclaration leaves the &lt;?xml ...?&gt; line out, for
        /// fragments that are appended to other text; removeNamespaces drops the xmlns:xsi and
        /// xmlns:xsd attributes the serializer adds to the root.
        /// </summary>
        public static string SerializeObject(object obj, Encoding encoding, Action<Exception> whenError, bool omitXmlDeclaration, bool removeNamespaces)
        {
            try
            {
                if (encoding == null)
                {
                    encoding = Encoding.UTF8;
                }
                var serializer = new XmlSerializer(obj.GetType());
                var settings = new XmlWriterSettings()
                {
                    Encoding = encoding,
                    OmitXmlDeclaration = omitXmlDeclaration,
                    Indent = false,
                };
                using (var sw = new StringWriterWithEncoding(encoding))
                {
                    using (var writer = XmlWriter.Create(sw, settings))
                    {
                        if (removeNamespaces)
                        {
                            var ns = new XmlSerializerNamespaces();
                            ns.Add(string.Empty, string.Empty);
                            serializer.Serialize(writer, obj, ns);
                        }
                        else
                        {
                            serializer.Serialize(writer, obj);
                        }
                    }
                    return sw.ToString();
                }
            }
            catch (Exception ex)
            {
                whenError?.Invoke(ex);
                return string.Empty;
            }
        }
    }
}
