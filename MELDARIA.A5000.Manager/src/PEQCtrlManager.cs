/*
 * Manages the view models for a PEQ channel. The constructor chooses a graph mode from the box
 * type: OUT_FILTER gives OUT_EQ without vertical grid lines, and every other type gives IN_EQ with
 * them. It then builds min/max graph data and line information for the box's channel. Each of the
 * three view model properties creates its object on first read and returns the same cached
 * instance after that. The sub and contents view models share the same min/max and line-info
 * objects, and the box view model shares only the line info.
 */
using System;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// The cached fields _BoxViewModel, _SubViewModel and _ContentsViewModel, and the channel data
    /// _objData, are inherited from the base class.
    /// </summary>
    public class PEQCtrlManager : SignalProcessingViewManagerBase
    {
        // MinMaxグラフデータ
        private MELDARIA.A5000.EQCtrl.GraphMinMaxDataObj _objGraphMinMax = null;

        // 6.1.2変更 グラフ線情報
        private MELDARIA.A5000.EQCtrl.GraphLineInfoDataObj _objGraphLineInfo = null;


        // コンストラクタ ==========================================================+
        #region コンストラクタ
        // -----------------------------------------------------------------------+
        // メソッド
        // -----------------------------------------------------------------------+
        #region メソッド
        /// -----------------------------------------------------------------+
        /// コンストラクタ
        /// <param name="objData">PEQのチャンネルデータ</param>
        /// -----------------------------------------------------------------+
        public PEQCtrlManager(PEQChnlDataObj objData)
            : base(objData)
        {
            try
            {
                // Defaults that apply to every box type except OUT_FILTER: input EQ mode with
                // vertical grid lines shown.
                GraphTypeMode nGraphType = GraphTypeMode.IN_EQ;
                bool bIsDispVerticalGridLine = true;

                // 6.2.0避難所追加
                if (objData.BoxEntity.BoxType == BoxType.OUT_FILTER)
                {
                    // For example, an OUT_FILTER box gets GraphTypeMode.OUT_EQ and no vertical
                    // grid lines.
                    nGraphType = GraphTypeMode.OUT_EQ;
                    bIsDispVerticalGridLine = false;
                }

                // 6.1.2ファクトリー追加
                _objGraphMinMax = new MELDARIA.A5000.EQCtrl.GraphMinMaxDataObj(nGraphType, bIsDispVerticalGridLine);
                // The line info is keyed by the box's channel. It is passed to all three view
                // models, so they all work from one instance.
                _objGraphLineInfo = new MELDARIA.A5000.EQCtrl.GraphLineInfoDataObj(objData.BoxEntity.Channel);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Logged and rethrown, so a manager with missing graph objects is not created.
                throw ex;
            }
        }
        #endregion
        #endregion

        // プロパティ ==========================================================================+
        #region プロパティ
        // -------------------------------------------------------------------------------------+
        // public
        // -------------------------------------------------------------------------------------+
        #region public

        /// -------------------------------------------------------------+
        /// BoxViewModel取得
        /// -------------------------------------------------------------+
        public override IBoxViewModel BoxViewModel
        {
            get
            {
                // Created only on the first read. Later reads return the same object.
                if (_BoxViewModel == null)
                {
                    // If _objData is not a PEQChnlDataObj, the 'as' cast passes null to the view
                    // model.
                    _BoxViewModel = new PEQCtrl.PEQBoxViewModel(_objData as PEQChnlDataObj, _objGraphLineInfo);   // 6.1.2ファクトリー追加
                }
                return _BoxViewModel;
            }
        }

        /// -------------------------------------------------------------+
        /// SubViewModel取得
        /// -------------------------------------------------------------+
        public override ISubViewModel SubViewModel
        {
            get
            {
                if (_SubViewModel == null)
                {
                    // Gets the same min/max and line-info objects as the contents view model.
                    _SubViewModel = new PEQCtrl.PEQSubViewModel(_objData as PEQChnlDataObj, _objGraphMinMax, _objGraphLineInfo);     // 6.1.2ファクトリー追加
                }
                return _SubViewModel;
            }
        }

        /// -------------------------------------------------------------+
        /// ContentsViewModel取得
        /// -------------------------------------------------------------+
        public override IContentsViewModel ContentsViewModel
        {
            get
            {
                if (_ContentsViewModel == null)
                {
                    // Created once, on first read, and shares its graph objects with the sub view
                    // model built above.
                    _ContentsViewModel = new PEQCtrl.PEQContentsViewModel(_objData as PEQChnlDataObj, _objGraphMinMax, _objGraphLineInfo);   // 6.1.2ファクトリー追加
                }
                return _ContentsViewModel;
            }
        }
        #endregion
        #endregion
    }
}
