/*
 * Code-behind for a control that shows a popup sub-view. Its close button ends the popup by
 * setting IsPopupOpen to false on the PopupSubViewModel in DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.SubViewCtrl
{
    /// <summary>
    /// PopupSubView.xaml の相互作用ロジック
    /// PopupSubViewModelのサブビューを閉じるボタン付きで表示する
    /// </summary>
    public partial class PopupSubView : UserControl
    {
        /// <summary>
        /// ポップアップサブビュー
        /// </summary>
        public PopupSubView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 閉じるボタン押下時処理
        /// </summary>
        private void m_btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ((PopupSubViewModel)DataContext).IsPopupOpen = false;
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                // If DataContext is null or of another type, the cast or the set throws, and the
                // error is only logged.
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
