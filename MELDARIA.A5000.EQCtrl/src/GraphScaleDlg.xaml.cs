/*
 * Code-behind for a modal scale-settings dialog bound to a GraphScaleDlgViewModel. The view model
 * edits values live, so OK only closes the dialog. A Cancel result instead calls the view model's
 * ScaleCancelExecute when the window closes. The window centres on the application's main window
 * and can be dragged by its body.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// GraphScaleDlg.xaml 的互動邏輯
    /// </summary>
    public partial class GraphScaleDlg : Window
    {
        /// <summary>
        /// 視窗初始化
        /// </summary>
        /// <param name="vm">傳入View Model物件</param>
        public GraphScaleDlg(GraphScaleDlgViewModel vm)
        {
            try
            {
                InitializeComponent();

                //為了讓未使用Client Area的視窗也能置中
                Owner = System.Windows.Application.Current.MainWindow;
                // CenterOwner only works with an Owner, which is why the main window is assigned
                // first.
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

                this.DataContext = vm;
            }
            catch (System.Exception ex)
            {
                ex.ErrorLog();
                throw ex;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // On a window opened with ShowDialog, setting DialogResult also closes it, which
                // in turn fires Window_Closed.
                this.DialogResult = true;
            }
            catch (System.Exception ex)
            {
                ex.ErrorLog();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = false;
            }
            catch (System.Exception ex)
            {
                ex.ErrorLog();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                // DialogResult is a nullable bool, so a null result does not match here. Only an
                // explicit false triggers the cancel.
                if (this.DialogResult == false)
                {
                    var vm = this.DataContext as GraphScaleDlgViewModel;
                    if (vm != null) vm.ScaleCancelExecute();
                }
            }
            catch (System.Exception ex)
            {
                ex.ErrorLog();
            }
        }

        private void NoneStyleWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left mouse button is down, and that error is logged
            // rather than propagated.
            try { this.DragMove(); }
            catch (System.Exception ex) { ex.ErrorLog(); }
        }
    }
}
