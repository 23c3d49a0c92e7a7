/*
 * Builds and coordinates the view models of an EQ graph window: one channel-curve view model and
 * one view model per EQ point, all sharing a GraphWndManager that refers back to this window.
 * IsProtected and IsSafeTarget changes on the channel data are re-raised for bindings. A graph
 * redraw rebuilds the channel curve and then refreshes every point's looks. The manager is created
 * before SetupViewModels runs, and ChnlDataObj is assigned only afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
using System.Collections.ObjectModel;

namespace MELDARIA.A5000.EQCtrl
{
    // ----------------------------------
    // EQWnd ビューモデル
    // ----------------------------------
    public class EQWndViewModel: GraphWndViewModelBase
    {
        public EQWndViewModel(GraphMinMaxDataObj objData, EQChnlDataObj eqChnlData, GraphLineInfoDataObj objGraphLineInfo):base(objData)
        {
            try
            {
                // The manager wraps this instance and must exist before SetupViewModels, since
                // every child view model is constructed with it.
                _manGraphWnd = new GraphWndManager(this);
                // ビューモデルの準備
                SetupViewModels(eqChnlData, objGraphLineInfo);
                // SetupViewModels is virtual and runs before this assignment, so an override must
                // use its eqChnlData argument rather than ChnlDataObj.
                ChnlDataObj = eqChnlData;
                ChnlDataObj.PropertyChanged += new PropertyChangedEventHandler(eqChnlData_PropertyChanged);
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        protected EQChnlViewModel _EQChnlViewModel;
        protected GraphWndManager _manGraphWnd;
        private ObservableCollection<EQPointViewModel> _lstEQPointViewModel = new ObservableCollection<EQPointViewModel>();

        protected virtual void SetupViewModels(EQChnlDataObj eqChnlData, GraphLineInfoDataObj objGraphLineInfo)
        {
            _EQChnlViewModel = new EQChnlViewModel(objGraphLineInfo, eqChnlData.FqQuals, _manGraphWnd);

            // do some sorting to ensure the selected vm put on the top layer
            List<EQPointViewModel> tmpList = new List<EQPointViewModel>();
            foreach (EQPointDataObj dataObj in eqChnlData.EQPointList)
            {
                EQPointViewModel vm = new EQPointViewModel(dataObj, _manGraphWnd);
                tmpList.Add(vm);
            }
            // The point view models end up in reverse of EQPointList order, e.g. points A, B, C
            // are added as C, B, A.
            tmpList.Reverse();
            foreach (EQPointViewModel vm in tmpList)
            {
                _lstEQPointViewModel.Add(vm);
            }
        }

        // ----------------------------------
        // プロパティ
        // ----------------------------------
        protected EQChnlDataObj ChnlDataObj
        {
            get;
            private set;
        }

        public virtual bool IsEnabledCtrl
        {
            get
            {
                return !(ChnlDataObj.IsProtected);
            }
        }

        public EQChnlViewModel ChnlViewModel
        {
            get
            {
                return _EQChnlViewModel;
            }
        }

        public ObservableCollection<EQPointViewModel> PointViewModels
        {
            get
            {
                return _lstEQPointViewModel;
            }
        }

        // ----------------------------------
        // monitoring the data model 
        // ----------------------------------
        protected virtual void eqChnlData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // IsProtected maps to IsEnabledCtrl, which is its negation, and IsSafeTarget is
                // re-raised under its own name; other property names are ignored, and exceptions
                // are only logged.
                if (e.PropertyName == "IsProtected")
                {
                    OnPropertyChanged("IsEnabledCtrl");
                }
                if (e.PropertyName == "IsSafeTarget")
                {
                    OnPropertyChanged("IsSafeTarget");
                }
            }
            catch (Exception f)
            {
                LoggingHelper.ErrorLog(f);
            }
        }
        // ----------------------------------
        // グラフの再描画処理
        // ----------------------------------
        protected override void UpdateGraph()
        {
            // The base redraw runs first, then the channel curve is rebuilt, and then each point
            // recomputes its looks in collection order.
            base.UpdateGraph();
            ChnlViewModel.UpdateGraphPathData();
            foreach (EQPointViewModel vm in PointViewModels)
            {
                vm.UpdatePointLooks();
            }
        }
    }
}
