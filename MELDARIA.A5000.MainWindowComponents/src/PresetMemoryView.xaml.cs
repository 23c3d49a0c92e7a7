/*
 * Code-behind for the preset memory view, which only loads its markup-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.MainWindowComponents
{
    /// <summary>
    /// PresetMemoryView.xaml の相互作用ロジック
    /// </summary>
    public partial class PresetMemoryView : UserControl
    {
        public PresetMemoryView()
        {
            InitializeComponent();
        }
    }
}
