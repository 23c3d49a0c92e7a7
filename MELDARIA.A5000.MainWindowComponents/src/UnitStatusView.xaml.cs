/*
 * Code-behind for the unit status panel; it only loads its XAML layout and holds no logic of its
 * own.
 */
namespace MELDARIA.A5000.MainWindowComponents
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
    /// <summary>
    /// UnitStatusView.xaml の相互作用ロジック
    /// </summary>
    public partial class UnitStatusView : UserControl
    {
        public UnitStatusView()
        {
            InitializeComponent();
        }
    }
}
