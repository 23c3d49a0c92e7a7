/*
 * Code-behind for VersionCheckCtrl; its constructor only builds the control from its XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.A5000.Network.Views
{
    /// <summary>
    /// VersionCheckCtrl.xaml の相互作用ロジック
    /// </summary>
    public partial class VersionCheckCtrl : UserControl
    {
        public VersionCheckCtrl()
        {
            InitializeComponent();
        }
    }
}
