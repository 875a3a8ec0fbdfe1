/*
 * Tests for the FTP client run against LoopbackFtpServer, an in-process server that listens on a
 * free loopback port, accepts one control connection on a background task and records every
 * command line it receives. Each test builds a client from Client(), drives it, closes it, then
 * checks the server's in-memory Files, Dirs and Commands. Transfers use passive mode: each PASV
 * opens a fresh data listener, the next RETR, NLST or STOR accepts one connection on it and stops
 * it, and REST sets an offset that only the next RETR or NLST uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace TorveTor.Tests
{
    /// <summary>
    /// TorveTor.Core.Common's FTP client against a loopback FTP server (passive mode) written here.
    /// </summary>
    public class FtpUtilTests
    {
        [Fact]
        public void UploadedFileDownloadsUnchanged()
        {
            using (var server = new LoopbackFtpServer())
            {
                var local = TempFile("menu.json", "{\"宫保鸡丁\":28}");
                // A name whose 菜 spans the listing's first two 512-byte reads.
                var longName = new string('a', 511) + "菜单.txt";
                server.Files[longName] = new byte[] { 1 };
                var ftp = server.Client();

                ftp.Upload(local);
                var names = ftp.GetFileList("*");
                // The target starts longer than the uploaded file, so the byte comparison below
                // also proves the download replaces the old content instead of leaving a leftover
                // tail.
                var copy = TempFile("copy.json", new string('x', 100));
                ftp.Download("menu.json", copy);
                ftp.Close();

                Assert.Contains("menu.json", names.Cast<string>().Select(n => n.Trim()));
                Assert.Contains(longName, names.Cast<string>().Select(n => n.Trim()));
                Assert.InRange(server.Commands.IndexOf("TYPE I"), 0, server.Commands.IndexOf("STOR menu.json"));
                Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(copy));
                Assert.Contains("CWD /pos", server.Commands);
            }
        }

        [Fact]
        public void ResumedDownloadFetchesOnlyTheMissingTail()
        {
            using (var server = new LoopbackFtpServer())
            {
                server.Files["pic.bin"] = Encoding.ASCII.GetBytes("0123456789");
                // The local copy already holds the first 5 of the 10 bytes, so a resumed download
                // should send REST 5 and get back only "56789".
                var local = TempFile("pic.bin", "01234");
                var ftp = server.Client();

                ftp.Download("pic.bin", local, true);
                ftp.Close();

                Assert.Equal("0123456789", File.ReadAllText(local));
                Assert.Contains("REST 5", server.Commands);
            }
        }

        [Fact]
        public void RemoteFilesAndFoldersAreManaged()
        {
            using (var server = new LoopbackFtpServer())
            {
                server.Files["a.txt"] = new byte[] { 1 };
                var ftp = server.Client();

                Assert.True(ftp.MakeDir("/pos/pic"));
                ftp.RenameRemoteFile("a.txt", "b.txt");
                ftp.DeleteRemoteFile("b.txt");
                ftp.RemoveDir("/pos/pic");
                // b.txt is already gone, so the server answers 550 and the client is expected to
                // turn that into an IOException.
                Assert.Throws<IOException>(() => ftp.DeleteRemoteFile("b.txt"));
                ftp.Close();

                // The rename moved a.txt to b.txt and the delete removed it, leaving no files.
                Assert.Empty(server.Files);
                Assert.DoesNotContain("/pos/pic", server.Dirs);
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            using (var server = new LoopbackFtpServer())
            {
                var ftp = server.Client();
                ftp.RemotePassword = "wrong";

                var error = Assert.Throws<IOException>(() => ftp.Login());

                // The server replies "530 Login incorrect.", so the message is expected to start
                // with the reply text without the code.
                Assert.StartsWith("Login incorrect", error.Message);
                Assert.False(ftp.Logined);
            }
        }

        static string TempFile(string name, string text)
        {
            var folder = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }
    }

    /// <summary>
    /// Minimal FTP server on 127.0.0.1 for one control connection: answers the commands FtpUtil
    /// sends (RFC 959 reply codes), keeps files in memory, user "pos" / password "secret".
    /// </summary>
    sealed class LoopbackFtpServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the operating system pick a free port; Client() reads the chosen port back
        /// from LocalEndpoint.
        /// </summary>
        readonly TcpListener control = new TcpListener(IPAddress.Loopback, 0);
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly HashSet<string> Dirs = new HashSet<string> { "/pos" };
        public readonly List<string> Commands = new List<string>();
        readonly Task serving;

        public LoopbackFtpServer()
        {
            control.Start();
            // Serve runs until QUIT or until the control connection closes; Dispose waits on this
            // task.
            serving = Task.Run(() => Serve());
        }

        public FtpUtil Client()
        {
            return new FtpUtil
            {
                RemoteHost = "127.0.0.1",
                RemotePort = ((IPEndPoint)control.LocalEndpoint).Port,
                RemoteAccounts = "pos",
                RemotePassword = "secret",
                RemotePath = "/pos",
            };
        }

        void Serve()
        {
            using (var client = control.AcceptTcpClient())
            {
                // Keeps a stalled client from blocking ReadLine forever.
                client.ReceiveTimeout = 10000;
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.UTF8);
                Action<string> reply = text => { var b = Encoding.UTF8.GetBytes(text + "\r\n"); stream.Write(b, 0, b.Length); };
                reply("220 ready");
                TcpListener data = null;
                long rest = 0;
                string from = null;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // The list is filled on the server task and inspected by the test thread after
                    // the client closes.
                    lock (Commands) Commands.Add(line);
                    var cmd = line.Split(' ')[0];
                    // Everything after the first space is the argument, so "CWD /pos" gives "/pos"
                    // and a bare "QUIT" gives an empty string.
                    var arg = line.Length > cmd.Length ? line.Substring(cmd.Length + 1).Trim() : "";
                    switch (cmd)
                    {
                        case "USER": reply("331 password required"); break;
                        case "PASS": reply(arg == "secret" ? "230 logged in" : "530 Login incorrect."); break;
                        case "CWD": reply(Dirs.Contains(arg) ? "250 directory changed" : "550 no such directory"); break;
                        case "TYPE": reply("200 type set"); break;
                        case "PASV":
                            data = new TcpListener(IPAddress.Loopback, 0);
                            data.Start();
                            var port = ((IPEndPoint)data.LocalEndpoint).Port;
                            // The port goes out as high and low bytes, e.g. 50000 becomes 195 and
                            // 80, since 195 * 256 + 80 = 50000.
                            reply("227 Entering Passive Mode (127,0,0,1," + (port >> 8) + "," + (port & 255) + ")");
                            break;
                        case "SIZE": reply(Files.ContainsKey(arg) ? "213 " + Files[arg].Length : "550 no such file"); break;
                        case "REST": rest = long.Parse(arg); reply("350 restarting"); break;
                        case "RETR":
                        case "NLST":
                            var content = cmd == "NLST" ? Encoding.UTF8.GetBytes(string.Join("\r\n", Files.Keys) + "\r\n") : Files[arg];
                            reply("150 opening data connection");
                            // Skips the REST offset, so REST 5 on a 10-byte file sends the last 5
                            // bytes; the offset is then reset so the next transfer starts at 0.
                            Send(data, content.Skip((int)rest).ToArray());
                            rest = 0;
                            reply("226 transfer complete");
                            break;
                        case "STOR":
                            reply("150 opening data connection");
                            Files[arg] = Receive(data);
                            reply("226 transfer complete");
                            break;
                        case "DELE": reply(Files.Remove(arg) ? "250 deleted" : "550 no such file"); break;
                        case "RNFR": from = arg; reply(Files.ContainsKey(arg) ? "350 ready for RNTO" : "550 no such file"); break;
                        // Uses the name kept from the preceding RNFR.
                        case "RNTO": Files[arg] = Files[from]; Files.Remove(from); reply("250 renamed"); break;
                        case "MKD": Dirs.Add(arg); reply("257 \"" + arg + "\" created"); break;
                        case "RMD": reply(Dirs.Remove(arg) ? "250 removed" : "550 no such directory"); break;
                        case "QUIT": reply("221 bye"); return;
                        default: reply("500 unknown command"); break;
                    }
                }
            }
        }

        /// <summary>Sends, then waits for the client to close its end before the 226 goes out.</summary>
        static void Send(TcpListener data, byte[] content)
        {
            using (var conn = data.AcceptTcpClient())
            {
                conn.ReceiveTimeout = 10000;
                conn.GetStream().Write(content, 0, content.Length);
                // Shutting down the send side marks the end of the data for the client, and the
                // one-byte read then blocks until the client closes its end.
                conn.Client.Shutdown(SocketShutdown.Send);
                conn.GetStream().Read(new byte[1], 0, 1);
            }
            // Each PASV creates a new listener, so this one is stopped after its single transfer.
            data.Stop();
        }

        static byte[] Receive(TcpListener data)
        {
            using (var conn = data.AcceptTcpClient())
            using (var ms = new MemoryStream())
            {
                conn.ReceiveTimeout = 10000;
                // CopyTo returns only when the client closes the data connection, which marks the
                // end of the upload.
                conn.GetStream().CopyTo(ms);
                data.Stop();
                return ms.ToArray();
            }
        }

        public void Dispose()
        {
            // Waits up to 10 seconds for the control session to end before the listener is
            // stopped.
            Task.WaitAny(new[] { serving }, 10000);
            control.Stop();
        }
    }
}
