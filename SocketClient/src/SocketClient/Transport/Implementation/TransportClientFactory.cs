/*
 * Builds connected TransportClient instances and keeps one background heartbeat loop running for
 * them. CreateClientAsync opens a blocking IPv4 TCP connection, wires the listener, sender,
 * channel handler and client around the socket, and replaces the factory's current sender and
 * client, so the loop always works on the latest pair. ReConnection sends a health-check int about
 * every 30 seconds. Once Recontime is 36 seconds old, it disposes the client, reconnects with
 * 10-second retries, repeats Init with the saved UserValidModel and calls Receive again. Dispose
 * tears down the client and stops the loop.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using CyvaVel.Core.Logger;
using TorveTor.Core.Common.NativeWifi;
using SocketClient.Internal;
using IServiceEntryLocate = SocketClient.Internal.IServiceEntryLocate;

namespace SocketClient.Transport.Implementation
{
    public class TransportClientFactory : ITransportClientFactory,IDisposable
    {
        private readonly IServiceEntryLocate _serviceEntryLocate;
        private readonly WlanClient _wlanClient;
        private MessageClientSender _messageSender;
        private TransportClient _transportClient;
        private EndPoint _endPoint;
        private Thread _thread;


        public TransportClientFactory(IServiceEntryLocate serviceEntryLocate)
        {
            _serviceEntryLocate = serviceEntryLocate;
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public ITransportClient CreateClientAsync(EndPoint endPoint)
        {
            Log.Write($"CreateClientAsync", MessageType.Info);
            // Connect blocks and throws SocketException on failure, which is the exception type
            // ReConnection retries on. The 6-second timeouts are set after connecting, so they do
            // not limit the connect itself.
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _endPoint = endPoint;
            //异常
            socket.Connect(endPoint);
            socket.SendTimeout = 6000;

            socket.ReceiveTimeout = 6000;

            MessageListener listener = new MessageListener();

            _messageSender = new MessageClientSender(socket);
                
            ChannelHandler channel = new ChannelHandler(listener, _messageSender);
            _transportClient = new TransportClient(socket, _messageSender, _serviceEntryLocate, listener, channel);
            Log.Write(_transportClient.Connected.ToString(), MessageType.Info);
            // A heartbeat thread starts only when none exists; reconnects reuse the running loop.
            if (_thread == null)
            {
                _thread = new Thread(ReConnection) {IsBackground = true};
                _thread.Start();
            }
            return _transportClient;
        }

        /// <summary>
        /// 掉线重连
        /// </summary>
        public async void ReConnection()
        {
            // The loop runs while it is the factory's current loop; Dispose or a restart replaces
            // _thread, which also stops a loop that an await has moved off its own thread.
            var self = Thread.CurrentThread;
            while (_thread == self)
            {
                try
                {
                    if (NetworkInterface.GetIsNetworkAvailable() && _transportClient.IsValid)
                    {
                        await _messageSender.SendIntAsync((int) TransportStatusEnum.HealthCheck);

                        Thread.Sleep(2);
                        //36秒收不到消息重新建立链接
                        if ((DateTime.Now - _transportClient.Recontime).TotalSeconds >= 36)
                        {
                            // Checks run about 30 seconds apart. If the last heartbeat value
                            // arrived at 0 s, the link passes the check at 30 s (30 < 36) and is
                            // rebuilt at the next check near 60 s, so detection takes between 36
                            // and roughly 66 seconds.
                            _transportClient.IsValid = false;
                            // The model is read before Dispose, which clears it, so the new client
                            // can repeat the same handshake.
                            var model = _transportClient.UserValid;
                            _transportClient.Dispose();
                            while (_thread == self)
                            {
                                try
                                {
                                    // This replaces _transportClient and _messageSender; since
                                    // _thread is already set, no second loop starts.
                                    CreateClientAsync(_endPoint);
                                    break;
                                }
                                catch (SocketException se)
                                {
                                    Log.Write(string.Format("socket接受出错"), MessageType.Error, GetType(), se);
                                    Thread.Sleep(10000);
                                }
                            }
                            if (_thread != self)
                            {
                                break;
                            }
                            // If Init is rejected, IsValid stays false, so later passes send no
                            // heartbeat and skip the age check, and the loop only sleeps.
                            await _transportClient.Init(model);
                            _transportClient.Receive();
                        }
                    }
                    Thread.Sleep(30000);
                }
                catch (ThreadAbortException e)
                {
                    break;
                }
                catch (Exception e)
                {
                    Log.Write(string.Format("socket接受出错"), MessageType.Error, GetType(), e);
                    // On any other error the loop ends and a fresh thread starts after 10 s, unless
                    // Dispose or a restart has replaced this loop meanwhile.
                    var next = new Thread(ReConnection) { IsBackground = true };
                    Thread.Sleep(10000);
                    if (Interlocked.CompareExchange(ref _thread, next, self) == self)
                    {
                        next.Start();
                    }
                    break;
                }

            }
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public ITransportClient CreateClientAsync(string domain, int port)
        {
            // Uses the first address the DNS lookup returns; the lookup blocks, and its exceptions
            // reach the caller.
            var ipAddress = Dns.GetHostEntry(domain).AddressList[0];
            return CreateClientAsync(new IPEndPoint(ipAddress, port));
        }

        public void  Dispose()
        {
            // Disposing the client closes its socket first; the abort then raises
            // ThreadAbortException in the loop thread, which the loop catches to exit.
            _transportClient.Dispose();
            _thread.Abort();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT) _thread.DisableComObjectEagerCleanup(); // COM only: Mono throws PlatformNotSupportedException
            _thread = null;
        }
    }
}
