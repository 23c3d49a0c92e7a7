using System.Windows.Controls;

namespace MELDARIA.A5000.VolumeCtrl
{
    /// <summary>
    /// VolumeBoxView.xaml の相互作用ロジック
    /// </summary>
    public partial class VolumeBoxView : UserControl
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public VolumeBoxView()
        {
            // No code-behind beyond loading the XAML.
            InitializeComponent();
        }
    }
}
