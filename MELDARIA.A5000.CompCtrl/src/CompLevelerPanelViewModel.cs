/*
 * Gives the panel one on/off state for the CompDataObj and five child controls over that same
 * object: threshold and gain use the value-control type with a CompUpDownValueKind, while ratio,
 * attack and release use the menu-control type with a CompUpDownMenuKind. The on/off button's
 * command flips the flag on the data object itself. The view then learns of the change when
 * DataModel_NotifyPropertyChanged re-raises IsBoxOn and IsBoxOnText. Nothing but the base is set
 * up in the constructor, so each child view model and the command come into being when a binding
 * first reads them.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.PartsCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    /// <summary>
    /// Panel view model. The child control view models are created on first access and all share
    /// the same data object.
    /// </summary>
    public class CompLevelerPanelViewModel : DataViewModelBase
    {
        #region CompLevelerPanelViewModel -

        public CompLevelerPanelViewModel(CompDataObj objData)
            : base(objData)
        {
        }
        #endregion CompLevelerPanelViewModel -

        #region LocalProperty -

        /// <summary>
        /// The as cast yields null both when no data object was passed and when it is not a
        /// CompDataObj, so callers of this property must expect null.
        /// </summary>
        private CompDataObj DataObj
        {
            get
            {
                if (this._data != null)
                    return this._data as CompDataObj;
                else
                    return null;
            }
        }

        #endregion LocalProperty -

        #region PublicProperty -

        /// <summary>
        /// Cached so every binding and every later read gets the same child instance, and with it
        /// the same subscriptions to the data object.
        /// </summary>
        private CompUpDownValueCtrlViewModel _ThreshCtrl;

        public CompUpDownValueCtrlViewModel ThreshCtrl
        {
            get
            {
                if (_ThreshCtrl == null)
                {
                    _ThreshCtrl = new CompUpDownValueCtrlViewModel(this.DataObj, CompUpDownValueKind.Threshold);
                }
                return _ThreshCtrl;
            }
        }


        private CompUpDownMenuCtrlViewModel _RatioCtrl;

        public CompUpDownMenuCtrlViewModel RatioCtrl
        {
            get
            {
                if (_RatioCtrl == null)
                {
                    // Ratio, attack and release share one menu-control type and differ only in the
                    // CompUpDownMenuKind passed here.
                    _RatioCtrl = new CompUpDownMenuCtrlViewModel(this.DataObj, CompUpDownMenuKind.Ratio);
                }
                return _RatioCtrl;
            }
        }


        private CompUpDownMenuCtrlViewModel _AttackCtrl;

        public CompUpDownMenuCtrlViewModel AttackCtrl
        {
            get
            {
                if (_AttackCtrl == null)
                {
                    _AttackCtrl = new CompUpDownMenuCtrlViewModel(this.DataObj, CompUpDownMenuKind.Attack);
                }
                return _AttackCtrl;
            }
        }

        private CompUpDownMenuCtrlViewModel _ReleaseCtrl;

        public CompUpDownMenuCtrlViewModel ReleaseCtrl
        {
            get
            {
                if (_ReleaseCtrl == null)
                {
                    _ReleaseCtrl = new CompUpDownMenuCtrlViewModel(this.DataObj, CompUpDownMenuKind.Release);
                }
                return _ReleaseCtrl;
            }
        }

        private CompUpDownValueCtrlViewModel _GainCtrl;

        public CompUpDownValueCtrlViewModel GainCtrl
        {
            get
            {
                if (_GainCtrl == null)
                {
                    _GainCtrl = new CompUpDownValueCtrlViewModel(this.DataObj, CompUpDownValueKind.Gain);
                }
                return _GainCtrl;
            }
        }

        #region IsBoxOn ---

        /// <summary>
        /// The setter raises the text change itself, and the data-model handler raises it again
        /// when IsBoxOn changes.
        /// </summary>
        public bool IsBoxOn
        {
            // Reads straight from the data object with no null check, so the panel needs a
            // CompDataObj before anything binds to it.
            get { return this.DataObj.IsBoxOn; }
            set
            {
                // The model is written before the notices are raised, so bindings that re-read
                // IsBoxOn or IsBoxOnText in response already see the new value.
                this.DataObj.IsBoxOn = value;
                OnPropertyChanged("IsBoxOn");
                OnPropertyChanged("IsBoxOnText");
            }
        }

        #endregion IsBoxOn ---

        #region IsBoxOnText ---

        public string IsBoxOnText
        {
            get
            {
                // Derived on every read: true gives "On", false gives "Off"; nothing is cached, so
                // raising IsBoxOnText is enough to refresh it.
                if (this.IsBoxOn)
                    return "On";
                return "Off";
            }
        }

        #endregion IsBoxOnText ---

        #region OnOffBtnCmd ---

        private ICommand _OnOffBtnCommand;
        public ICommand OnOffBtnCmd
        {
            get
            {
                if (_OnOffBtnCommand == null)
                {
                    // Built once. Because OnOffBtnCanExecute returns true, the button is never
                    // disabled by this command.
                    _OnOffBtnCommand = new DelegateCommand(OnOffBtnExecute, OnOffBtnCanExecute);
                }
                return _OnOffBtnCommand;
            }
        }
        #endregion OnOffBtnCmd ---

        #endregion PublicProperty -

        #region PNotifyPropertyChanged -

        /// <summary>
        /// Echoes IsBoxOn changes made elsewhere, for example by the toggle command, so the bound
        /// state and text follow.
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The base handling runs first, and only an IsBoxOn change adds the two extra
                // notices here; every other property name is left to the base.
                base.DataModel_NotifyPropertyChanged(sender, e);
                if (e.PropertyName == "IsBoxOn")
                {
                    this.OnPropertyChanged("IsBoxOn");
                    this.OnPropertyChanged("IsBoxOnText");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failure while refreshing the bindings
                // does not travel back into the data model's change notifier.
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion PNotifyPropertyChanged -

        #region PrivateFunction -

        /// <summary>
        /// This toggles the data directly. The UI updates through the data model's change notice,
        /// not through the IsBoxOn setter.
        /// </summary>
        private void OnOffBtnExecute()
        {
            // For example, true becomes false; the data object's change notice for IsBoxOn then
            // reaches the handler above, which raises IsBoxOn and IsBoxOnText.
            this.DataObj.IsBoxOn = !this.DataObj.IsBoxOn;
        }

        private bool OnOffBtnCanExecute()
        {
            return true;
        }

        #endregion PrivateFunction -
    }
}
