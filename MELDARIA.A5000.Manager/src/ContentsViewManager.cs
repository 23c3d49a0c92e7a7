/*
 * Tracks the contents view model for the selected box and publishes it to listeners and to a
 * floating contents window. ChangeContents resolves a box to its view manager through the injected
 * delegate. A signal-processing manager supplies a contents view model that becomes current and
 * joins ContentsViewModels, while any other manager clears the current one. Every ChangeContents
 * reads ContentsWindow, so the first call creates and shows the window, whose view model
 * subscribes to NotifyContentsWindowChangedEvent. NotifyContentsChanged then sends the current
 * model, or null when the contents view is hidden in the view settings, and the whole collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.FlowMainView;
using MELDARIA.A5000.MonitorView;
using MELDARIA.A5000.SPEQCtrl;
using MELDARIA.A5000.Manager.Properties;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.CompCtrl;
using System.Windows.Markup;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// BoxViewManagerのContentsViewボックス版
    /// </summary>
    public class ContentsViewManager
    {
        #region << Constructor >>

        /// <summary>
        /// Stores the box-to-manager lookup without a null check; ChangeContents invokes it
        /// directly on every call.
        /// </summary>
        public ContentsViewManager(Func<BoxEntity, ISPViewManager> dlgGetSPVManager)
        {
            try
            {
                this._dlgGetSPVManager = dlgGetSPVManager;
            }
            catch (Exception excep)
            {
                LoggingHelper.ErrorLog(excep);
                throw excep;
            }

        }

        #endregion

        #region << Property >>

        //--------------------------------------------------------------------------------
        // _ContentsWindowViewModelProperty
        //--------------------------------------------------------------------------------
        public ObservableCollection<IContentsViewModel> ContentsViewModels
        {
            get { return this._ContentsViewModels; }
        }

        /// <summary>
        /// Current contents view model: null before any ChangeContents and after a box whose
        /// manager is not a signal-processing manager.
        /// </summary>
        public IContentsViewModel ContentsViewModel
        {
            get { return this._ContentsViewModel; }
        }

        #endregion

        #region << Declaration >>

        /// <summary>選択中のボックスに変更があったときに通知するイベント</summary>
        public event EventHandler<NotifyContentsViewChangedEventArgs> NotifyContentsViewChangedEvent;

        /// <summary>
        /// Raised after every ChangeContents with the whole ContentsViewModels collection. The
        /// floating window's view model subscribes when the window is first created.
        /// </summary>
        public event EventHandler<NotifyContentsWindowChangedEventArgs> NotifyContentsWindowChangedEvent;

        /// <summary>
        /// Grows by one entry per distinct view model resolved from a signal-processing manager;
        /// nothing in this class removes entries, and the same view model is added only once.
        /// </summary>
        private ObservableCollection<IContentsViewModel> _ContentsViewModels = new ObservableCollection<IContentsViewModel>();

        private Func<BoxEntity, ISPViewManager> _dlgGetSPVManager;

        #region << PrivateVar >>
        //--------------------------------------------------------------------------------
        // _ContentsWindow
        //--------------------------------------------------------------------------------
        private FloatingWindow _ContentsWindow;
        /// <summary>
        /// Window creation and attaching its view model happen only on the first access. Later
        /// reads return the same window, so the view model subscribes to
        /// NotifyContentsWindowChangedEvent just once.
        /// </summary>
        private FloatingWindow ContentsWindow
        {
            get
            {
                if (this._ContentsWindow == null)
                {
                    //--------------------------------------------------------------------------------
                    // メモリリーク回避対応の為、ContentsWindowのインスタンス生成とDataSourceとしてContensWindowViewModelをアタッチを分離 2014/07/18
                    //--------------------------------------------------------------------------------

                    this._ContentsWindow = new FloatingWindow();
                    var vmContentsWindow = new ContentsWindowViewModel();
                    this.NotifyContentsWindowChangedEvent += vmContentsWindow.ContentsViewManager_NotifyContentsWindowChangedEvent;

                    this._ContentsWindow.DataContext = vmContentsWindow;

                    // Application.Current must have a main window when this first runs. As an
                    // owned window, it stays above its owner and is minimized and closed with it.
                    this._ContentsWindow.Owner = Application.Current.MainWindow;
                    this._ContentsWindow.Show();
                }

                return this._ContentsWindow;
            }
        }

        //--------------------------------------------------------------------------------
        // _ContentsViewModel
        //--------------------------------------------------------------------------------
        private IContentsViewModel _ContentsViewModel;

        //--------------------------------------------------------------------------------
        // Bindingのエラー対策の為、プロパティ追加 2014/07/17
        //--------------------------------------------------------------------------------
        #endregion
        private bool IsContentsViewShow
        {
            get

            {
                // The stored visibility is read on every call, so a menu toggle takes effect at
                // the next notification.
                var ViewState = ViewSettings.Instance.GetViewStateData(ManagedViewKind.Contents);

                //フラグがfalseは表示は、閉じる（falseを返却しちゃう）
                if (!(ViewState.Visible)) { return false; }

                return true;
            }
        }

        #endregion

        #region << Method（public） >>

        /// <summary>
        /// Example: a box resolved to SPEQCtrlManager makes that manager's contents view model
        /// current. A box resolved to any other manager, such as a meter manager, clears the
        /// current model and leaves the collection as it is. Listeners are notified in both cases.
        /// </summary>
        public void ChangeContents(BoxEntity entBox)
        {
            //Contents部を表示している場合、サブビューやポップアップビューをContents表示エリアにアタッチする
            var objSPVManager = this._dlgGetSPVManager(entBox);

            if (objSPVManager is SignalProcessingViewManagerBase) //SPV manager
            {
                var spvManager = (SignalProcessingViewManagerBase)objSPVManager;

                // Managers that do not override ContentsViewModel, such as FBSCtrlManager, return
                // null here. A null entry is then added to the collection the first time.
                this._ContentsViewModel = spvManager.ContentsViewModel;

                if (!this.ContentsViewModels.Contains(this._ContentsViewModel))
                {
                    this.ContentsViewModels.Add(this._ContentsViewModel);//Window内に表示するサブビューの数だけappend
                }
            }
            else //meter manager
            {
                this._ContentsViewModel = null;
            }

            //--------------------------------------------------------------------------------
            // フローティングウィンドウ表示したことが無い場合へのケア追加 2014/07/18
            //--------------------------------------------------------------------------------
            if (this.ContentsWindow.IsVisible)
            {
            }

            NotifyContentsChanged();
        }

        private void NotifyContentsChanged()
        {

            //--------------------------------------------------------------------------------
            // NotifyContentsViewChangedEvent:プリセットビューから参照されて使われているのと、
            // 表示・非表示をメニューで切替た際の処理もついでに追加 2014/07/17
            //--------------------------------------------------------------------------------
            if (this.NotifyContentsViewChangedEvent != null)
            {
                // Stays null while the contents view is hidden, so listeners are told to show
                // nothing even though ContentsViewModel still holds a model.
                IContentsViewModel objCon = null;

                if (this.IsContentsViewShow)
                {
                    objCon = this.ContentsViewModel;
                }
                NotifyContentsViewChangedEvent(this, new NotifyContentsViewChangedEventArgs(objCon));
                //--------------------------------------------------------------------------------
            }

            if (this.NotifyContentsWindowChangedEvent != null)
            {
                // Raised whatever the visibility setting, unlike the contents-view event above.
                this.NotifyContentsWindowChangedEvent(this, new NotifyContentsWindowChangedEventArgs(this.ContentsViewModels));
            }
        }
        #endregion

    }

}
