/*
 * Wraps Socket's Begin/End methods as Tasks with FromAsync, plus one blocking receive,
 * AsyncReveive, that waits on a static ManualResetEvent. That event is shared by every call on
 * every socket, and each call resets it before starting its receive.
 */
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SocketClient.Utilities
{
    public static class SocketExtensions
    {
        public static Task ConnectTaskAsync(this Socket socket, string host, int port)
        {
            return
                Task.Factory.FromAsync(socket.BeginConnect(host, port, null, null),
                    socket.EndConnect);
        }

        public static Task<int> ReceiveTaskAsync(this Socket socket, byte[] buffer, int offset, int count)
        {
            // The task result is the byte count from EndReceive, which is 0 when the peer has
            // closed the connection.
            return
                Task<int>.Factory.FromAsync(socket.BeginReceive(buffer, offset, count, SocketFlags.None, null, socket),
                    socket.EndReceive);

        }

        private static ManualResetEvent receiveDone = new ManualResetEvent(false);
        public static int AsyncReveive(this Socket socket, byte[] buffer, int offset, int count)
        {
            try
            {
             
                var resultNum = 0;
                receiveDone.Reset();
                socket.BeginReceive(buffer, offset, count, SocketFlags.None, asyncResult =>
                {
                    try
                    {
                        resultNum = socket.EndReceive(asyncResult);
                    }
                    catch (System.Exception ex)
                    {
                        resultNum = 0;
                        System.Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        // Set runs even when EndReceive throws, so WaitOne cannot block forever on
                        // a failed receive; the count is then 0.
                        receiveDone.Set();
                    }
                    // This log line runs after Set, so it may print after the method has returned.
                    // It decodes the whole buffer, not just the received bytes.
                    System.Console.WriteLine(string.Format("客户端发送消息:{0}",
                        Encoding.UTF8.GetString(buffer)));
                }, null);
                receiveDone.WaitOne();
                return resultNum;
            }
            catch (System.Exception e)
            {
                CyvaVel.Core.Logger.Log.Write(string.Format("socket接受出错"), CyvaVel.Core.Logger.MessageType.Error,
                    typeof(System.Exception), e);
                System.Console.WriteLine(e.Message);
                return 0;
            }
        }

        public static Task SendTaskAsync(this Socket socket, byte[] buffer)
        {
            // Sends the whole buffer; the byte count from EndSend is discarded because the result
            // is returned as a plain Task.
            return
                Task<int>.Factory.FromAsync(socket.BeginSend(buffer, 0, buffer.Length, SocketFlags.None, null, socket),
                    socket.EndSend);
        }

    }
}
