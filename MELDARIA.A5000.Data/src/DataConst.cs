/*
 * Holds fixed sizes, parameter offsets, ports and file identifiers for the data model, plus small
 * lookups and enumerators built on them. Channel counts come from M_INPUT and M_OUTPUT through
 * GetMaxChannel, and the MaxChannel enumerators feed the BoxEntity table from those same counts.
 * The static constructor sets FileVersion and SupportedVersionOfUnit from the DEBUG section of the
 * application's settings file, or from built-in defaults. FileVersion then appears in every
 * drag-and-drop format string and in the answer of GetSupportedFileVersion. Most mappings fall
 * back to a neutral value (0, NONE or Input) for inputs they do not list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
	/// <summary>
	/// 固定値
	/// </summary>
	public class DataConst
	{
		#region 定数

		/// <summary>
		/// 入力チャンネル数
		/// </summary>
		public const int M_INPUT = 4;

		/// <summary>
		/// 出力チャンネル数
		/// </summary>
		public const int M_OUTPUT = 1;

		/// <summary>
		/// ミュート
		/// </summary>
		public const int M_MUTE = 1;

		/// <summary>
		/// MONO入力ミュート数
		/// </summary>
		public const int M_MONO_INPUT = 2;

		/// <summary>
		/// ST入力ミュート数
		/// </summary>
		public const int M_ST_INPUT = 2;

		/// <summary>
		/// メモリNo数
		/// </summary>
		public const int M_MAXMEMORY = 16;

		/// <summary>
		/// 無電圧接点の入力の数
		/// </summary>
		public const int M_CONTACTCLOSURE_INPUT = 1;

		/// <summary>
		/// 無電圧接点の出力の数
		/// </summary>
		public const int M_CONTACTCLOSURE_OUTPUT = 0;

		/// <summary>
		/// 名称の長さ
		/// </summary>
		public const int M_NAMESIZE = 20;

		/// <summary>
		/// TCPポート(同期モード用)
		/// </summary>
		public const int M_TCPPORT_SYNCEDIT = 31221;

		/// <summary>
		/// TCPポート(ステータスコマンド用)
		/// </summary>
		public const int M_TCPPORT_STATUS = 32221;

		/// <summary>
		/// TCPポート(ファームアップ用)
		/// </summary>
		public const int M_TCPPORT_FIRMWAREUPDATE = 60221;
		
		/// <summary>
		/// 文字数
		/// </summary>
		public const int M_CHNAME_TARGET = 5;

		public const int M_LOG_MAXCOUNT = 2000;

		public const int M_LOG_DATASIZE = 32;

		/// <summary>
		/// ドキュメント情報ファイルサイズ
		/// </summary>
		public const int M_STATIC_FILESIZE = 1024;
		/// <summary>
		/// ドキュメント情報設定数
		/// </summary>
		public const int M_STATIC_FILENUM = 1;
		#endregion

		#region データパラメータ

		#region 各DSP先頭からのパラメータオフセット
		/// <summary>INファイルタ</summary>
		public const int ADSP_IN_FILTER = 0;
		/// <summary>INコンプレッサ</summary>
		public const int ADSP_IN_COMP = 20;
		/// <summary>ゲート</summary>
		public const int ADSP_GATE = 22;
		/// <summary>FBS</summary>
		public const int ADSP_FBS = 24;
		/// <summary>ミュート</summary>
		public const int ADSP_MUTE = 38;
		/// <summary>INレベル</summary>
		public const int ADSP_IN_VR = 39;
		/// <summary>OUTファイルタ</summary>
		public const int ADSP_OUT_FILTER = 43;
		/// <summary>SP出力ファイルタ</summary>
		public const int ADSP_SP_FILTER = 53;
		/// <summary>総合レベル</summary>
		public const int ADSP_RM_VR = 58;
		/// <summary>マスターレベル</summary>
		public const int ADSP_MASTER_VR = 59;
		/// <summary>予備</summary>
		public const int ADSP_RESERVE = 60;

		/// <summary>プリセットのパラメータデータのサイズ</summary>
		public const int M_PRESET_PARAMSIZE = 1024;
		/// <summary>プリセットのデバイス情報データのサイズ</summary>
		public const int M_PRESET_DEVICE_INFO_SIZE = 12;

		#endregion //各DSP先頭からのパラメータオフセット

		#region 各ユニットのパラメータサイズ
		/// <summary>Constellation ファイタ</summary>
		public const int CDSP_FILTER = 16;
		/// <summary>Constellation コンプレッサ</summary>
		public const int CDSP_COMP = 23;
		/// <summary>Constellation ゲート</summary>
		public const int CDSP_GATE = 26;
		/// <summary>Constellation FBS</summary>
		public const int CDSP_FBS = 16;
		/// <summary>Constellation ミュート</summary>
		public const int CDSP_MUTE = 25;
		/// <summary>Constellation レベル</summary>
		public const int CDSP_VOLUME = 13;
		#endregion //各ユニットのパラメータサイズ

		#region スタンドアロンの値

		#region 各ボックスオフセット
		/// <summary>INファイルタ</summary>
		public const int SDSP_IN_FILTER = 320;
		/// <summary>INコンプレッサ</summary>
		public const int SDSP_IN_COMP = 46;
		/// <summary>ゲート</summary>
		public const int SDSP_GATE = 52;
		/// <summary>FBS</summary>
		public const int SDSP_FBS = 224;
		/// <summary>ミュート</summary>
		public const int SDSP_MUTE = 25;
		/// <summary>INレベル</summary>
		public const int SDSP_IN_VR = 52;
		/// <summary>OUTファイルタ</summary>
		public const int SDSP_OUT_FILTER = 160;
		/// <summary>SP出力ファイルタ</summary>
		public const int SDSP_SP_FILTER = 80;
		/// <summary>総合レベル</summary>
		public const int SDSP_RM_VR = 13;
		/// <summary>マスターレベル</summary>
		public const int SDSP_MASTER_VR = 13;
		/// <summary>予備</summary>
		public const int SDSP_RESERVE = 0;
		#endregion //各ボックスオフセット

		#endregion //スタンドアロンの値

		#region パラレルの値
		#region 各ボックスオフセット
		/// <summary>INファイルタ</summary>
		public const int PDSP_IN_FILTER = 0;
		/// <summary>INコンプレッサ</summary>
		public const int PDSP_IN_COMP = 320;
		/// <summary>ゲート</summary>
		public const int PDSP_GATE = 366;
		/// <summary>FBS</summary>
		public const int PDSP_FBS = 418;
		/// <summary>ミュート</summary>
		public const int PDSP_MUTE = 642;
		/// <summary>INレベル</summary>
		public const int PDSP_IN_VR = 667;
		/// <summary>OUTファイルタ</summary>
		public const int PDSP_OUT_FILTER = 719;
		/// <summary>SP出力ファイルタ</summary>
		public const int PDSP_SP_FILTER = 879;
		/// <summary>総合レベル</summary>
		public const int PDSP_RM_VR = 959;
		/// <summary>マスターレベル</summary>
		public const int PDSP_MASTER_VR = 972;
		/// <summary>予備</summary>
		public const int PDSP_RESERVE = 985;
		#endregion //各ボックスオフセット
		#endregion //パラレルの値

		/// <summary>volume</summary>
		public const int DECL_VOLUME = 10;
		/// <summary>フィルタ</summary>
		public const int DECL_FILTER = 16;
		/// <summary>FBS</summary>
		public const int DECL_FBS = 15;
		/// <summary>コンプ</summary>
		public const int DECL_COMP = 12;
		/// <summary>ゲート</summary>
		public const int DECL_GATE = 13;
		/// <summary>ミュート</summary>
		public const int DECL_MUTE = 23;
		#endregion //データパラメータ

		#region ファイル情報

		/// <summary>
		/// 保存ファイルタイプ名
		/// </summary>
		public const string g_sTypeName = "DocA5000";

		/// <summary>
		/// 前回閉じたドキュメントファイル名キー
		/// </summary>
		public const string g_sKeyNameForSettings = "DocumentSettings";

		/// <summary>
		/// 前回開いたフォルダキー
		/// </summary>
		public const string g_sKeyNameForSettingsFolder = "LastSelectedFolderName";

		/// <summary>
		/// このバージョンで対行するファイルパージョン
		/// </summary>
		const uint g_nFileVersion = 0x02; // Ver200


		/// <summary>
		/// サポート対象となるユニットのファームウェアバージョン
		/// </summary>
		const uint g_nSupportedVersionOfUnit = 0x01050000; //1.05.00.00

		/// <summary>
		/// アクセスキー付きの番号表示文字列
		/// </summary>
		public static readonly string[] tbNoAccessKeyText = new string[]
		{
			"_0", "_1", "_2", "_3", "_4", "_5", "_6", "_7", "_8", "_9",
			"10(_A)", "11(_B)", "12(_C)", "13(_D)", "14(_E)", "15(_F)", "16(_G)", "17(_H)", "18(_I)", "19(_J)",
			"20(_K)", "21(_L)", "22(_M)", "23(_N)", "24(_O)", "25(_P)", "26(_Q)", "27(_R)", "28(_S)", "29(_T)",
			"30(_U)", "31(_V)", "32(_W)", "33(_X)", "34(_Y)", "35(_Z)"
		};

		/// <summary>
		/// 保存ファイルタイプ名(バイト列)
		/// </summary>
		public static readonly byte[] g_szTypeName = Encoding.ASCII.GetBytes(g_sTypeName);

		/// <summary>
		/// 固有Settingファイルのアプリケーション名
		/// </summary>
		public static readonly string g_sAppNameForSettings = Path.GetFileNameWithoutExtension(ProfileHelper.GetAppPath());
		#endregion // ファイル情報

		#region プロピティ定義
		/// <summary>
		/// ファイルバージョン
		/// </summary>
		public static uint FileVersion { get; private set; }

		/// <summary>
		/// ユニットとの接続をサポートするファームウェアバージョン  
		/// </summary>
		public static uint SupportedVersionOfUnit { get; private set; }
		#endregion //プロピティ定義

		/// <summary>
		/// Static field initializers run before this body, so g_sAppNameForSettings is already set
		/// when the settings file is read here.
		/// </summary>
		static DataConst()
		{
			string sVersion = string.Empty;

			// ファイルバージョンを固有Settingファイルより取得する
			// 無い場合はデフォルト値で処理する
			sVersion = ProfileHelper.GetProfileString(g_sAppNameForSettings, "DEBUG", "FILEVERSION", "");
			// A non-empty FILEVERSION entry replaces the default 0x02 after going through
			// VersionConv. A single part lands in the top byte, so "2" becomes 0x02000000, not 2.
			// A non-numeric part makes VersionConv throw, which fails the type initializer.
			if (sVersion.Length > 0)
			{
				FileVersion = VersionConv(sVersion);
			}
			else
			{
				FileVersion = g_nFileVersion;
			}

			// サポート対象となるユニットのファームウェアバージョンを固有Settingファイルより取得する
			// 無い場合はデフォルト値で処理する
			sVersion = ProfileHelper.GetProfileString(g_sAppNameForSettings, "DEBUG", "FIRMVERSION", "");
			// The firmware entry is parsed the same way, so "1.5" gives 0x01050000.
			if (sVersion.Length > 0)
			{
				SupportedVersionOfUnit = VersionConv(sVersion);
			}
			else
			{
				SupportedVersionOfUnit = g_nSupportedVersionOfUnit;
			}
		}

		/// <summary>
		/// 最大Channel数を取得
		/// </summary>
		/// <param name="nChKind"></param>
		/// <returns></returns>
		public static int GetMaxChannel(ChKind nChKind)
		{
			// Any kind other than Input or Output has 0 channels, so the channel enumerators yield
			// nothing for it.
			switch (nChKind)
			{
				case ChKind.Input:
					{
						// 入力
						return M_INPUT;
					}
				case ChKind.Output:
					{
						// 出力
						return M_OUTPUT;
					}
				default:
					break;
			}
			return 0;
		}

		/// <summary>
		/// 最大Channel数を取得
		/// </summary>
		/// <param name="levelArea"></param>
		/// <returns></returns>
		public static int GetMaxChannel(LevelArea levelArea)
		{
			// Same counts as the ChKind overload: Input gives 4, Output gives 1, anything else
			// gives 0.
			switch (levelArea)
			{
				case LevelArea.Input:
					{
						// 入力
						return M_INPUT;
					}
				case LevelArea.Output:
					{
						// 出力
						return M_OUTPUT;
					}
				default:
					break;
			}
			return 0;
		}

		/// <summary>
		/// 入力判定
		/// </summary>
		/// <param name="nChKind"></param>
		/// <returns></returns>
		public static bool IsInputChKind(ChKind nChKind)
		{
			// Only Input counts as an input kind.
			switch (nChKind)
			{
				case ChKind.Input:
					{
						return true;
					}
				default:
					break;
			}
			return false;
		}

		/// <summary>
		/// Stereo判定
		/// </summary>
		/// <param name="nChKind"></param>
		/// <returns></returns>
		public static bool IsStereoChKind(ChKind nChKind)
		{
			// Always returns false, whatever kind is passed.
			return false;
		}

		/// <summary>
		/// 関連レベルエリア判定
		/// </summary>
		/// <param name="nChKind"></param>
		/// <returns></returns>
		public static LevelArea GetRelationLevelArea(ChKind nChKind)
		{
			switch (nChKind)
			{
				case ChKind.Input:
					{
						return LevelArea.Input;
					}
				case ChKind.Output:
					{
						return LevelArea.Output;
					}
				default:
					break;
			}
			// Kinds other than Input and Output also map to the input level area.
			return LevelArea.Input;
		}

		/// <summary>
		/// ドラック＆ドロップで用いるデータフォーマット文字列取得
		/// </summary>
		/// <param name="nType"></param>
		/// <returns></returns>
		public static string GetBoxDataFormats(BoxType nType)
		{
			// The text stays empty for any BoxType value the switch does not list.
			string sDataFormats = string.Empty;

			switch (nType)
			{
				// NONE shares the name-label format with NAMELABEL.
				case BoxType.NONE:
				case BoxType.NAMELABEL:
					{
						sDataFormats = "MELDARIA.A5000.NameLabel";
					}
					break;
				case BoxType.IN_FILTER:
					{
						sDataFormats = "MELDARIA.A5000.Data.INEQChnlDataObj";
					}
					break;
				case BoxType.OUT_FILTER:
					{
						sDataFormats = "MELDARIA.A5000.Data.EQChnlDataObj";
					}
					break;
				case BoxType.COMP:
					{
						sDataFormats = "MELDARIA.A5000.Data.CompDataObj";
					}
					break;
				case BoxType.GATE:
					{
						sDataFormats = "MELDARIA.A5000.Data.GateDataObj";
					}
					break;
				case BoxType.FBS:
					{
						sDataFormats = "MELDARIA.A5000.Data.FBSChnlDataObj";
					}
					break;
				case BoxType.MUTE:
					{
						sDataFormats = "MELDARIA.A5000.Data.MuteDataObj";
					}
					break;
				case BoxType.VOLUME:
					{
						sDataFormats = "MELDARIA.A5000.Data.VolumeDataObj";
					}
					break;
				case BoxType.SP_FILTER:
					{
						sDataFormats = "MELDARIA.A5000.Data.SPEQChnlDataObj";
					}
					break;
				case BoxType.MASTER_VOLUME:
					{
						sDataFormats = "MELDARIA.A5000.Data.VolumeDataObjMaster";
					}
					break;
				case BoxType.METER:
					{
						sDataFormats = "MELDARIA.A5000.Meter";
					}
					break;
			}

			// Unlisted types skip this branch and get back the literal text "String.Empty", with
			// no version appended.
			if (sDataFormats != string.Empty)
			{
				// The file version is appended so that drag data only matches between builds with
				// the same FileVersion; e.g. "MELDARIA.A5000.Meter2".
				return sDataFormats + DataConst.FileVersion;
			}
			return "String.Empty";
		}

		/// <summary>
		/// BoxNoからBoxTypeに変換
		/// </summary>
		/// <param name="nBoxNo"></param>
		/// <returns></returns>
		public static BoxType GetRelatedBoxType(BOXNO nBoxNo)
		{
			// IN_VR and RM_VR both map to VOLUME, so a VOLUME result cannot be traced back to one
			// BOXNO. BT_NOUSE and unlisted numbers give NONE.
			switch (nBoxNo)
			{
				case BOXNO.BT_NOUSE:
					{
						return BoxType.NONE;
					}
				case BOXNO.BT_IN_FILTER:
					{
						return BoxType.IN_FILTER;
					}
				case BOXNO.BT_OUT_FILTER:
					{
						return BoxType.OUT_FILTER;
					}
				case BOXNO.BT_SP_FILTER:
					{
						return BoxType.SP_FILTER;
					}
				case BOXNO.BT_IN_COMP:
					{
						return BoxType.COMP;
					}
				case BOXNO.BT_GATE:
					{
						return BoxType.GATE;
					}
				case BOXNO.BT_FBS:
					{
						return BoxType.FBS;
					}
				case BOXNO.BT_IN_MUTE:
					{
						return BoxType.MUTE;
					}
				case BOXNO.BT_IN_VR:
				case BOXNO.BT_RM_VR:
					{
						return BoxType.VOLUME;
					}
				case BOXNO.BT_MASTER_VR:
					{
						return BoxType.MASTER_VOLUME;
					}
			}
			return BoxType.NONE;
		}

		/// <summary>
		/// バージョン文字列をバイナリーに変換
		/// </summary>
		/// <param name="sVersion"></param>
		/// <returns></returns>
		private static UInt32 VersionConv(string sVersion)
		{
			// Empty parts are dropped, so "1..5" reads the same as "1.5".
			string[] aryVersion = sVersion.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

			UInt32 unVersion = 0;
			for (int i = 0; i < 4; i++)
			{
				if (i < aryVersion.Length)
				{
					// Part i goes into byte 3-i, most significant first: "1.5" gives 1<<24 | 5<<16
					// = 0x01050000. Missing parts stay 0 and parts past the fourth are ignored. A
					// part above 255 overlaps the next byte up.
					unVersion |= (Convert.ToUInt32(aryVersion[i])) << (8 * (4 - (i + 1)));
				}
			}

			return unVersion;
		}

		/// <summary>
		///  GUI の対応ファイルバージョンを取得
		/// </summary>
		/// <param name="unFirmVersion"></param>
		/// <returns></returns>
		public static UInt32 GetSupportedFileVersion(UInt32 unFirmVersion)
		{
			// Firmware below 1.4 in this packing (0x01040000) gets file version 1. For example,
			// 0x01030000 gives 1, while 0x01050000 gives FileVersion, which is 2 unless the
			// settings file overrides it.
			UInt32 unVer = DataConst.FileVersion;
			// FIRMウェアのバージョンからほしいものを決定
			if (unFirmVersion < 0x01040000)
			{
				unVer = 1;
			}

			return unVer;
		}

		/// <summary>
		/// 編集用パラメータの長さを取得
		/// </summary>
		/// <remarks>2017/10/17 Debug用に作成</remarks>
		/// <param name="nBoxNo"></param>
		/// <param name="IsQuery"></param>
		/// <returns></returns>
		public static int GetEditParamLength(BOXNO nBoxNo, bool IsQuery)
		{
			//パラメータ
			switch (nBoxNo)
			{
				// INファイルタ (33種/16byte)
				// OUTファイルタ (33種/16byte)
				// スピーカーファイルタ(33種/16byte)
				case BOXNO.BT_IN_FILTER:
				case BOXNO.BT_OUT_FILTER:
				case BOXNO.BT_SP_FILTER:
				{
					return DataConst.DECL_FILTER;
				}
				// INコンプレッサ (7種/12byte)
				case BOXNO.BT_IN_COMP:
				{
					return DataConst.DECL_COMP;
				}
				// ゲート (5種/13byte)
				case BOXNO.BT_GATE:
				{
					return DataConst.DECL_GATE;
				}
				// FBS (12種/15byte)
				case BOXNO.BT_FBS:
				{
					return DataConst.DECL_FBS;
				}
				// ミュート (-/23byte)
				case BOXNO.BT_IN_MUTE:
				{
					return DataConst.DECL_MUTE;
				}
				// INレベル (-/9(10)byte)
				// 総合レベル (-/9(10)byte)
				// マスターレベル(-/9(10)byte)
				case BOXNO.BT_IN_VR:
				case BOXNO.BT_RM_VR:
				case BOXNO.BT_MASTER_VR:
				{
					// Volume boxes use 10 bytes when IsQuery is true and one fewer, 9, otherwise.
					if (IsQuery)
					{
						return DataConst.DECL_VOLUME;
					}
					return DECL_VOLUME - 1;
				}
			}
			// BT_NOUSE and any unlisted number have no edit parameters and give 0.
			return 0;
		}

		#region 列挙

		/// <summary>
		/// 番号指定
		/// </summary>
		/// <param name="nNo"></param>
		/// <returns></returns>
		public static IEnumerable<int> NoEnumeration(int nNo)
		{
			// Counts from 1 to nNo inclusive; a value of 0 or less yields nothing.
			for (int nNumber = 1; nNumber <= nNo; ++nNumber)
			{
				yield return nNumber;
			}
		}

		/// <summary>
		/// 最大Channel数indexでの列挙
		/// </summary>
		/// <param name="nChKind"></param>
		/// <returns></returns>
		public static IEnumerable<int> MaxChannelEnumeration(ChKind nChKind)
		{
			// Yields zero-based indices 0 to max-1; GetMaxChannel is called again on each pass of
			// the loop test.
			for (int nIndex = 0; nIndex < DataConst.GetMaxChannel(nChKind); ++nIndex)
			{
				yield return nIndex;
			}
		}

		/// <summary>
		/// 最大Channel数indexでの列挙
		/// </summary>
		/// <param name="levelArea"></param>
		/// <returns></returns>
		public static IEnumerable<int> MaxChannelEnumeration(LevelArea levelArea)
		{
			// Same zero-based indices, with the limit taken from the level area.
			for (int nIndex = 0; nIndex < DataConst.GetMaxChannel(levelArea); ++nIndex)
			{
				yield return nIndex;
			}
		}

		/// <summary>
		/// 最大Channel数を指定番号で列挙(1リスタート)
		/// </summary>
		/// <param name="nChKind"></param>
		/// <returns></returns>
		public static IEnumerable<int> MaxChNoEnumeration(ChKind nChKind)
		{
			// Yields one-based numbers, so Input gives 1 to 4 where MaxChannelEnumeration gives 0
			// to 3.
			for (int nNumber = 1; nNumber <= DataConst.GetMaxChannel(nChKind); ++nNumber)
			{
				yield return nNumber;
			}
		}

		/// <summary>
		/// メモリ番号を指定番号で列挙(1リスタート)
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<int> MemoryNoEnumeration()
		{
			// Yields memory numbers 1 through 16.
			for (int nNumber = 1; nNumber <= DataConst.M_MAXMEMORY; ++nNumber)
			{
				yield return nNumber;
			}
		}

		/// <summary>
		/// ドキュメント情報 1リスタート
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<int> StaticNoEnumeration()
		{
			// M_STATIC_FILENUM is 1, so this yields only 1.
			for (int nNumber = 1; nNumber <= M_STATIC_FILENUM; ++nNumber)
			{
				yield return nNumber;
			}
		}

		/// <summary>
		/// 要素数から列挙
		/// </summary>
		/// <param name="nMaxItemCount"></param>
		/// <returns></returns>
		public static IEnumerable<int> ItemIndexEnumeration(int nMaxItemCount)
		{
			// Yields indices 0 to nMaxItemCount-1; a count of 0 or less yields nothing.
			for (int nIndex = 0; nIndex < nMaxItemCount; ++nIndex)
			{
				yield return nIndex;
			}
		}

		/// <summary>
		/// ChKind
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<ChKind> ChKindEnumeration()
		{
			// Yields only Input and Output; ChKind.None is not included.
			yield return ChKind.Input;
			yield return ChKind.Output;
		}

		/// <summary>
		/// MonoInputがMonoチャンネル番号
		/// </summary>
		public static IEnumerable<int> MonoInputIsMonoChannelEnumeration()
		{
			// Zero-based channel indices 0 and 1.
			yield return 0;
			yield return 1;
		}

		/// <summary>
		/// MonoInputがStereoチャンネル番号
		/// </summary>
		public static IEnumerable<int> MonoInputIsStereoChannelEnumeration()
		{
			// Zero-based channel indices 2 and 3.
			yield return 2;
			yield return 3;
		}

		/// <summary>
		/// Yields one-based numbers 1 and 2, not zero-based indices like the two enumerators above.
		/// </summary>
		public static IEnumerable<int> InputIsMonoChNoEnumeration()
		{
			yield return 1;
			yield return 2;
		}

		/// <summary>
		/// レベル指定
		/// </summary>
		public static IEnumerable<FaderKind> FaderKindEnumeration()
		{
			// Three level kinds, in this fixed order.
			yield return FaderKind.IN_VR;
			yield return FaderKind.RM_VR;
			yield return FaderKind.MASTER_VR;
		}

		/// <summary>
		/// 数値入力対象のBOXタイプ
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<BoxType> DataParamBoxTypeEnumeration()
		{
			// Nine types in a fixed order. There is no separate entry for the overall level,
			// because GetRelatedBoxType maps BT_RM_VR to VOLUME.
			yield return BoxType.IN_FILTER;
			yield return BoxType.COMP;
			yield return BoxType.GATE;
			yield return BoxType.FBS;
			yield return BoxType.MUTE;
			yield return BoxType.VOLUME;
			yield return BoxType.OUT_FILTER;
			yield return BoxType.SP_FILTER;
			yield return BoxType.MASTER_VOLUME;
		}

		/// <summary>
		/// BOXNO
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<BOXNO> BOXNOEnumeration()
		{
			// Ten numbers; mapped through GetRelatedBoxType they give VOLUME twice.
			yield return BOXNO.BT_IN_FILTER;
			yield return BOXNO.BT_IN_COMP;
			yield return BOXNO.BT_GATE;
			yield return BOXNO.BT_FBS;
			yield return BOXNO.BT_IN_MUTE;
			yield return BOXNO.BT_IN_VR;
			yield return BOXNO.BT_OUT_FILTER;
			yield return BOXNO.BT_SP_FILTER;
			yield return BOXNO.BT_RM_VR;
			yield return BOXNO.BT_MASTER_VR;
		}
		#endregion
	}
}
