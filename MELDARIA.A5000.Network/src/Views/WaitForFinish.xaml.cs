/*
 * Code-behind for a wait window. After loading its XAML, it takes the application's main window as
 * its owner and opens centred over it.
 */
using System.Windows;

namespace MELDARIA.A5000.Network.Views
{
    /// <summary>
    /// WaitForFinish.xaml の相互作用ロジック
    /// </summary>
    public partial class WaitForFinish : Window
    {
        public WaitForFinish()
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;


        }
    }
}
