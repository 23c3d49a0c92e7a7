using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// FloatingWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class FloatingWindow : Window
    {
        /// <summary>
        /// 基本ウインドウ_コンストラクタ
        /// </summary>
        public FloatingWindow()
        {
            try
            {
                InitializeComponent();

                // Handlers are attached before Owner is set so the load-time settings always run.
                Loaded += new RoutedEventHandler(FloatingWindow_Loaded);
                Closing += new CancelEventHandler(FloatingWindow_Closing);

                //フロートウインドウの特性設定
                Owner = Application.Current.MainWindow;  //メインウインドウからの相対関係を定義。
                //ウインドウのスタートアップ位置をどこにするか設定。ここではオーナーが表示しているディスプレイ上の中心
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw;
            }
        }

        /// <summary>
        /// ウインドウロード時処理
        /// </summary>
        /// <param name="sender">作成者</param>
        /// <param name="e">ロードイベント情報</param>
        private void FloatingWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //フロートウインドウの特性設定
                Owner = Application.Current.MainWindow;  //メインウインドウからの相対関係を定義。
                // Owner is set again here, and border, taskbar and focus settings are applied at
                // load rather than in the constructor.
                WindowStyle = WindowStyle.SingleBorderWindow;
                ShowInTaskbar = true;     //タスクバーに表記
                // Focus stays with the main window and this window is kept out of focus scope, so
                // it never takes keyboard focus.
                FocusManager.SetFocusedElement(Application.Current.MainWindow, this);
                FocusManager.SetIsFocusScope(this, false);
                Focusable = false;
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                // Errors at load are logged only, so the window still appears.
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// ウインドウを閉じる操作をキャンセルし、閉じるを無効化する。
        /// </summary>
        /// <param name="sender">作成者</param>
        /// <param name="e">キャンセルイベント情報</param>
        private void FloatingWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Closing is always cancelled, so this window is never destroyed by the user;
                // the view model's closing command hides it through the bound visibility state.
                e.Cancel = true;
                ((FloatingWindowViewModelBase)DataContext).ClosingCommand.Execute(null);
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
