/*
 * Code-behind for a user control whose constructor only loads its markup-defined content.
 */
namespace MELDARIA.A5000.MeterCtrl {
    
    
    /// <summary>
    /// InputMeterPanelView
    /// </summary>
    public partial class InputMeterPanelView : System.Windows.Controls.UserControl {
        
        public InputMeterPanelView() {
            InitializeComponent();
        }
    }
}
