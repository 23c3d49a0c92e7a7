/*
 * Code-behind for the CompMeterView user control; its constructor only builds the content defined
 * in XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.A5000.CompCtrl
{
    /// <summary>
    /// CompMeterView.xaml の相互作用ロジック
    /// </summary>
    public partial class CompMeterView : UserControl
    {
        #region Constructers

        public CompMeterView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
