// Stands in for the A5000 unit: the edit port (TCP 31221).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

namespace UnitStandIn
{
    public partial class Unit
    {
        /// <summary>Item length of each reply, by command (the items the program's parser reads)</summary>
        private static readonly Dictionary<int, int> ReplyItemLength = new Dictionary<int, int>
        {
            { 0x00, 1 }, { 0x01, 8 }, { 0x02, 1 }, { 0x03, 1 }, { 0x04, 4 }, { 0x05, 4 }, { 0x06, 1 }, { 0x07, 9 },
            { 0x08, 2 }, { 0x09, 4 }, { 0x12, 1 }, { 0x13, 1 }, { 0x14, 3 },
            { 0x20, 10 }, { 0x21, 16 }, { 0x22, 15 }, { 0x23, 12 }, { 0x24, 13 }, { 0x25, 23 },
            { 0x40, 40 }, { 0x41, 2 }, { 0x42, 1 }, { 0x44, 41 }, { 0x45, 41 },
            { 0x80, 13 }, { 0x81, 13 }, { 0x82, 1 },
        };

        /// <summary>Log file that the log download (0x91) prepares on FTP</summary>
        public const string LOG_FILE_NAME = "log.dat";

        /// <summary>Each 'U' request gets one 'D' reply of the same command</summary>
        private void ServeEdit(Socket socket)
        {
            var stream = new NetworkStream(socket);
            while (true)
            {
                byte[] header = ReadExact(stream, 4);
                if (header == null || header[0] != 'U')
                {
                    return;
                }
                byte[] contents = ReadExact(stream, header[2] << 8 | header[3]);
                if (contents == null)
                {
                    return;
                }
                int command = header[1];
                List<byte[]> reply = HandleEdit(command, Items(contents));
                byte[] frame = Frame(command, reply);
                stream.Write(frame, 0, frame.Length);
                if (command == 0x14)
                {
                    PushStatus(0x02, reply);
                }
            }
        }

