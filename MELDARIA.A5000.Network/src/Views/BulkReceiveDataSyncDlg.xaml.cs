/*
 * Sets up the bulk receive data sync dialog so that it is owned by the application's main window
 * and opens centred over it.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.A5000.Network.Views
{
    /// <summary>
    /// BulkRecieveDataSyncDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class BulkReceiveDataSyncDlg : Window
    {
        public BulkReceiveDataSyncDlg()
        {
            this.InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }
    }
}
