/*
 * Shows a SettingDialogViewModel as a modal dialog owned by the main window. When the view model
 * requests closing after OK, the window sets DialogResult to true. On Closed, the content is
 * disposed if it implements IDisposable, whichever way the window was closed.
 */
using System;
using System.Windows;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.SubViewCtrl
{
    /// <summary>
    /// SettingWindow.xaml の相互作用ロジック
    /// 設定ViewModelのビューをOK/キャンセル付きのモーダルダイアログで表示する
    /// </summary>
    public partial class SettingWindow : Window
    {
        #region メンバフィールド
        private SettingDialogViewModel _ViewModel;
        #endregion メンバフィールド

        /// <summary>
        /// 設定ダイアログコンストラクタ
        /// </summary>
        /// <param name="vm">設定ダイアログ用ViewModel</param>
        public SettingWindow(SettingDialogViewModel vm)
        {
            try
            {
                InitializeComponent();

                // Owned by the main window, so the dialog stays in front of it.
                Owner = Application.Current.MainWindow;
                _ViewModel = vm;
                DataContext = vm;
                _ViewModel.RequestClose += ViewModel_RequestClose;
                Closed += SettingWindow_Closed;
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Rethrown after logging, so the caller does not receive a half-built window.
                throw;
            }
        }

        /// <summary>
        /// OK実行後の終了要求時処理
        /// </summary>
        private void ViewModel_RequestClose(object sender, EventArgs e)
        {
            try
            {
                // Setting DialogResult closes a window shown with ShowDialog. On a window not
                // shown modally, WPF throws InvalidOperationException, which is only logged here.
                DialogResult = true;
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// ウインドウクローズ時処理：表示していた設定ViewModelを破棄する
        /// </summary>
        private void SettingWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                // This runs on every close, including cancel and the close box, so the content is
                // disposed even when OK was never pressed.
                IDisposable content = _ViewModel.Content as IDisposable;
                if (content != null)
                {
                    content.Dispose();
                }
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
