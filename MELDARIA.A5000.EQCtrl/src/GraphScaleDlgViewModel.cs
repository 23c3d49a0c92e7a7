/*
 * Backs the graph scale dialog: it labels the Y axis by graph type, hands out five spin controls
 * over one GraphMinMaxDataObj, and restores the ranges on cancel. The constructor snapshots Horz,
 * Vert and StepY. Each spin control then changes the data object directly as the user spins or
 * types, so edits take effect while the dialog is open. ScaleCancelExecute writes the snapshot
 * back, and the spin controls pick this up through the data object's Horz, Vert and StepY
 * notifications.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.PartsCtrl;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
using System.Windows.Controls;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// Scale settings dialog. It snapshots the axis ranges and step on open so that Cancel can put
    /// them back.
    /// </summary>
    public class GraphScaleDlgViewModel : DataViewModelBase
    {
        #region Constructor
        /// <summary>
        /// objData must not be null; reading its ranges throws otherwise, and the exception is
        /// logged and rethrown.
        /// </summary>
        public GraphScaleDlgViewModel(GraphMinMaxDataObj objData)
            : base(objData)
        {
            try
            {
                // Range is stored as is; the restore is valid only if assigning Horz/Vert replaces
                // the value instead of editing a shared instance.
                _horzOld = objData.Horz;
                _vertOld = objData.Vert;
                // StepY is a double, so this snapshot is a copy by value.
                _dStepYOld = objData.StepY;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion Constructor ----------

        #region Properties
        /// <summary>
        /// Null when the base data is another type, and every getter below that uses it would then
        /// throw.
        /// </summary>
        private GraphMinMaxDataObj DataObj
        {
            get
            {
                return _data as GraphMinMaxDataObj;
            }
        }

        /// <summary>
        /// Only amplitude, phase and group delay have a unit header; the other graph types show
        /// nothing.
        /// </summary>
        public string GrpYHeader
        {
            get
            {
                // GraphType is read on each get, but this class raises no change notification for
                // GrpYHeader.
                switch (DataObj.GraphType)
                {
                    case GraphTypeMode.Amplitude:
                        // For example, the amplitude type yields the localized name followed by "
                        // (dB)".
                        return string.Format("{0} (dB)", Properties.Resources.IDS_AMPLITUDE);
                    case GraphTypeMode.Phase:
                        return string.Format("{0} (deg.)", Properties.Resources.IDS_PHASE);
                    case GraphTypeMode.GroupDelay:
                        return string.Format("{0} (ms)", Properties.Resources.IDS_GROUPDELAY);
                    default:
                        return string.Empty;
                }
            }
        }

        #region XMax
        /// <summary>
        /// Null until XMaxScaleViewModel is first read.
        /// </summary>
        private GraphScaleCtrlViewModel _XMaxScaleViewModel;
        /// <summary>
        /// Each spin view model is created on first access and then reused, so each one has a
        /// single subscription to the data object.
        /// </summary>
        public GraphScaleCtrlViewModel XMaxScaleViewModel
        {
            get
            {
                if (_XMaxScaleViewModel == null)
                {
                    // Horizontal MAX: spin up sends INC_FREQ_MAX and spin down sends DEC_FREQ_MIN
                    // to FuncXRange.
                    _XMaxScaleViewModel = new GraphScaleCtrlViewModel(DataObj, Orientation.Horizontal, ScaleMinMaxMode.MAX);
                }
                return _XMaxScaleViewModel;
            }
        }
        #endregion ----------

        #region XMin
        private GraphScaleCtrlViewModel _XMinScaleViewModel;
        public GraphScaleCtrlViewModel XMinScaleViewModel
        {
            get
            {
                if (_XMinScaleViewModel == null)
                {
                    // Horizontal MIN: spin up sends DEC_FREQ_MAX and spin down sends INC_FREQ_MIN.
                    _XMinScaleViewModel = new GraphScaleCtrlViewModel(DataObj, Orientation.Horizontal, ScaleMinMaxMode.MIN);

                }
                return _XMinScaleViewModel;
            }
        }
        #endregion ----------

        #region YMax
        private GraphScaleCtrlViewModel _YMaxScaleViewModel;
        public GraphScaleCtrlViewModel YMaxScaleViewModel
        {
            get
            {
                if (_YMaxScaleViewModel == null)
                {
                    // Vertical MAX: spin up sends INC_TOP and spin down sends DEC_BOTTOM to
                    // FuncYRange.
                    _YMaxScaleViewModel = new GraphScaleCtrlViewModel(DataObj, Orientation.Vertical, ScaleMinMaxMode.MAX);
                }
                return _YMaxScaleViewModel;
            }
        }
        #endregion ==============================

        #region YMin
        private GraphScaleCtrlViewModel _YMinScaleViewModel;
        public GraphScaleCtrlViewModel YMinScaleViewModel
        {
            get
            {
                if (_YMinScaleViewModel == null)
                {
                    // Vertical MIN: spin up sends DEC_TOP and spin down sends INC_BOTTOM.
                    _YMinScaleViewModel = new GraphScaleCtrlViewModel(DataObj, Orientation.Vertical, ScaleMinMaxMode.MIN);
                }
                return _YMinScaleViewModel;
            }
        }
        #endregion ==============================

        #region YStep
        private GraphScaleCtrlViewModel _YStepScaleViewModel;
        public GraphScaleCtrlViewModel YStepScaleViewModel
        {
            get
            {
                if (_YStepScaleViewModel == null)
                {
                    // STEP goes to FuncYStep whatever the orientation; Vertical makes its text a
                    // whole number and makes its typed-value dialog show dB.
                    _YStepScaleViewModel = new GraphScaleCtrlViewModel(DataObj, Orientation.Vertical, ScaleMinMaxMode.STEP);
                }
                return _YStepScaleViewModel;
            }
        }
        #endregion ==============================

        #region Resource String

        public string DlgTitleString
        {
            get
            {
                return Properties.Resources.EQ_SCALE_TITLE;
            }
        }

        public string FreqString
        {
            get
            {
                return Properties.Resources.IDS_FREQUENCY_HZ;
            }
        }

        public string GainString
        {
            get
            {
                return Properties.Resources.EQ_SCALE_AMPLITUDE;
            }
        }

        public string OKString
        {
            get
            {
                // The OK and Cancel labels come from the Data assembly's resources, and the other
                // strings from this assembly's.
                return MELDARIA.A5000.Data.Properties.Resources.DIALOG_OK;
            }
        }

        public string CancelString
        {
            get
            {
                return MELDARIA.A5000.Data.Properties.Resources.DIALOG_CANCEL;
            }
        }

        /// <summary>
        /// Set once in the constructor and never refreshed, so Cancel returns to the values at
        /// opening even after several edits.
        /// </summary>
        private Range _horzOld;
        private Range _vertOld;
        private double _dStepYOld;


        #endregion ==============================

        #endregion ----------

        #region Event Functions

        public void ScaleCancelExecute()
        {
            // Restores all three values, each raising its own change notification; spin controls
            // refresh on each one.
            DataObj.Vert = _vertOld;
            DataObj.Horz = _horzOld;
            DataObj.StepY = _dStepYOld;
        }

        #endregion ----------


    }
}
