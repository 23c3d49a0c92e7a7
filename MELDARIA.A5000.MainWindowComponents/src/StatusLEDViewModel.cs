/*
 * Drives one status-bar LED for a unit status object, where the constructor's string picks either
 * the connection state ("ConnectStatus") or the fan state ("FanStatus"). Each getter branches on
 * that string to produce a brush, a label from the enum's ToStringExt and a localized tooltip,
 * falling back to transparent or empty for any other string. Only change notifications whose
 * property name equals the target string refresh the bindings, so several instances over one unit
 * object each follow their own property.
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
    public class StatusLEDViewModel : DataViewModelBase
    {
        #region Constructor
        /// <summary>
        /// ステータスバー LED表示VieModel
        /// </summary>
        /// <param name="objData">UnitステータスObj</param>
        /// <param name="strStatusTarget">name</param>
        public StatusLEDViewModel(UnitStatusObj objData, string strStatusTarget)
            : base(objData)
		{
            try
            {
                // Must be non-null, because every getter calls CompareTo on it, and must be one of
                // the two names above for the LED to show anything.
                this.StatusTarget = strStatusTarget;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // The error is logged and then rethrown, so construction fails.
                throw ex;
            }
        }
        #endregion
        
        #region Count
        /// <summary>
        /// UnitステータスObj
        /// </summary>
        private UnitStatusObj DataObj
        {
            // Null if the base holds another type, and the getters would then throw.
            get { return _data as UnitStatusObj; }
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
                // CompareTo is a culture-sensitive comparison that returns 0 on a match, while the
                // notification filter below uses ordinal ==.
                if (this.StatusTarget.CompareTo("ConnectStatus") == 0)
                {
                    switch (this.DataObj.ConnectStatus)
                    {
                        case ConnectState.Offline:
                            return Application.Current.MainWindow.FindResource("Free_Gray_Stop_Brush") as Brush;
                        case ConnectState.Online:
                            return Application.Current.MainWindow.FindResource("LED_Green") as Brush; 
                        // Any connection state other than Offline or Online shows red.
                        default:
                            return Application.Current.MainWindow.FindResource("LED_Red") as Brush;
                    }
                }
                else if (this.StatusTarget.CompareTo("FanStatus") == 0)
                {
                    switch (this.DataObj.FanStatus)
                    {
                        case FanState.Normal:
                            return Application.Current.MainWindow.FindResource("LED_Green") as Brush;
                        case FanState.Error:
                            return Application.Current.MainWindow.FindResource("LED_Red") as Brush;
                        // Fan states other than Normal and Error show gray, unlike the connection
                        // case where unknown states show red.
                        default:
                            return Application.Current.MainWindow.FindResource("Free_Gray_Stop_Brush") as Brush;
                    }
                }
                // Reached for unknown target strings, and the LED then draws nothing.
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
                if (this.StatusTarget.CompareTo("ConnectStatus") == 0)
                {
                    // The label is built from the current enum value, so it changes together with
                    // the brush.
                    return this.DataObj.ConnectStatus.ToStringExt();
                }
                else if (this.StatusTarget.CompareTo("FanStatus") == 0)
                {
                    return this.DataObj.FanStatus.ToStringExt();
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
                if (this.StatusTarget.CompareTo("ConnectStatus") == 0)
                {
                    // The tooltip names only the target and does not vary with the state.
                    return Data.Properties.Resources.UNITSTATUS_Connect;
                }
                else if (this.StatusTarget.CompareTo("FanStatus") == 0)
                {
                    return Data.Properties.Resources.UNITSTATUS_Fan;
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
            // Example: an instance built with "ConnectStatus" ignores a FanStatus change on the
            // same object.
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
