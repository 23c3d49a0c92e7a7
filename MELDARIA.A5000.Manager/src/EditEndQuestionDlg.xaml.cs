/*
 * Asks the user what to do with data that is still being edited: store it, discard it, or cancel.
 * The constructor fills the title, message and button captions from resource strings and puts the
 * current memory number into the store and discard captions. It can hide the store button, and it
 * sets ResultEditEnd to Cancel. One click handler maps the clicked button to ResultEditEnd and
 * sets DialogResult: true after Store or Trash, false after Cancel. A caller reads ResultEditEnd
 * once the dialog has closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Data.Properties;

namespace MELDARIA.A5000.Manager
{
    public partial class EditEndQuestionDlg : Window
    {
        // コンストラクタ ==========================================================+
        #region コンストラクタ
        // -----------------------------------------------------------------------+
        // プロパティ
        // -----------------------------------------------------------------------+
        #region プロパティ
        /// -----------------------------------------------------------------+
        /// イベント終了時の結果
        /// -----------------------------------------------------------------+
        public EditEndResult ResultEditEnd
        {
            get;
            // Set only inside this dialog: to Cancel by the constructor, then to Store or Trash by
            // the click handler.
            private set;
        }
        #endregion

        // -----------------------------------------------------------------------+
        // メソッド
        // -----------------------------------------------------------------------+
        #region メソッド
        /// -----------------------------------------------------------------+
        /// コンストラクタ
        /// <param name="bIsDisabledStore">保存ボタンを表示しないかどうか。表示しない場合はtrue。</param>
        /// -----------------------------------------------------------------+
        public EditEndQuestionDlg(bool bIsDisabledStore)
        {
            // Any failure while building the dialog is logged and then rethrown, so the code
            // creating the dialog sees the exception.
            try
            {
                InitializeComponent();

                // With the application's main window as Owner, the CenterOwner setting on the next
                // line opens the dialog centred over that window.
                this.Owner = System.Windows.Application.Current.MainWindow;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // The message is two resource strings joined by a newline: the data-editing notice
                // first, then the click instruction.
                this.Title = MELDARIA.A5000.Data.Properties.Resources.EDITEND_DISCONNECT;
                string sMessage =
                    MELDARIA.A5000.Data.Properties.Resources.DOC_MES_DATAEDITING + "\n"
                    + MELDARIA.A5000.Data.Properties.Resources.EDITEND_CLICK;

                m_txtLabel.Text = sMessage;

                // The memory number is formatted once and passed as argument {0} to both the store
                // and discard caption formats; a format item above {0} would make String.Format
                // throw, which the catch logs and rethrows.
                String sButtonMemNo = DataStatic.CurrentMemoryNo.ToString();

                this.m_btnStore.Content = String.Format(MELDARIA.A5000.Data.Properties.Resources.EDITEND_STORE, sButtonMemNo);
                this.m_btnTrash.Content = String.Format(MELDARIA.A5000.Data.Properties.Resources.EDITEND_TRASH, sButtonMemNo);
                this.m_btnCancel.Content = MELDARIA.A5000.Data.Properties.Resources.DIALOG_CANCEL;

                // 保存無効の場合は、保存ボタンを非表示にする
                if (bIsDisabledStore)
                {
                    // Collapsed, unlike Hidden, also frees the button's layout space, so only the
                    // discard and cancel buttons take room.
                    this.m_btnStore.Visibility = Visibility.Collapsed;
                }

                // This is the default result, so if the window closes without Store or Trash being
                // clicked, ResultEditEnd reads Cancel.
                this.ResultEditEnd = EditEndResult.Cancel;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }


        /// -----------------------------------------------------------------+
        /// ボタンクリック時のイベントハンドラ
        /// -----------------------------------------------------------------+
        private void ButtonBase_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button comes from e.OriginalSource; if that is not a Button, the handler
                // does nothing and the dialog stays open.
                Button senderButton = e.OriginalSource as Button;
                if (senderButton != null)
                {
                    // キャンセル時は閉じるだけ
                    if (senderButton == this.m_btnCancel)
                    {
                        // ResultEditEnd is not touched here, so it keeps the Cancel set by the
                        // constructor. In WPF, setting DialogResult on a window shown with
                        // ShowDialog also closes it.
                        this.DialogResult = false;
                    }
                    // それ以外は何かしら選ばれている。
                    else
                    {
                        // Starts from Cancel, so a button other than store or discard that reaches
                        // this branch still closes the dialog with DialogResult true but with a
                        // Cancel result.
                        EditEndResult editEndResult = EditEndResult.Cancel;
                        if (senderButton == this.m_btnStore)
                        {
                            editEndResult = EditEndResult.Store;
                        }
                        else if (senderButton == this.m_btnTrash)
                        {
                            editEndResult = EditEndResult.Trash;
                        }

                        // 結果を格納
                        this.ResultEditEnd = editEndResult;
                        // 結果をもってクローズ
                        this.DialogResult = true;
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failing click leaves the dialog open.
                LoggingHelper.ErrorLog(ex);
            }

        }

        #endregion
        #endregion
    }
}
