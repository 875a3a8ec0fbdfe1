// Stand-ins for the servers the till talks to that can't be had here (head office, the cloud relay, the pay
// gateway, ...): each listens on 127.0.0.1 only, on the port that the program's App.config points at.
using System;
using System.Collections.Generic;
using System.Threading;

namespace StandIns
{
    public static class Program
    {
        /// <summary>Starts every stand-in and runs until the process is stopped.</summary>
        public static void Main(string[] args)
        {
            var servers = new List<IDisposable>
            {
                new HeadOffice(8090),
                new PayGateway(8093),
                new SmsGateway(8094),
                new TakeawayPlatforms(8095, "data/takeaway-orders.json"),
                new CloudOrderFeed(8096, "data/phone-orders.json"),
                new CloudRelay(8032),
                new NetPrinter(9100),
                new Scale("/tmp/ttyScale", 1.235m),
                new CustomerDisplay("/tmp/ttyDisplay"),
                new SerialDevice("/tmp/COM1"),
                new SerialDevice("/tmp/LPT1"),
            };
            Console.WriteLine("stand-ins listening on 127.0.0.1; Ctrl+C stops them");
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            servers.ForEach(s => s.Dispose());
        }
    }
}
