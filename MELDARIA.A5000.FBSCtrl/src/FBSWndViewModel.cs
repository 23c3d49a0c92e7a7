/*
 * Graph window view model for an FBS channel, extending the EQ window view model. SetupViewModels
 * builds the channel curve view model and one FBSPointViewModel per point in a local collection.
 * Controls are enabled only while dynamic mode is on and the channel is not protected. UpdateGraph
 * redraws the base graph, then the channel path, then each point's looks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.UsabilityHelper;




namespace MELDARIA.A5000.FBSCtrl
{
    public class FBSWndViewModel : EQWndViewModel
    {
        ObservableCollection<FBSPointViewModel> _lstFBSPointViewModel = new ObservableCollection<FBSPointViewModel>();          //ローカルに持っておく
        public FBSWndViewModel( GraphMinMaxDataObj objData, FBSChnlDataObj eqChnlData, GraphLineInfoDataObj objGraphLineInfo) : base(objData, eqChnlData, objGraphLineInfo)
        {
        }

        /// <summary>
        /// Point view models are collected in data order, reversed, and then added one at a time,
        /// so the collection raises a change for each point and ends up in reverse order; e.g.
        /// points 1, 2, 3 appear as 3, 2, 1.
        /// </summary>
        protected override void SetupViewModels(EQChnlDataObj eqChnlData, GraphLineInfoDataObj objGraphLineInfo)
        {
            _EQChnlViewModel = new EQChnlViewModel(objGraphLineInfo, eqChnlData.FqQuals, _manGraphWnd);

            //Localで持っているListは逆順。　FilterViewModelと同じ挙動になるので。
            List<EQPointViewModel> lstEQPointViewModels = new List<EQPointViewModel>();
            foreach (FBSPointDataObj fbsPi in eqChnlData.EQPointList)
            {
                FBSPointViewModel vmPoint = new FBSPointViewModel(fbsPi, _manGraphWnd);
                lstEQPointViewModels.Add(vmPoint);
            }
            lstEQPointViewModels.Reverse();

            foreach (FBSPointViewModel vmPoint in lstEQPointViewModels)
            {
                _lstFBSPointViewModel.Add(vmPoint);                                       //１個ずつプロパティ変更
            }

        }
        public ObservableCollection<FBSPointViewModel> PointViewModels
        {
            get { return _lstFBSPointViewModel; }
        }

        public override bool IsEnabledCtrl
        {
            get
            {
                if (!(this.ChnlDataObj as FBSChnlDataObj).IsDynamicModeOn) return false;

                return !(this.ChnlDataObj.IsProtected);
            }                       //操作可能かどうか
        }
        /// <summary>
        /// Only IsProtected and IsDynamicModeOn feed IsEnabledCtrl, so only those names re-raise
        /// it.
        /// </summary>
        protected override void eqChnlData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if( e.PropertyName == "IsProtected" || e.PropertyName == "IsDynamicModeOn" )
                {
                    OnPropertyChanged("IsEnabledCtrl");
                }
            }
            catch (Exception ee) { LoggingHelper.ErrorLog(ee); }
        }


        protected override void UpdateGraph()
        {
            //自分側
            //points
            base.UpdateGraph();

            ChnlViewModel.UpdateGraphPathData();
            
            foreach (FBSPointViewModel ptVM in this.PointViewModels)
            {
                ptVM.UpdatePointLooks();
            }
        }

    }
}
