// Stands in for the A5000 unit: the status port (TCP 32221).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

namespace UnitStandIn
{
    /// <summary>One program connected to the status port; frames are written whole, one at a time</summary>
    internal class StatusConnection
    {
        private readonly NetworkStream _Stream;

        public StatusConnection(Socket socket)
        {
            _Stream = new NetworkStream(socket);
        }

        public NetworkStream Stream
        {
            get { return _Stream; }
        }

        public void Send(byte[] frame)
        {
            try
            {
                lock (this)
                {
                    _Stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
                // the reader thread ends the connection
            }
        }
    }

    public partial class Unit
    {
        /// <summary>
        /// Answers the alive query, tells the unit status, contact and DIP switch state on
        /// connect, and from then on the meter levels (see PushMeters) and every change.
        /// </summary>
        private void ServeStatus(Socket socket)
        {
            var connection = new StatusConnection(socket);
            lock (_Sync)
            {
                _StatusConnections.Add(connection);
            }
            try
            {
                lock (_Sync)
                {
                    connection.Send(Frame(0x07, new List<byte[]> { (byte[])_UnitStatus.Clone() }));
                    connection.Send(Frame(0x06, new List<byte[]> { new byte[] { ContactStatus } }));
                    connection.Send(Frame(0x08, new List<byte[]> { (byte[])DipSwitch.Clone() }));
                }
                while (true)
                {
                    byte[] header = ReadExact(connection.Stream, 4);
                    if (header == null || header[0] != 'U' || ReadExact(connection.Stream, header[2] << 8 | header[3]) == null)
                    {
                        return;
                    }
                    // 0x00 alive query and 0x20 enable FBS change notices: a plain ack
                    connection.Send(Frame(header[1], null));
                }
            }
            finally
            {
                lock (_Sync)
                {
                    _StatusConnections.Remove(connection);
                }
            }
        }

        /// <summary>Sends a status frame to every program on the status port</summary>
        private void PushStatus(int command, List<byte[]> items)
        {
            byte[] frame = Frame(command, items);
            List<StatusConnection> connections;
            lock (_Sync)
            {
                connections = _StatusConnections.ToList();
            }
            foreach (var connection in connections)
            {
                connection.Send(frame);
            }
        }

        /// <summary>Level status: area (1 input, 2 output), channel number, level in tenths of dB (big-endian)</summary>
        private void PushMeters()
        {
            var items = new List<byte[]>();
            lock (_Sync)
            {
                if (_StatusConnections.Count == 0)
                {
                    return;
                }
                for (int ch = 0; ch < _InputLevels.Length; ch++)
                {
                    items.Add(new byte[] { 1, (byte)(ch + 1), (byte)(_InputLevels[ch] >> 8), (byte)_InputLevels[ch] });
                }
                short output = _InputLevels.Max();
                items.Add(new byte[] { 2, 1, (byte)(output >> 8), (byte)output });
            }
            PushStatus(0x03, items);
        }
    }
}
