// Stands in for a device at the far end of a serial or parallel cable (scale, customer display,
// COM or LPT printer): a pseudo-terminal whose master side this class holds, its slave side reached
// through a fixed link (e.g. /tmp/COM1) that the till's settings name as the port. The line is raw
// (no echo, no newline translation). Every byte the till sends is recorded; subclasses answer.
// Mono's SerialPort needs stubs/devices/bin/libserialpty.so preloaded to open a pty (see the README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace StandIns
{
    public class SerialDevice : IDisposable
    {
        private const int O_RDWR = 2, O_NOCTTY = 0x100, POLLIN = 1, TCSANOW = 0, TCIFLUSH = 0;

        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] private static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc", SetLastError = true)] private static extern int tcsetattr(int fd, int actions, byte[] termios);
        [DllImport("libc", SetLastError = true)] private static extern int tcflush(int fd, int queue);
        [DllImport("libc", SetLastError = true)] private static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] private static extern int unlink(string path);
        [DllImport("libc", SetLastError = true)] private static extern int poll(PollFd[] fds, UIntPtr count, int timeout);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr read(int fd, byte[] buffer, UIntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr write(int fd, byte[] buffer, UIntPtr count);

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int Fd;
            public short Events;
            public short Revents;
        }

        private readonly int master;
        private readonly int slave;
        private readonly Thread reader;
        private readonly List<byte> received = new List<byte>();
        private volatile bool stopping;

        /// <summary>The path the till opens.</summary>
        public string Link { get; }

        public SerialDevice(string link)
        {
            Link = link;
            master = Check(posix_openpt(O_RDWR | O_NOCTTY), "posix_openpt");
            Check(grantpt(master), "grantpt");
            Check(unlockpt(master), "unlockpt");
            string slavePath = Marshal.PtrToStringAnsi(ptsname(master));
            // The device keeps the slave side open itself: the line stays up between the till's
            // opens, and its raw settings stay.
            slave = Check(open(slavePath, O_RDWR | O_NOCTTY), "open " + slavePath);
            var termios = new byte[256];
            Check(tcgetattr(slave, termios), "tcgetattr");
            cfmakeraw(termios);
            Check(tcsetattr(slave, TCSANOW, termios), "tcsetattr");
            unlink(link);
            Check(symlink(slavePath, link), "symlink " + link);
            reader = new Thread(Read) { IsBackground = true, Name = "device " + link };
            reader.Start();
        }

        /// <summary>Everything the till has sent so far.</summary>
        public byte[] Received
        {
            get { lock (received) return received.ToArray(); }
        }

        /// <summary>Forgets what was received.</summary>
        public void Clear()
        {
            lock (received) received.Clear();
        }

        /// <summary>Waits until the received bytes satisfy the condition; false after the timeout.</summary>
        public bool WaitFor(Func<byte[], bool> condition, int timeoutMs = 5000)
        {
            var until = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (received)
            {
                while (!condition(received.ToArray()))
                {
                    var left = until - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero) return false;
                    Monitor.Wait(received, left);
                }
                return true;
            }
        }

        /// <summary>Called on the reader thread with each chunk the till sends.</summary>
        protected virtual void OnReceived(byte[] data)
        {
            Console.WriteLine("{0} got {1} bytes", Link, data.Length);
        }

        /// <summary>Sends bytes to the till.</summary>
        protected void Send(byte[] data)
        {
            Check((int)write(master, data, (UIntPtr)data.Length), "write");
        }

        /// <summary>Drops what was sent to the till and not yet read by it.</summary>
        protected void DropUnread()
        {
            tcflush(slave, TCIFLUSH);
        }

        private void Read()
        {
            var fds = new[] { new PollFd { Fd = master, Events = POLLIN } };
            var buffer = new byte[4096];
            while (!stopping)
            {
                fds[0].Revents = 0;
                if (poll(fds, (UIntPtr)1, 100) <= 0 || (fds[0].Revents & POLLIN) == 0) continue;
                int n = (int)read(master, buffer, (UIntPtr)buffer.Length);
                if (n <= 0) continue;
                var data = buffer.Take(n).ToArray();
                lock (received)
                {
                    received.AddRange(data);
                    Monitor.PulseAll(received);
                }
                OnReceived(data);
            }
        }

        public virtual void Dispose()
        {
            stopping = true;
            reader.Join();
            unlink(Link);
            close(slave);
            close(master);
        }

        private static int Check(int result, string call)
        {
            if (result < 0) throw new IOException(call + " failed, errno " + Marshal.GetLastWin32Error());
            return result;
        }
    }
}
