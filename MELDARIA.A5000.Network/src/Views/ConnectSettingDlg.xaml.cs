using System.Windows;

namespace MELDARIA.A5000.Network.Views
{
    /// <summary>
    /// ConnectSettingDlg.xaml の相互作用ロジック(通信設定: 機器検索、IP設定、バージョン確認)
    /// </summary>
    public partial class ConnectSettingDlg : Window
    {
        public ConnectSettingDlg()
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// Finish: the bound VersionNextCommnad takes over the selected unit's address, and the
        /// dialog ends with true.
        /// </summary>
        private void FinishButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
