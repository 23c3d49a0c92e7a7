// Stands in for the A5000 unit: the firmware port (TCP 60221) and its update exchange.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnitStandIn
{
    public partial class Unit
    {
        /// <summary>File that the program uploads on FTP for each requested part of the image</summary>
        public const string FIRMWARE_FILE_NAME = "firmware.bin";
        /// <summary>Largest part of the image asked for at once</summary>
        public const int FIRMWARE_CHUNK_SIZE = 0x10000;

        /// <summary>Firmware version that an update installs (the image is opaque to the stand-in)</summary>
        public uint UpdateVersion { get; set; }
        /// <summary>The image written by the last completed update</summary>
        public byte[] FirmwareImage { get; private set; }

        private byte _UpdateMode;                  // 0 off, 1 ready (normal update mode)
        private MemoryStream _Image = new MemoryStream();
        private int _RequestedSize;
        private int _RemainSize = -1;
        private bool _PartChecked;

        /// <summary>
        /// Requests and replies are ASCII lines: direction ('U' in, 'D' out), command (2 hex
        /// digits), in replies an ACK 'O', then data as hex digits, ended by CR LF.
        /// </summary>
        private void ServeFirmware(Socket socket)
        {
            var stream = new NetworkStream(socket);
            var line = new StringBuilder();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return;
                }
                line.Append((char)b);
                if (line.Length < 2 || line[line.Length - 2] != '\r' || b != '\n')
                {
                    continue;
                }
                string request = line.ToString(0, line.Length - 2);
                line.Clear();
                if (request.Length < 3 || request[0] != 'U')
                {
                    return;
                }
                int command = Convert.ToInt32(request.Substring(1, 2), 16);
                byte[] data = new byte[(request.Length - 3) / 2];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = Convert.ToByte(request.Substring(3 + i * 2, 2), 16);
                }

                bool reboot;
                byte[] replyData = HandleFirmware(command, data, out reboot);
                var reply = new StringBuilder();
                reply.AppendFormat("D{0:X2}O", command);
                foreach (byte value in replyData)
                {
                    reply.AppendFormat("{0:X2}", value);
                }
                reply.Append("\r\n");
                byte[] frame = Encoding.ASCII.GetBytes(reply.ToString());
                stream.Write(frame, 0, frame.Length);
                if (reboot)
                {
                    // the unit restarts: the connection drops once the reply is out
                    Thread.Sleep(200);
                    return;
                }
            }
        }

        private byte[] HandleFirmware(int command, byte[] data, out bool reboot)
        {
            reboot = false;
            lock (_Sync)
            {
                switch (command)
                {
                    case 0x10: // update mode
                        return new byte[] { _UpdateMode };
                    case 0x11: // set update mode, then restart into it
                        _UpdateMode = data.Length > 0 ? data[0] : (byte)0;
                        _Image = new MemoryStream();
                        _RemainSize = -1;
                        reboot = true;
                        return new byte[0];
                    case 0x12: // next part wanted: offset, size (big-endian)
                        {
                            _RequestedSize = _RemainSize < 0 ? FIRMWARE_CHUNK_SIZE : Math.Min(FIRMWARE_CHUNK_SIZE, _RemainSize);
                            byte[] reply = new byte[8];
                            WriteUInt32(reply, 0, (uint)_Image.Length);
                            WriteUInt32(reply, 4, (uint)_RequestedSize);
                            _Files.Remove(FIRMWARE_FILE_NAME);
                            return reply;
                        }
                    case 0x20: // the part was sent on FTP; data: size still to come
                        {
                            byte[] part;
                            _Files.TryGetValue(FIRMWARE_FILE_NAME, out part);
                            _PartChecked = part != null && (part.Length == _RequestedSize || part.Length < _RequestedSize && ReadUInt32(data, 0) == 0);
                            if (_PartChecked)
                            {
                                _Image.Write(part, 0, part.Length);
                            }
                            _RemainSize = (int)ReadUInt32(data, 0);
                            return new byte[0];
                        }
                    case 0x30: // check of the part: 1 good, 2 bad
                        return new byte[] { (byte)(_PartChecked ? 1 : 2) };
                    case 0x40: // write of the part: 1 next part, 2 error, 3 done (then restart)
                        if (!_PartChecked)
                        {
                            return new byte[] { 2 };
                        }
                        if (_RemainSize > 0)
                        {
                            return new byte[] { 1 };
                        }
                        FirmwareImage = _Image.ToArray();
                        FirmwareVersion = UpdateVersion;
                        _UpdateMode = 0;
                        reboot = true;
                        return new byte[] { 3 };
                    default: // 0x00 alive
                        return new byte[0];
                }
            }
        }
    }
}
