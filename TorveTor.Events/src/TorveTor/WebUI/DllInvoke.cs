using System;
using System.IO;
using System.Runtime.InteropServices;

namespace TorveTor.WebUI
{
    /// <summary>ReadRfid.dll: opens the tray reader (type 2 = serial port) and returns 0 when it is open.</summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    public delegate int InitRFIDConn(int type, string ip, string ipPort, string comPort, string baud, string format);

    /// <summary>ReadRfid.dll: the tags on the tray as ANSI text joined by '@'.</summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr TryReadRFTag();

    /// <summary>ReadRfid.dll: closes the reader, 0 on success.</summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int Dis_pose();

    /// <summary>
    /// Loads a device library at run time and hands out its functions as delegates. A library or a
    /// function that can't be found gives null, so callers can go on without the device.
    /// Windows: LoadLibrary/GetProcAddress; elsewhere dlopen/dlsym, where "X.dll" is also looked for
    /// as "libX.so", first next to the program.
    /// </summary>
    public class DllInvoke
    {
        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;
        private IntPtr _lib;

        public DllInvoke(string dllPath)
        {
            foreach (var name in Candidates(dllPath))
            {
                _lib = IsWindows ? LoadLibrary(name) : dlopen(name, RTLD_NOW);
                if (_lib != IntPtr.Zero) break;
            }
        }

        /// <summary>The function as a delegate of the given type, or null.</summary>
        public Delegate Invoke(string apiName, Type t)
        {
            if (_lib == IntPtr.Zero) return null;
            var api = IsWindows ? GetProcAddress(_lib, apiName) : dlsym(_lib, apiName);
            return api == IntPtr.Zero ? null : Marshal.GetDelegateForFunctionPointer(api, t);
        }

        public void FreeLib()
        {
            if (_lib == IntPtr.Zero) return;
            if (IsWindows) FreeLibrary(_lib); else dlclose(_lib);
            _lib = IntPtr.Zero;
        }

        private static string[] Candidates(string dllPath)
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            if (IsWindows) return new[] { Path.Combine(dir, dllPath), dllPath };
            var file = Path.GetFileName(dllPath);
            var so = "lib" + Path.GetFileNameWithoutExtension(file) + ".so";
            return new[] { Path.Combine(dir, file), Path.Combine(dir, so), dllPath, so };
        }

        private const int RTLD_NOW = 2;

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        private static extern IntPtr LoadLibrary(string path);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        private static extern IntPtr GetProcAddress(IntPtr lib, string funcName);

        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr lib);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr handle, string symbol);

        [DllImport("libdl.so.2")]
        private static extern int dlclose(IntPtr handle);
    }
}
