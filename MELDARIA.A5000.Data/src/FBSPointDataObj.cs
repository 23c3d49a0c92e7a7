/*
 * Holds one FBS filter point's parameters, adding a packed mode byte to the inherited EQ point
 * fields. Read and Write move the fields in a fixed order to and from a stream. CreateSendEditData
 * builds a send record and ApplyEditData parses one, with ParamDataParser handling the big-endian
 * frequency and gain. Edits through IsGuard, IsDynamicModeOn or PasteEQPointData set SendFlag,
 * CreateSendEditData clears it, and ApplyEditData clears QueryFlag. Changes are announced through
 * the inherited property-changed notification.
 */
using System;
using System.IO;
using MELDARIA.WPFHelper;


namespace MELDARIA.A5000.Data
{
	[Serializable()]
	public class FBSPointDataObj : EQPointDataObj
	{
		#region FBSPointDataObj メンバ変数

		/// <summary>ガード&動作モード</summary>
		protected byte _MODE_GUARD;
		
		#endregion FBSPointDataObj メンバ変数


		#region FBSPointDataObj コンストラクタ
		public FBSPointDataObj(BoxEntity entBox, int nOrder) :
			base(entBox, nOrder)
		{
			try
			{
				// Listening to its own event lets HasParameterFBSFilterPoint be announced again
				// whenever Freq, Gain or QIndex is raised.
				this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(FBSPointDataObj_PropertyChanged);
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				// The error is logged and then rethrown, so construction still fails.
				throw;
			}


		}
		#endregion FBSPointDataObj コンストラクタ

		#region FBSPointDataObj プロパティ
		/// <summary>Dataのバイト数</summary>
		public override int DataSize
		{
			get { return DataConst.CDSP_FBS; }
		}

		/// <summary>ガード機能On/Off</summary>
		public Boolean IsGuard
		{
			get
			{
				// Bit 7 holds the guard flag, and shifting a byte right by 7 leaves only 0 or 1.
				return Convert.ToBoolean(_MODE_GUARD >> 7);
			}

			set
			{
				// Without edit permission the assignment is ignored silently, with no notification
				// and no send mark.
				if (!IsEnableEdit) return;

				byte byMode = Convert.ToByte(value);
				// The guard goes to bit 7 and the current dynamic mode goes to the low bits as 0
				// or 1, so guard on with dynamic on gives 0x80 | 0x01 = 0x81.
				byte by1 = (byte)(byMode << 7);
				byte by2 = (byte)(Convert.ToByte(this.IsDynamicModeOn) & 0x7F);
				byte byModeValue = (byte)(by1 | by2);
				_MODE_GUARD = Convert.ToByte(byModeValue);
				base.OnNotifyPropertyChanged("IsGuard");
				// Marks the point for sending, and CreateSendEditData resets the mark.
				this.SendFlag = true;
			}
		}

		/// <summary>動作モード</summary>
		public Boolean IsDynamicModeOn
		{
			get
			{
				// Any set bit among the low seven counts as on, though the setters write only bit
				// 0.
				return Convert.ToBoolean(_MODE_GUARD & 0x7F);
			}

			set
			{
				if (!IsEnableEdit) return;

				// Rebuilds the byte from the current guard bit, so setting the mode keeps the
				// guard.
				byte byGuard = Convert.ToByte(this.IsGuard);
				byte by1 = (byte)(byGuard << 7);
				byte by2 = (byte)(Convert.ToByte(value) & 0x7F);
				byte byModeValue = (byte)(by1 | by2);
				_MODE_GUARD = Convert.ToByte(byModeValue);
				base.OnNotifyPropertyChanged("IsDynamicModeOn");
				this.SendFlag = true;
			}
		}


