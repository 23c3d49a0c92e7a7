/*
 * Box view model for an FBS channel. It wraps the channel data in an EQBoxWndViewModel for the
 * graph area and exposes a colour and a tooltip showing whether dynamic mode is on. Changes raised
 * by the data model pass through DataModel_NotifyPropertyChanged, which runs the base handling
 * first and then re-raises the two dynamic-mode properties so bindings read them again.
 */
using System;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FBSCtrl
{
    public class FBSBoxViewModel : BoxViewModelBase
    {
        private EQBoxWndViewModel _BoxWndViewModel;

        /// <summary>
        /// The graph window view model is built from the same data cast to EQChnlDataObj. Any
        /// failure is logged and rethrown, so a box cannot be created without its graph view model.
        /// </summary>
        public FBSBoxViewModel(IBoxDataObjBase objData, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData)
        {
            try
            {
                _BoxWndViewModel = new EQBoxWndViewModel(objData as EQChnlDataObj, objGraphLineInfo);
            }
            catch (Exception ee) { LoggingHelper.ErrorLog(ee); throw ee; }
        }

        public override string ViewName
        {
            get { return "FBS"; }
        }

        public EQBoxWndViewModel BoxWndViewModel
        {
            get
            {
                return _BoxWndViewModel;
            }
        }
        /// <summary>
        /// Looks up the brush in the main window's resources on each read, so
        /// Application.Current.MainWindow must exist. The brush is orange when dynamic mode is on
        /// and blue otherwise.
        /// </summary>
        public Brush DynamicModeOnOffBrush
        {
            get
            {
                if ((_data as FBSChnlDataObj).IsDynamicModeOn)
                {
                    return Application.Current.MainWindow.FindResource("Free_Orange") as Brush;
                }
                else
                {
                    return Application.Current.MainWindow.FindResource("Free_Blue") as Brush;   
                }
            }
        }
        public string DynamicModeToolTipText
        {
            get
            {
                return "DynamicMode " + ((_data as FBSChnlDataObj).IsDynamicModeOn ? "On" : "Off") ;
            }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // Both derived properties depend only on IsDynamicModeOn, so only that name
                // triggers them.
                if (e.PropertyName == "IsDynamicModeOn")
                {
                    OnPropertyChanged("DynamicModeOnOffBrush");
                    OnPropertyChanged("DynamicModeToolTipText");
                }
            }
            catch (Exception ee) { LoggingHelper.ErrorLog(ee); }
        }
    }
}
