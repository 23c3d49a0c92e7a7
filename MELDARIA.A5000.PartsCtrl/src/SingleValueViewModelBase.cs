/*
 * Abstract base for a popup dialog that edits one numeric value as text. Each edit of the bound
 * SingleValueString re-queries the OK command, whose check CanOKExecute records or clears a parse
 * error on that property. OKExecute parses the text again as an int, asks GetValidateMessage for a
 * range error, hands the result to SetValidateValue and closes the popup through the supplied
 * action. Derived classes provide RefreshOldValueString and override the validation hooks, limits
 * and titles. Cancel only closes the popup.
 */
using System;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.PartsCtrl
{
    public abstract class SingleValueViewModelBase : ErrorCheckDataViewModelBase
    {
        protected Action _dlgPopupClose; //ポップアップを閉じるアクション

        protected SingleValueViewModelBase(ErrorCheckDataModelBase objData, Action dlgPopupClose)
            : base(objData)
        {
            try
            {
                _dlgPopupClose = dlgPopupClose;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public SingleValueViewModelBase(ErrorCheckDataModelBase objData, string strValueName, string strUnit, Action dlgPopupClose)
            :base(objData)
        {
            try
            {
                // RefreshOldValueString is abstract, so this runs the derived override before the
                // derived constructor body, with only base state and field initializers in place.
                RefreshOldValueString();

                ValueName = strValueName;
                UnitString = strUnit;
                _dlgPopupClose = dlgPopupClose;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

            
        protected override void OnDispose(bool bDisposing)
        {
            if (!_IsDisposed)
            {
                if (bDisposing)
                {
                    _strValue = null;

                    _OKCommand = null;
                    _CancelCommand = null;
                    _dlgPopupClose = null;
                }
                // The base OnDispose is called only on the first call here.
                base.OnDispose(bDisposing);
            }
        }

        public string ValueName { get; protected set; }
        public string UnitString { get; protected set; }

        public virtual string DlgTitleString
        {
            get
            {
                return ValueName;
            }
        }

        public virtual string LabelTitleString
        {
            get
            {
                // For example, ValueName "Gain" and UnitString "dB" give "Gain (dB)", and a null
                // unit gives "Gain ()".
                return ValueName + " (" + UnitString + ")";
            }
        }

        public abstract void RefreshOldValueString();

        private string _strValue;
        public string SingleValueString
        {
            get
            {
                return _strValue;
            }
            set
            {
                _strValue = value;
                OnPropertyChanged("SingleValueString");
                // Re-queries the OK command, which was built with CanOKExecute as its check, so
                // the parse error on SingleValueString follows each edit; the first read creates
                // the command.
                OKCmd.CanExecute();
            }
        }

        public string MaxTitleString
        {
            get
            {
                return Data.Properties.Resources.DIALOG_MAXVALUE_TITLE;
            }
        }

        public virtual string MaxValueString
        {
            get
            {
                // Empty unless a derived class overrides it.
                return string.Empty;
            }
        }

        public string MinTitleString
        {
            get
            {
                return Data.Properties.Resources.DIALOG_MINVALUE_TITLE;
            }
        }

        public virtual string MinValueString
        {
            get
            {
                return string.Empty;
            }
        }

        public string OKString
        {
            get
            {
                return Data.Properties.Resources.DIALOG_OK;
            }
        }

        public string CancelString
        {
            get
            {
                return Data.Properties.Resources.DIALOG_CANCEL;
            }
        }

        #region ** ICommand プロパティ宣言

        private DelegateCommand _OKCommand;
        public DelegateCommand OKCmd
        {
            get
            {
                if (_OKCommand == null)
                {
                    _OKCommand = new DelegateCommand(OKExecute, CanOKExecute);
                }

                return _OKCommand;
            }
        }
		
        private DelegateCommand _CancelCommand;
        public DelegateCommand CancelCmd
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new DelegateCommand(CancelExecute);
                }

                return _CancelCommand;
            }
        }
        #endregion

        #region ** Command Method
        protected virtual string ValidateStringValue(out int nValue)
        {
            // An empty or null string leaves nValue at -1, and a failed TryParse sets it to 0. A
            // null return means the text parsed: "42" gives 42, while "4.2" or "abc" return the
            // invalid-value message.
            nValue = -1;
            string strErrorMsg = null;
            if (string.IsNullOrEmpty(_strValue))
            {
                strErrorMsg =  "値が入力されていません。";
            }
            else
            {
                if (!int.TryParse(_strValue, out nValue))
                {
                    strErrorMsg = "有効な値が入力されていません。";
                }
            }

            return strErrorMsg;
        }

        protected virtual string GetValidateMessage(int nValue, out int nValidateValue)
        {
            // This default hook reports no error and a validated value of 0; an override returns a
            // non-empty message to flag the value, along with the value to be applied.
            nValidateValue = 0;
            return string.Empty;
        }

        protected virtual void SetValidateValue(int nValidateValue)
        {

        }


        /// <summary>
        /// Double counterpart of the int overload: "4.2" parses to 4.2 here. OKExecute in this
        /// class calls only the int overloads.
        /// </summary>
        protected virtual string ValidateStringValue(out double dValue)
        {
            dValue = -1;
            string strErrorMsg = null;
            if (string.IsNullOrEmpty(_strValue))
            {
                strErrorMsg = "値が入力されていません。";
            }
            else
            {
                if (!double.TryParse(_strValue, out dValue))
                {
                    strErrorMsg = "有効な値が入力されていません。";
                }
            }

            return strErrorMsg;
        }

        protected virtual string GetValidateMessage(double dValue, out double dValidateValue)
        {
            dValidateValue = 0;
            return string.Empty;
        }

        protected virtual void SetValidateValue(double dValidateValue)
        {

        }

        /// <summary>
        /// On a parse error, neither the range check nor SetValidateValue runs.
        /// </summary>
        protected virtual void OKExecute()
        {
            int nValue;
            string strErrorMsg = ValidateStringValue(out nValue);
            if (string.IsNullOrEmpty(strErrorMsg))
            {
                int nValidteValue;
                strErrorMsg = GetValidateMessage(nValue, out nValidteValue);

                if (string.IsNullOrEmpty(strErrorMsg))
                {
                    ClearError("SingleValueString");
                }
                else
                {
                    SetError("SingleValueString", strErrorMsg);
                }

                // Runs whether or not GetValidateMessage returned an error, so it receives the
                // value that hook produced in both cases.
                SetValidateValue(nValidteValue);
            }

            // The popup closes after every OK, including one that has just recorded a range error.
            if (_dlgPopupClose != null)
            {
                _dlgPopupClose();
            }
        }

        protected virtual bool CanOKExecute()
        {
            int nValue;
            string strErrorMsg = ValidateStringValue(out nValue);
            if (string.IsNullOrEmpty(strErrorMsg))
            {
                ClearError("SingleValueString");
            }
            else
            {
                SetError("SingleValueString", strErrorMsg);
            }

            // A valid parse clears the SingleValueString error, including one set by OKExecute's
            // range check; the result is false while the base still reports any error.
            return !HasError;
        }

        protected void CancelExecute()
        {
            if (_dlgPopupClose != null)
            {
                _dlgPopupClose();
            }
        }

        #endregion
    }
}
