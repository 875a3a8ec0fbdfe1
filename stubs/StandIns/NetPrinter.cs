// Stands in for the network receipt and kitchen printers ("NET" printers): PosPrint PrintSetting sends
// raw ESC/POS to port 9100 of the printer's address, one connection a ticket. This listener on
// 127.0.0.1 keeps each ticket's bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandIns
{
    public sealed class NetPrinter : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<byte[]> tickets = new List<byte[]>();

        public NetPrinter(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "printer " + port }.Start();
        }

        /// <summary>The tickets printed so far, oldest first.</summary>
        public List<byte[]> Tickets
        {
            get { lock (tickets) return tickets.ToList(); }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Receive(client)) { IsBackground = true }.Start();
            }
        }

        private void Receive(TcpClient client)
        {
            using (client)
            using (var ticket = new MemoryStream())
            {
                try { client.GetStream().CopyTo(ticket); }
                catch (IOException) { }
                lock (tickets)
                {
                    tickets.Add(ticket.ToArray());
                    Monitor.PulseAll(tickets);
                }
                Console.WriteLine("printer :{0} got a ticket of {1} bytes", ((IPEndPoint)listener.LocalEndpoint).Port, ticket.Length);
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
