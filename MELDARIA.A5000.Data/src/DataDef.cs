using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace MELDARIA.A5000.Data
{
	/// <summary>
	/// Json通信のデータのデフォルト値・制限値の定義
	/// </summary>
	public class DataDef
	{
		/// <summary>
		/// 接続ポート番号 既定値
		/// </summary>
		public const int PORTNO_DEFAULT = 3000;
		/// <summary>
		/// 接続ポート番号 最大値
		/// </summary>
		public const int PORTNO_MAX = 49151;
		/// <summary>
		/// 接続ポート番号 最小値
		/// </summary>
		public const int PORTNO_MIN = 3000;

		/// <summary>
		/// ユニット全体設定 プライマリリファレンスの値
		/// </summary>
		public const uint UNITCONFIG_PRIMARY_REFERENCE = 1u;

		//--------------------
		// FBS Common 0x1b30
		//--------------------
		public const byte MUTE_MODE_DEFAULT = 1;
		public const byte MUTE_CHANNEL_ON_DEFAULT = 0;
		/// <summary>
		/// Each level below is negative, so MAX (-3) is the quietest cut and MIN (-60) the deepest;
		/// the default of -40 must stay between them.
		/// </summary>
		public const sbyte MUTE_REDUCTION_LEVEL_DEFAULT = -40;		//無音レベル [-60 ～ -3][dB]
		public const sbyte MUTE_REDUCTION_LEVEL_MAX = -3;			//無音レベル [-60 ～ -3][dB]
		public const sbyte MUTE_REDUCTION_LEVEL_MIN = -60;			//無音レベル [-60 ～ -3][dB]
		public const sbyte MUTE_REDUCTION_LEVEL_STEP = 1;			//無音レベル [-60 ～ -3][dB]
		/// <summary>
		/// Hold time never goes below 1 s, while fade-in time below may be 0 s for an immediate
		/// release.
		/// </summary>
		public const byte MUTE_HOLDTIME_DEFAULT = 5;				//マニュアルオートミュート時の持続時間 [1 ～ 10][s]
		public const byte MUTE_HOLDTIME_MAX = 10;					//マニュアルオートミュート時の持続時間 [1 ～ 10][s]
		public const byte MUTE_HOLDTIME_MIN = 1;					//マニュアルオートミュート時の持続時間 [1 ～ 10][s]
		public const byte MUTE_HOLDTIME_STEP = 1;					//マニュアルオートミュート時の持続時間 [1 ～ 10][s]
		public const byte MUTE_FADEINTIME_DEFAULT = 4;				//ミュートの解除時間 [0 ～ 10][s]
		public const byte MUTE_FADEINTIME_MAX = 10;					//ミュートの解除時間 [0 ～ 10][s]
		public const byte MUTE_FADEINTIME_MIN = 0;					//ミュートの解除時間 [0 ～ 10][s]
		public const byte MUTE_FADEINTIME_STEP = 1;					//ミュートの解除時間 [0 ～ 10][s]
		/// <summary>
		/// Uses the same -69 to +24 dB span as the gate thresholds.
		/// </summary>
		public const int AUTOMUTE_START_THRESH_DEFAULT = -40;		//オートミュート開始のスレショルドレベル [-69 ～ +24][dB]
		public const int AUTOMUTE_START_THRESH_MAX = 24;			//オートミュート開始のスレショルドレベル [-69 ～ +24][dB]
		public const int AUTOMUTE_START_THRESH_MIN = -69;			//オートミュート開始のスレショルドレベル [-69 ～ +24][dB]
		public const int AUTOMUTE_START_THRESH_STEP = 1;			//オートミュート開始のスレショルドレベル [-69 ～ +24][dB]
		/// <summary>
		/// A fixed width with no MIN, MAX or STEP, so it is not meant to be user-adjustable.
		/// </summary>
		public const int AUTOMUTE_STOP_THRESH_WIDTH = -12;			//オートミュート終了のスレショルドのレベル幅 [固定 -12][dB]

		//--------------------
		// OUT VOLUME 0x1F04
		//--------------------
		public const double VOLUME_MAX = 10d;	//音量　[+10 ～ -70 ｄＢ]
		/// <summary>
		/// With a 1 dB step the range from -70 to +10 gives 81 selectable values.
		/// </summary>
		public const double VOLUME_MIN = -70d;	//音量　[+10 ～ -70 ｄＢ]
		public const double VOLUME_DEFAULT = 0d;	//音量　[+10 ～ -70 ｄＢ]
		public const double VOLUME_STEP = 1;		//音量　[+10 ～ -70 ｄＢ]
		/// <summary>
		/// With a 0.01 step the range from 0 to +10 gives 1001 values.
		/// </summary>
		public const double VOLUME_POS_MAX = 10d;	//部屋位置音量　[+10 ～ ０ ｄＢ]
		public const double VOLUME_POS_MIN = 0d;	//部屋位置音量　[+10 ～ ０ ｄＢ]
		public const double VOLUME_POS_STEP = 0.01;	//部屋位置音量　[+10 ～ ０ ｄＢ]
		/// <summary>
		/// This is a separate upper limit of 0, not VOLUME_POS_MAX (+10).
		/// </summary>
		public const double RM_VR_MAX = 0;			//部屋位置音量　[+10 ～ ０ ｄＢ]

		//--------------------
		// DYNAMICS COMP 0x1F06 & 0x1F30
		//--------------------
		/// <summary>
		/// スレッショルド　最大値　[ +10 ～ -30 ｄB ]　
		/// </summary>
		public const int COMP_THRESH_MAX = 10;
		/// <summary>
		/// スレッショルド　最小値　[ +10 ～ -30 ｄB ]　
		/// </summary>
		public const int COMP_THRESH_MIN = -30;
		/// <summary>
		/// スレッショルド　既定値　[ +10 ～ -30 ｄB ]　
		/// </summary>
		public const int COMP_THRESH_DEFAULT = 0;
		/// <summary>
		/// スレッショルド　ステップ　[ +10 ～ -30 ｄB ]　
		/// </summary>
		public const int COMP_THRESH_STEP = 1;

		/// <summary>
		/// 圧縮比　既定値　
		/// </summary>
		public const int COMP_RATIOINDEX_DEFAULT = 0;
		/// <summary>
		/// 圧縮比　最小値　
		/// </summary>
		public const int COMP_RATIOINDEX_MIN = 0;
		/// <summary>
		/// 圧縮比　最大値　
		/// </summary>
		public const int COMP_RATIOINDEX_MAX = 16;

		/// <summary>
		/// アタック　既定値　
		/// </summary>
		public const int COMP_ATTACKINDEX_DEFAULT = 9;
		/// <summary>
		/// アタック　最小値　
		/// </summary>
		public const int COMP_ATTACKINDEX_MIN = 0;
		/// <summary>
		/// アタック　最大値　
		/// </summary>
		public const int COMP_ATTACKINDEX_MAX = 24;

		/// <summary>
		/// リリース　既定値　
		/// </summary>
		public const int COMP_RELEASEINDEX_DEFAULT = 10;
		/// <summary>
		/// リリース　最小値　
		/// </summary>
		public const int COMP_RELEASEINDEX_MIN = 0;
		/// <summary>
		/// リリース　最大値　
		/// </summary>
		public const int COMP_RELEASEINDEX_MAX = 15;

		/// <summary>
		/// メークアップゲイン　最大値　[+10 ～ -20 ｄB]
		/// </summary>
		public const int COMP_GAIN_MAX = 10;
		/// <summary>
		/// メークアップゲイン　最小値　[+10 ～ -20 ｄB]
		/// </summary>
		public const int COMP_GAIN_MIN = -20;
		/// <summary>
		/// メークアップゲイン　既定値　[+10 ～ -20 ｄB]
		/// </summary>
		public const int COMP_GAIN_DEFAULT = 0;
		/// <summary>
		/// メークアップゲイン　ステップ　[+10 ～ -20 ｄB]
		/// </summary>
		public const int COMP_GAIN_STEP = 1;

		/// <summary>
		/// ボックス　既定値　
		/// </summary>
		public const int COMP_BOXON_DEFAULT = 0;

		//--------------------
		// DYNAMICS GATE 0x1F35
		//--------------------
		/// <summary>
		/// スレッショルド　最大値　[ +24 ～ -69 ｄB ]　
		/// </summary>
		public const int GATE_THRESH_MAX = 24;
		/// <summary>
		/// スレッショルド　最小値　[ +24 ～ -69 ｄB ]　
		/// </summary>
		public const int GATE_THRESH_MIN = -69;
		/// <summary>
		/// スレッショルド　既定値　[ +24 ～ -69 ｄB ]　
		/// </summary>
		public const int GATE_THRESH_DEFAULT = -40;
		/// <summary>
		/// スレッショルド　ステップ　[ +24 ～ -69 ｄB ]　
		/// </summary>
		public const int GATE_THRESH_STEP = 1;

		/// <summary>
		/// ヒステリシス　最大値　[ 0 ～ 10 ｄB ]　
		/// </summary>
		public const int GATE_HYSTERESIS_MAX = 10;
		/// <summary>
		/// ヒステリシス　最小値　[ 0 ～ 10 ｄB ]　
		/// </summary>
		public const int GATE_HYSTERESIS_MIN = 0;
		/// <summary>
		/// ヒステリシス　既定値　[ 0 ～ 10 ｄB ]　
		/// </summary>
		public const int GATE_HYSTERESIS_DEFAULT = 10;
		/// <summary>
		/// ヒステリシス　ステップ　[ 0 ～ 10 ｄB ]
		/// </summary>
		public const int GATE_HYSTERESIS_STEP = 1;

		/// <summary>
		/// デプス　最大値　[ -3 ～ -80 ｄB ]　
		/// </summary>
		public const int GATE_DEPTH_MAX = -3;
		/// <summary>
		/// デプス　最小値　[ -3 ～ -80 ｄB ]　
		/// </summary>
		public const int GATE_DEPTH_MIN = -80;
		/// <summary>
		/// デプス　既定値　[ -3 ～ -80 ｄB ]
		/// </summary>
		public const int GATE_DEPTH_DEFAULT = -40;
		/// <summary>
		/// デプス　ステップ　[ -3 ～ -80 ｄB ]　
		/// </summary>
		public const int GATE_DEPTH_STEP = 1;

		/// <summary>
		/// ホールド　既定値
		/// </summary>
		public const int GATE_HOLD_DEFAULT = 0;

		/// <summary>
		/// アタック　既定値
		/// </summary>
		public const int GATE_ATTACK_DEFAULT = 0;

		/// <summary>
		/// リリース　既定値
		/// </summary>
		public const int GATE_RELEASE_DEFAULT = 0;

		/// <summary>
		/// ボックス　既定値　
		/// </summary>
		public const int GATE_ON_DEFAULT = 0;

		//--------------------
		// EQ IN 0x1F4A
		//--------------------
		public const int INEQ_EQ_NUM = 5;
		/// <summary>
		/// Length must match INEQ_EQ_NUM (5). readonly only stops the array being replaced; its
		/// elements can still be written, so callers must not change them.
		/// </summary>
		public static readonly ushort[] tbInitInEQFREQ = { 80, 200, 500, 2000, 10000 };

		//--------------------
		// EQ OUT 0x1F40
		//--------------------
		public const int OUTEQ_EQ_NUM = 10;
		/// <summary>
		/// Length must match OUTEQ_EQ_NUM (10).
		/// </summary>
		public static readonly ushort[] tbInitOutEQFREQ = { 80, 125, 200, 315, 500, 800, 1250, 2000, 3150, 10000 };

		//--------------------
		// EQ FBS 0x1B50
		//--------------------
		public const int FBS_EQ_NUM = 7;

		//--------------------
		// EQ SP 0x1F78
		//--------------------
		public const int SP_EQ_NUM = 5;
		/// <summary>
		/// Length must match SP_EQ_NUM (5). FBS has a band count but no initial frequency table.
		/// </summary>
		public static readonly ushort[] tbInitSPEQFREQ = { 100, 330, 1000, 3300, 10000 };

		//--------------------
		// EQ TOOL BOX Filter
		//--------------------
		public const int FILTER_FILTERTYPE_BYPASS = (int)FILTERKIND.Thru;
		/// <summary>
		/// This is an index into a Q table, not a Q value itself.
		/// </summary>
		public const int FILTER_QINDEX = 80;
		public const int FILTER_GAIN = 0; // 0dB
		/// <summary>
		/// Scaled at 1000 units per Hz (10 kHz = 10000000), unlike the ushort initial frequency
		/// tables above.
		/// </summary>
		public const int FILTER_FREQ = 10000000; // 10kHz

		//--------------------
		// EQ TOOL BOX FBS
		//--------------------
		public const int FBS_MODE_GUARD = 0;
	}
}
