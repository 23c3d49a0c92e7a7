using System.Net;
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

        /// <summary>
        /// OK: the bound CommitCommand stores the input, and the dialog ends with true.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// IPアドレスの数値(先頭オクテットが上位)。int の値を long に広げるので、~マスクはホスト部だけを残す
        /// </summary>
        public static long GetValueOfIPAddress(IPAddress ipAddress)
        {
            byte[] aryAddress = ipAddress.GetAddressBytes();
            return (aryAddress[0] << 24) | (aryAddress[1] << 16) | (aryAddress[2] << 8) | aryAddress[3];
        }
    }
}
