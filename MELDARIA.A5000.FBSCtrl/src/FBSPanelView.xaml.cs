/*
 * Code-behind for the FBS point panel view; its constructor only loads the layout declared in the
 * matching XAML file through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.FBSCtrl
{
    /// <summary>
    /// FBSPanelView.xaml の相互作用ロジック
    /// </summary>
    public partial class FBSPanelView : UserControl
    {
        public FBSPanelView()
        {
            InitializeComponent();
        }
    }
}
