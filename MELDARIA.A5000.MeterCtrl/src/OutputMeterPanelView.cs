/*
 * Code-behind for a user control; its constructor only loads the control's markup-defined content.
 */
namespace MELDARIA.A5000.MeterCtrl {
    
    
    /// <summary>
    /// OutputMeterPanelView
    /// </summary>
    public partial class OutputMeterPanelView : System.Windows.Controls.UserControl {
        
        public OutputMeterPanelView() {
            InitializeComponent();
        }
    }
}
