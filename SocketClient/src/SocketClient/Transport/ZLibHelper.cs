using System.IO;
using ComponentAce.Compression.Libs.zlib;

namespace SocketClient.Transport
{
    /// <summary>
    /// zlib (RFC 1950) data of the relay's command frames.
    /// </summary>
    public static class ZLibHelper
    {
        /// <summary>
        /// Inflates zlib data; bad data throws.
        /// </summary>
        public static byte[] DecompressData(byte[] inData)
        {
            using (var outMemoryStream = new MemoryStream())
            {
                using (var outZStream = new ZOutputStream(outMemoryStream))
                {
                    outZStream.Write(inData, 0, inData.Length);
                    outZStream.finish();
                }
                return outMemoryStream.ToArray();
            }
        }
    }
}
