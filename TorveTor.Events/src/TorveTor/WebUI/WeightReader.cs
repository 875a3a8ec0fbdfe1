using System;
using System.Diagnostics;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;

namespace TorveTor.WebUI
{
    /// <summary>One reading of the scale: WData is the weight as the scale sent it (e.g. "1.235"), null when nothing was read.</summary>
    public class WeightInformation
    {
        public string WData { get; set; }
    }

    /// <summary>
    /// Reads the weighing scale on a serial port. The scale sends its readings as text frames ended by CR or LF
    /// (e.g. "ST,GS,+  1.235kg"); the weight is the number in the newest complete frame.
    /// </summary>
    public class WeightReader : IDisposable
    {
        private static readonly Regex Number = new Regex(@"[-+]?\d+(\.\d+)?");
        private SerialPort _port;
        private int _timeout;

        /// <summary>Opens the port (8 data bits, no parity, one stop bit); false when it can't be opened.</summary>
        public bool InitCom(string portName, int baudRate, int timeout)
        {
            try
            {
                _timeout = timeout;
                _port = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One) { ReadTimeout = timeout };
                _port.Open();
                return true;
            }
            catch (Exception)
            {
                Dispose();
                return false;
            }
        }

        /// <summary>Waits up to the timeout (at least two frames' time) for a complete frame and returns its weight.</summary>
        public WeightInformation ReadInfo(string devType)
        {
            var info = new WeightInformation();
            if (_port == null || !_port.IsOpen) return info;
            var text = new StringBuilder();
            var clock = Stopwatch.StartNew();
            string frame = null;
            while (clock.ElapsedMilliseconds < Math.Max(_timeout, 100) * 2)
            {
                if (_port.BytesToRead > 0)
                {
                    text.Append(_port.ReadExisting());
                    var frames = text.ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    var ended = text.Length > 0 && (text[text.Length - 1] == '\r' || text[text.Length - 1] == '\n');
                    var complete = ended ? frames.Length : frames.Length - 1;
                    for (int i = complete - 1; i >= 0 && frame == null; i--)
                        if (Number.IsMatch(frames[i])) frame = frames[i];
                    if (frame != null) break;
                }
                else
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
            if (frame != null)
                info.WData = decimal.Parse(Number.Match(frame).Value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            return info;
        }

        public void Dispose()
        {
            if (_port != null)
            {
                if (_port.IsOpen) _port.Close();
                _port.Dispose();
                _port = null;
            }
        }
    }
}
