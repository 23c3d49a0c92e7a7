/*
 * Contents-pane view model for a PEQ channel. It names the view after the channel number and
 * exposes one PEQPanelCollectionViewModel over the channel data. That panel view model is created
 * on the first read of PanelViewModel and reused on every read after that.
 */
using System;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;

namespace MELDARIA.A5000.PEQCtrl
{
    /// <summary>
    /// PEQコンテンツビューモデル
    /// </summary>
    public class PEQContentsViewModel : SPViewModelBase
        , IContentsViewModel, IDisposable
    {
        #region メンバ変数
        private PEQPanelCollectionViewModel _PanelViewModel;
        #endregion

        #region コンストラクタ
        public PEQContentsViewModel(PEQChnlDataObj objData, GraphMinMaxDataObj objGraphMinMax, GraphLineInfoDataObj objGraphLineInfo)
            :base(objData)
        { 
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// コンテンツデータオブジェクト プロパティ
        /// </summary>
        public PEQChnlDataObj ChDataObj
        {
            get { return base._data as PEQChnlDataObj; }
        }

        /// <summary>
        /// ビューネーム
        /// </summary>
        public override string ViewName
        {
            get 
            {
                // For example, a channel whose ChInfo.ChNo is 3 gets the name "PEQ 3".
                return "PEQ " + this.BoxEntity.ChInfo.ChNo.ToString();
            }
        }

        /// <summary>
        /// パネルビューモデル
        /// </summary>
        public PEQPanelCollectionViewModel PanelViewModel
        {
            // Creation waits until a binding first reads the property. The instance is then
            // cached, so every later read returns the same collection view model.
            get
            {
                // nullチェック
                if (this._PanelViewModel == null)
                {
                    // パネルビューモデル生成
                    this._PanelViewModel = new PEQPanelCollectionViewModel(this.ChDataObj);
                }
                return this._PanelViewModel;
            }
        }
        #endregion
    }
}
