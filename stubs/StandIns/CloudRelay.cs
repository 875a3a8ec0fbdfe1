// Stands in for the cloud relay that pushes commands to the till over a socket, written from its caller,
// SocketClient TransportClient (opened by TorveTor.Events FormEvents at login and in RunHost, at appSettings RelayHost:RelayPort).
// Every int is 4 bytes, big-endian. Registration: the client sends Version 2 and Partition 3, the relay
// answers ReadSub 4; the client sends SendData 5, the length and "DES\t" + the encrypted registration
// (dog number, store name, edition passwords, feature flags, tab-separated); the relay answers a length
// and its encrypted reply, and the client handles commands only after a reply that starts with "ok".
// That registration is the program's licence check and no licence can be had here: this relay refuses
// every registration and closes the link, so it never holds an accepted client, and commands (marker 13,
// then length + Base64 of zlib data) go only to accepted clients: it pushes none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JalranexServer.Common;

namespace StandIns
{
    public sealed class CloudRelay : IDisposable
    {
        private const int Version = 2, Partition = 3, ReadSub = 4, SendData = 5;

        /// <summary>One registration a client sent, as the relay read it, and the reply it got.</summary>
        public sealed class Registration
        {
            /// <summary>The decrypted fields: dog number, store name, passwords, version, flags.</summary>
            public string[] Fields;
            public string DogNo => Fields.Length > 0 ? Fields[0] : "";
            public string StoreName => Fields.Length > 1 ? Fields[1] : "";
            public string Reply;
            public DateTime At = DateTime.Now;
        }

        private readonly TcpListener listener;
        private readonly List<Registration> registrations = new List<Registration>();
        private int open;

        public CloudRelay(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "relay " + port }.Start();
        }

        /// <summary>The registrations read so far, oldest first.</summary>
        public List<Registration> Registrations
        {
            get { lock (registrations) return registrations.ToList(); }
        }

        /// <summary>Links still open (a refused client's link is closed once the reply is sent).</summary>
        public int OpenLinks => Volatile.Read(ref open);

        /// <summary>Waits until the given number of registrations were answered; false on timeout.</summary>
        public bool WaitForRegistrations(int count, int timeoutMs)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            lock (registrations)
            {
                while (registrations.Count < count)
                {
                    var left = (int)(end - DateTime.Now).TotalMilliseconds;
                    if (left <= 0 || !Monitor.Wait(registrations, left)) return registrations.Count >= count;
                }
                return true;
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                Interlocked.Increment(ref open);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    client.ReceiveTimeout = 30000;
                    var stream = client.GetStream();
                    int first = ReadInt(stream), second = ReadInt(stream);
                    if (first != Version || second != Partition)
                    {
                        // Not a till's registration: no ReadSub, the link is closed.
                        Console.WriteLine("relay: not a registration ({0}, {1}), link closed", first, second);
                        return;
                    }
                    WriteInt(stream, ReadSub);
                    var marker = ReadInt(stream);
                    if (marker != SendData) return;
                    var sent = Encoding.ASCII.GetString(ReadBytes(stream, ReadInt(stream)));
                    var fields = sent.StartsWith("DES\t") ? NetConvertHelper.DecryptData(sent.Substring(4)).Split('\t') : new string[0];
                    var registration = new Registration { Fields = fields };
                    registration.Reply = "refused\t" + registration.DogNo + "\tno licence can be granted by this relay";
                    var reply = Encoding.ASCII.GetBytes(NetConvertHelper.EncryptData(registration.Reply));
                    WriteInt(stream, reply.Length);
                    stream.Write(reply, 0, reply.Length);
                    stream.Flush();
                    client.Client.Shutdown(SocketShutdown.Send);
                    lock (registrations)
                    {
                        registrations.Add(registration);
                        Monitor.PulseAll(registrations);
                    }
                    Console.WriteLine("relay: registration of {0} ({1}) refused", registration.DogNo, registration.StoreName);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
            {
                Console.WriteLine("relay: link dropped ({0})", ex.Message);
            }
            finally
            {
                Interlocked.Decrement(ref open);
            }
        }

        /// <summary>The relay link's framing (a big-endian int, a length-prefixed block): the tests' own relays use it too.</summary>
        public static int ReadInt(Stream stream)
        {
            return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(ReadBytes(stream, 4), 0));
        }

        public static void WriteInt(Stream stream, int value)
        {
            stream.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value)), 0, 4);
        }

        public static byte[] ReadBytes(Stream stream, int count)
        {
            if (count < 0 || count > 1024 * 1024) throw new IOException("bad length " + count);
            var bytes = new byte[count];
            for (var read = 0; read < count;)
            {
                var n = stream.Read(bytes, read, count - read);
                if (n == 0) throw new EndOfStreamException();
                read += n;
            }
            return bytes;
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
