/*
 * Turns a contact terminal's ContactStatus into a status-bar LED with a brush, an Open/Close label
 * and a tooltip, each read live from the wrapped ContactTerminalStatusObj. Every change
 * notification from the data object makes the view re-read all three properties.
 */
namespace MELDARIA.A5000.MainWindowComponents
{
    #region Using
    using System;
    using System.Windows;
    using System.Windows.Media;
    using MELDARIA.MVVMHelper;
    using MELDARIA.WPFHelper;
    using System.ComponentModel;
    using MELDARIA.A5000.Data;
    #endregion

    /// <summary>
    /// ステータスバー LED表示VieModel
    /// </summary>
    public class ContactStatusLEDViewModel : DataViewModelBase
    {
        #region Constructor
        /// <summary>
        /// ステータスバー LED表示VieModel
        /// </summary>
        /// <param name="objData">UnitステータスObj</param>
        public ContactStatusLEDViewModel(ContactTerminalStatusObj objData)
            : base(objData)
        {
        }
        #endregion
        
        #region Count
        /// <summary>
        /// UnitステータスObj
        /// </summary>
        private ContactTerminalStatusObj DataObj
        {
            // The `as` cast yields null if the base holds some other object type, and every getter
            // below would then throw NullReferenceException.
            get { return _data as ContactTerminalStatusObj; }
        }
        #endregion

        #region Attribute
        /// <summary>
        /// LED表示用
        /// </summary>
        public Brush LEDBrush
        {
            get
            {
                // ContactStatus is an int, so the enum members are cast for comparison; any value
                // other than the two listed, including unknown codes, shows LED_Red.
                switch (this.DataObj.ContactStatus)
                {
                    case (int)SigCondition.啓開:
                        // FindResource searches the main window's resource chain, so
                        // Application.Current.MainWindow must exist and hold these keys, or the
                        // lookup throws.
                        return Application.Current.MainWindow.FindResource("Free_Gray_Stop_Brush") as Brush;
                    case (int)SigCondition.導通:
                        return Application.Current.MainWindow.FindResource("YellowGradient") as Brush;
                    default:
                        return Application.Current.MainWindow.FindResource("LED_Red") as Brush;
                }
            }
        }

        /// <summary>
        /// Text表示用
        /// </summary>
        public string ContentText
        {
            get 
            {
                // Only SigCondition.啓開 reads "Open"; SigCondition.導通 and every other value read
                // "Close".
                if (this.DataObj.ContactStatus == (int)SigCondition.啓開)
                {
                    return "Open";
                }
                return "Close";
            }
        }

        /// <summary>
        /// ToolTip用
        /// </summary>
        public string ToolTipText
        {
            get
            {
                return Data.Properties.Resources.MANUALMUTE_STATUS;
            }
        }
        #endregion
        
        #region override
        /// <summary>
        /// Dataクラス変更通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);
            // There is no filter on e.PropertyName, so every data change re-raises all three
            // properties, whichever property changed.
            OnPropertyChanged("LEDBrush");
            OnPropertyChanged("ContentText");
            OnPropertyChanged("ToolTipText");
        }
        #endregion
    }
}
