using System.Windows.Controls;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// FlowMainView.xaml の相互作用ロジック
    /// </summary>
    public partial class FlowMainView : UserControl
    {
        /// <summary>
        /// フローメインビュー
        /// </summary>
        public FlowMainView()
        {
            // Code-behind holds no logic; the view binds to FlowMainViewModel.
            InitializeComponent();
        }
    }
}
