/*
 * Parses a unit's reply to a settings write into a result status and the MAC address of the unit
 * that replied; GetStatus exposes the status.
 */
using System;
using MELDARIA.WPFHelper;
using MELDARIA.WPFHelper.Properties;


namespace MELDARIA.A5000.Network.Models
{
    /// <summary>
    /// 接続機器からの応答(書込み＝設定)
    /// </summary>
    class TOAIPWRIACK
    {
        #region //  インスタンス変数
        /// <summary>
        /// 実行結果
        /// </summary>
        public WRITESTATUS nStatus;
        /// <summary>
        /// 応答範囲内の送信機器の識別用MACアドレス
        /// </summary>
        public ulong nMACAddress;
        #endregion

        #region //  コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TOAIPWRIACK(Byte[] aryBuffer)
        {
            try
            {
                // The status is at offset 7; any value other than WSOK, WSDISABLED or WSNG is
                // treated as WSNG.
                switch ((WRITESTATUS)aryBuffer[7])
                {
                    case WRITESTATUS.WSOK:
                        nStatus = WRITESTATUS.WSOK;
                        break;
                    case WRITESTATUS.WSDISABLED:
                        nStatus = WRITESTATUS.WSDISABLED;
                        break;
                    case WRITESTATUS.WSNG:
                        nStatus = WRITESTATUS.WSNG;
                        break;
                    default:
                        nStatus = WRITESTATUS.WSNG;
                        break;
                }

                Byte[] b = new Byte[8];
                // The MAC occupies offsets 8-13, so the buffer needs at least 14 bytes; it is
                // placed in the low six bytes of a big-endian ulong.
                Array.Copy(aryBuffer, 8, b, 2, 6);
                if (BitConverter.IsLittleEndian)
                    Array.Reverse(b);
                nMACAddress = BitConverter.ToUInt64(b, 0);
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown as a generic received-data error, which drops
                // the original exception.
                LoggingHelper.ErrorLog(ex);
                throw new Exception(Resources.MES_RECEIVEDDATA_INCORRECT + "\n");
            }
        }
        #endregion
        #region //  パブリックメソッド

        /// <summary>
        /// 状態を返す
        /// </summary>
        public WRITESTATUS GetStatus()
        {
            return nStatus;
        }
        #endregion
    }
}
