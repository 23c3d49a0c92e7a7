/*
 * Drives the editing TCP link to a unit. Public methods put request objects on one command queue
 * and schedule a pump on the GUI dispatcher. The pump sends one framed command at a time and holds
 * the rest until the reply arrives or the ACK timeout closes the link. Replies come back through
 * NotifyOnReceive, which parses them, writes the results into the shared DataStatic, DataDynamic
 * and document data, reports to the parent TcpNetworkManager and may queue the next step of a
 * running chain. One sequence field records which chain is in progress (connection check, sync
 * check, status, current-value sync, stored-file sync, backup or log), and NotifyError uses it to
 * report a failure when the link drops. Stored files and the log file move over FTP between
 * handshake commands on the TCP link.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Threading;

using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// 編集通信マネージャ
    /// </summary>
    public class DataEditManager : DataCommManagerBase
    {
        #region 定義
        /// <summary>
        /// 定数
        /// </summary>
        public class Constant
        {
            /// <summary>タイマキー定数：EDIT問い合わせ用</summary>
            public const int TIMER_KEY_QUERY = 0;

            /// <summary>ACK待ち時間</summary>
            public const int WAIT_ACK = 20000;

            /// <summary>生存確認間隔時間</summary>
            public const int CHECK_ALIVE_INTERVAL = 15000;

            /// <summary>取得結果：成功</summary>
            public const int RESULT_SUCCESS = 0;

            /// <summary>取得結果：失敗</summary>
            public const int RESULT_FAILURE = -1;

            /// <summary>取得結果：処理完了待ち</summary>
            public const int RESULT_COMPLETION = +1;

            /// <summary>ログ情報のFTPファイル名</summary>
            public const string LOG_FILE_NAME = "log.dat";
        }

        // シーケンスの種類
        private enum SEQUENCETYPE
        {
            /// <summary>
            /// SEQUENCECLEAR means no multi-step chain is running. When connected, the
            /// configuration and command methods throw if _SeqType holds any other value. In this
            /// state NotifyError reports against the last sent request instead of a chain.
            /// </summary>
            SEQUENCECLEAR,        // 初期状態
            /// <summary>
            /// CheckConnection sets CHECKCONNECT, and the QueryPCConnection reply ends it. Periodic
            /// live-check replies arrive while the sequence is SEQUENCECLEAR, and they report
            /// nothing.
            /// </summary>
            CHECKCONNECT,         // 通信チェック
            /// <summary>
            /// CHECKSYNC chains QueryEditStatus, QueryPresetNo and QueryStoreDataFinalUpdateTime
            /// through RequestNext, and then compares the timestamps for each stored item.
            /// </summary>
            CHECKSYNC,            // 同期確認
            /// <summary>
            /// SYNCHRONIZE covers one stored item moved over FTP in either direction. On failure,
            /// NotifyError puts every item still marked Updating back to Different.
            /// </summary>
            SYNCHRONIZE,          // 同期実行
            /// <summary>
            /// SYNCHRONIZECURRENT walks the parameter groups from Volume to Mute, one command per
            /// reply, through OnControlComplete.
            /// </summary>
            SYNCHRONIZECURRENT,   // 現在値同期
            /// <summary>
            /// SYNCHRONIZESTATUS chains the status queries from 0x14 to 0x18, and the
            /// QueryDIPSWStatus reply ends it.
            /// </summary>
            SYNCHRONIZESTATUS,    // ステータス同期
            /// <summary>
            /// BACKUP_FTP uses the same 0xf0 to 0xf4 handshakes as SYNCHRONIZE, but each result
            /// goes to OnFTPItemBackupComplete instead of OnSynchronizeComplete.
            /// </summary>
            BACKUP_FTP,           // ftp同期
            /// <summary>
            /// BACKUP_CURRENT walks the same parameter groups as SYNCHRONIZECURRENT, and it also
            /// reports a progress percentage after each group except the last.
            /// </summary>
            BACKUP_CURRENT,       // ftp以外(現状値）
            /// <summary>
            /// ReceiveLogData sets LOG_FTP, and the NotifyLogFileDataRecieveComplete reply clears
            /// it.
            /// </summary>
            LOG_FTP,              // ログ情報取得
        }

        /// <summary>
        /// These values are the keys under which timers are registered on _TimeoutTimer. The same
        /// key is passed to RegisterTimer, Start, Stop and IsEnabled.
        /// </summary>
        private enum TIMEOUT
        {
            /// <summary>
            /// WAITACK is the only key, and the ACK timer is registered under it in Create.
            /// </summary>
            WAITACK = 1,
        }

        /// <summary>編集Data通信要求用クラス</summary>
        private class EditRequestData
        {
            /// <summary>コンストラクタ</summary>
            public EditRequestData(DataEditCommand command, params object[] param)
            {
                // 設定
                this.Command   = command;
                // Parameter keeps the boxed values exactly as the caller passed them. With no
                // extra arguments, params gives an empty array, not null, and OnControlComplete
                // tests that length. CreateSendEditData and the result callbacks later unbox them
                // with fixed types such as byte, long or BOXNO, so each public method must pass
                // the matching type.
                this.Parameter = param;
            }

            /// <summary>コマンド</summary>
            public DataEditCommand Command { get; set; }

            /// <summary>送出データ</summary>
            public object[] Parameter { get; private set; }
        }
        #endregion

        #region イベント
        /// <summary>終了完了通知イベント</summary>
        public event EventHandler<NotifyDataEditEventArgs> NotifyPrepareDisconnectCompleteEvent;

        /// <summary>
        /// This is the pump for the command queue. Requests and receive completions schedule it
        /// through DispatcherForGUI.BeginInvoke instead of calling it, so a send runs on the
        /// dispatcher after the current handler has returned. Each run sends at most one request,
        /// and the following request waits for the pump scheduled by the next reply.
        /// </summary>
        private void OnRequestSendorQuery()
        {
            try
            {
                // This becomes true once a request has been handed to ProcessSend, even if
                // ProcessSend builds no frame for it and drops it.
                bool is_finish_request = false;
                // Only one command is in flight at a time. The next one is dequeued only after the
                // WAITACK timer has stopped, and that timer runs from the moment a frame is sent.
                // If the queue is empty or an ACK is awaited, this call does nothing.
                if (_requestCmdQueue.Count > 0 && _TimeoutTimer != null && _TimeoutTimer.IsEnabled(TIMEOUT.WAITACK) == false)
                {
                    // The request leaves the queue before its frame is built. If ProcessSend
                    // throws, for example when a Single lookup finds no Updating item, the request
                    // is gone, and the catch below reports the failure.
                    var req = this._requestCmdQueue.Dequeue();
                    this.ProcessSend(req);
                    is_finish_request = true;
                }
                // The completion event fires only when this call itself sent something and the
                // queue is now empty. During a normal disconnect, OnPrepareDisconnectComplete is
                // subscribed, so the last queued command (the UpdatePCConnection 0x00 request)
                // leads to the real close.
                if (is_finish_request && this._requestCmdQueue.Count < 1)
                {
                    // The event is copied to a local before the null check, because
                    // OnPrepareDisconnectComplete unsubscribes itself while it runs. With no
                    // subscriber, draining the queue has no effect beyond the send.
                    var handler = this.NotifyPrepareDisconnectCompleteEvent; if (handler != null) { handler(this, new NotifyDataEditEventArgs(this)); }
                }
            }
            catch (Exception ex)
            {
                // NotifyError reports a failure for the running chain or the last request and
                // resets the sequence to SEQUENCECLEAR. The queue is not cleared here, so requests
                // still waiting go out on later pumps.
                this.NotifyError();
                LoggingHelper.ErrorLog(ex);
            }
        }

        // 切断待ち完了待ち受け用ハンドラ
        private void OnPrepareDisconnectComplete(object sender, NotifyDataEditEventArgs e)
        {
            try
            {
                // The handler unsubscribes first so it runs once per disconnect. Otherwise later
                // drained queues would close the base connection again.
                this.NotifyPrepareDisconnectCompleteEvent -= this.OnPrepareDisconnectComplete;
                // The base Disconnect is called, not this class's override, because the override
                // would queue another UpdatePCConnection request. This runs as soon as the final
                // request has been handed to BeginSend, before any reply to it.
                base.Disconnect(true);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        // FTP送信完了コールバック
        private void OnFTPSendComplete(object sender, FTPResultEventArgs e)
        {
            try
            {
                // Only a successful upload moves the handshake on. A failed one goes to
                // NotifyError, which for SYNCHRONIZE returns the Updating items to Different so a
                // later sync tries them again.
                if (e.IsSuccess)
                {
                    // 送信完了を通知
                    this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.NotifyStoreDataSendComplete));
                    // The 0xf2 notice frame is built when the pump runs. It looks up the single
                    // Updating item and writes that item's SynItem and LocalDate, so the item must
                    // still be marked Updating then.
                    DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
                }
                else
                {
                    this.NotifyError();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        // FTP受信完了
        private void OnFTPReciveComplete(object sender, FTPResultEventArgs e)
        {
            try
            {
                // A failed download skips both the buffer update and the completion notice, and
                // reports through NotifyError. The stored item keeps its Updating status unless
                // the running chain resets it.
                if (e.IsSuccess)
                {
                    // データからMasterDataを復元
                    byte[] mDatas = new byte[e.ReceivedStream.Length];
                    // The whole received stream is read in one call, sized by its Length, so the
                    // stream must be seekable and positioned at its start.
                    e.ReceivedStream.Read(mDatas, 0, mDatas.Length);

                    try
                    {
                        // Single throws when no item, or more than one item, is in STARTSEQUENCE.
                        // The empty catch below then swallows it, and no completion is queued.
                        // Exactly one item must be mid-sequence when this file arrives.
                        var syncItem = DataDynamic.Instance.SyncDataList.Single((item) => item.Status == CONNECTSTATUS.Updating);
                        if (syncItem != null)
                        {
                            // The received bytes become the item's buffer. RemoteTimeStamp is
                            // copied into LocalTimeStampBuffer, so the local stamp records the
                            // version just downloaded.
                            syncItem.SetDataToBuffer(mDatas);
                            syncItem.LocalTimeStampBuffer = syncItem.RemoteTimeStamp;

                            // 完了を通知
                            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.NotifyStoreDataRecieveComplete));
                            // The 0xf3 notice frame names the same Updating item. Its reply marks
                            // that item OK, clears the sequence and reports a UNITtoPC result to
                            // the parent.
                            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
                        }
                    }
                    catch
                    {
                        ;
                    }
                }
                else
                {
                    this.NotifyError();
                }
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        // FTP受信完了
        private void OnFTPItemBackupReciveCompleted(object sender, FTPResultEventArgs e)
        {
            // This handles downloads started while the sequence is BACKUP_FTP, and its body
            // matches OnFTPReciveComplete. The difference shows in the 0xf3 reply, which goes to
            // OnFTPItemBackupComplete because _SeqType is still BACKUP_FTP when the reply is
            // handled.
            try
            {
                if (e.IsSuccess)
                {
                    // データからMasterDataを復元
                    byte[] mDatas = new byte[e.ReceivedStream.Length];
                    e.ReceivedStream.Read(mDatas, 0, mDatas.Length);

                    try
                    {
                        // Same rule as the plain receive path: exactly one STARTSEQUENCE item must
                        // exist, or the exception is swallowed and nothing is queued.
                        var syncItem = DataDynamic.Instance.SyncDataList.Single((item) => item.Status == CONNECTSTATUS.Updating);
                        if (syncItem != null)
                        {
                            syncItem.SetDataToBuffer(mDatas);
                            syncItem.LocalTimeStampBuffer = syncItem.RemoteTimeStamp;

                            // 完了を通知
                            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.NotifyStoreDataRecieveComplete));
                            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
                        }
                    }
                    catch
                    {
                        ;
                    }

                }
                else
                {
                    this.NotifyError();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        // FTP受信完了
        private void OnFTPLogReciveCompleted(object sender, FTPResultEventArgs e)
        {
            try
            {
                if (e.IsSuccess)
                { 
                    // The log file is read whole and handed to DataLog before the 0xf6 notice is
                    // queued. The unit is told the log has been received only after the data has
                    // been applied locally.
                    byte[] mDatas = new byte[e.ReceivedStream.Length];
                    e.ReceivedStream.Read(mDatas, 0, mDatas.Length);

                    // ログ情報更新
                    DataLog.Instance.ApplyRecievedFTPData(mDatas);

                    // 完了を通知
                    this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.NotifyLogFileDataRecieveComplete));
                    // The 0xf6 frame has no parameters and is only the 4-byte header. Its reply
                    // clears LOG_FTP and reports RESULT_SUCCESS to OnFTPLogReceiveComplete.
                    DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
                }
                else
                {
                    this.NotifyError();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        // Ack受信タイムアウト
        private void OnReceiveTimeout(object sender, EventArgs e)
        {
            // This runs when no complete reply has been parsed within WAIT_ACK, 20000 ms, of a
            // send. NotifyOnReceive stops this timer on each parsed reply, so a silent unit or a
            // reply that never finishes parsing leads here.
            try
            {
                //  Ack受信タイムアウト
                _TimeoutTimer.Stop(TIMEOUT.WAITACK);
                // Closing the client on an ACK timeout leads into the close notification. That
                // path reports the failure through NotifyError and clears the queue.
                if (this.TCPClient != null)
                {
                    this.TCPClient.Close();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        // 定周期問合せトリガハンドラ
        private void OnQueryPcConnection(object sender, EventArgs e)
        {
            // Only a DispatcherTimer sender is handled. Any other sender leaves the live-check
            // cycle stopped until the next successful connect.
            try
            {
                DispatcherTimer timer = sender as DispatcherTimer;
                if (timer != null)
                {
                    // 生存確認問合せタイマ起動
                    timer.Stop();
                    // The TIMER_KEY_QUERY timer is restarted with CHECK_ALIVE_INTERVAL, 15000 ms,
                    // before the query is attempted. The cycle therefore goes on even when
                    // SendQueryPcConnection skips the query because the link is busy.
                    if (_LiveCheckTimer != null)
                    {
                        _LiveCheckTimer.Start(Constant.TIMER_KEY_QUERY, Constant.CHECK_ALIVE_INTERVAL);
                    }

                    // 生存確認要求
                    this.SendQueryPcConnection();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region プロパティ

        // ftp送信ファイル
        private bool IsSendARCFilter { get; set; }

        // シーケンス順序制御
        private SEQUENCETYPE SeqType
        {
            // This property has no getter. Every read of the sequence uses _SeqType directly, and
            // assignments go through this setter.
            set
            {
                this._SeqType = value;
            }
        }

        // コマンド送信キュー
        private Queue<EditRequestData> _requestCmdQueue;

        // シーケンス順序制御
        private SEQUENCETYPE _SeqType;

        // ftpベースアドレス
        private string FtpBaseUrl
        {
            get
            {
                // File names are appended after the trailing slash. For example, LOG_FILE_NAME
                // gives the target address followed by /log.dat, and each RemoteFileName is placed
                // after the slash in the same way.
                return "ftp://" + TargetIPAddress.ToString() + "/";
            }
        }
        #endregion


        /// <summary>
        /// This holds the boxes that have a QueryDataParam request queued whose frame is not yet
        /// built. DownloadControl adds a box, and CreateSendEditData removes it when the frame is
        /// built.
        /// </summary>
        private HashSet<BOXNO> _CtlQueryState = new HashSet<BOXNO>();
        /// <summary>
        /// This is the matching set for UpdateDataParam requests. UploadControl adds a box, and
        /// CreateSendEditData removes it once the update frame for that box is built.
        /// </summary>
        private HashSet<BOXNO> _CtlUpdateState = new HashSet<BOXNO>();

        // 親マネージャ
        private TcpNetworkManager _parent;
        /// <summary>
        /// This holds a parser only while a reply has been partly received. Null means the next
        /// bytes start a new message.
        /// </summary>
        private DataEditMessageParser _editMessageParser;      // 受信メッセージ解析
        /// <summary>
        /// This timer is started after a successful connect and stopped on disconnect or close.
        /// Each tick tries to queue a QueryPCConnection.
        /// </summary>
        private TimerHelper _LiveCheckTimer;                   // 生存確認タイマ

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private DataEditManager()
            : base(DataConst.M_TCPPORT_SYNCEDIT)  
        {
            // The base class is built for the sync/edit TCP port before this body runs. _parent
            // stays null until the public constructor's body runs after this one, so nothing here
            // may call back to the parent.
            try
            {
                _requestCmdQueue = new Queue<EditRequestData>();

                // タイマ登録
                _LiveCheckTimer = new TimerHelper();
                // The tick handler is registered once here, and later Start and Stop calls only
                // switch that timer on and off.
                _LiveCheckTimer.RegisterTimer(Constant.TIMER_KEY_QUERY, OnQueryPcConnection);

                _editMessageParser = null;

                // 状態をクリア
                this.SeqType = SEQUENCETYPE.SEQUENCECLEAR;

                // 基本コネクション作成
                this.Create();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Rethrowing with "throw ex" resets the stack trace to this line.
                throw ex;
            }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataEditManager(TcpNetworkManager parent)
            : this()
        {
            try
            {
                // Most result paths call _parent without a null check, including NotifyError,
                // OnReceiveEdit and a failed connect. A manager built with a null parent throws
                // NullReferenceException from those paths.
                _parent = parent;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region クリエイト

        /// <summary>
        /// クリエイト
        /// </summary>
        private void Create()
        {
            //　タイムアウト用タイマ登録
            _TimeoutTimer.RegisterTimer(TIMEOUT.WAITACK, OnReceiveTimeout);

            // 変数初期化
            _editMessageParser = null;
        }

        /// <summary>
        /// 生存確認要求
        /// </summary>
        private void SendQueryPcConnection()
        {
            // The live-check query is skipped while other commands are queued or an ACK is
            // awaited. Any such traffic already shows the link is in use, and the query would
            // delay real work.
            if (_requestCmdQueue.Count > 0){return;}
            if (this._TimeoutTimer != null && this._TimeoutTimer.IsEnabled(TIMEOUT.WAITACK)) { return; }

            // QueryPCConnection has no parameters, so its frame is the 4-byte header alone: 'U',
            // the command byte and a length of 0.
            _requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryPCConnection));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
        }
        #endregion

        #region TCP送受信

        // データ送出
        private void ProcessSend(EditRequestData reqData)
        {
            // 編集コマンドを生成
            byte[] send_command;
            // 1019 is only the initial capacity. The stream still grows if a command's parameters
            // run longer.
            using (var ms = new MemoryStream(1019))
            {
                // 編集コマンドを生成
                var data_num = CreateSendEditData(reqData, ms);
                // A negative count means CreateSendEditData built nothing sendable for this
                // request. It is dropped, and the queue is pumped again so the requests behind it
                // are not left waiting.
                if (data_num < 0)
                {
                    this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(this.OnRequestSendorQuery));
                    return;
                }

                // The wire length counts the parameter-count byte as well as the parameters. For
                // example, ExecuteStore writes 1 preset byte and an 8-byte stamp, so ms is 9
                // bytes, length becomes 10 and the frame is 4 + 10 = 14 bytes. With no parameters
                // the length stays 0, no count byte is written and the frame is the 4-byte header
                // alone.
                int length = Convert.ToInt32(ms.Length);
                if (length > 0)
                {
                    length++; // パラメータ数の分を加算
                }
                // 編集コマンド設定
                send_command = new byte[4 + length];
                // The writer fills the fixed-size send_command array, which was sized so the
                // writes fit it exactly. A header-only frame is four bytes: the ASCII 'U', the
                // command byte and two length bytes.
                using (var bw = new BinaryWriter(new MemoryStream(send_command)))
                {
                    // ヘッダ
                    bw.Write(Encoding.ASCII.GetBytes("U"));
                    // reqData.Command is read only now, because CreateSendEditData may have
                    // rewritten a QueryDataParam or UpdateDataParam request to the group command
                    // (for example QueryFilter). The frame carries that group code.
                    bw.Write(Convert.ToByte(reqData.Command));
                    // The length goes out as a 16-bit value after EndianHelper.Change.
                    // Convert.ToInt16 throws OverflowException for a length above 32767, and the
                    // pump's catch then reports the failure.
                    bw.Write(EndianHelper.Change(Convert.ToInt16(length)));
                    if (length > 0)
                    {
                        // Convert.ToByte throws OverflowException for a parameter count above 255.
                        // For QueryStoreDataFinalUpdateTime the count is 17 and fits.
                        bw.Write(Convert.ToByte(data_num));               // パラメータ数
                        // ToArray copies the whole stream whatever its position, so the parameters
                        // appear in the order CreateSendEditData wrote them.
                        bw.Write(ms.ToArray());                           // パラメータ
                    }
                }
            }

            // While the disconnect timeout is running, no ACK timer is started. The disconnect
            // timer alone decides when the link is dropped.
            if (this._TimeoutDisconnectTimer.IsEnabled(1) == false)
            {
                // Ack受信タイムアウトタイマ開始
                this._TimeoutTimer.Start(TIMEOUT.WAITACK, Constant.WAIT_ACK);
            }

            // SEND発行
            if (this.TCPClient != null && this.TCPClient.Connected)
            {
                // The request is remembered so NotifyError can report a failure to the matching
                // _parent callback if the link dies before the reply arrives.
                this._CurrentCommand = reqData;
                this.TCPClient.BeginSend(send_command, null);
            }
        }

        /// <summary>
        /// This is set when a frame is handed to BeginSend. It is cleared when any reply is parsed
        /// and after NotifyError, so while it is set it names the request still waiting for an
        /// answer.
        /// </summary>
        private EditRequestData _CurrentCommand = null;
      
        /// <summary>
        /// This writes a request's parameters into ms and returns their count, or -1 to drop the
        /// request. It also has side effects: it may rewrite reqData.Command, queue a follow-up
        /// request, clear send flags and remove boxes from the pending sets. Building the same
        /// request twice therefore repeats those effects.
        /// </summary>
        private int CreateSendEditData(EditRequestData reqData, MemoryStream ms)
        {
            // The writer and the direct ms.WriteByte calls share one stream, and the bytes land in
            // the order the calls are made.
            var bw = new BinaryWriter(ms);

            var syncMaster = DataStatic.Instance;

            // 変数初期化
            IUnitParamEditData param = null;
            // param stays null unless a document with a unit is loaded. Only the parameter cases
            // below use it.
            if (A5000Document.GetDocument() != null && A5000Document.GetDocument().Unit != null)
            {
                param = A5000Document.GetDocument().Unit.UnitParamEditData;
            }

            // データ数
            int dataNum = -1;
            // Each case leaves its parameters in ms and returns how many parameter entries they
            // hold. 0 means a header-only frame, and -1 (the default) means the command is not
            // sent.
            switch (reqData.Command)
            {
                // The connection, version, edit-status and preset queries have no parameters and
                // return 0, so they go out as header-only frames.
                case DataEditCommand.QueryPCConnection:                // 0x10 PC間接続問合せ
                    dataNum = 0;
                    break;
                case DataEditCommand.QueryVersionNo:                   // 0x11 バージョン問合せ
                    dataNum = 0;
                    break;
                case DataEditCommand.QueryEditStatus:                  // 0x12 編集状態問合せ
                    dataNum = 0;
                    break;
                case DataEditCommand.QueryPresetNo:                    // 0x13 プリセット番号に対応したステータス問合せ
                    dataNum = 0;
                    break;
                case DataEditCommand.QueryFBSExecStatus:               // 0x14 FBS使用状態問合せ
                    // One item is written per FBS clear status, and the count byte is the number
                    // of items.
                    var list04 = DataDynamic.FBSClearData.GetAllFBSClearStatus();
                    list04.ForEach((item) => { bw.Write(item); });
                    dataNum = list04.Count;
                    break;
                // This works like the FBS status case. One write is made for each mute status
                // element, and the count is the number of elements in the list.
                case DataEditCommand.QueryMuteStatus:                  // 0x15 Mute使用状態問合せ
                    var list05 = DataDynamic.MuteStatusData.GetAllMuteStatus();
                    list05.ForEach((item) => { bw.Write(item); });
                    dataNum = list05.Count;
                    break;
                // The contact, unit-status, DIP switch and run-time queries have no parameters, so
                // each one is a header-only frame.
                case DataEditCommand.QueryContactClosureStatus:        // 0x16 無電圧接点警報ステータス問合せ
                    dataNum = 0;
                    break;
                case DataEditCommand.QueryUnitStatus:                  // 0x17 ユニットステータス状態問合せ
                    dataNum = 0;
                    break;
                case DataEditCommand.QueryDIPSWStatus:                 // 0x18 DIPSWステータス問合せ
                    dataNum = 0;
                    break;
                case DataEditCommand.QueryTotalTime:                   // 0x19 稼働時間問合せ
                    dataNum = 0;
                    break;
                case DataEditCommand.UpdatePCConnection:               // 0xa0 PC間接続更新指令
                case DataEditCommand.UpdatePresetNo:                   // 0xa3 プリセット呼出指令
                case DataEditCommand.ExecuteFBSClear:                  // 0xa4 FBSクリア指令
                case DataEditCommand.DisableEdit:                      // 0xa5 編集ロックアンロック指令
                    // Every parameter is cast to byte, so callers must pass bytes. A boxed int or
                    // other type throws an InvalidCastException here. The count stays 1 however
                    // many bytes are written: for ExecuteFBSClear the four bytes from ClearFBS
                    // form one entry.
                    for (int index = 0; index < reqData.Parameter.Length; index++)
                    {
                        ms.WriteByte((byte)reqData.Parameter[index]);
                    }
                    dataNum = 1;
                    break;
                case DataEditCommand.ExecuteStaticStore:               // 0xa1 スタティック保存指令
                case DataEditCommand.ExecuteStore:                     // 0xa2 プリセット保存指令
                    // Parameter[0] must be a byte and Parameter[1] a long (boxed Int64). The stamp
                    // goes out as 8 bytes after EndianHelper.Change.
                    ms.WriteByte((byte)reqData.Parameter[0]);
                    bw.Write(BitConverter.GetBytes(EndianHelper.Change((Int64)reqData.Parameter[1])));
                    dataNum = 1;
                    break;
                // param is null when no document or unit is loaded, and these parameter cases then
                // throw a NullReferenceException. That exception reaches the caller of
                // ProcessSend.
                case DataEditCommand.QueryVolume:                     // 0xb0 Volumeパラメータ問い合わせ 全データ要求に対応
                    // The three volume boxes are written into one frame in this order. The reply
                    // is applied box by box in the same order by BoxNoEnumeration(QueryVolume).
                    param.CreateQueryEditData(ms, BOXNO.BT_IN_VR);
                    param.CreateQueryEditData(ms, BOXNO.BT_RM_VR);
                    param.CreateQueryEditData(ms, BOXNO.BT_MASTER_VR);
                    if (ms.Length > 0)
                    {
                        // Each query entry is 3 bytes, so 12 bytes of query data give a count of
                        // 4. When nothing is flagged, ms stays empty and the count stays -1, so
                        // the command is not sent.
                        dataNum = int.Parse((ms.Length / 3).ToString());
                    }
                    break;
                case DataEditCommand.QueryFilter:                     // 0xb1 Filterパラメータ問い合わせ 全データ要求に対応
                    // The three filter boxes share one QueryFilter frame, and
                    // BoxNoEnumeration(QueryFilter) applies the reply to them in the same order.
                    param.CreateQueryEditData(ms, BOXNO.BT_IN_FILTER);
                    param.CreateQueryEditData(ms, BOXNO.BT_OUT_FILTER);
                    param.CreateQueryEditData(ms, BOXNO.BT_SP_FILTER);
                    if (ms.Length > 0)
                    {
                        // Filter query entries are 4 bytes each. For example, 20 bytes give a
                        // count of 5.
                        dataNum = int.Parse((ms.Length / 4).ToString());
                    }
                    break;
                case DataEditCommand.QueryFBS:                        // 0xb2 FBSパラメータ問い合わせ 全データ要求に対応
                    param.CreateQueryEditData(ms, BOXNO.BT_FBS);
                    if (ms.Length > 0)
                    {
                        // The long quotient is turned into an int through its text form. For
                        // example, 9 bytes of FBS query data give 9 / 3 = 3 entries.
                        dataNum = int.Parse((ms.Length / 3).ToString());
                    }
                    break;
                case DataEditCommand.QueryComp:                       // 0xb3  Compパラメータ問い合わせ 全データ要求に対応
                    param.CreateQueryEditData(ms, BOXNO.BT_IN_COMP);
                    if (ms.Length > 0)
                    {
                        dataNum = int.Parse((ms.Length / 3).ToString());
                    }
                    break;
                case DataEditCommand.QueryGate:                       // 0xb4  Gateパラメータ問い合わせ 全データ要求に対応
                    param.CreateQueryEditData(ms, BOXNO.BT_GATE);
                    if (ms.Length > 0)
                    {
                        dataNum = int.Parse((ms.Length / 3).ToString());
                    }
                    break;
                case DataEditCommand.QueryMute:
                    param.CreateQueryEditData(ms, BOXNO.BT_IN_MUTE);
                    if (ms.Length > 0)
                    {
                        dataNum = int.Parse((ms.Length / 3).ToString());
                    }
                    break;
                case DataEditCommand.UpdateVolume:                    // 0xc0 Volumeパラメータ設定
                    // Only BT_MASTER_VR is written for UpdateVolume. BT_IN_VR and BT_RM_VR get no
                    // data in this frame, even though SetAllSendFlag flags every box first.
                    param.CreateSendEditData(ms, BOXNO.BT_MASTER_VR);
                    if (ms.Length > 0)
                    {
                        // The entry size comes from A5000Unit.GetUpdateEditParamLength for the
                        // box. Only VOLUME_METER data is written here, but VOLUME's entry length
                        // is used as the divisor.
                        dataNum = int.Parse((ms.Length / A5000Unit.GetUpdateEditParamLength(BOXNO.BT_IN_VR)).ToString());
                    }
                    break;
                case DataEditCommand.UpdateFilter:                    // 0xc1 Filterパラメータ設定
                    // The three filter boxes are packed one after another into a single
                    // UpdateFilter frame.
                    param.CreateSendEditData(ms, BOXNO.BT_IN_FILTER);
                    param.CreateSendEditData(ms, BOXNO.BT_OUT_FILTER);
                    param.CreateSendEditData(ms, BOXNO.BT_SP_FILTER);
                    if (ms.Length > 0)
                    {
                        // All three filter boxes are divided by the FILTER_IN entry length, so
                        // they share one record size.
                        dataNum = int.Parse((ms.Length / A5000Unit.GetUpdateEditParamLength(BOXNO.BT_IN_FILTER)).ToString());
                    }
                    break;
                case DataEditCommand.UpdateFBS:                       // 0xc2 FBSパラメータ設定
                    param.CreateSendEditData(ms, BOXNO.BT_FBS);
                    if (ms.Length > 0)
                    {
                        // Integer division drops any leftover bytes from the count. The count
                        // therefore stays right only while each box writes whole entries of the
                        // length GetUpdateEditParamLength gives.
                        dataNum = int.Parse((ms.Length / A5000Unit.GetUpdateEditParamLength(BOXNO.BT_FBS)).ToString());
                    }
                    break;
                case DataEditCommand.UpdateComp:                      // 0xc3 Compパラメータ設定
                    param.CreateSendEditData(ms, BOXNO.BT_IN_COMP);
                    if (ms.Length > 0)
                    {
                        dataNum = int.Parse((ms.Length / A5000Unit.GetUpdateEditParamLength(BOXNO.BT_IN_COMP)).ToString());
                    }
                    break;
                case DataEditCommand.UpdateGate:                      // 0xc4 Gateパラメータ設定
                    param.CreateSendEditData(ms, BOXNO.BT_GATE);
                    if (ms.Length > 0)
                    {
                        dataNum = int.Parse((ms.Length / A5000Unit.GetUpdateEditParamLength(BOXNO.BT_GATE)).ToString());
                    }
                    break;
                case DataEditCommand.UpdateMute:                      // Muteパラメータ設定
                    param.CreateSendEditData(ms, BOXNO.BT_IN_MUTE);
                    if (ms.Length > 0)
                    {
                        dataNum = int.Parse((ms.Length / A5000Unit.GetUpdateEditParamLength(BOXNO.BT_IN_MUTE)).ToString());
                    }
                    break;
                case DataEditCommand.QueryDataParam:                  // 0xb5-0xbb  送信(パラメータ項目問い合わせ)
                    {
                        // Parameter[0] must be a boxed BOXNO, which DownloadControl passes. The
                        // same value later tells OnControlComplete which box to report.
                        BOXNO boxItem = (BOXNO)reqData.Parameter[0];

                        // The box is taken off the pending-query set as soon as its frame is
                        // built, not when the reply arrives. A new DownloadControl for the same
                        // box can then be queued even while this one is in flight.
                        param.CreateQueryEditData(ms, boxItem);

                        // 完了
                        this._CtlQueryState.Remove(boxItem);

                        // 総数
                        if (ms.Length > 0)
                        {
                            dataNum = int.Parse((ms.Length / 3).ToString());
                        }

                        // The command becomes the group code for the box, so the frame and its
                        // reply carry, for example, QueryFilter for BT_OUT_FILTER. reqData still
                        // holds the box in Parameter, and that is how OnControlComplete reports
                        // completion for one box instead of moving a chain forward.
                        switch (boxItem)
                        {
                            case BOXNO.BT_IN_VR:                                   // 0xb0 Volumeパラメータ問い合わせ 全データ要求に対応
                            case BOXNO.BT_RM_VR:
                            case BOXNO.BT_MASTER_VR:
                                reqData.Command = DataEditCommand.QueryVolume;
                                break;
                            case BOXNO.BT_IN_FILTER:                                // 0xb1 Filterパラメータ問い合わせ 全データ要求に対応
                            case BOXNO.BT_OUT_FILTER:
                            case BOXNO.BT_SP_FILTER:
                                reqData.Command = DataEditCommand.QueryFilter;
                                if (ms.Length > 0)
                                {
                                    // Filter boxes override the 3-byte count computed above with
                                    // 4-byte entries.
                                    dataNum = int.Parse((ms.Length / 4).ToString());
                                }
                                break;
                            case BOXNO.BT_FBS:                                      // 0xb2 FBSパラメータ問い合わせ 全データ要求に対応
                                reqData.Command = DataEditCommand.QueryFBS;
                                break;
                            case BOXNO.BT_IN_COMP:                                     // 0xb3  Compパラメータ問い合わせ 全データ要求に対応
                                reqData.Command = DataEditCommand.QueryComp;
                                break;
                            case BOXNO.BT_GATE:                                     // 0xb4  Gateパラメータ問い合わせ 全データ要求に対応
                                reqData.Command = DataEditCommand.QueryGate;
                                break;
                            case BOXNO.BT_IN_MUTE:
                                reqData.Command = DataEditCommand.QueryMute;
                                break;
                        }
                    }
                    break;
                case DataEditCommand.UpdateDataParam:                // 0xc0-0xc6 送信(パラメータ項目更新)
                    {
                        // Parameter[0] must be a boxed BOXNO, which UploadControl passes. A
                        // follow-up request queued below carries the same box.
                        BOXNO boxItem = (BOXNO)reqData.Parameter[0];

                        // 編集コマンドを生成
                        if (!param.CreateSendEditData(ms, boxItem))
                        {
                            // 未送出が残っているため残りも送る
                            _requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateDataParam, boxItem));
                            // A false return means the box still has unsent items after this
                            // frame. A new UpdateDataParam for the same box is queued behind the
                            // existing queue, so the rest goes out in a later frame and each
                            // part's reply reports completion for the box.
                            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
                        }

                        // 送信したBOXNOの稼働状態を解除
                        this._CtlUpdateState.Remove(boxItem);

                        // 総数
                        if (ms.Length > 0)
                        {
                            // The divisor is the entry length of this box itself. UpdateVolume
                            // instead always divides by the BT_IN_VR length.
                            dataNum = int.Parse((ms.Length / A5000Unit.GetUpdateEditParamLength((BOXNO)reqData.Parameter[0])).ToString());
                        }

                        // The command becomes the group update code. The reply then matches the
                        // UpdateVolume to UpdateMute cases in OnReceiveEdit, and those pass the
                        // request on to OnControlComplete.
                        switch (boxItem)
                        {
                            case BOXNO.BT_IN_VR:                               // 0xc0 Volumeパラメータ設定
                            case BOXNO.BT_RM_VR:
                            case BOXNO.BT_MASTER_VR:
                                reqData.Command = DataEditCommand.UpdateVolume;
                                break;
                            case BOXNO.BT_IN_FILTER:                            // 0xc1 Filterパラメータ設定
                            case BOXNO.BT_OUT_FILTER:
                            case BOXNO.BT_SP_FILTER:
                                reqData.Command = DataEditCommand.UpdateFilter;
                                break;
                            case BOXNO.BT_FBS:                                  // 0xc2 FBSパラメータ設定
                                reqData.Command = DataEditCommand.UpdateFBS;
                                break;
                            case BOXNO.BT_IN_COMP:                                 // 0xc3  Compパラメータ設定
                                reqData.Command = DataEditCommand.UpdateComp;
                                break;
                            case BOXNO.BT_GATE:                                 // 0xc4  Gateパラメータ設定
                                reqData.Command = DataEditCommand.UpdateGate;
                                break;
                            case BOXNO.BT_IN_MUTE:                                 // Muteパラメータ設定
                                reqData.Command = DataEditCommand.UpdateMute;
                                break;
                        }
                    }
                    break;
                // The channel-name and preset-info queries send their byte parameters unchanged
                // and always report a count of 1. DownloadStaticChannelName and
                // DownloadStaticPresetInfo each pass one byte.
                case DataEditCommand.QueryChannelName:                // 0xd0 チャンネル名称問い合わせ
                case DataEditCommand.QueryPresetInfo:                 // 0xd1 プリセット内容問い合わせ
                    for (var index_d = 0; index_d < reqData.Parameter.Length; index_d++)
                    {
                        ms.WriteByte((byte)reqData.Parameter[index_d]);
                    }
                    dataNum = 1;
                    break;
                // These three configuration queries have no parameters. Their replies carry the
                // data, which OnReceiveEdit stores in DataStatic.
                case DataEditCommand.QueryUnitName:                   // 0xd2 ユニット名称問い合わせ
                case DataEditCommand.QueryControlPortNo:              // 0xd3 コントロールPORTNo問い合わせ
                case DataEditCommand.QueryPrimaryReference:            // 0xd4 周波数情報出力制御
                    dataNum = 0;
                    break;
                // コンフィグ関連コマンド
                case DataEditCommand.UpdateUnitName:                   // 0xe0 ユニット名称更新設定
                    {
                        var result = DataStatic.UnitBaseData.GetUNITBASE(UNITBASE.UNITNAME);
                        // The send flag is reset once the value has been read into the frame, so
                        // the flag is cleared even if the send later fails.
                        DataStatic.Instance.ResetSendFlagMaster(DataStaticMaster.UnitName);
                        // Each element from GetUNITBASE goes through bw.Write, so the bytes
                        // written depend on the element type. The count is the number of elements,
                        // not the number of bytes.
                        result.ForEach((item) => { bw.Write(item); });

                        dataNum = result.Count;
                        break;
                    }
                case DataEditCommand.UpdateControlPortNo:              // 0xe1 コントロールポート番号更新設定
                    {
                        var result = DataStatic.UnitBaseData.GetUNITBASE(UNITBASE.CTRLPORTNO);
                        DataStatic.Instance.ResetSendFlagMaster(DataStaticMaster.ControlPortNo);
                        result.ForEach((item) => { bw.Write(item); });

                        dataNum = result.Count;
                        break;
                    }
                case DataEditCommand.UpdatePrimaryReference:            // 0xe2 周波数情報出力制御更新設定
                    {
                        var result = DataStatic.UnitBaseData.GetUNITBASE(UNITBASE.PRIMARY_REFERENCE);
                        DataStatic.Instance.ResetSendFlagMaster(DataStaticMaster.PrimaryReference);
                        result.ForEach((item) => { bw.Write(item); });

                        dataNum = result.Count;
                        break;
                    }
                case DataEditCommand.UpdateChannelName:                // 0xe3 チャンネル名称更新設定
                    {
                        // Parameter[0] must be a boxed byte, which UploadStaticChannelName passes.
                        // It picks which channel's name is read and sent.
                        var target = (byte)reqData.Parameter[0];

                        var result = DataStatic.ChannelNameData.GetChannelName(target);
                        DataStatic.Instance.ResetSendFlagMaster(DataStaticMaster.ChannelName);
                        result.ForEach((item) => { bw.Write(item); });

                        dataNum = result.Count;
                        break;
                    }
                case DataEditCommand.UpdatePresetInfo:                 // 0xe4 プリセット内容更新設定
                    {
                        // Parameter[0] must be a boxed byte, which UploadPresetInfo passes. It
                        // picks which preset's content is read and sent.
                        var preset_no = (byte)reqData.Parameter[0];

                        var result = DataStatic.PresetInfoData.GetPresetInfo(preset_no);
                        DataStatic.Instance.ResetSendFlagMaster(DataStaticMaster.PresetInfo);
                        result.ForEach((item) => { bw.Write(item); });

                        dataNum = result.Count;
                        break;
                    }
                case DataEditCommand.QueryStoreDataFinalUpdateTime:   // 0xf0 MasterData 最終更新日時 問合せ
                    // Item numbers 1 through 17 are sent, one byte each, asking for the last
                    // update time of every stored item, so the count is 17.
                    for (int index = 1; index <= 17; index++)
                    {
                        ms.WriteByte(Convert.ToByte(index));
                    }
                    dataNum = 17;
                    break;
                case DataEditCommand.QueryStoreDataReadyForRecieve:  // 0xf1 保存データ受信準備完了通知
                case DataEditCommand.NotifyStoreDataRecieveComplete: // 0xf3 保存データ受信完了通知
                    {
                        // Exactly one sync item must be in STARTSEQUENCE, or Single throws.
                        // Nothing in this method catches that exception.
                        var syncItem = DataDynamic.Instance.SyncDataList.Single((item) => item.Status == CONNECTSTATUS.Updating);
                        // The single parameter is the item's SynItem value narrowed to a byte. It
                        // tells the unit which stored file the handshake concerns.
                        ms.WriteByte((byte)syncItem.SynItem);
                        dataNum = 1;
                        break;
                    }
                case DataEditCommand.NotifyStoreDataSendComplete:    // 0xf2 保存データ送信完了通知
                    {
                        // This uses the same Single lookup as 0xf1 and 0xf3. Here the Updating
                        // item is the one whose FTP upload has just finished.
                        var syncItem = DataDynamic.Instance.SyncDataList.Single((item) => item.Status == CONNECTSTATUS.Updating);
                        ms.WriteByte((byte)syncItem.SynItem);

                        // The local date is sent as an 8-byte UTC file time after
                        // EndianHelper.Change, right after the item byte, yet the count stays 1.
                        var stamp = BitConverter.GetBytes(EndianHelper.Change(syncItem.LocalDate.ToFileTimeUtc()));
                        ms.Write(stamp, 0, stamp.Length);

                        dataNum = 1;
                        break;
                    }
                // The 0xf4 frame is header-only. SendWriteComplete queues it without pumping, so
                // it goes out on the next pump, such as the one after the 0xf2 reply.
                case DataEditCommand.NotifyStoreDataSaveComplete:    // 0xf4 保存データ保存完了通知
                    {
                        dataNum = 0;
                        break;
                    }
                // Both log handshake frames are header-only. The unit's reply to 0xf5 starts the
                // FTP download of the log file.
                case DataEditCommand.QueryLogFileDataReadyForRecieve:  // 0xf5 ログ情報FTP受信準備完了通知
                case DataEditCommand.NotifyLogFileDataRecieveComplete: // 0xf6 ログ情報FTP受信完了通知
                    {
                        dataNum = 0;
                        break;
                    }
                // Any other command returns -1. ProcessSend then drops the request and pumps again
                // without sending anything.
                default:
                    dataNum = -1;
                    break;
            }

            return dataNum;
        }
        #endregion

        #region FTP用通信
        /// <summary>
        /// FTPの準備をします
        /// </summary>
        internal static void PrepareFTP()
        {
            // ftpユーザ情報
            FTPClient.User = "ftp";
            FTPClient.Password = "<FTP_PASSWORD>";
        }

        /// <summary>
        /// ユニットのファイルをFTP受信します
        /// </summary>
        private void BeginFTPDownload(string sFileName, EventHandler<FTPResultEventArgs> dlgCompleted)
        {
            // The static FTPClient credentials are set before each transfer. A new FTPClient is
            // created for each file.
            PrepareFTP();

            FTPClient ftp = new FTPClient();
            // The completion handler is attached before the transfer starts, so its result reaches
            // the handler through NotifyResult as FTPResultEventArgs.
            ftp.NotifyResult += dlgCompleted;
            ftp.BeginDownload(this.FtpBaseUrl + sFileName);
        }

        /// <summary>
        /// ユニットへファイルをFTP送信します
        /// </summary>
        private void BeginFTPUpload(string sFileName, byte[] aryData, EventHandler<FTPResultEventArgs> dlgCompleted)
        {
            // Uploads set the credentials the same way. The data array is handed to BeginUpload
            // together with the full URL built from FtpBaseUrl.
            PrepareFTP();

            FTPClient ftp = new FTPClient();
            ftp.NotifyResult += dlgCompleted;
            ftp.BeginUpload(this.FtpBaseUrl + sFileName, aryData);
        }
        #endregion

        #region エラー
        /// <summary>
        /// 未送出のキューを破棄しエラー結果をルートへ通知
        /// </summary>
        private void NotifyError()
        {
            // The failure report depends on the running sequence. Outside any sequence, it depends
            // on the command that was last sent.
            switch (this._SeqType)
            {
                // Outside a chain, the failure goes to the callback for the last sent request. If
                // that request was already answered, _CurrentCommand is null and nothing is
                // reported.
                case SEQUENCETYPE.SEQUENCECLEAR:
                    if (_CurrentCommand != null)
                    {
                        // 実行中であった通信の種類から制御元にエラー値を通知する
                        switch (_CurrentCommand.Command)
                        {
                            case DataEditCommand.UpdatePCConnection: 	// 0xa0 PC間接続更新指令
                                {
                                    // The disconnect request and a mode change are the same
                                    // command, so both report failure through the same callback.
                                    _parent.OnUpdatePcConnectionComplete(this, Constant.RESULT_FAILURE); // 切断中で完了も失敗なので区別はつかないが、処理は共通
                                    break;
                                }
                            case DataEditCommand.ExecuteStaticStore: 	// 0xa1 スタティック保存指令
                                {
                                    // Parameter[0] is the byte index passed to StoreStatic.
                                    // Returning it lets the parent tell which store failed.
                                    _parent.OnStoreStaticComplete(this, Constant.RESULT_FAILURE, (byte)_CurrentCommand.Parameter[0]);
                                    break;
                                }
                            case DataEditCommand.ExecuteStore:       // 0xa2 プリセット保存指令
                                {
                                    // Parameter[0] is the preset number passed to StorePreset, and
                                    // it is returned to the parent with the failure.
                                    _parent.OnStorePresetComplete(this, Constant.RESULT_FAILURE, (byte)_CurrentCommand.Parameter[0]);
                                    break;
                                }
                            case DataEditCommand.UpdatePresetNo: 	// 0xa3 プリセット呼出指令
                                {
                                    // Parameter[0] is the preset number passed to LoadPreset.
                                    _parent.OnLoadPresetComplete(this, Constant.RESULT_FAILURE, (byte)_CurrentCommand.Parameter[0]);
                                    break;
                                }
                            case DataEditCommand.ExecuteFBSClear:    // 0xa4 FBSクリア指令
                                {
                                    // Parameter[0] and [1] are read back from the stored request,
                                    // so the request must still hold the byte layout it was built
                                    // with.
                                    _parent.OnClearFbsComplete(this, Constant.RESULT_FAILURE, (byte)_CurrentCommand.Parameter[0], (byte)_CurrentCommand.Parameter[1]);
                                    break;
                                }
                            case DataEditCommand.DisableEdit: 	 // 0xa5 編集ロックアンロック指令
                                {
                                    // Edit-mode changes report the failure without their mode
                                    // byte.
                                    _parent.OnSetEditModeComplete(this, Constant.RESULT_FAILURE);
                                    break;
                                }
                            // Parameter updates have no completion callback, so nothing is
                            // reported on failure.
                            case DataEditCommand.UpdateVolume: 	 // 0xc0 Volumeパラメータ設定
                            case DataEditCommand.UpdateFilter: 	 // 0xc1 Filterパラメータ設定
                            case DataEditCommand.UpdateFBS: 	     // 0xc2 FBSパラメータ設定
                            case DataEditCommand.UpdateComp: 	 // 0xc3 Compパラメータ設定
                            case DataEditCommand.UpdateGate: 	 // 0xc4 Gateパラメータ設定
                            case DataEditCommand.UpdateMute:     // Muteパラメータ設定
                                break;
                            case DataEditCommand.QueryUnitName: 	 // 0xd2 ユニット名称問い合わせ
                                {
                                    // Failed configuration queries report which static kind could
                                    // not be downloaded. The success path uses the same kinds
                                    // after storing the reply data.
                                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_FAILURE, StaticKindENUM.UnitName);
                                    break;
                                }
                            case DataEditCommand.QueryControlPortNo:  // 0xd3 コントロールPORTNo問い合わせ
                                {
                                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_FAILURE, StaticKindENUM.ControlPortNo);
                                    break;
                                }
                            case DataEditCommand.QueryPrimaryReference: // 0xd4 周波数情報出力制御問い合わせ
                                {
                                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_FAILURE, StaticKindENUM.PrimaryReference);
                                    break;
                                }
                            case DataEditCommand.QueryChannelName:   // 0xd0 チャンネル名称問い合わせ
                                {
                                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_FAILURE, StaticKindENUM.ChannelName);
                                    break;
                                }
                            case DataEditCommand.QueryPresetInfo:    // 0xd1 プリセット内容問い合わせ
                                {
                                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_FAILURE, StaticKindENUM.PresetInfo);
                                    break;
                                }
                            case DataEditCommand.UpdateUnitName:         // 0xe0 ユニット名称更新設定
                                {
                                    // Failed configuration updates report the static kind. Their
                                    // send flags were already reset when the frame was built.
                                    _parent.OnUploadStaticComplete(this, Constant.RESULT_FAILURE, StaticKindENUM.UnitName);
                                    break;
                                }
                            case DataEditCommand.UpdateControlPortNo:    // 0xe1 コントロールポート番号更新設定
                                {
                                    _parent.OnUploadStaticComplete(this, Constant.RESULT_FAILURE, StaticKindENUM.ControlPortNo);
                                    break;
                                }
                            case DataEditCommand.UpdatePrimaryReference:   // 0xe2 周波数情報出力制御更新設定
                                {
                                    _parent.OnUploadStaticComplete(this, Constant.RESULT_FAILURE, StaticKindENUM.PrimaryReference);
                                    break;
                                }
                            case DataEditCommand.UpdateChannelName:    // 0xe3 チャンネル名称更新設定
                                {
                                    _parent.OnUploadStaticComplete(this, Constant.RESULT_FAILURE, StaticKindENUM.ChannelName);
                                    break;
                                }
                            case DataEditCommand.UpdatePresetInfo:   // 0xe4 プリセット内容更新設定
                                {
                                    _parent.OnUploadStaticComplete(this, Constant.RESULT_FAILURE, StaticKindENUM.PresetInfo);
                                    break;
                                }
                        }
                    }
                    break;
                case SEQUENCETYPE.CHECKCONNECT:
                    {
                        // Failures during the check, status and log chains report RESULT_FAILURE
                        // to the callback that would have received the chain's success.
                        _parent.OnCheckConnectionComplete(this, Constant.RESULT_FAILURE);
                        break;
                    }
                case SEQUENCETYPE.CHECKSYNC:
                    {
                        _parent.OnCheckSyncComplete(this, Constant.RESULT_FAILURE);
                        break;
                    }
                case SEQUENCETYPE.SYNCHRONIZE:
                    {
                        // 編集開始済みのデータを未取得状態に戻す
                        var syncItemList = DataDynamic.Instance.SyncDataList.Where((item) => item.Status == CONNECTSTATUS.Updating);
                        // Items that were mid-transfer go back to UNACQUIRED, so a later sync
                        // retries them instead of leaving them stuck in STARTSEQUENCE.
                        foreach (var item in syncItemList)
                        {
                            item.Status = CONNECTSTATUS.Different;
                        }

                        // DIRECTION.NONE is passed because the direction of the failed transfer is
                        // not kept here.
                        _parent.OnSynchronizeComplete(this, Constant.RESULT_FAILURE, DIRECTION.NONE);
                        break;
                    }
                case SEQUENCETYPE.SYNCHRONIZECURRENT:
                    {
                        _parent.OnSynchronizeCurrentComplete(this, Constant.RESULT_FAILURE);
                        break;
                    }
                case SEQUENCETYPE.SYNCHRONIZESTATUS:
                    {
                        _parent.OnSynchronizeStatusComplete(this, Constant.RESULT_FAILURE);
                        break;
                    }
                case SEQUENCETYPE.BACKUP_FTP:
                    {
                        // Backup failures also pass DIRECTION.NONE. The items keep whatever status
                        // they had when the link failed.
                        _parent.OnFTPItemBackupComplete(this, Constant.RESULT_FAILURE, DIRECTION.NONE);
                        break;
                    }
                case SEQUENCETYPE.LOG_FTP:
                    {
                        _parent.OnFTPLogReceiveComplete(this, Constant.RESULT_FAILURE);
                        break;
                    }
            }
            // クリア
            this.SeqType = SEQUENCETYPE.SEQUENCECLEAR;

            // Clearing _CurrentCommand and the sequence means a second NotifyError before the next
            // send reports nothing again. One example is the close notice that follows a
            // disconnect notice.
            this._CurrentCommand = null;
        }
        #endregion

        #region 接続・切断

        /// <summary>
        /// 切断します
        /// </summary>
        /// <param name="bNormalDisconnect">
        /// <c>true</c>  : 通常切断(サーバに切断を要求し切断完了イベントで切断する) 
        /// <c>false</c> : 強制切断(要求を発行せず強制切断する)
        /// </param>
        public override void Disconnect(bool bNormalDisconnect)
        {
            // A missing or already disconnected client, or a forced request, closes at once with
            // no handshake.
            if ( this.TCPClient == null)
            {
                ForceClose();
                return;
            }
            if (!this.TCPClient.Connected)
            {
                ForceClose();
                return;
            }

            if (!bNormalDisconnect)
            {
                ForceClose();
                return;
            }

            // Order matters. The completion handler must be subscribed before the 0x00 request is
            // pumped, otherwise the queue could drain without triggering the close.
            this.IsDisconnected = true;
            this.NotifyPrepareDisconnectCompleteEvent += OnPrepareDisconnectComplete;

            // 切断要求
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdatePCConnection, (byte)0x00));
            // The 0x00 byte is the mode value sent with UpdatePCConnection, the same command
            // UpdatePcConnectionMode uses. Requests already in the queue are sent before this one.
            this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));

            // 切断タイムアウト用タイマを起動
            this.SetDisconnectTimer();
        }
        #endregion

        #region 通知(接続・切断・クローズ)
      
        /// <summary>
        /// 接続結果を通知します
        /// </summary>
        /// <param name="is_success"></param>
        protected override void NotifyOnConnect(bool is_success)
        {
            // After a successful connect, the parent is told first and then the live check starts.
            // The first query follows CHECK_ALIVE_INTERVAL later.
            if (is_success)
            {
                // 上位に通知
                if (this._parent != null) { this._parent.OnConnectEditPort(this); }

                if (this._LiveCheckTimer != null)
                {
                    // 生存確認問合せを開始
                    this._LiveCheckTimer.Start(Constant.TIMER_KEY_QUERY, Constant.CHECK_ALIVE_INTERVAL);
                }
            }
            else
            {
                // A failed connect reports only to OnErrorEditPort, and the live-check timer is
                // not started.
                _parent.OnErrorEditPort(this);
            }
        }

        /// <summary>
        /// 切断通知を行います
        /// </summary>
        protected override void NotifyOnDisconnect()
        {
            // エラー値返却
            this.NotifyError();

            // 送信等をすべて破棄
            this._requestCmdQueue.Clear();

            // 反映
            if (this._parent != null) { this._parent.OnDisconnectEditPort(this); }

            // 生存確認問合せを停止
            if (this._LiveCheckTimer != null) { this._LiveCheckTimer.Stop(Constant.TIMER_KEY_QUERY); }

        }

        /// <summary>
        /// 切断通知を行います
        /// </summary>
        protected override void NotifyOnClose()
        {
            // エラー値返却
            this.NotifyError();

            // 送信等をすべて破棄
            this._requestCmdQueue.Clear();

            // Stopping the ACK timer stops a late timeout from closing a client that is already
            // gone.
            if (this._TimeoutTimer != null) 
            {
                // Ack受信タイマを停止
                this._TimeoutTimer.Stop(TIMEOUT.WAITACK); 
            }
                
            // Stopping the live check keeps the timer from queuing QueryPCConnection on a closed
            // link. The parent is told last, after the queue and timers are cleared.
            if (this._LiveCheckTimer != null)
            {
                // 生存確認問合せを停止
                this._LiveCheckTimer.Stop(Constant.TIMER_KEY_QUERY);
            }

            // 上位に通知
            if (this._parent != null) { this._parent.OnCloseEditPort(this); }
        }
        #endregion

        #region 応答
        /// <summary>
        /// データ受信成功イベント(デバッグ用)
        /// </summary>
        private void DebugOnReceive(DataEditMessageParser Msg)
        {
            switch (Msg.Command)
            {
                case DataEditCommand.QueryFBSExecStatus://0x14 FBS使用状態問合せ
                    for (int index = 0; index < Msg.DataNum; index++)
                    {
                    }
                    break;
                case DataEditCommand.QueryMuteStatus:   // 0x15 Mute使用状態問合せ
                    for (int index = 0; index < Msg.DataNum; index++)
                    {
                    }
                    break;
                case  DataEditCommand.QueryVolume:     // 0xb0 Volumeパラメータ問い合わせ 全データ要求に対応
                    for (int index = 0; index < Msg.DataNum; index++)
                    {
                    }
                    break;
                case DataEditCommand.QueryFilter:     // 0xb1 Filterパラメータ問い合わせ 全データ要求に対応
                    for (int index = 0; index < Msg.DataNum; index++)
                    {
                    }
                    break;
                case DataEditCommand.QueryFBS:        // 0xb2 FBSパラメータ問い合わせ 全データ要求に対応
                    for (int index = 0; index < Msg.DataNum; index++)
                    {
                    }
                    break;
                case DataEditCommand.QueryMute:       // Muteパラメータ問い合わせ 
                case DataEditCommand.QueryPCConnection:                // 0x10 PC間接続問合せ
                case DataEditCommand.QueryVersionNo:        	       // 0x11 バージョン問合せ
                case DataEditCommand.QueryEditStatus:        	       // 0x12 編集状態問合せ
                case DataEditCommand.QueryPresetNo:        	           // 0x13 プリセット番号に対応したステータス問合せ
                case DataEditCommand.QueryContactClosureStatus:        // 0x16 無電圧接点警報ステータス問合せ
                case DataEditCommand.QueryUnitStatus:                  // 0x17 ユニットステータス状態問合せ
                case DataEditCommand.QueryComp:                       // 0xb3  Compパラメータ問い合わせ 全データ要求に対応
                case DataEditCommand.QueryGate:                       // 0xb4  Gateパラメータ問い合わせ 全データ要求に対応
                    for (int index = 0; index < Msg.DataNum; index++)
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// データ受信 (1件のメッセージが複数回の受信にまたがる場合は解析途中のパーサを保持して再開)
        /// </summary>
        protected override void NotifyOnReceive(FIFOQueue fq)
        {
            // A parser kept from an earlier call carries on with a message whose start has already
            // been read.
            DataEditMessageParser parser = this._editMessageParser;
            if (parser == null)
            {
                parser = new DataEditMessageParser();
            }
            // Parsing returns true once a whole message has been taken from fq. On false, the
            // partly filled parser is kept for the next call.
            if (parser.Parsing(fq))
            {
                // The stored parser is cleared before the reply is handled, so the next bytes
                // start a new message even if handling throws.
                this._editMessageParser = null;

                // Ack受信タイマを停止
                this._TimeoutTimer.Stop(TIMEOUT.WAITACK);

                this.DebugOnReceive(parser);
                // OnReceiveEdit may queue the next step through RequestNext. The pump scheduled
                // right after it then sends that step.
                this.OnReceiveEdit(parser);

                // 次の要求を送出
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));

                // 残りのデータは次の周回で解析
                if (fq.GetCount() > 0)
                {
                    // Bytes left in fq are handed back through the dispatcher, so each turn
                    // handles one message and the pump scheduled above can run between messages.
                    this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action<FIFOQueue>(this.NotifyOnReceiveAsync), fq);
                }
            }
            else
            {
                this._editMessageParser = parser;
            }
        }

        /// <summary>
        /// 応答を反映し、シーケンスを進めます
        /// </summary>
        private void OnReceiveEdit(DataEditMessageParser msg)
        {
            // 応答済みの要求は、以降の切断でエラー通知しない
            EditRequestData req = this._CurrentCommand;
            this._CurrentCommand = null;

            switch (msg.Command)
            {
                case DataEditCommand.QueryPCConnection:                // 0x10 PC間接続問合せ
                    // Live-check replies arrive while the sequence is SEQUENCECLEAR and are read
                    // without reporting. Only a reply during CheckConnection completes that check.
                    if (this._SeqType == SEQUENCETYPE.CHECKCONNECT)
                    {
                        this.SeqType = SEQUENCETYPE.SEQUENCECLEAR;
                        _parent.OnCheckConnectionComplete(this, Constant.RESULT_SUCCESS);
                    }
                    break;
                case DataEditCommand.QueryVersionNo:                   // 0x11 バージョン問合せ
                    // The version reply is stored and starts no follow-up request.
                    DataDynamic.VersionData.SetVersion(msg.Data);
                    break;
                case DataEditCommand.QueryEditStatus:                  // 0x12 編集状態問合せ
                    DataDynamic.EditStatusData.SetEditStatus(msg.Data);
                    // RequestNext queues QueryPresetNo only during CHECKSYNC or BACKUP_FTP.
                    // Otherwise the reply only updates the stored edit status.
                    this.RequestNext(DataEditCommand.QueryPresetNo, SEQUENCETYPE.CHECKSYNC, SEQUENCETYPE.BACKUP_FTP);
                    break;
                case DataEditCommand.QueryPresetNo:                    // 0x13 プリセット番号に対応したステータス問合せ
                    DataDynamic.PresetNoData.SetPresetNo(msg.Data);
                    this.RequestNext(DataEditCommand.QueryStoreDataFinalUpdateTime, SEQUENCETYPE.CHECKSYNC, SEQUENCETYPE.BACKUP_FTP);
                    break;
                case DataEditCommand.QueryFBSExecStatus:               // 0x14 FBS使用状態問合せ
                    DataDynamic.FBSClearData.SetFBSClearStatus(msg.Data);
                    // Each status reply is stored, and during SYNCHRONIZESTATUS the next query in
                    // the chain is queued. The order is 0x14, 0x15, 0x16, 0x17 and 0x18.
                    this.RequestNext(DataEditCommand.QueryMuteStatus, SEQUENCETYPE.SYNCHRONIZESTATUS);
                    break;
                case DataEditCommand.QueryMuteStatus:                  // 0x15 Mute使用状態問合せ
                    DataDynamic.MuteStatusData.SetMuteStatus(msg.Data);
                    this.RequestNext(DataEditCommand.QueryContactClosureStatus, SEQUENCETYPE.SYNCHRONIZESTATUS);
                    break;
                case DataEditCommand.QueryContactClosureStatus:        // 0x16 無電圧接点警報ステータス問合せ
                    DataDynamic.ContactStatus.SetContactStatus(msg.Data);
                    this.RequestNext(DataEditCommand.QueryUnitStatus, SEQUENCETYPE.SYNCHRONIZESTATUS);
                    break;
                case DataEditCommand.QueryUnitStatus:                  // 0x17 ユニットステータス状態問合せ
                    DataDynamic.UnitStatusData.SetUnitStatus(msg.Data);
                    this.RequestNext(DataEditCommand.QueryDIPSWStatus, SEQUENCETYPE.SYNCHRONIZESTATUS);
                    break;
                case DataEditCommand.QueryDIPSWStatus:                 // 0x18 DIPSWステータス問合せ
                    DataDynamic.DIPSWData.SetDIPSWStatus(msg.Data);
                    if (this._SeqType == SEQUENCETYPE.SYNCHRONIZESTATUS)
                    {
                        this.SeqType = SEQUENCETYPE.SEQUENCECLEAR;
                        _parent.OnSynchronizeStatusComplete(this, Constant.RESULT_SUCCESS);
                    }
                    break;
                case DataEditCommand.UpdatePCConnection:               // 0xa0 PC間接続更新指令
                    // A reply reports success whether the request came from UpdatePcConnectionMode
                    // or from Disconnect. During a normal disconnect the base connection is closed
                    // right after the send, so that reply may never be parsed.
                    _parent.OnUpdatePcConnectionComplete(this, Constant.RESULT_SUCCESS);
                    break;
                case DataEditCommand.ExecuteStaticStore:               // 0xa1 スタティック保存指令
                    // req is null if NotifyError has already cleared _CurrentCommand. In that case
                    // no store result is reported.
                    if (req != null) { _parent.OnStoreStaticComplete(this, Constant.RESULT_SUCCESS, (byte)req.Parameter[0]); }
                    break;
                case DataEditCommand.ExecuteStore:                     // 0xa2 プリセット保存指令
                    if (req != null) { _parent.OnStorePresetComplete(this, Constant.RESULT_SUCCESS, (byte)req.Parameter[0]); }
                    break;
                case DataEditCommand.UpdatePresetNo:                   // 0xa3 プリセット呼出指令
                    if (req != null) { _parent.OnLoadPresetComplete(this, Constant.RESULT_SUCCESS, (byte)req.Parameter[0]); }
                    break;
                case DataEditCommand.ExecuteFBSClear:                  // 0xa4 FBSクリア指令
                    // For ClearFBS, Parameter[0] is the fixed 0x01 and Parameter[1] is ch. Those
                    // two bytes are what this callback receives.
                    if (req != null) { _parent.OnClearFbsComplete(this, Constant.RESULT_SUCCESS, (byte)req.Parameter[0], (byte)req.Parameter[1]); }
                    break;
                case DataEditCommand.DisableEdit:                      // 0xa5 編集ロックアンロック指令
                    _parent.OnSetEditModeComplete(this, Constant.RESULT_SUCCESS);
                    break;
                case DataEditCommand.QueryVolume:                      // 0xb0-0xb5 パラメータ問い合わせ
                case DataEditCommand.QueryFilter:
                case DataEditCommand.QueryFBS:
                case DataEditCommand.QueryComp:
                case DataEditCommand.QueryGate:
                case DataEditCommand.QueryMute:
                    // The reply data is applied to the document before OnControlComplete runs. A
                    // callback or the next chain step therefore sees the updated values.
                    this.ApplyEditParamData(msg.Command, msg.Data);
                    this.OnControlComplete(msg.Command, true, req);
                    break;
                case DataEditCommand.UpdateVolume:                     // 0xc0-0xc5 パラメータ設定
                case DataEditCommand.UpdateFilter:
                case DataEditCommand.UpdateFBS:
                case DataEditCommand.UpdateComp:
                case DataEditCommand.UpdateGate:
                case DataEditCommand.UpdateMute:
                    this.OnControlComplete(msg.Command, false, req);
                    break;
                case DataEditCommand.QueryUnitName:                    // 0xd2 ユニット名称問い合わせ
                    // Each configuration reply is stored in DataStatic before the parent hears of
                    // success, so the callback can read the new value.
                    DataStatic.UnitBaseData.SetUNITBASE(msg.Data, UNITBASE.UNITNAME);
                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.UnitName);
                    break;
                case DataEditCommand.QueryControlPortNo:               // 0xd3 コントロールPORTNo問い合わせ
                    DataStatic.UnitBaseData.SetUNITBASE(msg.Data, UNITBASE.CTRLPORTNO);
                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.ControlPortNo);
                    break;
                case DataEditCommand.QueryPrimaryReference:            // 0xd4 周波数情報出力制御問い合わせ
                    DataStatic.UnitBaseData.SetUNITBASE(msg.Data, UNITBASE.PRIMARY_REFERENCE);
                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.PrimaryReference);
                    break;
                case DataEditCommand.QueryChannelName:                 // 0xd0 チャンネル名称問い合わせ
                    DataStatic.ChannelNameData.SetChannelName(msg.Data);
                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.ChannelName);
                    break;
                case DataEditCommand.QueryPresetInfo:                  // 0xd1 プリセット内容問い合わせ
                    DataStatic.PresetInfoData.SetPresetInfo(msg.Data);
                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.PresetInfo);
                    break;
                case DataEditCommand.UpdateUnitName:                   // 0xe0 ユニット名称更新設定
                    _parent.OnUploadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.UnitName);
                    break;
                case DataEditCommand.UpdateControlPortNo:              // 0xe1 コントロールポート番号更新設定
                    _parent.OnUploadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.ControlPortNo);
                    break;
                case DataEditCommand.UpdatePrimaryReference:           // 0xe2 周波数情報出力制御更新設定
                    _parent.OnUploadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.PrimaryReference);
                    break;
                case DataEditCommand.UpdateChannelName:                // 0xe3 チャンネル名称更新設定
                    _parent.OnUploadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.ChannelName);
                    break;
                case DataEditCommand.UpdatePresetInfo:                 // 0xe4 プリセット内容更新設定
                    _parent.OnUploadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.PresetInfo);
                    break;
                case DataEditCommand.QueryStoreDataFinalUpdateTime:    // 0xf0 MasterData 最終更新日時 問合せ
                    // The timestamps from this reply are stored before any per-item status is
                    // decided. During CHECKSYNC and BACKUP_FTP, the statuses below are set right
                    // after the stamps.
                    DataDynamic.TimeStampData.SetTimeStamp(msg.Data);
                    if (this._SeqType == SEQUENCETYPE.CHECKSYNC)
                    {
                        // タイムスタンプ(カウンタ)の差で同期の要否を決める
                        foreach (var item in DataDynamic.Instance.SyncDataList.Where((item) => item.SynItem != SyncItem.MainUnit))
                        {
                            // An item for which IsDifferent is true becomes Different, and any
                            // other item becomes OK. The main-unit entry is handled separately
                            // below.
                            item.Status = item.IsDifferent() ? CONNECTSTATUS.Different : CONNECTSTATUS.OK;
                        }
                        // 本体の行は接続済みを示す(同期方向の選択を可能にする)
                        DataDynamic.Instance.SyncDataList.Single((item) => item.SynItem == SyncItem.MainUnit).Status = CONNECTSTATUS.ONLINE;
                        this.SeqType = SEQUENCETYPE.SEQUENCECLEAR;
                        _parent.OnCheckSyncComplete(this, Constant.RESULT_SUCCESS);
                    }
                    else if (this._SeqType == SEQUENCETYPE.BACKUP_FTP)
                    {
                        // 全項目を未取得にしてバックアップを開始
                        DIRECTION direction = DIRECTION.NONE;
                        // During BACKUP_FTP every non-main item is marked Different, so
                        // GetNextBackupDataSyncInfo then returns them one by one. The direction
                        // comes from the last item visited, and SendFTPBackupData and
                        // ReceiveFTPBackupData give every item the same direction. The sequence
                        // stays BACKUP_FTP.
                        foreach (var item in DataDynamic.Instance.SyncDataList.Where((item) => item.SynItem != SyncItem.MainUnit))
                        {
                            item.Status = CONNECTSTATUS.Different;
                            direction = item.Direction;
                        }
                        _parent.OnFTPItemBackupComplete(this, Constant.RESULT_SUCCESS, direction);
                    }
                    break;
                case DataEditCommand.QueryStoreDataReadyForRecieve:    // 0xf1 保存データ受信準備完了通知
                    {
                        DataDynamic.TimeStampData.SetTimeStamp(msg.Data);
                        // The 0xf1 reply carries timestamps that are stored first. The download
                        // then fetches the Updating item's RemoteFileName, and the sequence picks
                        // which completion handler runs.
                        var syncItem = DataDynamic.Instance.SyncDataList.Single((item) => item.Status == CONNECTSTATUS.Updating);
                        if (this._SeqType == SEQUENCETYPE.BACKUP_FTP)
                        {
                            this.BeginFTPDownload(syncItem.RemoteFileName, this.OnFTPItemBackupReciveCompleted);
                        }
                        else
                        {
                            this.BeginFTPDownload(syncItem.RemoteFileName, this.OnFTPReciveComplete);
                        }
                        break;
                    }
                case DataEditCommand.NotifyStoreDataRecieveComplete:   // 0xf3 保存データ受信完了通知
                    {
                        var syncItem = DataDynamic.Instance.SyncDataList.Single((item) => item.Status == CONNECTSTATUS.Updating);
                        // The item is marked OK, and the sequence is cleared before the callback
                        // runs. A callback that starts another item then sets its own sequence
                        // through the public methods.
                        syncItem.Status = CONNECTSTATUS.OK;

                        // 次の項目はコールバック内で開始される
                        var seqType = this._SeqType;
                        this.SeqType = SEQUENCETYPE.SEQUENCECLEAR;
                        if (seqType == SEQUENCETYPE.BACKUP_FTP)
                        {
                            _parent.OnFTPItemBackupComplete(this, Constant.RESULT_SUCCESS, DIRECTION.UNITtoPC);
                        }
                        else
                        {
                            _parent.OnSynchronizeComplete(this, Constant.RESULT_SUCCESS, DIRECTION.UNITtoPC);
                        }
                        break;
                    }
                case DataEditCommand.NotifyStoreDataSendComplete:      // 0xf2 保存データ送信完了通知
                    {
                        var syncItem = DataDynamic.Instance.SyncDataList.Single((item) => item.Status == CONNECTSTATUS.Updating);
                        // Unlike the receive path, the sequence is not cleared here. It stays set
                        // until the 0xf4 reply, and RESULT_SUCCESS here only marks one item done.
                        syncItem.Status = CONNECTSTATUS.OK;

                        // 最後の項目の後は保存完了通知(0xf4)の応答でシーケンスを終える
                        if (this._SeqType == SEQUENCETYPE.BACKUP_FTP)
                        {
                            _parent.OnFTPItemBackupComplete(this, Constant.RESULT_SUCCESS, DIRECTION.PCtoUNIT);
                        }
                        else
                        {
                            _parent.OnSynchronizeComplete(this, Constant.RESULT_SUCCESS, DIRECTION.PCtoUNIT);
                        }
                        break;
                    }
                case DataEditCommand.NotifyStoreDataSaveComplete:      // 0xf4 保存データ保存完了通知
                    {
                        // The 0xf4 reply reports RESULT_COMPLETION, +1, which is distinct from the
                        // per-item RESULT_SUCCESS. Outside BACKUP_FTP and SYNCHRONIZE the sequence
                        // is cleared and nothing is reported.
                        var seqType = this._SeqType;
                        this.SeqType = SEQUENCETYPE.SEQUENCECLEAR;
                        if (seqType == SEQUENCETYPE.BACKUP_FTP)
                        {
                            _parent.OnFTPItemBackupComplete(this, Constant.RESULT_COMPLETION, DIRECTION.PCtoUNIT);
                        }
                        else if (seqType == SEQUENCETYPE.SYNCHRONIZE)
                        {
                            _parent.OnSynchronizeComplete(this, Constant.RESULT_COMPLETION, DIRECTION.PCtoUNIT);
                        }
                        break;
                    }
                case DataEditCommand.QueryLogFileDataReadyForRecieve:  // 0xf5 ログ情報FTP受信準備完了通知
                    // The 0xf5 reply starts the download of LOG_FILE_NAME. The sequence stays
                    // LOG_FTP until the 0xf6 reply.
                    this.BeginFTPDownload(Constant.LOG_FILE_NAME, this.OnFTPLogReciveCompleted);
                    break;
                case DataEditCommand.NotifyLogFileDataRecieveComplete: // 0xf6 ログ情報FTP受信完了通知
                    this.SeqType = SEQUENCETYPE.SEQUENCECLEAR;
                    _parent.OnFTPLogReceiveComplete(this, Constant.RESULT_SUCCESS);
                    break;
            }
        }

        /// <summary>
        /// 指定のシーケンス中なら次の要求をキューに積みます(送出は受信処理の後)
        /// </summary>
        private void RequestNext(DataEditCommand command, params SEQUENCETYPE[] aryCheckSeqType)
        {
            // The request is only queued here. NotifyOnReceive schedules the pump after
            // OnReceiveEdit returns, and that pump sends it.
            if (aryCheckSeqType.Contains(this._SeqType))
            {
                this._requestCmdQueue.Enqueue(new EditRequestData(command));
            }
        }

        /// <summary>
        /// パラメータの応答後、BOX指定の要求なら完了を通知し、
        /// 現在値同期中なら次のグループ(Volume→Filter→FBS→Comp→Gate→Mute)を要求します
        /// </summary>
        private void OnControlComplete(DataEditCommand command, bool bQuery, EditRequestData req)
        {
            // Requests from DownloadControl and UploadControl carry a box and report completion
            // for that box. Chain requests from the current-sync and current-backup methods have
            // an empty Parameter array and move the chain instead.
            if (req != null && req.Parameter.Length > 0)
            {
                if (bQuery)
                {
                    _parent.OnDownloadControlComplete(this, Constant.RESULT_SUCCESS, (BOXNO)req.Parameter[0]);
                }
                else
                {
                    _parent.OnUploadControlComplete(this, Constant.RESULT_SUCCESS, (BOXNO)req.Parameter[0]);
                }
            }
            else if (this._SeqType == SEQUENCETYPE.SYNCHRONIZECURRENT || this._SeqType == SEQUENCETYPE.BACKUP_CURRENT)
            {
                DataEditCommand firstCommand = bQuery ? DataEditCommand.QueryVolume : DataEditCommand.UpdateVolume;
                DataEditCommand lastCommand = bQuery ? DataEditCommand.QueryMute : DataEditCommand.UpdateMute;
                if (command < lastCommand)
                {
                    // グループのコマンド値は連番
                    this._requestCmdQueue.Enqueue(new EditRequestData(command + 1));

                    if (this._SeqType == SEQUENCETYPE.BACKUP_CURRENT)
                    {
                        // FTP項目分(最大 Static1 * 3 %)に続けて進捗を通知。送信は+100
                        int nFTPPercent = (int)SyncItem.Static1 * 3;
                        // N is lastCommand - firstCommand + 1 groups. After group k (counted from
                        // 1), the value is nFTPPercent + k × (100 - nFTPPercent) / N, using
                        // integer arithmetic with the multiply done first. Upload passes add 100,
                        // so receiving covers values up to 100 and sending up to 200. The last
                        // group reports completion instead of progress.
                        int nPercent = nFTPPercent + (command - firstCommand + 1) * (100 - nFTPPercent) / (lastCommand - firstCommand + 1);
                        _parent.OnCurrentBackupProgressState(this, bQuery ? nPercent : nPercent + 100);
                    }
                }
                else if (this._SeqType == SEQUENCETYPE.SYNCHRONIZECURRENT)
                {
                    this.SeqType = SEQUENCETYPE.SEQUENCECLEAR;
                    // When the last group is answered during SYNCHRONIZECURRENT, the sequence is
                    // cleared and success is reported.
                    _parent.OnSynchronizeCurrentComplete(this, Constant.RESULT_SUCCESS);
                }
                else
                {
                    this.SeqType = SEQUENCETYPE.SEQUENCECLEAR;
                    // Otherwise the chain was BACKUP_CURRENT, and its end is reported through
                    // OnCurrentBackupComplete.
                    _parent.OnCurrentBackupComplete(this, Constant.RESULT_SUCCESS);
                }
            }
        }

        /// <summary>
        /// 問合せ応答のパラメータをユニットへ適用します
        /// </summary>
        private void ApplyEditParamData(DataEditCommand command, List<byte[]> lstData)
        {
            // This needs a loaded document and unit, and it throws NullReferenceException
            // otherwise. The whole reply list is passed to each box in the group in order.
            var param = A5000Document.GetDocument().Unit.UnitParamEditData;
            // BoxNoEnumeration always ends with BT_NOUSE, and that entry is filtered out here. A
            // command with no group therefore applies nothing.
            foreach (BOXNO boxNo in BoxNoEnumeration(command).Where((box) => box != BOXNO.BT_NOUSE))
            {
                param.ApplyEditData(boxNo, lstData);
            }
        }
        #endregion

        #region 公開API

        /// <summary>チェック通信を行います</summary>
        public void CheckConnection()
        {
            // Stopping the ACK timer lets the check query go out at once, even if an earlier
            // command is still waiting for its ACK.
            if (_TimeoutTimer != null) { this._TimeoutTimer.Stop(TIMEOUT.WAITACK); }

            // The sequence is set before the query is queued. Requests already waiting in the
            // queue go out first, and this query follows them.
            this.SeqType = SEQUENCETYPE.CHECKCONNECT;
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryPCConnection));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
        }

        /// <summary>変化点同期確認を行います</summary>
        public void CheckSync()
        {
            // CheckSync has no Connected check and no sequence guard. Whatever chain is running is
            // replaced by CHECKSYNC.
            this.SeqType = SEQUENCETYPE.CHECKSYNC;

            // リフレッシュ
            foreach (var item in DataDynamic.Instance.SyncDataList)
            {
                // All items are reset to NONE first, so the status reply decides afresh what needs
                // syncing.
                item.Direction = DIRECTION.NONE;
                // Items stay Checking until the QueryStoreDataFinalUpdateTime reply gives each one
                // OK or Different.
                item.Status = CONNECTSTATUS.Checking;
            }

            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryEditStatus));
            this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
        }

        // ライブラリ書込完了通知送信
        public void SendWriteComplete()
        {
            // This command is only queued, without pumping the dispatcher. It goes out when the
            // next pump runs.
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.NotifyStoreDataSaveComplete));
        }

        // 同期受信
        public void SynchronizeRecive(DataSyncInfo syncItem)
        {
            // The caller picks the item. It must be the only item marked Updating, because every
            // later step of this handshake looks it up with Single.
            this.SeqType = SEQUENCETYPE.SYNCHRONIZE;

            // 状態をFTP通信中へ
            syncItem.Status = CONNECTSTATUS.Updating;

            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryStoreDataReadyForRecieve));
            this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
        }

        // 同期送信
        public void SynchronizeSend(DataSyncInfo syncItem)
        {
            // Sending starts with the FTP upload itself, with no TCP command first. The 0xf2
            // notice is queued only after the upload succeeds.
            this.SeqType = SEQUENCETYPE.SYNCHRONIZE;

            // 状態をFTP通信中へ
            syncItem.Status = CONNECTSTATUS.Updating;

            this.BeginFTPUpload(syncItem.RemoteFileName, syncItem.GetData(), this.OnFTPSendComplete);
        }

        // 現在値同期送信
        public void SynchronizeCurrentSend()
        {
            // Every box is flagged for sending before UpdateVolume is queued. UpdateVolume then
            // writes only BT_MASTER_VR.
            this.SeqType = SEQUENCETYPE.SYNCHRONIZECURRENT;

            // 未取得の全データ送信
            var param = A5000Document.GetDocument().Unit.UnitParamEditData;
            // Every box is flagged first. The sequence then starts with UpdateVolume, and the
            // later groups follow as the replies are handled.
            foreach (BOXNO boxNo in DataConst.BOXNOEnumeration())
            {
                param.SetAllSendFlag(boxNo);
            }

            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateVolume));
            this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
        }

        // 現在値同期受信
        public void SynchronizeCurrentRecive()
        {
            // Every box is flagged for query, and the chain starts with QueryVolume. The following
            // groups are queued one per reply by OnControlComplete.
            this.SeqType = SEQUENCETYPE.SYNCHRONIZECURRENT;

            // 全データの問合せフラグを設定
            var param = A5000Document.GetDocument().Unit.UnitParamEditData;
            foreach (BOXNO boxNo in DataConst.BOXNOEnumeration())
            {
                param.SetAllQueryFlag(boxNo);
            }

            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryVolume));
            this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
        }

        // ステータス同期確認を行います
        public void CheckSynchronizeStatus()
        {
            // The status chain starts with QueryFBSExecStatus, whose frame lists the current FBS
            // clear statuses.
            this.SeqType = SEQUENCETYPE.SYNCHRONIZESTATUS;

            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryFBSExecStatus));
            this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
        }

        /// <summary>通常動作データ送信を行います</summary>
        public void UploadControl(BOXNO box_no)
        {
            // When not connected, the request is dropped and the caller is not told.
            if (this.Connected)
            {
                // HashSet.Add returns false when this box already has an update queued. In that
                // case nothing new is queued, and the box is removed so the next call can queue it
                // again.
                if (_CtlUpdateState.Add(box_no))
                {
                    this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateDataParam, box_no));
                    this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
                }
                else
                {
                    Console.WriteLine("this._CtlUpdateState.Add({0}) == false", box_no.ToString());
                    _CtlUpdateState.Remove(box_no);
                    return;
                }
            }
        }

        /// <summary>通常動作データ要求を行います</summary>
        public void DownloadControl(BOXNO box_no)
        {
            // When not connected, the request is dropped without notice, and the box is not added
            // to _CtlQueryState.
            if (this.Connected)
            {
                // A box already waiting for a query is not queued twice. The entry is removed when
                // the query frame is built.
                if (_CtlQueryState.Add(box_no))
                {
                    this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryDataParam, box_no));
                    this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
                }
            }
        }

        // コンフィグ送信
        #region コンフィグ(通信コマンド送信制御)
        /// <summary>ユニット名称送信を行います</summary>
        public void UploadStaticUnitName()
        {
            if (this.Connected)
            {
                // Configuration commands are refused while a sync, backup or log sequence is
                // running, because NotifyError would report a failure against that sequence
                // instead of this command.
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                // The unit name is read from DataStatic when the pump builds the frame, not here.
                // An edit made before the pump runs is therefore included.
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateUnitName));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>コントロールPORT番号送信を行います</summary>
        public void UploadStaticControlPortNo()
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateControlPortNo));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>周波数情報出力制御送信を行います</summary>
        public void UploadStaticPrimaryReference()
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdatePrimaryReference));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>チャンネル名設定を行います</summary>
        public void UploadStaticChannelName(byte target)
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                // The target byte is stored in the request and selects the channel name read when
                // the frame is built.
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateChannelName, target));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>プリセット内容送信を行います</summary>
        public void UploadPresetInfo(byte preset_no)
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdatePresetInfo, preset_no));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>ユニット名称要求を行います</summary>
        public void DownloadStaticUnitName()
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryUnitName));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>コントロールPORT番号要求を行います</summary>
        public void DownloadStaticControlPortNo()
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryControlPortNo));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>周波数情報出力制御要求を行います</summary>
        public void DownloadStaticPrimaryReference()
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryPrimaryReference));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>チャンネル名要求を行います</summary>
        public void DownloadStaticChannelName(byte target)
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryChannelName, target));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>プリセット内容要求を行います</summary>
        public void DownloadStaticPresetInfo(byte preset_no)
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryPresetInfo, preset_no));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }
        #endregion コンフィグ(通信コマンド送信制御)

        /// <summary>PC接続設定を行います</summary>
        public void UpdatePcConnectionMode(byte mode)
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                // The mode byte goes out as the single parameter of UpdatePCConnection, the same
                // command Disconnect uses with 0x00.
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdatePCConnection, mode));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>スタティック保存設定を行います</summary>
        public void StoreStatic(byte index, long stamp)
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                // The index and stamp are boxed as byte and long. CreateSendEditData unboxes them
                // as byte and Int64, so the parameter types must stay as they are.
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.ExecuteStaticStore, index, stamp));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>プリセット保存設定を行います</summary>
        public void StorePreset(byte preset_no, long stamp)
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                // The preset number and stamp follow the same byte and long layout as StoreStatic.
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.ExecuteStore, preset_no, stamp ));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>プリセット呼出設定を行います</summary>
        public void LoadPreset(byte preset_no)
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                // The preset number is the single parameter byte. It is returned to
                // OnLoadPresetComplete on either success or failure.
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdatePresetNo, preset_no));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>FBSクリアを行います</summary>
        public void ClearFBS(byte ch, byte cmd)
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                // The four bytes are sent in this order: 0x01, ch, 0x00, cmd.
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.ExecuteFBSClear, (byte)0x01, ch, (byte)0x00, cmd));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        /// <summary>編集ロック状態を設定します</summary>
        public void SetEditMode(byte mode)
        {
            if (this.Connected)
            {
                if (this._SeqType != SEQUENCETYPE.SEQUENCECLEAR) { throw new InvalidOperationException("通信シーケンスが起動中です"); }

                // The mode byte is the single parameter of DisableEdit. Its result callback does
                // not include the mode.
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.DisableEdit, mode));
                this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
            }
        }

        // バックアップ管理クラス
        #region dataBackupManager.cs処理
        public void BackupFTPItemRecive(DataSyncInfo syncItem)
        {
            // This works like SynchronizeRecive but under BACKUP_FTP, so the download and the 0xf3
            // reply report to OnFTPItemBackupComplete.
            this.SeqType = SEQUENCETYPE.BACKUP_FTP;

            // 状態をFTP通信中へ
            syncItem.Status = CONNECTSTATUS.Updating;

            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryStoreDataReadyForRecieve));
            this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
        }

        public void BackupFTPItemSend(DataSyncInfo syncItem)
        {
            // This works like SynchronizeSend but under BACKUP_FTP. The upload starts at once, and
            // the 0xf2 and 0xf4 replies report through OnFTPItemBackupComplete.
            this.SeqType = SEQUENCETYPE.BACKUP_FTP;

            // 状態をFTP通信中へ
            syncItem.Status = CONNECTSTATUS.Updating;

            this.BeginFTPUpload(syncItem.RemoteFileName, syncItem.GetData(), this.OnFTPSendComplete);
        }

        public void SendFTPBackupData()
        {
            // This starts the same edit-status chain as CheckSync under BACKUP_FTP. The final 0xf0
            // reply marks items Different and reports the PCtoUNIT direction set here.
            this.SeqType = SEQUENCETYPE.BACKUP_FTP;

            // リフレッシュ
            foreach (var item in DataDynamic.Instance.SyncDataList)
            {
                item.Direction = DIRECTION.PCtoUNIT;
                item.Status = CONNECTSTATUS.Checking;
            }

            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryEditStatus));
            this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
        }

        /// <summary>
        /// ディレクトリ受信を行います
        /// </summary>
        public void ReceiveFTPBackupData()
        {
            // This is the download counterpart. Every item gets UNITtoPC, which the 0xf0 reply
            // passes to OnFTPItemBackupComplete.
            this.SeqType = SEQUENCETYPE.BACKUP_FTP;

            // リフレッシュ
            foreach (var item in  DataDynamic.Instance.SyncDataList)
            {
                item.Direction = DIRECTION.UNITtoPC;
                item.Status = CONNECTSTATUS.Checking;
            }

            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryEditStatus));
            this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));

        }

        // 次にBackupする項目を返します。
        // 対象がなければNullで返ります。
        public DataSyncInfo GetNextBackupDataSyncInfo()
        {
            // SyncItem.MainUnit is the main-unit entry and is never returned. This method returns null
            // when no UNACQUIRED item remains.
            var syncInfo = DataDynamic.Instance.SyncDataList.FirstOrDefault((item) => item.SynItem != SyncItem.MainUnit && item.Status == CONNECTSTATUS.Different);
            return syncInfo;
        }
        #endregion dataBackupManager.cs処理

        // メインユニットの状態を、その他項目の状態から設定します
        public void CheckBackupMainUnitStatus()
        {
            // Single requires exactly one NONE entry in the list. The main unit is marked
            // UNACQUIRED while any other item is still UNACQUIRED, and ERROR once none is.
            var info =   DataDynamic.Instance.SyncDataList.Single((item) => item.SynItem == SyncItem.MainUnit);
            info.Status = DataDynamic.Instance.SyncDataList.Where((item) => item.SynItem != SyncItem.MainUnit).Any((item) => item.Status == CONNECTSTATUS.Different) ? CONNECTSTATUS.Different : CONNECTSTATUS.ERROR;
        }

        #region バックアップ・復元(ネットワークバックアップ対応)
        /// <summary>パラメータをネットワーク経由でバックアップ受信します</summary>
        public void ReceiveCurrentBackupData()
        {
            // This works like SynchronizeCurrentRecive but under BACKUP_CURRENT, so a progress
            // percentage is reported after each group except the last.
            this.SeqType = SEQUENCETYPE.BACKUP_CURRENT;

            // 未取得の全データを要求
            var param = A5000Document.GetDocument().Unit.UnitParamEditData;
            foreach (BOXNO boxNo in DataConst.BOXNOEnumeration())
            {
                param.SetAllQueryFlag(boxNo);
            }

            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryVolume));
            this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
        }

        /// <summary>パラメータをネットワーク経由で復元送信します</summary>
        public void SendCurrentBackupData()
        {
            // This works like SynchronizeCurrentSend but under BACKUP_CURRENT. Its progress values
            // are offset by 100 because these are update commands.
            this.SeqType = SEQUENCETYPE.BACKUP_CURRENT;

            // 未取得の全データ送信
            var param = A5000Document.GetDocument().Unit.UnitParamEditData;
            foreach (BOXNO boxNo in DataConst.BOXNOEnumeration())
            {
                param.SetAllSendFlag(boxNo);
            }

            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateVolume));
            this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
        }

        #endregion

        #region ログ関連処理
        /// <summary>
        /// ログ情報を受信します(FTP方式)
        /// </summary>
        public void ReceiveLogData()
        {
            // The log chain starts with the 0xf5 request. Its reply starts the FTP download, and
            // the download's completion queues 0xf6.
            this.SeqType = SEQUENCETYPE.LOG_FTP;

            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryLogFileDataReadyForRecieve));
            this.DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, new Action(OnRequestSendorQuery));
        }
        #endregion
        #endregion

        #region 静的メソッド
        /// <summary>
        /// This gives the boxes that a group query command covers. The sequence always ends with
        /// BOXNO.BT_NOUSE, so a command with no group yields only NONE.
        /// </summary>
        public static IEnumerable<BOXNO> BoxNoEnumeration(DataEditCommand command)
        {
            // ApplyEditParamData uses this to apply a group reply box by box, in the same order
            // the query frames write the boxes.
            switch (command)
            {
                case DataEditCommand.QueryVolume:
                    yield return BOXNO.BT_IN_VR;
                    yield return BOXNO.BT_RM_VR;
                    yield return BOXNO.BT_MASTER_VR;
                    break;
                case DataEditCommand.QueryFilter:
                    yield return BOXNO.BT_IN_FILTER;
                    yield return BOXNO.BT_OUT_FILTER;
                    yield return BOXNO.BT_SP_FILTER;
                    break;
                case DataEditCommand.QueryFBS:
                    yield return BOXNO.BT_FBS;
                    break;
                case DataEditCommand.QueryComp:
                    yield return BOXNO.BT_IN_COMP;
                    break;
                case DataEditCommand.QueryGate:
                    yield return BOXNO.BT_GATE;
                    break;
                case DataEditCommand.QueryMute:
                    yield return BOXNO.BT_IN_MUTE;
                    break;
            }
            yield return BOXNO.BT_NOUSE;
        }
        #endregion
    }
}
