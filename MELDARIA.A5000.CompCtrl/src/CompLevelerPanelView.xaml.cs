/*
 * Code-behind for a XAML user control whose constructor only loads its markup. A failure during
 * loading is logged and then rethrown, so the control is never half-built.
 */
using System;
using System.Windows.Controls;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    //-------------------------------------------------------------------------
    /// <summary>
    /// CompLevelerPanelView.xaml の相互作用ロジック
    /// </summary>
    public partial class CompLevelerPanelView : UserControl
    {
        #region CompLevelerPanelView -

        public CompLevelerPanelView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
 
        }

        #endregion CompLevelerPanelView -
    }
}
