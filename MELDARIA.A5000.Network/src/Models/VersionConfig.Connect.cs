/*
 * Opens a TCP connection to a unit and sends it a firmware version query, with a timer bounding
 * each stage. Create registers both timeouts, arms the connect one and starts connecting. The
 * client then calls ProcessConnect, which stops that timer, builds the query, arms the receive
 * timeout and sends. The receive and close callbacks and the two timeout handlers passed in Create
 * continue the sequence from there. On a failure here, _ResultAction reports false and is cleared.
 */
using System;
using System.Net;
using System.Text;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Manager;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Network.Models
{
    /// <summary>
    /// 通信中のバージョン確認用クラス(接続とバージョン問い合わせ送信)
    /// </summary>
    public partial class VersionConfig
    {
        #region //  定数

        /// <summary>
        /// 接続タイムアウト(ms)
        /// </summary>
        private const int CONNECT_TIMEOUT = 5000;
        /// <summary>
        /// 応答タイムアウト(ms)
        /// </summary>
        private const int RECEIVE_TIMEOUT = 5000;
        #endregion

        #region //  プライベートメソッド

        /// <summary>
        /// Connects to the unit's edit port, whose replies DataEditMessageParser reads, and arms the
        /// connect timeout; the version query follows in ProcessConnect.
        /// </summary>
        private void Create(IPAddress ipAddress, Action<VersionConfig, bool> dlgResult)
        {
            HostAddress = ipAddress;
            _ResultAction = dlgResult;

            // Both keys are registered up front, because the connect timer starts here and the
            // receive timer starts later in ProcessConnect.
            _TimeoutTimer = new TimerHelper();
            _TimeoutTimer.RegisterTimer(TIMERKEY.CONNECT, OnConnectTimeout);
            _TimeoutTimer.RegisterTimer(TIMERKEY.RECEIVE, OnReceiveTimeout);

            _TCPClient = new TCPAsyncClient(ProcessConnect, ProcessReceive, ProcessClose);
            // The timer starts before BeginConnect, so a connection attempt that never calls back
            // still ends in OnConnectTimeout.
            _TimeoutTimer.Start(TIMERKEY.CONNECT, CONNECT_TIMEOUT);
            _TCPClient.BeginConnect(ipAddress, DataConst.M_TCPPORT_SYNCEDIT);
        }

        /// <summary>
        /// 接続時の処理: バージョン問い合わせ("U", コマンド, 内容バイト数0)を送る
        /// </summary>
        private void ProcessConnect(TCPAsyncClient client, bool bSuccess)
        {
            try
            {
                _TimeoutTimer.Stop(TIMERKEY.CONNECT);
                if (!bSuccess)
                {
                    throw new Exception("QueryVersionNo:connect failed " + HostAddress);
                }

                // Query layout: byte 0 is ASCII 'U', byte 1 is the command code, and bytes 2–3
                // hold the content length 0 in the order EndianHelper.Change gives. For zero, both
                // bytes are 0 in either order.
                byte[] aryQuery = new byte[4];
                aryQuery[0] = Encoding.ASCII.GetBytes("U")[0];
                aryQuery[1] = Convert.ToByte(DataEditCommand.QueryVersionNo);
                Array.Copy(BitConverter.GetBytes(EndianHelper.Change((short)0)), 0, aryQuery, 2, 2);

                // The receive timeout is armed before the send, so the wait for the reply is
                // bounded from the moment the query goes out.
                _TimeoutTimer.Start(TIMERKEY.RECEIVE, RECEIVE_TIMEOUT);
                client.BeginSend(aryQuery, null);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Closing the timer keeps either timeout from firing after this failure.
                _TimeoutTimer.Close();
                if (_ResultAction != null)
                {
                    _ResultAction(this, false);
                    // Clearing the callback after the call means this path reports the result at
                    // most once.
                    _ResultAction = null;
                }
            }
        }
        #endregion
    }
}
