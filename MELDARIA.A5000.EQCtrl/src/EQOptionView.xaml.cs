/*
 * Sets up the EQ option panel: once InitializeComponent has built the XAML elements, the
 * constructor fills the lock, resolution and view group box headers and the scale button label
 * from resource strings.
 */
using System.Windows.Controls;
using System.Windows.Threading;

using MELDARIA.UsabilityHelper;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// EQOptionView
    /// </summary>
    public partial class EQOptionView : UserControl
    {
        //***************************************
        //  Constructors
        //***************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EQOptionView()
        {
            InitializeComponent();

            // These assignments must come after InitializeComponent, which creates the named m_gb
            // and m_btn elements.
            m_gbLock.Header = Data.Properties.Resources.EQ_OPTION_LOCK;
            m_gbResolution.Header = Data.Properties.Resources.EQ_OPTION_RESOLUTION;
            m_gbView.Header = Data.Properties.Resources.EQ_OPTION_VIEW;
            // The scale label comes from this project's own resources, while the three headers
            // above come from the Data namespace's resources.
            m_btnScale.Content = Properties.Resources.EQ_SCALE;
        }
    }
}
