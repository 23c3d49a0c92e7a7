/*
 * Holds one primary-reference setting for the unit configuration dialog and converts it to and
 * from unit packets. The value is stored as a uint, but only its lowest byte travels.
 * CreateSendEditData sends that byte as a one-byte packet, and ApplyEditData reads it back from
 * the first packet. Both the PrimaryReference setter and SetData raise a PrimaryReference change
 * notice. Clone and PasteAllParameters copy only this one value.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;


namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// M864Dパラメータデータオブジェクトプライマリプリセットレファレンスクラスです
    /// </summary>
    public class PrimaryPresetReferenceDataObj :  DataModelBase,IConfigDialogData,ICloneable
    {

        #region フィールド
        /// <summary>
        /// Only bits 0 to 7 survive a send and receive round trip. For example, 0x0101 goes out as
        /// 0x01 and comes back as 1.
        /// </summary>
        private uint _PRIMARY_REFERENCE;        //16bit BOOLEAN値
        #endregion
        
        #region コンストラクタ
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PrimaryPresetReferenceDataObj()
            :base()
        {

            try
            {
                // Starts from the default in DataDef. It is assigned through the property, so a
                // change notice is raised during construction.
                PrimaryReference = DataDef.UNITCONFIG_PRIMARY_REFERENCE;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
            return;
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="org">コピー元</param>
        private PrimaryPresetReferenceDataObj(PrimaryPresetReferenceDataObj org)
            : base()
        {
            try
            {
                // Assigned through the property, so the copy raises its own change notice. The
                // base object is freshly constructed and none of its state is copied here.
                this.PrimaryReference = org.PrimaryReference;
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
        ///  プライマリリファレンス値
        /// </summary>
        public uint PrimaryReference
        {
            get
            {
                return _PRIMARY_REFERENCE;
            }
            set
            {
                _PRIMARY_REFERENCE = value;
                OnNotifyPropertyChanged("PrimaryReference");
            }
        }
        #endregion
        #region メソッド

        /// <summary>
        /// 指定データを設定します。
        /// </summary>
        /// <param name="unReference">設定データ</param>
        public void SetData(UInt32 unReference)
        {
            // Same effect as the PrimaryReference setter: both write the field and raise the same
            // notice.
            _PRIMARY_REFERENCE = unReference;
            OnNotifyPropertyChanged("PrimaryReference");
        }


        /// <summary>
        /// データを取得します。
        /// </summary>
        /// <returns>取得データ</returns>
		public UInt32 GetData(){
			return _PRIMARY_REFERENCE ;
		}

        /// <summary>
        /// ユニット送信用データ作成
        /// </summary>
        /// <returns>送信データ（PacketList）</returns>
        public List<byte[]> CreateSendEditData()
        {
            List<byte[]> data = new List<byte[]>();
            // BitConverter uses the machine's byte order, so flg[0] is the low byte on
            // little-endian hosts. For example, 1 gives {0x01,0,0,0}, and the packet is {0x01}.
            byte[] flg = BitConverter.GetBytes(_PRIMARY_REFERENCE);

            byte[] btAdd = new byte[1];
            btAdd[0] = flg[0];
	        data.Add(btAdd);
            return data;
	    }

        /// <summary>
	    ///	ユニットから受信した提示データ情報をデータ管理クラスへセットする
	    /// </summary>
	    /// <param name="data">提示データ</param>
        public void ApplyEditData(List<byte[]> data)
        {
            // Needs at least one packet holding at least one byte; an empty list or an empty
            // packet throws. The value read back is always in the range 0 to 255.
            byte[] flg = data[0];
            UInt32 nPRIMARY_REFERENCE = Convert.ToUInt32(flg[0]);
            SetData(nPRIMARY_REFERENCE);
        }
        #endregion

        #region IConfigDialogData メンバ

        /// <summary>
        /// PrimaryPresetReferenceDataのコピー＆ペーストでコピーされたデータ一式をペースト先にアサインする
        /// </summary>
        /// <param name="objConfigData">コピーされたデータ一式</param>
        public void PasteAllParameters(IConfigDialogData objConfigData)
        {
            // Any other IConfigDialogData type is ignored without error.
            if (objConfigData is PrimaryPresetReferenceDataObj)
            {
                this.PrimaryReference = (objConfigData as PrimaryPresetReferenceDataObj).PrimaryReference;
            }
        }

        #endregion

        #region ICloneable メンバ

        /// <summary>
        /// 自身を浅いコピー
        /// </summary>
        /// <returns>コピー後のオブジェクト</returns>
        public object Clone()
        {
            // Returns a new object with the same PrimaryReference, built through the private copy
            // constructor.
            return new PrimaryPresetReferenceDataObj(this);
        }

        #endregion
    }
}
