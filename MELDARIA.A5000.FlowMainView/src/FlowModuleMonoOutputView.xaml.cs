using System.Windows.Controls;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// FlowModuleMonoOutputView.xaml の相互作用ロジック
    /// TO フロー用、モノラルchユーザコントロール
    /// </summary>
    public partial class FlowModuleMonoOutputView : UserControl
    {
        /// <summary>
        /// フロー用モノラルユーザコントロール
        /// </summary>
        public FlowModuleMonoOutputView()
        {
            // Code-behind holds no logic; everything is bound to FlowModuleMonoOutputViewModel
            // from the XAML.
            InitializeComponent();
        }
    }
}
