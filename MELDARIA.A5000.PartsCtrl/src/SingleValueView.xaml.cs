/*
 * Code-behind for a single-value entry view. Once the control has loaded, it selects all text in
 * the value box and gives that box focus, so typing replaces the current value at once.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
using System.Windows.Threading;

namespace MELDARIA.A5000.PartsCtrl
{
    /// <summary>
    /// SingleValueView.xaml の相互作用ロジック
    /// </summary>
    public partial class SingleValueView : UserControl
    {
        public SingleValueView()
        {
            try
            {
                InitializeComponent();

                //以下にフォーカス設定処理を記述しないこと。
                //別スレッドでDispatcherPriority.Inputイベントで処理を加えると
                //スレッド間でのデータアクセスでエラーが発生する場合がある。

                this.Loaded += new RoutedEventHandler(SingleValueView_Loaded);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        private void SingleValueView_Loaded(object sender, RoutedEventArgs e )
        {
            try
            {
                m_txtValue.SelectAll();
                m_txtValue.Focus();
            }
            catch (Exception ex)
            {
                // Errors here are logged and swallowed, so a failed focus does not stop the view
                // from loading, unlike the constructor, which rethrows.
                LoggingHelper.ErrorLog(ex);
            }
        
        }
    }
}
