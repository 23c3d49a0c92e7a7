using System.Windows.Controls;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// パラメータ-EQ表示の編集画面-用ビュー
    /// </summary>
    public partial class EQPanelView : UserControl
    {
        /// <summary>
        /// 構築
        /// </summary>
        public EQPanelView()
        {
            // Loads the XAML-defined layout; the panel adds no behaviour of its own beyond the
            // markup.
            InitializeComponent();
        }
    }
    //EOF
}
