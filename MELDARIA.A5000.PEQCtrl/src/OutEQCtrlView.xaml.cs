/*
 * Code-behind for a WPF user control; the constructor only loads the layout defined in the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.A5000.PEQCtrl
{
    /// <summary>
    /// OutEQCtrlView.xaml の相互作用ロジック
    /// </summary>
    public partial class OutEQCtrlView : UserControl
    {
        #region コンストラクタ
        public OutEQCtrlView()
        {
            this.InitializeComponent();
        }
        #endregion

    }
}
