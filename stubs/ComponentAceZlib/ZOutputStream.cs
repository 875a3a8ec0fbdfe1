// Stand-in for ComponentAce's zlib.NET (namespace ComponentAce.Compression.Libs.zlib), which is not served as a
// package. Only what the program uses: ZOutputStream in its inflating form (new ZOutputStream(output), Write the
// zlib data, finish()), as SocketClient's ZLibHelper.DecompressData does. The zlib format (RFC 1950) is read here:
// the 2-byte header is checked, the deflate body is inflated with System.IO.Compression, the Adler-32 checksum
// at the end is checked against the inflated bytes.
using System;
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
    public class ZOutputStream : Stream
    {
        private readonly Stream _out;
        private readonly MemoryStream _in = new MemoryStream();
        private bool _finished;

        /// <summary>Inflates the zlib data written to it into <paramref name="out"/>.</summary>
        public ZOutputStream(Stream @out)
        {
            _out = @out ?? throw new ArgumentNullException(nameof(@out));
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (_finished) throw new ObjectDisposedException(nameof(ZOutputStream));
            _in.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            Write(new[] { value }, 0, 1);
        }

        /// <summary>Ends the input: inflates everything written and writes the result to the output stream.</summary>
        public virtual void finish()
        {
            if (_finished) return;
            _finished = true;
            var data = _in.ToArray();
            if (data.Length < 6) throw new IOException("zlib data too short");
            int cmf = data[0], flg = data[1];
            if ((cmf & 0x0F) != 8 || ((cmf << 8) | flg) % 31 != 0) throw new IOException("incorrect zlib header");
            if ((flg & 0x20) != 0) throw new IOException("zlib preset dictionary not supported");

            var inflated = new MemoryStream();
            using (var body = new MemoryStream(data, 2, data.Length - 6))
            using (var inflater = new DeflateStream(body, CompressionMode.Decompress))
            {
                inflater.CopyTo(inflated);
            }
            var bytes = inflated.ToArray();
            uint expected = (uint)(data[data.Length - 4] << 24 | data[data.Length - 3] << 16 | data[data.Length - 2] << 8 | data[data.Length - 1]);
            if (Adler32(bytes) != expected) throw new IOException("incorrect zlib data check");
            _out.Write(bytes, 0, bytes.Length);
            _out.Flush();
        }

        private static uint Adler32(byte[] bytes)
        {
            uint a = 1, b = 0;
            foreach (var x in bytes)
            {
                a = (a + x) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_finished && _in.Length > 0) finish();
            base.Dispose(disposing);
        }

        public override void Flush()
        {
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => !_finished;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
