/*
 * Top-level view model of the FBS control, extending the EQ control view model with FBS-specific
 * graph, table, control-panel and point-panel view models. The graph, table and control panel are
 * built on first read from the base class's graph data, channel data and line info. The point
 * panel is replaced each time ChangeActiveEQPoint is called, which disposes the previous panel and
 * raises PanelViewModel.
 */
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;


namespace MELDARIA.A5000.FBSCtrl
{
    /// <summary>
    /// EQのユーザーコントロールのView Model
    /// </summary>
    public class FBSCtrlViewModel : EQCtrlViewModel
    {
        FBSWndViewModel        _FBSGraphWndViewModel;
        FBSTableViewModel      _TableViewModel;
        FBSCtrlPanelViewModel  _CtrlPanelViewModel;
        FBSPanelViewModel      _PanelViewModel;


        public FBSCtrlViewModel(GraphMinMaxDataObj objData, FBSChnlDataObj objEQChnl, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData, objEQChnl, objGraphLineInfo)
        {

        }
        /// <summary>
        /// グラフビューモデル（アクティブな状態で表示される場合のみ存在）
        /// </summary>
        public FBSWndViewModel FBSGraphWndViewModel
        {
            get
            {
                //必要になってから作成
                if (_FBSGraphWndViewModel == null)
                {
                    _FBSGraphWndViewModel = new FBSWndViewModel(base.GraphDataObj,ChDataObj as FBSChnlDataObj, base.GraphLineInfoObj);
                }

                return _FBSGraphWndViewModel;
            }
        }

        /// <summary>
        /// テーブルビューモデル（アクティブな状態で表示される場合のみ存在）
        /// </summary>
        public FBSTableViewModel TableViewModel
        {
            // Returns null without creating anything while the graph data disables the table. Once
            // created, the table view model is kept and returned again whenever display is
            // enabled.
            get
            {
                //テーブル表示しない場合
                if (!GraphDataObj.IsEnableDispTable) return null;

                //必要になってから作成
                if (_TableViewModel == null)
                {
                    _TableViewModel = new FBSTableViewModel(ChDataObj as FBSChnlDataObj);
                }

                return _TableViewModel;
            }
        }

        /// <summary>
        /// パネルビューモデル（常に存在、パネルボタンは全部ここの下に存在する）
        /// </summary>
        public FBSCtrlPanelViewModel CtrlPanelViewModel
        {
            get
            {
                //必要になってから作成
                if (_CtrlPanelViewModel == null)
                {
                    _CtrlPanelViewModel = new FBSCtrlPanelViewModel(ChDataObj as FBSChnlDataObj);
                }

                return _CtrlPanelViewModel;
            }
        }

        /// <summary>
        /// EQパネルビューモデル（常に存在）
        /// </summary>
        public FBSPanelViewModel PanelViewModel
        {
            // Null until ChangeActiveEQPoint has run at least once.
            get
            {
                return _PanelViewModel;
            }
        }


        /// <summary>
        /// EQ用PanelDataを作成して返す
        /// </summary>
        /// <returns></returns>
        private FBSPanelViewModel CreateEQPanelViewModel(EQPointDataObj objData)
        {
            // The previous panel is disposed before its successor is created, so a replaced panel
            // is released rather than left alongside the new one.
            if (_PanelViewModel != null)
            {
                _PanelViewModel.Dispose();
            }
            return new FBSPanelViewModel(objData as FBSPointDataObj);
        }

        

        #region EQCtrlViewModelへ通知

        protected override void ChangeActiveEQPoint(EQPointDataObj objData)
        {
            // Assigning the field and then raising PanelViewModel makes bindings switch to the new
            // panel.
            _PanelViewModel = CreateEQPanelViewModel(objData);
            OnPropertyChanged("PanelViewModel");
        }

        #endregion

    }
}
