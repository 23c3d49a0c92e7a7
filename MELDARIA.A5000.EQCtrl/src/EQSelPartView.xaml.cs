/*
 * Code-behind for a user control whose constructor only loads its XAML layout, logging any failure
 * before passing the exception on to the caller.
 */
#region namespace
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
#endregion namespace

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// EQSelPartView.xaml の相互作用ロジック
    /// </summary>
    public partial class EQSelPartView : UserControl
    {
        #region .ctor
        public EQSelPartView()
        {
            try
            {
                this.InitializeComponent();
            }
            catch ( Exception ex )
            {
                // The exception is recorded before it propagates, so construction still fails for
                // the caller.
                LoggingHelper.ErrorLog( ex );
                throw ex;
            }
        }
        #endregion .ctor
    }
}
