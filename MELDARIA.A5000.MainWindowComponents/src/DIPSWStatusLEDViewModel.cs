/*
 * Drives one status-bar LED for a DIP switch object, where the constructor's string picks which
 * reading it shows: "HiImpStatus" or "MaintenanceSWStatus". Each getter branches on that string to
 * choose a brush, a label and a tooltip from the current DIPSWStatusObj values, and falls back to
 * transparent or empty for any other string. Change notifications are passed on only when the
 * changed property name equals the same string, so two instances over one data object, one per
 * target, update independently.
 */
namespace MELDARIA.A5000.MainWindowComponents
{
    #region Using
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media;
    using MELDARIA.A5000.Data;
    using MELDARIA.MVVMHelper;
    using MELDARIA.WPFHelper;
    #endregion

    /// <summary>
    /// ステータスバー LED表示VieModel
    /// </summary>
    public class DIPSWStatusLEDViewModel : DataViewModelBase
    {
        #region Constructor
        /// <summary>
        /// ステータスバー LED表示VieModel
        /// </summary>
        /// <param name="objData">DipSWステータスObj</param>
        /// <param name="strStatusTarget">DipSWステータス種別</param>
        public DIPSWStatusLEDViewModel(DIPSWStatusObj objData, string strStatusTarget)
            : base(objData)
		{
            // The string must match a DIPSWStatusObj property name exactly, because it is both the
            // branch key in the getters and the filter for change notifications.
            try
            {
                this.StatusTarget = strStatusTarget;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // The error is logged and then rethrown, so construction still fails.
                throw ex;
            }
        }
        #endregion
        
        #region Count
        /// <summary>
        /// UnitステータスObj
        /// </summary>
        private DIPSWStatusObj DataObj
        {
            // Null if the base holds another type, and the getters would then throw.
            get { return _data as DIPSWStatusObj; }
        }

        /// <summary>
        /// 対象
        /// </summary>
        private string StatusTarget { get; set; }
        #endregion

        #region Attribute
        /// <summary>
        /// LED表示用
        /// </summary>
        public Brush LEDBrush
        {
            get
            {
                // CompareTo returns 0 for equal strings; a null StatusTarget makes this call throw
                // NullReferenceException in every getter.
                if (StatusTarget.CompareTo("HiImpStatus") == 0)
                {
                    switch (this.DataObj.HiImpStatus)
                    {
                        case HIIMP_STATUS.LOW:
                            return Application.Current.MainWindow.FindResource("Free_Gray_Stop_Brush") as Brush;
                        // The HI state is shown green, while unlisted impedance states show red.
                        case HIIMP_STATUS.HI:
                            return Application.Current.MainWindow.FindResource("LED_Green") as Brush; 
                        default:
                            return Application.Current.MainWindow.FindResource("LED_Red") as Brush;
                    }
                }
                else if (StatusTarget.CompareTo("MaintenanceSWStatus") == 0)
                {
                    // The maintenance switch lights the other way round from the impedance LED: ON
                    // is red, while OFF and any unlisted value show gray.
                    switch (this.DataObj.MaintenanceSWStatus)
                    {
                        case SWITCH_STATUS.OFF:
                            return Application.Current.MainWindow.FindResource("Free_Gray_Stop_Brush") as Brush;
                        case SWITCH_STATUS.ON:
                            return Application.Current.MainWindow.FindResource("LED_Red") as Brush;
                        default:
                            return Application.Current.MainWindow.FindResource("Free_Gray_Stop_Brush") as Brush;
                    }
                }
                // A target string matching neither name gets a transparent brush, so the LED draws
                // nothing.
                return Brushes.Transparent;
            }
        }

        /// <summary>
        /// Text表示用
        /// </summary>
        public string ContentText
        {
            get 
            {
                if (StatusTarget.CompareTo("HiImpStatus") == 0)
                {
                    switch (this.DataObj.HiImpStatus)
                    {
                        // The LOW state is labelled "4ohm" and HI "100V,70V"; unlisted states fall
                        // through to an empty string.
                        case HIIMP_STATUS.LOW:
                            return "4ohm";
                        case HIIMP_STATUS.HI:
                            return "100V,70V";
                        default:
                            break;
                    }
                }
                else if (StatusTarget.CompareTo("MaintenanceSWStatus") == 0)
                {
                    // Unlisted maintenance states also fall through to the empty string below.
                    switch (this.DataObj.MaintenanceSWStatus)
                    {
                        case SWITCH_STATUS.OFF:
                            return "OFF";
                        case SWITCH_STATUS.ON:
                            return "ON";
                        default:
                            break;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// ToolTip用
        /// </summary>
        public string ToolTipText
        {
            get
            {
                if (StatusTarget.CompareTo("HiImpStatus") == 0)
                {
                    // The tooltip depends only on the target, not on the current state.
                    return Data.Properties.Resources.DIPSW_HIIMPEDANCE_STATUS;
                }
                else if (StatusTarget.CompareTo("MaintenanceSWStatus") == 0)
                {
                    return Data.Properties.Resources.DIPSW_MAINTENANCE_STATUS;
                }
                return string.Empty;
            }
        }
        #endregion
        
        #region override
        /// <summary>
        /// Dataクラス変更通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void  DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
 	        base.DataModel_NotifyPropertyChanged(sender, e);
            // Example: with StatusTarget "HiImpStatus", a change to MaintenanceSWStatus is
            // ignored, and only a HiImpStatus change refreshes the three bound properties; the
            // comparison is ordinal and case-sensitive.
            if (e.PropertyName == this.StatusTarget)
            {
                OnPropertyChanged("LEDBrush");
                OnPropertyChanged("ContentText");
                OnPropertyChanged("ToolTipText");
            }
        }
        #endregion
    }
}
