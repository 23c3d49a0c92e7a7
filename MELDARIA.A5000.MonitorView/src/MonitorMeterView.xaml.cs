/*
 * Code-behind for the meter row control; it only loads the markup defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.MonitorView
{
    public partial class MonitorMeterView : UserControl
    {
        public MonitorMeterView()
        {
            InitializeComponent();
        }
    }
}
