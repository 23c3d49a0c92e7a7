/*
 * Drives an up/down control for one scale value of a graph: the minimum or maximum of the
 * horizontal (frequency) or vertical axis, or the vertical step. Orientation and scale mode are
 * fixed at construction. Together they pick which value is shown and which range command a spin
 * sends to the GraphMinMaxDataObj. The displayed value is always read back through
 * ScaleViewModel.GetScaleValue, and Horz, Vert or StepY changes on the data object are relayed as
 * UpDownValue and UpDownValueText notifications. The value button opens a
 * ScaleSingleValueDlgViewModel for typing a value directly.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.A5000.PartsCtrl;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;


namespace MELDARIA.A5000.EQCtrl
{
    public class GraphScaleCtrlViewModel : UpDownValueCtrlViewModelBase
    {
        #region Constructor

        public GraphScaleCtrlViewModel(GraphMinMaxDataObj objData, Orientation nOrientationMode, ScaleMinMaxMode nScaleMode)
            :base(objData)
        {
            try
            {
                OrientationMode = nOrientationMode;
                ScaleMode = nScaleMode;
                OldValue = ScaleViewModel.GetScaleValue(objData, nOrientationMode, nScaleMode);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion ==============================

        #region Properties

        private ScaleMinMaxMode ScaleMode { get; set; }

        private GraphMinMaxDataObj GraphDataObj
        {
            get
            {
                return DataObj as GraphMinMaxDataObj;
            }
        }

        public override double UpDownValue
        {
            get
            {
                return ScaleViewModel.GetScaleValue(GraphDataObj, OrientationMode, ScaleMode);
            }
        }

        /// <summary>
        /// Horizontal values below 100 are shown as whole numbers, so 63.7 gives "64", and larger
        /// ones are formatted through EQStringHelper.GetFreqText. Vertical values are always shown
        /// as whole numbers.
        /// </summary>
        public override string UpDownValueText
        {
            get
            {
                if (OrientationMode == Orientation.Horizontal)
                {
                    if (UpDownValue < 100.0)
                    {
                        return String.Format("{0:F0}", UpDownValue);
                    }
                    else
                    {
                        return EQStringHelper.GetFreqText(UpDownValue);
                    }
                }
                else
                {
                    return String.Format("{0:F0}", UpDownValue);
                }
            }
        }

        /// <summary>
        /// The dialog is created on first read and cached. ValueBtnExecute is handed to it as its
        /// close callback.
        /// </summary>
        public override SingleValueViewModelBase ValueViewModel
        {
            get
            {
                if (_ValueViewModel == null)
                {
                    _ValueViewModel = new ScaleSingleValueDlgViewModel(GraphDataObj, OrientationMode, ScaleMode, ValueBtnExecute);
                }
                return _ValueViewModel;
            }
        }

        #endregion ==============================

        #region Events

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);

            if (e.PropertyName == "Horz" || e.PropertyName == "Vert" || e.PropertyName == "StepY")
            {
                OnPropertyChanged("UpDownValue");
                OnPropertyChanged("UpDownValueText");
            }
        }

        #endregion ==============================

        #region Event Functions

        protected override void IncValue()
        {
            SpinMinMax(true);
        }

        protected override void DecValue()
        {
            SpinMinMax(false);
        }

        /// <summary>
        /// Spinning is never disabled here in either direction, and neither is the value button.
        /// </summary>
        public override bool SpinUpCanExecute()
        {
            return true;
        }

        public override bool SpinDownCanExecute()
        {
            return true;
        }

        public override bool ValueBtnCanExecute()
        {
            return true;
        }

        #endregion ==============================

        #region Methods

        /// <summary>
        /// Maps the scale mode and direction to one X and one Y range command. The initial values
        /// are only defaults, overwritten in each branch whose command is actually sent.
        /// </summary>
        private void SpinMinMax(bool bUp)
        {
            XRangeCommand nXRangeType = XRangeCommand.DEC_FREQ_MAX;
            YRangeCommand nYRangeType = YRangeCommand.INC_TOP;
            switch (ScaleMode)
            {
                case ScaleMinMaxMode.MAX:
                    if (bUp)
                    {
                        nXRangeType = XRangeCommand.INC_FREQ_MAX;
                        nYRangeType = YRangeCommand.INC_TOP;
                    }
                    else
                    {
                        nXRangeType = XRangeCommand.DEC_FREQ_MIN;
                        nYRangeType = YRangeCommand.DEC_BOTTOM;
                    }
                    break;
                case ScaleMinMaxMode.MIN:
                    if (bUp)
                    {
                        nXRangeType = XRangeCommand.DEC_FREQ_MAX;
                        nYRangeType = YRangeCommand.DEC_TOP;
                    }
                    else
                    {
                        nXRangeType = XRangeCommand.INC_FREQ_MIN;
                        nYRangeType = YRangeCommand.INC_BOTTOM;
                    }
                    break;
                // STEP also covers any other mode value. Only a Y step command is chosen, and the
                // X command is left unused.
                case ScaleMinMaxMode.STEP:
                default:
                    if (bUp)
                    {
                        nYRangeType = YRangeCommand.INC_YSTEP;
                    }
                    else
                    {
                        nYRangeType = YRangeCommand.DEC_YSTEP;
                    }
                    break;
            }

            // For MIN and MAX, only the command matching the orientation is sent: horizontal goes
            // to FuncXRange and vertical to FuncYRange. STEP always goes to FuncYStep, whatever
            // the orientation.
            if (ScaleMode != ScaleMinMaxMode.STEP)
            {
                if (OrientationMode == Orientation.Horizontal)
                {
                    GraphDataObj.FuncXRange(nXRangeType);
                }
                else
                {
                    GraphDataObj.FuncYRange(nYRangeType);
                }
            }
            else
            {
                GraphDataObj.FuncYStep(nYRangeType);
            }

            // Only UpDownValue is raised here. The text is refreshed by the handler that reacts to
            // a Horz, Vert or StepY change on the data object.
            OnPropertyChanged("UpDownValue");
        }

        #endregion ==============================
    }
}
