using System.Windows.Controls;

namespace MELDARIA.A5000.SPEQCtrl
{
    /// <summary>
    /// SPEQDataSerializeView.xaml の相互作用ロジック
    /// </summary>
    public partial class SPEQDataSerializeView : UserControl
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public SPEQDataSerializeView()
        {
            // Loads the markup for this view.
            InitializeComponent();
        }     // constructor
    }     // class SPEQDataSerializeView
}     // namespace
