using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Manager;
using MELDARIA.WPFHelper;
using Xunit;

namespace MELDARIA.A5000.Tests
{
    /// <summary>
    /// Part 010 (Manager): the unit data of a document, and what the unit answers on the edit and
    /// status ports as 010's parsers and DataEditManager read it.
    /// </summary>
    public class ManagerTests
    {
        /// <summary>
        /// A network manager of its own (the constructor is private), so that the program's
        /// singleton is left to the tests that run it on their own dispatcher thread.
        /// </summary>
        private static readonly TcpNetworkManager Parent = (TcpNetworkManager)Activator.CreateInstance(typeof(TcpNetworkManager), true);

        /// <summary>Feeds received bytes to the edit manager as its TCP client would.</summary>
        private class EditPortProbe : DataEditManager
        {
            public EditPortProbe() : base(Parent) { }

            public void Receive(params byte[][] aryMessages)
            {
                FIFOQueue fq = new FIFOQueue(ReceiveBufferSize);
                foreach (byte[] aryMessage in aryMessages)
                {
                    fq.Write(aryMessage);
                    NotifyOnReceive(fq);
                }
            }
        }

        /// <summary>A unit reply: 'D', command, big-endian contents length, item count, items.</summary>
        private static byte[] Reply(byte nCommand, params byte[][] aryItems)
        {
            List<byte> lstContents = new List<byte> { (byte)aryItems.Length };
            foreach (byte[] aryItem in aryItems)
            {
                lstContents.AddRange(aryItem);
            }
            List<byte> lstMessage = new List<byte> { (byte)'D', nCommand, (byte)(lstContents.Count >> 8), (byte)lstContents.Count };
            lstMessage.AddRange(lstContents);
            return lstMessage.ToArray();
        }

        // Edit port: a reply that arrives in pieces is parsed once it is whole, and the bytes of
        // the next reply stay queued.
        [Fact]
        public void EditReply_SplitAcrossReads_IsParsedWhenComplete()
        {
            byte[] aryUnitStatus = Reply((byte)DataEditCommand.QueryUnitStatus, new byte[] { 1, 0, 1, 0, 0, 0, 0, 0, 1 });
            byte[] aryPresetNo = Reply((byte)DataEditCommand.QueryPresetNo, new byte[] { 7 });
            FIFOQueue fq = new FIFOQueue(8192);
            DataEditMessageParser parser = new DataEditMessageParser();

            fq.Write(aryUnitStatus.Take(6).ToArray());
            Assert.False(parser.Parsing(fq));
            fq.Write(aryUnitStatus.Skip(6).Concat(aryPresetNo).ToArray());
            Assert.True(parser.Parsing(fq));

            Assert.Equal(DataEditCommand.QueryUnitStatus, parser.Command);
            Assert.Equal(1, parser.DataNum);
            Assert.Equal(new byte[] { 1, 0, 1, 0, 0, 0, 0, 0, 1 }, parser.Data[0]);
            Assert.Equal(aryPresetNo.Length, fq.GetCount());

            // The same parser reads the replies that follow; a control port reply (two bytes, as the
            // port is sent) reaches the unit settings as DataEditManager hands it on.
            Assert.True(parser.Parsing(fq));
            Assert.Equal(new byte[] { 7 }, parser.Data[0]);
            fq.Write(Reply((byte)DataEditCommand.QueryControlPortNo, new byte[] { 0x0F, 0xA0 }));
            Assert.True(parser.Parsing(fq));
            DataStatic.UnitBaseData.SetUNITBASE(parser.Data, UNITBASE.CTRLPORTNO);
            Assert.Equal(4000, DataStatic.Instance.GetPortDataObj().PortNo);
        }

        // Edit port: only replies ('D') are accepted.
        [Fact]
        public void EditReply_NotFromTheUnit_IsRefused()
        {
            FIFOQueue fq = new FIFOQueue(8192);
            fq.Write(new byte[] { (byte)'U', (byte)DataEditCommand.QueryPresetNo, 0, 0 });
            Assert.Throws<Exception>(() => new DataEditMessageParser().Parsing(fq));
        }