		/// <summary>EQフィルタ部分パラメータをもつならtrue</summary>
		public Boolean HasParameterFBSFilterPoint
		{
			get
			{
				// This is false only for this exact combination: Q index 80, gain 0, frequency
				// 10000000 and guard off. The dynamic mode bit is not checked.
				if (_QINDEX == 80 && _GAIN == 0 && _FREQ == 10000000 && !this.IsGuard)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}
		#endregion FBSPointDataObj プロパティ

		private void FBSPointDataObj_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			try
			{
				// The guard flag is not in this list, so IsGuard changes do not announce the
				// derived value again here.
				if (e.PropertyName == "Freq" || e.PropertyName == "Gain" || e.PropertyName == "QIndex")
					base.OnNotifyPropertyChanged("HasParameterFBSFilterPoint");
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);

			}
		}

		#region IDynamicData メンバ
		/// <summary>入出力データをファイル（或いはMemoryStream）から
		/// バイナリで読み込む</summary>
		public override void Read(Stream ms, UInt32 nFileVersion)
		{
			// Fields are read in the same order Write emits them, as 16 bytes: a UInt16, eight
			// single bytes, an Int16 and a UInt32, in BinaryReader's little-endian order.
			BinaryReader br = new BinaryReader(ms);
			_ADDRESS = br.ReadUInt16();
			_BOXNO = br.ReadByte();
			_DISABLED = br.ReadByte();
			_PROTECTLEVEL = br.ReadByte();
			_ORDEROFBOX = br.ReadByte();
			_GROUPINGTYPE = br.ReadByte();
			_GROUPINGNO = br.ReadByte();
			_MODE_GUARD = br.ReadByte();
			_QINDEX = br.ReadByte();
			_GAIN = br.ReadInt16();
			_FREQ = br.ReadUInt32();

			// Both notifications follow the reads, so bindings see the loaded values.
			NotifyInitializeParamDataPropertyChanged();
			NotifyClearParamDataPropertyChanged();
		}

		public override void Write(Stream ms)
		{
			BinaryWriter bw = new BinaryWriter(ms);
			// This order must match Read, or stored data will load into the wrong fields.
			bw.Write(_ADDRESS);
			bw.Write(_BOXNO);
			bw.Write(_DISABLED);
			bw.Write(_PROTECTLEVEL);
			bw.Write(_ORDEROFBOX);
			bw.Write(_GROUPINGTYPE);
			bw.Write(_GROUPINGNO);
			bw.Write(_MODE_GUARD);
			bw.Write(_QINDEX);
			bw.Write(_GAIN);
			bw.Write(_FREQ);
		}


		public override void CreateSendEditData(BinaryWriter bw)
		{
			// ApplyEditData reads this layout back by index: style, channel, order, disabled,
			// protection, grouping, dynamic bit, guard bit, four frequency bytes, two gain bytes,
			// Q index.
			bw.BaseStream.WriteByte(0x1);//SendStyle-1 0x01固定
			bw.Write(Convert.ToByte(this.ChNo));
			bw.Write(_ORDEROFBOX);
			bw.Write(_DISABLED);
			bw.Write(_PROTECTLEVEL);
			bw.Write(_GROUPINGNO);
			// Only bit 0 is sent as the dynamic mode, so any other low bits are left out of the
			// record.
			bw.Write((byte)(_MODE_GUARD & 0x01));
			bw.Write((byte)((_MODE_GUARD >> 7) & 0x01));
			byte[] aryFreq = ParamDataParser.ParseFilterFREQ(_FREQ);
			bw.Write(aryFreq[0]);
			bw.Write(aryFreq[1]);
			bw.Write(aryFreq[2]);
			bw.Write(aryFreq[3]);
			byte[] aryGain = ParamDataParser.ParseFilterGAIN(_GAIN);
			bw.Write(aryGain[0]);
			bw.Write(aryGain[1]);
			bw.Write(_QINDEX);

			SendFlag = false;

		}//CreateSendEditData

