/*
 * Runs one of three synchronization sequences on the TCP manager at a time and reports one result
 * code to the caller's callback. Begin stores the callback, hooks one completion handler to the
 * three completion events and one error handler to the edit-port close and error events, then
 * starts the sequence. OnComplete takes and clears the callback under the lock and detaches every
 * handler before calling it. A second or late event therefore finds no callback, and a new
 * sequence may be started from inside the callback.
 */
using System;
using MELDARIA.A5000.Manager;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Network.Models
{
    /// <summary>
    /// 同期シーケンスの結果値
    /// </summary>
    internal enum ResponseValues
    {
        OK_SYNS = 0,
        NG_SYNS = -1,
    }

    /// <summary>
    /// 同期確認、同期実行、同期後処理の各シーケンスをヘルパーする
    /// </summary>
    internal class DataSyncHelper
    {
        #region 内部変数宣言
        // 通信マネージャー
        private readonly TcpNetworkManager _tcpManager;

        // シーケンス終了時コールバック
        private Action<int> _completeCallback;

        // シーケンス結果通知プロシージャ群
        private readonly EventHandler<NotifyTransactionEventArgs> _completeProc;
        private readonly EventHandler<NotifyDataEditEventArgs> _errorProc;
        #endregion

        #region コンストラクタ
        public DataSyncHelper()
        {
            try
            {
                _tcpManager = TcpNetworkManager.GetInstance();

                // The handlers are created once and kept, so Detach can remove the same delegate
                // instances.
                _completeProc = (x, y) => this.OnComplete(y.ResultCode);
                // Any close or error on the edit port reports NG_SYNS (-1), whatever the event
                // arguments hold.
                _errorProc = (x, y) => this.OnComplete((int)ResponseValues.NG_SYNS);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region 公開メソッド

        /// <summary>
        /// 同期確認シーケンスを開始する
        /// </summary>
        public void BeginCheckSync(Action<int> onComplete)
        {
            Begin(onComplete, _tcpManager.BeginCheckSync);
        }

        /// <summary>
        /// 同期実行シーケンスを開始する
        /// </summary>
        public void BeginSync(Action<int> onComplete)
        {
            Begin(onComplete, _tcpManager.BeginSynchronize);
        }

        /// <summary>
        /// 同期後処理(カレントメモリの同期)を開始する
        /// </summary>
        public void BeginAfterSync(Action<int> onComplete)
        {
            Begin(onComplete, _tcpManager.BeginSynchronizeCurrent);
        }

        /// <summary>
        /// 同期シーケンス中止。同期が済んでいなければ接続を閉じる
        /// </summary>
        public void TerminateSync(bool isNeedSynchronize)
        {
            // The callback is cleared without being called, so the caller's onComplete never runs
            // for a terminated sequence.
            Detach();
            if (isNeedSynchronize)
            {
                _tcpManager.Terminate();
            }
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// Only one sequence runs at a time, so one completion handler on the three events serves
        /// all of them; a closed or failed edit port ends the sequence as a failure.
        /// </summary>
        private void Begin(Action<int> onComplete, Func<bool> start)
        {
            // Checked first, because a stored null callback would look like no sequence running.
            if (onComplete == null) { throw new ArgumentNullException("onComplete"); }

            lock (this)
            {
                // A non-null callback means a sequence is running. The throw happens before any
                // subscription and outside the try, so it reaches the caller.
                if (_completeCallback != null)
                {
                    throw new InvalidOperationException("他のシーケンスが実行中です。");
                }
                _completeCallback = onComplete;
            }

            try
            {
                // Handlers are attached before start() runs, so a completion raised during start
                // is still caught.
                _tcpManager.NotifyCheckSyncComplete += _completeProc;
                _tcpManager.NotifySynchronizeComplete += _completeProc;
                _tcpManager.NotifySynchronizeCurrentComplete += _completeProc;
                _tcpManager.NotifyCloseEditPort += _errorProc;
                _tcpManager.NotifyErrorEditPort += _errorProc;

                // A false return or an exception from start is logged and reported to the callback
                // as NG_SYNS.
                if (!start())
                {
                    throw new ApplicationException("同期シーケンス異常");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                OnComplete((int)ResponseValues.NG_SYNS);
            }
        }

        private void Detach()
        {
            lock (this)
            {
                _completeCallback = null;
            }
            _tcpManager.NotifyCheckSyncComplete -= _completeProc;
            _tcpManager.NotifySynchronizeComplete -= _completeProc;
            _tcpManager.NotifySynchronizeCurrentComplete -= _completeProc;
            _tcpManager.NotifyCloseEditPort -= _errorProc;
            _tcpManager.NotifyErrorEditPort -= _errorProc;
        }

        private void OnComplete(int result)
        {
            Action<int> worker = null;
            lock (this)
            {
                // Taking and clearing the callback in one locked step ensures that only the first
                // of several racing events gets it.
                worker = _completeCallback;
                _completeCallback = null;
            }

            Detach();
            if (worker != null)
            {
                // The callback runs outside the lock and after Detach, so it may begin the next
                // sequence.
                worker(result);
            }
        }
        #endregion
    }
}
