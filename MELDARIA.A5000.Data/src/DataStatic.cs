/*
 * Keeps one process-wide copy of the unit's editable settings: a unit config object, a name object
 * per channel and a preset object per memory number, all mirrored into a single 1024-byte buffer.
 * Each setter pastes new values into the live object, raises a send flag for that setting group
 * and fires StaticDataModified. It then serializes every object back into the buffer and stamps
 * area 17 with the current UTC file time. Received buffers come in through SetStaticData, and file
 * load and save move the raw buffer. Most state is static and is reached through the singleton
 * Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
	public class DataStatic : DataBase, IStaticEditData, IStaticChannelName, IStaticPresetInfo, IStaticTimeStamp
	{
		#region Fields

		/// <summary>
		/// Memory number currently selected; SetCurrentMemoryNo keeps it within 1 to 16, and the
		/// constructor sets it to 1.
		/// </summary>
		private static int _nCurrentMemoryNo = -1;
		/// <summary>
		/// Timestamps and counters are indexed AREA - 1, so area 17 uses slot 16 and any area above
		/// 17 falls outside both arrays.
		/// </summary>
		private static long[] _lstTimestamp = new long[17];
		private static uint[] _lstCounter = new uint[17];

		/// <summary>
		/// Objects that Initialize resets, in the order the constructor added them.
		/// </summary>
		private static List<IStaticData> _StaticDataList = new List<IStaticData>();
		/// <summary>
		/// Raw byte buffers, one per static block; the constructor creates only block 0, 1024 bytes
		/// long, and CalcCounter reads a counter from its bytes 1016 to 1019.
		/// </summary>
		private static List<byte[]> _STATICDataList = new List<byte[]>();

		/// <summary>
		/// Pending send and query flags per setting group; only keys added by the constructor are
		/// ever updated.
		/// </summary>
		private static Dictionary<DataStaticMaster, bool> _SendFlagDictionary = new Dictionary<DataStaticMaster, bool>();
		private static Dictionary<DataStaticMaster, bool> _QueryFlagDictionary = new Dictionary<DataStaticMaster, bool>();

		private static IPSettingDataObj _IPSettingDataObj;
		private UnitConfigDataObj _objUnitConfigData;
		/// <summary>
		/// Name object per channel; the key order here is also the order the channel names take in
		/// the buffer.
		/// </summary>
		private Dictionary<ChannelInfo, NameDataObj> _ChNameObjDictionary = new Dictionary<ChannelInfo, NameDataObj>();
		/// <summary>
		/// Preset object per memory number; its value order fixes where each preset sits in the
		/// buffer.
		/// </summary>
		private Dictionary<int, PresetDataObj> _PresetDataObjDictionary = new Dictionary<int, PresetDataObj>();

		#endregion

		#region Events

		public event EventHandler<NotifyDataStaticUpdatedEventArgs> SendFlagUpdated;

		public event EventHandler<NotifyDataStaticUpdatedEventArgs> QueryFlagUpdated;

		public static event EventHandler<NotifyStoreRequestEventArgs> TimeStampChanged;

		public static event EventHandler<NotifyChangePresetMemoryEventArgs> SendMemoryNo;

		public static event EventHandler StaticDataModified;

		public static event EventHandler MemoryNoChanged;

		#endregion

		#region Event Handlers

		/// <summary>
		/// Any property change on the port object flags ControlPortNo for sending and rewrites the
		/// buffer with a fresh timestamp, so port edits need no setter of their own.
		/// </summary>
		void objPortData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			try
			{
				this.SetSendFlagMaster(DataStaticMaster.ControlPortNo, 0, 0);

				this.NotifyStaticDataModified();
				this.WriteToDataArray(0, true);
			}
			catch (System.Exception ex) { LoggingHelper.ErrorLog(ex); }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Runs once, from the _Instance field initializer.
		/// </summary>
		private DataStatic()
		{
			try
			{
				for (int nNo = 0; nNo < 1; nNo++)
				{
					_STATICDataList.Add(new byte[1024]);
				}

				_IPSettingDataObj = new IPSettingDataObj();

				_nCurrentMemoryNo = 1;

				// The unit config object must exist before GetPortDataObj, which reads its port
				// object.
				_objUnitConfigData = new UnitConfigDataObj();
				_StaticDataList.Add(_objUnitConfigData);

				////////////////////
				// Port
				PortDataObj objPortData = this.GetPortDataObj();
				objPortData.PropertyChanged += objPortData_PropertyChanged;

				// ChName
				ChNameDataObj objChNameData;
				foreach (ChannelInfo chInfo in ChannelInfo.ChannelInfoEnumeration())
				{
					objChNameData = new ChNameDataObj(chInfo);
					_ChNameObjDictionary[chInfo] = objChNameData;
					_StaticDataList.Add(objChNameData);
				}

				// Preset
				foreach (int nMemory in DataConst.MemoryNoEnumeration())
				{
					_PresetDataObjDictionary[nMemory] = new PresetDataObj(nMemory);
					_StaticDataList.Add(_PresetDataObjDictionary[nMemory]);
				}

				////////////////////
				// Send or Query
				for (DataStaticMaster nMasterNo = DataStaticMaster.UnitName; (int)nMasterNo <= 4; nMasterNo++)
				{
					// The loop covers UnitName through PresetInfo (1 to 4); PrimaryReference (5)
					// gets no entry, so setting or resetting its flags does nothing and raises no
					// event.
					_SendFlagDictionary.Add(nMasterNo, false);
					_QueryFlagDictionary.Add(nMasterNo, false);
				}
			}
			catch (System.Exception ex) { LoggingHelper.ErrorLog(ex); }
		}

		#endregion

		#region Static Operation

		/// <summary>
		/// Replaces the buffer with zeros, sets the memory number to 1, zeroes every timestamp and
		/// counter and reinitializes each object. Flags are left as they are, and the buffer is not
		/// refilled from the objects until the next WriteToDataArray.
		/// </summary>
		public void Initialize()
		{
			_STATICDataList.Clear();
			for (int nNo = 0; nNo < 1; nNo++)
			{
				_STATICDataList.Add(new byte[1024]);
			}

			_IPSettingDataObj.InitializeData();

			_nCurrentMemoryNo = 1;
			_lstTimestamp = new long[17];
			_lstCounter = new uint[17];

			foreach (IStaticData objStaticData in _StaticDataList)
			{
				objStaticData.InitializeData();
			}
		}

		/// <summary>
		/// Returns the selection to memory 1 without raising SendMemoryNo; MemoryNoChanged still
		/// fires.
		/// </summary>
		public static void DeleteStatic()
		{
			SetCurrentMemoryNo(1, false);
		}

		private void NotifyStaticDataModified()
		{
			if (StaticDataModified != null)
			{
				StaticDataModified(null, new EventArgs());
			}
		}

		public void SetTimeStampNowValue(int nAREA)
		{
			this.SetTimeStampValue(nAREA, DateTime.UtcNow);
		}

		/// <summary>
		/// Stores the time as a Windows file time (100 ns ticks since 1601 UTC) and passes the area
		/// and that value to TimeStampChanged listeners.
		/// </summary>
		private void SetTimeStampValue(int nAREA, DateTime dtUpdate)
		{
			_lstTimestamp[nAREA - 1] = dtUpdate.ToFileTimeUtc();

			if (TimeStampChanged != null)
			{
				TimeStampChanged(this, new NotifyStoreRequestEventArgs(nAREA, _lstTimestamp[nAREA - 1]));
			}
		}

		private static void NotifyMemoryNoChanged()
		{
			if (MemoryNoChanged != null)
			{
				MemoryNoChanged(null, null);
			}
		}

		/// <summary>
		/// Reads at most one 1024-byte block from the stream into the buffer, then rebuilds the
		/// objects from it. Errors are logged and not rethrown, so callers are not told when a load
		/// fails.
		/// </summary>
		public override void FileLoad(Stream ms, uint nFileVersion)
		{
			try
			{
				using (MemoryStream mldr = new MemoryStream())
				{
					for (int nNo = 0; nNo < 1; nNo++)
					{
						byte[] aryBuff = new byte[1024];
						// Stream.Read may return fewer bytes than asked; only those bytes are
						// copied, and the rest of the buffer keeps its old content.
						int nSize = ms.Read(aryBuff, 0, aryBuff.Length);
						if (nSize <= 0)
						{
							break;
						}
						mldr.Write(aryBuff, 0, nSize);
					}
					byte[] aryData = mldr.ToArray();

					int nRound = 0;
					int nArrayIndex = 0;
					foreach (byte aryValue in aryData)
					{
						_STATICDataList[nRound][nArrayIndex] = aryValue;
						nArrayIndex++;
						// Moves to the next block after every 1024 bytes; with a single read of at
						// most 1024 bytes, the copy stays in block 0.
						if (nArrayIndex >= 1024)
						{
							nArrayIndex = 0;
							nRound++;
						}
					}
				}

				this.ReadFromDataArray(nFileVersion);
			}
			catch (System.Exception ex) { LoggingHelper.ErrorLog(ex); }
		}


		/// <summary>
		/// Writes the buffer as it stands, so it must already reflect the objects through
		/// WriteToDataArray.
		/// </summary>
		public override void FileSave(Stream ms, uint nFileVersion)
		{
			for (int nNo = 0; nNo < 1; nNo++)
			{
				ms.Write(_STATICDataList[nNo], 0, _STATICDataList[nNo].Length);
			}
		}

		/// <summary>
		/// Serializes unit config, then channel names, then presets into the existing buffer;
		/// ReadFromDataArray0 must read in this same order. A MemoryStream over a given array
		/// cannot grow, so writing past 1024 bytes throws.
		/// </summary>
		private void WriteToDataArray0()
		{
			using (MemoryStream ms = new MemoryStream(_STATICDataList[0]))
			{
				_objUnitConfigData.Write(ms);
				foreach (ChannelInfo chInfo in _ChNameObjDictionary.Keys)
				{
					IStaticData objStaticData = _ChNameObjDictionary[chInfo];
					objStaticData.Write(ms);
				}
				foreach (IStaticData objStaticData in _PresetDataObjDictionary.Values)
				{
					objStaticData.Write(ms);
				}
			}
		}


		/// <summary>
		/// Only block 0 is handled; any other number returns before stamping. Block 0 maps to area
		/// 17 + 0 = 17. With bUpdateTimeNow, the area gets the current time and TimeStampChanged
		/// fires; otherwise it is set to 0 with no event.
		/// </summary>
		private void WriteToDataArray(int staticNo, bool bUpdateTimeNow)
		{
			int nNo = staticNo;

			switch (nNo)
			{
				case 0:
					this.WriteToDataArray0();
					break;
				default:
					return;
			}
			if (bUpdateTimeNow)
			{
				this.SetTimeStampNowValue(17 + staticNo);
			}
			else
			{
				this.SetTimeStamp(0, 17 + staticNo);
			}
		}

		/// <summary>
		/// Rebuilds the buffer and sets area 17's timestamp to zero rather than the current time.
		/// </summary>
		public void WriteToDataArray()
		{
			this.WriteToDataArray(0, false);
		}

		private void ReadFromDataArray0(uint nFileVersion)
		{
			using (MemoryStream ms = new MemoryStream(_STATICDataList[0]))
			{
				_objUnitConfigData.Read(ms, nFileVersion);
				foreach (ChannelInfo chInfo in _ChNameObjDictionary.Keys)
				{
					IStaticData objStaticData = _ChNameObjDictionary[chInfo];
					objStaticData.Read(ms, nFileVersion);
				}
				foreach (IStaticData objStaticData in _PresetDataObjDictionary.Values)
				{
					objStaticData.Read(ms, nFileVersion);
				}
			}
		}

		/// <summary>
		/// Only block 0 is decoded; other numbers do nothing.
		/// </summary>
		public void ReadFromDataArray(int staticNo, uint nFileVersion)
		{
			int nNo = staticNo;

			switch (nNo)
			{
				case 0:
					this.ReadFromDataArray0(nFileVersion);
					break;
			}
		}

		public void ReadFromDataArray(uint nFileVersion)
		{
			this.ReadFromDataArray0(nFileVersion);
		}

		#endregion

		#region IP Setting

		public static IPSettingDataObj GetIPSettingDataObj()
		{
			return _IPSettingDataObj;
		}

		public static IPAddress GetUnitIPAddress()
		{
			return _IPSettingDataObj.IPAddress;
		}

		public static uint GetUnitDHCP()
		{
			return _IPSettingDataObj.DHCP;
		}

		/// <summary>
		/// Only raises StaticDataModified; the IP settings are not part of the buffer and set no
		/// send flag.
		/// </summary>
		public static void SetUnitIPAddress(IPAddress ipaTarget, uint unDHCP)
		{
			_IPSettingDataObj.IPAddress = ipaTarget;
			_IPSettingDataObj.DHCP = unDHCP;

			Instance.NotifyStaticDataModified();
		}

		#endregion

		#region Static Data

		/// <summary>
		/// Either argument may be null and is then skipped, and channels not held here are ignored.
		/// Each pasted channel raises its own ChannelName flag with its target number. The buffer
		/// is rewritten once at the end, even when both arguments are null.
		/// </summary>
		public void SetNameData(NameDataObj objUnitName, Dictionary<ChannelInfo, NameDataObj> dicChNameData)
		{
			if (objUnitName != null)
			{
				_objUnitConfigData.UnitNameObj.PasteAllParameters(objUnitName);
				this.SetSendFlagMaster(DataStaticMaster.UnitName, 0, 0);
			}

			if (dicChNameData != null)
			{
				foreach (ChannelInfo nChannelInfo in dicChNameData.Keys)
				{
					if (_ChNameObjDictionary.ContainsKey(nChannelInfo) == true)
					{
						_ChNameObjDictionary[nChannelInfo].PasteAllParameters(dicChNameData[nChannelInfo]);
						int nTarget = ChannelInfo.GetTARGET(nChannelInfo);
						this.SetSendFlagMaster(DataStaticMaster.ChannelName, (byte)nTarget, 0);
					}
				}
			}

			this.NotifyStaticDataModified();
			this.WriteToDataArray(0, true);
		}

		/// <summary>
		/// Works like SetNameData: each known memory number raises a PresetInfo flag with that
		/// number, and one buffer rewrite follows.
		/// </summary>
		public void SetPresetData(Dictionary<int, PresetDataObj> dicPresetData, PrimaryPresetReferenceDataObj objPrimaryData)
		{
			if (dicPresetData != null)
			{
				foreach (int nMemoryNo in dicPresetData.Keys)
				{
					if (_PresetDataObjDictionary.ContainsKey(nMemoryNo) == true)
					{
						_PresetDataObjDictionary[nMemoryNo].PasteAllParameters(dicPresetData[nMemoryNo]);
						this.SetSendFlagMaster(DataStaticMaster.PresetInfo, (byte)nMemoryNo, 0);
					}
				}
			}

			if (objPrimaryData != null)
			{
				_objUnitConfigData.PrimaryPresetDataObj.PasteAllParameters(objPrimaryData);
				this.SetSendFlagMaster(DataStaticMaster.PrimaryReference, 0, 0);
			}

			this.NotifyStaticDataModified();
			this.WriteToDataArray(0, true);
		}

		/// <summary>
		/// Without bClone, the live object comes back; changing it directly sets no send flag and
		/// leaves the buffer as it was.
		/// </summary>
		public NameDataObj GetUnitNameObj(bool bClone)
		{
			if (bClone == true)
			{
				return _objUnitConfigData.UnitNameObj.Clone() as NameDataObj;
			}
			else
			{
				return _objUnitConfigData.UnitNameObj;
			}
		}

		public void SetUnitNameObj(NameDataObj objData)
		{
			if (objData != null)
			{
				_objUnitConfigData.UnitNameObj.PasteAllParameters(objData);
				this.SetSendFlagMaster(DataStaticMaster.UnitName, 0, 0);

				this.NotifyStaticDataModified();
				this.WriteToDataArray(0, true);
			}
		}

		public PortDataObj GetPortDataObj()
		{
			return _objUnitConfigData.PortObj;
		}

		public PrimaryPresetReferenceDataObj GetPrimaryPresetDataObjClone()
		{
			return _objUnitConfigData.PrimaryPresetDataObj.Clone() as PrimaryPresetReferenceDataObj;
		}

		public void SetPrimaryPresetDataObj(PrimaryPresetReferenceDataObj objData)
		{
			_objUnitConfigData.PrimaryPresetDataObj.PasteAllParameters(objData);
			this.SetSendFlagMaster(DataStaticMaster.PrimaryReference, 0, 0);

			this.NotifyStaticDataModified();
			this.WriteToDataArray(0, true);
		}

		public NameDataObj GetChNameObj(ChannelInfo nInfo, bool bClone)
		{
			if (_ChNameObjDictionary.ContainsKey(nInfo) == true)
			{
				if (bClone == true)
				{
					return _ChNameObjDictionary[nInfo].Clone() as NameDataObj;
				}
				else
				{
					return _ChNameObjDictionary[nInfo];
				}
			}

			return null;
		}

		public void SetChNameObj(ChannelInfo nInfo, NameDataObj objData)
		{
			if (objData != null)
			{
				if (_ChNameObjDictionary.ContainsKey(nInfo))
				{
					_ChNameObjDictionary[nInfo].PasteAllParameters(objData);
					int nTarget = ChannelInfo.GetTARGET(nInfo);
					this.SetSendFlagMaster(DataStaticMaster.ChannelName, (byte)nTarget, 0);

					this.NotifyStaticDataModified();
					this.WriteToDataArray(0, true);
				}
			}
		}

		/// <summary>
		/// Only targets below 5 are looked up, and 5 or more returns null; GetAllChannelName asks
		/// for targets 0 to 4.
		/// </summary>
		private NameDataObj GetChannelNameDataObj(int TARGET)
		{
			if (TARGET < 5)
			{
				ChannelInfo nTarget = ChannelInfo.GetChannelInfo(TARGET);
				if (_ChNameObjDictionary.ContainsKey(nTarget))
				{
					return _ChNameObjDictionary[nTarget];
				}
			}

			return null;
		}

		public PresetDataObj GetPresetDataObj(int nMemoryNo, bool bClone)
		{
			if (_PresetDataObjDictionary.ContainsKey(nMemoryNo) == true)
			{
				if (bClone == true)
				{
					return _PresetDataObjDictionary[nMemoryNo].Clone() as PresetDataObj;
				}
				else
				{
					return _PresetDataObjDictionary[nMemoryNo];
				}
			}

			return null;
		}

		public void SetPresetDataObj(PresetDataObj objData)
		{
			if (objData != null)
			{
				if (_PresetDataObjDictionary.ContainsKey(objData.MemoryNo))
				{
					_PresetDataObjDictionary[objData.MemoryNo].PasteAllParameters(objData);
					this.SetSendFlagMaster(DataStaticMaster.PresetInfo, (byte)objData.MemoryNo, 0);

					this.NotifyStaticDataModified();
					this.WriteToDataArray(0, true);
				}
			}
		}

		/// <summary>
		/// Numbers outside 1 to 16 are ignored with no event. SendMemoryNo fires only when bSend is
		/// true; MemoryNoChanged fires for every accepted number, even one equal to the current
		/// number.
		/// </summary>
		public static void SetCurrentMemoryNo(int nNewMemoryNo, bool bSend)
		{
			if (nNewMemoryNo >= 1 && nNewMemoryNo <= 16)
			{
				_nCurrentMemoryNo = nNewMemoryNo;

				if (bSend == true)
				{
					if (SendMemoryNo != null)
					{
						SendMemoryNo(null, new NotifyChangePresetMemoryEventArgs(_nCurrentMemoryNo));
					}
				}

				NotifyMemoryNoChanged();
			}
		}

		public void SetChannelName(List<byte[]> lstData)
		{
			foreach (byte[] aryData in lstData)
			{
				this.SetChannelNameArray(aryData);
			}
		}

		public List<byte[]> GetChannelName(int TARGET)
		{
			NameDataObj objData = this.GetChannelNameDataObj(TARGET);

			if (objData != null)
			{
				return objData.CreateSendEditData(TARGET);
			}
			return null;
		}

		/// <summary>
		/// Always returns five entries, one per target 0 to 4; an entry is null when that target
		/// has no name object.
		/// </summary>
		public List<byte[]> GetAllChannelName()
		{
			List<byte[]> lstAllData = new List<byte[]>();
			for (int nTarget = 0; nTarget < 5; nTarget++)
			{
				lstAllData.Add(this.GetChannelNameArray(nTarget));
			}
			return lstAllData;
		}

		/// <summary>
		/// Expects byte 0 to be the target and bytes 1 to 20 the name, so arrays shorter than 21
		/// bytes throw. Only the object changes: no send flag, no event and no buffer rewrite.
		/// </summary>
		private void SetChannelNameArray(byte[] aryData)
		{
			byte[] aryName = new byte[20];
			int nTarget = aryData[0];

			for (int nIndex = 0; nIndex < aryName.Length; nIndex++)
			{
				aryName[nIndex] = aryData[nIndex + 1];
			}

			NameDataObj objData = this.GetChannelNameDataObj(nTarget);
			if (objData != null)
			{
				objData.ApplyEditData(aryName);
			}
		}

		private byte[] GetChannelNameArray(int TARGET)
		{
			NameDataObj objData = this.GetChannelNameDataObj(TARGET);

			if (objData != null)
			{
				return objData.CreateSendEditDataArray();
			}
			return null;
		}

		/// <summary>
		/// Byte 0 of each array picks the memory number, and the whole array, that byte included,
		/// goes to the preset object. Unknown numbers are skipped, and no flag, event or buffer
		/// rewrite follows.
		/// </summary>
		public void SetPresetInfo(List<byte[]> lstData)
		{
			foreach (byte[] aryData in lstData)
			{
				int nMemoryNo = aryData[0];
				if (_PresetDataObjDictionary.ContainsKey(nMemoryNo))
				{
					_PresetDataObjDictionary[nMemoryNo].ApplyEditDataArray(aryData);
				}
			}
		}

		public List<byte[]> GetPresetInfo(int PRESETNO)
		{
			if (_PresetDataObjDictionary.ContainsKey(PRESETNO))
			{
				return _PresetDataObjDictionary[PRESETNO].CreateSendEditData(PRESETNO);
			}

			return null;
		}
		public List<byte[]> GetAllPresetInfo()
		{
			List<byte[]> lstAllData = new List<byte[]>();
			foreach (int nMemory in DataConst.MemoryNoEnumeration())
			{
				if (_PresetDataObjDictionary.ContainsKey(nMemory))
				{
					lstAllData.Add(_PresetDataObjDictionary[nMemory].CreateSendEditDataArray(nMemory));
				}
			}
			return lstAllData;
		}

		public void SetTimeStamp(long data, int AREA)
		{
			_lstTimestamp[AREA - 1] = data;
		}

		public long GetTimeStamp(int AREA)
		{
			return _lstTimestamp[AREA - 1];
		}

		/// <summary>
		/// Writes the same value into all 17 timestamp slots; counters are untouched.
		/// </summary>
		public void SetAllTimeStamp(long data)
		{
			for (int nIndex = 0; nIndex < _lstTimestamp.Length; nIndex++)
			{
				_lstTimestamp[nIndex] = data;
			}
		}

		public uint GetCounter(int AREA)
		{
			return _lstCounter[AREA - 1];
		}

		public void SetCounter(int AREA, uint counter)
		{
			_lstCounter[AREA - 1] = counter;
		}

		/// <summary>
		/// AREA 17 selects block 0. The copy takes as many bytes as both the buffer and the input
		/// allow; for example, a 1012-byte input overwrites bytes 0 to 1011 and keeps the stored
		/// counter bytes. The counter is then refreshed from the buffer, and for areas 17 to 24 the
		/// objects are rebuilt from it; the timestamp is not touched.
		/// </summary>
		public void SetStaticData(byte[] aryData, int AREA)
		{
			int staticNo = AREA - 17;

			int nSize = _STATICDataList[staticNo].Length;
			if (nSize > aryData.Length)
			{
				nSize = aryData.Length;
			}

			for (int nIndex = 0; nIndex < nSize; nIndex++)
			{
				_STATICDataList[staticNo][nIndex] = aryData[nIndex];
			}

			this.SetCounter(AREA, this.CalcCounter(AREA - 16));

			if (AREA >= 17 && AREA <= 24)
			{
				Instance.ReadFromDataArray(AREA - 17, DataConst.FileVersion);
			}
		}

		/// <summary>
		/// Returns a copy of the block minus its last 12 bytes: 1024 - 12 = 1012 bytes, which
		/// leaves out the counter at offset 1016.
		/// </summary>
		public byte[] GetStaticData(int AREA)
		{
			int staticNo = AREA - 17;
			byte[] aryStaticData = new byte[_STATICDataList[staticNo].Length - 12];
			Array.Copy(_STATICDataList[staticNo], aryStaticData, aryStaticData.Length);
			return aryStaticData;
		}

		/// <summary>
		/// Unlike the 0-based block numbers elsewhere, staticNo here is 1-based, so 1 reads block
		/// 0. The counter is the four bytes at offset 1016, in machine byte order.
		/// </summary>
		public uint CalcCounter(int staticNo)
		{
			return BitConverter.ToUInt32(_STATICDataList[staticNo - 1], 1016);
		}

		#endregion

		#region Communication

		/// <summary>
		/// Marks the group pending and tells SendFlagUpdated listeners which group changed, with
		/// the channel target or memory number in nParam1. Groups without a key do nothing and
		/// raise no event.
		/// </summary>
		private void SetSendFlagMaster(DataStaticMaster nMaster, byte nParam1, byte nParam2)
		{
			if (_SendFlagDictionary.ContainsKey(nMaster))
			{
				_SendFlagDictionary[nMaster] = true;
				if (SendFlagUpdated != null)
				{
					SendFlagUpdated(null, new NotifyDataStaticUpdatedEventArgs(nMaster, nParam1, nParam2));
				}
			}
		}

		public void ResetSendFlagMaster(DataStaticMaster nMaster)
		{
			if (_SendFlagDictionary.ContainsKey(nMaster))
			{
				_SendFlagDictionary[nMaster] = false;
			}
		}

		/// <summary>
		/// Same pattern as SetSendFlagMaster, but for the query flags and QueryFlagUpdated.
		/// </summary>
		public void SetQueryFlagMaster(DataStaticMaster nMaster, byte nParam1, byte nParam2)
		{
			if (_QueryFlagDictionary.ContainsKey(nMaster))
			{
				_QueryFlagDictionary[nMaster] = true;
				if (QueryFlagUpdated != null)
				{
					QueryFlagUpdated(null, new NotifyDataStaticUpdatedEventArgs(nMaster, nParam1, nParam2));
				}
			}
		}

		public void ResetQueryFlagMaster(DataStaticMaster nMaster)
		{
			if (_QueryFlagDictionary.ContainsKey(nMaster))
			{
				_QueryFlagDictionary[nMaster] = false;
			}
		}

		#endregion

		#region Static Properties

		/// <summary>
		/// C# runs static initializers in textual order, so the static fields above must stay
		/// declared before this one or they would still be null when the constructor runs.
		/// </summary>
		private static readonly DataStatic _Instance = new DataStatic();
		public static DataStatic Instance
		{
			get
			{
				return _Instance;
			}
		}

		/// <summary>
		/// Exposes the config object itself, not a copy.
		/// </summary>
		public static IStaticUNITBASE UnitBaseData
		{
			get { return DataStatic.Instance._objUnitConfigData; }
		}

		/// <summary>
		/// This and the next two properties hand back the singleton, each seen through a different
		/// interface.
		/// </summary>
		public static IStaticChannelName ChannelNameData
		{
			get { return DataStatic.Instance; }
		}

		public static IStaticPresetInfo PresetInfoData
		{
			get { return DataStatic.Instance; }
		}

		public static IStaticTimeStamp TimeStampData
		{
			get { return DataStatic.Instance; }
		}

		public static int CurrentMemoryNo
		{
			get { return _nCurrentMemoryNo; }
		}

		#endregion
	}
}
