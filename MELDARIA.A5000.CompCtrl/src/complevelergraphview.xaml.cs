/*
 * Code-behind for the CompLevelerGraphView user control; the constructor only calls
 * InitializeComponent to build the XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    /// <summary>
    /// CompLevelerGraphView.xaml の相互作用ロジック
    /// </summary>
    public partial class CompLevelerGraphView : UserControl
    {
        #region .Constructers

        public CompLevelerGraphView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
