/*
 * Holds one gate box's threshold, hysteresis, depth, hold, attack, release and on mode, and moves
 * them between memory, files and the unit's edit commands. Property setters store the value,
 * notify and set SendFlag. The bulk paths Read, ApplyEditData, ClearParamData and PasteData write
 * fields directly and then call NotifyClearParamDataPropertyChanged once. Read and Write share a
 * padded file layout. CreateSendEditData and ApplyEditData share a command layout in which the
 * Int16 values travel as signed bytes. The constructor runs InitializeParamData, which sets the
 * header and then loads defaults through ClearParamData.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;

using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;


namespace MELDARIA.A5000.Data {
    /// <summary>
    /// ゲートデータクラス
    /// </summary>
    [Serializable]
    public class GateDataObj : SPDataObjBase, IBoxDataObjBase, INotifyPropertyChanged, ICopyPasteData {
        #region 定数
        /// <summary>
        /// ゲートダッカー
        /// Gate/Duckerの内部グローバルプルダウンメニュー
        /// </summary>
        public static readonly string[] tbGateDucker = { "10", "20", "50", "70", "100","120", "150", "200","250", "300", "500","700","1000", "2000", "3000","5000", "10000" };
        #endregion

        #region フィールド      
        /// <summary>ゲートスレッショルド</summary>
        Int16 _G_THRESH;
        /// <summary>ゲートヒステリシス</summary>
        Int16 _G_HYSTERESIS;
        /// <summary>ゲートレンジ</summary>
        Int16 _G_DEPTH;
        /// <summary>ゲートホールトタイム</summary>
        byte _G_HOLD;
        /// <summary>ゲートアタック</summary>
        byte _G_ATTACK;
        /// <summary>ゲートリリース</summary>
        byte _G_RELEASE;
        /// <summary>ゲートON/BYPASS</summary>
        byte _G_ON;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ゲートデータクラスのコンストラクタ
        /// </summary>
        /// <param name="entBox">ボックスエンティティ</param>
        public GateDataObj(BoxEntity entBox)
            : base(entBox) {
            // If loading the defaults fails, the error is logged and rethrown, so construction
            // fails.
            try {
                InitializeParamData();
            }
            catch (Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion


        #region プロパティ

        /// <summary>
        /// データ上の軸アドレス値を返します
        /// </summary>
        public override int DataAddress {
            // Each channel has its own record after the box's top address; for example, channel 2
            // starts at top + 2 × DataSize.
            get { return DataParam.GetBoxDataParamTopDataAddress(this.ChKind, BoxNo) + this.DataSize * Channel; }
        }

        /// <summary>
        /// データのバイト幅を返します
        /// </summary>
        public override int DataSize {
            get { return DataConst.CDSP_GATE; }
        }

        /// <summary>ゲートスレッショルド</summary>
        public Int16 GateThresh {
            get { return _G_THRESH; }
            set {
                // Every gate setter follows this pattern. Of the bulk paths, only PasteData and
                // ClearData set SendFlag afterwards; Read, ApplyEditData and ClearParamData leave
                // it unchanged.
                _G_THRESH = Convert.ToInt16(value);
                OnNotifyPropertyChanged("GateThresh");
                SendFlag = true;
            }
        }

        /// <summary>ゲートヒステリシス</summary>
        public Int16 GateHysteresis {
            get { return _G_HYSTERESIS; }
            set {
                _G_HYSTERESIS = Convert.ToInt16(value);
                OnNotifyPropertyChanged("GateHysteresis");
                SendFlag = true;
            }
        }
        /// <summary>ゲートレンジ</summary>
        public Int16 GateDepth {
            get { return _G_DEPTH; }
            set {
                _G_DEPTH = Convert.ToInt16(value);
                OnNotifyPropertyChanged("GateDepth");
                SendFlag = true;
            }
        }
        /// <summary>ゲートホールトタイム</summary>
        public byte GateHold {
            get { return _G_HOLD; }
            set {
                _G_HOLD = Convert.ToByte(value);
                OnNotifyPropertyChanged("GateHold");
                SendFlag = true;
            }
        }

        /// <summary>ゲートアタック</summary>
        public byte GateAttack {
            get { return Convert.ToByte(_G_ATTACK); }
            set {
                _G_ATTACK = Convert.ToByte(value);
                OnNotifyPropertyChanged("GateAttack");
                SendFlag = true;
            }
        }

        /// <summary>ゲートリリース</summary>
        public byte GateRelease {
            get { return Convert.ToByte(_G_RELEASE); }
            set {
                _G_RELEASE = Convert.ToByte(value);
                OnNotifyPropertyChanged("GateRelease");
                SendFlag = true;
            }
        }

        /// <summary>ゲートON/BYPASS/ダッカー（０・１・２）</summary>
        public byte GateOn {
            get { return Convert.ToByte(_G_ON); }
            set {
                _G_ON = Convert.ToByte(value);
                OnNotifyPropertyChanged("GateOn");
                SendFlag = true;
            }
        }

        #endregion

        #region メソッド
        /// <summary>
        /// 指定したゲイン値のゲイン値補正をします
        /// </summary>
        /// <param name="dValue">指定するゲイン値</param>
        /// <param name="dValidateValue">補正後のゲイン値</param>
        /// <returns>error msg.</returns>
        public static string ValidateGainValue(double dValue, out double dValidateValue) {
            // Clamps to -70..10 and returns a message with the bound; for example, -75 gives -70
            // and "-70に補正します". An in-range value is rounded with step 1 and null is returned.
            dValidateValue = dValue;
            double dMax = 10;
            double dMin = -70;

            // 下限値より小さければ下限値に補正する
            if (dValue < dMin) {
                dValidateValue = dMin;
                return dMin.ToString() + "に補正します";
            }
            // 上限値より大きければ上限値に補正する
            if (dValue > dMax) {
                dValidateValue = dMax;
                return dMax.ToString() + "に補正します";
            }
            // 値を丸める
            double dStep = 1;
            dValidateValue = VolumeDataObj.RoundGain(dValue, dStep);
            return null;
        }

        /// <summary>
        /// 指定したゲイン値のゲイン値の丸め込みを行います
        /// </summary>
        /// <param name="dGain">ゲイン値</param>
        /// <param name="dStep">修正ステップ</param>
        /// <returns>補正後のゲイン値</returns>
        public static double RoundGain(double dGain, double dStep) {
            // Scales by 1/dStep, rounds to an integer and scales back. Convert.ToInt32 rounds
            // halves to even, so with step 1, 2.5 gives 2 and 3.5 gives 4. With step 0.5, 2.3
            // becomes 4.6, then 5, then 2.5. A dStep of zero makes the scaled value infinite or
            // NaN, and Convert.ToInt32 throws OverflowException.
            int nGain = Convert.ToInt32(dGain * (1 / dStep));
            return Convert.ToDouble(nGain / (1 / dStep));
        }

        /// <summary>
        /// ファイルを読み込むときにメモリ上にデータを作成します
        /// </summary>
        /// <param name="ms">読み込むデータが含まれているストリーム</param>
        /// <param name="nFileVersion">ファイルのバージョン</param>
        public override void Read(Stream ms, uint nFileVersion) {
            // The file record is 26 bytes. It holds a UInt16 address, six header bytes, one pad
            // byte, three Int16 gate values and four byte values. Seven more bytes follow (byte,
            // byte, Int16, three bytes), which are read and discarded.
            var br = new BinaryReader(ms);
            _ADDRESS = br.ReadUInt16();
            _BOXNO = br.ReadByte();
            _DISABLED = br.ReadByte();
            _PROTECTLEVEL = br.ReadByte();
            _ORDEROFBOX = br.ReadByte();
            _GROUPINGTYPE = br.ReadByte();
            _GROUPINGNO = br.ReadByte();
            // Header properties are notified before the gate values are read; the gate properties
            // are notified once at the end.
            NotifyInitializeParamDataPropertyChanged();
            br.ReadByte();
            _G_THRESH = br.ReadInt16();
            _G_HYSTERESIS = br.ReadInt16();
            _G_DEPTH = br.ReadInt16();
            _G_HOLD = br.ReadByte();
            _G_ATTACK = br.ReadByte();
            _G_RELEASE = br.ReadByte();
            _G_ON = br.ReadByte();
            br.ReadByte();
            br.ReadByte();
            br.ReadInt16();
            br.ReadByte();
            br.ReadByte();
            br.ReadByte();
            NotifyClearParamDataPropertyChanged();
        }
        /// <summary>
        /// メモリ上のデータを指定したストリームに書き出します。
        /// </summary>
        /// <param name="ms">書き込みを行う情報を含むストリーム</param>
        public override void Write(Stream ms) {
            // Follows Read's layout. The Seek calls step over the pad positions without writing
            // them, so field offsets match what Read expects.
            var bw = new BinaryWriter(ms);
            bw.Write(_ADDRESS);
            bw.Write(_BOXNO);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_ORDEROFBOX);
            bw.Write(_GROUPINGTYPE);
            bw.Write(_GROUPINGNO);
            bw.Seek(1, SeekOrigin.Current);
            bw.Write(_G_THRESH);
            bw.Write(_G_HYSTERESIS);
            bw.Write(_G_DEPTH);
            bw.Write(_G_HOLD);
            bw.Write(_G_ATTACK);
            bw.Write(_G_RELEASE);
            bw.Write(_G_ON);
            bw.Seek(7, SeekOrigin.Current);
        }

        /// <summary>
        /// 編集データ送信コマンドのパラメータ部を作成する
        /// </summary>
        /// <param name="bw">パラメータ部データの書き込み先</param>
        public override void CreateSendEditData(BinaryWriter bw) {
            // The command layout is: channel area, channel number, a zero box number, disabled,
            // protect level and grouping number (offsets 0 to 5). The seven gate values follow at
            // offsets 6 to 12, which are the offsets ApplyEditData reads back.
            bw.Write(Convert.ToByte(this.ChArea));              // チャンネルエリア
            bw.Write(Convert.ToByte(this.ChNo));                // チャンネル番号
            bw.BaseStream.WriteByte(0x00);                      // ボックス番号

            bw.Write(_DISABLED);                                // ディセーブル
            bw.Write(_PROTECTLEVEL);                            // プロテクト
            bw.Write(_GROUPINGNO);                              // グループ番号

            // Each Int16 value is sent as one signed byte, and Convert.ToSByte throws
            // OverflowException outside -128..127.
            bw.Write(Convert.ToSByte(_G_THRESH));               // ゲートスレッショルド
            bw.Write(Convert.ToSByte(_G_HYSTERESIS));           // ゲートヒステリシス
            bw.Write(Convert.ToSByte(_G_DEPTH));                // ゲートレンジ
            bw.Write(_G_HOLD);                                  // ゲートホールトタイム
            bw.Write(_G_ATTACK);                                // ゲートアタック
            bw.Write(_G_RELEASE);                               // ゲートリリース
            bw.Write(_G_ON);                                    // ゲートON/BYPASS

            // The base implementation then gets the same writer, positioned after the gate values.
            base.CreateSendEditData(bw);
        }

        /// <summary>
        /// 編集データの情報取得要求コマンドのパラメータ部を作成する
        /// </summary>
        /// <param name="bw">パラメータ部データの書き込み先</param>
        public override void CreateQueryEditData(BinaryWriter bw) {
            // A query carries only the first three bytes of the send layout.
            bw.Write(Convert.ToByte(this.ChArea));              // チャンネルエリア
            bw.Write(Convert.ToByte(this.ChNo));                // チャンネル番号
            bw.BaseStream.WriteByte(0x00);                      // ボックス番号
        }

        /// <summary>
        /// 編集データを反映します
        /// </summary>
        /// <param name="aryData">反映するデータ</param>
        public override void ApplyEditData(byte[] aryData) {

            // データパラメータの反映
            _GROUPINGNO = aryData[5];

            // Each byte is reinterpreted as signed before widening, so 0xF6 becomes -10 rather
            // than 246. This reverses CreateSendEditData's ToSByte.
            _G_THRESH = Convert.ToInt16((sbyte)aryData[6]);
            _G_HYSTERESIS = Convert.ToInt16((sbyte)aryData[7]);
            _G_DEPTH = Convert.ToInt16((sbyte)aryData[8]);
            _G_HOLD = aryData[9];
            _G_ATTACK = aryData[10];
            _G_RELEASE = aryData[11];
            _G_ON = aryData[12];

            // 親クラスとの調整
            this.NotifyClearParamDataPropertyChanged();
            // Fields are updated and notified first; then the base implementation receives the
            // same array.
            base.ApplyEditData(aryData);
        }

        /// <summary>
        /// パラメータ初期化
        /// </summary>
        public override void InitializeParamData() {
            // Fixes the box number to BT_GATE and takes the address from DataParam.GetBoxAddress
            // for this box's kind and channel. The other header bytes are zeroed before
            // ClearParamData loads the gate defaults.
            _BOXNO = Convert.ToByte(BOXNO.BT_GATE);
            _ADDRESS = Convert.ToUInt16(DataParam.GetBoxAddress(this.BoxNo, this.ChKind, this.Channel, 0));
            _DISABLED = 0;
            _PROTECTLEVEL = 0;
            _ORDEROFBOX = 0;
            _GROUPINGTYPE = 0;
            _GROUPINGNO = 0;
            NotifyInitializeParamDataPropertyChanged();
            this.ClearParamData();
        }

        /// <summary>
        /// ゲート・ダッカーデータ初期化
        /// </summary>
        public override void ClearParamData() {
            // Loads the DataDef defaults straight into the fields without setting SendFlag, then
            // notifies all seven gate properties.
            _G_THRESH = DataDef.GATE_THRESH_DEFAULT;
            _G_HYSTERESIS = DataDef.GATE_HYSTERESIS_DEFAULT;
            _G_DEPTH = DataDef.GATE_DEPTH_DEFAULT;       
            _G_HOLD = DataDef.GATE_HOLD_DEFAULT;
            _G_ATTACK = DataDef.GATE_ATTACK_DEFAULT;
            _G_RELEASE = DataDef.GATE_RELEASE_DEFAULT;
            _G_ON = DataDef.GATE_ON_DEFAULT;
            NotifyClearParamDataPropertyChanged();
        }

        /// <summary>
        /// ClearParamDataで初期化したプロパティを通知する
        /// </summary>
        public override void NotifyClearParamDataPropertyChanged() {
            OnNotifyPropertyChanged("GateThresh");
            OnNotifyPropertyChanged("GateHysteresis");
            OnNotifyPropertyChanged("GateDepth");
            OnNotifyPropertyChanged("GateHold");
            OnNotifyPropertyChanged("GateAttack");
            OnNotifyPropertyChanged("GateRelease");
            OnNotifyPropertyChanged("GateOn");
        }
        #endregion

        #region ICopyPasteData メンバ
        /// <summary>
        /// データの貼り付けを行う
        /// </summary>
        /// <param name="objClipBoardData">貼り付けのﾃﾞｰﾀ</param>
        public void PasteData(object objClipBoardData) {
            // Copies only the seven gate values and leaves the address, box number and other
            // header fields as they are. Data that is not a GateDataObj is ignored without error.
            // Protection is not checked here, unlike in ClearData.
            GateDataObj objData = objClipBoardData as GateDataObj;
            if (objData != null) {
                _G_THRESH = objData._G_THRESH;
                _G_HYSTERESIS = objData._G_HYSTERESIS;
                _G_DEPTH = objData._G_DEPTH;
                _G_HOLD = objData._G_HOLD;
                _G_ATTACK = objData._G_ATTACK;
                _G_RELEASE = objData._G_RELEASE;
                _G_ON = objData._G_ON;
                NotifyClearParamDataPropertyChanged();
                SendFlag = true;
            }
        }

        /// <summary>
        /// データのクリアを行う
        /// </summary>
        public void ClearData() {
            // A protected box keeps its values, and SendFlag is not set.
            if (this.IsProtected) {
                return;
            }
            ClearParamData();
            SendFlag = true;
        }
        #endregion

    }
}
