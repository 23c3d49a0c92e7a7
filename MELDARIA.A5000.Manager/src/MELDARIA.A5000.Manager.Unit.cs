/*
 * Creates one parameter data object for every box type and channel, shares them through static
 * dictionaries, and moves their values to and from DataParam's byte arrays. The static constructor
 * runs once per application domain, before any instance. It builds the objects and indexes them by
 * box type, then by box number, then by data address, and connects their flag events to DataParam.
 * The instance constructor resets the data singletons, initializes every object, registers the
 * address index with DataParam and recalculates the EQ channels. The other methods load and save
 * files, reload presets, and build or apply edit and query messages for each box.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;

using MELDARIA.WPFHelper;

using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Manager
{
	/// <summary>
	/// 本体クラス
	/// </summary>
	public class A5000Unit : IUnitParamEditData
	{
		#region フィールド
		#region dictionary
		/// <summary>現在のdictionary（DataObj指定）</summary>
		private static Dictionary<BoxType, List<IParamData>> _CurrentDataObjCollectionDictionary = new Dictionary<BoxType, List<IParamData>>();

		/// <summary>現在のdictionary SPEQ用</summary>
		private static Dictionary<BoxEntity, SPEQChnlDataObj> _CurrentSPEQChnlDataObjDictionary = new Dictionary<BoxEntity, SPEQChnlDataObj>();

		/// <summary>現在のdictionary FBS用</summary>
		private static Dictionary<BoxEntity, FBSChnlDataObj> _CurrentFBSChnlDataObjDictionary = new Dictionary<BoxEntity, FBSChnlDataObj>();

		/// <summary>現在のdictionary PEQ用</summary>
		private static Dictionary<BoxEntity, PEQChnlDataObj> _CurrentPEQChnlDataObjDictionary = new Dictionary<BoxEntity, PEQChnlDataObj>();


		/// <summary>現在のdictionary（Box指定）</summary>
		private static Dictionary<BOXNO, List<IParamData>> _CurrentDataObjDictionary = new Dictionary<BOXNO, List<IParamData>>();

		/// <summary>現在のdictionary(DataAddressInfo指定)</summary>
		private static Dictionary<DataAddressInfo, List<IParamData>> _dicCurrentDataObj = new Dictionary<DataAddressInfo, List<IParamData>>();
		#endregion dictionary
		#endregion フィールド


		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public A5000Unit()
		{
			try
			{
				// The static dictionaries are already filled here because the static constructor
				// always runs before an instance constructor, so the loop below finds its objects.
				// Initialize comes first so that the singletons are reset before the objects
				// initialize their parameter data.
				this.Initialize();

				// The static constructor added an entry for each element of this same enumeration,
				// so the indexer finds each key as long as the enumeration returns keys that are
				// equal on every call.
				foreach (DataAddressInfo x in DataAddressInfo.DataAddressInfoEnumeration())
				{
					// The MUTE and GATE address lists are the shared box lists themselves. An
					// object reached through more than one address is therefore initialized once
					// for each of those addresses.
					foreach (IParamData obj in _dicCurrentDataObj[x])
					{
						obj.InitializeParamData();
					}
				}



				// This repeats the registration that the static constructor did, now after
				// DataParam.Instance.Initialize() has run inside Initialize.
				DataParam.InitializeDataArray(_dicCurrentDataObj);

				// The EQ channels are recalculated only after their point objects have been
				// initialized above.
				this.InitializeEQChnlObj();
			}
			catch (Exception ex)
			{
				// The exception is logged and then thrown again, so a failed setup still fails the
				// construction.
				LoggingHelper.ErrorLog(ex);

				throw ex;
			}
		}
		#endregion コンストラクタ

		#region 静的コンストラクタ
		/// <summary>
		/// 静的コンストラクタ
		/// </summary>
		static A5000Unit()
		{
			//Initialize : BoxType - List<IParamData>
			_CurrentDataObjCollectionDictionary[BoxType.IN_FILTER] = new List<IParamData>();
			// Each box type gets its empty list before the setup lambdas below run. The lambdas
			// index these entries directly and would throw KeyNotFoundException if the key were
			// missing.
			_CurrentDataObjCollectionDictionary[BoxType.COMP] = new List<IParamData>();
			_CurrentDataObjCollectionDictionary[BoxType.GATE] = new List<IParamData>();
			_CurrentDataObjCollectionDictionary[BoxType.FBS] = new List<IParamData>();
			_CurrentDataObjCollectionDictionary[BoxType.VOLUME] = new List<IParamData>();
			_CurrentDataObjCollectionDictionary[BoxType.OUT_FILTER] = new List<IParamData>();
			_CurrentDataObjCollectionDictionary[BoxType.MASTER_VOLUME] = new List<IParamData>();
			_CurrentDataObjCollectionDictionary[BoxType.MUTE] = new List<IParamData>();
			_CurrentDataObjCollectionDictionary[BoxType.SP_FILTER] = new List<IParamData>();

			//ここからはDataInfoで作成したものをそのままぶち込んでく
			#region A5000Unit ObjCollectionDictionary Add
			#region BoxType Vol

			//Input : ChKindを取って終了・・・のはずだったよ
			Action<ChKind, VRKind> SetUpVolObj = (nChKind, nFaderKind) =>
			{
				// One volume object is made per channel of the given kind. The fader kind tells
				// the input objects (IN_VR) apart from the output objects (RM_VR).
				foreach (int nChNo in DataConst.MaxChannelEnumeration(nChKind))
				{
					BoxEntity entBox = BoxEntity.GetBoxEntity(nChKind, nChNo, BoxType.VOLUME);//VR_F

					_CurrentDataObjCollectionDictionary[BoxType.VOLUME].Add(new VolumeDataObj(entBox, nFaderKind));//IFaderDataObj
				}
			};

			//Input
			SetUpVolObj.Invoke(ChKind.Input, VRKind.IN_VR);
			SetUpVolObj.Invoke(ChKind.Output, VRKind.RM_VR);

			// Master volume is a single object bound to output channel 0.
			_CurrentDataObjCollectionDictionary[BoxType.MASTER_VOLUME].Add(new VolumeDataObj(BoxEntity.GetBoxEntity(ChKind.Output, 0, BoxType.MASTER_VOLUME), VRKind.MASTER_VR));
			#endregion BoxType Vol

			#region BoxType Comp
			// Comp and Gate objects are added in pairs for each mono input channel. Index 0 of the
			// GATE list is therefore the gate of the first channel that this enumeration yields.
			foreach (int nChNo in DataConst.MonoInputIsMonoChannelEnumeration())
			{
				_CurrentDataObjCollectionDictionary[BoxType.COMP].Add(new CompDataObj(BoxEntity.GetBoxEntity(ChKind.Input, nChNo, BoxType.COMP)));//Comp

				//090203 private set; を付けたのでインスタンスを作成してAddする。
				_CurrentDataObjCollectionDictionary[BoxType.GATE].Add(new GateDataObj(BoxEntity.GetBoxEntity(ChKind.Input, nChNo, BoxType.GATE)));//Gate
			}
			#endregion BoxType Comp

			#region BoxType Mute_HPF
			// The single mute object is tied to the first gate object. It needs the loop above to
			// have run over at least one channel, or [0] throws ArgumentOutOfRangeException.
			_CurrentDataObjCollectionDictionary[BoxType.MUTE].Add(
				new MELDARIA.A5000.Data.MuteDataObj(
					BoxEntity.GetBoxEntity(ChKind.Input, 0, BoxType.MUTE), _CurrentDataObjCollectionDictionary[BoxType.GATE][0] as GateDataObj));//Mu＿HPF

			#endregion BoxType Mute_Hpf

			#region BoxType FBS
			// Only the EQ point objects of each channel go into the flat FBS list as parameter
			// data. The channel object itself is stored by its BoxEntity so that
			// GetCurrentEQChnlDataObj and GetCurrentEQDataObjCollection can return it.
			Action SetFBSObj = () =>
			{
				FBSChnlDataObj objFBSChnl;
				foreach (int nChNo in DataConst.MonoInputIsMonoChannelEnumeration())
				{
					objFBSChnl = new FBSChnlDataObj(BoxEntity.GetBoxEntity(ChKind.Input, nChNo, BoxType.FBS));

					foreach (EQPointDataObj dataObj in objFBSChnl.EQPointList)
					{
						_CurrentDataObjCollectionDictionary[BoxType.FBS].Add(dataObj);
					}

					_CurrentFBSChnlDataObjDictionary[BoxEntity.GetBoxEntity(ChKind.Input, nChNo, BoxType.FBS)] = objFBSChnl;
				}
			};

			SetFBSObj();
			#endregion BoxType FBS

			// This follows the same pattern as FBS. Input and output filters both write into the
			// one PEQ channel dictionary, but their points go into separate box-type lists.
			Action<ChKind, BoxType> SetPEQObj = (nChKind, nBoxType) =>
			{
				PEQChnlDataObj objPEQChnl;

				foreach (int nChNo in DataConst.MaxChannelEnumeration(nChKind))
				{
					objPEQChnl = new PEQChnlDataObj(BoxEntity.GetBoxEntity(nChKind, nChNo, nBoxType));

					foreach (EQPointDataObj dataObj in objPEQChnl.EQPointList)
					{
						_CurrentDataObjCollectionDictionary[nBoxType].Add(dataObj);
					}

					_CurrentPEQChnlDataObjDictionary[BoxEntity.GetBoxEntity(nChKind, nChNo, nBoxType)] = objPEQChnl;
				}
			};

			SetPEQObj.Invoke(ChKind.Input, BoxType.IN_FILTER);//input
			SetPEQObj.Invoke(ChKind.Output, BoxType.OUT_FILTER);//output


			#region BoxType SPEQ
			// SPEQ channels are built only for output channels.
			Action<ChKind> SetSPEQObj = (nChKind) =>
			{
				SPEQChnlDataObj objSPEQChnl;

				foreach (int nChNo in DataConst.MaxChannelEnumeration(nChKind))
				{
					objSPEQChnl = new SPEQChnlDataObj(BoxEntity.GetBoxEntity(nChKind, nChNo, BoxType.SP_FILTER));

					foreach (EQPointDataObj dataObj in objSPEQChnl.EQPointList)
					{
						_CurrentDataObjCollectionDictionary[BoxType.SP_FILTER].Add(dataObj);
					}

					_CurrentSPEQChnlDataObjDictionary[BoxEntity.GetBoxEntity(nChKind, nChNo, BoxType.SP_FILTER)] = objSPEQChnl;
				}
			};

			SetSPEQObj.Invoke(ChKind.Output);
			#endregion BoxType SPEQ

			#endregion A5000Unit ObjCollectionDictionary Add

			// CreateCurrentDataObjList(BOXNO) hands back the box-type list itself. Each box number
			// therefore shares one List instance with the box-type index, and changes through one
			// are seen through the other.
			DataConst.BOXNOEnumeration().ToList().ForEach(x =>
				{
					_CurrentDataObjDictionary[x] = new List<IParamData>();
					_CurrentDataObjDictionary[x] = CreateCurrentDataObjList(x);
				});

			// This index must be built after the box-number index, because
			// CreateCurrentDataObjList(DataAddressInfo) reads _CurrentDataObjDictionary.
			DataAddressInfo.DataAddressInfoEnumeration().
				ToList().ForEach(x =>
				{
					_dicCurrentDataObj[x] = new List<IParamData>();
					_dicCurrentDataObj[x] = CreateCurrentDataObjList(x);

					// Only the first object decides whether handlers are attached to the whole
					// list. An empty list makes this indexer throw.
					IParamData paramData = _dicCurrentDataObj[x][0];

					// Objects under BT_IN_VR and BT_RM_VR get no handlers, so their flag changes
					// do not reach DataParam's send master or IsEditing through this path.
					if ((paramData != null) && paramData.BoxNo != BOXNO.BT_IN_VR && paramData.BoxNo != BOXNO.BT_RM_VR)
					{
						_dicCurrentDataObj[x].ForEach(obj =>
						{
							// Handlers are added once per address. An object in a shared MUTE or
							// GATE list that is reached through several addresses has its handler
							// run once for each subscription.
							obj.SendFlagRaised += new EventHandler<NotifySendQueryFlagRaisedEventArgs>(objData_SendFlagRaised);
							obj.QueryFlagLowered += new EventHandler<NotifySendQueryFlagRaisedEventArgs>(objData_QueryFlagLowered);
						});
					}
				});

			// DataParam gets the address index only after every index above is complete.
			DataParam.InitializeDataArray(_dicCurrentDataObj);	//090203 private set にしたのでここに移動
		}
		#endregion 静的コンストラクタ



		#region プロパティ

		/// <summary>
		/// パラメータ編集用インタフェース
		/// </summary>
		public IUnitParamEditData UnitParamEditData
		{
			get { return this; }
		}
		#endregion プロパティ

		#region プライベートメソッド
		private static void objData_SendFlagRaised(object sender, NotifySendQueryFlagRaisedEventArgs e)
		{
			// The send master flag is raised for the whole box of the object that raised the
			// event. A sender that is not IParamData makes `as` yield null here.
			DataParam.Instance.SetSendFlagMaster((sender as IParamData).BoxNo);
			DataParam.Instance.IsEditing = true;	//スナップデータ比較用
		}


		private static void objData_QueryFlagLowered(object sender, NotifySendQueryFlagRaisedEventArgs e)
		{
			DataParam.Instance.IsEditing = true;	//スナップデータ比較用
		}

		#endregion プライベートメソッド


		#region パブリックメソッド
		//090203 前に100でリソース登録がおかしなことになってたのでコンストラクタへ移動
		private void Initialize()
		{
			// This resets the four data singletons in a fixed order. The constructor calls it
			// before any object is initialized.
			DataStatic.Instance.Initialize();
			DataParam.Instance.Initialize();
			DataDynamic.Instance.Initialize();	//090201・・・保存データがなくても0x00でフィリングしておく
			DataLog.Instance.Initialize();
		}

		private void InitializeEQChnlObj()
		{
			// Each of the three channel dictionaries holds its channel objects from the static
			// constructor. Recalc is run on every one of them.
			foreach (EQChnlDataObj objSPEQChnl in _CurrentSPEQChnlDataObjDictionary.Values)
			{
				objSPEQChnl.Recalc();
			}

			foreach (EQChnlDataObj objFBSChnl in _CurrentFBSChnlDataObjDictionary.Values)
			{
				objFBSChnl.Recalc();
			}

			foreach (EQChnlDataObj objPEQChnl in _CurrentPEQChnlDataObjDictionary.Values)
			{
				objPEQChnl.Recalc();
			}
		}


		/// <summary>
		/// ファイルからDataParam一式読込
		/// </summary>
		/// <param name="ms"></param>
		/// <param name="nFileVersion"></param>
		public void FileLoad(Stream ms, uint nFileVersion)
		{
			((DataBase)DataStatic.Instance).FileLoad(ms, nFileVersion);

			((DataBase)DataParam.Instance).FileLoad(ms, nFileVersion);

			//090203 メモリ計算を追加
			foreach (int nMemoryNo in DataConst.MemoryNoEnumeration())
			{
				// Memory counters come from DataParam, after both stores have been read from the
				// stream in the same order that FileSave writes them: static data first, then
				// parameter data.
				DataStatic.Instance.SetCounter(nMemoryNo, DataParam.Instance.CalcCounter(nMemoryNo));
			}
			foreach (int nStaticNo in DataConst.StaticNoEnumeration())
			{
				// Static counters are stored 16 slots after the memory counters. For example,
				// static number 0 is written to counter 16 and static number 3 to counter 19.
				DataStatic.Instance.SetCounter(nStaticNo + 16, DataStatic.Instance.CalcCounter(nStaticNo));
			}
		}


		/// <summary>
		/// ファイルへDataParam一式保存
		/// </summary>
		/// <param name="ms"></param>
		/// <param name="nFileVersion"></param>
		public void FileSave(Stream ms, uint nFileVersion)
		{
			((DataBase)DataStatic.Instance).FileSave(ms, nFileVersion);
			((DataBase)DataParam.Instance).FileSave(ms, nFileVersion);
		}

		/// <summary>
		/// 起動時のリロード　090203対応、Clear削除
		/// </summary>
		/// <param name="nNewPresetNo"></param>
		public void ReloadCurrentData(int nNewPresetNo)
		{
			//90218 追加
			foreach (DataAddressInfo x in DataAddressInfo.DataAddressInfoEnumeration())
			{
				// Memory area 0 is read for each address. The objects read the same stream one
				// after another in list order, and each Read moves the position forward, so the
				// list order must match the byte layout.
				byte[] bPresetData = DataParam.GetDataArray(0, x);
				using (MemoryStream ms = new MemoryStream(bPresetData))
				{
					if (_dicCurrentDataObj.ContainsKey(x))
					{
						foreach (IParamData objData in _dicCurrentDataObj[x])
						{
							objData.Read(ms, A5000Document.GetDocument().FileVersion);
						}
					}
				}
			}

		}

		/// <summary>
		/// すべてのプリセットデータ（パラメータ値）を現在のデータ要素（DataObj）に読込
		/// </summary>
		/// <param name="nMemoryNo"></param>
		/// <param name="nFileVersion"></param>
		public void ReloadPresetDataToDataObj(int nMemoryNo, uint nFileVersion)
		{
			foreach (DataAddressInfo x in DataAddressInfo.DataAddressInfoEnumeration())
			{
				// This works like ReloadCurrentData, but reads the given memory number with the
				// given file version. Addresses with no index entry are passed over.
				byte[] bPresetData = DataParam.GetDataArray(nMemoryNo, x);

				using (MemoryStream ms = new MemoryStream(bPresetData))
				{
					if (_dicCurrentDataObj.ContainsKey(x))
					{
						foreach (IParamData objData in _dicCurrentDataObj[x])
						{
							objData.Read(ms, nFileVersion);
						}
					}
				}
			}
		}

		/// <summary>
		/// ワークエリアのプリセットデータ（パラメータ値）の、dataObjの値でアップデート
		/// </summary>
		/// <param name="nMemoryArea"></param>
		public void WriteCurrentDataObjToWorkAreaDataArray(int nMemoryArea)
		{
			// This is the reverse of the reload methods: the values of the indexed objects are
			// written back into the given memory area.
			DataParam.WriteToDataArray(_dicCurrentDataObj, nMemoryArea);
		}


		/// <summary>
		/// 現在ワーク値のデータ要素（DataObj）を返す。
		/// </summary>
		/// <param name="nBoxType"></param>
		/// <returns></returns>
		public List<IBoxDataObjBase> GetCurrentDataObjCollection(BoxType nBoxType)
		{
			//EQチャンネル
			switch (nBoxType)
			{
			// For EQ box types this returns the channel objects, not the flat point lists that the
			// other types use.
			case BoxType.FBS:
			case BoxType.OUT_FILTER:
			case BoxType.IN_FILTER:
			case BoxType.SP_FILTER:
				return GetCurrentEQDataObjCollection(nBoxType);
			default:
				break;
			}
			//ここから下はPEQ以外

			//Dictionary （あるかないか
			if (_CurrentDataObjCollectionDictionary.ContainsKey(nBoxType))
			{
				// Each parameter object is cast to IBoxDataObjBase, so an object that does not
				// implement it makes this throw InvalidCastException.
				List<IBoxDataObjBase> lstObj = new List<IBoxDataObjBase>();

				IBoxDataObjBase boxDataObj;

				foreach (IParamData objData in _CurrentDataObjCollectionDictionary[nBoxType])
				{
					boxDataObj = (IBoxDataObjBase)objData;
					lstObj.Add(boxDataObj);
				}

				return lstObj;
			}

			// Callers get null for a box type that has no entry.
			return null;
		}

		/// <summary>
		/// 現在のetc_EQ データを返す
		/// </summary>
		/// <param name="nBoxType"></param>
		/// <returns></returns>
		private List<IBoxDataObjBase> GetCurrentEQDataObjCollection(BoxType nBoxType)
		{
			// Stays null for any box type that is not an EQ type.
			List<IBoxDataObjBase> lstObj = null;
			
			//EQならあるだろうが
			switch (nBoxType)
			{
			case BoxType.FBS:
			case BoxType.OUT_FILTER:
			case BoxType.IN_FILTER:
			case BoxType.SP_FILTER:

				lstObj = new List<IBoxDataObjBase>();

				switch (nBoxType)
				{
				case BoxType.IN_FILTER:
				case BoxType.OUT_FILTER:
					//SPGはいらんかった　Ｑとレベルのリストが一つになる
					foreach (IBoxDataObjBase objPEQChnl in _CurrentPEQChnlDataObjDictionary.Values)
					{
						lstObj.Add(objPEQChnl);
					}
					break;
				case BoxType.FBS:
					foreach (IBoxDataObjBase objFBSChnl in _CurrentFBSChnlDataObjDictionary.Values)
					{
						lstObj.Add(objFBSChnl);
					}
					break;
				case BoxType.SP_FILTER:
					foreach (IBoxDataObjBase objSPEQChnl in _CurrentSPEQChnlDataObjDictionary.Values)
					{
						lstObj.Add(objSPEQChnl);
					}
					break;
				default:
					break;
				}
				break;
			default:
				break;
			}

			return lstObj;
		}



		/// <summary>
		/// 現在EQチャンネルのデータを返す
		/// </summary>
		/// <param name="entBox"></param>
		/// <returns></returns>
		public EQChnlDataObj GetCurrentEQChnlDataObj(BoxEntity entBox)
		{
			// The dictionaries are searched in the order SPEQ, FBS, PEQ, and the first one holding
			// the key wins. Null means the entity is in none of them.
			if (_CurrentSPEQChnlDataObjDictionary.ContainsKey(entBox))
			{
				return _CurrentSPEQChnlDataObjDictionary[entBox];
			}
			else if (_CurrentFBSChnlDataObjDictionary.ContainsKey(entBox))
			{
				return _CurrentFBSChnlDataObjDictionary[entBox];
			}
			else if (_CurrentPEQChnlDataObjDictionary.ContainsKey(entBox))
			{
				return _CurrentPEQChnlDataObjDictionary[entBox];
			}

			return null;
		}

		public IBoxDataObjBase GetBoxDataObj(BoxEntity entBox)
		{
			// This is a linear search over the box type's collection, using IsSameBoxParam rather
			// than reference equality. The first match is returned.
			List<IBoxDataObjBase> lstObj = this.GetCurrentDataObjCollection(entBox.BoxType);

			foreach (IBoxDataObjBase parentObj in lstObj)
			{
				if (parentObj.BoxEntity.IsSameBoxParam(entBox))
				{
					return parentObj;
				}
			}

			return null;
		}

		/// <summary>
		/// 現在のデータ（データオブジェクト）をdictionaryで返す
		/// </summary>
		/// <param name="nBoxNo"></param>
		/// <returns></returns>
		public static List<IParamData> GetCurrentDataObjList(BOXNO nBoxNo)
		{
			// Returns the stored list itself, shared with the box-type index, not a copy.
			if (_CurrentDataObjDictionary.ContainsKey(nBoxNo))
			{
				return _CurrentDataObjDictionary[nBoxNo];
			}

			return null;
		}

		private static List<IParamData> CreateCurrentDataObjList(BOXNO nBoxNo)
		{
			List<IParamData> lstParamDataObj = new List<IParamData>();

			//BoxTypeごとに対象データを抽出
			BoxType nCurrentBoxType = DataConst.GetRelatedBoxType(nBoxNo);

			switch (nCurrentBoxType)//BoxType
			{
			case BoxType.IN_FILTER:
			case BoxType.COMP:
			case BoxType.GATE:
			case BoxType.FBS:
			case BoxType.MUTE:
			case BoxType.VOLUME:
			case BoxType.OUT_FILTER:
			case BoxType.SP_FILTER:
			case BoxType.MASTER_VOLUME:
				if (_CurrentDataObjCollectionDictionary.ContainsKey(nCurrentBoxType))
				{
					return _CurrentDataObjCollectionDictionary[nCurrentBoxType];
				}
				break;
			}

			return lstParamDataObj;
		}


		private static List<IParamData> CreateCurrentDataObjList(DataAddressInfo daInfo)
		{
			List<IParamData> lstParamDataObj = new List<IParamData>();

			// MUTE and GATE return the whole box list, shared by reference. FILTER, COMP, FBS and
			// VOLUME get a new list filtered by channel area and box number, kept in box order.
			// Any other parameter gets an empty list.
			switch (daInfo.PARAMETER)
			{
			case PARAMETER.MUTE:
			case PARAMETER.GATE:
				//ボックス一つ分
				return _CurrentDataObjDictionary[daInfo.BOXNO];
			case PARAMETER.FILTER:
			case PARAMETER.COMP:
			case PARAMETER.FBS:
			case PARAMETER.VOLUME:
				foreach (IParamData objParam in _CurrentDataObjDictionary[daInfo.BOXNO])
				{
					if (objParam.ChArea == daInfo.CHAREA && objParam.BoxNo == daInfo.BOXNO)
					{
						lstParamDataObj.Add(objParam);
					}
				}
				break;
			}

			return lstParamDataObj;
		}
		#endregion

		#region 編集データ作成・適用

		#region Dynamic編集データ作成・適用

		#region public
		/// <summary>
		/// パラメータ編集UDPデータ作成（フラグあるものすべて）
		/// </summary>
		/// <param name="ms"></param>
		/// <param name="nBoxNo"></param>
		/// <returns></returns>
		public bool CreateSendEditData(MemoryStream ms, BOXNO nBoxNo)
		{
			// The writer is not disposed, so ms stays open for DataParam to append its part after
			// the object records.
			BinaryWriter bw = new BinaryWriter(ms);

			//送信部分が収まっているかチェック
			var param_len = GetUpdateEditParamLength(nBoxNo);
			// Each flagged object is assumed to write param_len bytes. For example, capacity 64 at
			// position 40 leaves 24; with param_len 8, three objects fit and a fourth returns
			// false. Records written before that point remain in ms.
			var capacity = ms.Capacity - ms.Position;

			var errorFlag = false;

			var lstObj = GetCurrentDataObjList(nBoxNo);

			// Send flags are left unchanged here, unlike the query path, which lowers each flag
			// after writing.
			foreach (IParamData obj in lstObj.Where(obj => obj.SendFlag))
			{
				if (param_len > capacity)
				{
					// これから書き込むサイズ分足りていない
					errorFlag = true;
					break;
				}

				obj.CreateSendEditData(bw);
				capacity -= param_len;
			}

			if (errorFlag)
			{
				// When the capacity check fails, DataParam's part is not appended.
				return false;
			}
			//データアラート信号は省略する

			DataParam.Instance.CreateSendEditData(ms, nBoxNo);


			//datadynamicは省略

			return true;
		}

		/// <summary>
		/// 編集データを適用
		/// </summary>
		/// <param name="nBoxNo"></param>
		/// <param name="lstData"></param>
		public void ApplyEditData(BOXNO nBoxNo, List<byte[]> lstData)
		{

			// DataParam.ApplyEditData runs even when lstData is null. Only the per-object
			// application is skipped.
			if (lstData != null)
			{
				List<IParamData> lstObj = GetCurrentDataObjList(nBoxNo);

				if (lstObj != null)
				{
					foreach (byte[] aryData in lstData)
					{
						// The records are [ChArea, ChNo, OffSet]. Filter boxes insert a box marker
						// before OffSet. Records shorter than 3 bytes are logged and skipped.
						if (aryData.Length >= 3) // データ長が異常でないか
						{
							switch (nBoxNo)
							{
							case BOXNO.BT_IN_FILTER:	//Sir_HPF
							case BOXNO.BT_OUT_FILTER:	//GateMute
							case BOXNO.BT_SP_FILTER:	//SPGFreq
								if (aryData.Length < 4)
								{
									//プログラム側の編集パラメータと送られてきたパラメータが適合しているか
									continue;
								}
								// The marker is 2 for BT_SP_FILTER and 1 for the input and output
								// filters. For example, record {0, 5, 2, 7} on BT_SP_FILTER
								// matches area 0, channel 5, offset 7.
								Byte aryBoxNo = Convert.ToByte(nBoxNo == BOXNO.BT_SP_FILTER ? 2 : 1);

								// Every matching object receives the record, not only the first
								// one.
								foreach (IParamData paramData in lstObj)
								{
									if ((byte)(paramData.ChArea) == aryData[0]
										&& paramData.ChNo == aryData[1]
										&& aryBoxNo == aryData[2]
										&& paramData.OffSet == aryData[3]
										)
									{
										paramData.ApplyEditData(aryData);
									}
								}

								break;
							default:

								foreach (IParamData paramData in lstObj)
								{
									if ((byte)(paramData.ChArea) == aryData[0]
										&& paramData.ChNo == aryData[1]
										&& paramData.OffSet == aryData[2])
									{
										paramData.ApplyEditData(aryData);
									}
								}
								break;
							}
						}
						else
						{
							Console.WriteLine("データ長異常　ApplyEditData  BOXNO={0},  aryData.Length = {1}", nBoxNo, aryData.Length);
						}
					}

					if (nBoxNo == BOXNO.BT_FBS)
					{
						// For FBS, WPF is asked to evaluate CanExecute again on its commands.
						CommandManager.InvalidateRequerySuggested();	//必要なんかな？
					}
				}
			}



			//データアラート部分は省略

			DataParam.Instance.ApplyEditData(nBoxNo, lstData);//dataParamのデータ作成を優先する

			//dataDynamicは省略
		}


		#endregion


		#region private：query
		/// <summary>
		/// パラメータ編集QRYデータ作成（フラグあるものすべて）
		/// </summary>
		/// <param name="ms"></param>
		/// <param name="nBoxNo"></param>
		/// <returns></returns>
		public bool CreateQueryEditData(MemoryStream ms, BOXNO nBoxNo)
		{
			BinaryWriter bw = new BinaryWriter(ms);
			//送信部分が収まっているかチェック
			var param_len = GetQueryEditParamLength(nBoxNo);
			var capacity = ms.Capacity - ms.Position;
			var errorFlag = false;

			var lstObj = GetCurrentDataObjList(nBoxNo);

			// Each query flag is cleared right after its record is written. If the capacity check
			// stops the loop, the objects already written have lowered flags and the rest keep
			// theirs.
			foreach (IParamData obj in lstObj.Where(obj => obj.QueryFlag))
			{
				if (param_len > capacity)
				{
					// これから書き込むサイズ分足りていない
					errorFlag = true;
					break;
				}

				obj.CreateQueryEditData(bw);

				//サイズ減らしてフラグ下げる
				obj.QueryFlag = false;
				capacity -= param_len;
			}

			if (errorFlag)
			{
				return false;
			}

			DataParam.Instance.CreateQueryEditData(ms, nBoxNo);
			//dataDynamicは例により略
			return true;
		}

		/// <summary>
		/// QRYフラグを立てる
		/// </summary>
		/// <param name="nBoxNo"></param>
		/// <param name="lstData"></param>
		public void SetQueryFlag(BOXNO nBoxNo, List<byte[]> lstData)
		{
			List<IParamData> lstObj = GetCurrentDataObjList(nBoxNo);

			// Each record needs at least 3 bytes: area, channel, offset. Only the first matching
			// object is flagged per record.
			foreach (var queryParam in lstData)
			{
				foreach (var x in lstObj)
				{
					if ((byte)x.ChArea == queryParam[0]
						&& x.ChNo == queryParam[1]
						&& x.OffSet == queryParam[2])

					{
						x.QueryFlag = true;


						Action<BOXNO, List<byte[]>> setQueryFlag = DataParam.Instance.SetQueryFlag;	//なんでや？
						// For each matched record, DataParam.SetQueryFlag is queued on the current
						// thread's dispatcher with the whole list, so it runs later.
						// SetQueryRawFlag below runs at once.
						System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
							setQueryFlag,
							System.Windows.Threading.DispatcherPriority.Normal,
							nBoxNo,
							lstData
						);
						break;
					}
				}
			}

			DataParam.Instance.SetQueryRawFlag(nBoxNo);
		}

		#endregion private：query

		#region set all flag
		/// <summary>
		/// グループ/CUEエディット時、ボックス内のDataObjのRawDataMasterQueryを立てる
		/// </summary>
		/// <param name="boxNo"></param>
		public void SetAllQueryFlag(BOXNO boxNo)
		{
			// Every object in the box is marked, whatever its channel or offset.
			List<IParamData> lstObj = GetCurrentDataObjList(boxNo);

			foreach (IParamData obj in lstObj)
			{
				// This sets QueryRawFlag on the objects and then calls SetQueryRawFlag on
				// DataParam.
				obj.QueryRawFlag = true;
			}

			DataParam.Instance.SetQueryRawFlag(boxNo);
		}

		/// <summary>
		/// 自機編集時、ボックス内のDataObjのRawDataMasterSendを立てる（「内容」は自機）
		/// </summary>
		/// <param name="boxNo"></param>
		public void SetAllSendFlag(BOXNO boxNo)
		{
			// The raw send flag is raised on every object in the box, and then at box level on
			// DataParam.
			List<IParamData> lstObj = GetCurrentDataObjList(boxNo);

			foreach (IParamData obj in lstObj)
			{
				obj.SendRawFlag = true;
			}

			DataParam.Instance.SetSendRawFlag(boxNo);
		}

		#endregion set all flag
		/// <summary>
		/// 編集データ長の取得（QRY）
		/// </summary>
		/// <param name="nBoxNo"></param>
		/// <returns></returns>
		public static int GetQueryEditParamLength(BOXNO nBoxNo)
		{
			// The true argument selects the query length. This is the per-object size that
			// CreateQueryEditData checks against the remaining stream capacity.
			return DataConst.GetEditParamLength(nBoxNo, true);
		}

		//090209
		/// <summary>
		/// 編集データ長の取得（Send）
		/// </summary>
		/// <param name="nBoxNo"></param>
		/// <returns></returns>
		public static int GetUpdateEditParamLength(BOXNO nBoxNo)
		{
			// The false argument selects the update length used by the capacity check in
			// CreateSendEditData.
			return DataConst.GetEditParamLength(nBoxNo, false);
		}

		#endregion Dynamic編集データ作成・適用
		#endregion 編集データ作成・適用
	}
}
