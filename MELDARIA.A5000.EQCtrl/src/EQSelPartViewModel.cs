/*
 * Wraps one channel's EQ data and exposes one selectable view model per EQ point. The constructor
 * builds the point list once, in the order of the channel's point list. The active point can be
 * set directly through ActiveSelPoint or looked up from a data object through ChangeActivePoint.
 * Both routes pass through the same setter, which marks the chosen point's data active and raises
 * the change notification.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    public class EQSelPartViewModel : DataViewModelBase
    {
        private EQSelPointViewModel _ActiveSelPoint;

        ObservableCollection<EQSelPointViewModel> _lstSelPointViewModels = new ObservableCollection<EQSelPointViewModel>();

        public EQSelPartViewModel(EQChnlDataObj objData)
            : base(objData)
        {
            // Any failure while building the point list is logged and then rethrown, so a
            // half-built view model never reaches the caller.
            try
            {
                foreach (var data in ChnlData.EQPointList)
                {
                    EQSelPointViewModel vmPoint = new EQSelPointViewModel(data);
                    _lstSelPointViewModels.Add(vmPoint);
                }
            }
            catch (System.Exception ex)
            {
                ex.ErrorLog();
                throw ex;
            }
        }

        public EQChnlDataObj ChnlData
        {
            get
            {
                return _data as EQChnlDataObj;
            }
        }

        public ObservableCollection<EQSelPointViewModel> SelPointViewModels
        {
            get { return _lstSelPointViewModels; }
        }

        public EQSelPointViewModel ActiveSelPoint
        {
            get
            {
                return _ActiveSelPoint;
            }
            set
            {
                // Assigning the same point again returns early, so the data is not touched and no
                // notification is raised.
                if (_ActiveSelPoint == null)
                {
                    _ActiveSelPoint = value;
                }
                else if (_ActiveSelPoint.Equals(value))
                {
                    return;
                }

                _ActiveSelPoint = value;

                var objPoint = _ActiveSelPoint.DataObj;
                objPoint.IsActive = true; //只有軟體按鈕是在這邊改值

                base.OnPropertyChanged("ActiveSelPoint");
            }
        }

        /// <summary>
        /// The first view model whose DataObj equals the given data wins. If nothing matches, the
        /// active point stays as it was.
        /// </summary>
        public void ChangeActivePoint(EQPointDataObj objData)
        {
            foreach (var point in this.SelPointViewModels)
            {
                if (point.DataObj.Equals(objData))
                {
                    this.ActiveSelPoint = point;
                    break;
                }
            }
        }
    }
}
