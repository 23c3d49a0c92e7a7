/*
 * Holds the list of box-label view models that one label module shows, so the module view can bind
 * to it through BoxLabelViewModels; the list reference is stored as passed, not copied, and may be
 * null.
 */
using System;
using System.Collections.Generic;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// BoxLabelModuleViewクラス用ViewModelクラス
    /// </summary>
    public class BoxLabelModuleViewModel
    {
        #region メンバフィールド

        private IList<BoxLabelViewModel> _lstBoxViewModels = null;
        #endregion メンバフィールド

        /// <summary>
        /// BoxLabelModuleViewクラス用ViewModelコンストラクタ
        /// </summary>
        /// <param name="lstBoxViewModels">Box名情報を含むViewModelのリスト情報</param>
        public BoxLabelModuleViewModel(IList<BoxLabelViewModel> lstBoxViewModels)
        {
            try
            {
                _lstBoxViewModels = lstBoxViewModels;
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                // The failure is logged and then rethrown, so the caller still sees the exception.
                LoggingHelper.ErrorLog(ex);
                throw;
            }
        }
        #region プロパティ
        /// <summary>
        /// Box名情報を含むViewModelのリストプロパティ
        /// </summary>
        public IList<BoxLabelViewModel> BoxLabelViewModels { get { return _lstBoxViewModels; } }
        #endregion プロパティ
    }
}
