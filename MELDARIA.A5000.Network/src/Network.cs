/*
 * Runs the main window's network jobs as blocking, modal steps. Setting shows the connect-setting
 * dialog. Connect and BulkReceive both start with PrepareConnection, which queries the version,
 * compares it, checks the connection and opens the status port. Connect then runs the sync
 * sequence, and BulkReceive shows the bulk-receive dialog. WaitFor turns each asynchronous
 * begin-method into a blocking call: it shows a wait dialog until the completion callback closes
 * it, then returns the callback's code.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Manager;
using MELDARIA.A5000.Network.Models;
using MELDARIA.A5000.Network.Properties;
using MELDARIA.A5000.Network.ViewModels;
using MELDARIA.A5000.Network.Views;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Network
{
    /// <summary>
    /// Entry points of the network jobs that the main window starts: network setting, connect,
    /// bulk receive. Each waits (modally) until its job has ended.
    /// </summary>
    public static class Network
    {
        #region 内部定数宣言
        /// <summary>
        /// These are the codes WaitFor hands back for the version query and the connection check.
        /// RESULT_FAILED is also what WaitFor returns if the callback never sets a result.
        /// </summary>
        private const int RESULT_SUCCESS = 0;
        private const int RESULT_FAILED = -1;
        #endregion

        #region 公開メソッド

        /// <summary>
        /// 通信設定(機器検索、IPアドレス設定、ファームウェアバージョン確認・更新)
        /// </summary>
        public static void Setting()
        {
            try
            {
                ConnectSettingViewModel viewModel = new ConnectSettingViewModel();
                ConnectSettingDlg dlg = new ConnectSettingDlg();
                dlg.DataContext = viewModel;
                // The view model's load and unload follow the dialog's Loaded and Closed events.
                // ShowDialog blocks until the dialog closes.
                dlg.Loaded += (x, y) => viewModel.OnLoaded();
                dlg.Closed += (x, y) => viewModel.OnUnloaded();
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                // Errors here are only logged; no message is shown to the user.
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 接続(バージョン確認、接続確認、同期方向の確認と同期、ステータスポート接続)
        /// </summary>
        /// <returns>true: 接続した、false: 接続できなかった、null: 同期方向の確認で中止した</returns>
        public static bool? Connect()
        {
            // Declared outside the try so the catch can terminate a sync that had already been
            // started.
            DataSyncHelper syncHelper = null;
            try
            {
                if (!PrepareConnection(DataStatic.GetIPSettingDataObj().IPAddress))
                {
                    return false;
                }

                syncHelper = new DataSyncHelper();
                // Any result other than OK_SYNS throws into the catch. The catch terminates the
                // sync with true and shows the network error message.
                if (WaitFor(Resources.MES_CHECKINGCONNECT, syncHelper.BeginCheckSync) != (int)ResponseValues.OK_SYNS)
                {
                    throw new ApplicationException("同期確認異常");
                }

                // 設定値が異なる項目があれば、どちらのデータを使うかを確認する
                if (DataDynamic.Instance.SyncDataList.Any(item => item.Status == CONNECTSTATUS.Different))
                {
                    // Yes sends the PC data to the unit, No takes the unit data into the PC, and
                    // Cancel terminates the sync and returns null.
                    MessageBoxResult result = MessageBox.Show(Application.Current.MainWindow, Resources.NW_CONFIRMCONNECTION,
                                    "A-5000", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Cancel)
                    {
                        syncHelper.TerminateSync(true);
                        return null;
                    }

                    // The chosen direction is set on every sync item, not only on the items that
                    // differ.
                    DIRECTION direction = (result == MessageBoxResult.Yes) ? DIRECTION.PCtoUNIT : DIRECTION.UNITtoPC;
                    foreach (var syncData in DataDynamic.Instance.SyncDataList)
                    {
                        syncData.Direction = direction;
                    }
                    // Captured before BeginSync: the differing items other than MainUnit. Only
                    // these are committed after a unit-to-PC sync.
                    var received = DataDynamic.Instance.SyncDataList.Where(item => item.SynItem != SyncItem.MainUnit && item.Status == CONNECTSTATUS.Different).ToList();
                    if (WaitFor(Resources.MES_NOWWORKING, syncHelper.BeginSync) != (int)ResponseValues.OK_SYNS)
                    {
                        throw new ApplicationException("同期異常");
                    }
                    // 受信した項目を確定させる
                    if (direction == DIRECTION.UNITtoPC)
                    {
                        // Each received item is committed with SetData, and then the document's
                        // current data is written to its work area.
                        received.ForEach(item => item.SetData());
                        A5000Document.GetDocument().CurrentDataWriteToWorkArea();
                    }
                }

                // The after-sync step runs on every path that gets here, whether or not any items
                // differed.
                if (WaitFor(Resources.MES_NOWWORKING, syncHelper.BeginAfterSync) != (int)ResponseValues.OK_SYNS)
                {
                    throw new ApplicationException("同期後処理異常");
                }
                // The success path terminates with false; the cancel and error paths pass true.
                syncHelper.TerminateSync(false);

                // The Online state is set only after the check, the optional sync and the
                // after-sync step have all returned OK_SYNS.
                DataDynamic.Instance.SetConnectState(ConnectState.Online);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                if (syncHelper != null)
                {
                    syncHelper.TerminateSync(true);
                }
                // Exceptions from any step, including the ones thrown above, end here with the
                // network error message and false. A PrepareConnection failure returns earlier
                // with its own message.
                MessageBox.Show(Application.Current.MainWindow, Resources.SYNC_MES_NETWORKERROR,
                                    "A-5000", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// 一括受信(機器の全データをアプリへ受信して同期する)
        /// </summary>
        /// <returns>受信と同期が済んだらtrue</returns>
        public static bool BulkReceive()
        {
            try
            {
                // Same preparation as Connect: a unit with an unsupported version or no connection
                // stops here.
                if (!PrepareConnection(DataStatic.GetIPSettingDataObj().IPAddress))
                {
                    return false;
                }

                // 受信したデータの格納先となるユニットを作る
                A5000Document.GetDocument().CreateUnit(UnitCreatePurpose.BulkReceive);

                BulkReceiveDataSyncViewModel viewModel = new BulkReceiveDataSyncViewModel();
                BulkReceiveDataSyncDlg dlg = new BulkReceiveDataSyncDlg();
                dlg.DataContext = viewModel;
                dlg.Loaded += (x, y) => viewModel.OnLoaded();
                dlg.Closed += (x, y) => viewModel.OnUnloaded();
                dlg.ShowDialog();

                // The result is read after the dialog has closed: true when the view model no
                // longer needs synchronization.
                return !viewModel.IsNeedSynchronize;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // The manager is terminated because PrepareConnection may already have opened the
                // status port.
                TcpNetworkManager.GetInstance().Terminate();
                return false;
            }
        }

        /// <summary>
        /// 対応外ファームウェアのエラーメッセージ
        /// </summary>
        public static void ShowFirmwareVersionErrorMessageDlg(ConnectingCommStatus status)
        {
            // Any status other than NewerVersion shows the older-version message.
            string message = (status == ConnectingCommStatus.NewerVersion) ? Resources.IP_MES_NEWVERSION : Resources.IP_MES_OLDVERSION;
            MessageBox.Show(Application.Current.MainWindow, message,
                                    "A-5000", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }
        #endregion

        #region 非公開メソッド

        /// <summary>
        /// Asks the unit's firmware version (only a supported one may be connected), then opens and
        /// checks the edit port and opens the status port. Failures are shown here.
        /// </summary>
        private static bool PrepareConnection(IPAddress ipAddress)
        {
            // Assigned inside the begin lambda. WaitFor calls begin before it returns, so
            // versionConfig is set by the time the switch reads it.
            VersionConfig versionConfig = null;
            // The VersionConfig result callback maps success to RESULT_SUCCESS and failure to
            // RESULT_FAILED.
            if (WaitFor(Resources.VER_MES_GETTINGVERSION,
                onComplete => versionConfig = new VersionConfig(ipAddress, (x, isSuccess) => onComplete(isSuccess ? RESULT_SUCCESS : RESULT_FAILED)))
                != RESULT_SUCCESS)
            {
                MessageBox.Show(Application.Current.MainWindow, Resources.MES_NOTFOUND,
                                    "A-5000", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // Supported matches neither case and falls through to the connection check. That
            // happens when VersionNo equals DataConst.SupportedVersionOfUnit.
            switch (VersionCheckHelper.CheckVersion(versionConfig.VersionNo))
            {
                case VersionComparison.Older:
                    ShowFirmwareVersionErrorMessageDlg(ConnectingCommStatus.OlderVersion);
                    return false;
                case VersionComparison.Newer:
                    ShowFirmwareVersionErrorMessageDlg(ConnectingCommStatus.NewerVersion);
                    return false;
            }

            ConnectCheckHelper checkHelper = new ConnectCheckHelper();
            // On failure the manager is terminated before the not-found message is shown.
            if (WaitFor(Resources.MES_CHECKINGCONNECT, onComplete => checkHelper.BeginCheckConnection(ipAddress, onComplete)) != RESULT_SUCCESS)
            {
                TcpNetworkManager.GetInstance().Terminate();
                MessageBox.Show(Application.Current.MainWindow, Resources.MES_NOTFOUND,
                                    "A-5000", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // A failed status port terminates the manager but shows no message here.
            if (!TcpNetworkManager.GetInstance().BeginOpenStatusPort())
            {
                TcpNetworkManager.GetInstance().Terminate();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts a sequence and shows the wait dialog until the sequence reports its result,
        /// which closes the dialog through its view model.
        /// </summary>
        private static int WaitFor(string message, Action<Action<int>> begin)
        {
            int result = RESULT_FAILED;
            bool isCompleted = false;

            WaitForFinishViewModel viewModel = new WaitForFinishViewModel();
            viewModel.Message = message;
            WaitForFinish dlg = new WaitForFinish();
            dlg.DataContext = viewModel;

            // The callback may run inside begin itself or later, while the dialog pumps messages.
            // isCompleted records the first case.
            begin(x =>
            {
                result = x;
                isCompleted = true;
                viewModel.CloseDialog();
            });
            // 同期的に終わった場合は表示しない
            if (!isCompleted)
            {
                // ShowDialog blocks until the callback's CloseDialog ends it; result then holds
                // the reported code.
                dlg.ShowDialog();
            }
            return result;
        }
        #endregion
    }
}
