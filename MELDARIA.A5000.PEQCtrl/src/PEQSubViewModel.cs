/*
 * Sub-pane view model for a PEQ channel that chooses its EQ control view model by channel kind.
 * Output channels get an OutEQCtrlViewModel and all other channels get a PEQCtrlViewModel. Both
 * receive the graph range, the channel data and the graph line info. After creating the control,
 * the constructor makes the channel's first point the active one. The view name also depends on
 * the channel kind, and BoxEntity is exposed explicitly through ISubViewModel.
 */
using System;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;

namespace MELDARIA.A5000.PEQCtrl
{
    public class PEQSubViewModel : SPViewModelBase
        , ISubViewModel, IDisposable
    {
        #region メンバ変数
        private EQCtrlViewModel _EQCtrlViewModel;
        #endregion

        #region コンストラクタ
        public PEQSubViewModel(PEQChnlDataObj objData, GraphMinMaxDataObj objGraphMinMax, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData)
        {
            // ChKind comes from the base class, which the base constructor has already set up with
            // objData before this choice is made. ChangeActivePoint(0) selects the first point.
            // Any failure is logged and rethrown.
            try
            {
                // 出力CHか
                if (this.ChKind == ChKind.Output)
                {
                    // 出力EQコントロールビューモデル生成
                    this._EQCtrlViewModel = new OutEQCtrlViewModel(objGraphMinMax, this._data as PEQChnlDataObj, objGraphLineInfo);
                }
                else
                {
                    // PEQCtrlViewModel初期化
                    this._EQCtrlViewModel = new PEQCtrlViewModel(objGraphMinMax, this._data as PEQChnlDataObj, objGraphLineInfo);
                }
                // PEQ CHのアクティブ帯を先頭ポイントに変更
                objData.ChangeActivePoint(0);
            }
            catch (Exception ex)
            {
                // エラーログ
                LoggingHelper.ErrorLog(ex);
                // 上位に伝搬
                throw ex;
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// ビューネーム
        /// </summary>
        public override string ViewName
        {
            // Output channels get a fixed name without a channel number. For any other channel the
            // number is appended, so ChNo 2 gives "INPUT EQ 2".
            get 
            {
                // 出力CH
                if (this.ChKind == ChKind.Output)
                {
                    return "OUTPUT EQ";
                }
                // 入力CH
                else
                {
                    return "INPUT EQ " + this.BoxEntity.ChInfo.ChNo.ToString();
                }
            }
        }

        /// <summary>
        /// EQコントロールビューモデル
        /// </summary>
        public EQCtrlViewModel EQCtrlViewModel
        {
            get { return this._EQCtrlViewModel; }
        }

        /// <summary>
        /// ボックスエンティティ プロパティ
        /// </summary>
        /// <remarks>ボックスエンティティ プロパティ</remarks>
        BoxEntity ISubViewModel.BoxEntity
        {
            // The explicit interface implementation returns the inherited BoxEntity, so callers
            // using ISubViewModel get the same entity as callers using the class.
            get { return base.BoxEntity; }
        }
        #endregion
    }
}
