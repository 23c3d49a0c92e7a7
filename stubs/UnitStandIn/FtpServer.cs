// Stands in for the A5000 unit: its FTP server (port 21, passive mode) for the backup files, the log file and the firmware image.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace UnitStandIn
{
    public partial class Unit
    {
        /// <summary>The login the program uses (DataEditManager.PrepareFTP; its password is a placeholder)</summary>
        private const string FTP_USER = "ftp";
        private const string FTP_PASSWORD = "<FTP_PASSWORD>";

        /// <summary>
        /// One FTP session: only the program's login is let in; files live in the unit's one
        /// flat directory (a path keeps only its file name).
        /// </summary>
        private void ServeFtp(Socket socket)
        {
            var stream = new NetworkStream(socket);
            var reader = new StreamReader(stream, Encoding.ASCII);
            Action<string> reply = text =>
            {
                byte[] line = Encoding.ASCII.GetBytes(text + "\r\n");
                stream.Write(line, 0, line.Length);
            };
            TcpListener passive = null;
            string user = null;
            bool loggedIn = false;
            try
            {
                reply("220 Unit FTP ready");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int space = line.IndexOf(' ');
                    string verb = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
                    string argument = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
                    string name = argument.Substring(argument.LastIndexOf('/') + 1);
                    if (!loggedIn && verb != "USER" && verb != "PASS" && verb != "QUIT")
                    {
                        reply("530 Not logged in");
                        continue;
                    }
                    switch (verb)
                    {
                        case "USER": user = argument; reply("331 Password required"); break;
                        case "PASS":
                            loggedIn = user == FTP_USER && argument == FTP_PASSWORD;
                            reply(loggedIn ? "230 Logged in" : "530 Login incorrect");
                            break;
                        case "SYST": reply("215 UNIX Type: L8"); break;
                        case "PWD": reply("257 \"/\" is the current directory"); break;
                        case "CWD": reply("250 Directory changed"); break;
                        case "TYPE": reply("200 Type set to " + argument); break;
                        case "OPTS":
                        case "NOOP": reply("200 OK"); break;
                        case "PASV":
                        case "EPSV":
                            {
                                if (passive != null)
                                {
                                    passive.Stop();
                                }
                                passive = new TcpListener(((IPEndPoint)socket.LocalEndPoint).Address, 0);
                                passive.Start();
                                int port = ((IPEndPoint)passive.LocalEndpoint).Port;
                                byte[] address = ((IPEndPoint)socket.LocalEndPoint).Address.GetAddressBytes();
                                reply(verb == "PASV"
                                    ? string.Format("227 Entering Passive Mode ({0},{1},{2},{3},{4},{5})", address[0], address[1], address[2], address[3], port >> 8, port & 0xFF)
                                    : string.Format("229 Entering Extended Passive Mode (|||{0}|)", port));
                                break;
                            }
                        case "SIZE":
                            {
                                byte[] data = GetFile(name);
                                reply(data == null ? "550 No such file" : "213 " + data.Length);
                                break;
                            }
                        case "RETR":
                            {
                                byte[] data = GetFile(name);
                                if (data == null || passive == null)
                                {
                                    reply("550 No such file");
                                    break;
                                }
                                reply("150 Opening BINARY mode data connection");
                                using (Socket transfer = passive.AcceptSocket())
                                {
                                    transfer.Send(data);
                                    transfer.Shutdown(SocketShutdown.Send);
                                }
                                reply("226 Transfer complete");
                                break;
                            }
                        case "STOR":
                            {
                                if (passive == null)
                                {
                                    reply("425 Use PASV first");
                                    break;
                                }
                                reply("150 Opening BINARY mode data connection");
                                var received = new MemoryStream();
                                using (Socket transfer = passive.AcceptSocket())
                                using (var transferStream = new NetworkStream(transfer))
                                {
                                    transferStream.CopyTo(received);
                                }
                                PutFile(name, received.ToArray());
                                reply("226 Transfer complete");
                                break;
                            }
                        case "QUIT":
                            reply("221 Goodbye");
                            return;
                        default:
                            reply("502 Command not implemented");
                            break;
                    }
                }
            }
            finally
            {
                if (passive != null)
                {
                    passive.Stop();
                }
            }
        }
    }
}
