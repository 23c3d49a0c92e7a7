/*
 * Backs a single-value entry dialog that edits either the compressor threshold or the gain of a
 * CompDataObj. The CompUpDownValueKind passed to the constructor makes that choice once. Every
 * property and override switches on ValueKind to pick the limits, the static validator on
 * CompDataObj and the data property to write. Entered text is checked first by the base
 * ValidateStringValue and then by the kind's validator, and errors are published under the
 * "SingleValueString" key. OKExecute writes the validated number back and then closes the popup
 * through the supplied callback.
 */
using System;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.PartsCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    public class CompSingleValueDlgViewModel : SingleValueViewModelBase
    {
        #region Constructers

        public CompSingleValueDlgViewModel(CompDataObj objData, CompUpDownValueKind nKind, Action dlgPopupClose)
            : base(objData, dlgPopupClose)
        {
            try
            {
                // ValueKind has to be set before RefreshOldValueString, because that method
                // switches on it to choose which stored value to load into the edit text.
                ValueKind = nKind;
                RefreshOldValueString();
                // Kinds other than Threshold and Gain leave ValueName and UnitString unset.
                switch (ValueKind)
                {
                    case CompUpDownValueKind.Threshold:
                        ValueName = "Threshold";
                        UnitString = "dB";
                        break;
                    case CompUpDownValueKind.Gain:
                        ValueName = "Gain";
                        UnitString = "dB";
                        break;
                }
            }
            catch (Exception objException)
            {
                // The error is logged and then rethrown, so construction still fails for the
                // caller.
                LoggingHelper.ErrorLog(objException);
                throw objException;
            }
        }

        #endregion

        #region Properties

        public CompUpDownValueKind ValueKind { get; private set; }
        CompDataObj DataObj { get { return _data as CompDataObj; } }

        /// <summary>
        /// Upper limit text shown by the dialog is 10 for both Threshold and Gain, and empty for
        /// any other kind.
        /// </summary>
        public override string MaxValueString
        {
            get
            {
                switch (ValueKind)
                {
                    case CompUpDownValueKind.Threshold:
                        int nThreasu = 10;
                        return nThreasu.ToString();
                    case CompUpDownValueKind.Gain:
                        return 10.ToString();
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Lower limit text is -30 for Threshold and -20 for Gain, so Threshold spans -30 to 10 and
        /// Gain spans -20 to 10; other kinds give an empty string.
        /// </summary>
        public override string MinValueString
        {
            get
            {
                switch (ValueKind)
                {
                    case CompUpDownValueKind.Threshold:
                        int objMinVal = -30;
                        return objMinVal.ToString();
                    case CompUpDownValueKind.Gain:
                        return (-20).ToString();
                    default:
                        return string.Empty;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Range checking is delegated to the static CompDataObj validator for the kind, which
        /// returns a message (empty when valid) and the value to store through dValidateValue;
        /// unknown kinds report no message and 0.
        /// </summary>
        protected override string GetValidateMessage(double dValue, out double dValidateValue)
        {
            switch (ValueKind)
            {
                case CompUpDownValueKind.Threshold:
                    return CompDataObj.ValidateCompThreshValue(dValue, out dValidateValue);
                case CompUpDownValueKind.Gain:
                    return CompDataObj.ValidateCompGainValue(dValue, out dValidateValue);
                default:
                    dValidateValue = 0;
                    return string.Empty;
            }
        }

        /// <summary>
        /// Writes the validated value to CThresh or CGain; for any other kind nothing is written.
        /// </summary>
        protected override void SetValidateValue(double dValidateValue)
        {
            switch (ValueKind)
            {
                case CompUpDownValueKind.Threshold:
                    DataObj.CThresh = dValidateValue;
                    break;
                case CompUpDownValueKind.Gain:
                    DataObj.CGain = dValidateValue;
                    break;
            }
        }

        protected override void OKExecute()
        {
            double dBaseValue;
            // The base parse check runs first; when it reports a message, no value is written and
            // no error is set here, but the dialog still closes below.
            string strMessage = ValidateStringValue(out dBaseValue);
            if (string.IsNullOrEmpty(strMessage))
            {
                double dValidateValue;
                strMessage = GetValidateMessage(dBaseValue, out dValidateValue);
                if (string.IsNullOrEmpty(strMessage))
                {
                    ClearError("SingleValueString");
                }
                else
                {
                    SetError("SingleValueString", strMessage);
                }
                // Runs whether or not the kind validator returned a message, so dValidateValue is
                // stored in both cases.
                SetValidateValue(dValidateValue);
            }
            // Closing is skipped only when no close callback was supplied.
            if (_dlgPopupClose != null) _dlgPopupClose();

            return;
        }

        /// <summary>
        /// Uses the same two-stage check as OKExecute but writes no data; the error key is only
        /// updated when the text parses, and the result comes from the base HasError.
        /// </summary>
        protected override bool CanOKExecute()
        {
            string strMessage = string.Empty; ;
            double dBaseValue = 0;
            strMessage = ValidateStringValue(out dBaseValue);
            if (string.IsNullOrEmpty(strMessage))
            {
                double dValidateValue;
                strMessage = GetValidateMessage(dBaseValue, out dValidateValue);
                if (string.IsNullOrEmpty(strMessage))
                {
                    ClearError("SingleValueString");
                }
                else
                {
                    SetError("SingleValueString", strMessage);
                }
            }
            return !HasError;
        }

        /// <summary>
        /// Copies the current stored value into the edit text using default ToString formatting;
        /// for other kinds the text is left unchanged.
        /// </summary>
        public override void RefreshOldValueString()
        {
            switch (ValueKind)
            {
                case CompUpDownValueKind.Threshold:
                    SingleValueString = DataObj.CThresh.ToString();
                    break;
                case CompUpDownValueKind.Gain:
                    SingleValueString = DataObj.CGain.ToString();
                    break;
            }
        }

        #endregion
    }
}
