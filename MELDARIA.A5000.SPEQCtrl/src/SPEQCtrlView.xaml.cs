using System.Windows.Controls;


namespace MELDARIA.A5000.SPEQCtrl
{
    /// <summary>
    /// SPEQCtrlView.xaml の相互作用ロジック
    /// </summary>
    public partial class SPEQCtrlView : UserControl
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public SPEQCtrlView()
        {
            // Loads the markup for this view.
            InitializeComponent();
        }     // SPEQCtrlView
    }     // class
}     // namespace
