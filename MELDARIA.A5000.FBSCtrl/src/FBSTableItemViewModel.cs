/*
 * Table row view model for one FBS filter point. Each text column returns an empty string when the
 * point has no FBS filter parameter and otherwise defers to the EQ base text. A guard column is
 * added that uses the same text rule as the point panel. When the parameter flag changes, the
 * handler re-raises all six columns so a row blanks or fills at once.
 */
using System;
using System.ComponentModel;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FBSCtrl
{
    public class FBSTableItemViewModel : EQTableItemViewModel
    {
        public FBSTableItemViewModel(FBSPointDataObj objData)
            : base(objData)
        {
        }
        public FBSPointDataObj FBSDataObj
        {
            get { return _data as FBSPointDataObj; }
        }
        /// <summary>
        /// Hides the base member and stores the item in the base class's _PointItemViewModel field.
        /// It is created once, on first read, from the point data cast to FBSPointDataObj.
        /// </summary>
        public new FBSPointItemViewModel PointItemViewModel
        {
            get
            {
                if (_PointItemViewModel == null)
                {
                    _PointItemViewModel = new FBSPointItemViewModel(base.EQDataObj as FBSPointDataObj);
                }

                return _PointItemViewModel as FBSPointItemViewModel;
            }
        }

        public override string FilterKindText
        {
            get
            {
                if (!FBSDataObj.HasParameterFBSFilterPoint) return string.Empty;
                return base.FilterKindText;
            }
        }

        public override string FreqText
        {
            get
            {
                if (!FBSDataObj.HasParameterFBSFilterPoint) return string.Empty;
                return base.FreqText;
            }
        }

        public override string GainText
        {
            get
            {
                if (!FBSDataObj.HasParameterFBSFilterPoint) return string.Empty;
                return base.GainText;
            }
        }


        public override string QText
        {
            get
            {
                if (!FBSDataObj.HasParameterFBSFilterPoint) return string.Empty;
                return base.QText;
            }
        }

        public override string FilterOnOffText
        {
            get
            {
                if (!FBSDataObj.HasParameterFBSFilterPoint) return string.Empty;
                return base.FilterOnOffText;
            }
        }

        /// <summary>
        /// Blank without an FBS filter parameter; otherwise Yes, No, or the blank-line resource for
        /// a Thru filter, as decided by FBSPanelViewModel.GetIsGuardText.
        /// </summary>
        public string FilterGuardText
        {
            get
            {
                if (!FBSDataObj.HasParameterFBSFilterPoint) return string.Empty;
                return FBSPanelViewModel.GetIsGuardText(FBSDataObj);
            }
        }
	
    

        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // Refreshes the guard column when FilterType or IsGuard changes.
                if (e.PropertyName == "FilterType" || e.PropertyName == "IsGuard") OnPropertyChanged("FilterGuardText");

                if (e.PropertyName == "HasParameterFBSFilterPoint")
                {
                    OnPropertyChanged("FilterKindText");
                    OnPropertyChanged("FreqText");
                    OnPropertyChanged("GainText");
                    OnPropertyChanged("QText");
                    OnPropertyChanged("FilterOnOffText");
                    OnPropertyChanged("FilterGuardText");
                }
            }
            catch (Exception ee) { LoggingHelper.ErrorLog(ee); }
        }
    }
}
