// Stands in for the customer pole display (a VT-LED8C style LED display) on a serial port, which
// PosPrint GSPerforms drives: ESC @ resets it, FF clears it, ESC s n lights a lamp (1 price, 2 total,
// 3 collection, 4 change), ESC Q A followed by text and CR shows that text.
using System;
using System.Text;

namespace StandIns
{
    public sealed class CustomerDisplay : SerialDevice
    {
        private static readonly string[] Lamps = { null, "price", "total", "collection", "change" };

        public CustomerDisplay(string link) : base(link)
        {
        }

        /// <summary>The lamp lit now (null: none).</summary>
        public string Lamp => Show().Lamp;

        /// <summary>The text shown now.</summary>
        public string Text => Show().Text;

        protected override void OnReceived(byte[] data)
        {
            var shown = Show();
            Console.WriteLine("{0} shows {1} [{2}]", Link, shown.Text, shown.Lamp);
        }

        private (string Lamp, string Text) Show()
        {
            byte[] data = Received;
            string lamp = null, text = "";
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] == 0x0C)
                {
                    text = "";
                }
                else if (data[i] == 0x1B && i + 1 < data.Length && data[i + 1] == (byte)'@')
                {
                    lamp = null;
                    text = "";
                    i++;
                }
                else if (data[i] == 0x1B && i + 2 < data.Length && data[i + 1] == (byte)'s')
                {
                    int n = data[i + 2] - '0';
                    lamp = n >= 1 && n < Lamps.Length ? Lamps[n] : null;
                    i += 2;
                }
                else if (data[i] == 0x1B && i + 2 < data.Length && data[i + 1] == (byte)'Q' && data[i + 2] == (byte)'A')
                {
                    int end = System.Array.IndexOf(data, (byte)0x0D, i + 3);
                    if (end < 0) break;
                    text = Encoding.Default.GetString(data, i + 3, end - i - 3);
                    i = end;
                }
            }
            return (lamp, text);
        }
    }
}
