/*
 * Backs an up/down spin control that shows and edits the frequency of one EQ point. Reads go
 * through UpDownValue and UpDownValueText, both taken live from the EQPointDataObj. Stepping calls
 * IncFreq or DecFreq on that object, and the spin buttons turn off at the frequency limits for the
 * current filter type. When the data object reports a "Freq" change, the two display properties
 * are announced again, so the control refreshes whether the change came from this control, a drag
 * on the graph or anywhere else. The view model for the value dialog is built lazily on first
 * read.
 */
using System;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.PartsCtrl;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// EQFreqCtrl用ViewModel
    /// </summary>
    public class EQFreqCtrlViewModel : UpDownValueCtrlViewModelBase
    {
        #region Cunstructors
        //***********************************
        //  Constructors
        //***********************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">EQPointDataObj</param>
        public EQFreqCtrlViewModel(EQPointDataObj objData)
            : base(objData)
        {
            // OldValue, which the base class holds, takes the frequency at construction; any
            // exception is logged and then rethrown to the caller.
            try
            {
                // 初期値を設定
                OldValue = objData.Freq;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
        #endregion

        #region Properties
        //***********************************
        //  Properties
        //***********************************
        /// <summary>
        /// EQPointDataObj
        /// </summary>
        private EQPointDataObj EQDataObj
        {
            // Casts the base class's data object; the result is null if that object is not an
            // EQPointDataObj, and only ValueBtnCanExecute checks for that.
            get { return (DataObj as EQPointDataObj); }
        }

        #region UpDownValue
        /// <summary>
        /// UpDownValue
        /// </summary>
        public override double UpDownValue
        {
            get { return (EQDataObj.Freq); }
        }

        /// <summary>
        /// UpDownValueText
        /// </summary>
        public override string UpDownValueText
        {
            // Passing false leaves out the " (Hz)" suffix; for filter kinds without a selectable
            // frequency the helper returns the blank resource string instead of a number.
            get { return (EQStringHelper.GetFreqText(EQDataObj, false)); }
        }
        #endregion

        #region ValueViewModel
        /// <summary>
        /// ValueViewModel
        /// </summary>
        public override SingleValueViewModelBase ValueViewModel
        {
            // Built once and cached, so repeated binding reads share one dialog view model tied to
            // this data object, the Freq parameter and the base class's ValueBtnExecute callback.
            get
            {
                //未作成の場合は作成する
                if (_ValueViewModel == null)
                {
                    //SingleValueの種類はFreqを指定
                    _ValueViewModel = new EQSingleValueDlgViewModel(EQDataObj, EQValueParam.Freq, ValueBtnExecute);
                }

                return (_ValueViewModel);
            }
        }
        #endregion
        #endregion

        #region Methods
        //********************************
        //  Methods
        //********************************
        #region DataModelNotify
        /// <summary>
        /// DataModelからの変更通知
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);

            // Only a frequency change affects the two displayed values; every other property name
            // is left to the base handler called above.
            if (e.PropertyName == "Freq")
            {
                OnPropertyChanged("UpDownValue");
                OnPropertyChanged("UpDownValueText");
            }
        }
        #endregion

        #region 加減算
        /// <summary>
        /// 値を加算させる
        /// </summary>
        protected override void IncValue()
        {
            // Step size and any clamping are decided by the data object's IncFreq and DecFreq, not
            // here.
            EQDataObj.IncFreq();
        }

        /// <summary>
        /// 値を減算させる
        /// </summary>
        protected override void DecValue()
        {
            EQDataObj.DecFreq();
        }

        /// <summary>
        /// SpinUpCanExecute
        /// </summary>
        /// <returns>Up可能判定</returns>
        public override bool SpinUpCanExecute()
        {
            // 各FilterのMax値
            double dMax = EQDataConst.GetMaxFreq(EQDataObj.FilterType);

            // 上限以上の場合はFalse
            if (UpDownValue >= dMax)
            {
                // The check uses >=, so reaching the limit is enough: if GetMaxFreq returns 20000
                // for the current filter type, a value of exactly 20000 already disables the up
                // button.
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// SpinDownCanExecute
        /// </summary>
        /// <returns>Down可能判定</returns>
        public override bool SpinDownCanExecute()
        {
            // 各FilterのMin値
            double dMin = EQDataConst.GetMinFreq(EQDataObj.FilterType);

            // 下限以下の場合はFalse
            if (UpDownValue <= dMin)
            {
                // Mirrors the up check: a value equal to the minimum already counts as blocked.
                return (false);
            }

            return (true);
        }
        #endregion

        #region Buttonコントロール
        /// <summary>
        /// ValueBtnCanExecute
        /// </summary>
        /// <returns>ValueBtn可能判定</returns>
        public override bool ValueBtnCanExecute()
        {
            // 編集可能、選択可能
            if ((EQDataObj != null) && (EQDataObj.IsEnableEdit) && EQDataConst.IsSelectableFreq(EQDataObj.FilterKind))
            {
                // All three must hold: a data object exists, editing is enabled, and the filter
                // kind has a selectable frequency; the spin limits above are looked up by
                // FilterType, while this test uses FilterKind.
                return (true);
            }

            // それ以外はFalse
            return (false);
        }
        #endregion
        #endregion
    }
}
