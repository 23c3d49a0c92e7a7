/*
 * Builds the maintenance control from its XAML and then fills two headers and two button captions
 * with localized strings.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.A5000.ConfigCtrl.Properties;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// Interaction logic for MaintenanceSettingView.xaml
    /// </summary>
    public partial class MaintenanceSettingView : UserControl
    {
        public MaintenanceSettingView()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates the named elements these lines set.
            m_tbRealTime.Header = Properties.Resources.MEINTENANCE_REALTIMELOG;
            m_tbLogFile.Header = Properties.Resources.MEINTENANCE_LOGFILE;
            m_btnSave.Content = Properties.Resources.MEINTENANCE_BTN_SAVE;
            m_btnOpen.Content = Properties.Resources.MEINTENANCE_BTN_OPEN;
        }
    }
}
