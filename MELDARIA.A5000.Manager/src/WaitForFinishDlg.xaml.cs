/*
 * Shows a wait dialog with a message, placed under the application's main window. The one-argument
 * constructor only shows the message. The timed constructor hooks Loaded and Closed. On Loaded, a
 * TimerHelper timer with id 1 is started for m_nWaitTimeout milliseconds. When it fires,
 * OnWaitTimeout stops it, sets IsTimeout and closes the window. Closed stops the timer if it is
 * still running. IsTimeout lets a caller tell a timeout apart from any other close.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Manager
{
    public partial class WaitForFinishDlg
    {
        // メンバー変数 ==========================================================+
        #region メンバー変数
        TimerHelper m_thWait;
        /// <summary>
        /// Timer length in milliseconds, set only by the timed constructor. It is read when the
        /// window has loaded.
        /// </summary>
        int m_nWaitTimeout;
        #endregion
        // コンストラクタ ==========================================================+
        #region コンストラクタ
        // -----------------------------------------------------------------------+
        // メソッド
        // -----------------------------------------------------------------------+
        #region メソッド
        // -----------------------------------------------------------------------+
        /// コンストラクタ（タイムアウト無し）
        ///<param name="sMessage">表示メッセージ</param>
        // -----------------------------------------------------------------------+
        public WaitForFinishDlg(string sMessage)
        {
            // Logged and rethrown, so the caller sees a failed construction.
            try
            {
                InitializeComponent();
                this.m_lblMessage.Text = sMessage;

                this.Owner = System.Windows.Application.Current.MainWindow;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        // -----------------------------------------------------------------------+
        /// コンストラクタ（タイムアウト有り）
        ///<param name="sMessage">表示メッセージ</param>
        ///<param name="nWaitTimeout">タイマー値(ms)</param>
        // -----------------------------------------------------------------------+
        public WaitForFinishDlg(string sMessage, int nWaitTimeout)
        {
            try
            {
                InitializeComponent();
                this.m_lblMessage.Text = sMessage;

                // Only this constructor hooks Loaded and Closed, so a dialog built without a
                // timeout never starts a timer. Only Owner is set here; unlike the other
                // constructor, the startup location is not set.
                this.Loaded += new RoutedEventHandler(WaitForFinish_Loaded);
                this.Closed += new EventHandler(WaitForFinish_Closed);
                this.m_nWaitTimeout = nWaitTimeout;

                this.Owner = System.Windows.Application.Current.MainWindow;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// -----------------------------------------------------------------+
        ///Loaded時の処理
        ///<param name="sender">通知元</param>
        ///<param name="e">イベントデータ</param>
        /// -----------------------------------------------------------------+
        private void WaitForFinish_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The timer is created on Loaded, so the countdown starts when the window has
                // loaded rather than when the dialog object is built.
                m_thWait = new TimerHelper();

                if (m_thWait != null)
                {
                    // Timer id 1 is used for registering, starting, and stopping in the Closed
                    // handler, so all three must use the same id.
                    m_thWait.RegisterTimer(1, OnWaitTimeout);

                    // 待ち始め
                    m_thWait.Start(1, m_nWaitTimeout);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// -----------------------------------------------------------------+
        ///Closed時の処理
        ///<param name="sender">通知元</param>
        ///<param name="e">イベントデータ</param>
        /// -----------------------------------------------------------------+
        private void WaitForFinish_Closed(object sender, EventArgs e)
        {
            try
            {
                // If OnWaitTimeout already ran, m_thWait is null and this is skipped. A close
                // before the timeout stops timer 1 here, so OnWaitTimeout is not called later.
                if (m_thWait != null)
                {
                    m_thWait.Stop(1);
                    m_thWait = null;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// -----------------------------------------------------------------+
        ///タイマーからの通知
        ///<param name="sender">通知元</param>
        ///<param name="e">イベントデータ</param>
        /// -----------------------------------------------------------------+
        private void OnWaitTimeout(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped through the Tag of the DispatcherTimer that raised the
                // event. If the sender is not a DispatcherTimer, no timer is stopped here.
                DispatcherTimer timer = sender as DispatcherTimer;
                if (timer != null)
                {
                    m_thWait.Stop(timer.Tag);
                }
                // Cleared before Close, so the Closed handler that Close raises sees null and does
                // not stop the timer again.
                m_thWait = null;

                // Close時にif(m_thWait != null)が不発となってしまうので強引にnull不問でGuiで捕らえてCloseさせる
                this.IsTimeout = true;
                // IsTimeout is set first, so it is already true when the Closed handler runs and
                // when the caller reads it.
                this.Close();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
        #endregion

        // プロパティ =========================================================================+
        #region プロパティ
        // -------------------------------------------------------------------------------------+
        // public
        // -------------------------------------------------------------------------------------+
        #region Public
        public bool IsTimeout
        {
            // False unless OnWaitTimeout has run. A dialog closed any other way reports false.
            get;
            private set;
        }

        #endregion
        #endregion
    }
}
