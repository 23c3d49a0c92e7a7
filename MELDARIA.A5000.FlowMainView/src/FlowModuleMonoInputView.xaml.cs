using System.Windows.Controls;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// FlowModuleMonoInputView.xaml の相互作用ロジック
    /// TO フロー用、モノラルchユーザコントロール
    /// </summary>
    public partial class FlowModuleMonoInputView : UserControl
    {
        /// <summary>
        /// フロー用モノラルユーザコントロール
        /// </summary>
        public FlowModuleMonoInputView()
        {
            // Code-behind holds no logic; everything is bound to FlowModuleMonoInputViewModel from
            // the XAML.
            InitializeComponent();
        }
    }
}
