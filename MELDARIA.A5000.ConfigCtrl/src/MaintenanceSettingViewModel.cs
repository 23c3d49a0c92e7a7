/*
 * Backs a maintenance tab with two log grids: one fed live from DataLog while updates are switched
 * on, and one filled from a data file the user opens. The constructor subscribes to
 * connection-status and log events on the DataDynamic and DataLog singletons, and OnDispose
 * removes the same handlers, so an instance keeps receiving them until it is disposed.
 * IsPauseBtnChecked is the central state. Every assignment updates the button text and raises the
 * static LogRecieveRequested event with the new value. The connection handler switches it off when
 * the unit goes offline and back on when it returns.
 */
using System;
using System.Windows.Input;

using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// メインテナンス設定ViewModel
    /// </summary>
    public class MaintenanceSettingViewModel : ViewModelBase, ISettingViewModel
    {
        #region Event members

        /// <summary>
        /// ログレシーブ要求発生イベントです。
        /// </summary>
        public static event EventHandler<NotifyRealTimeLogDataRequestEventArgs> LogRecieveRequested;

        #endregion Event members

        #region Fild members

        private ICommand _RealTimeDataFileSaveCmd;

        /// <summary>
        /// True while live log rows are being appended to the real-time grid.
        /// </summary>
        private bool _IsPauseBtnChecked;

        private LogDataGridViewModel _RealTimeDataGridViewModel;

        private ICommand _DataFileOpenCmd;

        private LogDataGridViewModel _CSVDataGridViewModel;

        /// <summary>
        /// Records that live updates were switched off by a disconnect rather than by the user, so
        /// only that case is resumed on reconnect.
        /// </summary>
        private bool _IsStopedByForce;

        #endregion Fild members

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public MaintenanceSettingViewModel()
        {
            try
            {
                // Subscribing to shared singletons keeps this instance reachable from them until
                // OnDispose unsubscribes.
                DataDynamic.Instance.NotifyUnitConnectStatusChanged += new EventHandler<NotifyUnitConnectStatusEventArgs>(DataDynamic_NotifyUnitConnectStatusChanged);                
                //データログビューを開放時、
                DataLog.Instance.NotifyRefreshRealTimeLogView += new EventHandler(DataLog_NotifyRefreshRealTimeLogView);
                DataLog.Instance.NotifyRealTimeLogDataUpdated += new EventHandler<NotifyRealTimeLogDataUpdatedEventArgs>(DataLog_NotifyRealTimeLogDataUpdated);

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region ViewModelBase override

        /// <summary>
        /// ViewModelBase.OnDispose()のオーバーライドです。オブジェクトの開放処理の実装を行います。
        /// </summary>
        protected override void OnDispose(bool bDisposing)
        {
            // A new delegate instance still removes the earlier subscription, because delegates
            // for the same method and target compare equal.
            DataDynamic.Instance.NotifyUnitConnectStatusChanged -= new EventHandler<NotifyUnitConnectStatusEventArgs>(DataDynamic_NotifyUnitConnectStatusChanged);
            DataLog.Instance.NotifyRefreshRealTimeLogView -= new EventHandler(DataLog_NotifyRefreshRealTimeLogView);
            DataLog.Instance.NotifyRealTimeLogDataUpdated -= new EventHandler<NotifyRealTimeLogDataUpdatedEventArgs>(DataLog_NotifyRealTimeLogDataUpdated);
        }//OnDispose()

        #endregion ViewModelBase override

        #region ISettingViewModel Member

        /// <summary>
        /// タブキャプションの表示名を取得するプロパティです。
        /// </summary>
        public string ViewName
        {
            get
            {
                return Properties.Resources.MEINTENANCE_TITLE;
            }
        }//ViewName

        #endregion ISettingViewModel Member

        /// <summary>
        /// オンラインかどうかを取得するプロパティです。
        /// </summary>
        public bool IsOnline
        {
            get
            {
                // Read from DataDynamic on each access; the connection handler raises
                // PropertyChanged so that bindings re-read it.
                return DataDynamic.IsOnline;
            }
        }//IsOnline

        /// <summary>
        /// ボタンテキストを取得するプロパティです。
        /// </summary>
        public string PauseBtnText
        {
            get
            {
                // Checked means live updates are running, so the button offers to stop them.
                if (IsPauseBtnChecked)
                {
                    return Properties.Resources.MEINTENANCE_BTN_REFRESH_STOP;
                }
                else
                {
                    return Properties.Resources.MEINTENANCE_BTN_REFRESH_START;
                }
            }
        }//PauseBtnText
        
        /// <summary>
        /// データグリッドビュー表示状態ーを取得、設定するプロパティです。
        /// </summary>
        public bool IsPauseBtnChecked
        {
            get
            {
                return _IsPauseBtnChecked;
            }
            set
            {
                // There is no equality check, so assigning the current value again still raises
                // both notifications and a new request event; the reconnect handler relies on
                // this.
                _IsPauseBtnChecked = value;
                OnPropertyChanged("IsPauseBtnChecked");
                OnPropertyChanged("PauseBtnText");

                // 現在参照しているデバイスにログリストビュー受信要求を発生
                if (LogRecieveRequested != null)
                    LogRecieveRequested(this, new NotifyRealTimeLogDataRequestEventArgs(_IsPauseBtnChecked));
            }
        }//IsPauseBtnChecked

        /// <summary>
        /// リアルタイムデータをファイルに保存を取得するプロパティです。
        /// </summary>
        public ICommand RealTimeDataFileSaveCmd
        {
            get
            {
                if (this._RealTimeDataFileSaveCmd == null)
                {
                    // Created lazily on first access and cached, so the view always binds to the
                    // same command object.
                    this._RealTimeDataFileSaveCmd = new DelegateCommand(this.RealTimeDataFileSaveCmdExecute);
                }
                return this._RealTimeDataFileSaveCmd;
            }
        }//RealTimeDataFileSaveCmd

        /// <summary>
        /// リアルタイムデータのデータグリッドViewModelを取得するプロパティです。
        /// </summary>
        public LogDataGridViewModel RealTimeDataGridViewModel
        {
            get
            {
                if (this._RealTimeDataGridViewModel == null)
                {
                    // Created on first use; the event handlers below also go through this
                    // property, so a log event arriving before the view binds still has a grid to
                    // fill.
                    this._RealTimeDataGridViewModel = new LogDataGridViewModel();
                }
                return this._RealTimeDataGridViewModel;
            }
        }//RealTimeDataGridViewModel

        /// <summary>
        /// データファイルを開くを取得するプロパティです。
        /// </summary>
        public ICommand DataFileOpenCmd
        {
            get
            {
                if (this._DataFileOpenCmd == null)
                {
                    this._DataFileOpenCmd = new DelegateCommand(this.CSVDataFileOpenCmdExecute);
                }
                return this._DataFileOpenCmd;
            }
        }//DataFileOpenCmd
        
        /// <summary>
        /// CSVファイルデータのデータグリッドViewModelを取得するプロパティです。
        /// </summary>
        public LogDataGridViewModel CSVDataGridViewModel
        {
            get
            {
                if (this._CSVDataGridViewModel == null)
                {
                    // Separate from the real-time grid, so opening a file never disturbs the live
                    // rows.
                    this._CSVDataGridViewModel = new LogDataGridViewModel();
                }
                return this._CSVDataGridViewModel;
            }
        }//CSVDataGridViewModel

        #region DataDynamic Event

        /// <summary>
        /// Unit接続変更イベントハンドラです。
        /// </summary>
        private void DataDynamic_NotifyUnitConnectStatusChanged(object sender, NotifyUnitConnectStatusEventArgs e)
        {
            try
            {
                OnPropertyChanged("IsOnline");

                // Example: with updates on, an Offline event sets the flag false (raising the
                // request with false) and sets _IsStopedByForce. The next Online event sets the
                // flag true again and clears _IsStopedByForce. If the user had switched updates
                // off before the disconnect, nothing is resumed.
                if (e.ConnectState == ConnectState.Offline)
                {
                    if (IsPauseBtnChecked)
                    {
                        IsPauseBtnChecked = false;
                        // Set only inside this branch, so a forced stop is recorded only when
                        // updates were actually on.
                        _IsStopedByForce = true;
                    }
                }
                else if (e.ConnectState == ConnectState.Online)
                {
                    //オフラインによって強制中断されたのみ再開
                    if (_IsStopedByForce)
                    {
                        IsPauseBtnChecked = true;
                        _IsStopedByForce = false;
                    }

                    //再接続の際に、再接続前の更新ON/OFF状態を設定
                    else if (this.IsPauseBtnChecked)
                    {
                        // Updates that stayed on across a reconnect are reassigned true, which
                        // re-raises LogRecieveRequested so the unit is asked for live data again.
                        IsPauseBtnChecked = true;
                    }
                }                
            }
            catch (Exception ex)
            { LoggingHelper.ErrorLog(ex); }
        }//DataDynamic_NotifyUnitConnectStatusChanged()

        #endregion DataDynamic Event

        #region DataLog Event

        /// <summary>
        /// ログビュー リフレッシュイベントハンドラです。
        /// </summary>
        private void DataLog_NotifyRefreshRealTimeLogView(object sender, EventArgs e)
        {
            try
            {
                // ログビュー リフレッシュ
                RealTimeDataGridViewModel.RefreshLogView(DataLog.Instance.RealTimeLogs);
            }
            catch (Exception ex)
            { LoggingHelper.ErrorLog(ex); }
        }//DataLog_NotifyRefreshRealTimeLogView

        /// <summary>
        /// 新しいログデータが到着したイベントハンドラです。
        /// </summary>
        private void DataLog_NotifyRealTimeLogDataUpdated(object sender, NotifyRealTimeLogDataUpdatedEventArgs e)
        {
            try
            {
                //画面表示中のみ
                if (IsPauseBtnChecked)
                {
                    RealTimeDataGridViewModel.AddLogView(e.DataObj);
                }
            }
            catch (Exception ex)
            { LoggingHelper.ErrorLog(ex); }
        }
        #endregion DataLog Event

        #region Command

        /// <summary>
        /// ファイル保存コマンド実行メソッドです。
        /// </summary>
        private void RealTimeDataFileSaveCmdExecute()
        {
            try
            {
                //リアルタイムログのファイル保存
                DataLog.Instance.SaveRealTimeDataFile();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }//RealTimeDataFileSaveCmdExecute()

        /// <summary>
        /// データファイルを開くのコマンド実行メソッドです。
        /// </summary>
        private void CSVDataFileOpenCmdExecute()
        {
            try
            {
                //データファイルを開く
                bool isSuccess = DataLog.Instance.OpenDataFile();

                // The grid is rebuilt only when OpenDataFile reports success, so an unsuccessful
                // open leaves the previous rows shown.
                if (isSuccess)
                {
                    //取り込んだデータログを表示を変更
                    CSVDataGridViewModel.RefreshLogView(DataLog.Instance.CSVFileLogs);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }//CSVDataFileOpenCmdExecute()

        #endregion Command

        #region ISettingViewModel Member

        /// <summary>
        /// ユニットからデータを取得します。
        /// </summary>
        public void OKExecute()
        {
        }//OKExecute()

        /// <summary>
        /// OKExecute、CancelExecuteを実行できるかを判定するメソッドです。
        /// </summary>
        public bool CanOKExecute()
        {
            // Always true: this tab places no condition on OKExecute or CancelExecute.
            return true;
        }//CanOKExecute()

        #endregion ISettingViewModel Member
    }//MaintenanceSettingViewModel
}//namespace MELDARIA.A5000.ConfigCtrl
