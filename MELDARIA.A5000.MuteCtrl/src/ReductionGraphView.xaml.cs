/*
 * Code-behind for the reduction graph user control; it only loads the control's XAML-defined
 * content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.MuteCtrl
{
    /// <summary>
    /// ReductionGraphView.xaml の相互作用ロジック
    /// </summary>
    public partial class ReductionGraphView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReductionGraphView()
        {
            this.InitializeComponent();
        }
    }
}
