using Microsoft.Win32.SafeHandles;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace PosPrint.model
{
    /// <summary>
    /// Parallel-port printer, written to as a file: the port name (LPT1) on Windows, a device
    /// path such as /dev/lp0 elsewhere.
    /// </summary>
    public class LTPPrint
    {
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint OPEN_EXISTING = 3;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        private string portName;
        private FileStream stream;

        public LTPPrint(string port)
        {
            portName = port;
        }

        /// <summary>
        /// Opens the port for writing; false when it cannot be opened.
        /// </summary>
        public bool Open()
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    // FileStream will not open a device name such as LPT1 by path, so the handle
                    // comes from CreateFile.
                    SafeFileHandle handle = CreateFile(portName, GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
                    if (handle.IsInvalid)
                    {
                        return false;
                    }
                    stream = new FileStream(handle, FileAccess.Write);
                }
                else
                {
                    stream = new FileStream(portName, FileMode.Open, FileAccess.Write);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Write(byte[] data)
        {
            stream.Write(data, 0, data.Length);
        }

        public void Close()
        {
            if (stream != null)
            {
                stream.Flush();
                stream.Close();
                stream = null;
            }
        }
    }
}
