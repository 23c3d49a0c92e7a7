/*
 * Edits a volume data object's gain through a single text entry shown in dB. The base class parses
 * the entered text, VolumeDataObj.ValidateGainValue range-checks it for the object's fader kind,
 * and the resulting value is written to the data object's Gain. The owner supplies a close action,
 * which OKExecute calls to dismiss the pop-up.
 */
using System;

using MELDARIA.A5000.Data;
using MELDARIA.A5000.PartsCtrl;

namespace MELDARIA.A5000.VolumeCtrl
{
    /// <summary>
    /// GainSingleValueDlgのViewModel
    /// </summary>
    public class GainSingleValueDlgViewModel : SingleValueViewModelBase
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="objData"></param>
        /// <param name="dlgPopupClose"></param>
        public GainSingleValueDlgViewModel(VolumeDataObj objData, Action dlgPopupClose)
            : base(objData, "Gain", "dB", dlgPopupClose)
        {
        }
        /// <summary>
        /// データOBJ
        /// </summary>
        private VolumeDataObj DataObj
        {
            get
            {
                return _data as VolumeDataObj;
            }
        }
        /// <summary>
        /// 入力値MAX
        /// </summary>
        public override string MaxValueString
        {
            get
            {
                // Both bounds are formatted with the current culture.
                return 10d.ToString();
            }
        }
        /// <summary>
        /// 入力値MIN
        /// </summary>
        public override string MinValueString
        {
            get
            {
                return (-70d).ToString();
            }
        }

        /// <summary>
        /// 入力値の検証メッセージを取得する
        /// </summary>
        /// <param name="dValue"></param>
        /// <param name="dValidateValue"></param>
        /// <returns></returns>
        protected override string GetValidateMessage(double dValue, out double dValidateValue)
        {
            // A null or empty message means valid; the out value is the one that is later applied.
            return VolumeDataObj.ValidateGainValue(DataObj.VRKind, dValue, out dValidateValue);
        }
        /// <summary>
        /// 入力した値(検証済み)を適用する
        /// </summary>
        /// <param name="dValidateValue"></param>
        protected override void SetValidateValue(double dValidateValue)
        {
            DataObj.Gain = dValidateValue;
        }
        /// <summary>
        /// OnPopupOpen時に呼ばれるメソッド
        /// </summary>
        public override void RefreshOldValueString()
        {
            // Shows the data object's current gain, formatted with the current culture.
            SingleValueString = DataObj.Gain.ToString();
        }
        /// <summary>
        /// OKボタンが押下されたときに実行
        /// </summary>
        protected override void OKExecute()
        {
            double dValue;
            // If parsing fails, validation and applying are skipped, but the pop-up still closes
            // below.
            string strMessage = ValidateStringValue(out dValue);
            if (string.IsNullOrEmpty(strMessage))
            {
                double dValidateValue;
                strMessage = GetValidateMessage(dValue, out dValidateValue);
                if (string.IsNullOrEmpty(strMessage))
                {
                    ClearError("SingleValueString");
                }
                else
                {
                    SetError("SingleValueString", strMessage);
                }
                // This runs after either branch, so the value produced by validation is written
                // even when an error message was recorded.
                SetValidateValue(dValidateValue);
            }
            
            // The close action is optional; with a null action the pop-up stays open.
            if (_dlgPopupClose != null)
            {
                _dlgPopupClose();
            }
        }
        /// <summary>
        /// OKが実行可能か 
        /// </summary>
        /// <returns></returns>
        protected override bool CanOKExecute()
        {
            string strMessage = string.Empty;
            double dValue;
            // Runs the same checks as OKExecute without applying anything. If parsing itself
            // reports a message, no error is set or cleared here, so the result reflects whatever
            // HasError already holds.
            strMessage = ValidateStringValue(out dValue);
            if (string.IsNullOrEmpty(strMessage))
            {
                double dValidateValue;
                strMessage = GetValidateMessage(dValue, out dValidateValue);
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
    }
}
