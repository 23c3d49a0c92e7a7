/*
 * Table view model for an FBS channel. It builds one FBSTableItemViewModel per point of the
 * channel, in list order. It also narrows the filter-type column to zero width and gives the guard
 * column a width of 80.
 */
using System.Collections.ObjectModel;
using System.Windows;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;




namespace MELDARIA.A5000.FBSCtrl
{
    public class FBSTableViewModel : EQTableViewModel
    {
        ObservableCollection<FBSTableItemViewModel> _lstTableItemViewModels;

        public FBSTableViewModel(FBSChnlDataObj objEQChnl)
            : base(objEQChnl)
        {
        }

        private FBSChnlDataObj ChDataObj
        {
            get
            {
                return _data as FBSChnlDataObj;
            }
        }

        /// <summary>
        /// Hides the base collection with new. Every EQPointList entry is cast to FBSPointDataObj.
        /// The list is filled once on first read and not rebuilt, so points added to the channel
        /// later do not appear.
        /// </summary>
        public new ObservableCollection<FBSTableItemViewModel> TableItemViewModels
        {
            get
            {

                if (_lstTableItemViewModels == null)
                {
                    _lstTableItemViewModels = new ObservableCollection<FBSTableItemViewModel>();

                    foreach (FBSPointDataObj pointData in ChDataObj.EQPointList)
                    {
                        _lstTableItemViewModels.Add(new FBSTableItemViewModel(pointData));
                    }
                }

                return _lstTableItemViewModels;
            }
        }

        


        public override double FilterTypeCellWidth
        {
            get
            {
                return 0;
            }
        }

        public override double FilterGuardCellWidth
        {
            get
            {
                return 80;
            }
        }
    }
}
