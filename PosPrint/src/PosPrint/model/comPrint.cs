using System.IO.Ports;
using System.Text;

namespace PosPrint.model
{
    /// <summary>
    /// Serial-port printer or customer display. The port is opened (8 data bits, no parity, one
    /// stop bit) when the object is made; ClosePort closes it.
    /// </summary>
    public class comPrint
    {
        private SerialPort port;

        public comPrint(string portName, int baudRate)
        {
            port = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);
            port.Open();
        }

        public void Write(byte[] data)
        {
            port.Write(data, 0, data.Length);
        }

        public void Write(byte[] data, int length)
        {
            port.Write(data, 0, length);
        }

        /// <summary>
        /// Text goes out in the system code page, as the printed text does.
        /// </summary>
        public void Write(string text)
        {
            byte[] data = Encoding.Default.GetBytes(text ?? string.Empty);
            port.Write(data, 0, data.Length);
        }

        public void ClosePort()
        {
            if (port.IsOpen)
            {
                port.Close();
            }
            port.Dispose();
        }
    }
}
