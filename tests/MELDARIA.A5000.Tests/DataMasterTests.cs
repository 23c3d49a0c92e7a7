using System;
using System.IO;
using System.Linq;
using System.Windows;
using MELDARIA.A5000.Data;
using Xunit;

namespace MELDARIA.A5000.Tests
{
    /// <summary>
    /// Part 005 (DataMaster): the data that documents, the EQ and fader views, the maintenance log
    /// and the unit status rest on.
    /// </summary>
    public class DataMasterTests
    {
        // Job 3/4: the document's static block (unit name, port, names, presets) saves and loads back.
        [Fact]
        public void DataStatic_FileSaveThenFileLoad_RestoresUnitNameAndPort()
        {
            DataStatic.Instance.SetUnitNameObj(new NameDataObj("Hall A"));
            DataStatic.Instance.GetPortDataObj().SetData(4000, true);
            DataStatic.Instance.WriteToDataArray();

            MemoryStream ms = new MemoryStream();
            DataStatic.Instance.FileSave(ms, DataConst.FileVersion);
            Assert.Equal(1024, ms.Length);

            DataStatic.Instance.SetUnitNameObj(new NameDataObj("Other"));
            DataStatic.Instance.GetPortDataObj().SetData(3000, true);
            ms.Position = 0;
            ((DataBase)DataStatic.Instance).FileLoad(ms, DataConst.FileVersion);

            Assert.Equal("Hall A", DataStatic.Instance.GetUnitNameObj(false).NameText);
            Assert.Equal(4000u, DataStatic.Instance.GetPortDataObj().GetData());
        }

        // Job 3/4: the parameter areas (working area and 16 presets) save and load back in order.
        [Fact]
        public void DataParam_FileSaveThenFileLoad_RestoresPresetArea()
        {
            byte[] aryArea = Enumerable.Range(0, 1024).Select(i => (byte)(i * 7)).ToArray();
            DataParam.Instance.SetStaticData(aryArea, 3);

            MemoryStream ms = new MemoryStream();
            DataParam.Instance.FileSave(ms, DataConst.FileVersion);
            Assert.Equal(17 * 1024, ms.Length);

            DataParam.Instance.SetStaticData(new byte[1024], 3);
            ms.Position = 0;
            ((DataBase)DataParam.Instance).FileLoad(ms, DataConst.FileVersion);

            Assert.Equal(aryArea.Take(1012), DataParam.Instance.GetStaticData(3));
        }

        // Job 22: changing the primary preset reference raises its send flag, so it reaches the unit.
        [Fact]
        public void DataStatic_PrimaryReferenceChange_RaisesSendFlag()
        {
            DataStaticMaster? nMaster = null;
            EventHandler<NotifyDataStaticUpdatedEventArgs> handler = (s, e) => nMaster = e.Master;
            DataStatic.Instance.SendFlagUpdated += handler;
            try
            {
                DataStatic.Instance.SetPrimaryPresetDataObj(DataStatic.Instance.GetPrimaryPresetDataObjClone());
            }
            finally
            {
                DataStatic.Instance.SendFlagUpdated -= handler;
            }

            Assert.Equal(DataStaticMaster.PrimaryReference, nMaster);
        }

        // Error path of the parameter area: data of another size is refused.
        [Fact]
        public void DataParam_SetStaticData_WrongSize_Throws()
        {
            Assert.Throws<ArgumentException>(() => DataParam.Instance.SetStaticData(new byte[1000], 5));
        }

        // Job 13: the fader maps gain to a slider position and back, clamped at -70 and +10 dB.
        [Fact]
        public void FaderPositionTable_GainToPositionAndBack()
        {
            Assert.Equal(-6.0, FaderPositionTable.ToGain(FaderPositionTable.ToPos(-6.0)), 6);
            Assert.True(FaderPositionTable.ToPos(-6.0) < FaderPositionTable.ToPos(0.0));
            Assert.Equal(FaderPositionTable.ToPos(-70.0), FaderPositionTable.ToPos(-100.0));
            Assert.Equal(10.0, FaderPositionTable.ToGain(100.0));
        }

        // Job 14: a +6 dB peaking filter at 1 kHz gives +6 dB at 1 kHz and about 0 dB far away in
        // the channel's response (flat when bypassed), and removing it again leaves a flat line.
        [Fact]
        public void EQCoef_PeakingFilter_ShowsInChannelResponse()
        {
            EQCoef coef = new EQCoef();
            coef.Calc(new EQParam { fkFilter = FILTERKIND.PEQ, nFilterMode = 1, dFreq = 1000.0, dGain = 6.0, dQValue = 1.0 });
            FqQuals quals = new FqQuals();
            coef.Apply(quals.Add);

            Point[] aryCurve = quals.GetAmplitudeCurve((f, g) => new Point(f, g), true);
            Point pt1k = aryCurve.OrderBy(p => Math.Abs(p.X - 1000.0)).First();
            Assert.InRange(pt1k.Y, 5.8, 6.1);
            Assert.InRange(aryCurve.First().Y, -0.1, 0.1);
            Assert.All(quals.GetAmplitudeCurve((f, g) => new Point(f, g), false), p => Assert.Equal(0.0, p.Y));

            coef.Apply(quals.Sub);
            Assert.All(quals.GetAmplitudeCurve((f, g) => new Point(f, g), true), p => Assert.InRange(p.Y, -1e-9, 1e-9));

            // A Horn EQ gain below a half-dB step is flat.
            coef.Calc(new EQParam { fkFilter = FILTERKIND.HornEQ, nFilterMode = 1, dGain = 0.2 });
            Assert.True(coef.IsThrough());
        }

