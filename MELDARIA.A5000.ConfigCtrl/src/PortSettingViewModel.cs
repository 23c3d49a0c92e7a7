/*
 * Edits a port number through one text value and validates it in two stages. ValidateStringValue
 * checks that the text is present and is an integer, then PortDataObj.ValidatePortNoValue checks
 * the number itself. Both CanOKExecute and OKExecute run these stages and record the outcome as an
 * error on SingleValueString. Within this class only OKExecute writes the checked value into
 * DataObj.PortNo. Each text change re-runs CanOKExecute, so the error state stays current.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.ConfigCtrl.Properties;

namespace MELDARIA.A5000.ConfigCtrl
{
    public class PortSettingViewModel : ErrorCheckDataViewModelBase,
        ISettingViewModel
    {
        public PortDataObj DataObj
        {
            get
            {
                return _data as PortDataObj;
            }
        }

        #region ISettingViewModel メンバ

        public string ViewName
        {
            get
            {
                return Resources.PORT_TITLE;
            }
        }

        private string _strValue = string.Empty;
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
                // MeterPortNoText is derived from this value, so it is refreshed here too. The
                // result of CanOKExecute is discarded; only its error updates matter.
                OnPropertyChanged("MeterPortNoText");

                CanOKExecute();
            }
        }

        /// <summary>
        /// Shows the entered number plus one, e.g. "5000" gives "5001". Empty text gives an empty
        /// string and non-numeric text gives "---".
        /// </summary>
        public string MeterPortNoText
        {
            get
            {
                if (string.IsNullOrEmpty(_strValue))
                {
                    return string.Empty;
                }

                int nValue;
                if (int.TryParse(_strValue, out nValue))
                {
                    return (nValue + 1).ToString();
                }

                return "---";
             }
        }

        /// <summary>
        /// Returns null when the text is usable. nValue is -1 for empty text and 0 when parsing
        /// fails, so callers must check the message before using it.
        /// </summary>
        protected virtual string ValidateStringValue(out int nValue)
        {
            nValue = -1;

            string strMsg = null;

            if (string.IsNullOrEmpty(_strValue))
            {
                strMsg = "値が入力されていません。";
            }

            else if (!int.TryParse(_strValue, out nValue))
            {
                strMsg = "有効な値が入力されていません。";
            }

            return strMsg;
        }

        protected string GetValidateMessage(int nValue, out int nValidateValue)
        {
            return PortDataObj.ValidatePortNoValue(nValue, out nValidateValue);
        }

        protected void SetValidateValue(int nValidateValue)
        {
            DataObj.PortNo = nValidateValue;
        }

        public PortSettingViewModel()
            : base(DataStatic.Instance.GetPortDataObj())
        {
            try
            {
                SingleValueString = DataObj.PortNo.ToString();
            }

            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public void OKExecute()
        {
            int nValue;

            string strMessage = ValidateStringValue(out nValue);

            if (string.IsNullOrEmpty(strMessage))
            {
                int nValidateValue;
                strMessage = GetValidateMessage(nValue, out nValidateValue);

                if (string.IsNullOrEmpty(strMessage))
                {
                    ClearError("SingleValueString");
                }

                else
                {
                    SetError("SingleValueString", strMessage);
                }

                // Runs whether or not the range check produced a message, so PortNo receives
                // whatever nValidateValue ValidatePortNoValue returned. A parse failure skips both
                // the error update and the write.
                SetValidateValue(nValidateValue);
            }
        }

        public bool CanOKExecute()
        {
            // While online this returns before validating, so error marks are not refreshed until
            // DataDynamic.IsOnline is false again.
            if (DataDynamic.IsOnline)
            {   //オンライン中
                return false;
            }

            int nValue;

            string strMessage = ValidateStringValue(out nValue);

            if (string.IsNullOrEmpty(strMessage))
            {
                int nValidateValue;
                strMessage = GetValidateMessage(nValue, out nValidateValue);

                if (string.IsNullOrEmpty(strMessage))
                {
                    ClearError("SingleValueString");
                }

                else
                {
                    SetError("SingleValueString", strMessage);
                }
            }

            else
            {
                SetError("SingleValueString", strMessage);
            }

            // Reflects the base class's HasError after the updates above.
            return !HasError;
        }

        #endregion
    }
}
