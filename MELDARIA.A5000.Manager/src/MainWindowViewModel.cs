/*
 * Main window view model that switches between the initial-operation screen and the main view,
 * depending on whether the document has a valid unit. It also shows or hides the flow view and a
 * popup sub-view. It observes the shared MainViewKindStatusObj, the director's unit-setup event
 * and the target-box manager. From these it raises PropertyChanged for the derived visibility
 * properties. The menu, unit status, popup and initial-operation child view models are created
 * lazily on first access and then reused. The flow view model is supplied from outside through
 * AttachMainViews.
 */
using System;
using System.ComponentModel;

using System.Windows.Input;
using System.Windows;
using System.Windows.Threading;

using MELDARIA.A5000.SubViewCtrl;
using MELDARIA.A5000.MainWindowComponents;
using MELDARIA.A5000.FlowMainView;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Manager
{
    public class MainWindowViewModel : DataViewModelBase
    {
        private MenuViewModel _MenuViewContent; //overall function menu view content
        private UnitStatusViewModel _UnitStatusViewContent;
        private PopupSubViewModel _PopupViewModel;
        private InitialOperationViewModel _InitialOpeViewModel;

        #region constructors and destructor
        /// <summary>
        /// The base class observes the shared view-kind object; MainViewKind later casts _data back
        /// to that type. Both subscriptions are made here and are not removed by the code shown.
        /// </summary>
        public MainWindowViewModel()
            :base(DataDynamic.Instance.MainViewKindStatusObj)
        {
            try
            {
                A5000Director.Instance.UnitViewSetupChanged += new EventHandler(this.Director_UnitViewSetupChanged);
                TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += new EventHandler<NotifyTargetBoxChangedEventArgs>(this.TargetBoxManager_NotifyTargetBoxChangedEvent);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region public properties
        /// <summary>
        /// Reads the main window's saved state and bounds from ViewSettings on every access rather
        /// than caching them.
        /// </summary>
        public ViewStateDataObj StateDataObj { get { return ViewSettings.Instance.GetViewStateData(ManagedViewKind.MainWindow); } }
        public ViewRectBoundsDataObj RectDataobj { get { return ViewSettings.Instance.GetViewRectData(ManagedViewKind.MainWindow); } } 
        
        public MenuViewModel MenuViewContent //overall functional menu Item
        {
            get
            {
                if (null == this._MenuViewContent)
                {
                    // The menu is built around a new AutoConnectStatusDataObj the first time it is
                    // requested.
                    IStatusNotifyDataObj objData = new AutoConnectStatusDataObj();
                    this._MenuViewContent = new MenuViewModel(objData);
                }
                return this._MenuViewContent;
            }
        }

        public UnitStatusViewModel UnitStatusViewContent
        {
            get
            {
                if (null == this._UnitStatusViewContent)
                {
                    this._UnitStatusViewContent = new UnitStatusViewModel();
                }
                return this._UnitStatusViewContent;
            }
        }

        /// <summary>
        /// Null until AttachMainViews runs; bindings are refreshed by the PropertyChanged raised
        /// there.
        /// </summary>
        public FlowMainViewModel FlowViewContent { get; private set; }

        public MainViewKind MainViewKind { get { return (this._data as MainViewKindStatusObj).ViewKind; } }
        public Visibility FlowVisible
        {
            get
            {
                // Hidden rather than Collapsed, so the flow view keeps its layout space when
                // another view kind is active.
                if (this.MainViewKind == MainViewKind.Flow)
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }

        public PopupSubViewModel PopupViewModel
        {
            get
            {
                if (null == this._PopupViewModel)
                {
                    this._PopupViewModel = new PopupSubViewModel();
                    // The handler is attached once, at creation, so popup open and close changes
                    // always reach PopupViewModel_PropertyChanged.
                    this._PopupViewModel.PropertyChanged += new PropertyChangedEventHandler(this.PopupViewModel_PropertyChanged);
                }
                return this._PopupViewModel;
            }
        }
        public Visibility PopupVisible
        {
            get
            {
                if (true == this.PopupViewModel.IsPopupOpen)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public InitialOperationViewModel InitialOpeViewModel
        {
            get
            {
                if (null == this._InitialOpeViewModel)
                {
                    this._InitialOpeViewModel = new InitialOperationViewModel();
                }
                return this._InitialOpeViewModel;
            }
        }

        /// <summary>
        /// This and MainViewVisible are opposites while a document exists. With no document, both
        /// return Collapsed.
        /// </summary>
        public Visibility InitialOpeVisible
        {
            get
            {
                A5000Document doc = A5000Document.GetDocument();
                if ((null != doc) && (false == doc.HasValidUnit))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility MainViewVisible
        {
            get
            {
                A5000Document doc = A5000Document.GetDocument();
                if ((null != doc) && (true == doc.HasValidUnit))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The ribbon menu is disabled exactly while the popup is shown.
        /// </summary>
        public bool IsRibbonMenuEnable
        {
            get
            {
                if (Visibility.Visible == this.PopupVisible)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion

        #region overrides
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // MainViewKind and FlowVisible are derived from ViewKind, so bindings on them are
                // told to re-read when it changes.
                if ("ViewKind" == e.PropertyName)
                {
                    this.OnPropertyChanged("MainViewKind");
                    this.OnPropertyChanged("FlowVisible");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
        #region eventhandlers

        /// <summary>
        /// A unit setup change can flip HasValidUnit, so both screen visibilities are re-raised.
        /// The fader configuration command runs only once a valid unit exists, with the main window
        /// as target.
        /// </summary>
        void Director_UnitViewSetupChanged(object sender, EventArgs e)
        {
            try
            {
                this.OnPropertyChanged("InitialOpeVisible");
                this.OnPropertyChanged("MainViewVisible");
                A5000Document doc = A5000Document.GetDocument();
                if ((null != doc) && (true == doc.HasValidUnit))
                {
                    M864DCommand.ApplyFaderConfig.Execute(null, Application.Current.MainWindow);
                }
                // Makes WPF re-query the CanExecute state of commands, which may depend on whether
                // a unit is present.
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        void PopupViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "IsPopupOpen")
                {
                    this.OnPropertyChanged("PopupVisible");
                    this.OnPropertyChanged("IsRibbonMenuEnable");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void TargetBoxManager_NotifyTargetBoxChangedEvent(object sender, NotifyTargetBoxChangedEventArgs e)
        {
            try
            {
                // Meter boxes and a cleared selection leave the menu's protection level unchanged.
                if ((null != e.ActiveBox) && (false == e.ActiveBox.IsMeter))
                {
                    IBoxDataObjBase dataObj = A5000Document.GetDocument().Unit.GetBoxDataObj(e.ActiveBox);
                    if (null != dataObj)
                    {
                        this.MenuViewContent.SetTargetBoxProtectionLevel(dataObj);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region public interfaces
        /// <summary>
        /// The content is set before IsPopupOpen, so the popup already has its view model when
        /// PopupVisible turns Visible.
        /// </summary>
        public void PopupSubViewOpen(ISubViewModel vmSub)
        {
            this.PopupViewModel.SetItemViewModel(vmSub);
            this.PopupViewModel.IsPopupOpen = true;
        }

        public void AttachMainViews(Func<MainViewKind, IMainViewModel> dlgGetMainViewModel)
        {
            // The delegate is asked only for the Flow view. The 'as' cast leaves FlowViewContent
            // null if it returns some other view model type.
            this.FlowViewContent = dlgGetMainViewModel(MainViewKind.Flow) as FlowMainViewModel;
            this.OnPropertyChanged("FlowViewContent");
        }
        #endregion
    }
}
