/*
 * Asks one unit for its version number over a TCP connection and reports the outcome once through
 * the callback given at construction. Received bytes are buffered in a queue and fed to a message
 * parser until a QueryVersionNo reply is complete; its number is stored in VersionNo and the
 * callback gets true. A close, a connect or receive timeout, or a processing error gives false
 * instead. Each path clears the callback after invoking it, so later events, such as the
 * disconnect after success, cannot report a second result.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Threading;
using MELDARIA.A5000.Network.Common;
using MELDARIA.A5000.Network.Properties;
using MELDARIA.A5000.Manager;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Network.Models
{
    /// <summary>
    /// 通信中のバージョン確認用クラス
    /// </summary>
    public partial class VersionConfig
    {
        #region //  インスタンス変数

        /// <summary>
        /// 受信データキュー
        /// </summary>
        private FIFOQueue _ReceiveQueue = new FIFOQueue(4096);
        /// <summary>
        /// 解析途中の受信メッセージパーサ
        /// </summary>
        private DataEditMessageParser _ReceiveParser;
        /// <summary>
        /// TCPクライアント
        /// </summary>
        private TCPAsyncClient _TCPClient;
        /// <summary>
        /// 結果処理
        /// </summary>
        private Action<VersionConfig, bool> _ResultAction;
        /// <summary>
        /// タイムアウトタイマー
        /// </summary>
        private TimerHelper _TimeoutTimer;
        /// <summary>
        /// 機器情報
        /// </summary>
        private TOAIPCFG m_meldariaIPCFG;
        #endregion

        #region //  列挙型
        /// <summary>
        /// These keys identify the timers held by _TimeoutTimer. The timeout handlers stop the
        /// expired timer through its Tag, and ProcessReceive stops RECEIVE when data arrives.
        /// </summary>
        public enum TIMERKEY
        {
            CONNECT, RECEIVE
        }
        #endregion

        #region //  コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VersionConfig(IPAddress ipAddress, Action<VersionConfig, bool> dlgResult)
        {
            // Create is in VersionConfig.Connect.cs. The rethrow uses "throw ex", which resets the
            // stack trace to this constructor.
            try
            {
                Create(ipAddress, dlgResult);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VersionConfig(TOAIPCFG meldariaIPCFG, Action<VersionConfig, bool> dlgResult)
        {
            try
            {
                // The configuration is stored before Create, so ResultConfig returns this instance
                // rather than a new placeholder.
                m_meldariaIPCFG = meldariaIPCFG;
                Create(meldariaIPCFG.HostAddress, dlgResult);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region //  プロパティ

        /// <summary>
        /// 接続先機器のIPアドレス
        /// </summary>
        public IPAddress HostAddress { get; private set; }
        /// <summary>
        /// 接続先機器情報(結果により変わるものチェック用)
        /// </summary>
        public TOAIPCFG ResultConfig
        {
            // Without a stored configuration, each read builds a fresh placeholder TOAIPCFG from
            // HostAddress, so changes made to it are not kept between reads.
            get { return m_meldariaIPCFG != null ? m_meldariaIPCFG : new TOAIPCFG(HostAddress); }
        }
        /// <summary>
        /// バージョンNo
        /// </summary>
        public uint VersionNo { get; private set; }
        #endregion

        #region //  パブリックメソッド

        /// <summary>
        /// クローズ時の処理
        /// </summary>
        /// <param name="client"></param>
        public void ProcessClose(TCPAsyncClient client)
        {
            try
            {
                // The timer is closed first, but even if that throws, the finally block still
                // reports failure unless a result was already delivered.
                _TimeoutTimer.Close();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
            finally
            {
                if (_ResultAction != null)
                {
                    _ResultAction(this, false);
                    _ResultAction = null;
                }
            }
        }

        /// <summary>
        /// データ受信時の処理
        /// </summary>
        /// <param name="client"></param>
        /// <param name="aryReceiveData"></param>
        public void ProcessReceive(TCPAsyncClient client, byte[] aryReceiveData)
        {
            try
            {
                // Data has arrived, so the receive timeout is stopped before parsing.
                _TimeoutTimer.Stop(TIMERKEY.RECEIVE);

                // The parser is kept until the reply is complete, since it has already read the
                // header of a reply whose contents are still to come.
                if (_ReceiveParser == null)
                {
                    _ReceiveParser = new DataEditMessageParser();
                }
                DataEditMessageParser pm = _ReceiveParser;
                // Bytes are appended to the queue before parsing, so a reply split across several
                // receive calls is handled once enough has arrived. When Parsing returns false,
                // nothing more happens until the next receive.
                _ReceiveQueue.Write(aryReceiveData);
                if (pm.Parsing(_ReceiveQueue))
                {
                    if (pm.Command == DataEditCommand.QueryVersionNo)
                    {
                        // The four bytes are reversed before BitConverter, so on a little-endian
                        // host they are read as big-endian; for example, 00 01 02 03 gives
                        // 0x00010203, which is 66051.
                        Func<byte[], int, UInt32> func = (data, nStartIndex) =>
                        {
                            byte[] ar = new byte[4];
                            Array.Copy(data, nStartIndex, ar, 0, ar.Length);
                            Array.Reverse(ar);
                            return BitConverter.ToUInt32(ar, 0);
                        };

                        // The first data block of the reply must be exactly 8 bytes, and only its
                        // first four become the version number. Any other length closes the
                        // connection and fails through the catch below.
                        if (pm.Data[0].Length != 8)
                        {
                            _TCPClient.Close();
                            throw new Exception("QueryVersionNo:pm.Data.Length != 8");
                        }

                        VersionNo = func(pm.Data[0], 0);

                        if (_ResultAction != null)
                        {
                            _ResultAction(this, true);
                            _ResultAction = null;
                        }

                        // The result is delivered before disconnecting, and the callback has been
                        // cleared, so a close event that follows cannot report failure.
                        client.Disconnect();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);

                // A parsing error ends the exchange with false if no result was delivered yet, and
                // then the connection is dropped.
                if (_ResultAction != null)
                {
                    _ResultAction(this, false);
                    _ResultAction = null;
                }
                client.Disconnect();
            }
        }
        #endregion

        #region //  プライベートメソッド
        /// <summary>
        /// 接続タイムアウトタイマー満了時のイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnConnectTimeout(Object sender, EventArgs e)
        {
            // どの操作でもsenderはDispatcherTimerで99.999%OK
            try
            {
                // The timer's Tag identifies which TIMERKEY timer to stop. A sender that is not a
                // DispatcherTimer skips stopping and closing but still reports failure in finally.
                DispatcherTimer timer = sender as DispatcherTimer;
                if (timer != null)
                {
                    _TimeoutTimer.Stop(timer.Tag);
                    _TCPClient.Close();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
            finally
            {
                if (_ResultAction != null)
                {
                    _ResultAction(this, false);
                    _ResultAction = null;
                }
            }
        }

        /// <summary>
        /// 受信タイムアウトタイマー満了時のイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnReceiveTimeout(Object sender, EventArgs e)
        {
            // どの操作でもsenderはDispatcherTimerで99.999%OK
            try
            {
                DispatcherTimer timer = sender as DispatcherTimer;
                if (timer != null)
                {
                    _TimeoutTimer.Stop(timer.Tag);
                    // Unlike the connect timeout, the receive timeout closes the client only while
                    // it is still connected.
                    if (_TCPClient.Connected)
                    {
                        _TCPClient.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
            finally
            {
                if (_ResultAction != null)
                {
                    _ResultAction(this, false);
                    _ResultAction = null;
                }
            }
        }
        #endregion
    }
}
