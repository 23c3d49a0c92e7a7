using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// Interaction logic for QPopupMenuView.xaml
    /// </summary>
    public partial class QPopupMenuView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; behaviour lives in its view model.
        /// </summary>
        public QPopupMenuView()
        {
            InitializeComponent();
        }
    }
}
