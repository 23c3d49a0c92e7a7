/*
 * Runs one connection check against a device through the shared TcpNetworkManager and reports the
 * outcome to a single callback. BeginCheckConnection stores the callback, subscribes to the
 * manager's events and opens the edit port. A connect event then starts the manager's check, whose
 * completion event supplies the result code, while a disconnect, an error or any thrown step
 * reports -1. Whichever path finishes first takes the callback and unsubscribes, so the callback
 * runs at most once per sequence.
 */
using System;
using System.Net;
using MELDARIA.A5000.Manager;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Network.Models
{
    /// <summary>
    /// 接続確認シーケンス関連の処理をヘルパーするスレッドセーフETC
    /// </summary>
    public class ConnectCheckHelper
    {
        #region 内部定数宣言
        private const int RESULT_FAILED = -1;
        #endregion

        #region 内部変数宣言
        // 通信マネージャー
        private readonly TcpNetworkManager _tcpManager;

        // シーケンス終了時コールバック
        private Action<int> _completeCallback;

        // 接続実行結果通知プロシージャ群
        private readonly EventHandler<NotifyDataEditEventArgs> _connectCompleteProc;
        private readonly EventHandler<NotifyDataEditEventArgs> _connectErrorProc;
        private readonly EventHandler<NotifyTransactionEventArgs> _checkConnectCompleteProc;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 接続確認ヘルパークラスのコンストラクター
        /// </summary>
        public ConnectCheckHelper()
        {
            try
            {
                // 通信マネージャー初期化
                _tcpManager = TcpNetworkManager.GetInstance();

                // 接続結果のプロシージャを作っておく
                _connectCompleteProc = (x, y) => this.OnConnectComplete(true);
                // The handlers are created once and kept in fields, so TerminateCheckConnect can
                // remove these same instances; a new lambda there would not match.
                _connectErrorProc = (x, y) => this.OnConnectComplete(false);
                _checkConnectCompleteProc = (x, y) => this.OnCheckConnectComplete(y.ResultCode);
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
        /// 接続確認シーケンスを開始する
        /// </summary>
        /// <param name="ip">対象装置のIPアドレス</param>
        /// <param name="onComplete">接続確認シーケンスが終了した時に通知するコールバック</param>
        public void BeginCheckConnection(IPAddress ip, Action<int> onComplete)
        {
            if (ip == null) { throw new ArgumentNullException("ip"); }
            if (onComplete == null) { throw new ArgumentNullException("onComplete"); }

            // 他のシーケンスを実行できないように早めにロックする
            lock (this)
            {
                // A stored callback means a sequence is running; it is cleared only on completion
                // or termination.
                if (_completeCallback != null)
                {
                    throw new InvalidOperationException("他のシーケンスが実行中です。");
                }
                _completeCallback = onComplete;
            }

            // ここで個々のプロセス毎に通知されるようにプロシージャ群を関連付ける
            try
            {
                _tcpManager.NotifyCheckConnectComplete += _checkConnectCompleteProc;
                _tcpManager.NotifyConnectEditPort += _connectCompleteProc;
                _tcpManager.NotifyDisconnectEditPort += _connectErrorProc;
                _tcpManager.NotifyErrorEditPort += _connectErrorProc;

                _tcpManager.Prepare(ip);
                if (!_tcpManager.BeginOpenEditPort())
                {
                    throw new ApplicationException("リアルタイム制御通信、接続異常");
                }
            }
            catch
            {
                // Failures are reported through the callback with -1 instead of being thrown, and
                // the callback then runs on the caller's thread before this method returns.
                OnCheckConnectComplete(RESULT_FAILED);
                return;
            }
        }

        /// <summary>
        /// 接続確認シーケンス中止
        /// </summary>
        public void TerminateCheckConnect()
        {
            try
            {
                lock (this)
                {
                    _completeCallback = null;
                }
                // プロシージャの関連付けをはずす
                _tcpManager.NotifyCheckConnectComplete -= _checkConnectCompleteProc;
                _tcpManager.NotifyConnectEditPort -= _connectCompleteProc;
                _tcpManager.NotifyDisconnectEditPort -= _connectErrorProc;
                _tcpManager.NotifyErrorEditPort -= _connectErrorProc;
            }
            catch
            {
                // 何もしない
            }
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public void Terminate()
        {
            // Also shuts down the shared manager, unlike TerminateCheckConnect, which only drops
            // the callback and the handlers.
            TerminateCheckConnect();
            _tcpManager.Terminate();
        }

        #endregion

        #region 非公開メソッド
        void OnConnectComplete(bool isSuccess)
        {
            try
            {
                if (!isSuccess)
                {
                    throw new ApplicationException("リアルタイム制御通信、接続異常");
                }

                // The check starts only after the edit port reports connected; its result is
                // delivered through the NotifyCheckConnectComplete handler.
                if (!_tcpManager.BeginCheckConnection())
                {
                    throw new ApplicationException("接続待機シーケンス異常");
                }
            }
            catch
            {
                OnCheckConnectComplete(RESULT_FAILED);
                return;
            }
        }

        void OnCheckConnectComplete(int result)
        {
            Action<int> worker = null;
            lock (this)
            {
                // Swapping the callback out under the lock lets only the first completing path
                // invoke it; later paths find null.
                worker = _completeCallback;
                _completeCallback = null;
            }

            // The handlers are removed before the callback runs, so the callback can begin a new
            // sequence without the old handlers still attached.
            TerminateCheckConnect();
            if (worker != null)
            {
                worker(result);
            }
        }
        #endregion
    }
}
