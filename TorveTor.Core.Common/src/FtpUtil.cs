/*
 * An FTP client that speaks the protocol directly over sockets. One control connection carries
 * commands: SendCommand writes one line, and ReadReply stores the reply text and its three-digit
 * code in mReply and mRetValue. Each caller checks that code and throws an IOException with the
 * text after the code when it is wrong. Listings and transfers first open a passive-mode data
 * connection through CreateDataSocket, send their command, read or write until the data ends,
 * close it, and only then read the completion reply. Public operations log in on demand while
 * Logined is false. Cleanup resets that flag, and one 512-byte buffer serves both connections, so
 * calls on one instance must not overlap.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Collections;

///<summary>
///Ftp客户端实现
///<para>实现了基本的上传、下载、删除、创建、更名、列目录等功能。</para>
///</summary>
///<remarks>
///使用示例： 
/// 1、实例化 Ftp = new FtpUtil();
/// 2、设定必要参数 
///    Ftp.RemoteHost="IP地址";
///    Ftp.RemotePort=端口号;
///    Ftp.RemoteAccounts="用户名";
///    Ftp.RemotePassword="密码";
///    Ftp.RemotePath="远程目录名，比如：home/srv/";
/// 3、数据传输
///    上传－Ftp.Upload("1.txt");
///    下载－Ftp.Download("1.txt", "c:/1.txt");
/// 4、退出时关闭 Ftp.Close();
///</remarks>
public class FtpUtil
{
    /// <summary>
    /// Size of mBuffer, used for every control read and every data chunk; ReadLine treats a read
    /// shorter than this as the end of a reply.
    /// </summary>
    private static int BLOCK_SIZE = 512;
    private int _RemotePort; //Ftp端口号
    private string _RemoteHost; //Ftp主机名
    private string _RemoteAccounts; //使用的用户名
    private string _RemotePassword; //使用的密码
    private bool _Logined; //是否已经在线
    private string _RemotePath; //当前目录；

    private Socket mClientSocket;
    private string mRemoteMessage; //传输后返回的消息
    private int mBytes; //返回的字节数
    private byte[] mBuffer; //读取数据的缓冲区
    /// <summary>
    /// Set to UTF-8 in the constructor; ReadLine decodes control replies with it.
    /// </summary>
    private Encoding ASCII;

    /// <summary>
    /// Only Upload changes this: a resumed upload sets it to the remote size, then each sent chunk
    /// adds to it, and nothing resets it between uploads.
    /// </summary>
    long _completedSize;
    string mReply;
    /// <summary>
    /// Code of the latest reply. Every SendCommand overwrites it, so it must be checked before the
    /// next command is sent.
    /// </summary>
    private int mRetValue;
    public FtpUtil()
    {
        _RemotePort = 21;
        _RemoteAccounts = "Anonymous";
        _RemotePassword = "anonymous@ftp.example";
        // Chdir returns at once for ".", so Login sends no CWD unless RemotePath is changed before
        // logging in.
        _RemotePath = ".";
        _Logined = false;

        ASCII = Encoding.UTF8;
        mReply = string.Empty;
        mBuffer = new byte[BLOCK_SIZE];
        mRemoteMessage = string.Empty;
    }

    public bool Logined { get => _Logined; set => _Logined = value; }
    public long CompletedSize { get => _completedSize; }
    public string RemotePath { get => _RemotePath; set => _RemotePath = value; }
    public string RemoteHost { get => _RemoteHost; set => _RemoteHost = value; }
    public int RemotePort { get => _RemotePort; set => _RemotePort = value; }
    public string RemoteAccounts { get => _RemoteAccounts; set => _RemoteAccounts = value; }
    public string RemotePassword { get => _RemotePassword; set => _RemotePassword = value; }

    ///<summary>
    ///登录到FTP服务器
    ///</summary>
    ///<remarks>
    ///<para>首先创建控制socket并连接服务器的端口。服务器返回的消息表示连接成功还是失败。</para>
    ///<para>如果成功，则传送用户名到服务器来验证身份，根据返回的消息判断是否需要密码，如果需要则开始发送密码。</para>
    ///<para>用户验证失败时抛出异常。</para>
    ///</remarks>
    public void Login()
    {
        mClientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        // The host name is resolved and its first address is used; a failed lookup throws before
        // the try below.
        IPEndPoint ep = new IPEndPoint(Dns.Resolve(RemoteHost).AddressList[0], RemotePort);
        try
        {
            mClientSocket.Connect(ep);
        }
        catch (Exception)
        {
            throw (new IOException("无法联接到指定的IP地址"));
        }
        // The server speaks first, so its greeting is read before any command is sent; only 220
        // counts as ready.
        ReadReply();
        if (mRetValue != 220) //如果没有连接成功则关闭并抛出异常
        {
            Close();
            // Substring(4) drops the code and the character after it, so "530 Not logged in"
            // becomes the message "Not logged in".
            throw (new IOException(mReply.Substring(4)));
        }
        //发送用户名,如果服务器返回331表示需要输入密码。返回230表示不需要密码
        SendCommand("USER " + RemoteAccounts);
        if (mRetValue != 331 && mRetValue != 230)
        {
            // Cleanup closes the socket without sending QUIT, unlike the Close used above after a
            // bad greeting.
            Cleanup();
            throw (new IOException(mReply.Substring(4)));
        }
        if (mRetValue != 230) //如果需要密码，则发送密码
        {
            SendCommand("PASS " + RemotePassword);
            // 202 is accepted as well, the reply for a command the server does not need.
            if (mRetValue != 230 && mRetValue != 202)
            {
                Cleanup();
                throw (new IOException(mReply.Substring(4)));
            }
        }
        // Logined is set before Chdir because Chdir calls Login while the flag is false, which
        // would start a second login.
        Logined = true;
        //密码验证成功，更改到指定的目录
        Chdir(RemotePath);
    }

    ///<summary>
    ///返回一个当前目录下的文件列表
    ///</summary>
    ///<returns>
    ///返回的文件列表，包括文件名。
    ///</returns>
    //获得文件列表
    public ArrayList GetFolderList()
    {
        if (!Logined) Login();
        // The data connection must exist before LIST, because the server answers 150 or 125 and
        // then sends the listing over it.
        Socket socketData = CreateDataSocket();
        SendCommand("LIST ");
        if (!(mRetValue == 150 || mRetValue == 125))
            throw (new IOException(mReply.Substring(4)));
        MemoryStream received = new MemoryStream();
        int i;
        // The listing ends when the server closes the data connection and Receive returns 0. It
        // is decoded whole, so a character split between two reads stays intact.
        while ((i = socketData.Receive(mBuffer, mBuffer.Length, 0)) > 0)
            received.Write(mBuffer, 0, i);
        mRemoteMessage = Encoding.UTF8.GetString(received.ToArray());
        char[] seperator = { '\n' };
        string[] mess = mRemoteMessage.Split(seperator);
        ArrayList folderList = new ArrayList();
        // Lines are split on "\n" only and the entries added are not trimmed, so a server that
        // ends lines with CRLF leaves a trailing "\r" on each entry.
        foreach (string var in mess)
        {
            if (var.Trim() != "")
            {
                folderList.Add(ChangeUTP8(var));
            }
        }
        // The data socket is closed before the completion reply is read, since the server sends
        // 226 after the transfer ends.
        socketData.Close();
        ReadReply();
        if (mRetValue != 226)
            throw (new IOException(mReply.Substring(4)));
        return folderList;
    }

    /// <summary>
    /// Same flow as GetFolderList but with NLST, which lists names only; iMask is passed to the
    /// server as written.
    /// </summary>
    public ArrayList GetFileList(string iMask)
    {
        if (!Logined) Login();
        Socket socketData = CreateDataSocket();
        SendCommand("NLST " + iMask);
        if (!(mRetValue == 150 || mRetValue == 125))
            throw (new IOException(mReply.Substring(4)));
        MemoryStream received = new MemoryStream();
        int i;
        while ((i = socketData.Receive(mBuffer, mBuffer.Length, 0)) > 0)
            received.Write(mBuffer, 0, i);
        mRemoteMessage = Encoding.UTF8.GetString(received.ToArray());
        char[] seperator = { '\n' };
        string[] mess = mRemoteMessage.Split(seperator);
        ArrayList folderList = new ArrayList();
        foreach (string var in mess)
        {
            if (var.Trim() != "")
            {
                folderList.Add(ChangeUTP8(var));
            }
        }
        socketData.Close();
        ReadReply();
        if (mRetValue != 226)
            throw (new IOException(mReply.Substring(4)));
        return folderList;
    }
    /// <summary>
    /// 获取文件大小
    /// </summary>
    /// <param name="iFileName">FTP文件名</param>
    /// <returns></returns>
    public long GetFileSize(string iFileName)
    {
        if (!Logined)
        {
            Login();
        }
        //Response:"213 19860"
        SendCommand("SIZE " + iFileName);
        long size = 0;
        if (mRetValue == 213)
        {
            // The text after the code must be only the number; anything else makes long.Parse
            // throw a FormatException, not an IOException.
            size = long.Parse(mReply.Substring(4));
        }
        else
        {
            throw (new IOException(mReply.Substring(4)));
        }
        return size;
    }
    /// <summary>
    /// 设置传输模式
    /// </summary>
    /// <param name="iMode">ASC/二进制</param>
    public void SetBinaryMode(bool iMode)
    {
        if (iMode)
        {
            SendCommand("TYPE I");
        }
        else
        {
            SendCommand("TYPE A");
        }
        if (mRetValue != 200)
        {
            throw (new IOException(mReply.Substring(4)));
        }
    }

    ///<summary>
    ///下载单个文件
    ///</summary>
    ///<param name="iRemoteFileName">远程文件名</param>
    ///<param name="iLocationFileName">本地文件名</param>
    public void Download(string iRemoteFileName, string iLocationFileName)
    {
        Download(iRemoteFileName, iLocationFileName, false);
    }
    /// <summary>
    /// 下载文件
    /// </summary>
    /// <param name="iRemoteFileName"></param>
    /// <param name="iLocationFileName"></param>
    /// <param name="iResume"></param>
    public void Download(string iRemoteFileName, string iLocationFileName, bool iResume)
    {
        if (!Logined)
        {
            Login();
        }
        // Binary type makes the local copy match the remote bytes exactly.
        SetBinaryMode(true);
        if (iLocationFileName.Trim() == string.Empty)
        {
            iLocationFileName = iRemoteFileName;
        }
        // The file is created first so that the FileMode.Open used when resuming cannot fail on a
        // missing file.
        if (!File.Exists(iLocationFileName))
        {
            File.Create(iLocationFileName).Close();
        }
        // The stream is truncated unless resuming, so a longer existing file keeps no old tail.
        FileStream output = new FileStream(iLocationFileName, iResume ? FileMode.Open : FileMode.Create);
        // PASV is sent here, before REST and RETR, so that REST is the command just before RETR.
        Socket socketData = CreateDataSocket();
        long offset = 0;
        if (iResume)
        {
            // The resume point is the local file's length: 1000 existing bytes send "REST 1000"
            // and writing continues at byte 1000. Any reply other than 350 sets the offset back to
            // 0.
            offset = output.Length;
            if (offset > 0)
            {
                SendCommand("REST " + offset.ToString());
                if (mRetValue != 350)
                {
                    offset = 0;
                }
            }
            if (offset > 0)
            {
                output.Seek(offset, SeekOrigin.Begin);
            }
        }
        SendCommand("RETR " + iRemoteFileName);
        if (!(mRetValue == 150 || mRetValue == 125))
            throw (new IOException(mReply.Substring(4)));
        // Bytes arrive until the server closes the data connection and Receive returns 0.
        while ((mBytes = socketData.Receive(mBuffer, mBuffer.Length, 0)) > 0)
            output.Write(mBuffer, 0, mBytes);
        output.Close();
        if (socketData.Connected) socketData.Close();
        ReadReply();
        // Both 226 and 250 count as a completed transfer.
        if (!(mRetValue == 226 || mRetValue == 250))
            throw (new IOException(mReply.Substring(4)));
    }

    ///<summary>
    ///上传单个文件
    ///</summary>
    ///<param name="iFileName">要上传的文件名</param>
    public void Upload(string iFileName)
    {
        Upload(iFileName, false);
    }

    /// <summary>
    /// 上传文件
    /// </summary>
    /// <param name="iFileName"></param>
    /// <param name="iResume"></param>
    public void Upload(string iFileName, bool iResume)
    {
        if (!Logined)
        {
            Login();
        }

        // Binary type is set before every upload so that the stored file is byte for byte the
        // local one.
        SetBinaryMode(true);
        Socket socketData = CreateDataSocket();
        long offset = 0;
        if (iResume)
        {
            try
            {
                // The resume point is the server's SIZE for iFileName; any failure, such as the
                // file not yet existing on the server, starts the upload from 0.
                offset = GetFileSize(iFileName);
                _completedSize = offset;
            }
            catch (Exception)
            {
                offset = 0;
            }
        }
        if (offset > 0)
        {
            SendCommand("REST " + offset.ToString());
            if (mRetValue != 350)
            {
                offset = 0;
            }
        }
        // Only the file name is sent, so the file is stored under that name in the current remote
        // directory.
        SendCommand("STOR " + Path.GetFileName(iFileName));
        if (!(mRetValue == 125 || mRetValue == 150))
            throw (new IOException(mReply.Substring(4)));

        // The local file is opened only after STOR is accepted, and reading starts at offset to
        // match the REST point.
        FileStream input = new FileStream(iFileName, FileMode.Open);
        if (offset != 0)
        {
            input.Seek(offset, SeekOrigin.Begin);
        }
        while ((mBytes = input.Read(mBuffer, 0, mBuffer.Length)) > 0)
        {
            socketData.Send(mBuffer, mBytes, 0);
            _completedSize += mBytes;
        }
        input.Close();
        if (socketData.Connected) socketData.Close();

        // The completion reply is read after the data socket is closed, because closing it marks
        // the end of the uploaded data.
        ReadReply();
        if (!(mRetValue == 226 || mRetValue == 250))
            throw (new IOException(mReply.Substring(4)));
    }

    ///<summary>
    ///删除单个文件
    ///</summary>
    ///<remarks>
    ///<para>如果要删除多个文件，则可以先获取文件名列表，然后逐个删除。</para>
    ///</remarks>	
    public void DeleteRemoteFile(string iFileName)
    {
        if (!Logined)
        {
            Login();
        }
        SendCommand("DELE " + iFileName);
        // DELE succeeds only with a 250 reply.
        if (!(mRetValue == 250))
        {
            throw (new IOException(mReply.Substring(4)));
        }
    }

    /// <summary>
    /// 重命名(如果新文件名与已有文件重名,将覆盖已有文件)
    /// </summary>
    /// <param name="iOldFileName">原始文件名</param>
    /// <param name="iNewFileName">新文件名</param>
    public void RenameRemoteFile(string iOldFileName, string iNewFileName)
    {
        if (!Logined)
        {
            Login();
        }
        // RNFR must be answered with 350 before RNTO is sent; both names are passed as given.
        SendCommand("RNFR " + iOldFileName);
        if (mRetValue != 350)
        {
            throw (new IOException(mReply.Substring(4)));
        }
        SendCommand("RNTO " + iNewFileName);
        if (mRetValue != 250)
        {
            throw (new IOException(mReply.Substring(4)));
        }
    }
    /// <summary>
    /// 建立文件夹
    /// </summary>
    /// <param name="iDirName"></param>
    /// <returns></returns>
    public bool MakeDir(string iDirName)
    {
        bool bCreated = true;
        if (!Logined)
        {
            Login();
        }
        SendCommand("MKD " + iDirName);
        // Only a 257 reply (RFC 959 "PATHNAME created") counts as created here; any other reply
        // returns false and no exception is thrown.
        if (mRetValue != 257)
        {
            bCreated = false;
        }
        return bCreated;
    }

    /// <summary>
    /// 删除文件夹
    /// </summary>
    /// <param name="iDirName"></param>
    public void RemoveDir(string iDirName)
    {
        if (!Logined)
        {
            Login();
        }
        SendCommand("RMD " + iDirName);
        if (mRetValue != 250)
        {
            throw (new IOException(mReply.Substring(4)));
        }
    }

    //以被动模式建立数据连接
    private Socket CreateDataSocket()
    {
        // In passive mode the server opens a port and gives its address in the 227 reply, and the
        // client connects to it.
        SendCommand("PASV");//发送被动模式命令
        if (mRetValue != 227)
        {
            throw (new IOException(mReply.Substring(4)));
        }
        // The six numbers sit between the first "(" and the first ")", in the form
        // (h1,h2,h3,h4,p1,p2).
        int index1 = mReply.IndexOf('(');
        int index2 = mReply.IndexOf(')');
        string ipData = mReply.Substring(index1 + 1, index2 - index1 - 1);//操作返回的消息
        int[] parts = new int[6];
        int len = ipData.Length;
        int partCount = 0;
        string buf = "";
        // Digits build up buf, and a comma or the last character closes one number. Any other
        // character, a space included, makes the reply malformed.
        for (int i = 0; i < len && partCount <= 6; i++)
        {

            char ch = char.Parse(ipData.Substring(i, 1));
            if (char.IsDigit(ch))
                buf += ch;
            else if (ch != ',')
            {
                throw (new IOException("Malformed PASV Reply: " +
                    mReply));
            }
            if (ch == ',' || i + 1 == len)
            {
                try
                {
                    parts[partCount++] = int.Parse(buf);
                    buf = "";
                }
                catch (Exception)
                {
                    throw (new IOException("Malformed PASV Reply: " + mReply));
                }
            }
        }
        string ipAddress = parts[0] + "." + parts[1] + "." + parts[2] + "." + parts[3];
        // The port is p1 * 256 + p2: "19,137" gives 4864 + 137 = 5001.
        int port = (parts[4] << 8) + parts[5];
        Socket s = new Socket(AddressFamily.InterNetwork,
            SocketType.Stream, ProtocolType.Tcp);
        // The data connection goes to the address given in the reply, not to the control
        // connection's host.
        IPEndPoint ep = new IPEndPoint(Dns.Resolve(ipAddress).AddressList[0], port);
        try
        {
            s.Connect(ep);
        }
        catch (Exception)
        {
            throw (new IOException("无法联接到指定的IP地址"));
        }
        return s;
    }
    /// <summary>
    /// 改变目录.
    /// <para>changes the current directory on the remote host.</para>
    /// </summary>
    /// <param name="iDirName">要更改的目录名称</param>
    public void Chdir(string iDirName)
    {
        if (iDirName.Equals(".")) return;
        if (!Logined)
        {
            Login();
        }
        SendCommand("CWD " + iDirName);
        if (mRetValue != 250)
        {
            throw (new IOException(mReply.Substring(4)));
        }

        // RemotePath is updated only after a 250 reply, so it holds the last directory the server
        // accepted.
        RemotePath = iDirName;
    }
    //响应服务器的请求
    void ReadReply()
    {
        mRemoteMessage = "";
        mReply = ReadLine();
        // The first three characters are the reply code; a reply that does not start with three
        // digits makes int.Parse throw.
        mRetValue = int.Parse(mReply.Substring(0, 3));
    }
    private string ReadLine()//读取远程计算机返回的消息
    {
        while (true)
        {
            // Reads repeat while each one fills the whole 512-byte buffer, and a shorter read ends
            // the loop.
            mBytes = mClientSocket.Receive(mBuffer, mBuffer.Length, 0);
            mRemoteMessage += ASCII.GetString(mBuffer, 0, mBytes);
            if (mBytes < mBuffer.Length)
            {
                break;
            }
        }
        char[] seperator = { '\n' };
        string[] mess = mRemoteMessage.Split(seperator);
        // When the text holds several lines, the last complete line is kept: "150 Open\r\n226
        // Done\r\n" splits into three pieces and yields "226 Done\r", with its "\r".
        if (mess.Length > 2)
        {
            mRemoteMessage = mess[mess.Length - 2];
        }
        else
        {
            mRemoteMessage = mess[0];
        }
        // A fourth character other than a space marks a multi-line reply, such as "220-", so
        // another read follows, appended to the line kept so far.
        if (!mRemoteMessage.Substring(3, 1).Equals(" "))
        {
            return ReadLine();
        }
        return mRemoteMessage;
    }

    ///<summary>
    ///退出当前Ftp Session。
    ///</summary>
    public void Quit()
    {
        // Quit and Close behave the same: QUIT is sent only when a control socket exists, then
        // Cleanup runs.
        if (mClientSocket != null)
        {
            SendCommand("QUIT");
        }
        Cleanup();
    }

    ///<summary>
    ///关闭Socket，释放资源
    ///</summary>
    public void Close()
    {
        if (mClientSocket != null)
        {
            SendCommand("QUIT");
        }
        Cleanup();
    }

    private void Cleanup()
    {
        if (mClientSocket != null)
        {
            // Setting the socket to null lets Quit and Close skip QUIT later, and with Logined
            // false the next operation logs in again.
            mClientSocket.Close();
            mClientSocket = null;
        }
        Logined = false;
    }

    private void SendCommand(String iCommand)//发送命令
    {
        // CR and LF are stripped so one call sends exactly one line. The line is sent as UTF-8 and
        // the reply is read right after, pairing every command with one reply.
        Byte[] cmdBytes = Encoding.UTF8.GetBytes((iCommand.Replace("\r", "").Replace("\n", "") + "\r\n").ToCharArray());
        mClientSocket.Send(cmdBytes, cmdBytes.Length, 0);
        ReadReply();
    }

    private string ChangeUTP8(String str)//解决文件名在程序中显示为乱码的问题
    {
        // The listing is already decoded as UTF-8, so the text is re-encoded as UTF-8 and keeps
        // its characters on any machine code page.
        byte[] b = Encoding.UTF8.GetBytes(str);//Unicode编码格式

        return Encoding.UTF8.GetString(b);
    }
}
