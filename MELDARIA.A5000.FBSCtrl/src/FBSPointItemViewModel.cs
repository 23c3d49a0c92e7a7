/*
 * Item view model for drawing one FBS filter point, overriding the EQ point item so that points
 * without an FBS filter parameter draw with a transparent brush. Fill and outline use the same
 * brush. The change handler re-raises the visibility and brush properties when the filter kind or
 * the parameter flag changes.
 */
using System;
using System.ComponentModel;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.Windows.Media;

namespace MELDARIA.A5000.FBSCtrl
{
    public class FBSPointItemViewModel : EQPointItemViewModel
    {
        public FBSPointItemViewModel(FBSPointDataObj objData)
            : base(objData)
        {  
        }

        public override bool IsFilterNoTextVisible
        {
            get
            {
                // Returns true for a Thru filter, or whenever the point data is an
                // FBSPointDataObj.
                if (this.EQDataObj.FilterKind == FILTERKIND.Thru  || this.EQDataObj is FBSPointDataObj) return true;
                return false;
            }
        }

        /// <summary>
        /// Delegates to PointColorBrush, so the fill follows the transparent rule as well.
        /// </summary>
        public override Brush PointFillColorBrush
        {
            get { return PointColorBrush; }
        }

        public override Brush PointColorBrush
        {
            get 
            {
                FBSPointDataObj fbsData = base.EQDataObj as FBSPointDataObj;
                if (!fbsData.HasParameterFBSFilterPoint) return Brushes.Transparent;
                return base.PointColorBrush;  
            }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                if (e.PropertyName == "FilterKind" || e.PropertyName == "HasParameterFBSFilterPoint")
                {
                    OnPropertyChanged("IsPathVisible");
                    OnPropertyChanged("IsFilterNoTextVisible");
                    OnPropertyChanged("PointColorBrush");
                    OnPropertyChanged("PointFillColorBrush");
                }
               
            }
            catch (Exception ee) { LoggingHelper.ErrorLog(ee); }
        }
    }
}
