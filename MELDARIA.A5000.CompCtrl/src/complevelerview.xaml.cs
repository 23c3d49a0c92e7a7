/*
 * Code-behind for the CompLevelerCtrlView user control. It loads its XAML content, and if that
 * throws, it logs the exception before rethrowing so the failure still reaches whoever creates the
 * view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.CompCtrl
{
    /// <summary>
    /// CompLevelerCtrlView.xaml の相互作用ロジック
    /// </summary>
    public partial class CompLevelerCtrlView : UserControl
    {
        #region Constructers

        public CompLevelerCtrlView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception objException)
            {
                LoggingHelper.ErrorLog(objException);
                throw objException;
            }
        }

        #endregion
    }
}
