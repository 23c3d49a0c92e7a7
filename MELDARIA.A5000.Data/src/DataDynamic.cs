/*
 * Holds the live status of the connected unit in one process-wide instance that every caller
 * shares. The private constructor runs once during static initialisation. It builds one status
 * object per channel from the DataConst enumerations and registers each in a reset list. It also
 * builds lookup tables of active-expression objects keyed by box type, by channel, and for meters.
 * Incoming byte packets enter through ApplyStatusDataAsync, which dispatches on the status kind.
 * Each setter finds the per-channel object from the channel byte and lets that object parse the
 * rest. The static accessor properties hand out the same instance cast to each status interface.
 * Initialize resets every registered object and then clears the sync buffers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using MELDARIA.WPFHelper;
 

namespace MELDARIA.A5000.Data
{
	/// <summary>ユニットの動的ステータス情報を保持するクラス</summary>
	public class DataDynamic : IDynamicVersion
		, IDynamicEditStatus
		, IDynamicPresetNo
		, IDynamicFBSClearStatus
		, IDynamicContactStatus
		, IDynamicUnitStatus
		, IDynamicDIPSW
		, IDynamicMuteStatus
		, IDynamicTimeStamp

	{
		#region 変数/プロパティ/コンストラクタ
		#region IDynamicData implementation
		/// <summary>
		/// These are static fields inside a single-instance class, so the state is shared
		/// process-wide.
		/// </summary>
		private static byte[] _byteFIRMVersion = new byte[4];
		/// <summary>
		/// SetVersion overwrites both version arrays in place and never replaces them, so arrays
		/// already handed out by GetVersion or GetFirmVersion show later updates.
		/// </summary>
		private static byte[] _byteDSPVersion = new byte[4];
		#endregion
		#region IDynamicFBSClearStatus implementation
		/// <summary>
		/// Holds one entry per channel from InputIsMonoChNoEnumeration, and GetFBSClearStatusObj
		/// searches it linearly by ChNo.
		/// </summary>
		private static List<FBSClearStatusObj> _lstFBSClearStatusObj = new List<FBSClearStatusObj>();
		#endregion
		#region IDynamicLevelStatus implementation
		/// <summary>
		/// Level status is handled entirely by this master object: both GetLevelStatusObj overloads
		/// forward to it, and LevelStatus packets go to its ApplyStatusData.
		/// </summary>
		private static LevelStatusDataMaster _objLevesStatusMaster = new LevelStatusDataMaster();
		#endregion
		#region IDynamicCompRD implementation
		/// <summary>
		/// SetCompReductionStatus indexes this list by position as channel minus one, so it lines
		/// up with the channels only if the enumeration yields them as 1, 2, 3 and so on in order.
		/// </summary>
		private static List<CompRDStatusObj> _lstCompRDStatusObj = new List<CompRDStatusObj>();
		#endregion
		
		
		#region IDynamicContactStatus implementation
		/// <summary>コンタクト端子情報</summary>
		private static ContactStatusObj _objContactStatus = new ContactStatusObj();
		#endregion
		#region IDynamicUnitStatus implementation
		/// <summary>ユニット動作状態</summary>
		private static UnitStatusObj _objUnitStatus = new UnitStatusObj();
		#endregion
		#region IDynamicDIPSW implementation
		/// <summary>DIPSW情報</summary>
		private static DIPSWStatusObj _objDIPSWStatus = new DIPSWStatusObj();
		#endregion
		#region IDynamicMute implementation
		/// <summary>
		/// Holds one entry per input channel from MaxChannelEnumeration(ChKind.Input), matched by
		/// InputNo.
		/// </summary>
		private static List<MuteStatusObj> _lstMuteStatusObj = new List<MuteStatusObj>();
		#endregion

		/// <summary>
		/// The active-expression objects are not added here, so a reset leaves them untouched.
		/// SyncDataList is cleared separately in ResetStatusData.
		/// </summary>
		private static List<IDynamicData> _DynamicDataList = new List<IDynamicData>();
		
		#region IDynamicTimeStamp implementation
		/// <summary>
		/// There are 17 time areas, indexed by area number minus 1. Area 0 or above 17 throws.
		/// </summary>
		private readonly long[] _lstTimestamp = new long[17];
		/// <summary>
		/// Only the packet overload of SetTimeStamp writes counters. SetTimeStamp(Int64, Int32)
		/// updates the timestamp and leaves the counter as it was.
		/// </summary>
		private readonly UInt32[] _lstCounter = new UInt32[17];
		#endregion IDynamicTimeStamp implementation
		
		/// <summary>
		/// Exposed as-is through the MainViewKindStatusObj property and not registered for reset.
		/// </summary>
		private static MainViewKindStatusObj _objMainViewKindStatus = new MainViewKindStatusObj();

		/// <summary>
		/// Each box-type key holds one object per channel for every channel kind that uses that box
		/// type, merged together in the constructor.
		/// </summary>
		private static Dictionary<BoxType, List<ActiveExpressionObj>> _dicActiveBoxDataObjects = new Dictionary<BoxType, List<ActiveExpressionObj>>();
		/// <summary>
		/// Holds one whole-channel object per ChannelInfo, built with BoxType.NONE.
		/// GetActiveDataObj reads it when it is given a NONE box.
		/// </summary>
		private static Dictionary<ChannelInfo, ActiveExpressionObj> _dicActiveChannelDataObjects = new Dictionary<ChannelInfo, ActiveExpressionObj>();

		/// <summary>メータの[SP ACTIVE]表示用</summary>
		private static List<ActiveExpressionObj> _lstActiveMeterDataObjects = new List<ActiveExpressionObj>();

		/// <summary>
		/// This must come after the static lists are initialised, because the constructor fills
		/// them and static initialisers run in text order.
		/// </summary>
		private static DataDynamic _Instance = new DataDynamic();

		#region プロパティ
		/// <summary>
		/// The instance exists as soon as the class is first touched, because it is created during
		/// static initialisation.
		/// </summary>
		public static DataDynamic Instance
		{
			get { return _Instance; }
		}


		#region 各インターフェースの公開

		/// <summary>
		/// Each accessor returns the same singleton cast to one interface, so callers see only that
		/// part, while every part shares the same state.
		/// </summary>
		public static IDynamicVersion VersionData
		{
			get { return (IDynamicVersion)DataDynamic.Instance; }
		}
		public static IDynamicEditStatus EditStatusData
		{
			get { return (IDynamicEditStatus)DataDynamic.Instance; }
		}
		public static IDynamicPresetNo PresetNoData
		{
			get { return (IDynamicPresetNo)DataDynamic.Instance; }
		}
		public static IDynamicFBSClearStatus FBSClearData
		{
			get { return (IDynamicFBSClearStatus)DataDynamic.Instance; }
		}
		public static IDynamicContactStatus ContactStatus
		{
			get { return (IDynamicContactStatus)DataDynamic.Instance; }
		}
		public static IDynamicUnitStatus UnitStatusData
		{
			get { return (IDynamicUnitStatus)DataDynamic.Instance; }
		}
		public static IDynamicDIPSW DIPSWData
		{
			get { return (IDynamicDIPSW)DataDynamic.Instance; }
		}
		public static IDynamicMuteStatus MuteStatusData
		{
			get { return (IDynamicMuteStatus)DataDynamic.Instance; }
		}

		public static IDynamicTimeStamp TimeStampData
		{
			get { return (IDynamicTimeStamp)DataDynamic.Instance; }
		}
		#endregion

		/// <summary>TIME SYNC用の一時データ</summary>
		public ObservableCollection<DataSyncInfo> SyncDataList { get; private set; }

		/// <summary>ステータスを反映するスレッド(生成したスレッド)のDispatcher</summary>
		public Dispatcher Dispatcher { get; } = Dispatcher.CurrentDispatcher;

		public MainViewKindStatusObj MainViewKindStatusObj
		{
			get { return _objMainViewKindStatus; }
		}
		#endregion プロパティ
		#region コンストラクタ
		/// <summary>
		/// Runs once, from the static initialiser. Rethrowing after logging makes the type
		/// initialiser fail, so any later use of DataDynamic throws TypeInitializationException.
		/// The Dispatcher property is captured from whichever thread first touches the class.
		/// </summary>
		private DataDynamic()
		{
			try
			{
			// Every status object is also registered in _DynamicDataList so ResetStatusData
			// reaches all of them.
			foreach (int nChNo in DataConst.InputIsMonoChNoEnumeration())
			{
				FBSClearStatusObj nClearStatyus = 
					new FBSClearStatusObj(nChNo);
				_lstFBSClearStatusObj.Add(nClearStatyus);
				_DynamicDataList.Add(nClearStatyus);
			}
			// The level master is registered once, not per channel, and resets its own children.
			_DynamicDataList.Add(_objLevesStatusMaster);

			foreach (int nChNo in DataConst.MonoInputIsMonoChannelEnumeration())
			{
				// Compressor status objects are always built for the Input channel kind.
				CompRDStatusObj objCompRDStatusObj =
				new CompRDStatusObj(ChannelInfo.GetChannelInfo(
					ChKind.Input, nChNo));
				_lstCompRDStatusObj.Add(objCompRDStatusObj);
				_DynamicDataList.Add(objCompRDStatusObj);
			}

			_DynamicDataList.Add(_objContactStatus);
			_DynamicDataList.Add(_objUnitStatus);
			_DynamicDataList.Add(_objDIPSWStatus);

			// Mute objects are created for every input channel, not only the mono ones.
			foreach (int nChNo in DataConst.MaxChannelEnumeration(ChKind.Input))
			{
				MuteStatusObj objMuteStatusObj =
					new MuteStatusObj(nChNo);
				_lstMuteStatusObj.Add(objMuteStatusObj);
				_DynamicDataList.Add(objMuteStatusObj);
			}
			


			// Creates one active object for each channel kind, each SP box type of that kind and
			// each channel of that kind.
			foreach (ChKind eChKind in DataConst.ChKindEnumeration())
			{
				foreach (BoxType eBoxType in BoxSearchHelper.SPBoxTypeEnumeration(eChKind))
				{
					List<ActiveExpressionObj> lstActiveDataObjects = new List<ActiveExpressionObj>();;
				
					foreach (Int32 nChannel in DataConst.MaxChannelEnumeration(eChKind))
					{
						BoxEntity objBoxEntity = BoxEntity.GetBoxEntity(eChKind,nChannel , eBoxType);
						ActiveExpressionObj objActiveData =
							new ActiveExpressionObj(objBoxEntity);
						lstActiveDataObjects.Add(objActiveData);
					}
				
					// Several channel kinds can share a box type, so their lists are merged under
					// one key.
					if (_dicActiveBoxDataObjects.ContainsKey(eBoxType))
					{
						_dicActiveBoxDataObjects[eBoxType].AddRange(lstActiveDataObjects);
					}
					else
					{
						_dicActiveBoxDataObjects.Add(eBoxType, lstActiveDataObjects);
					}
				} //foreach (BoxType
			}

			foreach (ChannelInfo objChannelInfo in ChannelInfo.ChannelInfoEnumeration())
			{
				BoxEntity objBoxEntity = BoxEntity.GetBoxEntity(objChannelInfo.ChKind, objChannelInfo.Channel, BoxType.NONE);
				ActiveExpressionObj objActiveData =
					new ActiveExpressionObj(objBoxEntity);
				
				// Add throws if ChannelInfoEnumeration yields a duplicate.
				_dicActiveChannelDataObjects.Add(objChannelInfo, objActiveData);
			
			}


			// Meter objects go into a flat list instead of a dictionary, so GetActiveDataObj scans
			// them. All are built with BoxType.METER.
			foreach (ChannelInfo objChannelInfo in ChannelInfo.ChannelInfoEnumeration())
			{
				BoxEntity objBoxEntity = BoxEntity.GetBoxEntity(objChannelInfo.ChKind, objChannelInfo.Channel, BoxType.METER);
				ActiveExpressionObj objActiveData =
					new ActiveExpressionObj(objBoxEntity);
				_lstActiveMeterDataObjects.Add(objActiveData);
			}

			// Creates one DataSyncInfo per SyncItem value, in the order Enum.GetValues returns
			// them.
			this.SyncDataList = new ObservableCollection<DataSyncInfo>();
			foreach (SyncItem item in Enum.GetValues(typeof(SyncItem)))
			{
				this.SyncDataList.Add(new DataSyncInfo(item));
			}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw;
			}

		}
		#endregion コンストラクタ
		#endregion 変数/プロパティ/コンストラクタ

		#region public DataDynamicメソッド
		/// <summary>全Dynamicデータの初期化</summary>
		public void Initialize()
		{
			// Does the same as calling ResetStatusData directly.
			ResetStatusData();
		}
		#endregion

		#region IDynamicStatusData インターフェース実装メンバ
		#region IDynamicFBSClearStatus インターフェース実装メンバ
		/// <summary>指定の出力CHのFBS Clear Status Objを取得する</summary>
		/// <param name="nOutputChNo">DSP出力CHを指定する</param>
		public FBSClearStatusObj GetFBSClearStatusObj(Int32 nOutputChNo)
		{
			// Linear search that returns the first object whose ChNo matches, or null.
			// SetFBSClearStatusArray and GetFBSClearStatus depend on the null for unknown
			// channels.
			foreach (FBSClearStatusObj objClear in _lstFBSClearStatusObj)
			{
				if (objClear.ChNo == nOutputChNo)
				{
					return objClear;
				}
			}//foreach
			return null;
		}
		#endregion IDynamicFBSClearStatus インターフェース実装メンバ

		#region IDynamicLevelStatus インターフェース実装メンバ
		public LevelStatusObj GetLevelStatusObj(ChannelInfo nInfo)
		{
			return _objLevesStatusMaster.GetLevelStatusObj(nInfo);
		}

		public LevelStatusObj GetLevelStatusObj(LevelAreaInfo nInfo)
		{
			return _objLevesStatusMaster.GetLevelStatusObj(nInfo);
		}
		#endregion IDynamicLevelStatus インターフェース実装メンバ

		#region IDynamicCompRD インターフェース実装メンバ
		/// <summary>
		/// Matches on ChInfo.ChNo. SetCompReductionStatus does not use this search and indexes the
		/// list by position instead.
		/// </summary>
		public CompRDStatusObj GetCompRDStatusObj(Int32 nInputChNo)
		{
			foreach(CompRDStatusObj objStatus in _lstCompRDStatusObj)
			{
				if (objStatus.ChInfo.ChNo == nInputChNo)
				{
					return objStatus;
				}
			}
			return null;
		}
		#endregion IDynamicCompRD インターフェース実装メンバ
		
		#region IDynamicContactStatus インターフェース実装メンバ
		/// <summary>マニュアルミュート端子情報を取得する</summary>
		public ContactTerminalStatusObj GetManualMuteStatusObj()
		{
			return _objContactStatus.GetManualMuteStatusObj();
		}
		#endregion IDynamicContactStatus インターフェース実装メンバ

		#region IDynamicUnitStatus インターフェース実装メンバ
		/// <summary>
		/// Returns the shared object itself, not a copy, so changes made by callers change the
		/// stored status.
		/// </summary>
		public UnitStatusObj GetUnitStatusObj()
		{
			return _objUnitStatus;
		}
		#endregion IDynamicUnitStatus インターフェース実装メンバ

		#region IDynamicDIPSW インターフェース実装メンバ

		public DIPSWStatusObj GetDIPSWStatusObj()
		{
			return _objDIPSWStatus;
		}

		#endregion IDynamicDIPSW インターフェース実装メンバ

		#region IDynamicMute インターフェース実装メンバ

		/// <summary>指定の入力CHのMuteStatusObjを取得する</summary>
		public MuteStatusObj GetMuteStatusDataObj(Int32 nChNo)
		{
			// Returns the first mute object with a matching InputNo, or null if there is none.
			foreach (MuteStatusObj objMute in _lstMuteStatusObj)
			{
				if (objMute.InputNo == nChNo)
				{
					return objMute;
				}
			}//foreach
			return null;
		}
		#endregion IDynamicMute インターフェース実装メンバ

		#endregion IDynamicStatusData インターフェース実装メンバ

		#region IActiveDynamicData インターフェース実装メンバ
		#region IDynamicActive インターフェース実装メンバ

		/// <summary>BoxEntityを指定してActiveExpressionObjオブジェクトを取得する</summary>
		public ActiveExpressionObj GetActiveDataObj(BoxEntity entBox)
		{
			// A null box gives null and no lookup happens.
			if (entBox == null)
			{
				return null;
			}

			// A NONE box type looks up a whole-channel object. Other types match by channel kind
			// and channel within the box-type list.
			if (entBox.BoxType != BoxType.NONE)
			{
				// When the box type is a dictionary key, only that list is searched. The METER
				// branch is reached only when METER is not a key in the box dictionary.
				if (_dicActiveBoxDataObjects.ContainsKey(entBox.BoxType))
				{
					foreach (ActiveExpressionObj objActive in _dicActiveBoxDataObjects[entBox.BoxType])
					{
						if (objActive != null)
						{
							if (objActive.BoxEntity.ChKind == entBox.ChKind &&
								objActive.BoxEntity.Channel == entBox.Channel)
							{
								return objActive;
							}
						}
						
					}//foreach (ActiveExpressionObj
				}
				else if (entBox.BoxType == BoxType.METER)
				{
					// Matches on channel kind and channel. The first match wins.
					foreach (ActiveExpressionObj objActive in _lstActiveMeterDataObjects)
					{
						if (objActive != null)
						{
							if (objActive.BoxEntity.ChKind == entBox.ChKind &&
								objActive.BoxEntity.Channel == entBox.Channel)
							{
								return objActive;
							}
						}

					}//foreach (ActiveExpressionObj
				}
			}//if (entBox.BoxType != BoxType.NONE)
			else
			{
				ActiveExpressionObj objActive;

				// The lookup succeeds only if ChInfo equals a key under ChannelInfo's own Equals
				// and GetHashCode.
				if (_dicActiveChannelDataObjects.ContainsKey(entBox.ChInfo))
				{
					objActive = _dicActiveChannelDataObjects[entBox.ChInfo];
					return objActive;
				}
			}
			// Returns null when no list or entry matches.
			return null;
		}
		#endregion IDynamicActive インターフェース実装メンバ
		#endregion IActiveDynamicData インターフェース実装メンバ

		#region IDynamicVersion インターフェース実装メンバ
		/// <summary>
		/// Stores the state on the shared unit object, then raises NotifyUnitConnectStatusChanged
		/// synchronously on the caller's thread, with this instance as sender.
		/// </summary>
		public void SetConnectState(ConnectState nNewConnectState)
		{
			if (_objUnitStatus != null)
			{
				_objUnitStatus.ConnectStatus = nNewConnectState;
				// Listeners fire on every set, even when the state has not changed.
				if (this.NotifyUnitConnectStatusChanged != null)
				{
					this.NotifyUnitConnectStatusChanged(this, new NotifyUnitConnectStatusEventArgs(nNewConnectState));
				}
			}
		}
		/// <summary>
		/// Reports Offline when no unit object exists. Otherwise it returns whatever state was last
		/// stored.
		/// </summary>
		public ConnectState GetConnectState()
		{
			if (_objUnitStatus == null)
			{
				return ConnectState.Offline;
			}
			else
			{
				return _objUnitStatus.ConnectStatus;
			}
		}
		/// <summary>
		/// True only for ConnectState.Online. Every other state counts as not online.
		/// </summary>
		public static Boolean IsOnline
		{
			get
			{
				ConnectState nConnectState = Instance.GetConnectState();
				if (nConnectState == ConnectState.Online)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Only data[0] is read. Any further arrays in the list are ignored.
		/// </summary>
		public void SetVersion(List<byte[]> data)
		{
			byte[] aryData = data[0];
			// Bytes 0–3 are firmware and 4–7 are DSP. data[0] needs at least 8 bytes.
			for (int j = 0; j < 4; j++)
			{
				_byteFIRMVersion[j] = aryData[j];
			}
			for (int j = 4; j < 8; j++)
			{
				_byteDSPVersion[j - 4] = aryData[j];
			}
		}
		public List<byte[]> GetFirmVersion()
		{
			// The shared array is returned without a copy, so callers can alter the stored
			// version.
			return new List<byte[]> { _byteFIRMVersion };
		}
		/// <summary>
		/// Returns firmware then DSP, as the shared arrays themselves.
		/// </summary>
		public List<byte[]> GetVersion()
		{
			return new List<byte[]> { _byteFIRMVersion, _byteDSPVersion };
		}
		#endregion IDynamicVersion インターフェース実装メンバ

		#region IDynamicEditStatus インターフェース実装メンバ
		/// <summary>
		/// Instance field, unlike the static status objects, but there is only one instance.
		/// </summary>
		private Boolean _unitIsEditing;
		public void SetEditStatus(List<byte[]> data)
		{
			// Any nonzero first byte counts as editing. For example, 0x02 gives true and 0x00
			// gives false.
			_unitIsEditing = data[0][0] != 0;
		}
		public Boolean GetEditStatus()
		{
			return _unitIsEditing;
		}
		#endregion IDynamicEditStatus インターフェース実装メンバ

		#region IDynamicPresetNo インターフェース実装メンバ
		private Int32 _unitPresetNo;
		public void SetPresetNo(List<byte[]> data)
		{
			// The single byte widens to an int, so the preset number is in the range 0–255.
			_unitPresetNo = data[0][0];
		}
		public Int32 GetPresetNo()
		{
			return _unitPresetNo;
		}
		#endregion IDynamicPresetNo インターフェース実装メンバ

		#region IDynamicFBSClearStatus インターフェース実装メンバ
		/// <summary>
		/// Each array is applied independently. A packet for an unknown channel is skipped without
		/// stopping the rest.
		/// </summary>
		public void SetFBSClearStatus(List<byte[]> lstData)
		{
			foreach (byte[] aryData in lstData)
			{
				SetFBSClearStatusArray(aryData);
			}
		}
		private void SetFBSClearStatusArray(byte[] aryData)
		{
			// Byte 1 carries the output channel. An unknown channel is ignored.
			Int32 nOutputNo = aryData[1];
			// Byte 1 is used as the output channel number in the search.
			FBSClearStatusObj objClear = GetFBSClearStatusObj(nOutputNo);
			
			if (objClear != null)
			{
				objClear.ApplyStatusData(aryData);
			}
		}

		/// <summary>指定の出力CHのFBSClearステータス情報</summary>
		public List<byte[]> GetFBSClearStatus(Int32 CHNO)
		{
			// Returns an empty list rather than null when the channel is unknown.
			List<byte[]> lstSendData = new List<byte[]>();

			FBSClearStatusObj objClear = GetFBSClearStatusObj(CHNO);
			if (objClear != null)
			{
				lstSendData.Add(objClear.CreateQueryStatusDataArray());
			}
			return lstSendData;
		}
		/// <summary>全部の出力CHのFBSClearステータス情報</summary> 
		public List<byte[]> GetAllFBSClearStatus()
		{
			// Builds one query array per FBS object, in list order.
			List<byte[]> lstSendData = new List<byte[]>();

			foreach(FBSClearStatusObj objFBSClear in _lstFBSClearStatusObj)
			{
				lstSendData.Add(objFBSClear.CreateQueryStatusDataArray());
			}
			return lstSendData;
		}
		#endregion IDynamicFBSClearStatus インターフェース実装メンバ

		#region IDynamicCompRD インターフェース実装メンバ
		/// <summary>
		/// Reached only through ApplyStatusDataAsync.
		/// </summary>
		private void SetCompReductionStatus(List<byte[]> lstData)
		{
			foreach (byte[] aryData in lstData)
			{
				Int32 nKind = aryData[0];
				// The unit's channel is 1-based and becomes a list index. Channel 0 gives -1 and
				// throws.
				Int32 nChNo = aryData[1]-1;
				// Only the upper end is checked. For example, with 4 objects, channel byte 5 gives
				// index 4 and is skipped, while byte 4 gives index 3 and is applied.
				if (_lstCompRDStatusObj.Count > nChNo)
				{
					_lstCompRDStatusObj[nChNo].ApplyStatusData(aryData);
				}

			}
		}
		#endregion IDynamicCompRD インターフェース実装メンバ
		#region IDynamicContactStatus インターフェース実装メンバ

		/// <summary>コンタクト端子の動作状態を設定する</summary>
		public void SetContactStatus(List<byte[]> lstData)
		{
			// Only the first array is applied.
			_objContactStatus.ApplyStatusData(lstData[0]);
		}
		#endregion IDynamicContactStatus インターフェース実装メンバ

		#region IDynamicUnitStatus インターフェース実装メンバ
		public void SetUnitStatus(List<byte[]> lstData)
		{
			byte[] aryData = lstData[0];
			// Only the first array is applied; the unit object parses its contents.
			_objUnitStatus.ApplyUnitStatusData(aryData);
		}
		#endregion IDynamicUnitStatus インターフェース実装メンバ

		#region IDynamicDIPSW インターフェース実装メンバ

		public void SetDIPSWStatus(List<byte[]> lstData)
		{
			byte[] aryData = lstData[0];
			// As with the unit status, only lstData[0] reaches the DIPSW object.
			_objDIPSWStatus.ApplyStatusData(aryData);
		}

		/// <summary>DIPSWオフライン用</summary>
		public List<byte[]> GetDIPSWStatus(Int32 nCHAREA, Int32 nCHNO)
		{
			// Builds a single 2-byte query of [area, channel]. Convert.ToByte throws
			// OverflowException for values outside 0–255.
			List<byte[]> lstSendData = new List<byte[]>();
			byte[] paramBytes = new byte[2];

			paramBytes[0] = System.Convert.ToByte(nCHAREA);
			paramBytes[1] = System.Convert.ToByte(nCHNO);
			lstSendData.Add(paramBytes);
			
			return lstSendData;
		}

		#endregion IDynamicDIPSW インターフェース実装メンバ

		#region IDynamicMute インターフェース実装メンバ

		/// <summary>MUTEステータス情報</summary>
		public void SetMuteStatus(List<byte[]> lstData)
		{
			// Each array is handled on its own. Unknown channels are skipped.
			foreach (byte[] aryData in lstData)
			{
				SetMuteStatusArray(aryData);
			}
		}
		private void SetMuteStatusArray(byte[] aryData)
		{
			Int32 nCHAREA = aryData[0];
			Int32 nCHNO = aryData[1];
			// Only the channel number is matched. The area is ignored.
			MuteStatusObj objMute = GetMuteStatusDataObj(nCHAREA, nCHNO);
			if (objMute != null)
			{
				objMute.ApplyStatusData(aryData);
			}
		}

		/// <summary>
		/// Uses the same linear match on InputNo as the public one-argument overload.
		/// </summary>
		private MuteStatusObj GetMuteStatusDataObj(Int32 nCHAREA, Int32 nCHNO)
		{
			foreach (MuteStatusObj objStatus in _lstMuteStatusObj)
			{
				if (objStatus.InputNo == nCHNO)
				{
					return objStatus;
				}
			}//foreach
			return null;
		}
		
		/// <summary>
		/// Builds the same [area, channel] query shape as GetDIPSWStatus, with the same 0–255
		/// limit.
		/// </summary>
		public List<byte[]> GetMuteStatus(Int32 nCHAREA, Int32 nCHNO)
		{
			List<byte[]> lstSendData = new List<byte[]>();
			Byte[] paramBytes = new byte[2];

			paramBytes[0] = System.Convert.ToByte(nCHAREA);
			paramBytes[1] = System.Convert.ToByte(nCHNO);
			lstSendData.Add(paramBytes);
			return lstSendData;
		}

		public List<byte[]> GetAllMuteStatus()
		{
			List<byte[]> lstSendData = new List<byte[]>();

			// Produces one [1, channel] pair per number from MaxChNoEnumeration(ChKind.Input), in
			// enumeration order.
			foreach (int nCHNO in DataConst.MaxChNoEnumeration(ChKind.Input))
			{
				Byte[] paramBytes = new byte[2];
				// Area is always 1 for input channels here.
				paramBytes[0] = System.Convert.ToByte(1);
				paramBytes[1] = System.Convert.ToByte(nCHNO);
				lstSendData.Add(paramBytes);
			}
			return lstSendData;
		}
		#endregion IDynamicMute インターフェース実装メンバ

		#region IDynamicTimeStamp インターフェース実装メンバ
		/// <summary>
		/// Each array needs at least 13 bytes, and its area byte must be 1–17. For example, area
		/// byte 3 writes index 2 of both arrays.
		/// </summary>
		public void SetTimeStamp(List<byte[]> lstData)
		{
			foreach (byte[] aryData in lstData)
			{
				// Bytes: area, then Int64 timestamp at 1–8, then UInt32 counter at 9–12, all
				// converted from the unit's byte order.
				int AREA = aryData[0] - 1;
				_lstTimestamp[AREA] = EndianHelper.Change(BitConverter.ToInt64(aryData, 1));
				_lstCounter[AREA] = EndianHelper.Change(BitConverter.ToUInt32(aryData, 9));
			}
		}
		
		/// <summary>
		/// Takes a value that is already in host byte order and a 1-based area. The counter is not
		/// touched.
		/// </summary>
		public void SetTimeStamp(Int64 data, Int32 AREA)
		{
			_lstTimestamp[AREA - 1] = data;
		}
		public Int64 GetTimeStamp(Int32 AREA)
		{
			return _lstTimestamp[AREA - 1];
		}
		public UInt32 GetCounter(Int32 AREA)
		{
			return _lstCounter[AREA - 1];
		}
		#endregion IDynamicTimeStamp インターフェース実装メンバ
		#region IDynamicSyncData インターフェース実装メンバ
		/// <summary>
		/// Clears every sync item's buffer, in list order.
		/// </summary>
		public void ClearSyncDataBuffer()
		{
			foreach (var item in this.SyncDataList)
			{
				item.ClearBuffer();
			}
		}
		#endregion IDynamicSyncData インターフェース実装メンバ

		#region IDynamicFBSClearStatus インターフェース実装メンバ
		/// <summary>FBSクリア要求</summary>
		public void FBSClearRequest(Int32 nCHNO)
		{
			// Raised synchronously with a null sender, not this instance.
			if (FBSClearRequested != null)
			{
				FBSClearRequested(null, new NotifyFBSClearRequestEventArgs(nCHNO));
			}
		}
		#endregion IDynamicFBSClearStatus インターフェース実装メンバ
		#region IDynamicEditStatus インターフェース実装メンバ
		/// <summary>編集モード要求</summary>
		public void EditModeRequest(Int32 nCOMMAND)
		{
			if (EditModeRequested != null)
			{
				// Raised synchronously with a null sender, like FBSClearRequested.
				EditModeRequested(null, new NotifyEditModeRequestEventArgs(nCOMMAND));
			}
		}
		#endregion IDynamicEditStatus インターフェース実装メンバ

		#region 各通知イベント
		/// <summary>
		/// These are events on the singleton, so subscribers stay referenced until they
		/// unsubscribe.
		/// </summary>
		public event EventHandler<NotifyFBSClearRequestEventArgs> FBSClearRequested;

		public event EventHandler<NotifyEditModeRequestEventArgs> EditModeRequested;

		public event EventHandler<NotifyUnitConnectStatusEventArgs> NotifyUnitConnectStatusChanged;
		#endregion 各通知イベント

		#region バージョンデータ解析
		/// <summary> 00 00 03 12 -> 786  </summary>
		public static UInt32 ParseFirmwareVersion(byte[] aryVersion)
		{
			// Copies the first four bytes so the caller's array is not reversed. Fewer than four
			// bytes throws. Reversing on little-endian hosts makes the result the big-endian
			// reading on any host.
			byte[] aryFirmware = new byte[4];
			Array.Copy(aryVersion, aryFirmware, 4);
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(aryFirmware);
			}
			return BitConverter.ToUInt32(aryFirmware, 0);
		}
		#endregion バージョンデータ解析

		#region IDynamicStatusMaster 実装

		/// <summary>
		/// Exceptions are only logged, so a bad packet leaves partial updates. Status kinds without
		/// an explicit handler are dropped.
		/// </summary>
		public void ApplyStatusDataAsync(List<byte[]> lstData, DataStatusMaster nStatusMaster)
		{
			try
			{
				// Runs entirely on the caller's thread and never uses Dispatcher.
				switch (nStatusMaster)
				{
					case DataStatusMaster.NotifyFBSClear:
						SetFBSClearStatus(lstData);
						break;
					case DataStatusMaster.LevelStatus:
						_objLevesStatusMaster.ApplyStatusData(lstData);
						break;
					case DataStatusMaster.AllAreaLevelStatus:
						break;
					case DataStatusMaster.ModeInfoStatus:
						break;
					case DataStatusMaster.CompReductionStatus:
						SetCompReductionStatus(lstData);
						break;
					case DataStatusMaster.NoiseGeneratorStatus:
						break;
					case DataStatusMaster.FBSClearConfigStatus:
						break;
					case DataStatusMaster.ANNCounterStatus:
						break;
					case DataStatusMaster.MIC16StatusInfoStatus:
						break;
					case DataStatusMaster.ContactStatus:
						SetContactStatus(lstData);
						break;
					case DataStatusMaster.ConfigUnitStatus:
						break;
					case DataStatusMaster.UnitStatus:
						SetUnitStatus(lstData);
						break;
					case DataStatusMaster.DIPSWStatus:
						SetDIPSWStatus(lstData);
						break;
					case DataStatusMaster.MuteStatus:
						SetMuteStatus(lstData);
						break;
					case DataStatusMaster.OSCStatus:
						break;
					case DataStatusMaster.PilotToneStatus:
						break;
					// The preset number is not updated here. Only a direct SetPresetNo call
					// changes it.
					case DataStatusMaster.ChangePresetNo:
						break;
					default:
						break;
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}			
		}

		/// <summary>
		/// The sync buffers are cleared after every status object resets.
		/// </summary>
		public void ResetStatusData()
		{
			// Resets run in registration order: FBS clear, level master, compressor, contact,
			// unit, DIPSW, then mute.
			foreach (IDynamicData objDynamicData in _DynamicDataList)
			{
				objDynamicData.ResetStatusData();
			}
			this.ClearSyncDataBuffer();
		}
		#endregion IDynamicStatusMaster 実装
	}//class DataDynamic
}//namespace