        // Job 24 (edit port): the status sync asks FBS, mute, contact, unit and DIP switch status in
        // turn; each reply lands in the dynamic data and the last one ends the sequence.
        [Fact]
        public void StatusSync_RepliesFillUnitStatus_AndTheLastEndsTheSequence()
        {
            EditPortProbe probe = new EditPortProbe();
            List<int> lstResults = new List<int>();
            EventHandler<NotifyTransactionEventArgs> handler = (s, e) => lstResults.Add(e.ResultCode);
            Parent.NotifySynchronizeStatusComplete += handler;
            try
            {
                probe.CheckSynchronizeStatus();
                probe.Receive(
                    Reply((byte)DataEditCommand.QueryFBSExecStatus, new byte[] { 1, 1, 0, 0 }),
                    Reply((byte)DataEditCommand.QueryMuteStatus, new byte[] { 1, 1, 0, 0 }),
                    Reply((byte)DataEditCommand.QueryContactClosureStatus, new byte[] { 0 }));
                Assert.Empty(lstResults);

                probe.Receive(
                    Reply((byte)DataEditCommand.QueryUnitStatus, new byte[] { 0, 1, 0, 0, 0, 0, 0, 0, 0 }),
                    Reply((byte)DataEditCommand.QueryDIPSWStatus, new byte[] { 1, 1 }));

                Assert.Equal(new List<int> { DataEditManager.Constant.RESULT_SUCCESS }, lstResults);
                Assert.Equal(FanState.Error, DataDynamic.Instance.GetUnitStatusObj().FanStatus);
                Assert.Equal(ErrorState.Error, DataDynamic.Instance.GetUnitStatusObj().AmpOverCurrent);
                Assert.Equal(HIIMP_STATUS.HI, DataDynamic.Instance.GetDIPSWStatusObj().HiImpStatus);
            }
            finally
            {
                Parent.NotifySynchronizeStatusComplete -= handler;
            }
        }

        // Job 6: the sync check reads edit status, preset number and the stored items' time stamps,
        // and marks as different exactly the items whose stamps differ from the PC's.
        [Fact]
        public void CheckSync_MarksTheItemsWhoseTimeStampsDiffer()
        {
            EditPortProbe probe = new EditPortProbe();
            List<int> lstResults = new List<int>();
            EventHandler<NotifyTransactionEventArgs> handler = (s, e) => lstResults.Add(e.ResultCode);
            Parent.NotifyCheckSyncComplete += handler;
            try
            {
                long nStamp = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc).ToFileTimeUtc();
                byte[][] aryStamps = new byte[17][];
                for (int nItem = 1; nItem <= 17; nItem++)
                {
                    DataStatic.Instance.SetTimeStamp(nStamp, nItem);
                    long nUnitStamp = (nItem == 2) ? nStamp + 1 : nStamp;
                    aryStamps[nItem - 1] = new[] { (byte)nItem }
                        .Concat(Enumerable.Reverse(BitConverter.GetBytes(nUnitStamp)))
                        .Concat(new byte[] { 0, 0, 0, 9 }).ToArray();
                }

                probe.CheckSync();
                probe.Receive(
                    Reply((byte)DataEditCommand.QueryEditStatus, new byte[] { 1 }),
                    Reply((byte)DataEditCommand.QueryPresetNo, new byte[] { 3 }),
                    Reply((byte)DataEditCommand.QueryStoreDataFinalUpdateTime, aryStamps));

                Assert.Equal(new List<int> { DataEditManager.Constant.RESULT_SUCCESS }, lstResults);
                Assert.True(DataDynamic.EditStatusData.GetEditStatus());
                Assert.Equal(3, DataDynamic.PresetNoData.GetPresetNo());
                var lstSync = DataDynamic.Instance.SyncDataList;
                Assert.Equal(SyncItem.Preset2, Assert.Single(lstSync.Where(item => item.SynItem != SyncItem.MainUnit && item.Status == CONNECTSTATUS.Different)).SynItem);
                Assert.Equal(CONNECTSTATUS.Different, lstSync.Single(item => item.SynItem == SyncItem.MainUnit).Status);
            }
            finally
            {
                Parent.NotifyCheckSyncComplete -= handler;
            }
        }

        // Jobs 20/24 (status port): level and unit status messages, parsed as DataStatusManager
        // does, reach the meter and unit status data they are addressed to.
        [Fact]
        public void StatusPort_LevelAndUnitStatus_ReachMeterAndUnitStatusData()
        {
            FIFOQueue fq = new FIFOQueue(8192);
            // Output channel 1 at -12.5 dB (0xFF83 = -125 tenths, shown in whole dB) and input
            // channel 2 at -25 dB, then a unit status with the amp over heat.
            fq.Write(Reply((byte)DataStatusCommand.LevelStatus, new byte[] { (byte)LevelArea.Output, 1, 0xFF, 0x83 }, new byte[] { (byte)LevelArea.Input, 2, 0xFF, 0x06 }));
            fq.Write(Reply((byte)DataStatusCommand.UnitStatus, new byte[] { 1, 0, 1, 0, 0, 0, 0, 0, 0 }));

            while (fq.GetCount() > 0)
            {
                DataStatusMessageParser parser = new DataStatusMessageParser();
                Assert.True(parser.Parsing(fq));
                DataDynamic.Instance.ApplyStatusDataAsync(parser.Data, (DataStatusMaster)parser.Command);
            }

            Assert.Equal(-12, DataDynamic.Instance.GetLevelStatusObj(ChannelInfo.GetChannelInfo(ChKind.Output, 0)).Level);
            Assert.Equal(-25, DataDynamic.Instance.GetLevelStatusObj(ChannelInfo.GetChannelInfo(ChKind.Input, 1)).Level);
            Assert.Equal(ErrorState.Error, DataDynamic.Instance.GetUnitStatusObj().AmpOverHeat);
            Assert.Equal(FanState.Normal, DataDynamic.Instance.GetUnitStatusObj().FanStatus);
        }
    }
}
