/*
 * Code-behind for the up-down menu control's view; it only loads the markup defined for the
 * control.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace MELDARIA.A5000.PartsCtrl
{
    /// <summary>
    /// UpDownMenuCtrlView.xaml の相互作用ロジック
    /// </summary>
    public partial class UpDownMenuCtrlView : UserControl
    {

        public UpDownMenuCtrlView()
        {
            InitializeComponent();
        }
    }
}
