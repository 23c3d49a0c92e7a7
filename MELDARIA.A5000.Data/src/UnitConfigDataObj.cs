/*
 * Holds a unit's configuration: its name, control port number, primary preset reference and 80
 * reserved bytes. Read and Write share one fixed layout: the name in its own format, then the port
 * and preset reference (read as 32-bit values), then the reserved bytes. Read and Write must
 * therefore keep the same order. SetUNITBASE and GetUNITBASE route each UNITBASE item to the
 * member object that parses it or builds its packet data.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// UNITCONFIG  デバイス構成
    /// </summary>
    public class UnitConfigDataObj : MELDARIA.MVVMHelper.DataModelBase, IStaticData, IStaticUNITBASE
    {
        #region 宣言
        private NameDataObj _UnitNameObj;
        private PortDataObj _PortDataObj;
        private PrimaryPresetReferenceDataObj _PrimaryPresetDataObj;
        /// <summary>
        /// Read and Write carry these 80 bytes through unchanged; InitializeData zeroes them.
        /// </summary>
        private byte[] _RESERVED = new byte[80];    //  未使用領域・96-8-16
        #endregion

        #region コンストラクタ
        public UnitConfigDataObj() : base()
        {
            try
            {
                // InitializeData uses all three members, so they must be created before it is
                // called. Failures are logged and rethrown, so construction still fails.
                this._UnitNameObj = new NameDataObj();
                this._PortDataObj = new PortDataObj();
                this._PrimaryPresetDataObj = new PrimaryPresetReferenceDataObj();
                
                this.InitializeData();
            }
            catch (System.Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        } 
        #endregion

        #region プロパティ
        /// <summary>
        /// 置換の可能性あり
        /// </summary>
        public NameDataObj UnitNameObj
        {
            get
            {
                return this._UnitNameObj;
            }
            set
            {
                this._UnitNameObj = value;
                this.OnNotifyPropertyChanged("UnitNameObj");
            }
        }

        public PortDataObj PortObj
        {
            get
            {
                return this._PortDataObj;
            }
        }

        public PrimaryPresetReferenceDataObj PrimaryPresetDataObj
        {
            get
            {
                return this._PrimaryPresetDataObj;
            }
            set
            {
                // Unlike UnitNameObj, replacing this object raises no property-changed
                // notification.
                this._PrimaryPresetDataObj = value;
            }
        }
        #endregion

        #region メソッド
        public void Read(Stream ms, uint nFileVersion)
        {
            BinaryReader br = new BinaryReader(ms);

            // The name reads from ms itself, and br then continues from the stream position the
            // name read left behind.
            this._UnitNameObj.Read(ms, nFileVersion);      // NAMEを先に読む
            this._PortDataObj.SetData(br.ReadUInt32(), bInit: true);
            this._PrimaryPresetDataObj.SetData(br.ReadUInt32());

            // ReadByte throws EndOfStreamException if the stream ends before all 80 reserved bytes
            // are read.
            for (int i = 0; i < this._RESERVED.Length; ++i)
            {
                this._RESERVED[i] = br.ReadByte();
            }
        }

        public void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);

            // The name is written first, matching the order Read expects.
            this._UnitNameObj.Write(ms);    // バイナリに変換してWrite
            bw.Write(this._PortDataObj.GetData());
            bw.Write(this._PrimaryPresetDataObj.GetData());

            foreach (byte b in this._RESERVED)
            {
                bw.Write(b);
            }
        }

        public void InitializeData()
        {
            this._UnitNameObj.InitializeData();

            // The port is set with bInit true, as in Read, while the preset reference is set
            // without it.
            this._PortDataObj.SetData(DataDef.PORTNO_DEFAULT, bInit: true);
            this._PrimaryPresetDataObj.SetData(DataDef.UNITCONFIG_PRIMARY_REFERENCE);

            for (int i = 0; i < this._RESERVED.Length; ++i)
            {
                this._RESERVED[i] = 0;
            }
        }
        #endregion

        #region IStaticUNITBASE実装
        public void SetUNITBASE(List<byte[]> data, UNITBASE nUnitBase)
        {
            // Item kinds other than the three handled here are ignored.
            switch (nUnitBase)
            {
                case UNITBASE.UNITNAME:
                    this._UnitNameObj.Name = StaticDataParser.ParseNAME(data);
                    break;
                case UNITBASE.CTRLPORTNO:
                    this._PortDataObj.ApplyEditData(data);
                    break;
                case UNITBASE.PRIMARY_REFERENCE:
                    this._PrimaryPresetDataObj.ApplyEditData(data);
                    break;
                default:
                    break;
            }
        }

        public List<byte[]> GetUNITBASE(UNITBASE nUnitBase)
        {
            switch (nUnitBase)
            {
                // メンバのクラスに丸投げする。
                // 上位からの代入はしない。UNITBASEクラスが各メンバに対して行っている。
                case UNITBASE.UNITNAME:
                    return this._UnitNameObj.CreateSendEditData();

                case UNITBASE.CTRLPORTNO:
                    return this._PortDataObj.CreateSendEditData();

                case UNITBASE.PRIMARY_REFERENCE:
                    return this._PrimaryPresetDataObj.CreateSendEditData();

                default:
                    // Other items return null, so callers must check the result before using the
                    // list.
                    return null;
            }
        }
        #endregion
    }
}
