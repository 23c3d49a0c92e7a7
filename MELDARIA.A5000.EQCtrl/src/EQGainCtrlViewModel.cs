/*
 * Drives the up/down spinner and the value dialog for the gain of one EQ point. Reads go straight
 * to EQPointDataObj.Gain and steps go through its IncGain and DecGain. A Gain change on the data
 * object is re-raised as UpDownValue and UpDownValueText so the spinner refreshes. The spin
 * buttons are disabled at the gain limits from EQDataConst, and the dialog view model is created
 * on first use.
 */
using System;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.PartsCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    public class EQGainCtrlViewModel : UpDownValueCtrlViewModelBase
    {
        // ----------------------------------
        // コンストラクタ
        // ----------------------------------
        public EQGainCtrlViewModel(EQPointDataObj objData)
            : base(objData)
        {
            try
            {
                // The gain at construction is kept in the inherited OldValue.
                OldValue = objData.Gain;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        private EQPointDataObj EQDataObj
        {
            get
            {
                return DataObj as EQPointDataObj;
            }
        }
        // ----------------------------------
        // パブリック関数
        // ----------------------------------        
        public override double UpDownValue
        {
            get { return EQDataObj.Gain; }
        }

        public override string UpDownValueText
        {
            get{ return  EQStringHelper.GetGainText(EQDataObj,false);}
        }

        // ----------------------------------
        // ViewModel
        // ----------------------------------
        public override SingleValueViewModelBase ValueViewModel
        {
            get
            {
                // The dialog view model is created on the first read and cached, so every later
                // read returns the same instance bound to this point's gain.
                if (_ValueViewModel == null)
                {
                    _ValueViewModel =
                        new EQSingleValueDlgViewModel(
                            EQDataObj,
                            EQValueParam.Gain,
                            ValueBtnExecute);
                }
                return _ValueViewModel;
            }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);

            if (e.PropertyName == "Gain")
            {
                // Both the number and its text are derived from Gain, so both must be re-raised
                // for the spinner to show the new value.
                OnPropertyChanged("UpDownValue");
                OnPropertyChanged("UpDownValueText");
            }
        }

        protected override void IncValue()
        {
            EQDataObj.IncGain();
        }

        protected override void DecValue()
        {
            EQDataObj.DecGain();
        }

        /// <summary>
        /// Upボタンの状態判定処理
        /// <returns>(bool)状態判定結果</returns>
        /// </summary>
        public override bool SpinUpCanExecute()
        {
            double dMax = EQDataConst.GetMaxGain(EQDataObj.FilterType, EQDataObj.BoxNo);
            // The maximum depends on both the filter type and the box number; at or above it the
            // up button is disabled, e.g. with a maximum of 15.0 a gain of 15.0 gives false.
            if (UpDownValue >= dMax)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Downボタンの状態判定処理
        /// <returns>(bool)状態判定結果</returns>
        /// </summary>
        public override bool SpinDownCanExecute()
        {
            // The minimum depends only on the filter type; at or below it the down button is
            // disabled, e.g. with a minimum of -15.0 a gain of -15.0 gives false.
            double dMin = EQDataConst.GetMinGain(EQDataObj.FilterType);
            if (UpDownValue <= dMin)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 数値ボタン押下時の処理
        /// </summary>
        public override bool ValueBtnCanExecute()
        {
            // SPが保護、Gain変更不可、または、フォーカスがなかったら、ボタン無効           
            if (EQDataObj != null
            && EQDataObj.IsEnableEdit
            && EQDataConst.IsSelectableGain(EQDataObj.FilterKind))
            {
                // All three checks must pass. The dialog button depends on edit permission and on
                // FilterKind, while the spin buttons above depend only on the gain limits.
                return true;
            }
            return false;
        }
    }
}
