/*
 * Turns objects or strings into raw Deflate-compressed UTF-8 bytes and back. Compress<T> first
 * serializes the object to JSON with Newtonsoft.Json, while Compress(string) compresses the text
 * directly. Decompress inflates such bytes and reads them as UTF-8. An object compressed with
 * Compress<T> therefore comes back as its JSON text, not as T.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace TorveTor.Core.Common.Providers
{
    /// <summary>
    /// 压缩提供者类
    /// </summary>
    public class CompressionProvider
    {

        /// <summary>
        /// 压缩对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="o"></param>
        /// <returns></returns>
        public static byte[] Compress<T>(T o)
        {
            // Null input yields null rather than an empty array, and passing that null to
            // Decompress throws in the MemoryStream constructor.
            if (o == null) return null;
  
            using (var ms = new MemoryStream())
            {
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(o);
                var bytes = Encoding.UTF8.GetBytes(json);

                using (var zipStream = new DeflateStream(ms, CompressionMode.Compress))
                {
                    zipStream.Write(bytes, 0, bytes.Length);
                }
                // The DeflateStream must already be disposed here, because disposal writes the
                // final compressed block into ms. Calling ToArray inside the inner using would
                // return truncated data.
                return ms.ToArray();
            }
        }

        public static byte[] Compress(string str)
        {
            if (string.IsNullOrEmpty(str)) return null;
            using (var ms = new MemoryStream())
            {
                var bytes = Encoding.UTF8.GetBytes(str);
                using (var zipStream = new DeflateStream(ms, CompressionMode.Compress))
                {
                    zipStream.Write(bytes, 0, bytes.Length);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 解压
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string Decompress(byte[] bytes)
        {
            var str = "";
            using (var ms = new MemoryStream(bytes))
            {
                ms.Flush();
                ms.Position = 0;
                var decompressed = new MemoryStream();
                using (var zipStream = new DeflateStream(ms, CompressionMode.Decompress))
                {
                    zipStream.Flush();
                    zipStream.CopyTo(decompressed);
                    decompressed.Position = 0;

                    var sr = new StreamReader(decompressed, Encoding.UTF8);
                    str = sr.ReadToEnd();
                    sr.Close();
                    return str;
                }
            }
        }
    }
}
