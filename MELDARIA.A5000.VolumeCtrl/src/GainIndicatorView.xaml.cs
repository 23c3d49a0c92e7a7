/*
 * Code-behind for the gain indicator control; it only loads the layout defined in markup.
 */
using System.Windows.Controls;

namespace MELDARIA.A5000.VolumeCtrl
{
    /// <summary>
    /// GainIndicatorView.xaml の相互作用ロジック
    /// </summary>
    public partial class GainIndicatorView : UserControl
    {
        public GainIndicatorView()
        {
            InitializeComponent();
        }
    }
}
