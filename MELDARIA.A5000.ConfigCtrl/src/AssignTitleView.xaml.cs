/*
 * Code-behind for a WPF user control whose constructor only builds the content declared in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// Interaction logic for AssignTitleView.xaml
    /// </summary>
    public partial class AssignTitleView : UserControl
    {
        public AssignTitleView()
        {
            InitializeComponent();
        }
    }
}
