using System.Windows.Controls;

namespace MELDARIA.A5000.VolumeCtrl
{
    /// <summary>
    /// VolumeSubView.xaml の相互作用ロジック
    /// </summary>
    public partial class VolumeSubView : UserControl
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public VolumeSubView()
        {
            // No code-behind beyond loading the XAML.
            InitializeComponent();
        }
    }
}
