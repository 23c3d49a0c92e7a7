/*
 * Checks the UDP packets that IPConfig builds and its reply types read, the version reply of
 * VersionConfig and the sync states of BulkReceiveDataSyncViewModel. Invoke and CheckValue reach
 * private static members of IPConfig by reflection. Each built packet is compared as a dashed hex
 * string. A trailing check value is tested by recomputing it over the bytes before it, with the
 * same NIC address.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Network.Models;
using MELDARIA.A5000.Network.ViewModels;
using MELDARIA.WPFHelper;
using Xunit;

namespace MELDARIA.A5000.Tests
{
    /// <summary>
    /// Part 014: the UDP packets of the IP search / IP write / write control (job 8), the firmware
    /// version reply (job 25) and the sync list states of a bulk receive (job 10).
    /// </summary>
    public class NetworkTests
    {
        /// <summary>
        /// The same address goes to the packet builders and to CheckValue; if they differ, the
        /// recomputed check value differs.
        /// </summary>
        static readonly IPAddress Nic = IPAddress.Loopback;

        /// <summary>
        /// A wrong method name leaves mi null and the call throws NullReferenceException; a wrong
        /// argument count or type makes Invoke throw.
        /// </summary>
        static byte[] Invoke(string method, params object[] args)
        {
            MethodInfo mi = typeof(IPConfig).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static);
            return (byte[])mi.Invoke(null, args);
        }

        /// <summary>
        /// Callers pass the packet length minus its two trailing check bytes: 100 for the 102-byte
        /// write packet and 14 for the 16-byte control packet.
        /// </summary>
        static ushort CheckValue(IPAddress nic, byte[] packet, int length)
        {
            MethodInfo mi = typeof(IPConfig).GetMethod("CalcMagicNumber", BindingFlags.NonPublic | BindingFlags.Static);
            return (ushort)mi.Invoke(null, new object[] { nic, packet, length });
        }

        static string Hex(byte[] data, int offset, int count)
        {
            return BitConverter.ToString(data, offset, count);
        }

        [Fact]
        public void SearchRequest_IsStartIdVersionCommandAndCheckValueOverNicAddress()
        {
            byte[] packet = Invoke("CreateQueryPacket", Nic);

            Assert.Equal("9F-38-A5-81-01-00-90-AB-DA", Hex(packet, 0, packet.Length));
        }

        [Fact]
        public void WriteRequest_CarriesTheUnitSettingsAndEndsWithTheCheckValue()
        {
            TOAIPCFG cfg = new TOAIPCFG(IPAddress.Parse("127.0.0.20"));
            cfg.SubnetMask = IPAddress.Parse("255.0.0.0");
            cfg.DefaultGW = IPAddress.Parse("127.0.0.254");
            cfg.MACAddress = 0x001122334455;
            cfg.DHCPMode = DHCPMODE.DHCP_OFF;
            Set(cfg, "LocalAddress", Nic);
            Set(cfg, "DNSPri", IPAddress.Parse("127.0.0.53"));
            Set(cfg, "DNSSec", IPAddress.Parse("127.0.0.54"));
            Set(cfg, "WEBPort", (ushort)80);
            Set(cfg, "Name", "UNIT1");
            Set(cfg, "SystemName", "SYS");

            // The asserts trace the layout: 7 header bytes, then the MAC at 7 and the DHCP byte at
            // 13. Next come 22 bytes at 14: address, mask, gateway and two DNS servers of 4 bytes
            // each, then a 2-byte port. Two 32-byte names sit at 36 and 68, and the check value at
            // 100: 7+6+1+22+32+32+2 = 102.
            byte[] packet = Invoke("CreateWritePacket", cfg);

            Assert.Equal(102, packet.Length);
            Assert.Equal("9F-38-A5-81-01-00-A0", Hex(packet, 0, 7));
            Assert.Equal("00-11-22-33-44-55", Hex(packet, 7, 6));
            Assert.Equal(0x00, packet[13]);
            // Port 80 is written high byte first as 00-50.
            Assert.Equal("7F-00-00-14-FF-00-00-00-7F-00-00-FE-7F-00-00-35-7F-00-00-36-00-50", Hex(packet, 14, 22));
            // Names are NUL-padded to 32 bytes, so the zeros are trimmed before comparing.
            Assert.Equal("UNIT1", Encoding.UTF8.GetString(packet, 36, 32).TrimEnd('\0'));
            Assert.Equal("SYS", Encoding.UTF8.GetString(packet, 68, 32).TrimEnd('\0'));
            ushort check = CheckValue(Nic, packet, 100);
            Assert.Equal(check, (ushort)(packet[100] << 8 | packet[101]));
        }

        [Fact]
        public void WriteReply_IsReadByTOAIPWRIACK_AndAShortOneIsRefused()
        {
            // Byte 7 holds the status, and 0x02 reads as WSDISABLED. Bytes 8–13 are read high byte
            // first into nMACAddress.
            byte[] reply = { 0x9F, 0x38, 0xA5, 0x81, 0x01, 0x00, 0xA1, 0x02, 0x00, 0x11, 0x22, 0x33, 0x44, 0x55 };

            TOAIPWRIACK ack = new TOAIPWRIACK(reply);

            Assert.Equal(WRITESTATUS.WSDISABLED, ack.GetStatus());
            Assert.Equal(0x001122334455UL, ack.nMACAddress);
            // Assert.Throws matches the exact type, so a reply cut before the status must throw
            // plain Exception.
            Assert.Throws<Exception>(() => new TOAIPWRIACK(reply.Take(7).ToArray()));
        }

        [Fact]
        public void ControlRequestAndReply_CarryCommandStatusAndMac_AndAShortReplyIsRefused()
        {
            // The command goes to byte 7 (0x01 for CC_TEST_START) and the MAC to bytes 8–13.
            byte[] packet = Invoke("CreateCtrlPacket", Nic, new TOAIPCTRLACK(CTRLCMD.CC_TEST_START, 0x001122334455));

            Assert.Equal(16, packet.Length);
            Assert.Equal("9F-38-A5-81-01-00-B0-01-00-11-22-33-44-55", Hex(packet, 0, 14));
            Assert.Equal(CheckValue(Nic, packet, 14), (ushort)(packet[14] << 8 | packet[15]));

            // In the reply the status follows the command at byte 8, so the MAC moves to bytes
            // 9–14, one later than in the request.
            byte[] reply = { 0x9F, 0x38, 0xA5, 0x81, 0x01, 0x00, 0xB1, 0x02, 0x01, 0x00, 0x11, 0x22, 0x33, 0x44, 0x55 };
            TOAIPCTRLACK ack = new TOAIPCTRLACK(reply);
            Assert.Equal(CTRLCMD.CC_TEST_STOP, ack.nCommand);
            Assert.Equal(CTRLSTATUS.CSFORBIDDEN, ack.GetStatus());
            Assert.Equal(0x001122334455UL, ack.nMACAddress);
            // A reply of only the command byte carries no status: it counts as accepted.
            Assert.Equal(CTRLSTATUS.CSOK, new TOAIPCTRLACK(reply.Take(8).ToArray()).GetStatus());
            Assert.Throws<Exception>(() => new TOAIPCTRLACK(reply.Take(7).ToArray()));
        }

        static void Set(object target, string property, object value)
        {
            target.GetType().GetProperty(property).SetValue(target, value);
        }

        [Fact]
        public void VersionReply_SplitAcrossReads_GivesTheFirmwareVersion()
        {
            bool? success = null;
            VersionConfig config = new VersionConfig(IPAddress.Loopback, (x, isSuccess) => success = isSuccess);
            TCPAsyncClient client = new TCPAsyncClient((x, y) => { }, (x, y) => { }, x => { });
            // 'D', QueryVersionNo, contents 9 bytes: 1 item of 8 bytes, the first 4 the firmware version
            byte[] reply = { 0x44, 0x01, 0x00, 0x09, 0x01, 0x01, 0x05, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            // These first six bytes end inside the version field, so nothing is reported yet and
            // VersionConfig must keep them until the rest arrives.
            config.ProcessReceive(client, reply.Take(6).ToArray());
            Assert.Null(success);
            config.ProcessReceive(client, reply.Skip(6).ToArray());

            Assert.True(success);
            // Bytes 5–8, 01 05 00 00, read high byte first give 0x01050000.
            Assert.Equal(0x01050000u, config.VersionNo);
        }

        [Fact]
        public void BulkReceive_EndsWellOnlyWhenEveryItemIsReceivedAndTheAfterSyncIsDone()
        {
            BulkReceiveDataSyncViewModel viewModel = new BulkReceiveDataSyncViewModel();

            // the bulk receive pulls every item from the unit
            viewModel.Direction = DIRECTION.UNITtoPC;
            Assert.All(viewModel.SyncList, item => Assert.Equal(DIRECTION.UNITtoPC, item.Direction));

            foreach (DataSyncInfo item in viewModel.SyncList)
            {
                item.Status = CONNECTSTATUS.Done;
            }
            // All items Done still leave synchronisation pending until the after-sync step ends.
            Assert.True(viewModel.IsNeedSynchronize);

            // This private method is called with 0 as its one argument; afterwards the run counts
            // as finished.
            typeof(BulkReceiveDataSyncViewModel).GetMethod("OnAfterSyncCompleted", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(viewModel, new object[] { 0 });
            Assert.False(viewModel.IsSyncProcessing);
            Assert.False(viewModel.IsNeedSynchronize);

            // One item turning Different makes synchronisation needed again.
            viewModel.SyncList.Last().Status = CONNECTSTATUS.Different;
            Assert.True(viewModel.IsNeedSynchronize);
        }
    }
}
