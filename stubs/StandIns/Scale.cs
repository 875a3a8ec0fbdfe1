// Stands in for the weighing scale on a serial port, read by the till's WeightReader: the scale
// sends its reading over and over as text frames ("ST,GS,+  1.235kg" and CR LF, ST = stable,
// GS = gross), ten a second. A frame the till has not read by the time the next one goes out is
// dropped, as the reading is only of use while it is current.
using System;
using System.Globalization;
using System.Text;
using System.Threading;

namespace StandIns
{
    public sealed class Scale : SerialDevice
    {
        private readonly Timer timer;
        private readonly object sync = new object();
        private decimal weight;
        private bool sent;

        public Scale(string link, decimal weight = 0) : base(link)
        {
            this.weight = weight;
            timer = new Timer(_ => SendReading(), null, 0, 100);
        }

        /// <summary>The weight on the scale, in kg.</summary>
        public decimal Weight
        {
            get { lock (sync) return weight; }
        }

        /// <summary>Puts a weight on the scale; returns once the scale has sent it.</summary>
        public void Put(decimal kg)
        {
            lock (sync)
            {
                weight = kg;
                sent = false;
                while (!sent) Monitor.Wait(sync);
            }
        }

        private void SendReading()
        {
            decimal w = Weight;
            DropUnread();
            Send(Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "ST,GS,{0}{1,7:0.000}kg\r\n", w < 0 ? "-" : "+", Math.Abs(w))));
            lock (sync)
            {
                sent = w == weight;
                Monitor.PulseAll(sync);
            }
        }

        protected override void OnReceived(byte[] data)
        {
        }

        public override void Dispose()
        {
            using (var done = new ManualResetEvent(false))
            {
                timer.Dispose(done);
                done.WaitOne();
            }
            base.Dispose();
        }
    }
}
