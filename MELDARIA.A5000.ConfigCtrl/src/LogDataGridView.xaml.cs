/*
 * Sets the log grid's column headers from localized resources and numbers each row header from 1
 * as rows load. A second handler method keeps the grid scrolled to the newest entry while the user
 * is already viewing the end of the list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.A5000.ConfigCtrl.Properties;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// Interaction logic for LogDataGridView.xaml
    /// </summary>
    public partial class LogDataGridView : UserControl
    {
        public LogDataGridView()
        {
            InitializeComponent();
            m_cTime.Header = Properties.Resources.MEINTENANCE_TIME;
            m_cEvent.Header = Properties.Resources.MEINTENANCE_EVENT;
            m_cContents.Header = Properties.Resources.MEINTENANCE_CONTENTS;
            m_cCounter.Header = Properties.Resources.MEINTENANCE_COUNTER;
            m_cStatusTime.Header = Properties.Resources.MEINTENANCE_STATUSTIME;

            // GetIndex is zero-based, so the first row shows "1".
            m_DataGrid.LoadingRow += delegate(object s, DataGridRowEventArgs e)
            {
                e.Row.Header = (e.Row.GetIndex() + 1).ToString();
            };
        }

        private void m_DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                bool bDoScrollToView = false;

                // Scrolls only when the last row's container exists and is visible, or failing
                // that the container five rows from the end. A grid scrolled further up is left
                // where it is.
                DataGridRow drLast = m_DataGrid.ItemContainerGenerator.ContainerFromIndex(
                    m_DataGrid.Items.Count - 1) as DataGridRow;

                if (drLast != null && drLast.IsVisible)
                {   //最終行が見えてる
                    bDoScrollToView = true;
                }

                else
                {
                    DataGridRow drLast5 = m_DataGrid.ItemContainerGenerator.ContainerFromIndex(
                        m_DataGrid.Items.Count - 5) as DataGridRow;

                    if (drLast5 != null && drLast5.IsVisible)
                    {   //最終から5つ以内の行が見えてる（もう１個追加されたら消える恐れあり）
                        bDoScrollToView = true;
                    }
                }

                if (bDoScrollToView)
                {
                   m_DataGrid.ScrollIntoView(m_DataGrid.Items[m_DataGrid.Items.Count - 1]); 
                }    
            }

            catch (Exception ex)
            {
                // Errors are logged and swallowed so a scrolling failure does not interrupt row
                // loading.
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
