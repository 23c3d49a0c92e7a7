/*
 * Code-behind for the FBS control view; its constructor only loads the layout declared in the
 * matching XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FBSCtrl
{
    /// <summary>
    /// FBSCtrlView.xaml の相互作用ロジック
    /// </summary>
    public partial class FBSCtrlView : UserControl
    {
        public FBSCtrlView()
        {
            InitializeComponent();
        }

    }
}
