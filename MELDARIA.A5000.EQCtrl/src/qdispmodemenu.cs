/*
 * Context menu offering the three Q display formats. Each item gets its own RoutedCommand named
 * after its QDispMode value, and a matching command binding is placed on the menu. When an item is
 * chosen, the command name is parsed back into the enum value and passed to the callback given to
 * the constructor. The item for the mode passed in at construction is shown checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using System.Windows.Controls.Primitives;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// Q表示形式選択メニュー用ビューモデル
    /// </summary>
    public class QDispModeMenu : ContextMenu
    {
        #region Field
        private Action<QDispMode> m_dlgSetQDispMode;
        private QDispMode m_nDispMode;
        #endregion
        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dlgSetQDispMode">Q表示形式設定処理</param>
        /// <param name="nDispMode">Q表示形式</param>
        public QDispModeMenu(Action<QDispMode> dlgSetQDispMode, QDispMode nDispMode)
        {
            try
            {
                m_dlgSetQDispMode = dlgSetQDispMode;
                m_nDispMode = nDispMode;

                this.FontSize = 11;
				
                AddQItem(MELDARIA.A5000.EQCtrl.Properties.Resources.IDS_QDISP_QVALUEDECIMAL, QDispMode.QValueDecimal);
                AddQItem(MELDARIA.A5000.EQCtrl.Properties.Resources.IDS_QDISP_OCTBANDFRACTION, QDispMode.OctBandFraction);
                AddQItem(MELDARIA.A5000.EQCtrl.Properties.Resources.IDS_QDISP_OCTBANDDECIMAL, QDispMode.OctBandDecimal);

            }
            catch (Exception except)
            {
                LoggingHelper.ErrorLog(except);
                throw except;
            }
        }
        #endregion

        #region Private method
		private void cmdBind_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				RoutedCommand cmd = e.Command as RoutedCommand;
				if (cmd != null)
				{
					// Works because AddQItem names each command with its QDispMode value's
					// ToString(), e.g. OctBandDecimal, which parses back to the same value.
					QDispMode nDispMode = (QDispMode)Enum.Parse(typeof(QDispMode), cmd.Name);
					m_dlgSetQDispMode(nDispMode);
				}
			}
			catch (Exception except)
			{
				LoggingHelper.ErrorLog(except);
			}
		}

		private void cmdBind_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Every item stays enabled.
			e.CanExecute = true;
		}

		private void AddQItem(string sHeader, QDispMode nDispMode)
		{
			RoutedCommand rcmd = new RoutedCommand(nDispMode.ToString(), typeof(QDispModeMenu));
			CommandBinding cmdBind = new CommandBinding(rcmd);
			cmdBind.Executed += new ExecutedRoutedEventHandler(cmdBind_Executed);
			cmdBind.CanExecute += new CanExecuteRoutedEventHandler(cmdBind_CanExecute);

			MenuItem objMenuItem = new MenuItem();
			objMenuItem.Header = sHeader;
			objMenuItem.Command = rcmd;
			// Only the mode given at construction is checked; choosing another item calls the
			// callback but leaves the check marks as built.
			if (m_nDispMode == nDispMode)
			{
				objMenuItem.IsChecked = true;
			}
			this.Items.Add(objMenuItem);

			// Placed on the menu, so a command routed up from its menu item finds this handler.
			this.CommandBindings.Add(cmdBind);
		}
        #endregion
    }
}
