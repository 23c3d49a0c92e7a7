/*
 * Singleton coordinator that builds the view assistants for the current document's unit and wires
 * them into the main window view model. SetupUnitView must run before SPVViewAss, MainViewAss or
 * LevelMonitorViewModel return anything but null. Each setup replaces the SPV assistant with one
 * built from the document unit and moves the sub-view subscription to it. It then hands that
 * assistant to the main-view assistant, attaches the main views and selects the Flow view.
 * Sub-view changes raised by the SPV assistant's sub-view manager are routed to the main window
 * view model as popups, and NotifyUnitViewSetupChanged only raises the event, leaving the timing
 * to its caller.
 */
using System;
using System.Windows;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.MonitorView;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// デバイスユニットを根源的にディレクションするクラスのシングルトンディレクター。
    /// </summary>
    /// <remarks>
    /// データベースにも通信にも画面にもなれるがそのどれでもない特権的なクラスです。
    /// </remarks>
    public class A5000Director
    {
        #region << Declaration >>

        /// <summary>UnitをViewに表示するための初期化が終わると発生するイベント</summary>
        public event EventHandler UnitViewSetupChanged;

        #endregion

        #region << PrivateVar >>

        /// <summary>
        /// Null until the first SetupUnitView, then replaced by a new instance on every call.
        /// </summary>
        private SPVViewAssistant _assSPVView = null;

        private MainViewAssistant _assMainView = null;

        /// <summary>
        /// Created on the first read of MainWndViewModel and kept for the singleton's lifetime.
        /// </summary>
        private MainWindowViewModel _MainWndViewModel;

        private LevelMonitorViewModel _LevelMonitorViewModel;

        /// <summary>シングルトン…A5000Directorクラスの唯一のインスタンス。</summary>
        private static A5000Director _Instance;

        #endregion
  

        #region << Property >>

        public SPVViewAssistant SPVViewAss
        {
            get { return this._assSPVView; }
        }

        public MainViewAssistant MainViewAss
        {
            get { return this._assMainView; }
        }

        public MainWindowViewModel MainWndViewModel
        {
            get
            {
                if (this._MainWndViewModel == null)
                {
                    this._MainWndViewModel = new MainWindowViewModel();
                }
                return this._MainWndViewModel;
            }
        }

        public LevelMonitorViewModel LevelMonitorViewModel
        {
            get
            {
                // Built only once the SPV assistant exists, so before SetupUnitView this returns
                // null. Once built it is never rebuilt, but its lambda captures this rather than
                // the assistant, so each lookup reads whichever SPV assistant is current when it
                // runs.
                if(this._LevelMonitorViewModel == null && this._assSPVView != null)
                {
                    this._LevelMonitorViewModel = new LevelMonitorViewModel(
                            nInfo => this._assSPVView.GetSPVBoxViewModel(nInfo, BoxType.METER) as MeterBoxViewModelBase);
                
                }

                return this._LevelMonitorViewModel;
            }
        }

        /// <summary>A5000Directorクラスのシングルトンインスタンス</summary>
        public static A5000Director Instance
        {
            get
            {
                //--------------------------------------------------------------------------------
                // シングルトン化の修正 2014/08/04
                //--------------------------------------------------------------------------------
                if (_Instance == null)
                {
                    // The first access creates the only instance; the private constructor keeps
                    // other code from making another.
                    _Instance = new A5000Director();
                }
                return _Instance;
            }
        }
     
        #endregion

        #region << Constructor >>
        
        private A5000Director()
        {
            //--------------------------------------------------------------------------------
            // 複数持てないのでプライベートでおいて、発行を制限
            //--------------------------------------------------------------------------------
      }
        #endregion

        #region << Method（public) >>
       
        /// <summary>
        /// Order matters: the assistants must exist before AttachMainViews, because the delegate it
        /// receives resolves view models through MainViewAss. The view kind is set last, after the
        /// main views are attached.
        /// </summary>
        public void SetupUnitView()
        {
            this.InitializeAssistants();

            // MainViewAss is read each time the delegate runs, not when the delegate is created.
            Func<MainViewKind, IMainViewModel> dlgCreateMainViewModel = nViewKind =>
                this.MainViewAss.GetMainViewModel(nViewKind);

            this.MainWndViewModel.AttachMainViews(dlgCreateMainViewModel); 

            DataDynamic.Instance.MainViewKindStatusObj.ViewKind = MainViewKind.Flow;
        }

        public void NotifyUnitViewSetupChanged()
        {
            // Without subscribers the event is null, and this check makes the call do nothing
            // instead of throwing.
            if (this.UnitViewSetupChanged != null)
            {
                this.UnitViewSetupChanged(this, new EventArgs());
            }
        }

        #endregion

        #region << Method（Private)　>>
        private void InitializeAssistants()
        {
            // Unsubscribing from the previous assistant before replacing it keeps a repeated setup
            // from leaving the old sub-view manager still invoking this handler.
            if (this._assSPVView != null)
            {
                this._assSPVView.SubViewManager.NotifySubViewModelChangedEvent -= this.SubViewManager_NotifySubViewModelChangedEvent;
            }
            this._assSPVView = new SPVViewAssistant(A5000Document.GetDocument().Unit);
            this._assSPVView.SubViewManager.NotifySubViewModelChangedEvent+=this.SubViewManager_NotifySubViewModelChangedEvent;

            // The main view assistant is built only once; each setup hands it the new SPV assistant.
            if (this._assMainView == null)
            {
                this._assMainView = new MainViewAssistant();
            }
            this._assMainView.SetUpMainViewAssistant(this._assSPVView);
        }

        #endregion

        #region << Event Reciever >>

        private void SubViewManager_NotifySubViewModelChangedEvent(object sender, NotifySubViewModelChangedEventArgs e)
        {
            try
            {
                // Exceptions from opening the popup are logged and swallowed, so they do not
                // propagate back into the sub-view manager that raised the event.
                this.MainWndViewModel.PopupSubViewOpen(e.SubViewModel);
            }
            catch (Exception excep)
            {
                LoggingHelper.ErrorLog(excep);
            }
        }

        #endregion

    }

}
