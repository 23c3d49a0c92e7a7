/*
 * Code-behind for the expandable preset-name area; it only loads its XAML layout and holds no
 * logic of its own.
 */
namespace MELDARIA.A5000.MainWindowComponents
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// PresetMemoryExtensionView.xaml の相互作用ロジック
    /// </summary>
    public partial class PresetMemoryExtensionView : UserControl
    {
        #region Constructor
        /// <summary>
        /// プリセット名表示領域の展開View
        /// </summary>
        public PresetMemoryExtensionView()
        {
            this.InitializeComponent();
        }
        #endregion
    }
}
