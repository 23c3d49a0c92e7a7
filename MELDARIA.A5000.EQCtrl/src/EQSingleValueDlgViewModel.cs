/*
 * Drives a dialog that edits one value of an EQ point, its frequency or its gain, chosen by the
 * EQValueParam given to the constructor. Limits and validation come from EQDataConst and
 * EQPointDataObj helpers keyed on the point's filter type, and the gain maximum and gain
 * validation also use the box number. OK parses the text, validates it, writes the resulting value
 * straight to the data object and closes the dialog. CanOKExecute runs the same two checks to set
 * or clear the error on SingleValueString and enables OK only while no error remains. For any
 * other EQValueParam, the limits and messages are empty and nothing is written.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper; //LoggingHelper
using MELDARIA.A5000.Data; //ParamDataObjBase
using MELDARIA.A5000.PartsCtrl; //ファクトリ,ダイアログ表示

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// E.Q.単一の値
    /// </summary>
    public class EQSingleValueDlgViewModel : MELDARIA.A5000.PartsCtrl.SingleValueViewModelBase
    {
        /// <summary>
        /// 数値表示入力パラメータ
        /// </summary>
        public EQValueParam ValueParam { get; private set; }

        /// <summary>
        /// Filterのモデル
        /// </summary>
        private MELDARIA.A5000.Data.EQPointDataObj DataObj
        {
            get { return this._data as MELDARIA.A5000.Data.EQPointDataObj; }
        }

        #region 数値表示入力。
        /// <summary>
        /// 最大値文字列
        /// </summary>
        public override string MaxValueString
        {
            get
            {
                // Frequency limits depend only on the filter type; the gain maximum also depends
                // on BoxNo, while the gain minimum uses the filter type alone.
                switch(this.ValueParam) 
                {
                    case EQValueParam.Freq://周波数
                        return MELDARIA.A5000.Data.EQDataConst.GetMaxFreq(this.DataObj.FilterType).ToString();
                    case EQValueParam.Gain://ゲイン
                        return MELDARIA.A5000.Data.EQDataConst.GetMaxGain(this.DataObj.FilterType, this.DataObj.BoxNo).ToString();
                    default:
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// 最小値文字列
        /// </summary>
        public override string MinValueString
        {
            get
            {
                switch(this.ValueParam) 
                {
                    case EQValueParam.Freq://周波数
                        return MELDARIA.A5000.Data.EQDataConst.GetMinFreq(this.DataObj.FilterType).ToString();
                    case EQValueParam.Gain://ゲイン
                        return MELDARIA.A5000.Data.EQDataConst.GetMinGain(this.DataObj.FilterType).ToString();
                    default:
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// 入力値が有効かを返します。
        /// 無効な場合は入力値を有効値に変更為ます。
        /// </summary>
        /// <param name="dValue"></param>
        /// <param name="dValidateValue"></param>
        /// <returns></returns>
        protected override string GetValidateMessage(double dValue, out double dValidateValue)
        {
            // The callers treat an empty message as success; the value returned through
            // dValidateValue is the one that is written back.
            switch(this.ValueParam)
            {
                case EQValueParam.Freq://周波数
                    return MELDARIA.A5000.Data.EQPointDataObj.ValidateFreqValue(this.DataObj.FilterType, dValue, out dValidateValue);
                case EQValueParam.Gain://ゲイン
                    return MELDARIA.A5000.Data.EQPointDataObj.ValidateGainValue(this.DataObj.FilterType, dValue, out dValidateValue, DataObj.BoxNo);
                default:
                    // An unknown parameter reports no error and a value of 0, and SetValidateValue
                    // ignores that value.
                    dValidateValue = 0;
                    return string.Empty;
            }
        }

        /// <summary>
        /// Filterの数値表示入力パラメータを変更。
        /// </summary>
        /// <param name="dValidateValue"></param>
        protected override void SetValidateValue(double dValidateValue)
        {
            // Writes the chosen field of the point object; for any other parameter the data is
            // left untouched.
            switch(this.ValueParam)
            {
                case EQValueParam.Freq://周波数
                    this.DataObj.Freq = dValidateValue;
                    break;
                case EQValueParam.Gain://ゲイン
                    this.DataObj.Gain = dValidateValue;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// OK押下時に呼び出されます。
        /// </summary>
        protected override void OKExecute()
        {
            double dValue;
            // 現在表示されている値の正当性を呼び強制的に数値へ変更為ます
            string sMessage = this.ValidateStringValue(out dValue);
            // 戻り値が空だったら数値に変更為ます
            if (string.IsNullOrEmpty(sMessage))
            {
                double dValidateValue;
                // 取得出来た数値を正当な数値に
                sMessage = this.GetValidateMessage(dValue, out dValidateValue);
                // The error set or cleared here is only reported; it does not stop the write or
                // the close that follow.
                if (string.IsNullOrEmpty(sMessage))
                {// 空だったらValidate成功なのでエラーをクリア
                    this.ClearError("SingleValueString");
                }
                else
                {// 空じゃなかったら理由をエラーに設定
                    this.SetError("SingleValueString", sMessage);
                }
                // 正当な値をDataObjに変更する
                this.SetValidateValue(dValidateValue);
            }
            // ダイアログをcloseする
            if (this._dlgPopupClose != null)
                this._dlgPopupClose();
        }
        /// <summary>
        /// CanExecuteを問い合わせる仮想関数
        /// </summary>
        /// <returns></returns>
        protected override bool CanOKExecute()
        {
            // 現在表示されている値の正当性を呼び強制的に数値へ変更為ます
            string sMessage = string.Empty;
            double dValue;
            // Runs each time the command is queried again, so the error follows the text as it is
            // typed; when parsing fails, the range check is skipped.
            sMessage = this.ValidateStringValue(out dValue);
            // 戻り値が空だったら数値に変更為ます
            if (string.IsNullOrEmpty(sMessage))
            {
                double dValidateValue;
                // 取得出来た数値を正当な数値に
                sMessage = this.GetValidateMessage(dValue, out dValidateValue);
                if (string.IsNullOrEmpty(sMessage))
                {// 空だったらValidate成功なのでエラーをクリア
                    this.ClearError("SingleValueString");
                }
                else
                {// 空じゃなかったら理由をエラーに設定
                    this.SetError("SingleValueString", sMessage);
                }
            }
            // OK押下可否フラグを返す
            return !this.HasError;
        }

        /// <summary>
        /// 古い値に数値表示入力値を戻す
        /// </summary>
        public override void RefreshOldValueString()
        {
            // Shows the stored value using default double formatting; the constructor calls this
            // to fill the text box.
            switch(this.ValueParam)
            {
                case EQValueParam.Freq://周波数
                    this.SingleValueString = this.DataObj.Freq.ToString();
                    break;
                case EQValueParam.Gain://ゲイン
                    this.SingleValueString = this.DataObj.Gain.ToString();
                    break;
                default:
                    break;
            }
        }
        #endregion /// 数値表示入力。

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="objData">EQポイントのモデル</param>
        /// <param name="param">数値表示入力パラメータ</param>
        /// <param name="dlgPopupClose"></param>
        public EQSingleValueDlgViewModel(MELDARIA.A5000.Data.EQPointDataObj objData, EQValueParam param, Action dlgPopupClose)
            : base(objData, dlgPopupClose)
        {
            try
            {
                //表示パラメータ。
                this.ValueParam = param;
                // Must come after the ValueParam assignment, because RefreshOldValueString
                // switches on it.
                this.RefreshOldValueString();

                //ユニットパラメータ。
                switch (this.ValueParam)
                {
                    case EQValueParam.Freq://周波数
                        this.ValueName = "Freq";
                        this.UnitString = "Hz";
                        break;
                    case EQValueParam.Gain://ゲイン
                        this.ValueName = "Gain";
                        this.UnitString = "dB";
                        break;
                    // Any other parameter leaves ValueName and UnitString unset.
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
    }
    //EOF
}
