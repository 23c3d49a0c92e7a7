/*
 * Code-behind for the CompLevelerView user control; its constructor only loads the content defined
 * in XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.A5000.CompCtrl
{
    /// <summary>
    /// CompLevelerView.xaml の相互作用ロジック
    /// </summary>
    public partial class CompLevelerView : UserControl
    {
        #region Constructers

        public CompLevelerView()
        {
			InitializeComponent();
        }

        #endregion

    }
}
