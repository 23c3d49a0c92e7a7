/*
 * EQ control view model used for channels that are not output channels. On top of the base EQ
 * control, it provides a panel collection over the channel data, created on first use.
 */
using System.Windows;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.PEQCtrl
{
    public class PEQCtrlViewModel : EQCtrlViewModel
    {
        #region メンバ変数
        private PEQPanelCollectionViewModel _PanelViewModel;
        #endregion

        #region コンストラクタ
        public PEQCtrlViewModel(GraphMinMaxDataObj objData, PEQChnlDataObj objEQChnl, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData, objEQChnl, objGraphLineInfo)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// パネルビューモデルプロパティ
        /// </summary>
        public PEQPanelCollectionViewModel PanelViewModel
        {
            // The channel data is cast to PEQChnlDataObj before the panel collection is built on
            // the first read. The instance is then cached for later reads.
            get
            {
                // nullチェック
                if (this._PanelViewModel == null)
                {
                    // パネルビューモデル生成
                    this._PanelViewModel = new PEQPanelCollectionViewModel(this.ChDataObj as PEQChnlDataObj);
                }
                return this._PanelViewModel;
            }
        }
        #endregion
    }
}
