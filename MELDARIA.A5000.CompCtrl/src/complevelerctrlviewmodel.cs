/*
 * View model for the compressor/leveler control area. It owns the graph view model and the input
 * and output meter view models, each built lazily around the same CompDataObj, and it decides
 * whether the meters are shown. MeterVisible is re-raised both when the data object's IsBoxOn
 * changes and when DataDynamic reports a unit connection change. Each read of MeterVisible while
 * the meters are visible also makes both meters re-raise their level properties.
 */
using System;
using System.ComponentModel;
using System.Windows;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    public class CompLevelerCtrlViewModel : DataViewModelBase
    {
        #region Members

        private CompLevelerGraphViewModel _GraphViewModel;
        private CompMeterViewModel _InputMeterViewModel;
        private CompMeterViewModel _OutputMeterViewModel;
        #endregion

        #region Constructers

        public CompLevelerCtrlViewModel(CompDataObj objData)
            : base(objData)
        {
            try
            {
                // Subscribes to the DataDynamic singleton so that connection changes re-evaluate
                // MeterVisible.
                DataDynamic.Instance.NotifyUnitConnectStatusChanged += DataDynamic_NotifyUnitConnectStatusChanged;
            }
            catch (Exception objException)
            {
                LoggingHelper.ErrorLog(objException);
                throw objException;
            }
        }

        #endregion

        #region View Properties

        CompDataObj DataObj { get { return _data as CompDataObj; } }

        public CompLevelerGraphViewModel GraphViewModel
        {
            get
            {
                if (_GraphViewModel == null)
                {
                    _GraphViewModel = new CompLevelerGraphViewModel(DataObj);
                }
                return _GraphViewModel;
            }
        }

        public CompMeterViewModel InputMeterViewModel
        {
            get
            {
                if (_InputMeterViewModel == null)
                {
                    // The input meter uses bOut false, a height of 240 and a width of 15; the
                    // output meter below uses the same size with bOut true.
                    _InputMeterViewModel = new CompMeterViewModel(DataObj, false, 240.0, 15);
                }
                return _InputMeterViewModel;
            }
        }

        public CompMeterViewModel OutputMeterViewModel
        {
            get
            {
                if (_OutputMeterViewModel == null)
                {
                    _OutputMeterViewModel = new CompMeterViewModel(DataObj, true, 240.0, 15);
                }
                return _OutputMeterViewModel;
            }
        }

        /// <summary>
        /// Visible only while online with the box on; offline or any other state hides the meters.
        /// Reading this when visible also pushes fresh level notifications to both meters, creating
        /// them first if needed.
        /// </summary>
        public Visibility MeterVisible
        {
            get
            {
                ConnectState connectState = DataDynamic.Instance.GetConnectState();
                switch (connectState)
                {
                    case ConnectState.Online:
                        if (DataObj.IsBoxOn)
                        {
                            InputMeterViewModel.NotifyRefleshLevel();
                            OutputMeterViewModel.NotifyRefleshLevel();
                            return Visibility.Visible;
                        }
                        return Visibility.Hidden;

                    case ConnectState.Offline:
                    default:
                        return Visibility.Hidden;
                }
            }
        }

        #endregion

        #region Methods

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // Only IsBoxOn affects visibility here; connection state arrives through the
                // separate DataDynamic event.
                if (e.PropertyName == "IsBoxOn")
                {
                    OnPropertyChanged("MeterVisible");
                }
            }
            catch (Exception objException)
            {
                // Exceptions are logged and swallowed, so a failing notification does not
                // propagate back to the data model that raised it.
                LoggingHelper.ErrorLog(objException);
            }
        }

        void DataDynamic_NotifyUnitConnectStatusChanged(object sender, NotifyUnitConnectStatusEventArgs e)
        {
            try
            {
                OnPropertyChanged("MeterVisible");
            }
            catch (Exception objException)
            {
                LoggingHelper.ErrorLog(objException);
            }
        }

        #endregion

    }
}
