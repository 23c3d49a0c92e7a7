/*
 * Checks that the unit-status LEDs and the preset-memory view model follow the shared data they
 * watch. RecordChanges collects PropertyChanged names, so each test checks which object was
 * notified as well as its new text. State changed on the DataStatic singleton is put back in a
 * finally block, because other test classes read the same instance.
 */
using System.Collections.Generic;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.MainWindowComponents;
using Xunit;

namespace MELDARIA.A5000.Tests
{
    /// <summary>
    /// Part 009 (unit status, preset memory).
    /// </summary>
    public class PartsStatusMeterTests
    {
        /// <summary>
        /// The handler is never removed, so names keep piling up; tests Clear the list before
        /// checking a later step.
        /// </summary>
        private static List<string> RecordChanges(System.ComponentModel.INotifyPropertyChanged obj)
        {
            List<string> lstNames = new List<string>();
            obj.PropertyChanged += (s, e) => lstNames.Add(e.PropertyName);
            return lstNames;
        }

        // Job 24: DIP switch and contact status data from the status port reach the unit status LEDs.
        [Fact]
        public void UnitStatus_LEDsFollowDIPSWAndContactStatusData()
        {
            UnitStatusViewModel vm = new UnitStatusViewModel();
            List<string> lstHiImp = RecordChanges(vm.HiImpedanceLED);
            List<string> lstMute = RecordChanges(vm.ManualMuteLED);

            // The asserts right after these calls rely on the texts being updated when each call
            // returns. Data 1,1 and 1 give "100V,70V", "ON" and "Close"; zeros give "4ohm", "OFF"
            // and "Open".
            DataDynamic.Instance.ApplyStatusDataAsync(new List<byte[]> { new byte[] { 1, 1 } }, DataStatusMaster.DIPSWStatus);
            DataDynamic.Instance.ApplyStatusDataAsync(new List<byte[]> { new byte[] { 1 } }, DataStatusMaster.ContactStatus);
            Assert.Equal("100V,70V", vm.HiImpedanceLED.ContentText);
            Assert.Equal("ON", vm.MaintenanceLED.ContentText);
            Assert.Equal("Close", vm.ManualMuteLED.ContentText);
            Assert.Contains("LEDBrush", lstHiImp);
            Assert.Contains("LEDBrush", lstMute);

            DataDynamic.Instance.ApplyStatusDataAsync(new List<byte[]> { new byte[] { 0, 0 } }, DataStatusMaster.DIPSWStatus);
            DataDynamic.Instance.ApplyStatusDataAsync(new List<byte[]> { new byte[] { 0 } }, DataStatusMaster.ContactStatus);
            Assert.Equal("4ohm", vm.HiImpedanceLED.ContentText);
            Assert.Equal("OFF", vm.MaintenanceLED.ContentText);
            Assert.Equal("Open", vm.ManualMuteLED.ContentText);
        }

        // Job 24: a status LED refreshes only when its own status changes (fan vs. connection).
        [Fact]
        public void StatusLED_RefreshesOnlyForItsOwnStatus()
        {
            UnitStatusObj objStatus = new UnitStatusObj();
            StatusLEDViewModel fanLED = new StatusLEDViewModel(objStatus, "FanStatus");
            StatusLEDViewModel connectLED = new StatusLEDViewModel(objStatus, "ConnectStatus");
            List<string> lstFan = RecordChanges(fanLED);
            List<string> lstConnect = RecordChanges(connectLED);

            // Nine zero bytes put FanStatus in its error state; the connection LED on the same
            // object gets no ContentText notice.
            objStatus.ApplyUnitStatusData(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 0 });
            Assert.Equal("FAN ERROR", fanLED.ContentText);
            Assert.Contains("ContentText", lstFan);
            Assert.DoesNotContain("ContentText", lstConnect);

            lstFan.Clear();
            objStatus.ConnectStatus = ConnectState.Online;
            Assert.Equal("ONLINE", connectLED.ContentText);
            Assert.Contains("ContentText", lstConnect);
            Assert.DoesNotContain("ContentText", lstFan);
        }

        // Job 11: recalling a preset shows its number and name and closes the preset panel;
        // opening the panel selects the current preset.
        [Fact]
        public void PresetMemory_FollowsRecalledPreset()
        {
            PresetDataObj objPreset = DataStatic.Instance.GetPresetDataObj(3, false);
            string strOldName = objPreset.NameText;
            try
            {
                PresetMemoryViewModel vm = new PresetMemoryViewModel();
                List<string> lstChanged = RecordChanges(vm);
                // The popup is opened first so the recall can be seen closing it.
                vm.IsPopupOpen = true;
                objPreset.NameText = "Evening";

                DataStatic.SetCurrentMemoryNo(3, false);
                Assert.Equal("3", vm.CurrentPresetNoText);
                Assert.Equal("Evening", vm.NameText);
                Assert.False(vm.IsPopupOpen);

                lstChanged.Clear();
                objPreset.NameText = "Night";
                // A rename of the current preset raises exactly one notice, NameText.
                Assert.Equal(new[] { "NameText" }, lstChanged);

                vm.IsPopupOpen = true;
                Assert.Equal(3, vm.ExtensionViewModel.SelectedMemoryNo);
            }
            finally
            {
                objPreset.NameText = strOldName;
                // Resets the current preset to 1 so later tests on the shared DataStatic start
                // from it.
                DataStatic.SetCurrentMemoryNo(1, false);
            }
        }
    }
}
