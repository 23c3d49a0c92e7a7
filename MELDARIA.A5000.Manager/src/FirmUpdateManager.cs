/*
 * Runs a firmware update of a networked device as a timer-driven state machine over a TCP
 * connection on the firmware-update port. BeginFirmwareUpdate connects, and each successful
 * connect asks the device for its update mode; the reply either switches the device into update
 * mode, which makes it reboot, or starts the data exchange of send request, upload, size
 * notification and check/write status polling. WaitMode holds the current step and each reply
 * handler checks it, while five registered timeouts drive polling, reply deadlines, reboot
 * detection, reconnect retries and an overall reconfirm limit. After the final write status the
 * device reboots again, and the first update-mode reply after that reconnect marks success.
 * Failures record the first ErrorCode and go through Abort, which disconnects; the disconnect and
 * close callbacks then raise the aborted or disconnected events.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.IO;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Manager
{
	public partial class FirmUpdateManager : DataCommManagerBase
	{
		#region 定数

		// Appファームデータ名
		private const string m_sAppFirmwareData = @"firmware.bin";

		#endregion

		#region メンバ変数

		// 一時フォルダ
		private string _TempPath;

		// 一時ファームデータ名
		private string _TempFileName;

        // チェック回数
        private int _CheckingCount;

        // Abortフラグ
        private bool _bAbort;

		// 進捗管理
		private ProgressHelper _ProgressHelper;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// Starts in Idle with ErrorCode INPROGRESS, which the error branches below test so that
		/// only the first failure is kept. Builds a per-product subfolder under the user temp path,
		/// creating it if missing, and binds each TIMEOUT key to its handler; an exception is
		/// logged and rethrown.
		/// </summary>
		public FirmUpdateManager()
			: base( Data.DataConst.M_TCPPORT_FIRMWAREUPDATE ) 
		{
			try {

                WaitMode = WAITMODE.Idle;
                ErrorCode = ERRORCODE.INPROGRESS;

                this.RemainDataSize = 0;

				this.Is1stCheck = true;

				// Example: a temp path of C:\Temp\ and a short product name X give C:\Temp\X\,
				// with the trailing backslash added by the format string.
				_TempPath = System.IO.Path.GetTempPath();
                _TempPath = String.Format("{0}{1}\\", _TempPath, Data.Properties.Resources.PRODUCT_NAME_SHORT);
                if (!System.IO.Directory.Exists(_TempPath)) {
					System.IO.Directory.CreateDirectory(_TempPath);
				}

                // タイムアウトタイマー追加
                _TimeoutTimer.RegisterTimer( TIMEOUT.RECONNECT, OnReconnectTimeout );
                _TimeoutTimer.RegisterTimer( TIMEOUT.RECEIVE, OnReceiveTimeout );
                _TimeoutTimer.RegisterTimer( TIMEOUT.REQUEST, OnRequestTimeout );
                _TimeoutTimer.RegisterTimer( TIMEOUT.REBOOT, OnRebootTimeout );
                _TimeoutTimer.RegisterTimer( TIMEOUT.RECONFIRM, OnRecomfirmTimeout );
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// 通信状態
		/// </summary>
		public WAITMODE WaitMode {
			// Current step of the update sequence; it is set only inside this class and read by
			// listeners through the event arguments, which are built from this instance.
			get;
			private set;
		}

		/// <summary>
		/// エラーコード
		/// </summary>
		public ERRORCODE ErrorCode {
			// INPROGRESS while running; error paths overwrite it only from INPROGRESS, except the
			// firewall case in OnFTPSendResult and FinalizeTransfer, which set it outright.
			get;
			private set;
		}

		/// <summary>
		/// OnFTPSendProcess adds each reported chunk size to this helper before raising the
		/// progress event.
		/// </summary>
		public ProgressHelper ProgressHelper {
			get {
				return _ProgressHelper;
			}
		}

		/// <summary>
		/// NotifySendData reports whatever value this holds when it is called; after the final
		/// write status a positive value is only logged.
		/// </summary>
		private int RemainDataSize {
			get;
			set;
		}

		/// <summary>
		/// True until the first NotifySendData reply. It decides whether that reply leads to check
		/// polling, and whether an update-mode reply after a reboot finishes the update.
		/// </summary>
		private bool Is1stCheck {
			get;
			set;
		}

		#endregion

		#region イベント

		/// <summary>
		/// 接続通知
		/// </summary>
		public event EventHandler<NotifyFirmUpdateEventArgs> NotifyConnectedEvent;

		/// <summary>
		/// 切断通知
		/// </summary>
		public event EventHandler<NotifyFirmUpdateEventArgs> NotifyDisconnectedEvent;

		/// <summary>
		/// 実行中通知
		/// </summary>
		public event EventHandler<NotifyFirmUpdateEventArgs> NotifyProgressEvent;

		/// <summary>
		/// 完了通知
		/// </summary>
		public event EventHandler<NotifyFirmUpdateEventArgs> NotifyCompletedEvent;

		/// <summary>
		/// 中断通知
		/// </summary>
		public event EventHandler<NotifyFirmUpdateEventArgs> NotifyAbortedEvent;

		#endregion

		#region コールバック

		/// <summary>
		/// ファーム情報送信終了
		/// </summary>
		private void OnFTPSendResult(object sender, FTPResultEventArgs e)
		{
			// Completion callback of the firmware data upload. On success it deletes the temporary
			// file and moves on to NotifySendData; on failure it records the error and aborts.
			// Exceptions are logged and not rethrown, so the caller of the callback never sees
			// them.
			try {

                // 中断していたら中断処理のみ
                if ( _bAbort ) {

                    // Abort does nothing once _bAbort is set, so this branch only stops any
                    // further step after an abort.
                    this.Abort();
                    return;
                }

                if ( !e.IsSuccess ) {
                    if (e.Error is System.Net.WebException) {

                        // A WebException whose message contains the FTP 227 passive-mode reply is
                        // classed as a firewall error; this assignment skips the INPROGRESS test,
                        // so it replaces any earlier code.
                        Regex r = new Regex("227 Entering Passive Mode");
                        Match m = r.Match(e.Error.Message);
                        if (m.Success) {

                            // ファイアウォールエラー
                            ErrorCode = ERRORCODE.FIREWALLERROR;
                        }
                    }

                    // Any other failure, or a WebException without that text, becomes FTPERROR
                    // unless an error was already recorded.
                    if (ErrorCode == ERRORCODE.INPROGRESS) {

                        // FTP転送エラー
                        ErrorCode = ERRORCODE.FTPERROR;
                    }

                    // 中断
                    Abort();
					return;
				}

                // The temp file is removed only after a successful transfer, and clearing the
                // field keeps a second result from trying the delete again.
                if (_TempFileName != null) {

                    // 送信したファームデータを削除
                    System.IO.File.Delete( _TempFileName );
                    _TempFileName = null;
                }

                // データ送信通知
                NotifySendData();
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
			}
		}

		private void OnFTPSendProcess(object sender, FTPProcessEventArgs e)
		{
			// Per-chunk progress callback of the upload: a failed chunk aborts with FTPERROR (if
			// no earlier error), otherwise the chunk's DataSize is added to the progress helper
			// and listeners are told.
			try {

                // 中断していたら中断処理のみ
                if ( _bAbort ) {

                    this.Abort();
                    return;
                }

                if ( !e.IsSuccess ) {

                    if (ErrorCode == ERRORCODE.INPROGRESS) {

                        // FTP転送エラー
                        ErrorCode = ERRORCODE.FTPERROR;
                    }

                    // 中断
                    Abort();
					return;
				}

				// 進捗状況
                _ProgressHelper.Add( e.DataSize );
                if ( NotifyProgressEvent != null ) {

					NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                    NotifyProgressEvent( this, arg );
                }
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
			}

		}

        /// <summary>
        /// 再接続
        /// </summary>
        private void OnReconnectTimeout(object sender, EventArgs e)
        {
            // Fires after a disconnect. Only in Reconnect mode does it retry BeginConnect; in any
            // other mode, such as Idle after the reconfirm timeout, it records CONNECTERROR (if no
            // earlier error) and raises the aborted event directly, without calling Abort.
            try {
                System.Console.WriteLine( "OnReconnectTimeout" );

                // 排他ＯＦＦ
                System.Windows.Threading.DispatcherTimer timer = sender as System.Windows.Threading.DispatcherTimer;
                if (timer != null) {

                    // A DispatcherTimer keeps firing until stopped, so each handler stops the
                    // timer by the key held in its Tag to make the timeout one-shot.
                    _TimeoutTimer.Stop(timer.Tag);
                    DeleteResource();

                    if ( WaitMode != WAITMODE.Reconnect ) {

                        if (ErrorCode == ERRORCODE.INPROGRESS) {

                            // 接続エラー
                            ErrorCode = ERRORCODE.CONNECTERROR;
                        }
                        if ( NotifyAbortedEvent != null ) {

                            NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                            NotifyAbortedEvent( this, arg );
                        }
                    } else {

                        // リトライ
                        BeginConnect();
                    System.Console.WriteLine("再接続開始");
                    }
                }
            } catch (Exception ex) {
                LoggingHelper.ErrorLog( ex );
            }
        }

        /// <summary>
        /// 受信タイムアウト
        /// </summary>
        private void OnReceiveTimeout(object sender, EventArgs e)
        {
            // No reply arrived in time for the last request. While waiting for a reboot this
            // silence is the expected sign that the device went down, so the poll and reboot
            // deadline stop and the mode becomes Reconnect before Disconnect; Done, which the
            // disconnect and close callbacks run, then takes its Reconnect branch and schedules
            // reconnection. In any other mode it is a NOREPLY failure.
            try {

                // 排他ＯＦＦ
                System.Windows.Threading.DispatcherTimer timer = sender as System.Windows.Threading.DispatcherTimer;
                if (timer != null) {

                    _TimeoutTimer.Stop(timer.Tag);
                }

                if ( WaitMode == WAITMODE.Reboot ) {

                    // リブート待ちの応答が無ければ切断して再接続に移行
                    _TimeoutTimer.Stop( TIMEOUT.REBOOT );
                    _TimeoutTimer.Stop( TIMEOUT.REQUEST );
                    WaitMode = WAITMODE.Reconnect;
                    Disconnect( true );

                    if ( NotifyProgressEvent != null ) {

                        NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                        NotifyProgressEvent( this, arg );
                    }
                } else {

                    if (ErrorCode == ERRORCODE.INPROGRESS) {

                        // 応答エラー
                        ErrorCode = ERRORCODE.NOREPLY;
                    }

                    // 中断
                    Abort();
                }
            } catch (Exception ex) {
                LoggingHelper.ErrorLog( ex );
            }
        }

        /// <summary>
        /// リクエスト間隔タイムアウト
        /// </summary>
        private void OnRequestTimeout(object sender, EventArgs e)
        {
            // Polling tick: the current mode picks the next request. CompleteCheckStatus and
            // QueryWriteStatus both poll the write status, so after the check finishes the next
            // tick switches to write polling; every other mode, Reboot included, sends a
            // keep-alive.
            try {

                // 排他ＯＦＦ
                System.Windows.Threading.DispatcherTimer timer = sender as System.Windows.Threading.DispatcherTimer;
                if (timer != null) {

                    _TimeoutTimer.Stop(timer.Tag);
                }

                switch (WaitMode) {
                    case WAITMODE.QueryCheckStatus:
{
                        QueryCheckStatus();
                    } break;
                    case WAITMODE.CompleteCheckStatus:
                    case WAITMODE.QueryWriteStatus: {
                        QueryWriteStatus();
                    } break;
                    default:{
                        QueryAlive();
                    } break;
                }
            } catch (Exception ex) {
                LoggingHelper.ErrorLog( ex );
            }
        }

        /// <summary>
		/// リブートタイムアウト
		/// </summary>
		private void OnRebootTimeout(object sender, EventArgs e)
		{
			// The device was still answering 30000 ms after it was told to reboot. Setting Idle
			// first means the Done call triggered by the abort's disconnect falls into its default
			// branch, which leaves REBOOTERROR in place.
			try {

				// 排他ＯＦＦ
				System.Windows.Threading.DispatcherTimer timer = sender as System.Windows.Threading.DispatcherTimer;
				if (timer != null) {

                	_TimeoutTimer.Stop(timer.Tag);
                }

				// リブートまでの時間を超えていたら中断
                WaitMode = WAITMODE.Idle;
                if (ErrorCode == ERRORCODE.INPROGRESS) {

                    // リブートエラー
                    ErrorCode = ERRORCODE.REBOOTERROR;
                }
                Abort();
			} catch (Exception ex) {
                LoggingHelper.ErrorLog( ex );
			}
		}

        /// <summary>
        /// 再確認タイムアウト
        /// </summary>
        private void OnRecomfirmTimeout(object sender, EventArgs e)
        {
            // The 120000 ms window started in Done ran out before an update-mode reply after the
            // reboot ended the update. With the mode at Idle, a RECONNECT timer still running and
            // firing later takes its abort branch instead of reconnecting.
            try {

                // 排他ＯＦＦ
                System.Windows.Threading.DispatcherTimer timer = sender as System.Windows.Threading.DispatcherTimer;
                if (timer != null) {

                    _TimeoutTimer.Stop(timer.Tag);
                }

                // 再確認までの時間を超えていたら中断
                WaitMode = WAITMODE.Idle;
                DeleteResource();
                if (ErrorCode == ERRORCODE.INPROGRESS) {

                    // 再確認エラー
                    ErrorCode = ERRORCODE.RECONFIRMERROR;
                }
                Abort();
            } catch (Exception ex) {
                LoggingHelper.ErrorLog( ex );
            }
        }
		#endregion

		#region メソッド

        /// <summary>
        /// Entry point: stores the target and connects; everything after that is driven by
        /// NotifyOnConnect, the reply handlers and the timers.
        /// </summary>
        public void BeginFirmwareUpdate( IPAddress ipaTarget )
        {
			TargetIPAddress = ipaTarget;

			// 接続
			BeginConnect();
		}

		/// <summary>
		/// 接続確認
		/// </summary>
		private void QueryAlive()
		{
            // Each request method stops the polling timer first so no tick fires while its reply
            // is pending, then arms RECEIVE as the reply deadline.
            _TimeoutTimer.Stop( TIMEOUT.REQUEST ); // リクエストタイマーをストップ
            // During Reboot the deadline is only 3000 ms so a device that has gone down is noticed
            // quickly; OnReceiveTimeout then treats the silence as the reboot.
            if ( WaitMode != WAITMODE.Reboot ) {

                // 接続確認の応答はタイムアウトタイマーを30000ms
                _TimeoutTimer.Start( TIMEOUT.RECEIVE, 30000 );
            } else {

                // 接続確認の応答はタイムアウトタイマーを3000ms
                _TimeoutTimer.Start( TIMEOUT.RECEIVE, 3000 );
            }

            // The keep-alive carries no payload, and OnQueryAlive rejects a reply that has one.
            Byte[] b = FirmUpdateMessageParser.CreateMessage( 'U', FirmUpdateCommand.QueryAlive, null );
            TCPClient.BeginSend(b, null);
		}

		/// <summary>
		/// アップデートモード確認
		/// </summary>
		private void QueryUpdateMode()
		{
            // アップデートモードでアップデートしているか確認
            _TimeoutTimer.Stop( TIMEOUT.REQUEST ); // リクエストタイマーをストップ

            // アップデートモード確認の応答はタイムアウトタイマーを30000ms
            _TimeoutTimer.Start( TIMEOUT.RECEIVE, 30000 );

            // The mode becomes QueryUpdateMode in every case except Reconnect once Is1stCheck is
            // false; then Reconnect is kept, and OnQueryUpdateMode reads that as the final check
            // after the last reboot.
            if ( WaitMode != WAITMODE.Reconnect ) {

				WaitMode = WAITMODE.QueryUpdateMode;
			} else if ( WaitMode == WAITMODE.Reconnect && Is1stCheck ) {

				WaitMode = WAITMODE.QueryUpdateMode;
			}

			Byte[] b = FirmUpdateMessageParser.CreateMessage('U', FirmUpdateCommand.QueryUpdateMode, null );
            TCPClient.BeginSend(b, null);
		}

		/// <summary>
		/// アップデートモード設定
		/// </summary>
		private void UpdateUpdateMode()
		{
            // アップデートモードに切り替え
            _TimeoutTimer.Stop( TIMEOUT.REQUEST ); // リクエストタイマーをストップ

            // アップデートモード設定の応答はタイムアウトタイマーを30000ms
            _TimeoutTimer.Start( TIMEOUT.RECEIVE, 30000 );

            // OnUpdateUpdateMode expects an empty reply and then waits for the device to reboot.
            WaitMode = WAITMODE.UpdateUpdateMode;

			Byte[] b = new Byte[1];
			b[0] = 1; // アップデートモード
			b = FirmUpdateMessageParser.CreateMessage('U', FirmUpdateCommand.UpdateUpdateMode, b );
            TCPClient.BeginSend(b, null);
		}

		/// <summary>
		/// データ送信要求
		/// </summary>
		private void QuerySendData()
		{
			// リクエストタイマーをストップ
            _TimeoutTimer.Stop( TIMEOUT.REQUEST );

			// データ送信要求の応答はタイムアウトタイマーを30000ms
            _TimeoutTimer.Start( TIMEOUT.RECEIVE, 30000 );

			// The reply carries the offset and size of the next piece the device wants, decoded in
			// OnQuerySendData.
			WaitMode = WAITMODE.QuerySendData;

			Byte[] b = FirmUpdateMessageParser.CreateMessage('U', FirmUpdateCommand.QuerySendData, null );
            TCPClient.BeginSend(b, null);
		}

        /// <summary>
        /// データ送信通知
        /// </summary>
        private void NotifySendData()
        {
            // リクエストタイマーをストップ
            _TimeoutTimer.Stop( TIMEOUT.REQUEST );

            // データ送信通知の応答はタイムアウトタイマーを30000ms
            _TimeoutTimer.Start( TIMEOUT.RECEIVE, 30000 );

            // Reached from OnFTPSendResult after a successful upload; the reply handler checks for
            // this mode and drops replies that arrive after it has changed.
            WaitMode = WAITMODE.NotifySendData;

            // 残りのファームデータサイズを通知
            Byte[] d = FirmUpdateMessageParser.ParseOffsetSizeData(this.RemainDataSize);
            // The payload is RemainDataSize encoded by ParseOffsetSizeData, the same helper that
            // decodes the 4-byte fields in OnQuerySendData.
            Byte[] b = FirmUpdateMessageParser.CreateMessage('U', FirmUpdateCommand.NotifySendData, d);
            TCPClient.BeginSend(b, null);
        }

		/// <summary>
		/// ファームデータチェック状態確認
		/// </summary>
		private void QueryCheckStatus()
		{
			// リクエストタイマーをストップ
            _TimeoutTimer.Stop( TIMEOUT.REQUEST );

			// ファームデータチェック状態確認の応答はタイムアウトタイマーを30000ms
            _TimeoutTimer.Start( TIMEOUT.RECEIVE, 30000 );

			// WaitMode is left as it is: OnNotifySendData already set QueryCheckStatus, and it
			// stays there between polls.
			Byte[] b = FirmUpdateMessageParser.CreateMessage('U', FirmUpdateCommand.QueryCheckStatus, null );
            TCPClient.BeginSend(b, null);
		}

		/// <summary>
		/// ファームデータ書き込み状態確認
		/// </summary>
		private void QueryWriteStatus()
		{
			// リクエストタイマーをストップ
            _TimeoutTimer.Stop( TIMEOUT.REQUEST );

			// ファームデータ書き込み状態確認の応答はタイムアウトタイマーを30000ms
            _TimeoutTimer.Start( TIMEOUT.RECEIVE, 30000 );

            // Switching to QueryWriteStatus here is what moves a CompleteCheckStatus sequence into
            // write polling; OnQueryWriteStatus ignores replies in any other mode.
            WaitMode = WAITMODE.QueryWriteStatus;

			Byte[] b = FirmUpdateMessageParser.CreateMessage('U', FirmUpdateCommand.QueryWriteStatus, null );
            TCPClient.BeginSend(b, null);
		}

		/// <summary>
		/// 各ステータス取得
		/// </summary>
		private void OnReceiveStatus( FirmUpdateMessageParser mp )
		{
			// Dispatches on the command of a device reply; a command not listed is ignored without
			// touching any timer.
			switch( mp.Command ) {

			case FirmUpdateCommand.QueryAlive:
				OnQueryAlive( mp );
				break;
			case FirmUpdateCommand.QueryUpdateMode:
				OnQueryUpdateMode( mp );
				break;
			case FirmUpdateCommand.UpdateUpdateMode:
				OnUpdateUpdateMode( mp );
				break;
			case FirmUpdateCommand.QuerySendData:
				OnQuerySendData( mp );
				break;
            case FirmUpdateCommand.NotifySendData:
                OnNotifySendData( mp );
                break;
			case FirmUpdateCommand.QueryCheckStatus:
				OnQueryCheckStatus( mp );
				break;
			case FirmUpdateCommand.QueryWriteStatus:
				OnQueryWriteStatus( mp );
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// 接続確認
		/// </summary>
		private void OnQueryAlive( FirmUpdateMessageParser mp )
		{
			// The reply stops the deadline; any payload counts as BADREPLY, and the exception
			// thrown after Abort unwinds to NotifyOnReceive, which logs it.
			_TimeoutTimer.Stop( TIMEOUT.RECEIVE ); // タイムアウトタイマーをストップ

			// データは無し
			if ( 0 != mp.Data.Length ) {
                if (ErrorCode == ERRORCODE.INPROGRESS) {

                    // 不正な返答
                    ErrorCode = ERRORCODE.BADREPLY;
                }
                Abort();
                throw new Exception("OnQueryAlive:pm.DataLength != 0");
            }

            // Rearming REQUEST makes the keep-alive periodic: every 15000 ms normally, and every
            // 1000 ms while waiting for the reboot so the device going silent is seen soon.
            if ( WaitMode != WAITMODE.Reboot ) {

                // 15000ms間隔で接続確認を繰り返す
                _TimeoutTimer.Start( TIMEOUT.REQUEST, 15000 );
			} else {

                // 再起動待ちは1000ms間隔で接続確認を繰り返す
                _TimeoutTimer.Start( TIMEOUT.REQUEST, 1000 );
			}
		}

		/// <summary>
		/// アップデートモード確認
		/// </summary>
		private void OnQueryUpdateMode( FirmUpdateMessageParser mp )
		{
			// Handles the update-mode reply in two roles: as the last step after the final reboot,
			// and as the decision point after any other connect.
			_TimeoutTimer.Stop( TIMEOUT.RECEIVE );

			// データは1Byte
			if ( 1 != mp.Data.Length ) {
                if (ErrorCode == ERRORCODE.INPROGRESS) {

                    // 不正な返答
                    ErrorCode = ERRORCODE.BADREPLY;
                }
                Abort();
                throw new Exception("OnQueryUpdateMode:pm.DataLength != 1");
            }

			// Data[0] : 状態
			// 0 : OFF
			// 1 : READY_NORMAL
			// 2 : READY_MAINTENANCE
			// 3 : ERROR_APPCODE_BROKEN
			// 4 : _ERROR_UPDATECODE_BROKEN
			if ( WaitMode == WAITMODE.Reconnect && !Is1stCheck ) {

				// 再起動後の最終確認が終わった
				WaitMode = WAITMODE.Done;

				_TimeoutTimer.Stop( TIMEOUT.RECONFIRM ); // 再確認タイマーをストップ
                _TimeoutTimer.Stop( TIMEOUT.RECONNECT ); // 再接続タイマーをストップ

				// Reaching this means the device came back after the write-finished reboot;
				// FinalizeTransfer records SUCCESS and disconnects, and as WaitMode is now Done
				// the check below returns before the status byte is read.
				FinalizeTransfer();
			}

            if ( NotifyProgressEvent != null ) {

                NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                NotifyProgressEvent( this, arg );
            }

            // Only a reply in QueryUpdateMode acts on the status byte; any other mode stops here
            // after the progress event.
            if ( WaitMode != WAITMODE.QueryUpdateMode ) {
                return;
            }

            // OFF asks the device to enter update mode and READY_NORMAL starts the data exchange;
            // READY_MAINTENANCE and the two broken-code states end the run with the matching
            // ErrorCode, and any other value aborts with ErrorCode still INPROGRESS, which Done
            // turns into CONNECTRESET on the resulting disconnect.
            UPDT_MODE ut = (UPDT_MODE)mp.Data[0];
            switch (ut) {
                case UPDT_MODE.OFF:
                    UpdateUpdateMode();
                    break;
                case UPDT_MODE.READY_NORMAL:
                    QuerySendData();
                    break;
                case UPDT_MODE.READY_MAINTENANCE:
                    if (ErrorCode == ERRORCODE.INPROGRESS) {

                        ErrorCode = ERRORCODE.READY_MAINTENANCE;
                    }
                    Abort();
                    break;
                case UPDT_MODE.ERROR_APPCODE_BROKEN:
                    if (ErrorCode == ERRORCODE.INPROGRESS) {

                        ErrorCode = ERRORCODE.ERROR_APPCODE_BROKEN;
                    }
                    Abort();
                    return;
                case UPDT_MODE.ERROR_UPDATECODE_BROKEN:
                    if (ErrorCode == ERRORCODE.INPROGRESS) {

                        ErrorCode = ERRORCODE.ERROR_UPDATECODE_BROKEN;
                    }
                    Abort();
                    return;
                default:
                    // 原因不明の中断
                    Abort();
                    return;
            }

            // Reached from the cases that break instead of returning; it arms a 15000 ms
            // keep-alive tick.
            System.Console.WriteLine("UPDT_MODE : {0}", ut.ToString());
			_TimeoutTimer.Start( TIMEOUT.REQUEST, 15000 );
		}

		/// <summary>
		/// アップデートモード設定
		/// </summary>
		private void OnUpdateUpdateMode( FirmUpdateMessageParser mp )
		{
			// An empty reply means the device accepted update mode and will reboot. Two timers
			// then run together: REQUEST polls with keep-alives, first after 5000 ms and then at
			// the rate OnQueryAlive sets, and REBOOT gives the device 30000 ms to go silent before
			// OnRebootTimeout fails the run.
			_TimeoutTimer.Stop( TIMEOUT.RECEIVE );

			// データは無し
			if ( 0 != mp.Data.Length ) {
                if (ErrorCode == ERRORCODE.INPROGRESS) {

                    // 不正な返答
                    ErrorCode = ERRORCODE.BADREPLY;
                }
                Abort();
                throw new Exception("OnUpdateUpdateMode:pm.DataLength != 0");
			}

			// 再起動に移行
			WaitMode = WAITMODE.Reboot;
			// リブートを確認するためクエリする間隔5000ms
			_TimeoutTimer.Start( TIMEOUT.REQUEST, 5000 );
            if ( NotifyProgressEvent != null ) {

                NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                NotifyProgressEvent( this, arg );
            }

			System.Console.WriteLine( "1回目の再起動待ち" );

			// リブートまでの時間をタイムアウトタイマーで計る
			_TimeoutTimer.Start( TIMEOUT.REBOOT, 30000 );
		}

		/// <summary>
		/// データ送信要求
		/// </summary>
		private void OnQuerySendData( FirmUpdateMessageParser mp )
		{
			// The reply must be exactly 8 bytes: bytes 0 to 3 hold the offset and bytes 4 to 7 the
			// size, split by the loop below.
			_TimeoutTimer.Stop( TIMEOUT.RECEIVE );

			// データは8Byte(オフセット、サイズ)
			if ( 8 != mp.Data.Length ) {
                if (ErrorCode == ERRORCODE.INPROGRESS) {

                    // 不正な返答
                    ErrorCode = ERRORCODE.BADREPLY;
                }
                Abort();
                throw new Exception("OnQuerySendData:pm.Length != 8");
            }

			Byte[] l_offset = new Byte[4];
			Byte[] l_size = new Byte[4];
            for ( int i = 0; i < l_offset.Length; ++i) {

                // Example: at i = 2, l_offset[2] takes Data[2] and l_size[2] takes Data[6].
                l_offset[i] = mp.Data[i];
                l_size[i] = mp.Data[i+l_offset.Length];
			}
			// Both fields go through the same helper NotifySendData uses for encoding, so their
			// byte order is whatever that helper defines.
			int offset = FirmUpdateMessageParser.ParseOffsetSizeData( l_offset );
			int size = FirmUpdateMessageParser.ParseOffsetSizeData( l_size );

			// データ送信(最後まで)
			SendData( offset, size );
		}

		/// <summary>
		/// データ送信通知
		/// </summary>
		private void OnNotifySendData( FirmUpdateMessageParser mp )
		{
			// The mode check comes before the payload check, so a late reply, even a malformed
			// one, is dropped without aborting.
			_TimeoutTimer.Stop( TIMEOUT.RECEIVE );

            if ( WaitMode != WAITMODE.NotifySendData ) {

                // 既に中断された
                return;
            }

			// データは無し
			if ( 0 != mp.Data.Length ) {
                if (ErrorCode == ERRORCODE.INPROGRESS) {

                    // 不正な返答
                    ErrorCode = ERRORCODE.BADREPLY;
                }
                Abort();
                throw new Exception("OnNotifySendData:pm.Length != 0");
            }

            if ( NotifyProgressEvent != null ) {

                NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                NotifyProgressEvent( this, arg );
            }

            // 1回目の転送と2回目の転送で違うシーケンスになる
            if ( Is1stCheck ) {

                // 転送後、チェック実行状態に移行
                WaitMode = WAITMODE.QueryCheckStatus;

                // チェックを行っている回数
                _CheckingCount = 0;

                // チェック処理実行間隔
                _TimeoutTimer.Start( TIMEOUT.REQUEST, 1000 );
                // Cleared after the first notification only: later notifications go straight to
                // CompleteCheckStatus, and the update-mode reply after the next reboot becomes the
                // final check.
                Is1stCheck = false;
            } else {
                // 転送後、チェック完了状態に移行
                WaitMode = WAITMODE.CompleteCheckStatus;

                // チェックを行っている回数
                _CheckingCount = 0;

                if ( NotifyProgressEvent != null ) {

                    NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                    NotifyProgressEvent( this, arg );
                }

                // A 1000 ms tick in CompleteCheckStatus makes OnRequestTimeout call
                // QueryWriteStatus, skipping the check phase.
                _TimeoutTimer.Start( TIMEOUT.REQUEST, 1000 );
			}
		}

		/// <summary>
		/// ファームデータチェック状態確認
		/// </summary>
		private void OnQueryCheckStatus( FirmUpdateMessageParser mp )
		{
			// Status byte 0 keeps polling every 1000 ms and counts the poll in _CheckingCount, 1
			// moves to CompleteCheckStatus so the next tick polls the write status, and 2 fails
			// with CHECKERROR; any other value is ignored and no tick is rearmed.
			_TimeoutTimer.Stop( TIMEOUT.RECEIVE );

            if ( WaitMode != WAITMODE.QueryCheckStatus ) {

                // 既に中断された
                return;
            }

			// データは1Byte
			if ( 1 != mp.Data.Length ) {
                if (ErrorCode == ERRORCODE.INPROGRESS) {

                    // 不正な返答
                    ErrorCode = ERRORCODE.BADREPLY;
                }
                Abort();
                throw new Exception("QueryCheckStatus:pm.Length != 1");
            }

			// Data[0] : 状態
			// 0 : 処理中
			// 1 : 正常終了
			// 2 : エラー終了
			switch( mp.Data[0] ) {
			case 0:

				// 処理中
				_CheckingCount++;

                if ( NotifyProgressEvent != null ) {

                    NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                    NotifyProgressEvent( this, arg );
                }

                _TimeoutTimer.Start( TIMEOUT.REQUEST, 1000 );
                break;
			case 1:

				// 正常終了
                WaitMode = WAITMODE.CompleteCheckStatus;
				// The counter restarts at zero for the write phase.
				_CheckingCount = 0;

                if ( NotifyProgressEvent != null ) {

                    NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                    NotifyProgressEvent( this, arg );
                }

                _TimeoutTimer.Start( TIMEOUT.REQUEST, 1000 );
                break;
			case 2:

				// エラー終了
                if (ErrorCode == ERRORCODE.INPROGRESS) {

                    ErrorCode = ERRORCODE.CHECKERROR;
                }

                Abort();
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// ファームデータ書き込み状態確認
		/// </summary>
		private void OnQueryWriteStatus( FirmUpdateMessageParser mp )
		{
			// Status byte 1 loops back to QuerySendData for the next piece, so the sequence
			// repeats request, upload, notification and write polling until the device answers 3.
			_TimeoutTimer.Stop( TIMEOUT.RECEIVE );

            if ( WaitMode != WAITMODE.QueryWriteStatus ) {

                // 既に中断された
                return;
            }

			// データは1Byte
			if ( 1 != mp.Data.Length ) {
                if (ErrorCode == ERRORCODE.INPROGRESS) {

                    // 不正な返答
                    ErrorCode = ERRORCODE.BADREPLY;
                }
                Abort();
                throw new Exception("OnQueryWriteStatus:pm.Length != 1");
            }

			// Data[0] : 状態
			// 0 : 処理中
			// 1 : 正常終了(データ送信要求に移行)
			// 2 : エラー終了
			// 3 : 正常終了(終了後、その他の処理 リブートへ)
			switch( mp.Data[0] ) {
			case 0:

				// 処理中
				_CheckingCount++;

                if ( NotifyProgressEvent != null ) {

                    NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                    NotifyProgressEvent( this, arg );
                }

                _TimeoutTimer.Start( TIMEOUT.REQUEST, 1000 );
                break;
			case 1:

				// 次のデータ送信に移行
				WaitMode = WAITMODE.QuerySendData;

				QuerySendData();
				break;
			case 2:

				// エラー終了
                if (ErrorCode == ERRORCODE.INPROGRESS) {

                    ErrorCode = ERRORCODE.WRITEERROR;
                }

                Abort();
				break;
			// Write finished: the same reboot wait as after OnUpdateUpdateMode starts, but
			// Is1stCheck is now false, so the reconnect that follows ends in FinalizeTransfer.
			case 3:
				// 正常終了

				// 終了まで全て送信したはず
				if ( 0 < this.RemainDataSize ) {

					// まさかのエラー
					System.Console.WriteLine("RemainDataSize Error {0}", this.RemainDataSize );
				}

				// 再起動に移行
                WaitMode = WAITMODE.Reboot;

                // リブートを確認するためクエリする間隔5000ms
                _TimeoutTimer.Start( TIMEOUT.REQUEST, 5000 );

                if ( NotifyProgressEvent != null ) {

                    NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                    NotifyProgressEvent( this, arg );
                }

                System.Console.WriteLine( "書き込み終了。2回目の再起動待ち" );
                // リブートまでの時間をタイムアウトタイマーで計る
                _TimeoutTimer.Start( TIMEOUT.REBOOT, 30000 );
                break;
			default:
				break;
			}
		}

		/// <summary>
		/// 接続結果
		/// </summary>
		protected override void NotifyOnConnect(bool bSuccess)
		{
			// Called with the connect result. Success stops the reconnect retries and asks for the
			// update mode; as QueryUpdateMode runs first, the connected event is skipped when the
			// mode stays Reconnect, which is the connect after the final reboot.
			if ( bSuccess ) {

                if ( (_TimeoutTimer != null) ) {

                    // 再接続成功したらReconnectタイマー停止
                    _TimeoutTimer.Stop( TIMEOUT.RECONNECT );
                }


				// アップデートモード確認
				QueryUpdateMode();

				if ( WaitMode != WAITMODE.Reconnect ) {

					if ( NotifyConnectedEvent != null ) {

						NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
						NotifyConnectedEvent( this, arg );
					}
				}
			} else {

                // On failure outside reconnection the run ends with CONNECTERROR (if none yet) and
                // the aborted event, without Abort; during reconnection the RECONNECT timer is
                // rearmed for another try in 1000 ms.
                if ( WaitMode != WAITMODE.Reconnect ) {

                    if (ErrorCode == ERRORCODE.INPROGRESS) {

                        ErrorCode = ERRORCODE.CONNECTERROR;
                    }

                    // 中断
                    if ( NotifyAbortedEvent != null ) {

                        NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                        NotifyAbortedEvent( this, arg );
                    }
				} else {

                    _TimeoutTimer.Start( TIMEOUT.RECONNECT, 1000 );
                    System.Console.WriteLine("再接続に失敗したので、再度RECONNECTタイマー開始");
                }
			}
		}

		/// <summary>
		/// 切断通知
		/// </summary>
		protected override void NotifyOnDisconnect()
		{
            // Done runs first so its timer and mode changes happen before listeners hear of the
            // disconnect; _bAbort then picks the disconnected or the aborted event.
            // FinalizeTransfer's disconnect therefore ends with the disconnected event, as it does
            // not set _bAbort.
            Done();
            if ( !_bAbort ) {
                // 切断完了
                if ( NotifyDisconnectedEvent != null ) {

                    NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                    NotifyDisconnectedEvent( this, arg );
                }
            } else { // 中断完了
                if ( NotifyAbortedEvent != null ) {

                    NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                    NotifyAbortedEvent( this, arg );
                }
            }
		}

		// クローズ完了通知
		protected override void NotifyOnClose()
        {
            // Unlike a disconnect, a close raises the aborted event unless Done has left the mode
            // at Reconnect, as it does when the link drops during a reboot wait.
            Done();

            if ( WaitMode != WAITMODE.Reconnect ) {

                // 中断通知
                if ( NotifyAbortedEvent != null ) {

                    NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                    NotifyAbortedEvent( this, arg );
                }
            }
		}

		/// <summary>
		/// 受信
		/// </summary>
		protected override void NotifyOnReceive(FIFOQueue fq)
		{
			// Turns the bytes queued by the connection into one parsed message and dispatches it;
			// exceptions, including those the reply handlers throw after Abort, are logged here
			// and also skip the scheduling of leftover data.
			try {


				// FIFOに溜まってるデータをバイト配列に変換
				Byte[] b = fq.Read( fq.GetCount() );

				// Messages this class builds use 'U', so only messages marked 'D' by the device
				// are handled below.
				FirmUpdateMessageParser mp = new FirmUpdateMessageParser( b );

				// Directionはホストに対するセレクタ
                if ( mp.Direction != 'D' ) {

                    // 自身の送信に対する返信だとしたら、無視
                    return;
                }


				// 受信データを解析する
				OnReceiveStatus( mp );


				// FIFOにデータが残っていれば、受信データを非同期解析する。
                if ( fq.GetCount() > 0 ) {

                    // 受信データを非同期解析
					System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
						System.Windows.Threading.DispatcherPriority.Normal,
						new Action<FIFOQueue>( NotifyOnReceiveAsync ),
						fq );
				}
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
			}
		}

		/// <summary>
		/// 完了処理
		/// </summary>
		protected void Done()
		{
            // Shared cleanup for disconnect and close. From Reboot the dropped link is taken as
            // the device restarting: the reboot timers stop, the mode becomes Reconnect, a
            // reconnect is tried in 3000 ms and RECONFIRM gives the whole recovery 120000 ms. From
            // Reconnect it schedules the next attempt and starts RECONFIRM again.
            System.Console.WriteLine("Done()");
			_TimeoutTimer.Stop( TIMEOUT.RECEIVE );

			switch( WaitMode ) {
			case WAITMODE.Reboot:

                _TimeoutTimer.Stop( TIMEOUT.REBOOT ); // リブートを待つタイムアウトタイマー停止
                _TimeoutTimer.Stop( TIMEOUT.REQUEST );    // リブートを待ってリクエストを繰り返しているタイマー停止

                WaitMode = WAITMODE.Reconnect;
                if (NotifyProgressEvent != null)
                {
					NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                    NotifyProgressEvent( this, arg );
                }

                // 3秒後に再接続
                _TimeoutTimer.Start( TIMEOUT.RECONNECT, 3000 );

                // 再確認のタイマースタート
                _TimeoutTimer.Start( TIMEOUT.RECONFIRM, 120000 );

				System.Console.WriteLine( "Done : Reboot" );
				break;
			case WAITMODE.Reconnect:
				// ここは回線が切れた後、再接続している最中

                // 再接続リトライタイマースタート
                _TimeoutTimer.Start( TIMEOUT.RECONNECT, 3000 );

                // 再確認のタイマースタート
                _TimeoutTimer.Start( TIMEOUT.RECONFIRM, 120000 );

				System.Console.WriteLine( "Done : Reconnect" );
				break;
			default:
                // In any other mode an unexpected drop while still INPROGRESS becomes CONNECTRESET
                // and aborts; after a recorded error or SUCCESS nothing changes, which is how the
                // disconnects from Abort and FinalizeTransfer pass through.
                if (ErrorCode == ERRORCODE.INPROGRESS) {
                    ErrorCode = ERRORCODE.CONNECTRESET;
                    // ここは何かまずいのでAbortする
                    Abort();
                }
				break;
			}
		}

        /// <summary>
        /// 中断
        /// </summary>
        private void Abort()
        {
            // _bAbort makes this one-shot: only the first call disconnects, and the flag then
            // makes NotifyOnDisconnect raise the aborted event. The caller sets ErrorCode before
            // calling.
            if ( !_bAbort ) {

                _bAbort = true;
                Disconnect( true );
            }
        }

		/// <summary>
		/// 転送終了通知
		/// </summary>
        private void FinalizeTransfer()
		{
            // SUCCESS is set unconditionally and before the completed event, so listeners see it;
            // the following disconnect then passes through Done's default branch unchanged.
            ErrorCode = ERRORCODE.SUCCESS;

            System.Console.WriteLine("FinalizeTransfer : SUCCESS");
            // 完了通知
            if ( NotifyCompletedEvent != null ) {

                NotifyFirmUpdateEventArgs arg = new NotifyFirmUpdateEventArgs( this );
                NotifyCompletedEvent( this, arg );
            }

            Disconnect( true );
		}

		#endregion
    }
}
