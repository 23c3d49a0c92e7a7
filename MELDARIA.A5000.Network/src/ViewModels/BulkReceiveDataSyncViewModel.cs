/*
 * Drives the screen that pulls data from the device into the application. On load it fixes the
 * direction to UNITtoPC and starts a sync check. Each change to the sync list sends an editing
 * status to the device if it was not already editing, then starts a sync. When the sync succeeds,
 * IsEditing is cleared if the device was not editing beforehand. On unload without a pending sync
 * request, item data is reapplied, written to the work area, and the state is set online.
 */
using System;
using System.Collections.Specialized;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Network.Properties;
using MELDARIA.A5000.Manager;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Network.ViewModels
{
    public class BulkReceiveDataSyncViewModel : SyncViewModelBase
    {
        /// <summary>
        /// ユニットは編集中かどうか
        /// </summary>
        private bool _IsUnitEditing;

        /// <summary>
        /// 同期リスト変更時のイベントハンドラ
        /// </summary>
        private readonly NotifyCollectionChangedEventHandler _syncListChangedHandler;

        public BulkReceiveDataSyncViewModel()
        {
            // The handler is kept in a field so OnUnloaded removes the same instance that OnLoaded
            // added.
            _syncListChangedHandler = (x, y) => OnSyncListChanged();
        }

        #region プロパティ定義

        /// <summary>
        /// 同期方向 - 選択肢は「機器 -> アプリ」固定
        /// </summary>
        public override DIRECTION Direction
        {
            get
            {
                return _direction;
            }
            set
            {
                // The early return avoids pushing an unchanged direction to every item and raising
                // needless notifications.
                if (_direction == value)
                {
                    return;
                }
                _direction = value;
                foreach (var syncData in SyncList)
                {
                    syncData.Direction = value;
                }
                RaisePropertyChanged(() => Direction);
                SyncCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region 公開メソッド

        /// <summary>
        /// ビューロード時
        /// </summary>
        public override void OnLoaded()
        {
            try
            {
                // Set first, so items already in SyncList carry UNITtoPC before the check starts.
                Direction = DIRECTION.UNITtoPC;
                IsSyncProcessing = false;
                IsAfterSyncCompleted = false;
                SyncList.CollectionChanged += _syncListChangedHandler;
                _syncHelper.BeginCheckSync(OnCheckSyncCompleted);
            }
            catch (Exception ex)
            {
                // 例外は発生しない
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// ビューアンロード時
        /// </summary>
        public override void OnUnloaded()
        {
            try
            {
                // イベントハンドラ解除
                SyncList.CollectionChanged -= _syncListChangedHandler;
                // TerminateSync receives whether a sync was requested; the write-back below runs
                // only when none was.
                _syncHelper.TerminateSync(IsNeedSynchronize);

                // 同期未要求のまま終了した場合はPCデータを書き戻す(入力前のデータであってもリ ビルドを走らせる)
                if (!IsNeedSynchronize)
                {
                    foreach (var syncData in SyncList)
                    {
                        // Items with SyncItem.MainUnit are skipped and get no SetData call.
                        if (syncData.SynItem != SyncItem.MainUnit)
                        {
                            syncData.SetData();
                        }
                    }
                    // Runs only after every non-main-unit item has applied its data, so the work
                    // area receives the document's updated current data before the state is set
                    // online.
                    A5000Document.GetDocument().CurrentDataWriteToWorkArea();
                    DataDynamic.Instance.SetConnectState(ConnectState.Online);
                }
                //リアルタイム制御通信ポートの通知設定(状態変化時)をOFFにする。
                TcpNetworkManager.GetInstance().SendEnableNotifyChangeFBS();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 同期リスト更新時
        /// </summary>
        protected override void OnSyncListChanged()
        {
            try
            {
                RaisePropertyChanged(() => IsNeedSynchronize);
                RaisePropertyChanged(() => CanSelectDirection);
                SyncCommand.RaiseCanExecuteChanged();

                // 編集ステータスを更新する前にデバイスが編集中かどうかを記録しておく。
                _IsUnitEditing = DataDynamic.EditStatusData.GetEditStatus();

                // デバイスが編集中でなければ、デバイスに編集中の状態を送る。
                if (!_IsUnitEditing)
                {
                    var list = new System.Collections.Generic.List<byte[]>();
                    byte[] editCmd = new byte[1] { 1 };
                    list.Add(editCmd);
                    DataDynamic.EditStatusData.SetEditStatus(list);
                }

                // Every change to the list calls Sync, so several successive changes start several
                // syncs.
                Sync();
            }
            catch (Exception ex)
            {
                // 例外発生しない
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 同期実行
        /// </summary>
        protected override void Sync()
        {
            IsSyncProcessing = true;
            foreach (var syncData in DataDynamic.Instance.SyncDataList)
            {
                // Marks every item in DataDynamic's list, not only SyncList, as Different before
                // BeginSync starts with OnSyncCompleted as its completion callback.
                syncData.Status = CONNECTSTATUS.Different;
            }
            _syncHelper.BeginSync(OnSyncCompleted);
        }

        /// <summary>
        /// 同期後処理を行う
        /// </summary>
        /// <param name="result">同期結果</param>
        protected override void OnAfterSyncCompleted(int result)
        {
            try
            {
                // Any nonzero result is a failure: processing ends and OnSyncError runs, while
                // IsAfterSyncCompleted and IsEditing are left unchanged.
                if (result != 0)
                {
                    IsSyncProcessing = false;
                    OnSyncError();
                    return;
                }
                IsSyncProcessing = false;
                // This line is reached only with result 0, so IsAfterSyncCompleted is always set
                // to true here.
                IsAfterSyncCompleted = (result == 0);

                // アンビルドタブで入った状態なので、デバイスが編集中でなかったら状態を戻す。
                if (!_IsUnitEditing)
                {
                    // Uses the status recorded in OnSyncListChanged: if the device was already
                    // editing beforehand, IsEditing is left as it was.
                    DataParam.Instance.IsEditing = false;
                }
            }
            catch (Exception ex)
            {
                // 例外発生しない
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
    }
}
