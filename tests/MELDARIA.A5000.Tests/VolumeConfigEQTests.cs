using System.Collections.Generic;
using System.Linq;
using MELDARIA.A5000.ConfigCtrl;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using Xunit;

namespace MELDARIA.A5000.Tests
{
    /// <summary>
    /// Parts 001 VolumeCtrl, 004 ConfigCtrl and 006 EQCtrl, through the classes of theirs that load
    /// under Mono. 001's classes (VolumeDataObj, FaderGainPosConverter) need WPF, so job 13 is
    /// tested through 005's FaderPositionTable (DataMasterTests); in job 14 the point editors need
    /// EQPointDataObj, which does not load either, so the graph scale and axes are tested.
    /// </summary>
    public class VolumeConfigEQTests
    {
        /// <summary>
        /// One 32-byte real-time log record as the status port sends it.
        /// </summary>
        private static byte[] LogRecord(LogEventKind nKind, byte nTime, params byte[] aryContents)
        {
            byte[] aryRecord = new byte[32];
            aryRecord[3] = nTime;
            aryRecord[4] = (byte)nKind;
            aryContents.CopyTo(aryRecord, 5);
            aryRecord[27] = 1;
            return aryRecord;
        }

        // Job 22: a valid control port is taken on OK and the meter port shows it plus one.
        [Fact]
        public void PortSetting_ValidPort_StoredOnOK()
        {
            PortSettingViewModel vm = new PortSettingViewModel();
            vm.SingleValueString = "5000";

            Assert.True(vm.CanOKExecute());
            Assert.Equal("5001", vm.MeterPortNoText);
            vm.OKExecute();
            Assert.Equal(5000, DataStatic.Instance.GetPortDataObj().PortNo);
        }

        // Job 22 error paths: empty, non-numeric and out-of-range entries block OK; OK on an
        // out-of-range entry stores the clamped limit.
        [Theory]
        [InlineData("", 3000)]
        [InlineData("abc", 3000)]
        [InlineData("2000", 3000)]
        [InlineData("50000", 49151)]
        public void PortSetting_InvalidEntry_BlocksOK(string strEntry, int nStored)
        {
            DataStatic.Instance.GetPortDataObj().PortNo = 3000;
            PortSettingViewModel vm = new PortSettingViewModel();
            vm.SingleValueString = strEntry;

            Assert.False(vm.CanOKExecute());
            Assert.True(vm.HasError);
            vm.OKExecute();
            Assert.Equal(nStored, DataStatic.Instance.GetPortDataObj().PortNo);
        }

        // Job 22: the port cannot be changed while the unit is online.
        [Fact]
        public void PortSetting_Online_RefusesOK()
        {
            PortSettingViewModel vm = new PortSettingViewModel();
            vm.SingleValueString = "5000";
            DataDynamic.Instance.SetConnectState(ConnectState.Online);
            try
            {
                Assert.False(vm.CanOKExecute());
            }
            finally
            {
                DataDynamic.Instance.SetConnectState(ConnectState.Offline);
            }
        }

        // Job 22: preset names and the primary preset are edited on copies and reach the document
        // only on OK; a name is cut to the unit's 20 characters.
        [Fact]
        public void PresetSetting_EditsReachDocumentOnlyOnOK()
        {
            DataStatic.Instance.GetPresetDataObj(3, false).NameText = "Old";
            PresetSettingViewModel vm = new PresetSettingViewModel();
            PresetItemViewModel vmItem = vm.MemoryItemViewModelList.Single(o => o.MemoryNo == 3);
            vmItem.NameText = "Evening Service Hall B";
            vm.PrimaryReferenceViewModel.SelectionItem = vm.PrimaryReferenceViewModel.SelectionItems[5];

            Assert.Equal("Old", DataStatic.Instance.GetPresetDataObj(3, false).NameText);

            vm.OKExecute();

            Assert.Equal("Evening Service Hall", DataStatic.Instance.GetPresetDataObj(3, false).NameText);
            Assert.Equal(5u, DataStatic.Instance.GetPrimaryPresetDataObjClone().PrimaryReference);
        }

        // Job 23: a real-time log record from the unit becomes a row of the maintenance grid.
        [Fact]
        public void Maintenance_RealTimeLogRecord_BecomesGridRow()
        {
            MaintenanceSettingViewModel vm = new MaintenanceSettingViewModel();
            try
            {
                vm.IsPauseBtnChecked = true;
                DataLog.Instance.ApplyStatusDataAsync(new List<byte[]>
                {
                    LogRecord(LogEventKind.ContactInput, 61, 0, 1),
                    LogRecord(LogEventKind.ExtControlCommand, 62, 1, 2, 0xAB, 0xCD),
                }, DataStatusMaster.RealTimeLog);

                List<MaintenanceLogDataViewModel> lstRows = vm.RealTimeDataGridViewModel.LogDataViewModels.ToList();
                Assert.Equal(2, lstRows.Count);
                Assert.Equal("00:01:01", lstRows[0].TimeText);
                Assert.Equal("1 ON", lstRows[0].ContentsText);
                Assert.Equal(1u, lstRows[0].Counter);
                Assert.Null(lstRows[0].IsSEND);
                Assert.StartsWith("RECV", lstRows[1].ContentsText);
                Assert.False(lstRows[1].IsSEND);
            }
            finally
            {
                vm.Dispose();
            }
        }

