/*
 * Drives one vertical level meter of a compressor channel, for either the input or the output
 * side. It draws stacked green, yellow and red bars plus a gain-reduction bar and a threshold
 * line. The constructor looks up the channel's CompRDStatusObj from DataDynamic and listens for
 * PrePeakLevel, Reduction and PostPeakLevel changes; each change calls NotifyRefleshLevel so the
 * view re-reads every bar height. The scale spans -50 to +10 dB over MeterHeight, so every height
 * is a dB count times MeterLengthUnit, and the threshold line follows the data object's CThresh.
 */
using System;
using System.ComponentModel;
using System.Windows;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    public class CompMeterViewModel : DataViewModelBase
    {
        #region Constants

        /// <summary>
        /// Width in dB of the red zone at the top of the scale; with a maximum of 10, the red zone
        /// starts at 7.
        /// </summary>
        public const int MARGIN_METER_RED = 3;

        const int MIN_METER_LEVEL = -50;
        const int MAX_METER_LEVEL = 10;
        const int YELLOW_METER_LEVEL = -20;

        #endregion

        #region Constructers

        public CompMeterViewModel(CompDataObj objData, bool bOut, double dHeight, double dWidth)
            : base(objData)
        {
            try
            {
                StatusDataObj = DataDynamic.Instance.GetCompRDStatusObj(DataObj.ChNo);
                if (StatusDataObj != null) StatusDataObj.PropertyChanged += StatusDataObj_PropertyChanged;
                IsOutMeter = bOut;
                MeterHeight = dHeight;
                MeterWidth = dWidth;
                // Pixels per dB; for a height of 240 this is 240 / (10 + 50) = 4.
                MeterLengthUnit = MeterHeight / (MAX_METER_LEVEL + Math.Abs(MIN_METER_LEVEL));
            }
            catch (Exception objException)
            {
                LoggingHelper.ErrorLog(objException);
                throw objException;
            }
        }

        #endregion

        #region Properties

        CompDataObj DataObj { get { return _data as CompDataObj; } }

        CompRDStatusObj StatusDataObj { get; set; }

        bool IsOutMeter { get; set; }

        double MeterLengthUnit { get; set; }

        /// <summary>
        /// The output meter shows the post-peak level, while the input meter shows the pre-peak
        /// level plus Reduction.
        /// </summary>
        int Level
        {
            get
            {
                if (IsOutMeter) return StatusDataObj.PostPeakLevel;
                return StatusDataObj.PrePeakLevel + StatusDataObj.Reduction;
            }
        }

        public double MeterWidth { get; private set; }

        /// <summary>
        /// Width less 2, for example 13 for a meter 15 wide.
        /// </summary>
        public double MeterRectancleWidth { get { return MeterWidth - 2; } }

        public double MeterHeight { get; private set; }

        /// <summary>
        /// Green covers -50 up to -20 dB. At 4 px/dB, Level -30 gives 20 dB or 80 px, and any level
        /// of -20 or above gives the full 30 dB or 120 px. A level below -50 goes negative and is
        /// clamped to 0, and a box that is off shows no bar.
        /// </summary>
        public double GreenHeight
        {
            get
            {
                int nLength = 0;
                if (!DataObj.IsBoxOn) return 0;
                if (Level < YELLOW_METER_LEVEL)
                {
                    nLength = Level + Math.Abs(MIN_METER_LEVEL);
                }
                else if (Level < Math.Abs(MAX_METER_LEVEL) - MARGIN_METER_RED)
                {
                    nLength = Math.Abs(MIN_METER_LEVEL) + YELLOW_METER_LEVEL;
                }
                else
                {
                    nLength = Math.Abs(MIN_METER_LEVEL) + YELLOW_METER_LEVEL;
                }
                double dHeight = nLength * MeterLengthUnit;
                if (dHeight <= 0) dHeight = 0;
                return dHeight;
            }
        }

        /// <summary>
        /// Yellow covers -20 up to 7 dB. For example, Level 0 gives 20 dB or 80 px, levels of 7 or
        /// more give the full 27 dB or 108 px, and below -20 the bar is empty.
        /// </summary>
        public double YellowHeight
        {
            get
            {
                int nLength = 0;
                if (!DataObj.IsBoxOn) return 0;
                if (Level < YELLOW_METER_LEVEL)
                {
                    nLength = 0;
                }
                else if (Level < Math.Abs(MAX_METER_LEVEL) - MARGIN_METER_RED)
                {
                    nLength = Level - YELLOW_METER_LEVEL;
                }
                else
                {
                    nLength = Math.Abs(MAX_METER_LEVEL) - MARGIN_METER_RED - YELLOW_METER_LEVEL;
                }
                double dHeight = nLength * MeterLengthUnit;
                if (dHeight <= 0) dHeight = 0;
                return dHeight;
            }
        }

        /// <summary>
        /// Red covers 7 to 10 dB and is capped at 3 dB. For example, Level 9 gives 2 dB or 8 px,
        /// and Level 15 gives 3 dB or 12 px. Together the three bars reach at most 60 dB, which is
        /// the full MeterHeight.
        /// </summary>
        public double RedHeight
        {
            get
            {
                int nLength = 0;
                if (!DataObj.IsBoxOn) return 0;
                if (Level < YELLOW_METER_LEVEL)
                {
                    nLength = 0;
                }
                else if (Level < Math.Abs(MAX_METER_LEVEL) - MARGIN_METER_RED)
                {
                    nLength = 0;
                }
                else
                {
                    nLength = Level - (Math.Abs(MAX_METER_LEVEL) - MARGIN_METER_RED);
                    if (nLength > MARGIN_METER_RED)
                    {
                        nLength = MARGIN_METER_RED;
                    }
                }
                double dHeight = nLength * MeterLengthUnit;
                if (dHeight <= 0) dHeight = 0;
                return dHeight;
            }
        }

        public double ReductionHeight
        {
            get
            {
                //本来、重ねずに下から順番に描画したいけど、それが難しいので上から順番に。ラインが
                //下に重なる関係で、少し短めに描いておく
                if (IsOutMeter) return 0;
                // Only the magnitude of Reduction is drawn, whatever its sign.
                double dHeight = Math.Abs(StatusDataObj.Reduction) * MeterLengthUnit;

                // Trims the bar so the stack never passes MeterHeight. At 4 px/dB, green 120 +
                // yellow 108 + red 0 + reduction 20 = 248, which is 8 over 240, so 12 is returned.
                // Because the three bars sum to at most MeterHeight, the trim never makes the
                // result negative.
                double dMaxTopPos = GreenHeight + YellowHeight + RedHeight + dHeight;
                double mod = dMaxTopPos - MeterHeight;
                if (mod > 0)
                {
                    dHeight = dHeight - mod;
                }
                return dHeight;
            }
        }

        public Visibility LineVisible
        {
            get
            {
                if (IsOutMeter) return Visibility.Hidden;
                return Visibility.Visible;
            }
        }

        public double LineY
        {
            get
            {
                // Maps CThresh onto the -50 to 10 dB scale with +10 at the top, so Y = MeterHeight
                // * (10 - CThresh) / 60. For example, CThresh -20 on a meter 240 high gives 120;
                // the X arguments do not affect Y.
                return SimpleGraphViewModelBase.GetGraphPoint(0, DataObj.CThresh, MIN_METER_LEVEL, MAX_METER_LEVEL,
                                                              MIN_METER_LEVEL, MAX_METER_LEVEL,
                                                              new Rect(0, 0, MeterWidth, MeterHeight)).Y;
            }
        }

        public double LineX2
        {
            get { return MeterWidth - 1; }
        }
        #endregion

        #region Methods

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // Only a threshold change moves the line, since bar heights come from the status
                // object instead.
                if (e.PropertyName == "CThresh")
                {
                    OnPropertyChanged("LineY");
                }
            }
            catch (Exception objException)
            {
                LoggingHelper.ErrorLog(objException);
            }
        }

        public void StatusDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Other status properties are ignored, so only these three trigger a bar refresh.
                if ((e.PropertyName == "PrePeakLevel" ||
                     e.PropertyName == "Reduction" ||
                     e.PropertyName == "PostPeakLevel")) NotifyRefleshLevel();
            }
            catch (Exception objException)
            {
                LoggingHelper.ErrorLog(objException);
            }
        }

        /// <summary>
        /// Raises change notifications for every level-dependent property; the control view model
        /// also calls this whenever it reads MeterVisible while the meter is shown.
        /// </summary>
        public void NotifyRefleshLevel()
        {
            OnPropertyChanged("Level");
            OnPropertyChanged("GreenHeight");
            OnPropertyChanged("YellowHeight");
            OnPropertyChanged("RedHeight");
            OnPropertyChanged("ReductionHeight");
        }
        #endregion
    }
}
