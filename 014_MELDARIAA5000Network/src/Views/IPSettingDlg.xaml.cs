using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.A5000.Network.Views
{
    /// <summary>
    /// IPSettingDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class IPSettingDlg : Window
    {
        /// <summary>
        /// IP設定ダイアログ
        /// </summary>
        public IPSettingDlg()
        {
            InitializeComponent();
            // Focus is given to the first host field so typing can start as soon as the dialog
            // opens.
            HostInput1.Focus();
            // The owner is set before showing so CenterOwner can center the dialog on the main
            // window.
            this.Owner = System.Windows.Application.Current.MainWindow;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }
    }
}
