using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    /// <summary>
    /// CompPopupMenuView.xaml の相互作用ロジック
    /// </summary>
    public partial class CompPopupMenuView : UserControl
    {
        #region Constructers

        public CompPopupMenuView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
