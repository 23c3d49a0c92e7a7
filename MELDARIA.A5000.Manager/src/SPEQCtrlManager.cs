/*
 * View manager for a matrix EQ channel. It builds graph range data and line data for the channel
 * and creates three view models over the shared data object, each on its first read. The sub view
 * and the contents view are two separate SPEQSubViewModel instances over the same data, range and
 * line objects. All three are cached until the base class disposes them.
 */
using System;

using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.A5000.SPEQCtrl;
using MELDARIA.WPFHelper;


namespace MELDARIA.A5000.Manager
{
    /// <summary>マトリクスEQ用のマネージャークラス</summary>
    /// <remarks>
    /// マトリクスEQのModelViewとSubViewをアタッチ、分離するメソッドを持つ
    /// </remarks>
    public class SPEQCtrlManager : SignalProcessingViewManagerBase
    {
        #region << Declaration >>

        private GraphMinMaxDataObj _objGraphMinMax;
        private GraphLineInfoDataObj _objGraphLineInfo;
        #endregion

        #region << Constructor >>

        /// <summary>
        /// Taking the concrete EQ data type means the as-casts in the getters do not yield null for
        /// this object. AttachDataObj in the base class accepts any box data object, and those
        /// casts then give null for another type.
        /// </summary>
        public SPEQCtrlManager(SPEQChnlDataObj objData)
            : base(objData)
        {
            try
            {
                this._objGraphMinMax = new GraphMinMaxDataObj(GraphTypeMode.SPEAKEREQ, true);
                this._objGraphLineInfo = new GraphLineInfoDataObj(objData.BoxEntity.Channel);
            }
            catch (Exception excep)
            {
                LoggingHelper.ErrorLog(excep);
                throw excep;
            }
        }

        #endregion

        #region << Property >>

        /// <summary>
        /// Only the line-info object is shared with the box view; the range object goes to the sub
        /// and contents views.
        /// </summary>
        public override IBoxViewModel BoxViewModel
        {
            get
            {
                if (this._BoxViewModel == null)
                {
                    this._BoxViewModel = new SPEQBoxViewModel(this._objData as SPEQChnlDataObj, this._objGraphLineInfo);
                }
                return this._BoxViewModel;

            }
        }

        public override ISubViewModel SubViewModel
        {
            get
            {
                if (this._SubViewModel == null)
                {
                    this._SubViewModel = new SPEQSubViewModel(this._objData as SPEQChnlDataObj, this._objGraphMinMax, this._objGraphLineInfo);
                }
                return this._SubViewModel;
            }
        }

        public override IContentsViewModel ContentsViewModel
        {
            get
            {
                if (this._ContentsViewModel == null)
                {
                    // A second instance, not the one SubViewModel returns; both are disposed
                    // separately by the base class.
                    this._ContentsViewModel = new SPEQSubViewModel(this._objData as SPEQChnlDataObj, this._objGraphMinMax, this._objGraphLineInfo); ;
                }
                return this._ContentsViewModel;
            }
        }

        #endregion

    }
}
