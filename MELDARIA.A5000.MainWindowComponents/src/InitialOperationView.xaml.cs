/*
 * Startup choice screen whose three buttons get localized captions right after the XAML layout
 * loads.
 */
namespace MELDARIA.A5000.MainWindowComponents
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// 起動時操作画面View
    /// </summary>
    public partial class InitialOperationView : UserControl
    {
        /// <summary>
        /// 起動時操作画面View
        /// </summary>
        public InitialOperationView()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates the named buttons; before that
            // call they are null.
            this.m_btnNew.Content = Data.Properties.Resources.INITIAL_OPE_NEW;
            this.m_btnOpen.Content = Data.Properties.Resources.INITIAL_OPE_OPEN;
            this.m_btnConnect.Content = Data.Properties.Resources.INITIAL_OPE_CONNECT;
        }
    }
}
