/*
 * Speaker EQ sub view model. It wraps a SPEQ channel data object, builds the SPEQCtrlViewModel
 * that carries the EQ graph and import/export view models, and exposes its base BoxEntity through
 * ISubViewModel.
 */
using System;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.SPEQCtrl
{
    /// <summary>
    /// SpeakerEQサブビューモデルクラス。
    /// </summary>
    public class SPEQSubViewModel : SPViewModelBase, ISubViewModel
    {
        #region << Constructors >>
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="objData"></param>
        public SPEQSubViewModel(SPEQChnlDataObj objData, GraphMinMaxDataObj objGraphMinMax, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData)
        {
            try
            {
                // The control view model is built first, from the channel held by the base cast
                // with 'as', and only then is the active point set.
                _EQCtrlViewModel = new SPEQCtrlViewModel(objGraphMinMax, _data as SPEQChnlDataObj, objGraphLineInfo);
                // Makes point index 0 active on each construction, so a new sub view always starts
                // from the first point.
                objData.ChangeActivePoint( 0 );
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown, so no partly built sub view model is returned
                // to the caller.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }     // try-catch
        }     // SPEQSubViewModel
        #endregion

        #region << Public Properties >>
        /// <summary>
        /// ビュー名称。
        /// </summary>
        public override string ViewName
        {
            get { return "SPEAKER EQ"; }
        }     // ViewName
        /// <summary>
        /// EQコントロールビューモデルクラス。
        /// </summary>
        public SPEQCtrlViewModel EQCtrlViewModel
        {
            get
            {
                return _EQCtrlViewModel;
            }     // get
        }     // EQCtrlViewModel

        // インターフェース実装 ISubViewModel
        BoxEntity ISubViewModel.BoxEntity
        {
            // This explicit implementation forwards to the base BoxEntity, so code that holds only
            // the ISubViewModel interface can reach it.
            get { return this.BoxEntity; }
        }     // ISubViewModel.BoxEntity
        #endregion

        #region << Private Fields >>
        private SPEQCtrlViewModel _EQCtrlViewModel;
        #endregion
    }   // SPEQSubViewModel
}     // MELDARIA.A5000.SPEQCtrl
