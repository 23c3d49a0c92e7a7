/*
 * Connects the data models to a unit over two channels: a status connection (DataStatusManager)
 * and an edit connection (DataEditManager). The connections and the data models call the Begin*
 * methods; these hand each request to the edit channel, and one goes to the status channel. The
 * channel objects get this instance in their constructors and report back through the On*
 * callbacks. Those callbacks update shared sync state in DataDynamic and raise a Notify* event,
 * logging anything a handler throws. Synchronization and FTP backup run as chains in which each
 * success callback starts the next item until none is left. Prepare must supply the unit address
 * before either port can be opened.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// A single process-wide instance is obtained through GetInstance, because the constructor is
    /// private; it owns both connection objects and the flags that link one callback to the next.
    /// </summary>
    public class TcpNetworkManager : IDisposable
    {
        #region NotifyJob

        /// <summary>
        /// The three status-port events carry the DataStatusManager that reported the change; they
        /// are raised synchronously on the thread that calls the matching On* method.
        /// </summary>
        public event EventHandler<NotifyDataStatusEventArgs> NotifyConnectStatusPort;
        public event EventHandler<NotifyDataStatusEventArgs> NotifyDisconnectStatusPort;
        public event EventHandler<NotifyDataStatusEventArgs> NotifyCloseStatusPort;
        /// <summary>
        /// The edit-port events carry the sender cast to DataEditManager, which is null when the
        /// sender is another type.
        /// </summary>
        public event EventHandler<NotifyDataEditEventArgs> NotifyConnectEditPort;
        public event EventHandler<NotifyDataEditEventArgs> NotifyDisconnectEditPort;
        public event EventHandler<NotifyDataEditEventArgs> NotifyCloseEditPort;
        public event EventHandler<NotifyDataEditEventArgs> NotifyErrorEditPort;
        /// <summary>
        /// Transaction events carry the sender and the integer result code from the edit channel;
        /// subscribers compare it with the DataEditManager.Constant values.
        /// </summary>
        public event EventHandler<NotifyTransactionEventArgs> NotifyCheckConnectComplete;

        /// <summary>
        /// NotifyCheckSyncComplete is raised only after the main-unit row of SyncDataList has been
        /// recomputed on success, so handlers see the updated row.
        /// </summary>
        public event EventHandler<NotifyTransactionEventArgs> NotifyCheckSyncComplete;
        /// <summary>
        /// NotifySynchronizeComplete fires once per synchronization run, not once per item, and
        /// always reports RESULT_SUCCESS.
        /// </summary>
        public event EventHandler<NotifyTransactionEventArgs> NotifySynchronizeComplete;
        public event EventHandler<NotifyTransactionEventArgs> NotifySynchronizeCurrentComplete;
        public event EventHandler<NotifyTransactionEventArgs> NotifySynchronizeStatusComplete;
        public event EventHandler<NotifyTransactionEventArgs> NotifyUpdateFwComplete;
        /// <summary>
        /// The control events add the BOXNO that was uploaded or downloaded, so a subscriber can
        /// tell which box a completion belongs to.
        /// </summary>
        public event EventHandler<NotifyControlEventArgs> NotifyUploadControlComplete;
        public event EventHandler<NotifyControlEventArgs> NotifyDownloadControlComplete;
        /// <summary>
        /// The static events add the StaticKindENUM of the item that finished.
        /// </summary>
        public event EventHandler<NotifyStaticEventArgs> NotifyUploadStaticComplete;
        public event EventHandler<NotifyStaticEventArgs> NotifyDownloadStaticComplete;

        public event EventHandler<NotifyTransactionEventArgs> NotifyUpdatePcConnectionComplete;
        /// <summary>
        /// The preset events add the preset or area number byte that the completion reports.
        /// </summary>
        public event EventHandler<NotifyPresetEventArgs> NotifyStoreStaticComplete;
        public event EventHandler<NotifyPresetEventArgs> NotifyStorePresetComplete;
        public event EventHandler<NotifyPresetEventArgs> NotifyLoadPresetComplete;
        /// <summary>
        /// The channel events add the area and number bytes that the completion reports.
        /// </summary>
        public event EventHandler<NotifyChannelEventArgs> NotifySetChannelComplete;
        public event EventHandler<NotifyChannelEventArgs> NotifyClearFbsComplete;
        public event EventHandler<NotifyTransactionEventArgs> NotifySetEditModeComplete;

        /// <summary>
        /// The bulk transfer events forward the result code unchanged.
        /// </summary>
        public event EventHandler<NotifyTransactionEventArgs> NotifySendBulkComplete;
        public event EventHandler<NotifyTransactionEventArgs> NotifyReceiveBulkComplete;

        /// <summary>
        /// Raised with RESULT_SUCCESS when a backup chain finishes, after CheckBackupMainUnitStatus
        /// has run.
        /// </summary>
        public event EventHandler<NotifyTransactionEventArgs> NotifyFTPBackupReceiveComplete;

        /// <summary>
        /// Raised by OnCurrentBackupComplete right after a 100 percent progress report.
        /// </summary>
        public event EventHandler<NotifyTransactionEventArgs> NotifyCurrentBackupReceiveComplete;

        /// <summary>
        /// Carries one integer progress value, taken either from the formula in
        /// OnFTPItemBackupComplete or from a percentage passed in by the caller.
        /// </summary>
        public event EventHandler<NotifyProgressStateEventArgs> NotifyReceiveBackupProgressState;

        /// <summary>
        /// Raised at the end of every OnSynchronizeCurrentComplete call, after
        /// NotifySynchronizeCurrentComplete, whatever the result code.
        /// </summary>
        public event EventHandler<EventArgs> NotifyDownloadDataComplete;

        #endregion

        #region NotifyCheck

        // ****************************************
        //  Connection Status Port の接続/切断
        // ****************************************

        // Argument :
        // return   : none

        public void OnConnectStatusPort(object sender)
        {
            // Each callback begins with this check, so a connection that reports in after Dispose
            // changes nothing and raises no event.
            if (IsAlreadyDisposed) return;

            if (this.NotifyConnectStatusPort != null)
                {
                // The try/catch keeps an exception thrown by a UI handler from reaching the
                // connection object that called this method; it is only logged.
                try
                {
                    // The status-port callbacks cast the sender to DataStatusManager; any other
                    // sender type reaches the handler as null.
                    this.NotifyConnectStatusPort.Invoke(this, new NotifyDataStatusEventArgs(
                        sender as DataStatusManager));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        // Argument :
        // return   : none

        public void OnDisconnectStatusPort(object sender)
        {
            if (IsAlreadyDisposed) return;

            if (this.NotifyDisconnectStatusPort != null)
            {
                try
                {
                    this.NotifyDisconnectStatusPort.Invoke(this, new NotifyDataStatusEventArgs(
                        sender as DataStatusManager));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }  
        }

        // Argument :
        // return   : none

        public void OnCloseStatusPort(object sender)
        {
            if (IsAlreadyDisposed) return;

            if (this.NotifyCloseStatusPort != null)
            {
                try
                {
                    this.NotifyCloseStatusPort.Invoke(this, new NotifyDataStatusEventArgs(
                        sender as DataStatusManager));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  Editing and Control Port の接続/切断
        // ****************************************

        // Argument :
        // return   : none

        public void OnConnectEditPort(object sender)
        {
            if (IsAlreadyDisposed) return;

            // Send flags are reset before subscribers are told about the new connection, so their
            // handlers already see DataParam with its flags reset; the ?. skips this when no
            // DataParam instance exists.
            DataParam.Instance?.ResetAllSendFlag();

            if (this.NotifyConnectEditPort != null)
            {
                try
                {
                    this.NotifyConnectEditPort.Invoke(this, new NotifyDataEditEventArgs(
                        sender as DataEditManager));
                }
                catch(Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }

            }
            else
            {
                // When no one is subscribed to the edit connection, it is dropped at once with the
                // same Disconnect(true) call that CloseEditPort makes.
                this.EditCommProc.Disconnect(true);
            }
        }

        // Argument :
        // return   : none

        public void OnDisconnectEditPort(object sender)
        {
            if (IsAlreadyDisposed) return;

            if (this.NotifyDisconnectEditPort != null)
            {
                try
                {
                    this.NotifyDisconnectEditPort.Invoke (this, new NotifyDataEditEventArgs (
                        sender as DataEditManager));
                }
                catch (Exception ex) {
                    LoggingHelper.ErrorLog (ex);
                }
            }
        }

        // Argument :
        // return   : none

        public void OnCloseEditPort(object sender)
        {
            if (IsAlreadyDisposed) return;

            // Closing the edit port also takes down the status port. The Connected check means a
            // status port that is already down is not disconnected again; this path passes false,
            // where CloseStatusPort passes true.
            if (StatusCommProc != null && StatusCommProc.Connected)
            {
                StatusCommProc.Disconnect(false);
            }

            if (this.NotifyCloseEditPort != null)
            {
                try
                {
                    // Subscribers are told only after the status port has been disconnected, so
                    // both ports are already going down when their handlers run.
                    this.NotifyCloseEditPort.Invoke(this, new NotifyDataEditEventArgs(
                        sender as DataEditManager));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        // Argument :
        // return   : none

        public void OnErrorEditPort(object sender)
        {
            if (IsAlreadyDisposed) return;

            if (this.NotifyErrorEditPort != null)
            {
                try
                {
                    this.NotifyErrorEditPort.Invoke(this, new NotifyDataEditEventArgs(
                        sender as DataEditManager));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        /*********************************************************************************
         * 
         * 
         *  UI への通知メソッド
         * 
        **********************************************************************************/
          
        // ****************************************
        //  CONNECT CHECK
        // ****************************************

        // Argument :
        // return   : none

        public void OnCheckConnectionComplete(object sender, int/* DataEditManager.RESULT*/ resultCode)
        {
            if (IsAlreadyDisposed) return;

            if (this.NotifyCheckConnectComplete != null)
            {
                try
                {
                    // The result code is forwarded unchanged; on failure no shared state is
                    // touched before the event is raised.
                    this.NotifyCheckConnectComplete.Invoke(this, new NotifyTransactionEventArgs(sender as DataEditManager,
                        resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  SYNCHRONIZE STATUS
        // ****************************************

        // Argument :
        // return   : none

        public void OnCheckSyncComplete(object sender, int/* DataEditManager.RESULT*/ resultCode)
        {
            if (IsAlreadyDisposed) return;
            // Single requires exactly one NATIVE row in SyncDataList and throws otherwise. As in
            // OnSynchronizeComplete, the NATIVE row does not take part in the Any check.
            if (resultCode == DataEditManager.Constant.RESULT_SUCCESS)
            {
                // Native GUI State Set
                DataDynamic.Instance.SyncDataList.Single(item => item.SynItem == SyncItem.MainUnit).Status = 
                    DataDynamic.Instance.SyncDataList.Where(item => item.SynItem != SyncItem.MainUnit).Any(item => item.Status == CONNECTSTATUS.Different)
                    ? CONNECTSTATUS.Different : CONNECTSTATUS.OK;
            }

            // The event is raised for every result code; only success updates the main-unit row
            // first. That row becomes OK here, whereas OnSynchronizeComplete sets Done.
            if (this.NotifyCheckSyncComplete != null)
            {
                try
                {
                    this.NotifyCheckSyncComplete.Invoke(this, new NotifyTransactionEventArgs(sender as DataEditManager,
                        resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        // ****************************************
        //  SYNCHRONIZATION
        // ****************************************

        private bool SynchronizeNext()
        {
            // Picks the first row of SyncDataList that is not the main unit and is still
            // Different, then starts it in that row's direction. It returns true when an item was
            // started, so the caller waits for that item's completion callback. It returns false
            // when no such row is left or when starting it threw.
            try
            {
                // Rows are taken in list order, one per call. If a finished item were still marked
                // Different, the next call would pick the same row again.
                DataSyncInfo syncInfo = DataDynamic.Instance.SyncDataList.FirstOrDefault(
                    item => item.SynItem != SyncItem.MainUnit &&
                    item.Status == CONNECTSTATUS.Different);

                if (syncInfo == null) return false;

                if (syncInfo.Direction == DIRECTION.PCtoUNIT)
                {
                    // The item's numeric value is compared with DataStatic.CurrentMemoryNo; for
                    // example, item 3 with CurrentMemoryNo 3 matches. Sending that item sets the
                    // flag, so a later BeginSynchronizeCurrent will issue LoadPreset even when
                    // nothing else differs.
                    if ((int)syncInfo.SynItem == DataStatic.CurrentMemoryNo)
                    {
                        this.m_needCurrentPresetLoad = true;
                    }
                    // synchronize to unit
                    this.EditCommProc.SynchronizeSend(syncInfo);
                }
                else
                {
                    // synchronize from unit
                    this.EditCommProc.SynchronizeRecive(syncInfo);
                }

                return true;

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                
                // Returning false on an exception makes OnSynchronizeComplete treat the list as
                // finished and go on to the write-complete or completion step.
                return false;
            }
        }

        // After that
        private bool SendWriteComplete()
        {
            // Ends a PC-to-unit run on the edit channel. It returns false only if the call threw;
            // both callers ignore the result.
            try
            {
                this.EditCommProc.SendWriteComplete();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Works like SynchronizeNext, but the next item comes from
        /// EditCommProc.GetNextBackupDataSyncInfo instead of SyncDataList. Its direction selects
        /// BackupFTPItemSend or BackupFTPItemRecive. It returns true only when an item was started.
        /// </summary>
        private bool BackupFTPItemNext()
        {

            try
            {
                DataSyncInfo syncInfo = this.EditCommProc.GetNextBackupDataSyncInfo();

                if (syncInfo == null) return false;

                if (syncInfo.Direction == DIRECTION.PCtoUNIT)
                {
                    // synchronize to unit
                    this.EditCommProc.BackupFTPItemSend(syncInfo);
                }
                else
                {
                    //  From Unit
                    this.EditCommProc.BackupFTPItemRecive(syncInfo);
                }

                return true;

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);

                return false;
            }
        }


        /// <summary>
        /// FLAGをセットしているものを送信する　静特とパラメーター
        /// コールバックとして  同期コマンド送信完了時に
        /// OnSynchronizeComplete を　呼び出す
        /// </summary>
        /// <param name="sender">DataSyncManager</param>
        /// <param name="resultCode">RESULT</param>
        /// <param name="diretion">同期方向</param>
        public void OnSynchronizeComplete(object sender, int resultCode, DIRECTION diretion)
        {
            // Items are chained through repeated calls: RESULT_SUCCESS means one item finished and
            // the next one should start. RESULT_COMPLETION is the final step, where the main-unit
            // row is recomputed and subscribers are told. Any other code stops the chain without
            // an event.
            if (IsAlreadyDisposed) return;

            if (resultCode == DataEditManager.Constant.RESULT_SUCCESS)
            {
                // Returning right after starting the next item keeps one item in progress at a
                // time; its completion re-enters this method.
                if (SynchronizeNext()) return;

                // The list is exhausted. A PC-to-unit run finishes with SendWriteComplete and
                // raises no event here, while a unit-to-PC run re-enters this method with
                // RESULT_COMPLETION to finish at once.
                if (diretion == DIRECTION.PCtoUNIT)
                {
                    SendWriteComplete();
                }
                else
                {
                    // The recursive call passes UNITtoPC, but in the COMPLETION branch the
                    // direction no longer affects anything.
                    this.OnSynchronizeComplete(sender, DataEditManager.Constant.RESULT_COMPLETION, DIRECTION.UNITtoPC);
                }
            }
            else if (resultCode == DataEditManager.Constant.RESULT_COMPLETION && this.NotifySynchronizeComplete != null)
            {
                try
                {
                    // Clearing the flag lets BeginDataStaticSendFlagUpdated and BeginStoreStatic
                    // act again; both return early while it is set. The flag is cleared only here
                    // and in BeginSynchronize, so a run ending with another result code, or with
                    // no subscriber, leaves it set.
                    this.m_disableStaticBindSync = false;

                    // The main-unit row becomes Different if any other row is still Different,
                    // otherwise Done. For example, other rows OK, Done, OK give Done, while OK,
                    // Different give Different. Single throws unless exactly one MainUnit row
                    // exists, and the catch below then logs the error without raising the event.
                    DataDynamic.Instance.SyncDataList.Single(item => item.SynItem == SyncItem.MainUnit).Status =
                        DataDynamic.Instance.SyncDataList.Where(item => item.SynItem != SyncItem.MainUnit).Any(
                        item => item.Status == CONNECTSTATUS.Different) ? CONNECTSTATUS.Different : CONNECTSTATUS.Done;

                    // Subscribers always receive RESULT_SUCCESS, even though this branch was
                    // entered with RESULT_COMPLETION.
                    this.NotifySynchronizeComplete.Invoke(this, new NotifyTransactionEventArgs(sender as DataEditManager,
                        DataEditManager.Constant.RESULT_SUCCESS));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  SYNCHRONIZATION CURRENT
        // ****************************************

        // Argument :
        // return   : none

        public void OnSynchronizeCurrentComplete(object sender, int/* DataEditManager.RESULT*/ resultCode)
        {
            if (IsAlreadyDisposed) return;
            // The first event forwards the result code; NotifyDownloadDataComplete below follows
            // in every case. Each event has its own try/catch, so a failing first handler does not
            // stop the second event.
            if (this.NotifySynchronizeCurrentComplete != null)
            {
                try
                {
                    this.NotifySynchronizeCurrentComplete.Invoke(this, new NotifyTransactionEventArgs(sender as DataEditManager,
                        resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }

            // Notify Progress Complete
            if (this.NotifyDownloadDataComplete != null)
            {
                try
                {
                    // NotifyDownloadDataComplete uses a plain EventArgs, so subscribers learn only
                    // that the current-memory sync has ended, not how.
                    this.NotifyDownloadDataComplete.Invoke(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        // ****************************************
        //  SYNCHRONIZATION STATUS
        // ****************************************

        // Argument :
        // return   : none

        public void OnSynchronizeStatusComplete(object sender, int/* DataEditManager.RESULT*/ resultCode)
        {
            if (IsAlreadyDisposed) return;
            if (this.NotifySynchronizeStatusComplete != null)
            {
                try
                {
                    this.NotifySynchronizeStatusComplete.Invoke(this, new NotifyTransactionEventArgs(sender as DataEditManager,
                        resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  UPDATE FW
        // ****************************************

        // Argument :
        // return   : none

        public void OnUpdateFwComplete(object sender, int/* DataEditManager.RESULT*/ resultCode)
        {
            if (IsAlreadyDisposed) return;
            if (this.NotifyUpdateFwComplete != null)
            {
                try
                {
                    // The firmware update result is forwarded unchanged.
                    this.NotifyUpdateFwComplete.Invoke(this, new NotifyTransactionEventArgs(sender as DataEditManager,
                        resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  CONTROL
        // ****************************************

        // Argument : boxNo     BOXNO枠No. 
        // return   : none

        public void OnUploadControlComplete(object sender, int/* DataEditManager.RESULT*/ resultCode, BOXNO boxNo)
        {
            if (IsAlreadyDisposed) return;
            if (this.NotifyUploadControlComplete != null)
            {
                try
                {
                    // The result code and BOXNO are passed through unchanged.
                    this.NotifyUploadControlComplete.Invoke(this, new NotifyControlEventArgs(sender as DataEditManager,
                        resultCode, boxNo));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        // Argument : boxNo     BOXNO枠No. 
        // return   : none

        public void OnDownloadControlComplete(object sender, int/* DataEditManager.RESULT*/ resultCode, BOXNO boxNo)
        {
            if (IsAlreadyDisposed) return;
            if (this.NotifyDownloadControlComplete != null)
            {
                try
                {
                    this.NotifyDownloadControlComplete.Invoke(this, new NotifyControlEventArgs(sender as DataEditManager,
                        resultCode, boxNo));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  STATIC
        // ****************************************

        // Argument : (以下以外)
        // - kind       StaticKindENUM
        // return   : none

        public void OnUploadStaticComplete(object sender, int/* DataEditManager.RESULT*/  resultCode, StaticKindENUM kind)
        {
            if (IsAlreadyDisposed) return;
            if (this.NotifyUploadStaticComplete != null)
            {
                try
                {
                    // The result code and static kind are passed through unchanged.
                    this.NotifyUploadStaticComplete.Invoke(this, new NotifyStaticEventArgs(sender as DataEditManager,
                        resultCode, kind));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        // Argument : (以下以外)
        // - kind       StaticKindENUM
        // return   : none

        public void OnDownloadStaticComplete(object sender, int/* DataEditManager.RESULT*/  resultCode, StaticKindENUM kind)
        {
            if (IsAlreadyDisposed) return;
            if (this.NotifyDownloadStaticComplete != null)
            {
                try
                {
                    this.NotifyDownloadStaticComplete.Invoke(this, new NotifyStaticEventArgs(sender as DataEditManager,
                        resultCode, kind));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  UPDATE PC CONNECTION
        // ****************************************

        // Argument :  
        // return   : none

        public void OnUpdatePcConnectionComplete(object sender, int/* DataEditManager.RESULT*/ resultCode)
        {
            if (IsAlreadyDisposed) return;
            if (this.NotifyUpdatePcConnectionComplete != null)
            {
                try
                {
                    // Forwards the result of BeginUpdatePcConnectionMode unchanged.
                    this.NotifyUpdatePcConnectionComplete.Invoke(this, new NotifyTransactionEventArgs(sender as DataEditManager,
                        resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  STORE STATIC
        // ****************************************

        // Argument :  
        // return   : none

        public void OnStoreStaticComplete(object sender, int/* DataEditManager.RESULT*/ resultCode, byte no)
        {
            if (IsAlreadyDisposed) return;
            if (this.NotifyStoreStaticComplete != null)
            {
                try
                {
                    // Reports the completion of a request started by BeginStoreStatic; the byte is
                    // the area number given there.
                    this.NotifyStoreStaticComplete.Invoke(this, new NotifyPresetEventArgs(sender as DataEditManager,
                        resultCode, no));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  STORE PRESET
        // ****************************************

        // Argument :  
        // return   : none

        public void OnStorePresetComplete(object sender, int/* DataEditManager.RESULT*/ resultCode, byte no)
        {
            if (IsAlreadyDisposed) return;
            if (this.NotifyStorePresetComplete != null)
            {
                try
                {
                    // Reports the completion of a request started by BeginStorePreset.
                    this.NotifyStorePresetComplete.Invoke(this, new NotifyPresetEventArgs(sender as DataEditManager,
                        resultCode, no));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  LOAD PRESET
        // ****************************************

        // Argument :  
        // return   : none

        public void OnLoadPresetComplete(object sender, int/* DataEditManager.RESULT*/ resultCode, byte no)
        {
            if (IsAlreadyDisposed) return;
            // SynchronizeCurrent中にロードした場合
            if (this.isLoadingPresetForSynchronizeCurrent)
            {
                // The current-memory sync goes on only if the load succeeded and
                // DataParam.IsEditing is set. Otherwise the sync ends by passing the result code
                // straight to OnSynchronizeCurrentComplete, which raises both of its events.
                if (resultCode == DataEditManager.Constant.RESULT_SUCCESS && DataParam.Instance.IsEditing)
                {
                    // Synchronize Current Unit to PC
                    // データ設定後, EDNR を取得し、SYNCHRONIZE CURRENT 完了を待つ
                    this.EditCommProc.SynchronizeCurrentSend();

                    // The outer condition already required IsEditing, so this assignment only
                    // takes effect if SynchronizeCurrentSend cleared it during the call.
                    if (!DataParam.Instance.IsEditing)
                    {
                        DataParam.Instance.IsEditing = true;
                    }
                }
                else
                {
                    OnSynchronizeCurrentComplete(sender, resultCode);
                }
                // Lock解除
                isLoadingPresetForSynchronizeCurrent = false;
            }
            else
            {
                // A load that BeginSynchronizeCurrent did not start, for example one from
                // BeginLoadPreset, is only reported to NotifyLoadPresetComplete subscribers. A
                // BeginLoadPreset completion that arrives while the flag is set takes the branch
                // above instead.
                if (this.NotifyLoadPresetComplete != null)
                {
                    try
                    {
                        this.NotifyLoadPresetComplete.Invoke(this, new NotifyPresetEventArgs(sender as DataEditManager,
                            resultCode, no));
                    }
                    catch (Exception ex)
                    {
                        LoggingHelper.ErrorLog(ex);
                    }
                }
            }
        }


        // ****************************************
        //  SET CHANNEL
        // ****************************************

        // Argument :  
        // return   : none

        public void OnSetChannelComplete(object sender, int/* DataEditManager.RESULT*/ resultCode, byte area, byte no)
        {
            if (IsAlreadyDisposed) return;

            if (this.NotifySetChannelComplete != null)
            {
                try
                {
                    // The area and number bytes identify the channel whose setting completed; they
                    // are passed through unchanged.
                    this.NotifySetChannelComplete.Invoke(this, new NotifyChannelEventArgs(sender as DataEditManager,
                        resultCode, area, no));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  CLEAR FBS
        // ****************************************

        // Argument :  
        // return   : none

        public void OnClearFbsComplete(object sender, int/* DataEditManager.RESULT*/ resultCode, byte area, byte no)
        {
            if (IsAlreadyDisposed) return;

            if (this.NotifyClearFbsComplete != null)
            {
                try
                {
                    // The clear request is started from the FBSClearRequested subscription in the
                    // constructor.
                    this.NotifyClearFbsComplete.Invoke(this, new NotifyChannelEventArgs(sender as DataEditManager,
                        resultCode, area, no));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  SET EDIT MODE
        // ****************************************

        // Argument :
        // return   : none

        public void OnSetEditModeComplete(object sender, int/* DataEditManager.RESULT*/ resultCode)
        {
            if (IsAlreadyDisposed) return;
            if (this.NotifySetEditModeComplete != null)
            {
                try
                {
                    // Completes a request started by BeginSetEditMode, reached from
                    // DataDynamic.EditModeRequested.
                    this.NotifySetEditModeComplete.Invoke(this, new NotifyTransactionEventArgs(sender as DataEditManager,
                        resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }


        // ****************************************
        //  Data Control
        // ****************************************

        // Argument : 
        // return   : none

        public void OnSendBulkComplete(object sender, int resultCode)
        {
            if (IsAlreadyDisposed) return;
            if (this.NotifySendBulkComplete != null)
            {
                try
                {
                    this.NotifySendBulkComplete.Invoke(this, new NotifyTransactionEventArgs(sender as DataEditManager,
                        resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        // Argument : 
        // return   : none

        public void OnReceiveBulkComplete(object sender, int/* DataEditManager.RESULT*/ resultCode)
        {
            if (IsAlreadyDisposed) return;
            if (this.NotifyReceiveBulkComplete != null)
            {
                try
                {
                    this.NotifyReceiveBulkComplete.Invoke(this, new NotifyTransactionEventArgs(sender as DataEditManager,
                        resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Backup時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="resultCode"></param>
        public void OnFTPItemBackupComplete(object sender, int resultCode, DIRECTION diretion)
        {
            // Chains backup items in the same way OnSynchronizeComplete chains sync items. It also
            // reports progress after each item is started, and in the COMPLETION branch it runs
            // CheckBackupMainUnitStatus before telling subscribers.
            if (IsAlreadyDisposed) return;
            if (resultCode == DataEditManager.Constant.RESULT_SUCCESS)
            {
                // After the next item has been started, GetNextBackupDataSyncInfo is called a
                // second time, and the progress value is taken from whatever that call returns. If
                // it returns null, no progress is reported.
                if (BackupFTPItemNext())
                {
                    DataSyncInfo syncInfo = this.EditCommProc.GetNextBackupDataSyncInfo();
                    if (syncInfo != null && this.NotifyReceiveBackupProgressState != null)
                    {
                        // Progress is the item's numeric value times three, plus 100 for a
                        // PC-to-unit run. For example, item value 10 gives 30 when receiving and
                        // 130 when sending.
                        int progMax = (int)syncInfo.SynItem * 3;
                        if (diretion == DIRECTION.PCtoUNIT)
                        {
                            progMax+= 100;
                        }
                        // The progress event is raised outside any try/catch, so an exception from
                        // its handler reaches the caller of this method.
                        this.NotifyReceiveBackupProgressState.Invoke(this, new NotifyProgressStateEventArgs(sender as DataEditManager,
                            progMax));
                    }
                }
                else
                {                    
                    // No more items: sending ends with SendWriteComplete, and receiving re-enters
                    // with RESULT_COMPLETION to run the completion branch.
                    if (diretion == DIRECTION.PCtoUNIT)
                    {
                        SendWriteComplete();
                    }
                    else
                    {
                        //送る方はSendWriteCompleted　受ける方はOnBackupComplete(後処理)
                        this.OnFTPItemBackupComplete(sender, DataEditManager.Constant.RESULT_COMPLETION, DIRECTION.UNITtoPC);
                    }

                }
            }
            else if (resultCode == DataEditManager.Constant.RESULT_COMPLETION && this.NotifyFTPBackupReceiveComplete != null)
            {
                try
                {
                    
                    // CheckBackupMainUnitStatus runs before subscribers are told, and the event is
                    // raised only if that call does not throw.
                    this.EditCommProc.CheckBackupMainUnitStatus();
                    this.NotifyFTPBackupReceiveComplete.Invoke(this, new NotifyTransactionEventArgs(sender as DataEditManager,
                        DataEditManager.Constant.RESULT_SUCCESS));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Forwards the given percentage to NotifyReceiveBackupProgressState. Unlike most callbacks
        /// here, it does not check IsAlreadyDisposed and has no try/catch.
        /// </summary>
        public void OnCurrentBackupProgressState(object sender, int nPercent)
        {
            this.NotifyReceiveBackupProgressState.Invoke(this, new NotifyProgressStateEventArgs(sender as DataEditManager,
                nPercent));
        }

        /// <summary>
        /// Reports 100 percent and then success, whatever resultCode holds; neither call is wrapped
        /// in a try/catch.
        /// </summary>
        public void OnCurrentBackupComplete(object sender, int resultCode)
        {
            this.NotifyReceiveBackupProgressState.Invoke(this, new NotifyProgressStateEventArgs(sender as DataEditManager,
                100));

            this.NotifyCurrentBackupReceiveComplete.Invoke(this, new NotifyTransactionEventArgs(sender as DataEditManager,
                DataEditManager.Constant.RESULT_SUCCESS));

        }

        /// <summary>
        /// リモートトラブルモニタのログ受信完了
        /// </summary>
        /// <param name="sender">DataSyncInfo　ここではnullのはず</param>
        /// <param name="resultCode">処理の受け側の結果コード</param>
        public void OnFTPLogReceiveComplete(object sender, int resultCode)
        {
            if (IsAlreadyDisposed) return;
            if (resultCode == DataEditManager.Constant.RESULT_FAILURE)
            {
                return;
            }
        }
        #endregion
        #region CheckMethod

        // Argument : 
        // return   : 

        public void Prepare(IPAddress unit_ip)
        {
            // Only stores the address. BeginOpenStatusPort and BeginOpenEditPort copy it into the
            // connection objects when called, so Prepare must come first, and a new address
            // affects only later opens.
            if (IsAlreadyDisposed) return;
            this._unitAddress = unit_ip;
        }

        // Argument : 
        // return   : 

        public void Terminate()
        {
            // Closes the status port first and then the edit port. Dispose calls this before it
            // clears the connection references and sets _isDisposed, because after that this
            // method returns at once.
            if (IsAlreadyDisposed) return;

            if (this.StatusCommProc != null)
            {
                this.CloseStatusPort();
            }

            if (this.EditCommProc != null)
            {
                this.CloseEditPort();
            }
        }


        // Argument : 
        // return   : 

        public bool BeginOpenStatusPort()
        {
            // Each refusal is logged with its reason; BeginOpenEditPort refuses the same cases
            // without logging.
            if (IsAlreadyDisposed)
            {
                LoggingHelper.ErrorLog("BeginOpenStatusPort IsAlreadyDisposed");
                return false;
            }

            if (this._unitAddress == null)
            {
                LoggingHelper.ErrorLog("BeginOpenStatusPort this._unitAddress == null");
                return false;
            }

            if (this.StatusCommProc == null)
            {
                LoggingHelper.ErrorLog("BeginOpenStatusPort this.StatusCommProc == null");
                return false;
            }

            // The target address is assigned on every open, so the address from the latest Prepare
            // is the one that is used.
            this.StatusCommProc.TargetIPAddress = this._unitAddress;
            // The return value is whatever BeginConnect reports; the connection state arrives
            // later through OnConnectStatusPort or the other status callbacks.
            return this.StatusCommProc.BeginConnect();
        }

        // Argument :
        // return   : none

        public void CloseStatusPort()
        {
            if (IsAlreadyDisposed) return;

            if (this.StatusCommProc == null) return;

            this.StatusCommProc.Disconnect(true);   // StatusCommProcのOnCloseから、editポートも切られる
        }

        // Argument : 
        // return   : 

        public bool BeginOpenEditPort()
        {
            if (IsAlreadyDisposed) return false;

            // Without a Prepare call, or after the connection object has been cleared, the edit
            // port is not opened.
            if (this._unitAddress == null || this.EditCommProc == null) return false;

            this.EditCommProc.TargetIPAddress = this._unitAddress;
            // Connection results come back through OnConnectEditPort, which drops the connection
            // if NotifyConnectEditPort has no subscriber.
            return this.EditCommProc.BeginConnect();
        }

        // Argument :
        // return   : none

        public void CloseEditPort()
        {
            if (IsAlreadyDisposed) return;

            if (this.EditCommProc == null) return;

            this.EditCommProc.Disconnect(true);    // editポートのOnCloseから、statusポートも切られる
        }


        // ****************************************
        //  CONNECT CHECK
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginCheckConnection()
        {
            if (IsAlreadyDisposed) return false;

            // Like the other Begin* wrappers, this returns true once the request has been handed
            // over without throwing. The outcome arrives later through the matching On* callback,
            // here OnCheckConnectionComplete.
            try
            {
                // CheckConnection
                EditCommProc.CheckConnection();

                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  SYNCHRONIZE STATUS
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginCheckSync()
        {
            if (IsAlreadyDisposed) return false;

            // The outcome arrives in OnCheckSyncComplete, which on success recomputes the
            // main-unit row of SyncDataList from the other rows.
            try
            {
                // CheckSynchronizeStatus
                EditCommProc.CheckSync();

                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  SYNCHRONIZATION (CURRENT MEMORYの同期のため未使用)
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginSynchronize()
        {
            if (IsAlreadyDisposed) return false;

            // The suppression flag and m_needCurrentPresetLoad are set before SynchronizeNext,
            // because the first item may set m_needCurrentPresetLoad itself and the chain's
            // COMPLETION step clears the suppression.
            if (EditCommProc == null) return false;

            //新規接続時のset時の無駄なプリセットロードを抑止フラグ
            this.m_disableStaticBindSync = true;
            // Synchronize PC to Unit
            this.m_needCurrentPresetLoad = false;
            // False means either nothing was NOT_SYNCED or starting the item failed. In both cases
            // no completion callback will follow, so the suppression is lifted here.
            if (SynchronizeNext()) return true;
            this.m_disableStaticBindSync = false;
            return false;
        }

        // ****************************************
        //  SYNCHRONIZATION CURRENT
        // ****************************************
        /// <summary>
        /// Current MemoryをUnit -> PC or PC -> Unitで同期する
        /// </summary>
        /// <returns></returns>
        public bool BeginSynchronizeCurrent()
        {
            // Decides the direction of the current-memory sync from the PC preset number, the PC
            // edit status, the main-unit row and rows 1 to 16 of SyncDataList. It then either has
            // the unit side load and send the current memory, or updates the PC screen and asks
            // for the unit's data. On the paths with no request, completion runs synchronously
            // before this method returns.
            if (IsAlreadyDisposed) return false;
            try
            {
                // CHECK START
                // CURRENT MEMORYの違いを比較
                int pcMemory = DataDynamic.PresetNoData.GetPresetNo();
                bool pcIsEditing = DataDynamic.EditStatusData.GetEditStatus();
                bool isMemoryDifferent = (DataStatic.CurrentMemoryNo != pcMemory);
                // Single throws unless exactly one MainUnit row exists; the catch then logs the
                // error and the method returns false with nothing started.
                DIRECTION syncDir =
                    DataDynamic.Instance.SyncDataList.Single(item => item.SynItem == SyncItem.MainUnit).Direction;
                // unitEditing is true when every row whose item value is between 1 and 16 is OK;
                // with no such rows, All also gives true.
                bool unitEditing =
                    DataDynamic.Instance.SyncDataList.Where(item => (int)item.SynItem >= 1 && (int)item.SynItem <= 16)
                    .All(item => item.Status == CONNECTSTATUS.OK);
                // The first branch below is taken when syncDir is PCtoUNIT, or when IsEditing and
                // unitEditing hold and pcIsEditing is false. For example, syncDir UNITtoPC,
                // IsEditing true, all rows 1 to 16 OK and pcIsEditing false still take the first
                // branch; with pcIsEditing true the else branch runs.
                bool syncToUnit = DataParam.Instance.IsEditing
                    && ((unitEditing && !pcIsEditing) || (syncDir == DIRECTION.PCtoUNIT));
                // CHECK END

                if (syncToUnit || syncDir == DIRECTION.PCtoUNIT)
                {
                    // 【UnitのMemroyをPCへ適用】
                    //  ユニットへロードプリセット → プリセットを設定項目へ保存を行っていないという仕様のため

                    // Lock
                    this.isLoadingPresetForSynchronizeCurrent = true;
                    // Unit: CurrentMemoryを読み込む
                    // pcIsEditingなどがユニットと同様である時は不要であるが
                    // ユーザがプリセット欄を選択しているときなどはロードが必要
                    // pcIsEditing が falseの場合には、Checlkとの兼ね合いもあるので LoadPreset
                    if (pcIsEditing || isMemoryDifferent || this.m_needCurrentPresetLoad)
                    {
                        // isLoadingPresetForSynchronizeCurrent was set just before, so
                        // OnLoadPresetComplete treats this load as part of the sync: it either
                        // continues with SynchronizeCurrentSend or ends the sync, then clears the
                        // flag.
                        EditCommProc.LoadPreset((byte)DataStatic.CurrentMemoryNo);
                    }
                    else
                    {
                        //ロードプリセットしない場合
                        this.OnLoadPresetComplete(EditCommProc, DataEditManager.Constant.RESULT_SUCCESS, (byte)DataStatic.CurrentMemoryNo);
                    }
                }
                else
                {
                    // PC: 画面上のプリセットをPCのCurrentへ更新
                    if (isMemoryDifferent || !pcIsEditing)
                    {
                        // 画面更新
                        A5000Document.GetDocument().ChangeMemory(pcMemory, false, false, false);
                    }
                    // Unitに送信
                    if (pcIsEditing)
                    {
                        // When the PC is editing, the edit channel is asked for the current data;
                        // the request completes later through its callback.
                        EditCommProc.SynchronizeCurrentRecive();
                    }
                    else
                    {
                        // When the PC is not editing, nothing is requested from the unit, so
                        // completion is reported at once; this also raises
                        // NotifyDownloadDataComplete.
                        this.OnSynchronizeCurrentComplete(EditCommProc, DataEditManager.Constant.RESULT_SUCCESS);
                    }

                }

                // true means a path was started without throwing. On the paths that call a
                // completion directly, the completion events have already been raised by this
                // point.
                return true;

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  SYNCHRONIZATION STATUS
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginCheckSynchronizeStatus()
        {
            if (IsAlreadyDisposed) return false;

            try
            {
                // Check Synchronize Status
                //  Unitの状態を調査し
                // 変更があった場合にBeginSynchronizeCurrentを呼び出す
                EditCommProc.CheckSynchronizeStatus();

                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  CONTROL
        // ****************************************

        // Argument : boxNo, 
        // return   : bool true ok, 以下 false

        public bool BeginUploadControl(BOXNO box_no)
        {
            // Reached from DataParam.SendFlagUpdated through the constructor's subscription; the
            // outcome arrives in OnUploadControlComplete.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.UploadControl(box_no);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        // Argument : boxNo,
        // return   : bool true ok, 以下 false

        public bool BeginDownloadControl(BOXNO box_no)
        {
            // Reached from DataParam.QueryFlagUpdated; the outcome arrives in
            // OnDownloadControlComplete.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.DownloadControl(box_no);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        // ****************************************
        //  DATA STATIC DATA SEND FLAG UPDATED
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginDataStaticSendFlagUpdated(MELDARIA.A5000.Data.DataStaticMaster Type, byte Param1, byte Param2)
        {
            // Sends a DataStatic change to the matching upload. Param1 is passed on as the channel
            // target or the preset number, and Param2 is not used.
            if (IsAlreadyDisposed) return false;

            // While BeginSynchronize's suppression is active, static changes are not uploaded.
            // Returning true lets the caller treat the change as handled.
            if (this.m_disableStaticBindSync)
            {
                return true;
            }

            try
            {
                // Types not listed here fall through and still return true. The called Begin*
                // methods catch their own exceptions and return false, which is ignored here, so
                // this catch sees only exceptions thrown outside them.
                switch (Type)
                {
                    case MELDARIA.A5000.Data.DataStaticMaster.UnitName: BeginUploadStaticUnitName(); break;
                    case MELDARIA.A5000.Data.DataStaticMaster.ControlPortNo: BeginUploadStaticControlPortNo(); break;
                    case MELDARIA.A5000.Data.DataStaticMaster.PrimaryReference: BeginUploadStaticPrimaryReference(); break;
                    case MELDARIA.A5000.Data.DataStaticMaster.ChannelName: BeginUploadStaticChannelName(Param1); break;
                    case MELDARIA.A5000.Data.DataStaticMaster.PresetInfo: BeginUploadPresetInfo(Param1); break;
                }
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }

            return true;
        }


        // ****************************************
        //  DATA STATIC DATA QUERY FLAG UPDATED
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginDataStaticQueryFlagUpdated(MELDARIA.A5000.Data.DataStaticMaster Type, byte Param1, byte Param2)
        {
            // The download counterpart of BeginDataStaticSendFlagUpdated. It is not blocked by
            // m_disableStaticBindSync, so queries go out even during a synchronization run.
            if (IsAlreadyDisposed) return false;

            try
            {
                // As with uploads, unlisted types return true, and the false results of the inner
                // calls are ignored.
                switch (Type)
                {
                    case MELDARIA.A5000.Data.DataStaticMaster.UnitName: BeginDownloadStaticUnitName(); break;
                    case MELDARIA.A5000.Data.DataStaticMaster.ControlPortNo: BeginDownloadStaticControlPortNo(); break;
                    case MELDARIA.A5000.Data.DataStaticMaster.PrimaryReference: BeginDownloadStaticPrimaryReference(); break;
                    case MELDARIA.A5000.Data.DataStaticMaster.ChannelName: BeginDownloadStaticChannelName(Param1); break;
                    case MELDARIA.A5000.Data.DataStaticMaster.PresetInfo: BeginDownloadStaticPresetInfo(Param1); break;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }

            return true;
        }


        // ****************************************
        //  UPLOAD STATIC UNITNAME
        // ****************************************

        // Argument 
        // return   : bool true ok, 以下 false

        public bool BeginUploadStaticUnitName()
        {
            // Starts the unit-name upload; the outcome arrives through OnUploadStaticComplete.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.UploadStaticUnitName();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }

            return true;

        }

        // ****************************************
        //  UPLOAD STATIC NET
        // ****************************************

        // Argument 
        // return   : bool true ok, 以下 false

        public bool BeginUploadStaticControlPortNo()
        {
            // Starts the control-port-number upload; it is reached through the ControlPortNo case
            // of the send-flag dispatcher.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.UploadStaticControlPortNo();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  UPLOAD STATIC PRIMARY REFERENCE
        // ****************************************

        // Argument 
        // return   : bool true ok, 以下 false

        public bool BeginUploadStaticPrimaryReference()
        {
            // Starts the primary-reference upload; it is reached through the PrimaryReference case
            // of the send-flag dispatcher.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.UploadStaticPrimaryReference();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  UPLOAD STATIC CHANNEL NAME
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginUploadStaticChannelName (byte target)
        {
            // target is the Param1 byte from the DataStatic change, passed through without a range
            // check.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.UploadStaticChannelName(target);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  UPLOAD PRESET INFO
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginUploadPresetInfo(byte preset_no)
        {
            // preset_no comes from Param1 of a PresetInfo change and is passed through unchanged.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.UploadPresetInfo(preset_no);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  DOWNLOAD STATIC USE NAME
        // ****************************************

        // Argument 
        // return   : bool true ok, 以下 false

        public bool BeginDownloadStaticUnitName()
        {
            // Starts the unit-name download; it is reached through the UnitName case of the
            // query-flag dispatcher.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.DownloadStaticUnitName();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  DOWNLOAD STATIC NET
        // ****************************************

        // Argument 
        // return   : bool true ok, 以下 false

        public bool BeginDownloadStaticControlPortNo()
        {
            // Starts the control-port-number download for the ControlPortNo case.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.DownloadStaticControlPortNo();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  DOWNLOAD STATIC PRIMARY REFERENCE
        // ****************************************

        // Argument 
        // return   : bool true ok, 以下 false

        public bool BeginDownloadStaticPrimaryReference()
        {
            // Starts the primary-reference download for the PrimaryReference case.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.DownloadStaticPrimaryReference();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  DOWNLOAD STATIC CHANNEL NAME
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginDownloadStaticChannelName (byte target)
        {
            // target is the Param1 byte of a ChannelName query and is passed through without a
            // range check.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.DownloadStaticChannelName(target);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  DOWNLOAD STATIC PRESET INFO
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginDownloadStaticPresetInfo(byte preset_no)
        {
            // preset_no is the Param1 byte of a PresetInfo query.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.DownloadStaticPresetInfo(preset_no);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  UPDATE PC CONNECTION
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginUpdatePcConnectionMode(byte mode)
        {
            // The mode byte is forwarded as given; the outcome arrives in
            // OnUpdatePcConnectionComplete.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.UpdatePcConnectionMode(mode);
                return true;
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  STORE STATIC
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginStoreStatic(byte index, long stamp)
        {
            // Reached from DataStatic.TimeStampChanged with the area and last-update stamp. Like
            // static uploads, it is skipped while the suppression flag is set, and it returns true
            // in that case.
            if (IsAlreadyDisposed) return false;

            if (this.m_disableStaticBindSync)
            {
                return true;
            }

            try
            {
                EditCommProc.StoreStatic(index, stamp);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  STORE PRESET
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        // NOTE; description of this function is obsolete.
        // this function execute immediately after Store button is pressed in preset memory dialog.

        public bool BeginStorePreset(byte preset_no, long stamp)
        {
            // Reached from DataParam.Stored. It is not subject to the synchronization suppression,
            // so presets are stored even during a run.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.StorePreset(preset_no, stamp);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  LOAD PRESET
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginLoadPreset(byte preset_no)
        {
            // Reached from DataStatic.SendMemoryNo. If isLoadingPresetForSynchronizeCurrent is set
            // when the completion arrives, OnLoadPresetComplete handles it as part of the
            // current-memory sync instead of raising NotifyLoadPresetComplete.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.LoadPreset(preset_no);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  CLEAR FBS
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool BeginClearFBS(byte ch, byte cmd)
        {
            // The constructor's FBSClearRequested subscription always passes 1 as cmd, with the
            // channel number from the request.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.ClearFBS(ch, cmd);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  SET EDIT MODE
        // ****************************************

        // Argument : mode     MELDARIA.A5000.Data.DataParam.EDITMODE
        // return   : bool true ok, 以下 false

        public bool BeginSetEditMode(byte mode)
        {
            // mode is the COMMAND byte from DataDynamic.EditModeRequested, or whatever a direct
            // caller passes.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.SetEditMode(mode);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        // ****************************************
        //  SEND/RECEIVE BACKUP SETTINGS
        // ****************************************

        // Argument :
        // return   : bool true ok, 以下 false

        public bool BeginSendBackup()
        {
            // Starts a backup send; OnFTPItemBackupComplete is the callback that advances through
            // the backup items.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.SendFTPBackupData();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        // Argument :
        // return   : bool true ok, 以下 false

        public bool BeginReceiveBackup()
        {
            // Starts a backup receive; progress is reported through
            // NotifyReceiveBackupProgressState, and the end through
            // NotifyFTPBackupReceiveComplete.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.ReceiveFTPBackupData();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        public bool BeginReceiveLogFile()
        {


            // Log retrieval reports back through OnFTPLogReceiveComplete, which raises no event.
            if (IsAlreadyDisposed) return false;

            try
            {
                EditCommProc.ReceiveLogData();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        // ****************************************
        //  SEND UDP PACKET TO ENABLE FBS NOTIFICATION
        // ****************************************

        // Argument : 
        // return   : bool true ok, 以下 false

        public bool SendEnableNotifyChangeFBS()
        {
            // The only request in this class that goes over the status channel instead of the edit
            // channel.
            if (IsAlreadyDisposed) return false;

            try
            {
                StatusCommProc.SendEnableNotifyChangeFBS();

                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);

                return false;
            }            
        }


        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Runs once, inside GetInstance's lock. It creates both connection objects with this
        /// instance so they can call the On* methods, then connects data-model events to the Begin*
        /// methods. From then on, model changes start network requests.
        /// </summary>
        private TcpNetworkManager()
        {
            try
            {
                _isDisposed = false;

                this.StatusCommProc = new DataStatusManager(this);
                // The edit connection is created after the status connection; both exist before
                // any subscription, so a model event raised during construction can already reach
                // EditCommProc.
                this.EditCommProc = new DataEditManager(this);


                MELDARIA.A5000.Data.DataDynamic dataDynamic = MELDARIA.A5000.Data.DataDynamic.Instance;

                // Each data singleton is checked for null, and a missing one leaves its requests
                // unwired for the life of the instance.
                if (dataDynamic != null)
                {
                    dataDynamic.FBSClearRequested += 
                        (object sender, NotifyFBSClearRequestEventArgs e) =>
                        {
                            BeginClearFBS((byte)e.CHNO, (byte)1);
                        };
                    dataDynamic.EditModeRequested += 
                        (object sender, NotifyEditModeRequestEventArgs e) =>
                        {
                            BeginSetEditMode((byte)e.COMMAND);
                        };
                }

                MELDARIA.A5000.Data.DataStatic dataStatic = MELDARIA.A5000.Data.DataStatic.Instance;

                if (dataStatic != null)
                {
                    dataStatic.SendFlagUpdated +=
                        (object sender, NotifyDataStaticUpdatedEventArgs e) =>
                        {
                            BeginDataStaticSendFlagUpdated(e.Master, e.Param1, e.Param2);
                        };

                    dataStatic.QueryFlagUpdated +=
                        (object sender, NotifyDataStaticUpdatedEventArgs e) =>
                        {
                            BeginDataStaticQueryFlagUpdated(e.Master, e.Param1, e.Param2);
                        };
                }

                MELDARIA.A5000.Data.DataParam dataParam = MELDARIA.A5000.Data.DataParam.Instance;

                if (dataParam != null)
                {
                    dataParam.SendFlagUpdated +=
                        (object sender, NotifyDataParamUpdatedEventArgs e) =>
                        {
                            BeginUploadControl(e.BoxNo);
                        };
                    dataParam.QueryFlagUpdated +=
                        (object sender, NotifyDataParamUpdatedEventArgs e) =>
                        {
                            BeginDownloadControl(e.BoxNo);
                        };
                }

                // SendMemoryNo, TimeStampChanged and Stored are static events on the DataStatic
                // and DataParam classes, so they are subscribed without an instance check.
                MELDARIA.A5000.Data.DataStatic.SendMemoryNo += (object sender, NotifyChangePresetMemoryEventArgs e) =>
                {
                    BeginLoadPreset((byte)e.PRESETNO);
                };

                MELDARIA.A5000.Data.DataStatic.TimeStampChanged += (object sender, NotifyStoreRequestEventArgs e) =>
                {
                    BeginStoreStatic((byte)e.AREA, e.LastUpdate);
                };

                MELDARIA.A5000.Data.DataParam.Stored += (object sender, NotifyStoreRequestEventArgs e) =>
                {
                    BeginStorePreset((byte)e.AREA, e.LastUpdate);
                };

                //EventHandlerの初期化
                NotifyConnectStatusPort = null;
                // Clears the Notify* events so the new instance starts with no subscribers.
                NotifyDisconnectStatusPort = null;
                NotifyCloseStatusPort = null;
                NotifyConnectEditPort = null;
                NotifyDisconnectEditPort = null;
                NotifyCloseEditPort = null;
                NotifyErrorEditPort = null;
                NotifyCheckConnectComplete = null;
                NotifyCheckSyncComplete = null;
                NotifySynchronizeComplete = null;
                NotifySynchronizeCurrentComplete = null;
                NotifySynchronizeStatusComplete = null;
                NotifyUpdateFwComplete = null;
                NotifyUploadControlComplete = null;
                NotifyDownloadControlComplete = null;
                NotifyUploadStaticComplete = null;
                NotifyDownloadStaticComplete = null;
                NotifyUpdatePcConnectionComplete = null;
                NotifyStoreStaticComplete = null;
                NotifyStorePresetComplete = null;
                NotifyLoadPresetComplete = null;
                NotifySetChannelComplete = null;
                NotifyClearFbsComplete = null;
                NotifySetEditModeComplete = null;
                NotifySendBulkComplete = null;
                NotifyReceiveBulkComplete = null;

            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);

                // The exception is rethrown out of GetInstance before _unique is assigned, so
                // _unique stays null and the next GetInstance call tries to construct again.
                throw ex;
            }
        }

        /// <summary>
        /// The finalizer passes false, so the disposing branch does not run and only _isDisposed is
        /// set.
        /// </summary>
        ~TcpNetworkManager()
        {
            Dispose(false);
        }


        #endregion

        #region IDisposable

        /// <summary>
        /// Every public method checks this flag and returns early once it is set; the Begin*
        /// methods then return false.
        /// </summary>
        public bool IsAlreadyDisposed
        {
            get
            {
                return this._isDisposed;
            }
        }

        /// <summary>
        /// Set only in the constructor and cleared in Dispose; callers can reach the connection
        /// object directly through this getter.
        /// </summary>
        public DataStatusManager StatusCommProc { get; private set; }

        public DataEditManager EditCommProc { get; private set; }

        /// <summary>
        /// True while either connection object exists and reports that it is not disconnected;
        /// false after Dispose, because both references are null by then.
        /// </summary>
        public bool IsWorking
        {
            get
            {
                if (this.StatusCommProc != null && !this.StatusCommProc.IsDisconnected)
                {
                    return true;
                }

                if (this.EditCommProc != null && !this.EditCommProc.IsDisconnected)
                {
                    return true;
                }
                
                return false;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize runs after cleanup, so the finalizer does not call Dispose(false)
            // again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// アプリ終了時のみ呼ばれる
        /// </summary>
        /// <param name="disposing"></param>
        void Dispose(bool disposing)
        {
            // The _isDisposed check makes repeated Dispose calls do nothing after the first.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    MELDARIA.A5000.Data.DataDynamic dataDynamic = MELDARIA.A5000.Data.DataDynamic.Instance;

                    dataDynamic.FBSClearRequested -=
                        (object sender, NotifyFBSClearRequestEventArgs e) =>
                        {
                            BeginClearFBS((byte)e.CHNO, (byte)1);
                        };
                    dataDynamic.EditModeRequested -=
                        (object sender, NotifyEditModeRequestEventArgs e) =>
                        {
                            BeginSetEditMode((byte)e.COMMAND);
                        };

                    MELDARIA.A5000.Data.DataStatic dataStatic = MELDARIA.A5000.Data.DataStatic.Instance;

                    if (dataStatic != null)
                    {
                        dataStatic.SendFlagUpdated -=
                            (object sender, NotifyDataStaticUpdatedEventArgs e) =>
                            {
                                BeginDataStaticSendFlagUpdated(e.Master, e.Param1, e.Param2);
                            };

                        dataStatic.QueryFlagUpdated -=
                            (object sender, NotifyDataStaticUpdatedEventArgs e) =>
                            {
                                BeginDataStaticQueryFlagUpdated(e.Master, e.Param1, e.Param2);
                            };
                    }

                    MELDARIA.A5000.Data.DataParam dataParam = MELDARIA.A5000.Data.DataParam.Instance;

                    if (dataParam != null)
                    {
                        dataParam.SendFlagUpdated -=
                            (object sender, NotifyDataParamUpdatedEventArgs e) =>
                            {
                                BeginUploadControl(e.BoxNo);
                            };
                        dataParam.QueryFlagUpdated -=
                            (object sender, NotifyDataParamUpdatedEventArgs e) =>
                            {
                                BeginDownloadControl(e.BoxNo);
                            };
                    }

                    // Terminate runs before the connection references are cleared, since it needs
                    // them to disconnect, and before _isDisposed is set, since it returns at once
                    // when disposed.
                    Terminate();

                    this.StatusCommProc = null;
                    this.EditCommProc = null;

                    // The address is cleared, so opening a port would need a new Prepare call,
                    // although after disposal the open methods return first.
                    this._unitAddress = null;
                    this.NotifyConnectStatusPort = null;
                    this.NotifyDisconnectStatusPort = null;
                    this.NotifyCloseStatusPort = null;
                    this.NotifyConnectEditPort = null;
                    this.NotifyDisconnectEditPort = null;
                    this.NotifyCloseEditPort = null;
                    this.NotifyErrorEditPort = null;
                    this.NotifyCheckConnectComplete = null;
                    this.NotifyCheckSyncComplete = null;
                    this.NotifySynchronizeComplete = null;
                    this.NotifySynchronizeCurrentComplete = null;
                    this.NotifySynchronizeStatusComplete = null;
                    this.NotifyUpdateFwComplete = null;
                    this.NotifyUploadControlComplete = null;
                    this.NotifyDownloadControlComplete = null;
                    this.NotifyUploadStaticComplete = null;
                    this.NotifyDownloadStaticComplete = null;
                    this.NotifyUpdatePcConnectionComplete = null;
                    this.NotifyStoreStaticComplete = null;
                    this.NotifyStorePresetComplete = null;
                    this.NotifyLoadPresetComplete = null;
                    this.NotifySetChannelComplete = null;
                    this.NotifyClearFbsComplete = null;
                    this.NotifySetEditModeComplete = null;
                    this.NotifySendBulkComplete = null;
                    this.NotifyReceiveBulkComplete = null;
                }
                // Set on both paths, including the finalizer path, and only after the cleanup
                // above.
                _isDisposed = true;
            }
        }

        #endregion

        #region Factory

        /// <summary>
        /// volatile makes the double-checked lock in GetInstance see a fully assigned instance
        /// without taking the lock once _unique is set.
        /// </summary>
        static volatile TcpNetworkManager _unique;
        private static Object _lock = new Object();
        /// <summary>
        /// Lazily creates the single instance. Threads that call before it exists serialize on
        /// _lock, and the inner null check stops a second construction.
        /// </summary>
        public static TcpNetworkManager GetInstance()
        {
            if (_unique == null)
            {
                lock (TcpNetworkManager._lock)
                {
                    if (_unique == null)
                    {
                        _unique = new TcpNetworkManager();
                    }
                }
            }
            return _unique;
        }

        #endregion

        #region Fields

        private bool _isDisposed = false;

        IPAddress _unitAddress;

        /// <summary>
        /// Set by SynchronizeNext when a PC-to-unit item matches CurrentMemoryNo and reset at the
        /// start of BeginSynchronize. BeginSynchronizeCurrent reads it to decide whether LoadPreset
        /// is needed.
        /// </summary>
        bool m_needCurrentPresetLoad = false;

        //プリセット同期の際に使われる
        bool isLoadingPresetForSynchronizeCurrent = false;

        //新規接続時のセット時の無駄なプリセットロードを抑止フラグ
        bool m_disableStaticBindSync = false;

        #endregion
    }
}
