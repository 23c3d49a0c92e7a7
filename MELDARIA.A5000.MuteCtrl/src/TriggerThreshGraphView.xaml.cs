/*
 * Code-behind for the trigger threshold graph user control; it only loads the control's
 * XAML-defined content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.MuteCtrl
{
    /// <summary>
    /// TriggerThreshGraphView.xaml の相互作用ロジック
    /// </summary>
    public partial class TriggerThreshGraphView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TriggerThreshGraphView()
        {
            this.InitializeComponent();
        }
    }
}