		public override void ApplyEditData(byte[] aryData)
		{
			// Indices follow the layout CreateSendEditData writes, and bytes 0 to 2 (style,
			// channel, order) are not applied.
			_DISABLED = aryData[3];
			_PROTECTLEVEL = aryData[4];
			_GROUPINGNO = aryData[5];
			base.OnNotifyPropertyChanged("IsDisabled");
			base.OnNotifyPropertyChanged("ProtectionLevel");
			base.OnNotifyPropertyChanged("IsProtected");
			base.OnNotifyPropertyChanged("GroupingNo");


			// A value of 1 sets bit 0 and 0 clears it, while any other value leaves the bit
			// unchanged.
			if (aryData[6] == 0x1)
			{
				_MODE_GUARD = (byte)(_MODE_GUARD | 0x01);
			}
			else if (aryData[6] == 0x0)
			{
				_MODE_GUARD = (byte)(_MODE_GUARD & 0xFE);
			}

			// The guard in bit 7 follows the same rule.
			if (aryData[7] == 0x1)
			{
				_MODE_GUARD = (byte)(_MODE_GUARD | 0x80);
			}
			else if (aryData[7] == 0x0)
			{
				_MODE_GUARD = (byte)(_MODE_GUARD & 0x7F);
			}

			byte[] aryFreq = new byte[4];
			// Bytes 8 to 11 hold the frequency high byte first, so 00 98 96 80 parses to 10000000.
			Array.Copy(aryData, 8, aryFreq, 0, 4);
			_FREQ = ParamDataParser.ParseFilterFREQ(aryFreq);

			byte[] aryGain = new byte[2];
			Array.Copy(aryData, 12, aryGain, 0, 2);
			_GAIN = ParamDataParser.ParseFilterGAIN(aryGain);

			_QINDEX = aryData[14];

			NotifyClearParamDataPropertyChanged();

			// Marks the query as answered.
			QueryFlag = false;
		}//ApplyEditData

		public override void ClearParamData()
		{
			// The mode byte is declared in this class, so it is cleared here before the base clear
			// runs.
			_MODE_GUARD = (byte)(0);
			base.ClearParamData();
		}

		/// <summary>動的に変化するパラメータ情報を通知する</summary>
		public override void NotifyClearParamDataPropertyChanged()
		{
			RecalcCoef();
			base.OnNotifyPropertyChanged("IsDisabled");
			base.OnNotifyPropertyChanged("FilterType");
			base.OnNotifyPropertyChanged("FilterKind");
			base.OnNotifyPropertyChanged("IsFilterOn");
			// Both mode properties derive from the one mode byte, so each is announced.
			base.OnNotifyPropertyChanged("IsGuard");
			base.OnNotifyPropertyChanged("IsDynamicModeOn");
			base.OnNotifyPropertyChanged("QIndex");
			base.OnNotifyPropertyChanged("QValue");
			base.OnNotifyPropertyChanged("Gain");
			base.OnNotifyPropertyChanged("Freq");
			base.OnNotifyPropertyChanged("HasParameterFBSFilterPoint");
		}

		#endregion IDynamicData メンバ

		#region ICopyPasteEQPointData メンバ
		public override void PasteEQPointData(ICopyPasteEQPointData objSrcPointData, Boolean bGroupingAction)
		{
			// A source of any other point type is ignored, leaving this point unchanged.
			FBSPointDataObj objSrcFBSPointData = objSrcPointData as FBSPointDataObj;
			if (objSrcFBSPointData != null)
			{
				// Only the disabled state and filter parameters are copied, so address, box,
				// order, protection and grouping stay as they were.
				this._DISABLED = objSrcFBSPointData._DISABLED;
				this._FILTERTYPE_BYPASS = objSrcFBSPointData._FILTERTYPE_BYPASS;
				this._MODE_GUARD = objSrcFBSPointData._MODE_GUARD;
				this._QINDEX = objSrcFBSPointData._QINDEX;
				this._GAIN = objSrcFBSPointData._GAIN;
				this._FREQ = objSrcFBSPointData._FREQ;
				this.NotifyClearParamDataPropertyChanged();
				this.SendFlag = true;
			}

		}
		#endregion ICopyPasteEQPointData メンバ

	}//class FBSPointDataObj
}//namespace MELDARIA.A5000.Data
