/*
 * Backs the dialog for typing one graph scale value directly. Orientation and scale mode choose
 * the caption and the unit, Hz for horizontal and dB for vertical. They also choose the current
 * value shown as the old value and the setter on the GraphMinMaxDataObj that receives the entered
 * value. No range is shown or enforced here: every integer is accepted unchanged and passed on.
 */
using System;
using System.Windows.Controls;

using MELDARIA.A5000.PartsCtrl;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    public class ScaleSingleValueDlgViewModel : SingleValueViewModelBase
    {
        #region Constructors

        public ScaleSingleValueDlgViewModel(GraphMinMaxDataObj objData, Orientation nOrientationMode, ScaleMinMaxMode nScaleMode, Action dlgPopupClose)
            : base(objData, dlgPopupClose)
        {
            try
            {
                // Both modes are set before RefreshOldValueString and GetCaption are called,
                // because those methods read them to choose the value and caption.
                OrientationMode = nOrientationMode;
                ScaleMode = nScaleMode;
                RefreshOldValueString();
                if (OrientationMode == Orientation.Horizontal)
                {
                    UnitString = "Hz";
                }
                else
                {
                    UnitString = "dB";
                }

                ValueName = GetCaption();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion ==============================

        #region Properties

        private Orientation OrientationMode { get; set; }
        private ScaleMinMaxMode ScaleMode { get; set; }

        private GraphMinMaxDataObj GraphDataObj
        {
            get
            {
                return _data as GraphMinMaxDataObj;
            }
        }

        /// <summary>
        /// Returns an empty limit, as MinValueString does, since the validation below sets no
        /// bounds.
        /// </summary>
        public override string MaxValueString
        {
            get
            {
                return string.Empty;
            }
        }

        public override string MinValueString
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion ==============================

        #region Methods

        /// <summary>
        /// Accepts any value as it is, with an empty message, so 20000 comes back as 20000.
        /// </summary>
        protected override string GetValidateMessage(int nValue, out int nValidateValue)
        {
            nValidateValue = nValue;
            return string.Empty;
        }

        /// <summary>
        /// Horizontal STEP, or any other unlisted mode, matches no setter, and the value is
        /// dropped. On the vertical axis, STEP goes to SetYStep.
        /// </summary>
        protected override void SetValidateValue(int nValidateValue)
        {
            if (OrientationMode == Orientation.Horizontal)
            {
                switch (ScaleMode)
                {
                    case ScaleMinMaxMode.MIN:
                        GraphDataObj.SetFreqMin(nValidateValue);
                        break;
                    case ScaleMinMaxMode.MAX:
                        GraphDataObj.SetFreqMax(nValidateValue);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (ScaleMode)
                {
                    case ScaleMinMaxMode.MIN:
                        GraphDataObj.SetYMin(nValidateValue);
                        break;
                    case ScaleMinMaxMode.MAX:
                        GraphDataObj.SetYMax(nValidateValue);
                        break;
                    case ScaleMinMaxMode.STEP:
                        GraphDataObj.SetYStep(nValidateValue);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// A horizontal scale is always captioned as frequency. Vertical captions follow the graph
        /// type, and a type that is not listed leaves the caption empty.
        /// </summary>
        private string GetCaption()
        {
            string strReturn = string.Empty;
            if (OrientationMode == Orientation.Horizontal)
            {
                strReturn = Properties.Resources.IDS_FREQUENCY;
            }
            else
            {
                switch (GraphDataObj.GraphType)
                {
                    // These five graph types share the amplitude caption.
                    case GraphTypeMode.Amplitude:
                    case GraphTypeMode.IN_EQ:
                    case GraphTypeMode.FBS:
                    case GraphTypeMode.OUT_EQ:
                    case GraphTypeMode.SPEAKEREQ:
                        strReturn = Properties.Resources.IDS_AMPLITUDE;
                        break;

                    case GraphTypeMode.Phase:
                        strReturn = Properties.Resources.IDS_PHASE;
                        break;

                    case GraphTypeMode.GroupDelay:
                        strReturn = Properties.Resources.IDS_GROUPDELAY;
                        break;

                    default:
                        break;
                }
            }

            return strReturn;
        }

        /// <summary>
        /// Shows the current min, max or step as the old value, formatted with ToString in the
        /// current culture. For example, a Vert.dMax of 12.5 gives "12.5" where the period is the
        /// decimal separator. Horizontal STEP has no source, so the string stays empty.
        /// </summary>
        public override void RefreshOldValueString()
        {
            string strReturn = string.Empty;

            if (OrientationMode == Orientation.Horizontal)
            {
                switch (ScaleMode)
                {
                    case ScaleMinMaxMode.MIN:
                        strReturn = GraphDataObj.Horz.dMin.ToString();
                        break;
                    case ScaleMinMaxMode.MAX:
                        strReturn = GraphDataObj.Horz.dMax.ToString();
                        break;
                    default:
                        break;
                }
            }

            else
            {
                switch (ScaleMode)
                {
                    case ScaleMinMaxMode.MIN:
                        strReturn = GraphDataObj.Vert.dMin.ToString();
                        break;
                    case ScaleMinMaxMode.MAX:
                        strReturn = GraphDataObj.Vert.dMax.ToString();
                        break;
                    case ScaleMinMaxMode.STEP:
                        strReturn = GraphDataObj.StepY.ToString();
                        break;
                    default:
                        break;
                }
            }

            SingleValueString = strReturn;
        }

        #endregion ==============================
    }
}
