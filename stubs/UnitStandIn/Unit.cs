// Stands in for the A5000 unit: its state, and the start and stop of the ports it serves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnitStandIn
{
    /// <summary>
    /// The unit as the program sees it over the network: the edit port, the status port, the
    /// firmware port, FTP and the UDP IP search, all answered from the state kept here.
    /// </summary>
    public partial class Unit
    {
        public const int EDIT_PORT = 31221;
        public const int STATUS_PORT = 32221;
        public const int FIRMWARE_PORT = 60221;
        public const int FTP_PORT = 21;
        public const int SEARCH_PORT = 35286;

        /// <summary>Number of stored items (presets 1-16 and the static data, 17)</summary>
        public const int STORE_ITEM_COUNT = 17;
        /// <summary>Size of a presetNN.dat / static01.dat file</summary>
        public const int STORE_FILE_SIZE = 1024;

        private readonly object _Sync = new object();
        private readonly List<TcpListener> _Listeners = new List<TcpListener>();
        private readonly List<Socket> _Connections = new List<Socket>();
        private readonly List<StatusConnection> _StatusConnections = new List<StatusConnection>();
        private Socket _SearchSocket;
        private Timer _MeterTimer;
        private DateTime _StartTime;
        private volatile bool _Running;

        #region State

        private readonly long[] _Stamps = new long[STORE_ITEM_COUNT];
        private readonly uint[] _Counters = new uint[STORE_ITEM_COUNT];
        private readonly Dictionary<string, byte[]> _Files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, byte[]> _Current = new Dictionary<string, byte[]>();
        private readonly Dictionary<int, Dictionary<string, byte[]>> _Presets = new Dictionary<int, Dictionary<string, byte[]>>();
        private readonly Dictionary<string, byte[]> _Statics = new Dictionary<string, byte[]>();
        private readonly List<byte[]> _Log = new List<byte[]>();
        private readonly byte[] _UnitStatus = new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 };
        private readonly short[] _InputLevels = new short[] { -200, -250, -300, -350 };

        public Unit()
        {
            FirmwareVersion = 0x01050000;
            UpdateVersion = 0x01050000;
            DspVersion = 0x01000000;
            PresetNo = 1;
            MacAddress = new byte[] { 0x02, 0x00, 0x00, 0x00, 0x50, 0x00 };
            SubnetMask = IPAddress.Parse("255.0.0.0");
            DefaultGateway = IPAddress.Any;
            WebPort = 80;
            DhcpMode = 0x01;
            Name = "UNIT";
            SystemName = "SYSTEM";
            // every item holds data stored when the unit was made
            for (int i = 0; i < STORE_ITEM_COUNT; i++)
            {
                _Stamps[i] = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToFileTimeUtc();
                _Counters[i] = 1;
                _Files[StoreFileName(i + 1)] = new byte[STORE_FILE_SIZE];
                WriteCounter(i + 1);
            }
        }

        /// <summary>Listening address (also the unit's IP address until an IP write changes it)</summary>
        public IPAddress Address { get; private set; }
        /// <summary>Firmware version (0x01050000 is 1.05.00.00)</summary>
        public uint FirmwareVersion { get; set; }
        public uint DspVersion { get; set; }
        public byte PresetNo { get; private set; }
        /// <summary>The current memory was edited since it was recalled or stored</summary>
        public bool IsEditing { get; private set; }
        public byte PcConnection { get; private set; }
        public byte EditLock { get; private set; }
        public byte ContactStatus { get; set; }
        public byte[] DipSwitch { get; } = new byte[2];

        public byte[] MacAddress { get; private set; }
        public IPAddress IPAddress { get; private set; }
        public IPAddress SubnetMask { get; private set; }
        public IPAddress DefaultGateway { get; private set; }
        public byte DhcpMode { get; private set; }
        public ushort WebPort { get; private set; }
        public string Name { get; private set; }
        public string SystemName { get; private set; }

        /// <summary>File name of a stored item: 1-16 presetNN.dat, 17 static01.dat</summary>
        public static string StoreFileName(int item)
        {
            return item == STORE_ITEM_COUNT ? "static01.dat" : string.Format("preset{0:D2}.dat", item);
        }

        /// <summary>Counter of a stored item (1-17), raised by each store</summary>
        public uint GetCounter(int item)
        {
            lock (_Sync)
            {
                return _Counters[item - 1];
            }
        }

        /// <summary>A file of the unit's FTP area (null when absent)</summary>
        public byte[] GetFile(string name)
        {
            lock (_Sync)
            {
                byte[] data;
                return _Files.TryGetValue(name, out data) ? data : null;
            }
        }

        /// <summary>Keeps a file; a stored item (uploaded without its last 12 bytes) is kept whole with the unit's counter</summary>
        internal void PutFile(string name, byte[] data)
        {
            lock (_Sync)
            {
                int item = Enumerable.Range(1, STORE_ITEM_COUNT).FirstOrDefault(i => string.Equals(StoreFileName(i), name, StringComparison.OrdinalIgnoreCase));
                _Files[name] = item == 0 ? data : Fit(data, STORE_FILE_SIZE);
                if (item != 0)
                {
                    WriteCounter(item);
                }
            }
        }

        /// <summary>
        /// The last 12 bytes of a stored item: zeros, with the item's counter at offset 1016 in
        /// the byte order the program reads it (DataParam/DataStatic.CalcCounter)
        /// </summary>
        private void WriteCounter(int item)
        {
            byte[] data = _Files[StoreFileName(item)];
            Array.Clear(data, STORE_FILE_SIZE - 12, 12);
            BitConverter.GetBytes(_Counters[item - 1]).CopyTo(data, STORE_FILE_SIZE - 8);
        }

        /// <summary>Sets one byte of the unit status (0 fan, 1-8 error flags) and reports it on the status port</summary>
        public void SetUnitStatus(int index, byte value)
        {
            lock (_Sync)
            {
                _UnitStatus[index] = value;
            }
            PushStatus(0x07, new List<byte[]> { (byte[])_UnitStatus.Clone() });
        }

        /// <summary>Input level in tenths of dB of input channel 1-4 (the output meter shows the loudest input)</summary>
        public void SetInputLevel(int chNo, short tenthsDb)
        {
            lock (_Sync)
            {
                _InputLevels[chNo - 1] = tenthsDb;
            }
        }

        private void AddLog(byte kind, params byte[] contents)
        {
            // One 32-byte record: seconds since start (4), event kind (1), contents (19), counter (4), reserve (4)
            byte[] record = new byte[32];
            uint seconds = (uint)(DateTime.UtcNow - _StartTime).TotalSeconds;
            WriteUInt32(record, 0, seconds);
            record[4] = kind;
            Array.Copy(contents, 0, record, 5, Math.Min(contents.Length, 19));
            lock (_Sync)
            {
                _Log.Add(record);
                WriteUInt32(record, 24, (uint)_Log.Count);
            }
        }

        #endregion

        #region Start / Stop

        /// <summary>Starts serving every port on the address</summary>
        public void Start(IPAddress address)
        {
            Address = address;
            IPAddress = address;
            _StartTime = DateTime.UtcNow;
            _Running = true;
            AddLog(7, 0); // System: System_Startup

            Listen(EDIT_PORT, ServeEdit);
            Listen(STATUS_PORT, ServeStatus);
            Listen(FIRMWARE_PORT, ServeFirmware);
            Listen(FTP_PORT, ServeFtp);

            _SearchSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _SearchSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _SearchSocket.EnableBroadcast = true;
            _SearchSocket.Bind(new IPEndPoint(IPAddress.Any, SEARCH_PORT));
            StartThread(ServeSearch);

            _MeterTimer = new Timer(state => PushMeters(), null, 200, 200);
        }

        /// <summary>Closes every port and connection</summary>
        public void Stop()
        {
            _Running = false;
            if (_MeterTimer != null)
            {
                _MeterTimer.Dispose();
            }
            lock (_Sync)
            {
                foreach (var listener in _Listeners)
                {
                    listener.Stop();
                }
                foreach (var socket in _Connections)
                {
                    socket.Close();
                }
                _Listeners.Clear();
                _Connections.Clear();
                _StatusConnections.Clear();
            }
            if (_SearchSocket != null)
            {
                _SearchSocket.Close();
            }
        }

        private void Listen(int port, Action<Socket> serve)
        {
            var listener = new TcpListener(Address, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            lock (_Sync)
            {
                _Listeners.Add(listener);
            }
            StartThread(() =>
            {
                while (_Running)
                {
                    Socket socket;
                    try
                    {
                        socket = listener.AcceptSocket();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    socket.NoDelay = true;
                    lock (_Sync)
                    {
                        _Connections.Add(socket);
                    }
                    StartThread(() =>
                    {
                        try
                        {
                            serve(socket);
                        }
                        catch (Exception)
                        {
                            // the peer went away
                        }
                        finally
                        {
                            socket.Close();
                            lock (_Sync)
                            {
                                _Connections.Remove(socket);
                            }
                        }
                    });
                }
            });
        }

        private static void StartThread(ThreadStart start)
        {
            new Thread(start) { IsBackground = true }.Start();
        }

        #endregion

        #region Helpers

        /// <summary>Reads exactly count bytes, or returns null when the peer closed</summary>
        internal static byte[] ReadExact(Stream stream, int count)
        {
            byte[] data = new byte[count];
            int offset = 0;
            while (offset < count)
            {
                int size = stream.Read(data, offset, count - offset);
                if (size <= 0)
                {
                    return null;
                }
                offset += size;
            }
            return data;
        }

        /// <summary>A 'D' frame: direction, command, contents length (big-endian), then item count and items</summary>
        internal static byte[] Frame(int command, List<byte[]> items)
        {
            var ms = new MemoryStream();
            ms.WriteByte((byte)'D');
            ms.WriteByte((byte)command);
            int length = items == null ? 0 : 1 + items.Sum(item => item.Length);
            ms.WriteByte((byte)(length >> 8));
            ms.WriteByte((byte)length);
            if (items != null)
            {
                ms.WriteByte((byte)items.Count);
                foreach (var item in items)
                {
                    ms.Write(item, 0, item.Length);
                }
            }
            return ms.ToArray();
        }

        /// <summary>Splits the contents of a 'U' frame (count byte, then items of equal length)</summary>
        internal static List<byte[]> Items(byte[] contents)
        {
            var items = new List<byte[]>();
            if (contents.Length < 2 || contents[0] == 0)
            {
                return items;
            }
            int count = contents[0];
            int size = (contents.Length - 1) / count;
            for (int i = 0; i < count; i++)
            {
                byte[] item = new byte[size];
                Array.Copy(contents, 1 + i * size, item, 0, size);
                items.Add(item);
            }
            return items;
        }

        internal static void WriteUInt32(byte[] data, int offset, uint value)
        {
            data[offset] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)value;
        }

        internal static void WriteInt64(byte[] data, int offset, long value)
        {
            WriteUInt32(data, offset, (uint)(value >> 32));
            WriteUInt32(data, offset + 4, (uint)value);
        }

        internal static uint ReadUInt32(byte[] data, int offset)
        {
            return (uint)(data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3]);
        }

        internal static long ReadInt64(byte[] data, int offset)
        {
            return (long)((ulong)ReadUInt32(data, offset) << 32 | ReadUInt32(data, offset + 4));
        }

        /// <summary>Copies data into a zero-filled array of the given length (cut when longer)</summary>
        internal static byte[] Fit(byte[] data, int length)
        {
            byte[] result = new byte[length];
            Array.Copy(data, result, Math.Min(data.Length, length));
            return result;
        }

        internal static string Key(byte[] data, int length)
        {
            return BitConverter.ToString(data, 0, Math.Min(length, data.Length));
        }

        #endregion
    }
}
