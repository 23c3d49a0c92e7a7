/*
 * Base for Livet view models that drive a data sync. Derived classes supply Direction, Sync and
 * the completion handlers, while this class owns the shared SyncList, the busy flag and the
 * enabled state of the sync command. A run starts from SyncCommand, which calls the derived Sync,
 * and its result code arrives at OnSyncCompleted or OnCheckSyncCompleted. When every SyncList item
 * is OK or Done, BeginAfterSync is started with OnAfterSyncCompleted. Any result other than
 * OK_SYNS closes the dialog and shows a network error.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;

using Livet;
using Livet.Commands;
using Livet.Messaging;
using Livet.Messaging.Windows;

using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Network.Common;

using MELDARIA.A5000.Network.Models;


namespace MELDARIA.A5000.Network.ViewModels
{
    public abstract class SyncViewModelBase : ViewModel
    {
        internal DataSyncHelper _syncHelper;

        protected ViewModelCommand _SyncCommand;

        protected DIRECTION _direction;
        protected bool _isSyncProcessing;
        protected bool _isAfterSyncCompleted;

        public abstract DIRECTION Direction { get; set; }

        public abstract void OnLoaded();
        public abstract void OnUnloaded();

        protected abstract void OnSyncListChanged();
        protected abstract void Sync();
        protected abstract void OnAfterSyncCompleted(int result);

        /// <summary>
        /// Logs and rethrows, so construction fails when the helper cannot be created.
        /// </summary>
        public SyncViewModelBase()
        {
            try
            {
                _syncHelper = new DataSyncHelper();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }


        public ViewModelCommand SyncCommand
        {
            get
            {
                // Created once, on first access. Its CanSync is queried again whenever
                // IsSyncProcessing changes.
                if (_SyncCommand == null)
                {
                    _SyncCommand = new ViewModelCommand(Sync, CanSync);
                }
                return _SyncCommand;
            }
        }

        /// <summary>
        /// 同期が必要か判定するフラグ
        /// </summary>
        public bool IsNeedSynchronize
        {
            // True while any item is neither OK nor Done, or while the after-sync step has not
            // completed. With an empty SyncList, All returns true, so only IsAfterSyncCompleted
            // decides.
            get
            {
                // 同期項目が全て同期済みだった場合
                bool isNeedSync =
                    !SyncList.All(item => item.Status == CONNECTSTATUS.OK ||
                                        item.Status == CONNECTSTATUS.Done);
                return isNeedSync || !IsAfterSyncCompleted;
            }
        }

        public bool IsSyncProcessing
        {
            get { return _isSyncProcessing; }

            set
            {
                // CanSelectDirection and the command's CanExecute both depend on this flag, so
                // both are raised again here.
                _isSyncProcessing = value;
                RaisePropertyChanged(() => IsSyncProcessing);
                RaisePropertyChanged(() => CanSelectDirection);

                this.SyncCommand.RaiseCanExecuteChanged();
            }
        }
        public bool IsAfterSyncCompleted
        {
            get
            {
                return _isAfterSyncCompleted;
            }
            protected set
            {
                // IsNeedSynchronize reads this flag, so it is raised again as well.
                _isAfterSyncCompleted = value;
                RaisePropertyChanged(() => IsAfterSyncCompleted);
                RaisePropertyChanged(() => IsNeedSynchronize);
            }
        }

        public bool CanSelectDirection
        {
            // Single throws InvalidOperationException unless SyncList holds exactly one MainUnit
            // item, and CanSync calls this getter too.
            get
            {
                // 同期中以外且つ、接続済みなら
                return (!IsSyncProcessing && SyncList.Single(
                    item => item.SynItem == SyncItem.MainUnit).Status == CONNECTSTATUS.ONLINE);
            }
        }

        public ObservableCollection<DataSyncInfo> SyncList
        {
            // The list comes from a singleton, so every view model derived from this class sees
            // the same items.
            get { return DataDynamic.Instance.SyncDataList; }
        }

        protected void OnSyncError()
        {
            // Asks the view to close its window through the WindowAction messenger key, then shows
            // the error box owned by the main window.
            WindowActionMessage closeDlgMsg = new WindowActionMessage("WindowAction", WindowAction.Close);
            this.Messenger.Raise(closeDlgMsg);

            MessageBox.Show(Application.Current.MainWindow, Properties.Resources.SYNC_MES_NETWORKERROR,
                                    "A-5000", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        protected Boolean CanSync()
        {
            // データ送受信方向が指示されていて
            // 実行ボタンが押可能なら
            return (Direction != DIRECTION.NONE && CanSelectDirection);
        }

        /// <summary>
        /// Unlike OnSyncCompleted, this leaves IsSyncProcessing unchanged. On OK_SYNS it lets the
        /// derived class refresh before checking whether the after-sync step can start. Exceptions
        /// are logged, not rethrown.
        /// </summary>
        protected void OnCheckSyncCompleted(int result)
        {
            try
            {

                if (result != (int)ResponseValues.OK_SYNS)
                {
                    OnSyncError();
                    return;
                }
                OnSyncListChanged();

                // 同期項目が全て同期済みだった場合
                if (SyncList.All(item => item.Status == CONNECTSTATUS.OK ||
                                         item.Status == CONNECTSTATUS.Done))
                {
                    _syncHelper.BeginAfterSync(OnAfterSyncCompleted);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        protected void OnSyncCompleted(int result)
        {
            // On failure, the busy flag is cleared before the error is reported, so the command
            // can be used again.
            if (result != (int)ResponseValues.OK_SYNS)
            {
                IsSyncProcessing = false;
                OnSyncError();
                return;
            }

            // 同期処理完了
            IsSyncProcessing = false;

            // 同期項目が全て同期済みなら
            if (SyncList.All(item => item.Status == CONNECTSTATUS.OK ||
                                     item.Status == CONNECTSTATUS.Done))
            {
                // Set back to true so the command and the direction choice stay disabled while the
                // after-sync step runs; clearing the flag first raises the change notifications
                // twice.
                IsSyncProcessing = true;
                _syncHelper.BeginAfterSync(OnAfterSyncCompleted);
            }
        }
    }
}
