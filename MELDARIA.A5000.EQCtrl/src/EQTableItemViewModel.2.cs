/*
 * View model for one row of the EQ point table. Clicking a row runs ItemClickCommand, which makes
 * that row's EQ point the active one by setting IsActive on its data object, and the command is
 * enabled in every state. The row also exposes a point view model for the same data object, built
 * lazily.
 */
using System;
using System.Windows;
using System.Windows.Input;

using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// EQPointTableに使用するEQPointTableItemViewModelクラス
    /// </summary>
    public class EQTableItemViewModel : EQPointInfoViewModelBase
    {
        #region Fields
        //******************************
        //  Fields
        //******************************
        //-------------------
        //  Point
        //-------------------
        protected EQPointItemViewModel _PointItemViewModel;

        /// <summary>
        /// Created once in the constructor and returned unchanged by ItemClickCommand, so every
        /// binding sees the same instance.
        /// </summary>
        private ICommand _ItemClickCommand;
        #endregion

        #region Constructors
        //*****************************************
        //  Constructors
        //*****************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">FilterInfo</param>
        public EQTableItemViewModel(EQPointDataObj objData)
            : base(objData)
        {
            // Any exception during construction is logged and rethrown.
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
        #endregion

        #region Properties
        //*****************************
        //  Point
        //*****************************
        /// <summary>
        /// ポイントViewModel
        /// </summary>
        public EQPointItemViewModel PointItemViewModel
        {
            get
            {
                if (_PointItemViewModel == null)
                {
                    // Built on first read from the base class's EQDataObj and then cached; the
                    // field is protected, so a derived class can set it before that.
                    _PointItemViewModel = new EQPointItemViewModel(EQDataObj);
                }

                return (_PointItemViewModel);
            }
        }
        #endregion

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
            // Only sets the flag on the data object; the click parameter is not used.
            this.EQDataObj.IsActive = true;
        }
        /// <summary>
        /// ListViewItemクリックCommand可否
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool ItemClick_CanExecute(object obj)
        {
            // Always true, so the row can be clicked in every state.
            return true;
        }
        #endregion /// コマンドハンドラ。
    }
}
