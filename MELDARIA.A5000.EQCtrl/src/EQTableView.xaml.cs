/*
 * Code-behind for the EQ table user control. The constructor only loads the XAML markup, logging
 * any failure and rethrowing it to the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// EQTableView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EQTableView : UserControl
    {
        public EQTableView()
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
    }
}
