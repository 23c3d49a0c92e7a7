using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// PrimaryPresetSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class PrimaryPresetSettingView : UserControl
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PrimaryPresetSettingView()
        {
            InitializeComponent();
        }
    }//PrimaryPresetSettingView
}//namespace MELDARIA.A5000.ConfigCtrl
