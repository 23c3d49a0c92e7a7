/*
 * Keeps user preferences in one shared AppSettings object, saves it as XML in a per-user folder
 * under roaming application data, and defines event-args types whose values are fixed at
 * construction. GetInstance builds the object with default flags and view lists on first use. Load
 * replaces the stored object with the file's contents when the file exists, and Save serializes
 * the stored object back. Both get their folder from GetAppSettingsDataFolderPath, and both log
 * and swallow exceptions. Callers that kept an instance from before Load still hold the old
 * object, so Load needs to run before the instance is handed out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
	public class AppSettings
	{
		#region CONST

		/// <summary>
		/// 会社名
		/// </summary>
		public const string CompanyName = "MELDARIA Corporation";
		/// <summary>
		/// 会社名 (略)
		/// </summary>
		public const string CompanyNameShort = "MELDARIA";
		/// <summary>
		/// 製品名
		/// </summary>
		public const string ProductName = "A-5000";
		/// <summary>
		/// 製品名　(略)
		/// </summary>
		public const string ProductNameShort = "A5000";
		/// <summary>
		/// 設定ファイル名
		/// </summary>
		public const string AppSettingFileName = "A5000_User.cfg";

		#endregion ( CONST )

		#region Singleton

		/// <summary>
		/// Holds the single instance. It stays null until GetInstance or a successful Load sets it.
		/// </summary>
		private static AppSettings _appSettings = null;
		public static AppSettings GetInstance()
		{
			if (null == _appSettings)
			{
				// The private constructor leaves the view lists null, and only this path fills
				// them. An object built by the XML deserializer therefore has lists only if the
				// file contained them.
				_appSettings = new AppSettings();
				_appSettings._bFineFreqIncrements = false;
				_appSettings._bFineGainIncrements = false;
				_appSettings._nQDispMode = 0;
				_appSettings._bFreqLock = false;
				_appSettings._bGainLock = false;
				_appSettings._ViewStateList = new System.Collections.Generic.List<ViewStateDataObj>();
				// Five view-state entries, one per listed view kind, in this order.
				_appSettings._ViewStateList.Add(new ViewStateDataObj(ManagedViewKind.MainWindow));
				_appSettings._ViewStateList.Add(new ViewStateDataObj(ManagedViewKind.Contents));
				_appSettings._ViewStateList.Add(new ViewStateDataObj(ManagedViewKind.PopupSub));
				_appSettings._ViewStateList.Add(new ViewStateDataObj(ManagedViewKind.MaintenanceWindow));
				_appSettings._ViewStateList.Add(new ViewStateDataObj(ManagedViewKind.LevelMonitor));
				_appSettings._ViewRectList = new System.Collections.Generic.List<ViewRectBoundsDataObj>();
				// Four bounds entries: PopupSub has a state entry but no bounds entry.
				_appSettings._ViewRectList.Add(new ViewRectBoundsDataObj(ManagedViewKind.MainWindow));
				_appSettings._ViewRectList.Add(new ViewRectBoundsDataObj(ManagedViewKind.Contents));
				_appSettings._ViewRectList.Add(new ViewRectBoundsDataObj(ManagedViewKind.MaintenanceWindow));
				_appSettings._ViewRectList.Add(new ViewRectBoundsDataObj(ManagedViewKind.LevelMonitor));
				// Same address as the field initializer, so a deserialized object also gets it
				// when the file omits that element.
				_appSettings._LocalAddress = "192.168.14.100";
			}
			return (_appSettings);
		}
		private AppSettings()
		{
		}

		#endregion ( Singleton )

		/// <summary>
		/// ファインモードがチェックされているかどうか
		/// </summary>
		public bool IsFineFreq
		{
			// These public get/set pairs are what XmlSerializer writes and reads. The private
			// fields behind them are not serialized themselves.
			get { return (this._bFineFreqIncrements); }
			set { this._bFineFreqIncrements = value; }
		}

		/// <summary>
		/// ファインモードがチェックされているかどうか
		/// </summary>
		public bool IsFineGain
		{
			get { return (this._bFineGainIncrements); }
			set { this._bFineGainIncrements = value; }
		}
		/// <summary>
		/// QはValue値で表示されているかどうか
		/// </summary>
		public int QDispMode
		{
			get { return (this._nQDispMode); }
			set { this._nQDispMode = value; }
		}
		/// <summary>
		/// Freqがロック状態かどうか
		/// </summary>
		public bool IsFreqLock
		{
			get { return (this._bFreqLock); }
			set { this._bFreqLock = value; }
		}
		/// <summary>
		/// Gainがロック状態かどうか
		/// </summary>
		public bool IsGainLock
		{
			get { return (this._bGainLock); }
			set { this._bGainLock = value; }
		}
		/// <summary>
		/// ViewStateListデータ.
		/// </summary>
		public List<ViewStateDataObj> ViewStateList
		{
			// The setter lets XmlSerializer assign the list it builds on load. The getter returns
			// the live list, so changes made by callers go straight into what Save writes.
			get { return _ViewStateList; }
			set { _ViewStateList = value; }
		}
		/// <summary>
		/// ViewRectListデータ.
		/// </summary>
		public List<ViewRectBoundsDataObj> ViewRectList
		{
			get { return _ViewRectList; }
			set { _ViewRectList = value; }
		}
		/// <summary>
		/// ロカールIPAddress.
		/// </summary>
		public string LocalAddress
		{
			get { return _LocalAddress; }
			set { _LocalAddress = value; }
		}

		/// <summary>
		/// These initializers run on every construction, including the one XmlSerializer does in
		/// Load, before values from the file are applied.
		/// </summary>
		private bool _bFineFreqIncrements = false;
		private bool _bFineGainIncrements = false;
		private int _nQDispMode = 0;
		private bool _bFreqLock = false;
		private bool _bGainLock = false;
		private List<ViewStateDataObj> _ViewStateList;
		private List<ViewRectBoundsDataObj> _ViewRectList;
		private string _LocalAddress = "192.168.14.100";

		/// <summary>
		/// 保存ファイルより値を復元する
		/// </summary>
		public static void Load()
		{
			try
			{
				//アプリケーションの保存データ保存先より保存ファイルを読み込んで復元する
				string strFolder = GetAppSettingsDataFolderPath();
				// An empty path means the folder could not be made, and the current settings stay
				// as they are.
				if (1 > strFolder.Length)
				{
					return;
				}
				string strFilePath = Path.Combine(strFolder,AppSettingFileName);
				// Without a file nothing changes. If no instance exists yet, GetInstance later
				// builds the defaults.
				if (File.Exists(strFilePath))
				{
                    XmlSerializer xs = new XmlSerializer(typeof(AppSettings));
					using (System.IO.FileStream fs = new System.IO.FileStream(strFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
					{
						// If the XML is malformed, Deserialize throws and the assignment is
						// skipped. The catch only logs, so the previous instance stays. On success
						// the previous instance is dropped.
						_appSettings = xs.Deserialize(fs) as AppSettings;
					}
				}
			}
			catch (System.Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
			}
		}
		/// <summary>
		/// メモリ上の値を保存ファイルに保存する
		/// </summary>
		public static void Save()
		{
			try
			{
				//アプリケーションの保存データ保存先に保存ファイルを作成して保存する
				string strFolder = GetAppSettingsDataFolderPath();
				// Same empty-path guard as Load, so nothing is written.
				if (1 > strFolder.Length)
				{
					return;
				}
				string strFilePath = Path.Combine(strFolder, AppSettingFileName);
				XmlSerializer xs = new XmlSerializer(typeof(AppSettings));
				// FileMode.Create truncates an existing file before writing, so the file holds
				// only this serialization.
				using (System.IO.FileStream fs = new System.IO.FileStream(strFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
				{
					xs.Serialize(fs, _appSettings);
				}
			}
			catch (System.Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
			}
		}
		/// <summary>
		/// Builds &lt;ApplicationData&gt;\&lt;CompanyName&gt;\&lt;ProductName&gt;\ with a trailing
		/// separator and creates the company and product folders when missing. It returns an empty
		/// string if the folder still does not exist afterward.
		/// </summary>
		public static string GetAppSettingsDataFolderPath()
		{
			string strAppData	= Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			string strProduct	= string.Format("{0}\\{1}", AppSettings.CompanyName, AppSettings.ProductName);
			string strFolder	= string.Format("{0}\\{1}\\", strAppData, strProduct);
			if (false == Directory.Exists(strFolder))
			{
				System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(strAppData);
				if (null != di)
				{
					// CreateSubdirectory takes the two-level relative path and creates both levels
					// in one call. It leaves folders that already exist as they are.
					di.CreateSubdirectory(strProduct);
				}
				if (false == Directory.Exists(strFolder))
				{
					// Debug.Assert only stops debug builds. Release builds go straight to
					// returning an empty string, which Load and Save treat as "do nothing".
					System.Diagnostics.Debug.Assert(false);
					return ("");
				}
			}
			return (strFolder);
		}
	}

	#region 各種EventArgsクラス（BoxEntity関連）

	/// <summary>
	/// ボックスが選択された際に通知されるイベント
	/// </summary>
	public class NotifyBoxSelectedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Like every event-args type below, it only stores its constructor arguments in properties
		/// with private setters.
		/// </summary>
		public NotifyBoxSelectedEventArgs(BoxEntity entBox, bool bOpenView)
		{
			this.EntBox = entBox;
			this.OpenView = bOpenView;
		}

		/// <summary>
		/// 現在表示対象のルーム入力もしくは出力リスト
		/// </summary>
		public BoxEntity EntBox { get; private set; }

		/// <summary>
		/// 表示対象ボックスを開いた場合に
		/// 同時にEQ編集ダイアログも開くかどうか
		/// </summary>
		public bool OpenView { get; private set; }
	}

	/// <summary>
	/// 編集対象ボックスが変更された際に通知されるイベント
	/// </summary>
	public class NotifyTargetBoxChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Carries both the newly active box and the one it replaced, plus whether the EQ view
		/// should open as well.
		/// </summary>
		public NotifyTargetBoxChangedEventArgs(BoxEntity boxActive, BoxEntity boxPre, bool bOpenView)
		{
			this.ActiveBox = boxActive;
			this.PreBox = boxPre;
			this.OpenView = bOpenView;
		}
		/// <summary>
		/// 現在編集対象のボックス
		/// </summary>
		public BoxEntity ActiveBox { get; private set; }
		/// <summary>
		/// 編集対象ボックスの前のボックス
		/// </summary>
		public BoxEntity PreBox { get; private set; }

		/// <summary>
		/// 表示対象ボックスを開いた場合に
		/// 同時にEQ編集ダイアログも開くかどうか
		/// </summary>
		public bool OpenView { get; private set; }
	}

	/// <summary>
	/// グループ化データに変更してほしい変更を通知する
	/// </summary>
	public class RequestGroupingDataParamChangedEventArgs : System.EventArgs
	{
		public RequestGroupingDataParamChangedEventArgs(IGroupingData objData)
		{
			this.DataObj = objData;
		}
		/// <summary>
		/// 編集対象ボックスデータ
		/// </summary>
		public IGroupingData DataObj { get; private set; }
	}

	/// <summary>
	/// グループ情報を変更してほしい変更を通知する
	/// </summary>
	public class RequestGroupingNoChangedEventArgs : System.EventArgs
	{
		public RequestGroupingNoChangedEventArgs(IGroupingData objData)
		{
			this.DataObj = objData;
		}
		/// <summary>
		/// 編集対象ボックスデータ
		/// </summary>
		public IGroupingData DataObj { get; private set; }
	}

	/// <summary>
	/// Contentsの変更通知を行う
	/// </summary>
	public class NotifyContentsViewChangedEventArgs : System.EventArgs
	{
		public NotifyContentsViewChangedEventArgs(IContentsViewModel vmContents)
		{
			this.ContentsViewModel = vmContents;
		}

		public IContentsViewModel ContentsViewModel { get; private set; }
	}

	/// <summary>
	/// Contentsの変更通知を行う (Multi対応)
	/// </summary>
	public class NotifyContentsWindowChangedEventArgs : System.EventArgs
	{
		public NotifyContentsWindowChangedEventArgs(ObservableCollection<IContentsViewModel> vmContents)
		{
			this.ContentsViewModels = vmContents;
		}

		public ObservableCollection<IContentsViewModel> ContentsViewModels { get; private set; }
	}

	/// <summary>
	/// SubViewの変更通知を行う
	/// </summary>
	public class NotifySubViewModelChangedEventArgs : System.EventArgs
	{
		public NotifySubViewModelChangedEventArgs(ISubViewModel vmSubViewModel)
		{
			this.SubViewModel = vmSubViewModel;
		}

		public ISubViewModel SubViewModel { get; private set; }
	}

	/// <summary>
	/// 有効状態に変更があったことの変更通知を行う
	/// </summary>
	public class NotifyIsActiveChangedEventArgs : System.EventArgs
	{
		public NotifyIsActiveChangedEventArgs(bool bActive)
		{
			this.IsActive = bActive;
		}

		public bool IsActive { get; private set; }
	}

	#endregion （各種EventArgsクラス（BoxEntity関連））

	public class NotifyStoreRequestEventArgs : System.EventArgs
	{
		/// <summary>
		/// Stores the area number and last-update value unchanged; neither is checked.
		/// </summary>
		public NotifyStoreRequestEventArgs(int nAREA, long nLastUpdate)
		{
			AREA = nAREA;
			LastUpdate = nLastUpdate;
		}

		public int AREA { get; private set; }

		public long LastUpdate { get; private set; }
	}
	public class NotifyChangePresetMemoryEventArgs : System.EventArgs
	{
		public NotifyChangePresetMemoryEventArgs(int nPRESETNO)
		{
			PRESETNO = nPRESETNO;
		}

		public int PRESETNO { get; private set; }
	}
	public class NotifyFBSClearRequestEventArgs : System.EventArgs
	{
		public NotifyFBSClearRequestEventArgs(int nCHNO)
		{
			CHNO = nCHNO;
		}

		public int CHNO { get; private set; }
	}
	public class NotifyEditModeRequestEventArgs : System.EventArgs
	{
		public NotifyEditModeRequestEventArgs(int nCOMMAND)
		{
			COMMAND = nCOMMAND;
		}

		public int COMMAND { get; private set; }
	}
	/// <summary>
	/// データパラメータが更新された場合に発生するイベント
	/// </summary>
	public class NotifyDataParamUpdatedEventArgs : System.EventArgs
	{
		public NotifyDataParamUpdatedEventArgs(BOXNO nBoxNo)
		{
			this.BoxNo = nBoxNo;
		}

		/// <summary>
		/// BOX番号
		/// </summary>
		public BOXNO BoxNo { get; private set; }
	}
	/// <summary>
	/// データパラメータが更新された場合に発生するイベント
	/// </summary>
	public class NotifyDataStaticUpdatedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Stores the master value and two raw byte parameters unchanged.
		/// </summary>
		public NotifyDataStaticUpdatedEventArgs(DataStaticMaster nMaster, byte nParam1, byte nParam2)
		{
			this.Master = nMaster;
			this.Param1 = nParam1;
			this.Param2 = nParam2;
		}

		/// <summary>
		/// DataStaticMaster
		/// </summary>
		public DataStaticMaster Master { get; private set; }
		public byte Param1 { get; private set; }
		public byte Param2 { get; private set; }
	}

	/// <summary>
	/// 接続状態が変更された場合に発生するイベント
	/// </summary>
	public class NotifyUnitConnectStatusEventArgs : System.EventArgs
	{
		public NotifyUnitConnectStatusEventArgs(ConnectState nConnectState)
		{
			this.ConnectState = nConnectState;
		}

		/// <summary>
		/// 接続状態メッセージ内容
		/// </summary>
		public ConnectState ConnectState { get; private set; }
	}
}
