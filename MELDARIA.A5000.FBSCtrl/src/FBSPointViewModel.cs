/*
 * Graph view model for one FBS filter point, built on the EQ point view model. It hides the point
 * when the data has no FBS filter parameter, keeps the Q handle hidden, and exposes its own
 * FBSPointItemViewModel, created on first read, in place of the base one. Two change paths lead to
 * an FBSPointVisible notification: data-model changes through DataModel_NotifyPropertyChanged, and
 * PointVisible changes through a handler subscribed in the constructor.
 */
using System;
using System.ComponentModel;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Data.Properties;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.MVVMHelper;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;
using MELDARIA.UsabilityHelper;

namespace MELDARIA.A5000.FBSCtrl
{
    public class FBSPointViewModel : EQPointViewModel
    {
        FBSPointItemViewModel _PointItemViewModel;

        public FBSPointViewModel(FBSPointDataObj objData, GraphWndManager manGraphWnd) :base(objData, manGraphWnd)
        {
            try
            {
                // Subscribes to its own PropertyChanged so that a PointVisible change raised by
                // the base class also refreshes FBSPointVisible.
                base.PropertyChanged += new PropertyChangedEventHandler(FBSPointViewModel_PropertyChanged);
            }
            catch (Exception ee) { LoggingHelper.ErrorLog(ee); throw ee; }
        }

        public FBSPointDataObj FBSDataObj
        {
            get { return _data as FBSPointDataObj; }
        }

        /// <summary>
        /// Collapsed when the point has no FBS filter parameter; otherwise the base PointVisible
        /// value is passed through.
        /// </summary>
        public Visibility FBSPointVisible
        {
            get
            {
                if (!FBSDataObj.HasParameterFBSFilterPoint) return Visibility.Collapsed;
                return base.PointVisible;
            }
        }

        public string FilterNoText
        {
            get{return   EQStringHelper.GetFilterNoText(FBSDataObj);}
        }

        public override Visibility QHandleVisible
        {
            get 
            {
                //Q操作は非表示
                return Visibility.Hidden;   
            }
        }

        public bool IsGuard
        {
            get { return FBSDataObj.IsGuard; }
        }

        /// <summary>
        /// Hides the base member with new, so only code holding an FBSPointViewModel reference gets
        /// this item. It is built once, on first read.
        /// </summary>
        public new FBSPointItemViewModel PointItemViewModel
        {
            get
            {

                if (_PointItemViewModel == null)
                {
                    _PointItemViewModel = new FBSPointItemViewModel(FBSDataObj);
                }

                return _PointItemViewModel;
            }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                if (e.PropertyName == "IsGuard" || e.PropertyName == "HasParameterFBSFilterPoint")
                {
                    OnPropertyChanged("FBSPointVisible");
                    OnPropertyChanged("QHandleVisible");
                }
            }
            catch (Exception ee) { LoggingHelper.ErrorLog(ee); }
        }

        private void FBSPointViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "PointVisible")
                {
                    OnPropertyChanged("FBSPointVisible");
                }
            }
            catch (Exception ee) { LoggingHelper.ErrorLog(ee); }
        }

        /// <summary>
        /// Ctrl-click and Ctrl-double-click are accepted but do nothing, Shift-click makes the
        /// point active, and any other operation returns without effect. No case calls the base
        /// implementation.
        /// </summary>
        public override void DoOperation(InputEventOperationCommandParam param)
        {
            switch (param.OperationKind)
            {
                case OperationKind.CTRL_DOUBLE_CLICK:
                case OperationKind.CTRL_CLICK:
                    {
                        break;
                    }
                case OperationKind.SHIFT_CLICK:
                    {
                        base.DataObj.IsActive = true;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }   
        }
    }
}
