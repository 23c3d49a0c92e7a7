/*
 * View manager for an FBS box. It keeps graph range data and line data for the box's channel and
 * builds the box and sub view models over them on first read. Both view models share the line-info
 * object, and only the sub view model also gets the range object. Each model is cached until the
 * base class disposes it, and ContentsViewModel is not overridden, so it stays null.
 */
using System;

using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.A5000.FBSCtrl;
using MELDARIA.WPFHelper;


namespace MELDARIA.A5000.Manager
{
    /// <summary>FBS用のマネージャークラス</summary>
    /// <remarks>
    /// FBSのModelViewとSubViewをアタッチ、分離するメソッドを持つ
    /// </remarks>
    public class FBSCtrlManager : SignalProcessingViewManagerBase
    {
        #region << Declaration >>

        private GraphMinMaxDataObj _objGraphMinMax;
        private GraphLineInfoDataObj _objGraphLineInfo;

        #endregion

        #region << Constructor >>

        /// <summary>コンストラクタ</summary>
        /// <remarks>データオブジェクトをアタッチする</remarks>
        public FBSCtrlManager(IBoxDataObjBase objData)
            : base(objData)
        {
            try
            {
                this._objGraphMinMax = new GraphMinMaxDataObj(GraphTypeMode.FBS,true);
                // objData must already carry a BoxEntity. A failure here is logged and rethrown,
                // so no manager is created.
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

        public override IBoxViewModel BoxViewModel
        {
            get
            {
                if (this._BoxViewModel == null)
                {
                    this._BoxViewModel = new FBSBoxViewModel(_objData, _objGraphLineInfo);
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
                    // The as-cast yields null when the data object is not an FBSChnlDataObj, and
                    // that null is what the sub view model receives.
                    this._SubViewModel = new FBSSubViewModel(this._objData as FBSChnlDataObj, this._objGraphMinMax, this._objGraphLineInfo);
                }
                return this._SubViewModel;
            }
        }
        #endregion

    }
}
