using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// PresetItemView.xaml の相互作用ロジック
    /// </summary>
    public partial class PresetItemView : UserControl
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PresetItemView()
        {
            // The layout and bindings are defined in XAML; this class adds no behaviour beyond
            // loading them.
            InitializeComponent();
        }
    }//PresetItemView
}//namespace MELDARIA.A5000.ConfigCtrl
