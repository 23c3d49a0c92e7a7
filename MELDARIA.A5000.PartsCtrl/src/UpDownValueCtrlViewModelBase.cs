/*
 * Adds a value-entry popup to the up/down control base, fixed to a horizontal layout. ValueBtnCmd
 * toggles IsValuePopupOpen. Every change of that flag first reloads the entry text of the derived
 * class's _ValueViewModel, then notifies the view. Derived classes supply ValueViewModel and may
 * override the shown text and whether the button is enabled.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.PartsCtrl
{
    /// <summary>
    /// 上下ボタンと値入力ポップアップを有するコントロールのViewModel基底
    /// </summary>
    public abstract class UpDownValueCtrlViewModelBase : UpDownCtrlViewModelBase
    {
        /// <summary>
        /// Set by derived classes; it can be null, which the popup setter checks for.
        /// </summary>
        protected SingleValueViewModelBase _ValueViewModel;
        private bool _IsValuePopupOpen = false;
        private ICommand _ValueBtnCmd;

        protected UpDownValueCtrlViewModelBase(DataModelBase objData)
            : base(objData, Orientation.Horizontal)
        {
        }

        public abstract SingleValueViewModelBase ValueViewModel { get; }

        public virtual string UpDownValueText
        {
            get
            {
                // By default the displayed text is the plain ToString of UpDownValue.
                return UpDownValue.ToString();
            }
        }

        /// <summary>
        /// ValueView表示切替
        /// </summary>
        public bool IsValuePopupOpen
        {
            get
            {
                return _IsValuePopupOpen;
            }
            set
            {
                // The entry text is reloaded from the current value on every open or close.
                if (_ValueViewModel != null)
                {
                    // The reload runs before the flag changes, on both open and close, even when
                    // the new value equals the old one.
                    _ValueViewModel.RefreshOldValueString();
                }

                _IsValuePopupOpen = value;
                OnPropertyChanged("IsValuePopupOpen");
            }
        }

        public ICommand ValueBtnCmd
        {
            get
            {
                if (_ValueBtnCmd == null)
                {
                    // Created on the first get and reused afterwards.
                    _ValueBtnCmd = new DelegateCommand(this.ValueBtnExecute, this.ValueBtnCanExecute);
                }
                return _ValueBtnCmd;
            }
        }

        /// <summary>
        /// 値入力ポップアップの開閉（ダイアログのクローズにも使われる）
        /// </summary>
        public void ValueBtnExecute()
        {
            try
            {
                // Exceptions from the toggle, including those thrown by the setter, are logged and
                // not rethrown.
                IsValuePopupOpen = !IsValuePopupOpen;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        public virtual bool ValueBtnCanExecute()
        {
            // Enabled by default; derived classes may override this.
            return true;
        }
    }
}
