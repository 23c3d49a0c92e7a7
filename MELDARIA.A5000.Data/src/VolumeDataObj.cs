/*
 * Data object for one volume control box (IN_VR, RM_VR or MASTER_VR). It holds a gain in tenths of
 * a dB and a channel-off flag, and it moves them between the UI, a saved data file and the unit.
 * The Gain and IsChannelOn setters clamp or convert the value, store the raw field, raise a notice
 * and set SendFlag. Read, Write and CreateSendEditData carry the gain and channel-off bytes only
 * for kinds other than IN_VR and RM_VR, while ApplyEditData takes them for every kind. The object
 * subscribes to the unit connection event because Gain reads 0 for IN_VR and RM_VR while offline.
 */
using System;
using System.ComponentModel;
using System.IO;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// M864Dパラメータデータオブジェクトクラスです
    /// </summary>
    [Serializable]
    public class VolumeDataObj : SPDataObjBase, IBoxDataObjBase, INotifyPropertyChanged , ICopyPasteData
    {
        #region フィールド
        /// <summary>
        /// Gain is this value divided by 10, so -125 reads as -12.5 dB and a 10 dB gain is stored
        /// as 100.
        /// </summary>
        private Int16 _VOLUME;                // INT16 差-7000～+1000
        /// <summary>
        /// Nonzero means the channel is off; IsChannelOn reads the inverse.
        /// </summary>
        private byte _CHANNELOFF;             // OFF 
        /// <summary>
        /// Has no property. It is carried unchanged through Read, Write and paste, and
        /// ClearParamData sets it to 0.
        /// </summary>
        private ushort _DUMMY;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
		public VolumeDataObj(BoxEntity entBox,VRKind nVRKind) : base(entBox)
        {
            try
            {
                // VRKind must be set before InitializeParamData, which uses it to pick the box
                // number.
                this.VRKind = nVRKind;

                InitializeParamData();

                // Lets Gain be re-evaluated when the connection changes, since its result for
                // IN_VR and RM_VR depends on DataDynamic.IsOnline.
                DataDynamic.Instance.NotifyUnitConnectStatusChanged += 
                    new EventHandler<NotifyUnitConnectStatusEventArgs>(DataDynamic_NotifyUnitConnectStatusChanged);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion
 
        #region プロパティ
        /// <summary>
		/// ユニットデータ格納開始先頭アドレス
		/// </summary>
        public override int DataAddress
        {
            get
            {
                // Each channel takes one block of DataSize after the box's top address. Channel 3,
                // for example, starts 3 × DataSize past that address.
                return DataParam.GetBoxDataParamTopDataAddress(this.ChKind, this.BoxNo) + this.DataSize * this.Channel;
            }
        }
        /// <summary>
        /// ユニットデータ格納サイズ
        /// </summary>
        public override int DataSize
        {
            get
            {
                return DataConst.CDSP_VOLUME;
            }
        }
        /// <summary>
        /// オフセット
        /// </summary>
        public override int OffSet
        {
            get
            {
                // The offset is the TYPE code, so it depends only on VRKind.
                return this.TYPE;
            }
        }

        public VRKind VRKind
        {
            get;
            private set;
        }

        /// <summary>
        /// VR種別に応じたTYPE値
        /// </summary>
        public byte TYPE
        {
            get{
                // These codes identify the control in send and query packets. Any other kind falls
                // back to 0, the same code as IN_VR.
                switch(this.VRKind){
                    case VRKind.IN_VR:
                        return 0;
                    case VRKind.RM_VR:
                        return 1;
                    case VRKind.MASTER_VR:
                        return 2;
                    default:
                        return 0;
                }
            }
        }



        /// <summary>
        ///  設定値 範囲 -70～10dB
        ///  1dB単位
        /// </summary>
        public double Gain
        {
            get
            {
                // While offline, IN_VR and RM_VR read 0 dB whatever value is stored. MASTER_VR
                // always reads the stored value.
                if ((((this.VRKind == VRKind.IN_VR) || (this.VRKind == VRKind.RM_VR)) && (!DataDynamic.IsOnline)))
                {
                      return 0.0;
                }

                return System.Convert.ToDouble(this._VOLUME) / 10.0;
            }
            set
            {
                double nAdjustGain;
                // Only the adjusted value is used; the returned message is ignored. For example,
                // -80 becomes -70 and is stored as -700, and 3.4 rounds to 3 and is stored as 30.
                VolumeDataObj.ValidateGainValue(this.VRKind, value, out nAdjustGain);

                this._VOLUME = System.Convert.ToInt16(nAdjustGain * 10.0);
                OnNotifyPropertyChanged("Gain");
                // SendFlag is set on every change. ClearData checks IsProtected first, but this
                // setter does not.
                SendFlag = true;
            }
        }

        public bool IsChannelOn{
            get{
                return (!Convert.ToBoolean(_CHANNELOFF)); ;
            }
            set{
                // Convert.ToByte(bool) gives 1 for true, so turning the channel on stores 0 and
                // turning it off stores 1.
                _CHANNELOFF = Convert.ToByte(!value);
                OnNotifyPropertyChanged("IsChannelOn");
                SendFlag = true;
            }
        }

        #endregion

        #region イベントハンドラ
        private void DataDynamic_NotifyUnitConnectStatusChanged(object sender, NotifyUnitConnectStatusEventArgs e)
        {
            try
            {
                // An exception from a listener is logged here and is not passed back to the event
                // source.
                OnNotifyPropertyChanged("Gain");
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// Gain値を検証します
        /// </summary>
        public static string ValidateGainValue(VRKind nVRKind,double dValue,out double dValidateValue){
            //検証
            dValidateValue=dValue;
            // The full range is -70 to +10 dB, except RM_VR, which tops out at 0 dB.
            double nMax = 10;
            double nMin = -70;
            if (nVRKind == VRKind.RM_VR)
            {
                nMax = 0.0;
            }

            // Out-of-range input is set to the nearer limit, and a message built from that limit
            // is returned. No rounding is done in this branch.
            if (dValue < nMin)
            {
                dValidateValue = nMin;
                return nMin + "に補正します";
            }
            if (nMax < dValue)
            {
                dValidateValue = nMax;
                return nMax + "に補正します";
            }

            //小数点以下の値を丸める
            double dStep=1;
            // An in-range value is rounded to a whole dB, and null is returned to mean no
            // correction message.
            dValidateValue = RoundGain(dValue,dStep);

            return null;
        }

        /// <summary>
        /// 小数点以下の値を丸める
        /// </summary>
        /// <param name="dGain">Gain値</param>
        /// <param name="dStep">ステップ値</param>
        public static double RoundGain(double dGain, double dStep)
        {
            // Convert.ToInt32 rounds to the nearest integer and sends halves to the even one. With
            // step 1, 2.5 gives 2 and 3.5 gives 4; with step 0.5, 1.3 gives 3 and then 1.5.
            int nTemp = System.Convert.ToInt32(dGain * (1 / dStep));
            return System.Convert.ToDouble(nTemp / (1 / dStep));
        }
 
        public static BOXNO GetBOXNO(ChKind nChKind,VRKind nVRKind)
        {
            // Only Input with IN_VR, and Output with RM_VR or MASTER_VR, map to a box. Every other
            // pairing gives BT_NOUSE.
            switch (nChKind)
            {
                case ChKind.Input:
                    switch (nVRKind)
                    {
                        case VRKind.IN_VR:
                            return BOXNO.BT_IN_VR;
                    }
                    break;
                case ChKind.Output:
                    switch (nVRKind)
                    {
                        case VRKind.RM_VR:
                            return BOXNO.BT_RM_VR;
                        case VRKind.MASTER_VR:
                            return BOXNO.BT_MASTER_VR;
                    }
                    break;
            }
            return BOXNO.BT_NOUSE;
        }
        #endregion

        #region override メソッド

        /// <summary>
        /// ストリームから自身にデータをセットする
        /// </summary>
        /// <param name="ms">バイナリデータ</param>
        /// <param name="nFileVersion">データファイルバージョン</param>
        public override void Read(Stream ms, UInt32 nFileVersion)
        {
            // The reader is not disposed, so this method leaves the stream open. Fields are read
            // in the order Write writes them.
            BinaryReader br = new BinaryReader(ms);
            _ADDRESS = br.ReadUInt16();
            _BOXNO = br.ReadByte();
            _DISABLED = br.ReadByte();
            _PROTECTLEVEL = br.ReadByte();
            _ORDEROFBOX = br.ReadByte();
            _GROUPINGTYPE = br.ReadByte();
            _GROUPINGNO = br.ReadByte();
            // The header fields get their notices before the body is read, and the body gets its
            // own notice at the end.
            this.NotifyInitializeParamDataPropertyChanged();
            // For IN_VR and RM_VR the 5 body bytes are read and discarded, so the in-memory gain
            // and channel-off values stay as they were.
            if ((this.VRKind == VRKind.IN_VR) || (this.VRKind == VRKind.RM_VR))
            {
                br.ReadInt16(); // dummy
                br.ReadByte();    // dummy 
                br.ReadUInt16(); // dummy

            }
            else
            {
                _VOLUME = br.ReadInt16();
                _CHANNELOFF = br.ReadByte();
                _DUMMY = br.ReadUInt16();
            }

            this.NotifyClearParamDataPropertyChanged();
        }

        /// <summary>
        /// ストリームに自身のデータを書き込む
        /// </summary>
        /// <param name="ms">バイナリデータ</param>
        public override void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(_ADDRESS);
            bw.Write(_BOXNO);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_ORDEROFBOX);
            bw.Write(_GROUPINGTYPE);
            bw.Write(_GROUPINGNO);

            if ((this.VRKind == VRKind.IN_VR) || (this.VRKind == VRKind.RM_VR))
            {
                bw.Seek(5, SeekOrigin.Current);
            }
            else
            {
                bw.Write(_VOLUME);
                bw.Write(_CHANNELOFF);
                bw.Write(_DUMMY);
            };
        }

        /// <summary>
        /// ユニット送信用データをストリームに作成
        /// </summary>
        /// <param name="bw">ストリーム</param>
        public override void CreateSendEditData(System.IO.BinaryWriter bw)
        {
            // The first three bytes are area, channel number and TYPE, the same bytes
            // CreateQueryEditData sends. The disable, protect and grouping-number bytes follow.
            bw.Write(System.Convert.ToByte(this.ChArea));
            bw.Write(System.Convert.ToByte(ChNo));
            bw.Write(System.Convert.ToByte(this.TYPE));

            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_GROUPINGNO);

            if ((this.VRKind == VRKind.IN_VR) || (this.VRKind == VRKind.RM_VR))
            {
                // Dummy
                bw.Seek(3,SeekOrigin.Current);
            }
            else
            {
                // ParamDataParser turns the 16-bit volume into two bytes in the unit's layout, and
                // they are written in that order.
                byte[] btVolume = ParamDataParser.ParseVOLUME(_VOLUME);

                bw.Write(btVolume[0]);
                bw.Write(btVolume[1]);
                bw.Write(_CHANNELOFF);
            }

            // The base class writes its part after these bytes.
            base.CreateSendEditData(bw);
        }

        /// <summary>
        /// ユニット送信用データ（取得要求用）をストリームに作成
        /// </summary>
        /// <param name="bw">ストリーム</param>
        public override void CreateQueryEditData(System.IO.BinaryWriter bw)
        {
            bw.Write(System.Convert.ToByte(this.ChArea));
            bw.Write(System.Convert.ToByte(ChNo));
            bw.Write(System.Convert.ToByte(this.TYPE));
        }

        /// <summary>
        /// ユニットから受信したデータをデータ管理クラスへ反映
        /// </summary>
        /// <param name="aryData">ユニットから受信したデータ</param>
        public override void ApplyEditData(byte[] aryData)
        {
            // Offsets in the received data are 5 for grouping type, 6 for grouping number, 7–8 for
            // volume and 9 for channel-off, so the array needs at least 10 bytes. Unlike Read,
            // this applies the volume for every VR kind.
            _GROUPINGTYPE = aryData[5];
            _GROUPINGNO = aryData[6];

            byte[] btVolume = new byte[2];
            Array.Copy(aryData, 7, btVolume, 0, 2);
            _VOLUME = ParamDataParser.ParseVOLUME(btVolume);
            _CHANNELOFF = aryData[9];

            this.NotifyClearParamDataPropertyChanged();

            base.ApplyEditData(aryData);
        }

        /// <summary>
        /// パラメータデータ初期化
        /// </summary>
        public override void InitializeParamData()
        {
            // The box number and address come from ChKind, VRKind and Channel, so those must
            // already be valid. All other header bytes start at zero.
            _BOXNO = System.Convert.ToByte(GetBOXNO(this.ChKind, this.VRKind));
            _ADDRESS = System.Convert.ToUInt16(DataParam.GetBoxAddress(BoxNo, this.ChKind, Channel, 0));
            _DISABLED = 0x00;
            _PROTECTLEVEL = 0x00;
            _ORDEROFBOX = 0x00;
            _GROUPINGTYPE = 0x00;
            _GROUPINGNO = 0x00;

            this.NotifyInitializeParamDataPropertyChanged();
            // ClearParamData resets the body and raises the Gain and IsChannelOn notices.
            this.ClearParamData();
        }

        /// <summary>
        /// パラメータデータをクリアする
        /// </summary>
        public override void ClearParamData()
        {
            // Zero stands for 0 dB; with the off flag at 0, the channel reads as on.
            _VOLUME = System.Convert.ToInt16(0.0);        // INT16 差-7000～+1000
            _CHANNELOFF = 0;             // OFF 
            _DUMMY = 0;
            this.NotifyClearParamDataPropertyChanged();
        }

        /// <summary>
        /// パラメータデータに関連するプロパティのPropertyChanged通知をOnプロパティにてNotifyする
        /// </summary>
        public override void NotifyClearParamDataPropertyChanged()
        {
            OnNotifyPropertyChanged("Gain");
            OnNotifyPropertyChanged("IsChannelOn");
        }
        #endregion

        #region ICopyPasteData メンバ
        /// <summary>
        /// コピーしたオブジェクトをPasteする
        /// </summary>
        /// <param name="objClipBoardData">SerializeDataで生成されたオブジェクト</param>
        public void PasteData(object objClipBoardData)
        {
            // Anything that is not a VolumeDataObj is ignored. Only gain, off flag and the spare
            // field are copied; header fields are kept, and IsProtected is not checked.
            VolumeDataObj objVolume = objClipBoardData as VolumeDataObj;
            if (objVolume == null)
            {
                return;
            }
          
            this._VOLUME = objVolume._VOLUME;
            this._CHANNELOFF = objVolume._CHANNELOFF;
            this._DUMMY = objVolume._DUMMY;

            NotifyClearParamDataPropertyChanged();
            SendFlag = true;
        }

        /// <summary>
        /// パラメータデータをデフォルトにする
        /// </summary>
        public void ClearData()
        {
            // A protected box keeps its values, and SendFlag is left unchanged.
            if (IsProtected)
            {
                return;
            }

            ClearParamData();
            SendFlag = true;
        }

        #endregion
    }
}