        // Job 23: a disconnect stops the live rows and the reconnect starts them again; rows that
        // arrive in between are not shown.
        [Fact]
        public void Maintenance_DisconnectStopsRowsAndReconnectResumes()
        {
            MaintenanceSettingViewModel vm = new MaintenanceSettingViewModel();
            try
            {
                vm.IsPauseBtnChecked = true;

                DataDynamic.Instance.SetConnectState(ConnectState.Offline);
                Assert.False(vm.IsPauseBtnChecked);
                DataLog.Instance.ApplyStatusDataAsync(new List<byte[]> { LogRecord(LogEventKind.ContactInput, 1, 0, 0) }, DataStatusMaster.RealTimeLog);
                Assert.Empty(vm.RealTimeDataGridViewModel.LogDataViewModels);

                DataDynamic.Instance.SetConnectState(ConnectState.Online);
                Assert.True(vm.IsPauseBtnChecked);
                DataLog.Instance.ApplyStatusDataAsync(new List<byte[]> { LogRecord(LogEventKind.ContactInput, 2, 1, 0) }, DataStatusMaster.RealTimeLog);
                Assert.Equal("2 OFF", vm.RealTimeDataGridViewModel.LogDataViewModels.Single().ContentsText);
            }
            finally
            {
                DataDynamic.Instance.SetConnectState(ConnectState.Offline);
                vm.Dispose();
            }
        }

        // Job 14: the graph scale keeps the level range inside the type's limits and one step
        // wide, and Cancel in the scale dialog puts the old scale back.
        [Fact]
        public void GraphScale_RangeCommandsClamp_CancelRestores()
        {
            GraphMinMaxDataObj objGraph = new GraphMinMaxDataObj();
            GraphScaleDlgViewModel vmDlg = new GraphScaleDlgViewModel(objGraph);

            for (int i = 0; i < 10; i++)
            {
                objGraph.FuncYRange(YRangeCommand.INC_TOP);
            }
            Assert.Equal(30.0, objGraph.MaxY);
            objGraph.SetYRange(-18.0, -15.0, 3.0);
            objGraph.FuncYRange(YRangeCommand.INC_BOTTOM);
            Assert.Equal(-18.0, objGraph.MinY);
            objGraph.SetXRange(5.0, 1000.0);
            Assert.Equal(20.0, objGraph.MinX);
            Assert.Equal(1000.0, objGraph.MaxX);

            vmDlg.ScaleCancelExecute();

            Assert.Equal(new[] { 20.0, 20000.0, -18.0, 18.0, 3.0 },
                new[] { objGraph.MinX, objGraph.MaxX, objGraph.MinY, objGraph.MaxY, objGraph.StepY });
        }

        // Job 14: the graph's axis labels sit where their values fall on the graph (frequency on
        // a log scale) and follow a change of scale.
        [Fact]
        public void GraphAxes_LabelsFollowValuesAndScale()
        {
            GraphMinMaxDataObj objGraph = new GraphMinMaxDataObj();
            IndicatorViewModel vmFreq = new IndicatorViewModel(GraphMinMaxMode.HORIZONTAL, objGraph);
            IndicatorViewModel vmLevel = new IndicatorViewModel(GraphMinMaxMode.VERTICAL, objGraph);
            vmFreq.SetGraphSize(600.0, 360.0);
            vmLevel.SetGraphSize(600.0, 360.0);

            Assert.Equal(200.0, vmFreq.IndTextViewModels.Single(o => o.Value == 200.0).X, 6);
            Assert.Equal(-8.0, vmLevel.IndTextViewModels.Single(o => o.Value == 18.0).Y, 6);
            Assert.Equal(352.0, vmLevel.IndTextViewModels.Single(o => o.Value == -18.0).Y, 6);

            objGraph.SetYRange(-12.0, 12.0, 3.0);

            Assert.Equal(12.0, vmLevel.IndTextViewModels.Max(o => o.Value));
            Assert.Single(vmLevel.IndTextViewModels, o => o.Value == 0.0);
            Assert.Equal(-8.0, vmLevel.IndTextViewModels.Single(o => o.Value == 12.0).Y, 6);
        }
    }
}
