using System;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data {
    /// <summary>ボックスタイプ</summary>
    public enum BoxType {  
        /// <summary>
        /// These are UI box types and are numbered apart from BOXNO. GATE is 4 here but 3 in BOXNO.
        /// </summary>
        NONE = 0,
        NAMELABEL,              // ネームラベル 
        IN_FILTER,              // 入力フィルタ
        COMP,                   // コンプレッサ 
        GATE,                   // ゲート
        FBS,                    // ハウリング防止回路
        MUTE,                   // チャンネルミュート
        VOLUME,                 // チャンネルボリューム
        OUT_FILTER,             // 出力フィルタ
        SP_FILTER,              // スピーカ補正用フィルタ
        MASTER_VOLUME,          // マスタボリューム
        METER,                  // レベルメータ
        HPFB,
        SDelay,
        MDelay,
        Mix,
        FLPF,
        Fader
    }; 
    /// <summary>補正方法</summary>
    public enum GraphMinMaxMode { 
        HORIZONTAL,     // 水平方向に補正
        VERTICAL,       // 垂直方向に補正
        BOTH,           // 水平、垂直方向に補正
        HORIZONTAL_LEVEL, // 水平方向に固定
        Left,
        Right
    };

    /// <summary>フィルタ処理タイプ</summary>
    public enum FILTERKIND {
        /// <summary>
        /// Labels come from LabeledEnum. The underlying values follow declaration order, so
        /// inserting a member shifts every later value.
        /// </summary>
        [LabeledEnum("Through")] Thru,      // スルー
        [LabeledEnum("PEQ")] PEQ,           // ピーキング
        [LabeledEnum("HPF (6 dB)")] HPF6,   // HPF 6dB
        [LabeledEnum("LPF (6 dB)")] LPF6,   // LPF 6dB
        [LabeledEnum("HPF (12 dB)")] HPF12, // HPF 12dB
        [LabeledEnum("LPF (12 dB)")] LPF12, // LPF 12dB
        [LabeledEnum("Low Shelving")] LoAttBst,  // LOW AttBst
        [LabeledEnum("High Shelving")] HiAttBst,  // HI AttBst
        [LabeledEnum("All Pass")] APF,      // AllPass
        [LabeledEnum("Notch")] Notch,       // Notch
        [LabeledEnum("Horn EQ")] HornEQ,    // HORN_EQ
        [LabeledEnum("Gain")] Gain,         // GAIN
        [LabeledEnum("Delay")] Delay        // DELAY
    }

    /// <summary>スレッショルドとゲインの切り替え</summary>
    public enum CompUpDownValueKind {
        Threshold,      // スレッショルド
        Gain            // ゲイン
    };


    /// <summary>切り替えメニュー</summary>
    public enum CompUpDownMenuKind {
        Ratio,      // レイシオ
        Attack,     // アタック
        Release     // リリース
    };

    /// <summary>グラフタイプモード</summary>
    public enum GraphTypeMode {
        Amplitude,  // 振幅特性
        Phase,      // 位相特性
        GroupDelay, // 群遅延
        IN_EQ,      // 入力EQ
        FBS,        // ハウリング防止回路
        OUT_EQ,     // 出力EQ
        ARC,        // Array compensation
        SPEAKEREQ,  // スピーカーEQ
        STEREO,
        EQWINDOW,
    }

    /// <summary>データ上でボックスが指す番号</summary>
    public enum BOXNO
    {
        /// <summary>
        /// These values are the box numbers stored in data. GateDataObj writes BT_GATE (3) as its
        /// box number.
        /// </summary>
        BT_NOUSE = 0x00,
        BT_IN_FILTER = 0x01,           // 入力フィルタ
        BT_IN_COMP = 0x02,             // コンプレッサ
        BT_GATE = 0x03,                // ゲート
        BT_FBS = 0x04,                 // ハウリング防止回路            
        BT_IN_MUTE = 0x05,             // 入力ミュート
        BT_IN_VR = 0x06,               // チャンネルボリューム
        BT_OUT_FILTER = 0x07,          // 出力フィルタ
        BT_SP_FILTER = 0x08,           // スピーカフィルタ
        BT_RM_VR = 0x09,               // リモコン用ボリューム
        BT_MASTER_VR = 0x0A,           // マスターボリューム
        EXT_FBS,
        PGEQ
    }

    /// <summary>チャンネルエリア</summary>
    public enum CHAREA
    {
        NONE = 0x00,
        /// <summary>
        /// Values are sent as the channel area byte in edit commands.
        /// </summary>
        INPUT = 0x01,      // 入力
        OUTPUT = 0x02,     // 出力
        MUTE = 0x03        // ミュート
    }

    /// <summary>バスの種類</summary>
    public enum BusKind
    {
        Bus1 = 0x00
    }

    /// <summary>フィルタEQ点情報</summary>
    public struct EQParam
    {
        public FILTERKIND fkFilter;      // フィルタ処理タイプ

        public int nFilterMode;          // フィルタモード
        public double dFreq;             // 周波数
        public double dGain;             // ゲイン
        public double dQValue;           // Q値
        public double dAlpha;            // α値
    }

    /// <summary>編集終了結果</summary>
    public enum EditEndResult
    {
        Store = 0,
        Trash,
        Nocare,
        Cancel
    }

    /// <summary>周波数とゲイン</summary>
    public struct FREQGAIN
    {
        public double dFreq;
        public double dGain;
    }

    /// <summary>周波数と軸位置</summary>
    public struct FREQPOS
    {
        public double dFreq;   // 周波数
        public int nPos;       // 軸位置
    }

    /// <summary>FBSｸﾘｱｽﾃｰﾀｽ</summary>
    public enum FBS_CLEARSTATUS
    {
        Done = 0,
        ClearDynamic
    }

    /// <summary>HIIMPｽﾃｰﾀｽ</summary>
    public enum HIIMP_STATUS
    {
        LOW = 0,
        HI
    }

    /// <summary>
    /// ﾃﾞｰﾀ同期の情報
    /// </summary>
    public enum DataSyncType
    {
        /// <summary>接続の確立</summary>
        Connect,            
        /// <summary>ﾊﾞｯﾁ・ﾃﾞｰﾀ送信</summary>
        BulkTx,             
        /// <summary>ﾊﾞｯﾁ・ﾃﾞｰﾀ受信</summary>
        BulkRx,             
        /// <summary>ｸﾞﾛｰﾊﾞﾙﾕﾆｯﾄﾃﾞｰﾀのみ受信 </summary>
        SyncGlobalUnitData  
    }

    /// <summary>
    /// ﾃﾞｰﾀ同期ﾘｽﾄの情報
    /// </summary>
    public enum DataSyncStatus
    {
        /// <summary>何もしない</summary>
        Prepared = 0,       
        /// <summary>成功</summary>
        Completed,          
        /// <summary> 失敗・停止</summary>
        Aborted,            
    }

    /// <summary>
    /// ﾃﾞｰﾀ同期の方向
    /// </summary>
    public enum DIRECTION
    {
        NONE,
        PCtoUNIT,
        UNITtoPC
    }

    /// <summary>
    /// ﾃﾞｰﾀ同期ﾘｽﾄの情報
    /// </summary>
    public enum CONNECTSTATUS
    {
        /// <summary>
        /// DataSyncInfo.UnitDate returns MinValue while the status is Checking.
        /// </summary>
        Checking,   // 更新要求中               
        Different,  // 設定値が異なる
        OK,         // 完了
        Updating,   // 転送中
        Done,       // 完了
        ERROR,
        ONLINE
    }

    /// <summary>
    /// 同期データのアドレス
    /// </summary>
    public enum DataStaticMaster
    {
        /// <summary>
        /// Values are addresses within the synchronized data, so they must not be renumbered.
        /// </summary>
        UnitName = 0x00,
        ControlPortNo = 0x01,
        PrimaryReference = 0x02,
        ChannelName = 0x03,
        PresetInfo = 0x04
    }

    /// <summary>
    /// ｽﾃｰﾀｽ調査データのｱﾄﾞﾚｽ
    /// </summary>
    public enum DataStatusMaster
    {
        // 0 は Timestamp　に入っている
        ChangePresetNo = 0x01,
        /// <summary>
        /// These are status query addresses starting at 1. Address 0 holds the timestamp.
        /// </summary>
        NotifyFBSClear = 0x02,
        LevelStatus = 0x03,
        CompReductionStatus = 0x04,
        GateStatus = 0x05,
        ContactStatus = 0x06,
        UnitStatus = 0x07,
        DIPSWStatus = 0x08,
        MuteStatus = 0x09,
        RealTimeLog = 0x0A,
        AllAreaLevelStatus,
        ModeInfoStatus,
        NoiseGeneratorStatus,
        FBSClearConfigStatus,
        ANNCounterStatus,
        MIC16StatusInfoStatus,
        ConfigUnitStatus,
        OSCStatus,
        PilotToneStatus,
    }

    /// <summary>
    /// 検索結果
    /// </summary>
    public enum ConnectingCommStatus {
        /// <summary>途中</summary>
        Searching,
        /// <summary>ユニット検索成功</summary>
        OK,
        /// <summary>ユニット未発見</summary>
        NotFound,
        /// <summary>異なるユニットIDまたはｸﾞﾙｰﾌﾟを複数台接続</summary>
        DiffID,
        /// <summary>IPの取得失敗</summary>
        UndefIP,
        /// <summary>旧ﾌﾞｰﾄﾛﾀﾞｰを発見</summary>
        OlderVersion,
        /// <summary>現ファームよりも新しすぎる</summary>
        NewerVersion
    }
}
