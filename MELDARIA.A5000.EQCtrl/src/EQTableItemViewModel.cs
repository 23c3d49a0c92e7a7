/*
 * Adds a click command to a list row for an EQ point: running it marks the row's point data
 * active, and it can always run. EQTableViewModel separately listens for the channel's
 * active-point event to select the matching row.
 */
using System;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data; //EQPointDataObj
using System.Windows; //Visibility
using System.ComponentModel; //PropertyChangedEventArgs
using System.Windows.Media; //Brush
using MELDARIA.A5000.PartsCtrl;
using System.Windows.Input;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// リストの各行-用モデル
    /// </summary>
    public class EQTableItemViewModel : EQPointItemViewModel
    {
        /// <summary>
        /// Created once in the constructor and returned by ItemClickCommand, so every binding
        /// receives the same instance.
        /// </summary>
        private ICommand _ItemClickCommand;

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="objData"></param>
        public EQTableItemViewModel(MELDARIA.A5000.Data.EQPointDataObj objData)
            : base(objData)
        {
            try
            {
                //共通コマンド初期化。
                this._ItemClickCommand = new DelegateCommand(this.ItemClick_Execute, this.ItemClick_CanExecute);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region コマンド。
        /// <summary>
        /// ItemClickコマンド
        /// </summary>
        public ICommand ItemClickCommand
        {
            get { return this._ItemClickCommand; }
        }
        #endregion /// コマンド。
        #region コマンドハンドラ。
        /// <summary>
        /// ListViewItemクリックCommand
        /// </summary>
        /// <param name="obj"></param>
        private void ItemClick_Execute(object obj)
        {
            // Only sets the flag to true, and clicking a row that is already active sets it again.
            this.EQDataObj.IsActive = true;
        }
        /// <summary>
        /// ListViewItemクリックCommand可否
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool ItemClick_CanExecute(object obj)
        {
            return true;
        }
        #endregion /// コマンドハンドラ。
    }
    //EOF
}
