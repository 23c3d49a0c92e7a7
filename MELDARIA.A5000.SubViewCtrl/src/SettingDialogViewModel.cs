/*
 * Wraps an ISettingViewModel for a modal setting dialog. The title comes from the content's
 * ViewName. OKCommand is enabled by the content's CanOKExecute; it runs the content's OKExecute,
 * then raises RequestClose. SettingWindow handles RequestClose by setting DialogResult.
 */
using System;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.SubViewCtrl
{
    /// <summary>
    /// 設定ダイアログ用ViewModelクラス
    /// </summary>
    public class SettingDialogViewModel
    {
        #region メンバフィールド
        /// <summary>
        /// OKボタン用コマンドを保持するメンバ
        /// </summary>
        private ICommand _OKCommand;
        #endregion メンバフィールド

        #region コンストラクタ
        /// <summary>
        /// 設定ダイアログ用ViewModelコンストラクタ
        /// </summary>
        /// <param name="content">ダイアログに表示する設定ViewModel</param>
        public SettingDialogViewModel(ISettingViewModel content)
        {
            // The content is fixed for the life of this object. The title and the command both
            // read it.
            Content = content;
        }
        #endregion コンストラクタ

        #region イベント
        /// <summary>
        /// OK実行後、ダイアログを閉じるよう要求するイベント
        /// </summary>
        public event EventHandler RequestClose;
        #endregion イベント

        #region プロパティ
        /// <summary>
        /// ダイアログに表示する設定ViewModel
        /// </summary>
        public ISettingViewModel Content { get; private set; }

        /// <summary>
        /// ダイアログのタイトル
        /// </summary>
        public string Title { get { return Content.ViewName; } }

        /// <summary>
        /// OKボタン用コマンド
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (_OKCommand == null)
                {
                    // Built once, on the first get, with its execute and can-execute bound to this
                    // Content.
                    _OKCommand = new DelegateCommand(OKExecute, Content.CanOKExecute);
                }
                return _OKCommand;
            }
        }
        #endregion プロパティ

        #region プライベートメソッド
        /// <summary>
        /// 設定を実行し、ダイアログを閉じるよう要求する
        /// </summary>
        private void OKExecute()
        {
            try
            {
                // If OKExecute throws, RequestClose is not raised. The error is logged and the
                // dialog stays open.
                Content.OKExecute();
                // With no listener attached, nothing closes the dialog after OK.
                if (RequestClose != null)
                {
                    RequestClose(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion プライベートメソッド
    }
}
