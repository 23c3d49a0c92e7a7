/*
 * Code-behind for a user control that hands its graph element to the view model each time the
 * control's visibility changes. The constructor loads the XAML and subscribes to IsVisibleChanged.
 * The handler defers the hand-off through the dispatcher, then runs SetGraphRectCmd on the
 * DataContext when it is a GraphWndViewModelBase.
 */
#region namespace
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;
#endregion namespace

#region using
#endregion using

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// EQWndView.xaml の相互作用ロジック
    /// </summary>
    public partial class EQWndView : UserControl
    {
        #region .ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="EQWndView"/> class.
        /// </summary>
        public EQWndView()
        {
            try
            {
                InitializeComponent();
                // Fires on both showing and hiding, so the hand-off repeats on every change.
                this.IsVisibleChanged += new DependencyPropertyChangedEventHandler( EQWndView_IsVisibleChanged );
            }
            catch ( Exception ex )
            {
                LoggingHelper.ErrorLog( ex );
                throw ex;
            }
        }

        /// <summary>
        /// Something Tab is Choiced
        /// </summary>
        private void EQWndView_IsVisibleChanged( object sender, DependencyPropertyChangedEventArgs e )
        {
            try
            {
                // Loaded priority runs after pending layout work, so m_GraphWnd has its arranged
                // size when the command gets it. This try block only covers queuing the work, not
                // its later run.
                this.Dispatcher.BeginInvoke( new Action( () =>
                {
                    GraphWndViewModelBase vmData = this.DataContext as GraphWndViewModelBase;
                    // Any other DataContext, or none, leaves this a no-op.
                    if ( vmData != null )
                    {
                        vmData.SetGraphRectCmd.Execute( this.m_GraphWnd );
                    }
                } ), System.Windows.Threading.DispatcherPriority.Loaded );
            }
            catch ( Exception ex )
            {
                LoggingHelper.ErrorLog( ex );
                throw ex;
            }
        }
        #endregion .ctor
    }
}
