/*
 * Sends text, raw bytes and integers over one socket given at construction, either synchronously
 * or as tasks. Text goes out as ASCII through the base class and integers as 4 big-endian bytes;
 * Dispose closes and releases the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CyvaVel.Core.Logger;
using SocketClient.Utilities;

namespace SocketClient.Transport.Implementation
{
    public class MessageClientSender : MessageSender, IMessageSender, IDisposable
    {
        private readonly Socket _socket;

        public MessageClientSender(Socket context)
        {
            _socket = context;
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            _socket.Close();
            _socket.Dispose();
        }

        #endregion

        #region Implementation of IMessageSender

        public void Send(string message)
        {
            // ASCII encoding turns any non-ASCII character into '?', so such text does not survive
            // this path.
            var binary = GetBinary(message);
            _socket.Send(binary);
        }


        public async Task SendAsync(string message)
        {
            var binary = GetBinary(message);
            await _socket.SendTaskAsync(binary);
        }

        public void SendBytes(byte[] bytes)
        {
            _socket.Send(bytes);


        }


        public async Task SendBytesAsync(byte[] bytes)
        {

            await _socket.SendTaskAsync(bytes);

           
        }

        public void SendInt(int message)
        {

            // HostToNetworkOrder makes the bytes big-endian, so 10 is sent as 00 00 00 0A, which
            // is what ChannelReadIntAsync expects.
            var buf = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(message));
            _socket.Send(buf);
            
        }

        public async Task SendIntAsync(int message)
        {
            try
            {
                // Unlike SendInt, this skips the send when the socket is missing or disconnected,
                // and it logs a SocketException instead of throwing it; other exceptions still
                // propagate.
                if (_socket != null&&_socket.Connected)
                {
                    var buf = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(message));
                    await _socket.SendTaskAsync(buf);
                }
            }
            catch (SocketException ex)
            {
                Log.Write(string.Format("socket接受出错"), MessageType.Error,
                    GetType(), ex);
            }

        }
        #endregion
    }
}
