// Jobs that talk to the unit, run through the program's own network classes against the A5000 unit stand-in (stubs/UnitStandIn) on 127.0.0.1.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Threading;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Manager;
using MELDARIA.A5000.Network.Models;
using MELDARIA.WPFHelper;
using UnitStandIn;
using Xunit;

namespace MELDARIA.A5000.Tests
{
    /// <summary>
    /// The version check that starts the connect job (6) and the firmware update (25), end to end.
    /// The other unit jobs reach the unit through DataEditManager's send or DataStatusManager's
    /// receive, which read A5000Document.GetDocument() (A5000Document holds a Window) and so
    /// throw under Mono.
    /// </summary>
    public class UnitStandInJobTests : IDisposable
    {
        private readonly Unit _Unit = new Unit();

        public UnitStandInJobTests()
        {
            _Unit.Start(IPAddress.Loopback);
            // the program reaches the unit through its own unit address setting
            DataStatic.SetUnitIPAddress(IPAddress.Loopback, 0);
        }

        public void Dispose()
        {
            _Unit.Stop();
        }

        #region helpers

        /// <summary>Runs the body on a thread of its own, whose dispatcher the body pumps (see Pump)</summary>
        private static void OnProgramThread(Action body)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    body();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }) { IsBackground = true };
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(3)), "the job did not end");
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>Runs the dispatcher until done() holds or the time is up; returns done()</summary>
        private static bool Pump(Func<bool> done, int timeoutMs)
        {
            var frame = new DispatcherFrame();
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(20) };
            timer.Tick += (sender, e) =>
            {
                if (done() || DateTime.UtcNow >= end)
                {
                    frame.Continue = false;
                }
            };
            timer.Start();
            Dispatcher.PushFrame(frame);
            timer.Stop();
            return done();
        }

        /// <summary>The version check of the connect job; null when it failed</summary>
        private static uint? QueryVersion()
        {
            bool? success = null;
            var config = new VersionConfig(DataStatic.GetUnitIPAddress(), (sender, ok) => success = ok);
            Assert.True(Pump(() => success.HasValue, 15000), "no version result");
            return success.Value ? config.VersionNo : (uint?)null;
        }

        /// <summary>One FTP transfer of the program's FTP client; its result</summary>
        private static FTPResultEventArgs Transfer(Action<FTPClient> begin)
        {
            FTPResultEventArgs result = null;
            var ftp = new FTPClient();
            ftp.NotifyResult += (sender, e) => result = e;
            begin(ftp);
            Assert.True(Pump(() => result != null, 15000), "no FTP result");
            return result;
        }

        #endregion

        [Fact]
        public void Job06And25_VersionCheckReadsTheUnitsFirmwareVersion()
        {
            OnProgramThread(() =>
            {
                uint? version = QueryVersion();

                Assert.Equal(0x01050000u, version);
                Assert.Equal(VersionComparison.Supported, VersionCheckHelper.CheckVersion(version.Value));
            });
        }

        [Fact]
        public void Job25_FirmwareUpdateOfAnOlderUnitRunsToCompletion()
        {
            _Unit.FirmwareVersion = 0x01040000;
            OnProgramThread(() =>
            {
                Assert.Equal(VersionComparison.Older, VersionCheckHelper.CheckVersion(QueryVersion().Value));

                var manager = new FirmUpdateManager();
                bool completed = false;
                bool aborted = false;
                manager.NotifyCompletedEvent += (sender, e) => completed = true;
                manager.NotifyAbortedEvent += (sender, e) => aborted = true;
                manager.BeginFirmwareUpdate(DataStatic.GetUnitIPAddress());
                Pump(() => completed || aborted, 60000);

                Assert.True(completed);
                Assert.Equal(ERRORCODE.SUCCESS, manager.ErrorCode);
                Assert.Equal(MELDARIA.A5000.Data.Properties.Resources.firmware, _Unit.FirmwareImage);
                Assert.Equal(VersionComparison.Supported, VersionCheckHelper.CheckVersion(QueryVersion().Value));
            });
        }

        // Jobs 6/10: an area the program sent to the unit (without its last 12 bytes) comes back
        // whole on a later receive, with the unit's counter where the program reads it.
        [Fact]
        public void Job06And10_AreaSentToTheUnit_ComesBackWholeWithTheUnitsCounter()
        {
            OnProgramThread(() =>
            {
                DataSyncInfo preset1 = DataDynamic.Instance.SyncDataList.Single(item => item.SynItem == SyncItem.Preset1);
                string url = "ftp://" + DataStatic.GetUnitIPAddress() + "/" + preset1.RemoteFileName;
                DataParam.Instance.SetStaticData(Enumerable.Range(0, 1024).Select(i => (byte)(i * 7 + 1)).ToArray(), 1);
                byte[] arySent = preset1.GetData();
                DataEditManager.PrepareFTP();
                Assert.True(Transfer(ftp => ftp.BeginUpload(url, arySent)).IsSuccess);

                preset1.SetDataToBuffer(((MemoryStream)Transfer(ftp => ftp.BeginDownload(url)).ReceivedStream).ToArray());
                preset1.SetData();

                Assert.Equal(arySent, DataParam.Instance.GetStaticData(1));
                Assert.Equal(_Unit.GetCounter(1), DataStatic.Instance.GetCounter(1));
            });
        }

        // Without a unit at the address, the version check of the connect job fails and a
        // firmware update ends at once with a connect error.
        [Fact]
        public void NoUnit_VersionCheckFails_AndFirmwareUpdateAbortsWithConnectError()
        {
            _Unit.Stop();
            OnProgramThread(() =>
            {
                Assert.Null(QueryVersion());

                var manager = new FirmUpdateManager();
                bool aborted = false;
                manager.NotifyAbortedEvent += (sender, e) => aborted = true;
                manager.BeginFirmwareUpdate(DataStatic.GetUnitIPAddress());

                Assert.True(Pump(() => aborted, 10000));
                Assert.Equal(ERRORCODE.CONNECTERROR, manager.ErrorCode);
            });
        }
    }
}
