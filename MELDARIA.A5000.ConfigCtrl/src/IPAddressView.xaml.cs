/*
 * Code-behind for an IP address entry view whose only logic selects all of a TextBox's text when
 * it receives focus, so typing replaces the whole field.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// IPAddressView.xaml の相互作用ロジック
    /// </summary>
    public partial class IPAddressView : UserControl
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public IPAddressView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// フォーカスが当たった時に全選択
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender may be any element the handler is attached to; the as-cast plus null
                // check ignores non-TextBox senders, and any exception is logged rather than
                // propagated.
                TextBox txt = sender as TextBox;
                if (txt != null)
                    txt.SelectAll();
            }
            catch (Exception ex)
            { LoggingHelper.ErrorLog(ex); }
        }//TextBox_GotFocus()
    }//IPAddressView
}//namespace MELDARIA.A5000.ConfigCtrl
