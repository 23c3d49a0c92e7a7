using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// UnitNameSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class UnitNameSettingView : UserControl
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public UnitNameSettingView()
        {
            // All layout and bindings are in XAML.
            InitializeComponent();
        }
    }//UnitNameSettingView
}//namespace MELDARIA.A5000.ConfigCtrl
