/*
 * Presents the unit's status panel: name, IP address, preset memory view model, four status LEDs
 * and a visibility that follows the connection state. The constructor wraps the unit status object
 * from DataDynamic, listens to the IP setting object, and subscribes to the unit connect status
 * event. The name object, memory view model and LED view models are each created lazily on first
 * read and then reused. Each PropertyChanged handler maps a source property onto this class's own
 * property name so bindings refresh; handler errors are logged, while constructor errors are
 * logged and rethrown.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Timers;

using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.MainWindowComponents
{
    public class UnitStatusViewModel : DataViewModelBase
    {
        private PresetMemoryViewModel _MemoryViewModel = null;
        private NameDataObj _UnitNameObj = null;
        private StatusLEDViewModel _ConnectLED = null;
        private ContactStatusLEDViewModel _ManualMuteLED = null;
        private DIPSWStatusLEDViewModel _HiImpedanceLED = null;
        private DIPSWStatusLEDViewModel _MaintenanceLED = null;

        #region Contructor
        public UnitStatusViewModel()
            : base(DataDynamic.Instance.GetUnitStatusObj())
        {
            try
            {
                // The handler attaches to whatever object the getter returns at this moment; the
                // getter fetches again on each read, so later reads could see a different object
                // than the one being listened to.
                this.IPDataObj.PropertyChanged += new PropertyChangedEventHandler(IPDataObj_PropertyChanged);
                // The event carries no data used here; it only triggers a fresh read of
                // StatusItemVisible.
                DataDynamic.Instance.NotifyUnitConnectStatusChanged += new EventHandler<NotifyUnitConnectStatusEventArgs>(DataDynamic_NotifyUnitConnectStatusChanged);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion
        #region Properties
        private UnitStatusObj DataObj
        {
            get
            {
                return this._data as UnitStatusObj;
            }
        }
        private NameDataObj UnitNameObj 
        {
            get
            {
                // The handler is attached only when the object is first fetched and cached, so it
                // is subscribed once; name changes are relayed only after something has read
                // NameText or this property.
                if (this._UnitNameObj == null)
                {
                    this._UnitNameObj = DataStatic.Instance.GetUnitNameObj(false);
                    this._UnitNameObj.PropertyChanged += new PropertyChangedEventHandler(UnitNameObj_PropertyChanged);
                }
                return _UnitNameObj;
            }
        }
        public string NameText
        {
            get
            {
                return this.UnitNameObj.NameText;
            }
        }
        private IPSettingDataObj IPDataObj
        {
            get
            {
                // ここで取得するIPSettingDataObjは、Unitのデータオブジェクトではないので利用時に注意！
                return DataStatic.GetIPSettingDataObj();
            }
        }
        public string IPAddressText
        {
            get
            {
                return this.IPDataObj.IPAddress.ToString();
            }
        }
        private ContactTerminalStatusObj ManualMuteStatusObj
        {
            get
            {
                // ここで取得するContactTerminalStatusObjは、Unitのデータオブジェクトではないので利用時に注意！
                return DataDynamic.Instance.GetManualMuteStatusObj();
            }
        }
        private DIPSWStatusObj DIPSWObj
        {
            get
            {
                // ここで取得するDIPSWStatusObjは、Unitのデータオブジェクトではないので利用時に注意！
                return DataDynamic.Instance.GetDIPSWStatusObj();
            }
        }


        public PresetMemoryViewModel MemoryViewModel
        {
            get
            {
                if (this._MemoryViewModel == null)
                {
                    // Created on first read and kept, so every binding shares one memory view
                    // model.
                    this._MemoryViewModel = new PresetMemoryViewModel();
                }
                return this._MemoryViewModel;
            }
        }
        public StatusLEDViewModel ConnectLED
        {
            get
            {
                if (this._ConnectLED == null)
                {
                    // Built around the unit status object with the key ConnectStatus and cached
                    // for later reads.
                    this._ConnectLED = new StatusLEDViewModel(this.DataObj, "ConnectStatus");
                }
                return this._ConnectLED;
            }
        }
        public ContactStatusLEDViewModel ManualMuteLED
        {
            get
            {
                if (this._ManualMuteLED == null)
                {
                    this._ManualMuteLED = new ContactStatusLEDViewModel(this.ManualMuteStatusObj);
                }
                return this._ManualMuteLED;
            }
        }
        public DIPSWStatusLEDViewModel HiImpedanceLED
        {
            get
            {
                if (this._HiImpedanceLED == null)
                {
                    // HiImpedanceLED and MaintenanceLED are both built from the DIP switch status
                    // object, each with its own key.
                    this._HiImpedanceLED = new DIPSWStatusLEDViewModel(this.DIPSWObj, "HiImpStatus");
                }
                return this._HiImpedanceLED;
            }
        }
        public DIPSWStatusLEDViewModel MaintenanceLED
        {
            get
            {
                if (this._MaintenanceLED == null)
                {
                    this._MaintenanceLED = new DIPSWStatusLEDViewModel(this.DIPSWObj, "MaintenanceSWStatus");
                }
                return this._MaintenanceLED;
            }
        }
        /// <summary>
        /// Only an explicit Offline hides the status items. Every other state, including ones
        /// added later, shows them. Hidden keeps their layout space, where Collapsed would not.
        /// </summary>
        public Visibility StatusItemVisible
        {
            get
            {
                // The state is read on every get rather than cached, so raising the notification
                // is enough to refresh the binding.
                ConnectState ctState = DataDynamic.Instance.GetConnectState();
                switch (ctState)
                {
                    case ConnectState.Offline:
                        return Visibility.Hidden;
                    case ConnectState.Online:
                    default:
                        return Visibility.Visible;
                }
            }
        }
        #endregion

        #region Event Handler
        private void UnitNameObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only a NameText change is relayed; other properties of the name object are
                // ignored.
                if (e.PropertyName == "NameText")
                {
                    this.OnPropertyChanged("NameText");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void IPDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // An IPAddress change is announced as IPAddressText, the formatted string bound in
                // the view.
                if (e.PropertyName == "IPAddress")
                {
                    this.OnPropertyChanged("IPAddressText");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void DataDynamic_NotifyUnitConnectStatusChanged(object sender, NotifyUnitConnectStatusEventArgs e)
        {
            try
            {
                // Raised for every connect status change, whatever the arguments hold; the getter
                // then reads the current state.
                this.OnPropertyChanged("StatusItemVisible");
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
        #region Command Methods
        #endregion
    }
}
