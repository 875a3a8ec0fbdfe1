/*
 * Runs the client side of a socket protocol built from 4-byte big-endian ints and length-prefixed
 * frames. Init performs the handshake, sending version and partition ints and then an encrypted
 * tab-separated credential string, and sets IsValid only when the decrypted reply starts with
 * "ok". Receive starts an asynchronous read loop in ReceiveMessage, which splits the shared buffer
 * into ints and marker-led frames, decodes each frame and hands its text to the message listener.
 * MessageListener_Received, subscribed in the constructor, turns that text into a ClientCommand,
 * runs the located service entry and writes the encrypted XML result back. Heartbeat values
 * refresh Recontime, which the factory checks to decide when to reconnect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ComponentAce.Compression.Libs.zlib;
using CyvaVel.Core.Logger;
using Newtonsoft.Json;
using TorveTor.Core.Common.NativeWifi;
using JalranexServer.Common;
using SocketClient.Internal;
using SocketClient.Internal.Implementation;
using SocketClient.Message;
using SocketClient.Utilities;
using IServiceEntryLocate = SocketClient.Internal.IServiceEntryLocate;

namespace SocketClient.Transport.Implementation
{
	public class TransportClient : ITransportClient, IDisposable
	{
		private readonly IMessageSender _messageSender;
		private readonly IMessageListener _messageListener;
		private readonly ChannelHandler _channelHandler;
		private Socket _socket;
		private UserValidModel _userValid;
		private readonly SocketClient.Internal.IServiceEntryLocate _serviceEntryLocate;

	    public UserValidModel UserValid => _userValid;

		/// <summary>
		/// Holds only 0 or the marker value 13; it survives between reads, so a marker and the
		/// length after it may arrive in different reads.
		/// </summary>
		private int socketReceiveValue = 0;
		private int filled = 0; // bytes in buffer not yet parsed
		/// <summary>
		/// Static, so every TransportClient in the process shares it; each BeginReceive overwrites
		/// it, and Dispose passes the latest one to EndReceive.
		/// </summary>
		private static IAsyncResult receiveResult = null;
		private bool bReConSvr = false;
	    public bool ReConSvr => bReConSvr;

	    /// <summary>
	    /// Starts at construction time and is refreshed whenever ReceiveMessage parses the int 1;
	    /// TransportClientFactory treats 36 seconds without a refresh as a lost link.
	    /// </summary>
	    public DateTime Recontime { set; get; } = DateTime.Now;

	    public bool Connected => _socket.Connected;

	    private readonly WlanClient _wlanClient;


        /// <summary>
        /// ReceiveMessage parses data and starts the next read only while this is true, so Receive
        /// must follow a successful Init.
        /// </summary>
        public bool IsValid { get; set; }

		public TransportClient(
			Socket socket,
			IMessageSender messageSender,
			IServiceEntryLocate serviceEntryLocate,
			IMessageListener messageListener,
			ChannelHandler channelHandler)
		{
			_messageSender = messageSender;
			_messageListener = messageListener;
			messageListener.Received += MessageListener_Received;
			_channelHandler = channelHandler;
			_socket = socket;
			_serviceEntryLocate = serviceEntryLocate;
		}

		/// <summary>
		/// Shared 1 MB receive buffer; ReceiveMessage parses every whole int and frame in it and
		/// keeps a partial one at its start for the next read, so only one receive may be pending
		/// at a time.
		/// </summary>
		private readonly byte[] buffer = new byte[1024 * 1024];

		/// <summary>
		/// Sends the text, then awaits one string read from the socket through the channel handler;
		/// the catch only rethrows, so failures reach the caller unchanged.
		/// </summary>
		public async Task<string> SendAsync(string message, CancellationToken cancellationToken)
		{
			try
			{
				await _messageSender.SendAsync(message);
				var result = await _channelHandler.ChannelReadStringAsync(_socket, 0);
				return result;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// With a null model nothing is sent. Rejections by the server are logged and return with
		/// IsValid false, while exceptions from the sends and reads reach the caller.
		/// </summary>
		public async Task Init(UserValidModel userValid = null)
		{
			try
			{
				if (userValid != null)
				{
					_userValid = userValid;
				    IsValid = false;
					//发送版本号
					await _messageSender.SendIntAsync((int) TransportStatusEnum.Version);

					await _messageSender.SendIntAsync((int) TransportStatusEnum.Partition);


					int rev = await _channelHandler.ChannelReadIntAsync(_socket);

					if (rev == -1)
					{
						Log.Write($"连接socket服务器失败,准备重试...", MessageType.Error);
						return;
					}

					if (rev != (int)TransportStatusEnum.ReadSub)
					{
						Log.Write($"连接socket服务器失败,非法客户端{rev}", MessageType.Error);
						return;
					}

					if (rev == (int) TransportStatusEnum.ReadSub)
					{
						await _messageSender.SendIntAsync((int) TransportStatusEnum.SendData);

						// The "DES" prefix and tab are plain text ahead of the encrypted
						// credentials, and the length sent next is this string's character count.
						string sndStr = "DES\t" + GetDesStr(userValid);

						await _messageSender.SendIntAsync(sndStr.Length);

						await _messageSender.SendAsync(sndStr);

						rev = await _channelHandler.ChannelReadIntAsync(_socket);

						string retStr = NetConvertHelper.DecryptData(
							await _channelHandler.ChannelReadStringAsync(_socket, rev));

						if (retStr.Substring(0, 2).ToLower() != "ok")
						{
							Log.Write("ErrRz\t" + retStr, MessageType.Error);

							return;
						}
						else
						{
						    IsValid = true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// 消息处理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="message"></param>
		private void MessageListener_Received(IMessageSender sender, string message)
		{
			// Deserialization, the Command log line and the service lookup run before the try, so
			// their exceptions do not produce an error reply. The entry gets a null first argument
			// and a dictionary whose only key, "clientcommand", holds the command as JSON.
			var mObj = XmlHelper.Deserialize(typeof(ClientCommand), message);

			ClientCommand command = mObj as ClientCommand;
			Log.Write("command  " + command.Command,MessageType.Normal);

			var entry = _serviceEntryLocate.Locate(command);

			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("clientcommand", JsonConvert.SerializeObject(mObj));

			try
			{
				var result = entry.Func(null, dic);
				if (result != null)
				{
					string typeName = "";
					Type mType = result.GetType();

					// Built-in non-object types resolve from FullName, e.g. "System.String".
					// Classes, and enums (whose type code is that of their underlying integer),
					// get the assembly-qualified name so that Type.GetType can find them outside
					// the calling assembly.
					if (Type.GetTypeCode(mType) != TypeCode.Object && mType.BaseType != typeof (Enum))
					{
						typeName = mType.FullName;
					}
					else
					{
						typeName = mType.AssemblyQualifiedName;
					}

					string xml = XmlHelper.Serializer(Type.GetType(typeName), result, "gb2312", "");


					// The ?? "" turns a null encryption result into a zero-length payload, framed
					// as the GetData status, the byte length, then the ASCII bytes. This local
					// buffer shadows the receive buffer field.
					byte[] buffer = Encoding.ASCII.GetBytes(NetConvertHelper.EncryptData(xml) ?? "");

					sender.SendInt((int) TransportStatusEnum.GetData);

					sender.SendInt(buffer.Length);
					sender.SendBytes(buffer);
				}
			}
			catch (Exception ex)
			{
				// A failure in the entry or while building the reply is answered with ReturnCode
				// -1 and the request's SessionId, framed the same way as a normal result.
				var result = new ServerResult {ReturnCode = "-1", ReturnMsg = "网络或操作异常，请重新下单", SessionId = command.SessionId};
				string xml = XmlHelper.Serializer(typeof (ServerResult), result, "gb2312", "");


				byte[] buffer = Encoding.ASCII.GetBytes(NetConvertHelper.EncryptData(xml) ?? "");

				sender.SendInt((int) TransportStatusEnum.GetData);

				sender.SendInt(buffer.Length);
				sender.SendBytes(buffer);
			}
		}

		private string GetDesStr(UserValidModel userValidModel)
		{
			StringBuilder sb = new StringBuilder();

			// Sixteen fields, each followed by a tab including the last, go in this fixed order;
			// CltVersion comes fifth, not last as it is declared in UserValidModel. The whole
			// string is encrypted before Init prefixes it.
			sb.AppendFormat(userValidModel.CltDogNo + "\t");
			sb.AppendFormat(userValidModel.CltStoreName + "\t");
			sb.AppendFormat(userValidModel.CltBsPass + "\t");
			sb.AppendFormat(userValidModel.CltDcPass + "\t");
			sb.AppendFormat(userValidModel.CltVersion + "\t");
			sb.AppendFormat(userValidModel.CltLevel + "\t");
			sb.AppendFormat(userValidModel.FuncZl + "\t");
			sb.AppendFormat(userValidModel.FuncDc + "\t");
			sb.AppendFormat(userValidModel.ListenFlag + "\t");
			sb.AppendFormat(userValidModel.CltDogCertifyStr + "\t");
			sb.AppendFormat(userValidModel.FuncFw + "\t");
			sb.AppendFormat(userValidModel.CltFwPass + "\t");
			sb.AppendFormat(userValidModel.FuncPay + "\t");
			sb.AppendFormat(userValidModel.SysThirdPayWay + "\t");
			sb.AppendFormat(userValidModel.CustPluFlag + "\t");
			sb.AppendFormat(userValidModel.CustPluNo + "\t");

			return NetConvertHelper.EncryptData(sb.ToString());
		}

		#region IDisposable Support

		private bool disposedValue = false; // 要检测冗余调用
      
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				disposedValue = true;
			}
		}

		// 添加此代码以正确实现可处置模式。
		public void Dispose()
		{
			// All steps share one empty catch, so a step that throws silently skips the ones after
			// it.
			try
			{
				Dispose(true);
				_socket.Close();
				_socket.Dispose();
				_socket.EndReceive(receiveResult);
				_userValid = null;
			}
			catch
			{
			}
		}

		#endregion
		/// <summary>
		/// When the socket is closed, the read returns zero bytes or IsValid is false, no new read
		/// starts and the loop ends. Example: a 158-byte read holding the int 13, the length 200
		/// and 150 payload bytes sets the marker state at pos 0. At pos 4 it finds 200 &gt; 150 and
		/// breaks, the 154 bytes from pos 4 move to the start, filled becomes 154 and the next read
		/// appends at offset 154.
		/// </summary>
		public void ReceiveMessage(IAsyncResult ar)
		{
			Socket handlerSocket = ar.AsyncState as Socket;
			if (!handlerSocket.Connected)
			{
				return;
			}
			try
			{
				int bytesRead = handlerSocket.EndReceive(ar);
				// Zero bytes means the server closed the connection; the loop stops here.
				if (bytesRead == 0)
				{
					return;
				}
				if (IsValid)
				{
					filled += bytesRead;
					int pos = 0;
					while (filled - pos >= 4)
					{
						int len = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(buffer, pos));

						// The value 1 is tested before the marker state, so it refreshes Recontime
						// wherever it appears, even in place of a length right after the marker.
						if (len == 1)
						{
							Recontime = DateTime.Now;
						}
						else if (socketReceiveValue == 13)
						{
							// A frame that has not fully arrived waits in the buffer for the next read.
							if (len >= 0 && len <= buffer.Length - 4 && len > filled - pos - 4)
							{
								break;
							}
							socketReceiveValue = 0;
							// Setting pos to filled - 4 plus the pos += 4 below makes pos equal
							// filled, so the block copy moves nothing and filled drops to 0.
							if (len < 0 || len > buffer.Length - 4)
							{
								Log.Write($"socket接收数据长度异常{len}", MessageType.Error);
								pos = filled - 4; // the rest of the buffer is dropped
							}
							else
							{
								// Frame bytes are gb2312 text holding Base64 of zlib-compressed
								// data, and the decompressed bytes are decoded as gb2312 again.
								// The pos += len here and the pos += 4 below step over both the
								// length prefix and the payload.
								byte[] data = ZLibHelper.DecompressData(Convert.FromBase64String(Encoding.GetEncoding("gb2312").GetString(buffer,pos + 4,len)));
								pos += len;
								_messageListener.OnReceived(_messageSender, Encoding.GetEncoding("gb2312").GetString(data));
							}
						}
						else if (socketReceiveValue == 0 && len == 13)
						{
							socketReceiveValue = len;
						}
						pos += 4;
					}
					// Unparsed bytes, a partial int or frame, move to the buffer start so that the
					// next BeginReceive appends after them at offset filled.
					Buffer.BlockCopy(buffer, pos, buffer, 0, filled - pos);
					filled -= pos;
					Thread.Sleep(10);
					receiveResult = handlerSocket.BeginReceive(buffer, filled, buffer.Length - filled, SocketFlags.None, new AsyncCallback(ReceiveMessage), handlerSocket);
				}
			}
			catch (Exception ex)
			{
				Log.Write(string.Format("socket接受出错"), MessageType.Error, GetType(), ex);
				// Resetting filled discards whatever was buffered; a new read from offset 0 starts
				// only if the network and the socket still report as up.
				filled = 0;
				Thread.Sleep(10);
				if (NetworkInterface.GetIsNetworkAvailable() && _socket.Connected)
				{
					try
					{
						receiveResult = handlerSocket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, new AsyncCallback(ReceiveMessage), handlerSocket);
					}
					catch (Exception ex1)
					{
						Log.Write(string.Format("socket接受出错2"), MessageType.Error, GetType(), ex1);
					}
				}
			}
		}

		public void Receive()
		{
			try
			{
				receiveResult = _socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, new AsyncCallback(ReceiveMessage), _socket);
			}
			catch (Exception ex)
			{
				Log.Write(string.Format("socket接受出错"), MessageType.Error, GetType(), ex);
			}
		}

		private void ConnectCallback(IAsyncResult ar)
		{
			TcpClient c = (TcpClient)ar.AsyncState;
			try
			{
				if (c.Connected)
				{
					c.EndConnect(ar);
				}
			}
			catch
			{ }
		}
	}
}