        /// <summary>Reply items of a request (null: a reply without contents)</summary>
        private List<byte[]> HandleEdit(int command, List<byte[]> items)
        {
            lock (_Sync)
            {
                int length;
                ReplyItemLength.TryGetValue(command, out length);
                switch (command)
                {
                    case 0x00: return One(PcConnection);
                    case 0x01:
                        {
                            byte[] version = new byte[8];
                            WriteUInt32(version, 0, FirmwareVersion);
                            WriteUInt32(version, 4, DspVersion);
                            return new List<byte[]> { version };
                        }
                    case 0x02: return One((byte)(IsEditing ? 1 : 0));
                    case 0x03: return One(PresetNo);
                    case 0x04: // FBS exec status: each asked channel, not clearing (0)
                    case 0x05: // mute status: each asked channel, trigger and mute not working (0)
                        return items.Select(item => Fit(item, length)).ToList();
                    case 0x06: return One(ContactStatus);
                    case 0x07: return new List<byte[]> { (byte[])_UnitStatus.Clone() };
                    case 0x08: return new List<byte[]> { (byte[])DipSwitch.Clone() };
                    case 0x09:
                        {
                            byte[] hours = new byte[4];
                            WriteUInt32(hours, 0, (uint)(DateTime.UtcNow - _StartTime).TotalHours);
                            return new List<byte[]> { hours };
                        }
                    case 0x10:
                        PcConnection = items.Count > 0 ? items[0][0] : (byte)0;
                        AddLog(7, (byte)(PcConnection != 0 ? 2 : 3)); // System: PC_Connected / PC_Disconnected
                        return null;
                    case 0x11: // static store: item number, time stamp
                        Stamp(items[0][0], ReadInt64(items[0], 1));
                        return null;
                    case 0x12: // preset store: preset number, time stamp
                        {
                            byte preset = items[0][0];
                            Stamp(preset, ReadInt64(items[0], 1));
                            _Presets[preset] = new Dictionary<string, byte[]>(_Current);
                            IsEditing = false;
                            return One(preset);
                        }
                    case 0x13: // preset recall
                        {
                            PresetNo = items[0][0];
                            Dictionary<string, byte[]> stored;
                            _Current = _Presets.TryGetValue(PresetNo, out stored) ? new Dictionary<string, byte[]>(stored) : new Dictionary<string, byte[]>();
                            IsEditing = false;
                            return One(PresetNo);
                        }
                    case 0x14: // FBS clear: 1, channel, 0, command
                        return new List<byte[]> { Fit(items[0], 3) };
                    case 0x15:
                        EditLock = items.Count > 0 ? items[0][0] : (byte)0;
                        return null;
                    case 0x20:
                    case 0x21:
                    case 0x22:
                    case 0x23:
                    case 0x24:
                    case 0x25:
                        return items.Select(item => Stored(_Current, command, item, length)).ToList();
                    case 0x30:
                    case 0x31:
                    case 0x32:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                        foreach (byte[] item in items)
                        {
                            byte[] record = ParamReplyRecord(command - 0x10, item);
                            _Current[command - 0x10 + ":" + Key(record, command == 0x31 ? 4 : 3)] = record;
                        }
                        IsEditing = true;
                        return null;
                    case 0x40:
                    case 0x41:
                    case 0x42:
                        return new List<byte[]> { Stored(_Statics, command, new byte[0], length) };
                    case 0x44:
                    case 0x45:
                        return items.Select(item => Stored(_Statics, command, item, length)).ToList();
                    case 0x50:
                    case 0x51:
                    case 0x52:
                    case 0x54:
                    case 0x55:
                        foreach (byte[] item in items)
                        {
                            _Statics[command - 0x10 + ":" + Key(item, command >= 0x54 ? 1 : 0)] = item;
                        }
                        return null;
                    case 0x80: // last update of each asked item: item, time stamp, counter
                    case 0x81: // the item's file is ready on FTP
                        return items.Select(item => StampRecord(item[0])).ToList();
                    case 0x82: // the program received the item's file
                        return One(items[0][0]);
                    case 0x83: // the program sent the item's file: item, its time stamp
                        Stamp(items[0][0], ReadInt64(items[0], 1));
                        return null;
                    case 0x91: // log file ready on FTP
                        _Files[LOG_FILE_NAME] = _Log.SelectMany(record => record).ToArray();
                        return null;
                    default: // 0x84 save complete, 0x92 log received, and anything else: plain ack
                        return null;
                }
            }
        }

        private static List<byte[]> One(byte value)
        {
            return new List<byte[]> { new byte[] { value } };
        }

        private void Stamp(int item, long stamp)
        {
            _Stamps[item - 1] = stamp;
            _Counters[item - 1]++;
            WriteCounter(item);
        }

        private byte[] StampRecord(int item)
        {
            byte[] record = new byte[13];
            record[0] = (byte)item;
            WriteInt64(record, 1, _Stamps[item - 1]);
            WriteUInt32(record, 9, _Counters[item - 1]);
            return record;
        }

        /// <summary>What was written under the asked key, else the key followed by zeros</summary>
        private static byte[] Stored(Dictionary<string, byte[]> store, int command, byte[] key, int length)
        {
            byte[] record;
            return Fit(store.TryGetValue(command + ":" + Key(key, key.Length), out record) ? record : key, length);
        }

        /// <summary>
        /// An update record in the layout its query reply carries: the volume reply has the
        /// grouping type at byte 5, the FBS reply has no filter kind at byte 2.
        /// </summary>
        private static byte[] ParamReplyRecord(int queryCommand, byte[] update)
        {
            var record = update.ToList();
            if (queryCommand == 0x20)
            {
                record.Insert(5, 0);
            }
            else if (queryCommand == 0x22)
            {
                record.RemoveAt(2);
            }
            return Fit(record.ToArray(), ReplyItemLength[queryCommand]);
        }

        /// <summary>A preset recalled at the unit itself: the program is told on the status port</summary>
        public void ChangePreset(byte presetNo)
        {
            List<byte[]> reply = HandleEdit(0x13, One(presetNo));
            PushStatus(0x01, reply);
        }
    }
}
