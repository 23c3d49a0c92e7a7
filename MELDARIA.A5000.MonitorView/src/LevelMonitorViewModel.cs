/*
 * Top-level view model of the level monitor page. It keeps a meter-factory delegate and passes it
 * to two modules built on first read: one for input channels and one for output channels. It shows
 * the meters only while the unit is online. The constructor subscribes to the connection-status
 * event of the DataDynamic singleton, and each change re-raises MeterVisible so that bindings read
 * the state again. The settings-page members accept OK at any time and do nothing when it is run.
 */
using System;
using System.Windows;

using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.MonitorView
{
    public class LevelMonitorViewModel : ViewModelBase, ISettingViewModel
    {
        /// <summary>
        /// Stored only so it can be handed to the modules; each module invokes it once per channel
        /// of its kind.
        /// </summary>
        Func<ChannelInfo, MeterBoxViewModelBase> _dlgGetMeterViewModel;

        public LevelMonitorViewModel(Func<ChannelInfo, MeterBoxViewModelBase> dlgGetMeterViewModel )
        {
            try
            {
                _dlgGetMeterViewModel = dlgGetMeterViewModel;

                DataDynamic.Instance.NotifyUnitConnectStatusChanged += new EventHandler<NotifyUnitConnectStatusEventArgs>(DataDynamic_NotifyUnitConnectStatusChanged);
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        LevelModuleViewModel _MonoInputLevelModuleViewModel = null;
        public LevelModuleViewModel MonoInputLevelModuleViewModel
        {
            get
            {
                // The module is built on first read, so the delegate runs for these channels only
                // when something reads this property. Later reads return the same instance.
                if (_MonoInputLevelModuleViewModel == null)
                {
                    _MonoInputLevelModuleViewModel = new LevelModuleViewModel(ChKind.Input, _dlgGetMeterViewModel);
                }

                return _MonoInputLevelModuleViewModel;
            }
        }

        LevelModuleViewModel _MonoOutputLevelModuleViewModel = null;
        public LevelModuleViewModel MonoOutputLevelModuleViewModel
        {
            get
            {
                if (_MonoOutputLevelModuleViewModel == null)
                {
                    _MonoOutputLevelModuleViewModel = new LevelModuleViewModel(ChKind.Output, _dlgGetMeterViewModel);
                }

                return _MonoOutputLevelModuleViewModel;
            }
        }

        public Visibility MeterVisible
        {
            get
            {
                ConnectState eState = DataDynamic.Instance.GetConnectState();

                switch( eState )
                {
                    case ConnectState.Online:
                        return Visibility.Visible;
                    case ConnectState.Offline:
                    // Any state other than Online, including states added later, hides the
                    // meters.
                    default:
                        return Visibility.Hidden;
                }
            }
        }

        void DataDynamic_NotifyUnitConnectStatusChanged(object sender, NotifyUnitConnectStatusEventArgs e)
        {
            try
            {
                // The string must match the property name exactly, or the bound visibility never
                // refreshes. Errors here are logged and not rethrown, so they do not propagate
                // back into the code that raised the event.
                this.OnPropertyChanged("MeterVisible");
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #region ISettingViewModel Members
        string ISettingViewModel.ViewName { get { return "Level Monitor"; } }

        void ISettingViewModel.OKExecute()
        {
        }
	    bool ISettingViewModel.CanOKExecute()
        { 
            return true; 
        }
        #endregion
    }
}
