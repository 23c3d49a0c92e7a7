/*
 * Connects one numeric parameter of a CompDataObj, the threshold or the gain chosen by
 * CompUpDownValueKind, to the shared up/down value control. Reads come straight from CThresh or
 * CGain, each step is handed to the data object's IncValue or DecValue along with the kind, and
 * fixed bounds per kind enable or disable the spin buttons. Changes come back through
 * DataModel_NotifyPropertyChanged, which re-raises the shown value and text. The value dialog view
 * model is built lazily with the same kind and with ValueBtnExecute as its callback.
 */
using System;
using System.ComponentModel;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.PartsCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    //-------------------------------------------------------------------------
    public class CompUpDownValueCtrlViewModel : UpDownValueCtrlViewModelBase
    {
        #region CompUpDownValueCtrlViewModel -

        /// <summary>
        /// OldValue records the value at creation, only for Thresh and Gain.
        /// </summary>
        public CompUpDownValueCtrlViewModel(CompDataObj objData, CompUpDownValueKind nKind)
            : base(objData)
        {
            try
            {
                // The kind must be stored before the switch, which reads it through the property;
                // any kind other than Threshold or Gain leaves OldValue untouched.
                this.ValueKind = nKind;

                switch (this.ValueKind)
                {
                    case CompUpDownValueKind.Threshold:
                        OldValue = objData.CThresh;
                        break;
                    case CompUpDownValueKind.Gain:
                        OldValue = objData.CGain;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // The error is logged and then passed on to the caller, so no object is returned
                // when setup fails.
                throw ex;
            }
        }

        #endregion CompUpDownValueCtrlViewModel -

        #region PublicProperty -

        private CompDataObj CDataObj
        {
            get { return base.DataObj as CompDataObj; }
        }

        public CompUpDownValueKind ValueKind { get; private set; }

        /// <summary>
        /// 現在値
        /// </summary>
        public override double UpDownValue
        {
            get
            {
                switch (this.ValueKind)
                {
                    case CompUpDownValueKind.Threshold:
                        return this.CDataObj.CThresh;
                    case CompUpDownValueKind.Gain:
                        return this.CDataObj.CGain;
                    // Any other kind reads as -1, which the spin checks below then compare against
                    // their bounds.
                    default:
                        return -1;
                }
            }
        }

        /// <summary>
        /// 現在値(String)
        /// </summary>
        public override string UpDownValueText
        {
            get
            {
                switch (this.ValueKind)
                {
                    case CompUpDownValueKind.Threshold:
                        return this.CDataObj.CThresh.ToString();
                    case CompUpDownValueKind.Gain:
                        return this.CDataObj.CGain.ToString();
                    default:
                        return String.Empty;
                }
            }
        }
        public override SingleValueViewModelBase ValueViewModel
        {
            get
            {
                if (this._ValueViewModel == null)
                {
                    // Created on first access and then reused; the dialog gets the same data
                    // object and kind as this control.
                    this._ValueViewModel = new CompSingleValueDlgViewModel(this.CDataObj, this.ValueKind, ValueBtnExecute);
                }
                return _ValueViewModel;
            }
        }
        #endregion PublicProperty -

        #region PNotifyPropertyChanged -

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);

            // Either name refreshes the control whatever its own kind, so a threshold control also
            // re-raises on a gain change; the getters then read the current value.
            if (e.PropertyName == "CThresh" || e.PropertyName == "CGain")
            {
                OnPropertyChanged("UpDownValue");
                OnPropertyChanged("UpDownValueText");
            }
        }

        #endregion PNotifyPropertyChanged -

        #region PublicFunction -

        /// <summary>
        /// Sets the IncValue.
        /// </summary>
        protected override void IncValue()
        {
            // The step size and any limit on the result are decided by CompDataObj.IncValue, not
            // here.
            this.CDataObj.IncValue(this.ValueKind);
        }

        /// <summary>
        /// Sets the DecValue.
        /// </summary>
        protected override void DecValue()
        {
            this.CDataObj.DecValue(this.ValueKind);
        }

        /// <summary>
        /// Returns if the SpinUp command can be executed.
        /// </summary>
        /// <returns></returns>
        public override bool SpinUpCanExecute()
        {
            // Both kinds share an upper bound of 10. For example, threshold at 9.5 gives 9.5 < 10,
            // so the button is enabled, and at 10 it is disabled; for any other kind the bound
            // stays 0.
            double nMaxValue = 0;
            switch (this.ValueKind)
            {
                case CompUpDownValueKind.Threshold:
                    nMaxValue = 10;
                    break;
                case CompUpDownValueKind.Gain:
                    nMaxValue = 10;
                    break;
            }

            if (this.UpDownValue < nMaxValue)
                return true;

            return false;
        }

        /// <summary>
        /// Returns if the SpinDown command can be executed.
        /// </summary>
        /// <returns></returns>
        public override bool SpinDownCanExecute()
        {
            // Threshold stops at -30 and gain at -20. For example, gain at -19.5 gives -19.5 >
            // -20, so the button is enabled, and at -20 it is disabled.
            double nMinValue = 0;
            switch (this.ValueKind)
            {
                case CompUpDownValueKind.Threshold:
                    nMinValue = -30;
                    break;
                case CompUpDownValueKind.Gain:
                    nMinValue = -20;
                    break;
            }

            if (this.UpDownValue > nMinValue)
                return true;

            return false;
        }

        /// <summary>
        /// Value関係ビューモデル表示ボタン
        /// </summary>
        /// <returns></returns>
        public override bool ValueBtnCanExecute()
        {
            // The value dialog button is always enabled, whichever kind this control holds.
            return true;
        }
        #endregion PublicFunction -
    }
}
