using System.Windows.Controls;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// マイポップアップメニュー-用ビュー
    /// </summary>
    public partial class TypePopupMenuView : UserControl
    {
        /// <summary>
        /// 構築
        /// </summary>
        public TypePopupMenuView()
        {
            // Loads the menu layout from XAML and nothing else.
            InitializeComponent();
        }
    }
    //EOF
}
