using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Manager
{ 	
	/// <summary>
	/// The values 12 to 14 repeat names from UPDT_MODE but have different numbers (for example
	/// READY_MAINTENANCE is 12 here and 0x02 there), so a value must never be cast directly between
	/// the two enums.
	/// </summary>
	public enum ERRORCODE
	{
		INPROGRESS =                    0, 	// 実行中
		SUCCESS =                       1, 	// 成功
		CONNECTERROR =                  2, 	// 接続不可
		NOREPLY =                       3, 	// 応答なし
		BADREPLY =                      4, 	// 不正応答
		CONNECTRESET =                  5, 	// 通信エラー
		FTPERROR =                      6, 	// ダウンロードエラー
		FIREWALLERROR =                 7, 	// ファイアウォールエラー
		CHECKERROR =                    8, 	// チェック機能NG
		WRITEERROR =                    9, 	// FLASHメモリ書込みエラー
		REBOOTERROR =                   10,	// 更新準備OKでないこと
		RECONFIRMERROR =                11,	// 再接続タイムアウト
        READY_MAINTENANCE =             12, // メンテナンスモードへの準備OK

        ERROR_APPCODE_BROKEN =          13, // AppCode破損中（リブートして通信する必要ないがそういう仕様）
        ERROR_UPDATECODE_BROKEN =       14  // UpdateCode破損中（リブートして通信する必要ないがそういう仕様）
    };
    
	public enum TIMEOUT
	{
		RECONNECT = 0,	// 再接続タイムアウト
		RECEIVE	  = 1,	// 受信ソケットタイムアウト
		REQUEST	  = 2,	// 要求応答タイムアウト
		REBOOT	  = 3,	// リブートタイムアウト
		RECONFIRM = 4	// 更新状態再確認タイムアウト
	};

	/// <summary>
	/// Only Idle has an explicit value, so the rest take 1 to 11 in declaration order. Inserting or
	/// reordering a member renumbers every member after it.
	/// </summary>
	public enum WAITMODE
	{
		Idle = 0,					// アイドル
		QueryUpdateMode,			// QUERY UPDATE MODE 応答待ち
		UpdateUpdateMode,			// UPDATE UPDATE MODE 完了待ち
		QuerySendData,				// QUERY SEND DATA 応答待ち
		NotifySendData,				// NOTIFY SEND DATA 完了待ち
		QueryCheckStatus,			// QUERY CHECK STATUS 応答待ち
		CompleteCheckStatus,		// QUERY CHECK STATUS 完了待ち
		QueryWriteStatus,			// QUERY WRITE STATUS 応答待ち
		WriteToFlash,				// QUERY WRITE STATUS 終了待ち
		Reboot,						// diaValidateForReboot待ち
		Reconnect,					// DSP側のリブート完了待ち
		Done						// 全工程完了
	};

	/// <summary>
	/// Every value fits in one byte, from 0x00 to 0xFF.
	/// </summary>
	public enum UPDT_MODE
	{
		OFF = 0x00,
		READY_NORMAL = 0x01,			// 更新準備OK（通常更新モード） 
		READY_MAINTENANCE = 0x02,		// 更新準備OK（メンテナンスモード）

		ERROR_APPCODE_BROKEN = 0xFE,	// AppCode破損中　（アップデータ専用に移行している状態）
		ERROR_UPDATECODE_BROKEN = 0xFF	// UpdateCode破損中　（アップデータ専用で動かない状態）						
	}

	/// <summary>
	/// These are explicit byte codes. Changing a value changes the code that gets encoded for that
	/// command.
	/// </summary>
	public enum FirmUpdateCommand
	{
		QueryAlive = 0x00,
		QueryUpdateMode = 0x10,
		UpdateUpdateMode = 0x11,
		QuerySendData = 0x12,
		NotifySendData = 0x20,
		QueryCheckStatus = 0x30,
		QueryWriteStatus = 0x40
	}


    /// <summary>DSPチャンネル番号</summary>
    public static class DspChNo
    {
        public const int CH0 = 0;
    }

    public enum StaticKindENUM
    {
        UnitName = 0,
        ControlPortNo = 1,
        PrimaryReference = 2,
        ChannelName = 3,
        PresetInfo = 4
    }
    
}
