/*
 * Tests the socket client against a relay side that the test plays itself over a loopback
 * TcpListener. Register answers the handshake that Init waits for, and the encrypted answer it
 * sends decides whether the client ends up valid. SendCommand frames a command the way a relay
 * does: gb2312 XML, packed by ZlibPack, Base64, then a length after marker 13. It reads back the
 * client's encrypted ServerResult. The echo service is the routed target, and its answer shows
 * that the command reached it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JalranexServer.Common;
using SocketClient;
using SocketClient.Internal;
using SocketClient.Internal.Implementation;
using SocketClient.Message;
using SocketClient.Transport;
using SocketClient.Transport.Implementation;
using SocketClient.Utilities;
using TorveTor.Core.Common;
using TorveTor.Core.System.Module;
using TorveTor.Tests.IModuleServices;
using Xunit;
using static StandIns.CloudRelay;

namespace TorveTor.Tests.IModuleServices
{
    [ServiceBundle("api/{Service}/{Method}")]
    public interface ISocketEchoService
    {
        [ServiceRoute("Echo")]
        ServerResult Echo(ClientCommand clientcommand);
    }

    public class SocketEchoService : ISocketEchoService
    {
        public ServerResult Echo(ClientCommand clientcommand)
        {
            // It returns the command's desk number as ReturnMsg and the same session, so the test
            // can tell that this method answered this command.
            return new ServerResult { ReturnCode = "0", ReturnMsg = clientcommand.DeskNo, SessionId = clientcommand.SessionId };
        }
    }
}

namespace TorveTor.Tests
{
    /// <summary>The socket client against a relay played on 127.0.0.1: ints are 4-byte big-endian.</summary>
    [Collection("ServiceContainer")]
    public class SocketClientTests
    {
        /// <summary>
        /// This encoding is used for both the command XML and the bytes of its Base64 text in
        /// SendCommand.
        /// </summary>
        private static readonly Encoding Gb2312 = Encoding.GetEncoding("gb2312");

        [Fact]
        public void RefusedRegistrationLeavesTheClientInvalid()
        {
            // Loading these modules lets StaticGetService resolve ITransportClientFactory; the
            // second test builds its factory by hand instead.
            ModuleLoader.Load(new[] { typeof(SocketClientTests).Assembly, typeof(ServiceBase).Assembly, typeof(SocketClientModule).Assembly });
            var factory = ServiceBase.StaticGetService<ITransportClientFactory>();
            var listener = Listen();
            try
            {
                var client = (TransportClient)factory.CreateClientAsync(listener.LocalEndpoint);
                using (var relay = Accept(listener))
                {
                    // Register runs on its own task because Init waits for replies that the relay
                    // side must write; both waits give up after 10 s.
                    var registration = Task.Run(() => Register(relay.GetStream(), "ErrRz\tdog not registered"));
                    Assert.True(client.Init(new UserValidModel { CltDogNo = "7-12", CltStoreName = "Store", CltVersion = "V20200423" }).Wait(10000));
                    Assert.True(registration.Wait(10000));

                    var sent = registration.Result;
                    Assert.StartsWith("DES\t", sent);
                    // The text after "DES\t" decrypts to tab-separated fields: the first seven are
                    // checked, and the count is fixed at 17.
                    var fields = NetConvertHelper.DecryptData(sent.Substring(4)).Split('\t');
                    Assert.Equal(new[] { "7-12", "Store", "", "", "V20200423", "C", "Y" }, fields.Take(7));
                    Assert.Equal(17, fields.Length);
                    // Init completed, but the refusing answer leaves the client invalid.
                    Assert.False(client.IsValid);
                }
            }
            finally
            {
                factory.Dispose();
                listener.Stop();
            }
        }

        [Fact]
        public void CommandFrameRunsTheRoutedServiceAndTheAnswerGoesBack()
        {
            ModuleLoader.Load(new[] { typeof(SocketClientTests).Assembly, typeof(ServiceBase).Assembly });
            // Only ISocketEchoService gets service entries, so "Echo" is routed and
            // "NoSuchCommand" matches no entry.
            var entries = new AttributeServiceEntryProvider(new[] { typeof(ISocketEchoService) },
                new ClrServiceEntryFactory(new DefaultServiceIdGenerator(), new DefaultTypeConvertibleService(new DefaultTypeConvertibleProvider())));
            var factory = new TransportClientFactory(new DefaultServiceEntryLocate(new DefaultServiceEntryManager(new IServiceEntryProvider[] { entries })));
            var listener = Listen();
            try
            {
                var client = (TransportClient)factory.CreateClientAsync(listener.LocalEndpoint);
                using (var relay = Accept(listener))
                {
                    var stream = relay.GetStream();
                    var registration = Task.Run(() => Register(stream, "ok"));
                    Assert.True(client.Init(new UserValidModel { CltDogNo = "7-12", CltStoreName = "Store" }).Wait(10000));
                    Assert.True(registration.Wait(10000));
                    Assert.True(client.IsValid);
                    // Receive starts the client reading command frames; without it, the relay's
                    // reads in SendCommand would time out after 10 s.
                    client.Receive();

                    var session = Guid.NewGuid();
                    var result = SendCommand(stream, new ClientCommand { Command = "Echo", DeskNo = "A08", SessionId = session });
                    Assert.Equal("0", result.ReturnCode);
                    Assert.Equal("A08", result.ReturnMsg);
                    Assert.Equal(session, result.SessionId);

                    // A command no service answers still gets an answer: ReturnCode -1 with the session.
                    result = SendCommand(stream, new ClientCommand { Command = "NoSuchCommand", SessionId = session });
                    Assert.Equal("-1", result.ReturnCode);
                    Assert.Equal(session, result.SessionId);
                }
            }
            finally
            {
                factory.Dispose();
                listener.Stop();
            }
        }

        private static TcpListener Listen()
        {
            // Port 0 lets the system pick a free port, so these tests do not clash with the
            // fixture's fixed ports.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        }

        private static TcpClient Accept(TcpListener listener)
        {
            var relay = listener.AcceptTcpClient();
            // Every read on the relay side gives up after 10 s instead of hanging the test.
            relay.ReceiveTimeout = 10000;
            return relay;
        }

        /// <summary>The relay's side of Init; returns the registration text the client sent.</summary>
        internal static string Register(NetworkStream stream, string answer)
        {
            // The client sends Version and then Partition; the relay answers ReadSub; the client
            // then sends SendData, a length, and that many ASCII bytes.
            Assert.Equal((int)TransportStatusEnum.Version, ReadInt(stream));
            Assert.Equal((int)TransportStatusEnum.Partition, ReadInt(stream));
            WriteInt(stream, (int)TransportStatusEnum.ReadSub);
            Assert.Equal((int)TransportStatusEnum.SendData, ReadInt(stream));
            var sent = Encoding.ASCII.GetString(ReadBytes(stream, ReadInt(stream)));
            // The answer goes back encrypted with the same helper the client decrypts with, length
            // first.
            var reply = Encoding.ASCII.GetBytes(NetConvertHelper.EncryptData(answer));
            WriteInt(stream, reply.Length);
            stream.Write(reply, 0, reply.Length);
            return sent;
        }

        /// <summary>Marker 13, then length + Base64 of the zlib-packed command XML; reads the client's DES answer.
        /// The marker comes in one TCP write with the first half of the frame, the rest later.</summary>
        private static ServerResult SendCommand(NetworkStream stream, ClientCommand command)
        {
            var xml = XmlHelper.Serializer(typeof(ClientCommand), command, "gb2312", "");
            var payload = Gb2312.GetBytes(Convert.ToBase64String(ZlibPack(Gb2312.GetBytes(xml))));
            var frame = new MemoryStream();
            // HostToNetworkOrder makes each int big-endian on a little-endian machine; for
            // example, 13 goes out as bytes 00 00 00 0D.
            frame.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(13)), 0, 4);
            frame.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(payload.Length)), 0, 4);
            frame.Write(payload, 0, payload.Length);
            var bytes = frame.ToArray();
            // The frame is split in two writes with a 300 ms pause, so the client must join a
            // frame from more than one read.
            var half = bytes.Length / 2;
            stream.Write(bytes, 0, half);
            Thread.Sleep(300);
            stream.Write(bytes, half, bytes.Length - half);

            // The client answers with the GetData status, a length, and ASCII text that decrypts
            // to the ServerResult XML.
            Assert.Equal((int)TransportStatusEnum.GetData, ReadInt(stream));
            var answer = ReadBytes(stream, ReadInt(stream));
            return (ServerResult)XmlHelper.Deserialize(typeof(ServerResult), NetConvertHelper.DecryptData(Encoding.ASCII.GetString(answer)));
        }

        /// <summary>zlib format (RFC 1950): header, deflate body, Adler-32.</summary>
        internal static byte[] ZlibPack(byte[] data)
        {
            var output = new MemoryStream();
            // The bytes 0x78 0x9C form a valid zlib header: 0x789C is 30876, a multiple of 31 as
            // the header check requires.
            output.WriteByte(0x78);
            output.WriteByte(0x9C);
            // leaveOpen is true so that disposing the DeflateStream flushes its last block without
            // closing output, which still needs the checksum.
            using (var deflate = new DeflateStream(output, CompressionMode.Compress, true))
            {
                deflate.Write(data, 0, data.Length);
            }
            // This is Adler-32: a starts at 1 and b at 0, both kept mod 65521; for the single byte
            // 0x41, a = 66 and b = 66, giving 0x00420042.
            uint a = 1, b = 0;
            foreach (var x in data)
            {
                a = (a + x) % 65521;
                b = (b + a) % 65521;
            }
            // The checksum is written big-endian after the deflate body; the cast to int only
            // feeds HostToNetworkOrder and keeps all 32 bits.
            output.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)((b << 16) | a))), 0, 4);
            return output.ToArray();
        }
    }
}
