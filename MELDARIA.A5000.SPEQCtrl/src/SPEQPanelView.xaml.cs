using System.Windows.Controls;

namespace MELDARIA.A5000.SPEQCtrl
{
    /// <summary>
    /// SPEQPanelView.xaml の相互作用ロジック
    /// </summary>
    public partial class SPEQPanelView : UserControl
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public SPEQPanelView()
        {
            // Loads the markup for this view.
            InitializeComponent();
        }     // SPEQPanelView
    }
}   // namespace
