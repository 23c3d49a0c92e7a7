/*
 * Backs a status-bar button that asks for confirmation in a Yes/No warning box before telling the
 * view to refresh. The display properties return fixed values: empty text and tooltip, a null
 * check state and the Free_Black brush. A data change whose name equals the constructor's target
 * string raises the same four property notifications as a confirmed click.
 */
namespace MELDARIA.A5000.MainWindowComponents
{
    #region Using
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using MELDARIA.A5000.Data;
    using MELDARIA.MVVMHelper;
    using MELDARIA.WPFHelper;
    #endregion

    /// <summary>
    /// ステータスバー LED表示VieModel
    /// </summary>
    public class StatusBtnViewModel : DataViewModelBase
    {
        /// <summary>
        /// Built once, on the first read of ClickCmd.
        /// </summary>
        private ICommand _ClickCmd;

        #region Constructor
        /// <summary>
        /// ステータスバー LED表示VieModel
        /// </summary>
        /// <param name="objData">UnitステータスObj</param>
        /// <param name="strStatusTarget">name</param>
        public StatusBtnViewModel(UnitStatusObj objData, string strStatusTarget)
            : base(objData)
		{
            try
            {
                // Later compared by exact ordinal equality with the names of changed properties.
                this.StatusTarget = strStatusTarget;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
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
            // Null when the base holds another type; no getter in this class reads it.
            get { return _data as UnitStatusObj; }
        }

        /// <summary>
        /// 対象
        /// </summary>
        private string StatusTarget { get; set; }
        #endregion

        #region Attribute
                /// <summary>
        /// Text表示用
        /// </summary>
        public string ContentText
        {
            get 
            {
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
                return string.Empty;
            }
        }

        /// <summary>
        /// コマンド
        /// </summary>
        public ICommand ClickCmd
        {
            get
            {
                if (_ClickCmd == null)
                {
                    _ClickCmd = new DelegateCommand(ClickCmdExecute);
                }
                return _ClickCmd;
            }
        }

        /// <summary>
        /// 状態
        /// </summary>
        public bool? IsStatusChecked
        {
            get
            {
                // Null is the third state of a bool?, which a bound three-state toggle shows as
                // indeterminate.
                return null;
            }
        }

        /// <summary>
        /// ボタン色
        /// </summary>
        public Brush BtnBrush
        {
            get
            {
                // Looked up in the main window's resources; FindResource throws if the key is
                // absent.
                return Application.Current.MainWindow.FindResource("Free_Black") as Brush;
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

            // Example: an instance built with StatusTarget "FanStatus" reacts only when that
            // property changes.
            if (e.PropertyName == this.StatusTarget)
            {
                OnPropertyChanged("IsStatusChecked");
                OnPropertyChanged("BtnBrush");
                OnPropertyChanged("ContentText");
                OnPropertyChanged("ToolTipText");
            }
        }
        #endregion
        
        #region Command
        /// <summary>
        /// コマンド処理
        /// </summary>
        private void ClickCmdExecute()
        {
            MessageBoxResult rlt;
            string strMessage = string.Empty;
            
            // The box is modal and owned by the main window, with the product name as its caption.
            rlt = MessageBox.Show(Application.Current.MainWindow, strMessage, Data.Properties.Resources.PRODUCT_NAME, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (rlt != MessageBoxResult.Yes)
            {
                // Any answer other than Yes, including closing the box, returns focus to the main
                // window and raises nothing.
                Application.Current.MainWindow.Focus();
                return;
            }
            // Only a Yes answer reaches this point.
            OnPropertyChanged("IsStatusChecked");
            OnPropertyChanged("BtnBrush");
            OnPropertyChanged("ContentText");
            OnPropertyChanged("ToolTipText");
        }
        #endregion
    }
}
