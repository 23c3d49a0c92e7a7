/*
 * Wraps one channel's meter view model for the monitor list. It passes the meter's channel info to
 * the channel-name base and exposes a brush chosen by the meter's channel kind.
 */
using System;
using System.Windows;
using System.Windows.Media;

using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.MonitorView
{
    public class MonitorMeterViewModel :ChNameViewModelBase
    {
        public MonitorMeterViewModel(MeterBoxViewModelBase vmMeter)
            : base(vmMeter.BoxEntity.ChInfo, false)
        {
            try
            {
                MeterViewModel = vmMeter;
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public MeterBoxViewModelBase MeterViewModel { get; private set; }

        public System.Windows.Media.Brush ChKindBrush
        {
            get
            {
                return ColorAttribute.GetChKindColorAttribute(MeterViewModel.BoxEntity.ChKind);
            }
        }
    }
}
