/*
 * Runs the status TCP connection to the unit: it keeps the link alive, parses incoming status
 * messages and routes each one to the data layer. After a successful connect, the query timer
 * drives SendLiveCheck, which sends one alive query and arms a 60000 ms wait-ack timer. A
 * QueryAlive reply stops that timer; if it fires first, the socket is closed. Received bytes go
 * through a DataStatusMessageParser that survives across calls until a whole message is parsed,
 * then OnReceiveStatus dispatches by command. Connect, disconnect and close events are forwarded
 * to the owning TcpNetworkManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using System.Net.Sockets;
using System.Windows.Threading;

using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Manager
{
    public class DataStatusManager : DataCommManagerBase
    {
        /// <summary>
        /// ステータス確認時間
        /// 15000mSec
        /// </summary>
        private const int CHECK_ALIVE_INTERVAL = 15000;
        /// <summary>
        /// 生存確認応答タイムアウト時間
        /// 60000mSec
        /// </summary>
        private const int CHECK_ALIVE_TIMEOUT = 60000;

        /// <summary>
        /// Keys identifying the two timers registered with the base class _TimeoutTimer: the
        /// periodic alive query and the reply watchdog.
        /// </summary>
        private const int TIMER_KEY_QUERY = 0;
        private const int TIMER_KEY_WAITACK = 1;

        /// <summary>
        /// Owner that receives OnConnectStatusPort, OnDisconnectStatusPort and OnCloseStatusPort;
        /// null when built with the parameterless constructor, in which case those notifications
        /// are skipped.
        /// </summary>
        private TcpNetworkManager _parent;
        /// <summary>
        /// Holds a parser that has consumed a partial message, so the next NotifyOnReceive call
        /// continues it instead of starting over; null when no message is in progress.
        /// </summary>
        private DataStatusMessageParser _StatusMessageParser;

        public DataStatusManager()
            : base(DataConst.M_TCPPORT_STATUS)//ユニットポート番号 32221
        {
            try
            {
                this._StatusMessageParser = null;

                // Both timers are only registered here; nothing runs until NotifyOnConnect starts
                // the query timer.
                _TimeoutTimer.RegisterTimer(TIMER_KEY_QUERY, new EventHandler(this.OnLiveCheck));
                _TimeoutTimer.RegisterTimer(TIMER_KEY_WAITACK, new EventHandler(this.OnLiveTimeout));
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the timers are registered before the
        /// parent is stored.
        /// </summary>
        public DataStatusManager(TcpNetworkManager parent)
            : this()
        {
            try
            {
                this._parent = parent;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Timer callback that only attempts a send; errors are logged and not rethrown, so a
        /// failed attempt does not stop later ticks.
        /// </summary>
        void OnLiveCheck(object sender, EventArgs e)
        {
            try
            {
                this.SendLiveCheck();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Fires when no QueryAlive reply arrived within CHECK_ALIVE_TIMEOUT. The watchdog is
        /// stopped first so it cannot fire again while the close is handled.
        /// </summary>
        void OnLiveTimeout(object sender, EventArgs e)//接続断処理
        {
            try
            {
                this._TimeoutTimer.Stop(TIMER_KEY_WAITACK);
                //status端切断
                if (null != this.TCPClient)
                {
                    this.TCPClient.Close();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Builds and sends the alive query, then arms the reply watchdog. Nothing is sent while
        /// disconnected or while a previous query is still waiting for its reply, so at most one
        /// query is outstanding.
        /// </summary>
        private void SendLiveCheck()
        {
            try
            {
                if (true != this.IsDisconnected && !this._TimeoutTimer.IsEnabled(TIMER_KEY_WAITACK))
                {
                    // Seven bytes: 'U' (1) + command (1) + the Int16 field (2) + three trailing
                    // bytes (3). The Int16 value 3 equals the count of bytes that follow it.
                    Byte[] bytes = new Byte[7];
                    using (MemoryStream ms = new MemoryStream(bytes))
                    {
                        using (BinaryWriter bw = new BinaryWriter(ms))
                        {
                            bw.Write(Encoding.ASCII.GetBytes("U"));
                            bw.Write(Convert.ToByte(DataStatusCommand.QueryAlive));
                            // The Int16 goes through EndianHelper.Change before being written,
                            // because BinaryWriter itself writes little-endian.
                            bw.Write(EndianHelper.Change(Convert.ToInt16(0x0003)));
                            bw.Write(Convert.ToByte(0x01));
                            bw.Write(Convert.ToByte(0x01));
                            bw.Write(Convert.ToByte(0x02));

                            bw.Close();//add clear
                        }
                    }

                    // The watchdog starts only when the bytes were actually handed to the socket,
                    // so an unconnected client never triggers OnLiveTimeout.
                    if (null != this.TCPClient && true == TCPClient.Connected)
                    {
                        TCPClient.BeginSend(bytes,null);
                        this._TimeoutTimer.Start(TIMER_KEY_WAITACK, CHECK_ALIVE_TIMEOUT);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Any failure while building or sending tears the connection down through the base
                // class rather than leaving a half-working link.
                this.DeleteResource();//エラー時は切断処理
            }
        }

        /// <summary>
        /// Called once per fully parsed message; lstData is the parser's list of data blocks for
        /// that command.
        /// </summary>
        private void OnReceiveStatus(DataStatusCommand command, List<byte[]> lstData)//受信データ処理
        {
            switch (command)
            {
                case DataStatusCommand.QueryAlive:
                    // A reply to the alive query clears the watchdog, which also lets the next
                    // SendLiveCheck or SendEnableNotifyChangeFBS go out.
                    this._TimeoutTimer.Stop(TIMER_KEY_WAITACK);
                    break;
                case DataStatusCommand.ChangePresetNo:
                    // Only the first byte of the first block is used as the preset number; an
                    // empty list or empty block is ignored.
                    if (0 < lstData.Count)
                    {
                        byte[] recv = lstData[0];
                        if (0 < recv.Length)
                        {
                            A5000Document.GetDocument().ChangeMemory(recv[0], false, true, true);
                        }
                    }
                    break;
                case DataStatusCommand.RealTimeLog:
                    // Log data is applied on the DataLog dispatcher's thread through BeginInvoke,
                    // so this receive path returns without waiting for the update.
                    Action<List<byte[]>, DataStatusMaster> dlgApplyStatusLog = DataLog.Instance.ApplyStatusDataAsync;
                    DataLog.Instance.Dispatcher.BeginInvoke(DispatcherPriority.Normal, dlgApplyStatusLog, lstData, DataStatusMaster.RealTimeLog);
                    break;
                case DataStatusCommand.NotifyFBSClear:
                case DataStatusCommand.LevelStatus:
                case DataStatusCommand.CompReductionStatus:
                case DataStatusCommand.GateStatus:
                case DataStatusCommand.ContactStatus:
                case DataStatusCommand.UnitStatus:
                case DataStatusCommand.DIPSWStatus:
                case DataStatusCommand.MuteStatus:
                    Action<List<byte[]>, DataStatusMaster> dlgApplyStatusDataAsync = DataDynamic.Instance.ApplyStatusDataAsync;
                    // The cast relies on each of these DataStatusCommand values having the same
                    // numeric value in DataStatusMaster.
                    DataDynamic.Instance.Dispatcher.BeginInvoke(DispatcherPriority.Normal, dlgApplyStatusDataAsync, lstData, (DataStatusMaster)command);
                    break;
                case DataStatusCommand.ChangeVolume:
                        // A volume change message marks all three volume box kinds with the same
                        // data; the filter case below does the same for its three filter kinds.
                        A5000Document.GetDocument().Unit.SetQueryFlag(BOXNO.BT_IN_VR, lstData);
                        A5000Document.GetDocument().Unit.SetQueryFlag(BOXNO.BT_RM_VR, lstData);
                        A5000Document.GetDocument().Unit.SetQueryFlag(BOXNO.BT_MASTER_VR, lstData);
                    break;
                case DataStatusCommand.ChangeFilter:
                        A5000Document.GetDocument().Unit.SetQueryFlag(BOXNO.BT_IN_FILTER, lstData);
                        A5000Document.GetDocument().Unit.SetQueryFlag(BOXNO.BT_OUT_FILTER, lstData);
                        A5000Document.GetDocument().Unit.SetQueryFlag(BOXNO.BT_SP_FILTER, lstData);
                    break;
                case DataStatusCommand.ChangeFBS:
                    A5000Document.GetDocument().Unit.SetQueryFlag(BOXNO.BT_FBS, lstData);
                    break;
                case DataStatusCommand.ChangeComp:
                    A5000Document.GetDocument().Unit.SetQueryFlag(BOXNO.BT_IN_COMP, lstData);
                    break;
                case DataStatusCommand.ChangeGate:
                    A5000Document.GetDocument().Unit.SetQueryFlag(BOXNO.BT_GATE, lstData);
                    break;
                case DataStatusCommand.ChangeMute:
                    A5000Document.GetDocument().Unit.SetQueryFlag(BOXNO.BT_IN_MUTE, lstData);
                    break;
                // No action is taken for this command or for any unknown command.
                case DataStatusCommand.EnableNotifyChangeFBS:
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends a header-only request with a zero length field (4 bytes total). Like the alive
        /// query, it is skipped while disconnected or while a live-check reply is pending; failures
        /// are only logged.
        /// </summary>
        public void SendEnableNotifyChangeFBS()
        {
            try
            {
                if (true != this.IsDisconnected && !this._TimeoutTimer.IsEnabled(TIMER_KEY_WAITACK))
                {
                    Byte[] sbuf = new Byte[4];
                    using (MemoryStream ms = new MemoryStream(sbuf))
                    {
                        using (BinaryWriter bw = new BinaryWriter(ms))
                        {
                            bw.Write(Encoding.ASCII.GetBytes("U"));
                            bw.Write(Convert.ToByte(DataStatusCommand.EnableNotifyChangeFBS));
                            bw.Write(EndianHelper.Change(Convert.ToInt16(0x0000)));
                            bw.Close();//add clear
                        }
                    }
                    if (null != this.TCPClient && true == TCPClient.Connected)
                    {
                        TCPClient.BeginSend(sbuf,null);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #region overrides
        /// <summary>
        /// A failed connect does nothing here. On success, any leftover watchdog is cleared before
        /// the parent is told, and then the first alive query is sent at once instead of waiting a
        /// full CHECK_ALIVE_INTERVAL.
        /// </summary>
        protected override void NotifyOnConnect(bool is_success)
        {
            if (true == is_success)
            {
                if (null != this._TimeoutTimer)
                {
                    this._TimeoutTimer.Stop(TIMER_KEY_WAITACK);
                }

                //上位への通知
                if (null != this._parent)
                {
                    this._parent.OnConnectStatusPort(this);
                }

                if (null != this._TimeoutTimer)
                {
                    this._TimeoutTimer.Start(TIMER_KEY_QUERY, CHECK_ALIVE_INTERVAL);
                    this.SendLiveCheck();
                }
            }
        }

        /// <summary>
        /// Status values are reset before listeners hear of the disconnect. Both timers are stopped
        /// so no query or timeout runs on a dead link.
        /// </summary>
        protected override void NotifyOnDisconnect()
        {
            DataDynamic.Instance.ResetStatusData();

            if (null != this._parent)
            {
                this._parent.OnDisconnectStatusPort(this);
            }

            if (null != this._TimeoutTimer)
            {
                this._TimeoutTimer.Stop(TIMER_KEY_WAITACK);
            }

            if (null != this._TimeoutTimer)
            {
                this._TimeoutTimer.Stop(TIMER_KEY_QUERY);
            }
        }

        /// <summary>
        /// Same cleanup as a disconnect, except the parent is notified only after both timers are
        /// stopped.
        /// </summary>
        protected override void NotifyOnClose()
        {
            DataDynamic.Instance.ResetStatusData();

            if (null != this._TimeoutTimer)
            {
                this._TimeoutTimer.Stop(TIMER_KEY_WAITACK);
            }

            if (null != this._TimeoutTimer)
            {
                this._TimeoutTimer.Stop(TIMER_KEY_QUERY);
            }

            if (null != this._parent)
            {
                this._parent.OnCloseStatusPort(this);
            }
        }

        /// <summary>
        /// Feeds the queue to the pending or a new parser. If Parsing returns false, the parser is
        /// kept for the next call. On a complete message it is dropped before dispatch.
        /// </summary>
        protected override void NotifyOnReceive(FIFOQueue fq)
        {
            DataStatusMessageParser parser = this._StatusMessageParser;
            if (null == parser)
            {
                parser = new DataStatusMessageParser();
            }
            if (true == parser.Parsing(fq))
            {
                this._StatusMessageParser = null;
                this.OnReceiveStatus(parser.Command, parser.Data);

                // Leftover bytes may hold further messages. They are handled in a later dispatcher
                // call to NotifyOnReceiveAsync with the same queue rather than in a loop here.
                if( 0 < fq.GetCount())
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<FIFOQueue>(this.NotifyOnReceiveAsync), fq);
                }
            }
            else
            {
                this._StatusMessageParser = parser;
            }
        }
        #endregion
    }
}
