/*
 * Holds a control port number. Values set through PortNo are clamped to the DataDef range, and the
 * number is converted to and from a two-byte big-endian form for edit data. SetData and
 * ApplyEditData store values without clamping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.Data {
    /// <summary>
    /// ポートデータクラス
    /// </summary>
    public class PortDataObj : MELDARIA.MVVMHelper.ErrorCheckDataModelBase {

        #region フィールド

        /// <summary>制御機器ポートNo</summary>
        uint _CTRLPORTNO;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ポートデータクラスのコンストラクタ
        /// </summary>
        public PortDataObj() {
            try {
                // The default goes through PortNo, so it is clamped the same way as any other
                // value.
                PortNo = DataDef.PORTNO_DEFAULT;
            }
            catch (Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region プロパティ

        /// <summary>ポート</summary>
        public int PortNo {
            get { return Convert.ToInt32(_CTRLPORTNO); }
            set {
                int nRefValue;
                // The message is discarded and only the clamped value is stored; for example,
                // anything above PORTNO_MAX is stored as PORTNO_MAX.
                ValidatePortNoValue(value, out nRefValue);
                _CTRLPORTNO = Convert.ToUInt32(nRefValue);
                OnNotifyPropertyChanged("PortNo");
            }
        }
        #endregion

        #region  メソッド
        /// <summary>
        /// Returns null when the value is in range. Otherwise it sets the bound and returns a "Min
        /// : " or "Max : " message naming it.
        /// </summary>
        public static string ValidatePortNoValue(int nValue, out int nValidateValue) {
            
            nValidateValue = nValue;
            int nMax = DataDef.PORTNO_MAX;
            int nMin = DataDef.PORTNO_MIN;

            // 下限値より小さければ下限値に補正する
            if (nValue < nMin) {
                nValidateValue = nMin;
                return "Min : " + nMin.ToString();
            }
            // 上限値より大きければ上限値に補正する
            if (nValue > nMax) {
                nValidateValue = nMax;

                return "Max : " + nMax.ToString();
            }
            return null;
        }

        /// <summary>
        /// 指定した値からメモリ上にデータを作成します
        /// </summary>
        /// <param name="unPortNo">書き込みを行うデータ</param>
        /// <param name="bInit">プロパティ変更を通知しないかどうか</param>
        public void SetData(uint unPortNo, bool bInit) {
            // No range check is made here, and passing bInit as true skips the notification.
            _CTRLPORTNO = unPortNo;
            if (!bInit) {
                OnNotifyPropertyChanged("PortNo");
            }
        }
        /// <summary>
        /// メモリ上のデータを参照する
        /// </summary>
        /// <returns>書き込みを行うデータ</returns>
        public uint GetData() {
            return _CTRLPORTNO;
        }
        /// <summary>
        /// 編集データ送信コマンドのパラメータ部を作成して返す
        /// </summary>
        /// <returns>パラメータ部データ</returns>
        public List<byte[]> CreateSendEditData() {

            List<byte[]> lstAryData = new List<byte[]>();
            // 機器ポート番号  
            byte[] ary = BitConverter.GetBytes(_CTRLPORTNO);
            // Keeps the low two bytes, high byte first. On a little-endian machine, 8080 (0x1F90)
            // gives ary {0x90,0x1F,0,0} and is sent as {0x1F,0x90}; bits above 16 are dropped.
            byte[] nPort = new byte[2] { ary[1], ary[0] };
            lstAryData.Add(nPort);
            return lstAryData;
        }

        /// <summary>
        /// 編集データを反映します
        /// </summary>
        /// <param name="data">反映するデータ</param>
        public void ApplyEditData(List<byte[]> data) {
            byte[] ary = data[0];
            // Reversing changes the caller's array in place. ToUInt16 reads the 2-byte array
            // sent.
            if (BitConverter.IsLittleEndian) {
                Array.Reverse(ary);
            }
            // With the bytes {0x1F,0x90}, the reversed array reads back as 0x1F90, which is 8080.
            // data[0] must hold at least two bytes.
            uint nPort = BitConverter.ToUInt16(ary, 0);
            SetData(nPort, false);
        }
        #endregion
    }
}