        // Static data parser: a name goes to the unit as big-endian UTF-16 and comes back.
        [Fact]
        public void StaticDataParser_NameRoundTrip()
        {
            byte[] aryName = StaticDataParser.ParseNAME(NameDataObj.GetNameArray("Ch 1"));

            Assert.Equal(new byte[] { 0, (byte)'C', 0, (byte)'h' }, aryName.Take(4));
            Assert.Equal("Ch 1", NameDataObj.GetNameString(StaticDataParser.ParseNAME(aryName)));
        }

        // Parameter data parser: the values the unit sends, most significant byte first.
        [Fact]
        public void ParamDataParser_RoundTrips()
        {
            Assert.Equal(10000000u, ParamDataParser.ParseFilterFREQ(ParamDataParser.ParseFilterFREQ(10000000u)));
            Assert.Equal((short)-123, ParamDataParser.ParseFilterGAIN(ParamDataParser.ParseFilterGAIN(-123)));
            Assert.Equal((byte)0x83, ParamDataParser.ParseFILTERTYPE_BYPASS(ParamDataParser.ParseFILTERTYPE_BYPASS(0x83)));
        }

        // Job 23: the log file fetched over FTP replaces the rows; empty slots are left out.
        [Fact]
        public void DataLog_FTPLogFile_ReplacesRowsSkippingEmptySlots()
        {
            byte[] aryFile = new byte[32 * 3];
            aryFile[4] = (byte)LogEventKind.System;
            aryFile[5] = (byte)LogSystemEvent.PC_Connected;
            aryFile[64 + 4] = (byte)LogEventKind.FrontPanelOperation;
            aryFile[64 + 5] = (byte)LogFunction.PRESET;
            aryFile[64 + 6] = 2;                                 // preset 3
            aryFile[64 + 7] = 1;                                 // STORE

            DataLog.Instance.ApplyRecievedFTPData(aryFile);

            Assert.Equal(new[] { "PC Connected", "PRESET 3 STORE" }, DataLog.Instance.RealTimeLogs.Select(o => o.ContentsText));
        }

        // Job 23: a log row is written to CSV and read back as the same row (CSV save and open).
        [Fact]
        public void MaintenanceLogDataObj_CsvRowRoundTrip()
        {
            MaintenanceLogDataObj objLog = new MaintenanceLogDataObj(3725, (byte)LogEventKind.ExtControlCommand,
                new byte[] { 1, 2, 0xAB, 0xCD }, 7, "2024/01/02 03:04:05");

            MaintenanceLogDataObj objRead = new MaintenanceLogDataObj(objLog.GetCSVRow().Split(','));

            Assert.Equal(LogEventKind.ExtControlCommand, objRead.EventKind);
            Assert.StartsWith("RECV : ", objRead.ContentsText);
            Assert.Equal(objLog.GetCSVRow(), objRead.GetCSVRow());
            Assert.Equal("External Control Command", objRead.EventText);
        }

        // Error paths of CSV rows: a short row gives an empty row, an unknown event name gives None.
        [Fact]
        public void MaintenanceLogDataObj_CsvRow_ShortOrUnknown()
        {
            Assert.Equal(LogEventKind.None, new MaintenanceLogDataObj(new[] { "1", "Bogus", "00", "0" }).EventKind);
            Assert.Equal(0u, new MaintenanceLogDataObj(new[] { "1", "System" }).Time);
        }

        // Job 10: bulk receive fetches each preset and the static block from the unit by file name.
        [Fact]
        public void DataSyncInfo_RemoteFileNames()
        {
            Assert.Equal("preset03.dat", new DataSyncInfo(SyncItem.Preset3).RemoteFileName);
            Assert.Equal("static01.dat", new DataSyncInfo(SyncItem.Static1).RemoteFileName);
        }

        // Error path of the unit status (job 24): a record of the wrong length is ignored.
        [Fact]
        public void UnitStatus_WrongLengthRecord_IsIgnored()
        {
            UnitStatusObj objStatus = new UnitStatusObj();
            objStatus.ApplyUnitStatusData(new byte[] { 0, 1, 0, 0, 0, 0, 0, 0, 1 });

            objStatus.ApplyUnitStatusData(new byte[] { 1, 0, 0 });

            Assert.Equal(FanState.Error, objStatus.FanStatus);
        }
    }
}
