/*
 * Drives an up/down spinner for one end of one graph axis held in a GraphMinMaxDataObj. The
 * orientation passed to the base class picks the axis: horizontal commands name the frequency
 * range, vertical ones the top and bottom. ScaleMode picks the maximum, the minimum or the step.
 * Presses arrive through IncValue and DecValue and become a range command sent to the data object.
 * An UpDownValue notice then follows so the shown value is read again through GetScaleValue.
 */
using System;
using System.Windows.Controls;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.PartsCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    public class ScaleViewModel: UpDownCtrlViewModelBase
    {
        public ScaleViewModel(GraphMinMaxDataObj objData, Orientation nOrientationMode, ScaleMinMaxMode nScaleMode)
            : base(objData, nOrientationMode)
        {
            try
            {
                ScaleMode = nScaleMode;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Fixed at construction; it picks both which value is shown and which end of the range a
        /// press moves.
        /// </summary>
        private ScaleMinMaxMode ScaleMode { get; set; }

        private GraphMinMaxDataObj GraphDataObj
        {
            get
            {
                return _data as GraphMinMaxDataObj;
            }
        }

        // ----------------------------------
        // 現在値
        // ----------------------------------
        public override double UpDownValue
        {
            get
            {
                // No setter is overridden, so the value changes only through the spin commands; a
                // pairing that GetScaleValue does not match shows NaN.
                return GetScaleValue(GraphDataObj, OrientationMode, ScaleMode);
            }
        }

        protected override void IncValue()
        {
            SpinMinMax(true);
        }

        protected override void DecValue()
        {
            SpinMinMax(false);
        }

        /// <summary>
        /// Upボタンの状態判定処理
        /// <returns>(bool)状態判定結果</returns>
        /// </summary>
        public override bool SpinUpCanExecute()
        {
            // Both spin buttons are always enabled; range limits are left to FuncXRange and
            // FuncYRange.
            return true;
        }

        /// <summary>
        /// Downボタンの状態判定処理
        /// <returns>(bool)状態判定結果</returns>
        /// </summary>
        public override bool SpinDownCanExecute()
        {
            return true;
        }

        // ----------------------------------
        // 変更された数値を出力
        // ----------------------------------
        private void SpinMinMax(bool bUp)
        {
            // Example: a horizontal MAX control pressed up sends INC_FREQ_MAX to FuncXRange, and a
            // vertical MIN control pressed down sends DEC_BOTTOM to FuncYRange.
            XRangeCommand nXRangeCmd;
            YRangeCommand nYRangeCmd;

            // Any mode other than MAX, STEP included, spins the minimum.
            switch (ScaleMode)
            {
                case ScaleMinMaxMode.MAX:
                    nXRangeCmd = bUp == true ? XRangeCommand.INC_FREQ_MAX : XRangeCommand.DEC_FREQ_MAX;
                    nYRangeCmd = bUp == true ? YRangeCommand.INC_TOP : YRangeCommand.DEC_TOP;
                    break;
                default:
                    nXRangeCmd = bUp == true ? XRangeCommand.INC_FREQ_MIN : XRangeCommand.DEC_FREQ_MIN;
                    nYRangeCmd = bUp == true ? YRangeCommand.INC_BOTTOM : YRangeCommand.DEC_BOTTOM;
                    break;
            }

            // Only the command for the control's orientation is sent; the other one is computed
            // and discarded.
            switch (OrientationMode)
            {
                case Orientation.Horizontal:
                    GraphDataObj.FuncXRange(nXRangeCmd);
                    break;
                case Orientation.Vertical:
                    GraphDataObj.FuncYRange(nYRangeCmd);
                    break;
            }

            // Raised after the command so the binding re-reads whatever value FuncXRange or
            // FuncYRange left in the data object.
            OnPropertyChanged("UpDownValue");
        }

        public static double GetScaleValue(GraphMinMaxDataObj objData, Orientation nOrientationMode, ScaleMinMaxMode nScaleMode)
        {
            // Uses no instance state and reads only Horz, Vert and StepY of the given object,
            // which must not be null.
            switch (nOrientationMode)
            {
                case Orientation.Horizontal:
                    switch (nScaleMode)
                    {
                        case ScaleMinMaxMode.MAX: return objData.Horz.dMax;
                        case ScaleMinMaxMode.MIN: return objData.Horz.dMin;
                    }
                    break;
                case Orientation.Vertical:
                    switch (nScaleMode)
                    {
                        case ScaleMinMaxMode.MAX: return objData.Vert.dMax;
                        case ScaleMinMaxMode.MIN: return objData.Vert.dMin;
                        // STEP applies only to the vertical axis; a horizontal STEP and any
                        // unmatched combination give NaN.
                        case ScaleMinMaxMode.STEP: return objData.StepY;
                    }
                    break;
            }
            return Double.NaN;
        }
    }
}
