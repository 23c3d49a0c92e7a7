/*
 * Builds one group of meters for a single channel kind. The constructor walks every channel of
 * that kind, asks the supplied delegate for each channel's meter view model, wraps the result and
 * adds it to a collection that is exposed for binding. The heading text comes from the kind.
 */
using System;
using System.Collections.ObjectModel;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.MonitorView
{
    public class LevelModuleViewModel : ViewModelBase
    {
        ObservableCollection<MonitorMeterViewModel> _MeterViewModels = new ObservableCollection<MonitorMeterViewModel>();
        public LevelModuleViewModel(ChKind nChKind, Func<ChannelInfo, MeterBoxViewModelBase> dlgGetMeterViewModel)
        {
            try
            {
                this.ChKind = nChKind;

                foreach (ChannelInfo info in ChannelInfo.ChannelInfoEnumeration(nChKind))
                {
                    // Rows keep the order in which ChannelInfoEnumeration yields channels. If the
                    // delegate throws, the error is logged and rethrown, so the caller gets no
                    // module.
                    _MeterViewModels.Add(new MonitorMeterViewModel(dlgGetMeterViewModel.Invoke(info)));
                }
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        ChKind ChKind { get; set; }
        
        public string MeterViewNameText
        {
            get
            {
                return ChKind.ToStringExt();
            }
        }
        
        public ObservableCollection<MonitorMeterViewModel> MeterViewModels
        {
            get
            {
                return _MeterViewModels;
            }
        }
    }
}
