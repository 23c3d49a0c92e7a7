/*
 * Box-level view model for the SPEQ block: it passes the channel data to BoxViewModelBase and
 * builds an EQBoxWndViewModel from the same channel object plus the graph line info. Views reach
 * that window view model through BoxWndViewModel, and it is created once in the constructor and
 * never replaced.
 */
using System;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.SPEQCtrl
{
    /// <summary>
    /// SPEQボックスビューモデルクラス。
    /// </summary>
    public class SPEQBoxViewModel : BoxViewModelBase
    {
        #region << Constructors >>
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="objData"></param>
        public SPEQBoxViewModel(SPEQChnlDataObj objData, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData)
        {
            try
            {
                // The window view model receives the same channel object reference that was just
                // given to the base constructor, together with the graph line settings.
                _BoxWndViewModel = new MELDARIA.A5000.EQCtrl.EQBoxWndViewModel(objData , objGraphLineInfo);
            }
            catch (Exception ex)
            {
                // Construction failures are logged and then rethrown, so the caller never receives
                // a half-built view model.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }     // try-catch
        }     // costructor
        #endregion

        #region << Public Properties >>
        /// <summary>
        /// ビュー名称。
        /// </summary>
        public override string ViewName
        {
            get
            {
                return "SPEQ";
            }     // get
        }     // ViewName

        /// <summary>
        /// EQボックスウィンドウビューモデル。
        /// </summary>
        public EQBoxWndViewModel BoxWndViewModel
        {
            get
            {
                return _BoxWndViewModel;
            }     // get
        }     // BoxWndViewModel
        #endregion

        #region << Private Fields >>
        private EQBoxWndViewModel _BoxWndViewModel;
        #endregion
    }     // SPEQBoxViewModel
}     // MELDARIA.A5000.SPEQCtrl
