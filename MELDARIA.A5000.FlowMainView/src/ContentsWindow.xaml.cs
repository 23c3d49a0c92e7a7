/*
 * Window that hosts the contents views. After loading its XAML it makes the application's main
 * window its owner and centers itself over that owner when first shown. Any failure during this
 * setup is logged and rethrown.
 */
using System;
using System.Windows;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// ContentsWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ContentsWindow:Window
    {
        /// <summary>
        /// 基本ウインドウ_コンストラクタ
        /// </summary>
        public ContentsWindow()
        {
            try
            {
                InitializeComponent();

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
    }
}
