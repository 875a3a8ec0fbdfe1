/*
 * Declares P/Invoke entry points into the native mwrf_mtr350.dll card-reader library, all using
 * the stdcall convention, under friendlier C# names. Init takes a port and baud rate. Every other
 * call takes an icdev argument first, then a sector or block address and either a value or a
 * buffer. SetLastError is on throughout, so Marshal.GetLastWin32Error can be read right after a
 * failing call.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace CL.Hardware.ICCard
{
    public static class MWRFMTR350Native
    {
        /// <summary>
        /// The library's rf_init. Unlike every other entry here, it takes no icdev argument.
        /// </summary>
        [DllImport("mwrf_mtr350.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_init")]
        public extern static int Init(short port, int baud);

        [DllImport("mwrf_mtr350.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true, EntryPoint = "rf_exit")]
        public extern static int Close(int icdev);

        [DllImport("mwrf_mtr350.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_beep")]
        public extern static int Beep(int icdev, int version);

        /// <summary>
        /// The native side writes into the caller's byte array, so the array must be allocated
        /// large enough before the call.
        /// </summary>
        [DllImport("mwrf_mtr350.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_get_status")]
        public extern static int GetStatus(int icdev, byte[] version);

        [DllImport("mwrf_mtr350.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_authentication")]
        public extern static short Authentication(int icdev, int mode, int secnr);

        /// <summary>
        /// Loads a sector key into the reader from the byte buffer passed as an LPArray. In the
        /// card helper, this load is always followed by Authentication on the same mode and sector.
        /// </summary>
        [DllImport("mwrf_mtr350.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_load_key_hex")]
        public extern static short LoadKeyHex(int icdev, int mode, int secnr, [MarshalAs(UnmanagedType.LPArray)]byte[] keybuff);


        /// <summary>
        /// Maps to rf_card. The ref argument receives a value from the native side.
        /// </summary>
        [DllImport("mwrf_mtr350.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_card")]
        public extern static short SearchCard(int icdev, int mode, ref int secnr);

        [DllImport("mwrf_mtr350.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_initval")]
        public extern static short InitWithValue(int icdev, int address, uint val);

        [DllImport("mwrf_mtr350.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_readval")]
        public extern static short ReadCardValue(int icdev, int address, out uint val);

        [DllImport("mwrf_mtr350.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_decrement")]
        public extern static short DecrementCardValue(int icdev, int address, uint val);

        [DllImport("mwrf_mtr350.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_increment")]
        public extern static short IncrementCardValue(int icdev, int address, uint val);

        /// <summary>
        /// The StringBuilder is marshalled as LPStr, so its capacity sets the size of the ANSI
        /// buffer the native code can fill.
        /// </summary>
        [DllImport("mwrf_mtr350.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "rf_read")]
        public extern static short ReadCard(int icdev, int address, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sdata);

    }
}
