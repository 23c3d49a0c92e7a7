/*
 * Code-behind for a port setting view. It fills the port labels and range texts from resources.
 * When DataDynamic reports the unit online, it disables the value box and sets a tooltip with the
 * reason. Once loaded, the value box gets focus with its text selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// PortSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class PortSettingView : UserControl
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PortSettingView()
        {
            InitializeComponent();

            m_txtExtPort.Text = Properties.Resources.PORT_EXT_TITLE;
            m_txtExtRange.Text = Properties.Resources.PORT_EXT_RANGE;
            m_txtMeterPort.Text = Properties.Resources.PORT_METER_TITLE;
            m_txtMeterRange.Text = Properties.Resources.PORT_METER_RANGE;

            // Checked only once, at construction; a later change in connection state does not
            // re-enable or disable the box here.
            if (DataDynamic.IsOnline)
            {
                this.m_txtValue.IsEnabled = false;

                var tool = new ToolTip();
                tool.Content = Data.Properties.Resources.MES_ONLINE_DISABLE;
                this.ToolTip = tool;
            }

            // Focus is deferred to Loaded because a WPF element must be in the visual tree before
            // it can take keyboard focus.
            this.Loaded += new RoutedEventHandler(PortSettingView_Loaded);
        }//PortSettingView

        /// <summary>
        /// 表示時フォーカス
        /// </summary>
        private void PortSettingView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Selecting before focusing means the whole current value is highlighted, so
                // typing replaces it.
                this.m_txtValue.SelectAll();
                this.m_txtValue.Focus();
            }
            catch (Exception ex)
            { LoggingHelper.ErrorLog(ex); }
        }//PortSettingView_Loaded()
    }//PortSettingView
}//namespace MELDARIA.A5000.ConfigCtrl
