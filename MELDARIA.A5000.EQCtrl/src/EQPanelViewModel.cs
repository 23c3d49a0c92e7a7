/*
 * Backs the panel for one EQ point by wrapping the EQPointDataObj handed to the base class and
 * computing every display value (number, kind text, on/off text, colour brush, control
 * visibilities) fresh from that object on each read. The frequency, gain, Q and type-menu child
 * view models are created lazily on first read and all share the same data object. When the data
 * model reports a change, DataModel_NotifyPropertyChanged turns a FilterKind or IsFilterOn change
 * into change events for the properties derived from it, so bindings re-read them. The on/off
 * command toggles the filter through the data object and is enabled only for an editable point
 * whose kind is not Thru.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.PartsCtrl;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// EQPanel用ViewModel
    /// </summary>
    public class EQPanelViewModel : DataViewModelBase
    {
        #region Fields
        //*******************************
        //  Fields
        //*******************************
        //-----------------------------
        //   Command
        //-----------------------------
        private ICommand _FilterOnOffBtnCommand;

        #region ViewModel
        /// <summary>
        /// TypeポップアップViewModel
        /// </summary>
        private TypePopupMenuViewModel _TypeMenuViewModel;

        /// <summary>
        /// EQFreqControlViewModel
        /// </summary>
        private EQFreqCtrlViewModel _EQFreqCtrl;

        /// <summary>
        /// EQGainControlViewModel
        /// </summary>
        private EQGainCtrlViewModel _EQGainCtrl;

        /// <summary>
        /// EQQControlViewModel
        /// </summary>
        private EQQCtrlViewModel _EQQCtrl;
        #endregion

        #endregion

        #region Constructors
        //*********************************
        //  Constructors
        //*********************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objActiveData">操作中のEQPointDataObj</param>
        public EQPanelViewModel(EQPointDataObj objActiveData)
            : base(objActiveData)
        {

        }
        #endregion

        #region Dispose
        /// <summary>
        /// Disposeされた
        /// </summary>
        protected override void OnDispose(bool bDisposing)
        {
            // No extra cleanup; the child view models are not disposed here.
            base.OnDispose(bDisposing);
        }
        #endregion

        #region Properties
        //*********************************
        //  Properties
        //*********************************
        #region EQPointDataObj
        /// <summary>
        /// 操作中EQPointDataObj
        /// </summary>
        protected EQPointDataObj ActiveDataObj
        {
            // Each read re-runs the cast on the base-class _data, so callers see the current
            // object rather than a cached one.
            get
            {
                // A null _data skips the cast and falls through, so a missing object and a
                // wrong-typed one both yield null.
                if (_data != null)
                {
                    // Returns null if the data is of another type, so callers must handle null.
                    return (_data as EQPointDataObj);
                }

                return (null);
            }
        }
        #endregion

        #region FilterNo
        /// <summary>
        /// FilterNoText
        /// </summary>
        public string FilterNoText
        {
            // The helper returns an empty string for null data; otherwise it shows the order plus
            // one, e.g. Order 2 displays as "3".
            get { return (EQStringHelper.GetFilterNoText(ActiveDataObj)); }
        }
        #endregion

        #region FilterKind
        /// <summary>
        /// FilterKind
        /// </summary>
        public FILTERKIND FilterKind
        {
            get 
            {
                // ActiveDataObj is evaluated twice here, once for the check and once for the
                // value, each time through the cast.
                if (ActiveDataObj != null)
                {
                    return (ActiveDataObj.FilterKind);
                }

                // No active data behaves as FLAT, which hides every control.
                return (FILTERKIND.Thru);
            }
        }

        /// <summary>
        /// FilterKindText
        /// </summary>
        public string FilterKindText
        {
            // The helper looks the text up by FilterType, not FilterKind, and returns an empty
            // string when there is no data.
            get { return (EQStringHelper.GetFilterKindText(ActiveDataObj)); }
        }
        #endregion

        #region OnOff
        /// <summary>
        /// IsFilterOn
        /// </summary>
        public bool IsFilterOn
        {
            get 
            {
                // With no data the filter reads as off, matching what the on/off text helper
                // returns.
                if (ActiveDataObj != null)
                {
                    return (ActiveDataObj.IsFilterOn);
                }
                
                return (false);
            }
        }

        /// <summary>
        /// OnOff文字列
        /// </summary>
        public string FilterOnOffText
        {
            // Gives the ON or OFF resource, the blank-line resource for Thru, and an empty string
            // for null data.
            get { return (EQStringHelper.GetFilterOnOffText(ActiveDataObj)); }
        }

        /// <summary>
        /// FilterOnOffBtnCommand
        /// </summary>
        public ICommand FilterOnOffBtnCmd
        {
            get
            {
                // Built once, so every binding to this property shares the same command instance.
                if (_FilterOnOffBtnCommand == null)
                {
                    // Whether the button is enabled follows FilterOnOffBtnCanExecute.
                    _FilterOnOffBtnCommand = new DelegateCommand(FilterOnOffBtnExecute, FilterOnOffBtnCanExecute);
                }

                return (_FilterOnOffBtnCommand);
            }
        }
        #endregion

        #region Popup
        /// <summary>
        /// TypeメニューViewModel
        /// </summary>
        public TypePopupMenuViewModel TypeMenuViewModel
        {
            get
            {
                // The menu is bound to whatever data object is active at the first read and is not
                // rebuilt afterwards.
                if (_TypeMenuViewModel == null)
                {
                    _TypeMenuViewModel = new TypePopupMenuViewModel(ActiveDataObj);
                }

                return (_TypeMenuViewModel);
            }
        }
        #endregion

        #region ControlViewModel
        /// <summary>
        /// EQFreqControlViewModel
        /// </summary>
        public EQFreqCtrlViewModel EQFreqCtrl
        {
            get 
            {
                // Same lazy pattern as the type menu: created once against the active data object
                // and then reused.
                if (_EQFreqCtrl == null)
                {
                    _EQFreqCtrl = new EQFreqCtrlViewModel(ActiveDataObj);
                }

                return (_EQFreqCtrl);
            }
        }

        /// <summary>
        /// EQGainControlViewModel
        /// </summary>
        public EQGainCtrlViewModel EQGainCtrl
        {
            get
            {
                // Created on first read and kept; it shares the data object with the other child
                // view models.
                if (_EQGainCtrl == null)
                {
                    _EQGainCtrl = new EQGainCtrlViewModel(ActiveDataObj);
                }

                return (_EQGainCtrl);
            }
        }

        /// <summary>
        /// EQQControlViewModel
        /// </summary>
        public EQQCtrlViewModel EQQCtrl
        {
            get 
            {
                // Created on first read and kept, like the frequency and gain controls.
                if (_EQQCtrl == null)
                {
                    _EQQCtrl = new EQQCtrlViewModel(ActiveDataObj);
                }

                return (_EQQCtrl);
            }
        }
        #endregion

        #region その他UI
        /// <summary>
        /// FilterKindBrush
        /// </summary>
        public Brush PointColorBrush
        {
            get
            {
                // Any data object that is not an FBSPointDataObj, including a null one, keeps the
                // normal colour.
                bool isPGEQ = false;

                // FBS point data is drawn with the PGEQ colour.
                if (ActiveDataObj is FBSPointDataObj)
                {
                    isPGEQ = true;
                }

                // Dereferences ActiveDataObj without a null check, unlike the other properties.
                return (ColorAttribute.GetFilterKindBrush(ActiveDataObj.FilterKind, false, isPGEQ));
            }
        }

        /// <summary>
        /// Frequency表示切替
        /// </summary>
        public Visibility FreqCtrlVisible
        {
            get
            {
                // The FilterKind property substitutes Thru when there is no data, so this and the
                // other visibility properties hide their controls in that case.
                FILTERKIND nFltKind = FilterKind;

                if (nFltKind == FILTERKIND.Thru)
                {
                    // Hidden rather than Collapsed keeps the control's layout space, so the panel
                    // does not reflow when the kind changes.
                    return (Visibility.Hidden);
                }
                else
                {
                    return (Visibility.Visible);
                }
            }
        }

        /// <summary>
        /// Gain表示切替
        /// </summary>
        public Visibility GainCtrlVisible
        {
            get
            {
                FILTERKIND nFltKind = FilterKind;

                // For example, HPF12 hides the gain control here while QCtrlVisible still shows
                // the Q control for it.
                switch (nFltKind)
                {
                    case FILTERKIND.Thru:
                    case FILTERKIND.HPF6:
                    case FILTERKIND.LPF6:
                    case FILTERKIND.HPF12:
                    case FILTERKIND.LPF12:
                    case FILTERKIND.APF:
                    case FILTERKIND.Notch:
                        // Kinds listed here have no gain parameter, so the gain control is hidden.
                        return (Visibility.Hidden);

                    // Any kind not listed above shows the gain control.
                    default:
                        return (Visibility.Visible);
                }
            }
        }

        /// <summary>
        /// Q表示切り替え
        /// </summary>
        public Visibility QCtrlVisible
        {
            get
            {
                FILTERKIND nFltKind = FilterKind;

                // This list is shorter than the gain list: HPF6 hides Q but HPF12, LPF12, APF and
                // Notch show it.
                switch (nFltKind)
                {
                    case FILTERKIND.Thru:
                    case FILTERKIND.HPF6:
                    case FILTERKIND.LPF6:
                        // Only FLAT, HPF and LPF hide Q; BPF and NOTCH keep it.
                        return (Visibility.Hidden);

                    default:
                        return (Visibility.Visible);
                }
            }
        }

        /// <summary>
        /// OnOffの表示切替
        /// </summary>
        public Visibility IsOnCtrlVisible
        {
            get
            {
                FILTERKIND nFltKind = FilterKind;

                // This uses the same rule as FreqCtrlVisible: only Thru hides the control.
                if (nFltKind == FILTERKIND.Thru)
                {
                    return (Visibility.Hidden);
                }
                else
                {
                    return (Visibility.Visible);
                }
            }
        }
        #endregion
        #endregion

        //**********************************
        //  Method
        //**********************************
        //---------------------
        //  DataModelNotify
        //---------------------
        /// <summary>
        /// DataModelからの変更通知
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // The base handler runs first, so its own notifications go out before the derived
                // ones below.
                base.DataModel_NotifyPropertyChanged(sender, e);
                
                // FilterKindが変更された
                if (e.PropertyName == "FilterKind")
                {
                    // Every visibility property depends on FilterKind, so all are raised together.
                    OnPropertyChanged("FilterKindText");
                    // The brush is chosen from FilterKind, so a kind change needs a colour refresh
                    // as well.
                    OnPropertyChanged("PointColorBrush");

                    // 表示を変更する
                    OnPropertyChanged("FreqCtrlVisible");
                    OnPropertyChanged("GainCtrlVisible");
                    OnPropertyChanged("QCtrlVisible");
                    OnPropertyChanged("IsOnCtrlVisible");
                }

                //IsFilterOnが変更された
                if (e.PropertyName == "IsFilterOn")
                {
                    // Raised again under the same name so bindings re-read it through this view
                    // model's null-safe getter.
                    OnPropertyChanged("IsFilterOn");
                    OnPropertyChanged("FilterOnOffText");
                }
            }
            catch (Exception f)
            {
                // The error is logged and not rethrown, so the data model's notification returns
                // normally.
                LoggingHelper.ErrorLog(f);
            }
        }

        //-------------------
        //  Command
        //-------------------
        /// <summary>
        /// フィルタOnOffの反転
        /// </summary>
        private void FilterOnOffBtnExecute()
        {
            // Only reached when CanExecute allowed it, so the data is non-null and editable.
            ActiveDataObj.ReverseFilterOnOff();
        }

        /// <summary>
        /// フィルタOnOff実行可能判定
        /// </summary>
        /// <returns>実行可能判定</returns>
        private bool FilterOnOffBtnCanExecute()
        {
            // 編集可能で、FilterがFlatでない場合はTrue
            if ((ActiveDataObj != null) && (ActiveDataObj.IsEnableEdit) && ActiveDataObj.FilterKind != FILTERKIND.Thru)
            {
                // All three conditions must hold; for example, an editable point whose kind is
                // Thru still gives false.
                return (true);
            }

            // それ以外はFalse
            return (false);
        }
    }
}
