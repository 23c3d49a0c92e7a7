/*
 * Code-behind for the preset settings view; after InitializeComponent it sets the headers of the
 * memory group box and the primary reference group box from resources.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// PresetSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class PresetSettingView : UserControl
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PresetSettingView()
        {
            InitializeComponent();

            m_gbMemory.Header = Properties.Resources.PRESET_CONFIG;
            m_gbPrimaryReference.Header = Properties.Resources.PRESET_PRIMARYREFERENCE;
        }
    }//PresetSettingView
}//namespace MELDARIA.A5000.ConfigCtrl
