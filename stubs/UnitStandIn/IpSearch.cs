// Stands in for the A5000 unit: the IP search and IP setting over UDP (port 35286).
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace UnitStandIn
{
    public partial class Unit
    {
        private const uint SEARCH_ID = 0x9F38A581;
        private const string MODEL_NAME = "A-5000";

        /// <summary>
        /// Packets: ID (4, big-endian), version (2), command, data, check value (2, big-endian,
        /// over the sender's address and the packet). Search 0x90 is answered with 0x91, write
        /// 0xA0 with 0xA1 and control 0xB0 with 0xB1, each to the sender.
        /// </summary>
        private void ServeSearch()
        {
            byte[] buffer = new byte[1024];
            while (_Running)
            {
                EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                int size;
                try
                {
                    size = _SearchSocket.ReceiveFrom(buffer, ref sender);
                }
                catch (Exception)
                {
                    return;
                }
                IPAddress senderAddress = ((IPEndPoint)sender).Address;
                if (size < 9 || ReadUInt32(buffer, 0) != SEARCH_ID
                    || CheckValue(senderAddress, buffer, size - 2) != (buffer[size - 2] << 8 | buffer[size - 1]))
                {
                    continue;
                }
                byte[] reply = HandleSearch(buffer, size);
                if (reply != null)
                {
                    Array.Copy(buffer, reply, 6);
                    reply[6] = (byte)(buffer[6] + 1);
                    _SearchSocket.SendTo(reply, sender);
                }
            }
        }

        private byte[] HandleSearch(byte[] packet, int size)
        {
            lock (_Sync)
            {
                switch (packet[6])
                {
                    case 0x90:
                        {
                            byte[] reply = new byte[134];
                            reply[7] = 0; // not write protected
                            Array.Copy(MacAddress, 0, reply, 8, 6);
                            reply[14] = DhcpMode;
                            Array.Copy(IPAddress.GetAddressBytes(), 0, reply, 15, 4);
                            Array.Copy(SubnetMask.GetAddressBytes(), 0, reply, 19, 4);
                            Array.Copy(DefaultGateway.GetAddressBytes(), 0, reply, 23, 4);
                            reply[36] = (byte)(WebPort >> 8);
                            reply[37] = (byte)WebPort;
                            WriteText(reply, 38, MODEL_NAME);
                            WriteText(reply, 70, Name);
                            WriteText(reply, 102, SystemName);
                            return reply;
                        }
                    case 0xA0:
                        {
                            if (size != 102 || !IsMine(packet, 7))
                            {
                                return null;
                            }
                            // MAC (7), DHCP on (13), address (14), mask (18), gateway (22), DNS (26, 30), web port (34), name (36), system name (68)
                            DhcpMode = (byte)(packet[13] != 0 ? 0x02 : 0x01);
                            IPAddress = new IPAddress(Slice(packet, 14, 4));
                            SubnetMask = new IPAddress(Slice(packet, 18, 4));
                            DefaultGateway = new IPAddress(Slice(packet, 22, 4));
                            WebPort = (ushort)(packet[34] << 8 | packet[35]);
                            Name = Encoding.UTF8.GetString(packet, 36, 32).TrimEnd('\0');
                            SystemName = Encoding.UTF8.GetString(packet, 68, 32).TrimEnd('\0');
                            byte[] reply = new byte[14];
                            reply[7] = 0; // written
                            Array.Copy(MacAddress, 0, reply, 8, 6);
                            return reply;
                        }
                    case 0xB0:
                        {
                            if (size != 16 || !IsMine(packet, 8))
                            {
                                return null;
                            }
                            byte[] reply = new byte[15];
                            reply[7] = packet[7]; // reset, test start or test stop: done
                            reply[8] = 0;
                            Array.Copy(MacAddress, 0, reply, 9, 6);
                            return reply;
                        }
                    default:
                        return null;
                }
            }
        }

        private bool IsMine(byte[] packet, int macOffset)
        {
            for (int i = 0; i < 6; i++)
            {
                if (packet[macOffset + i] != MacAddress[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static byte[] Slice(byte[] data, int offset, int length)
        {
            byte[] result = new byte[length];
            Array.Copy(data, offset, result, 0, length);
            return result;
        }

        private static void WriteText(byte[] data, int offset, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            Array.Copy(bytes, 0, data, offset, Math.Min(bytes.Length, 32));
        }

        /// <summary>Check value over the sender's address and the first length bytes of the packet</summary>
        private static int CheckValue(IPAddress sender, byte[] packet, int length)
        {
            byte[] address = sender.GetAddressBytes();
            uint value = (uint)(address[0] + address[1] + address[2] + address[3]);
            foreach (byte x in address)
            {
                value = value * 11035u + x & 0xFFFF;
            }
            for (int i = 0; i < length; i++)
            {
                value = value * 11035u + packet[i] & 0xFFFF;
            }
            return (int)value;
        }
    }
}
