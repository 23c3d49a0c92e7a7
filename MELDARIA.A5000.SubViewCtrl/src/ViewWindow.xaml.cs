/*
 * Code-behind for the window of a managed view: the constructor binds a ManagedViewWindowViewModel
 * as DataContext. Failures are logged and rethrown.
 */
using System;
using System.Windows;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.SubViewCtrl
{
    /// <summary>
    /// ViewWindow.xaml の相互作用ロジック
    /// 管理対象ビューのViewModelのビューをモードレスウインドウで表示する
    /// </summary>
    public partial class ViewWindow : Window
    {
        /// <summary>
        /// 管理対象ビュー用ウインドウコンストラクタ
        /// </summary>
        /// <param name="vm">管理対象ビュー用ウインドウViewModel</param>
        public ViewWindow(ManagedViewWindowViewModel vm)
        {
            try
            {
                InitializeComponent();

                DataContext = vm;
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Rethrown so the caller does not receive a half-built window.
                throw;
            }
        }
    }
}
