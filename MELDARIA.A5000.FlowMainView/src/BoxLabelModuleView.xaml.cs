using System.Windows.Controls;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// BoxLabelModuleView.xaml の相互作用ロジック
    /// </summary>
    public partial class BoxLabelModuleView : UserControl
    {
        /// <summary>
        /// モジュールラベルモジュールビュー
        /// </summary>
        public BoxLabelModuleView()
        {
            // Code-behind holds no logic; labels come from BoxLabelModuleViewModel bindings.
            InitializeComponent();
        }
    }
}
