/*
 * Reads data off a connected socket and decodes it as UTF-8 or GB2312 text, a big-endian integer
 * or raw bytes. Each method issues exactly one receive, which may return fewer bytes than asked,
 * so callers get whatever arrived in that call. Only ChannelReadAsync hands its result on, passing
 * the text and the stored sender to the listener.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SocketClient.Utilities;

namespace SocketClient.Transport.Implementation
{
    public class ChannelHandler
    {
        private readonly IMessageListener _messageListener;
        private readonly IMessageSender _messageSender;

        public ChannelHandler(IMessageListener messageListener, IMessageSender messageSender)
        {
            _messageListener = messageListener;
            _messageSender = messageSender;
        }

        public async Task ChannelReadAsync(Socket socket)
        {
            var buf = new byte[4096];
            var result = await socket.ReceiveTaskAsync(buf, 0, buf.Length);
            // Only the received count is decoded, so the unused end of the buffer adds no
            // characters.
            var message = Encoding.UTF8.GetString(buf, index: 0, count: result);
            _messageListener.OnReceived(_messageSender, message);
        }

        public async Task<string> ChannelReadStringAsync(Socket socket,int size=0)
        {
            try
            {
                // A size of 0 means an 8096-byte buffer; otherwise exactly size bytes are
                // requested, though a single receive can return fewer.
                var buf = new byte[size==0? 8096:size];
                var result = await socket.ReceiveTaskAsync(buf, 0, size==0?buf.Length:size);
                 return Encoding.GetEncoding("gb2312").GetString(buf, index: 0, count: result);
            }
            catch (Exception ex)
            {
                throw ex;
            }
           
        }

        public string ChannelReadString(Socket socket, int size = 0)
        {
            try
            {
                var buf = new byte[size == 0 ? 8096 : size];
                var result = socket.Receive(buf, size == 0 ? buf.Length : size, SocketFlags.None);
                return Encoding.GetEncoding("gb2312").GetString(buf, index: 0, count: result);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }



        public async Task<byte[]> ChannelReadBytesAsync(Socket socket)
        {
            try
            {
                var buf = new byte[8096];
                await socket.ReceiveTaskAsync(buf, 0, buf.Length);
                // The whole 8096-byte buffer is returned whatever the receive count was, so bytes
                // past what arrived stay zero.
                return buf;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }


        public async Task<int> ChannelReadIntAsync(Socket socket)
        {
            try
            {
                var buf = new byte[4];
                await socket.ReceiveTaskAsync(buf, 0, buf.Length);
                // Network order is big-endian, so 00 00 00 0A becomes 10.
                return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(buf, 0));
            }
            catch (Exception ex)
            {
                
                throw ex ;
            }
          
        }

        public int ChannelReadInt(Socket socket, int size)
        {
            try
            {
                // A size of 0 means 4 bytes, and BitConverter reads only the first 4 bytes of any
                // larger buffer.
                var buf = new byte[size == 0 ? 4 : size];
                socket.Receive(buf, size == 0 ? buf.Length : size, SocketFlags.None);
                return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(buf, 0));
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        public int ChannelReadInt(Socket socket)
        {
            try
            {
                var buf = new byte[4096];
                // Up to 4096 bytes are taken from the socket but only the first 4 are used, so
                // anything received after the integer is dropped.
                socket.Receive(buf);
                return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(buf, 0));
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
    }
}
