/*
 * Models a control command sent to a unit and the unit's reply to it. One constructor prepares an
 * outgoing command for a MAC address, with status defaulting to CSFORBIDDEN, and CreateCtrlPacket
 * serializes it into seven bytes. The other constructor parses a reply buffer into command, status
 * and MAC.
 */
using System;
using System.Text;
using MELDARIA.WPFHelper;
using MELDARIA.WPFHelper.Properties;


namespace MELDARIA.A5000.Network.Models
{
    /// <summary>
    /// 接続機器からの応答(本体への指令)
    /// </summary>
    class TOAIPCTRLACK
    {
        #region //  インスタンス変数
        /// <summary>
        /// 命令
        /// </summary>
        public CTRLCMD nCommand;
        /// <summary>
        /// 実行結果
        /// </summary>
        public CTRLSTATUS nStatus;
        /// <summary>
        /// 応答範囲内の送信機器の識別用MACアドレス
        /// </summary>
        public ulong nMACAddress;
        #endregion

        #region //  コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TOAIPCTRLACK(CTRLCMD nCmnd, ulong nMACAdrs)
        {
            nCommand = nCmnd;
            nMACAddress = nMACAdrs;
            nStatus = CTRLSTATUS.CSFORBIDDEN;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TOAIPCTRLACK(Byte[] aryBuffer)
        {
            try
            {
                // Only reset, test start and test stop are kept; any other command byte at offset
                // 7 is read as CC_RESET.
                switch ((CTRLCMD)aryBuffer[7])
                {
                    case CTRLCMD.CC_RESET:
                        nCommand = CTRLCMD.CC_RESET;
                        break;
                    case CTRLCMD.CC_TEST_START:
                        nCommand = CTRLCMD.CC_TEST_START;
                        break;
                    case CTRLCMD.CC_TEST_STOP:
                        nCommand = CTRLCMD.CC_TEST_STOP;
                        break;
                    default:
                        nCommand = CTRLCMD.CC_RESET;
                        break;
                }

                // A reply longer than 8 bytes carries a status at offset 8, with unknown values
                // becoming CSFORBIDDEN, and a MAC at offsets 9-14, so lengths 9 to 14 fail as
                // incorrect data. A reply of exactly 8 bytes counts as CSOK and leaves the MAC at
                // 0.
                if (aryBuffer.Length > 8)
                {
                    switch ((CTRLSTATUS)aryBuffer[8])
                    {
                        case CTRLSTATUS.CSOK:
                            nStatus = CTRLSTATUS.CSOK;
                            break;
                        case CTRLSTATUS.CSFORBIDDEN:
                            nStatus = CTRLSTATUS.CSFORBIDDEN;
                            break;
                        default:
                            nStatus = CTRLSTATUS.CSFORBIDDEN;
                            break;
                    }

                    Byte[] b = new Byte[8];
                    Array.Copy(aryBuffer, 9, b, 2, 6);
                    if (BitConverter.IsLittleEndian)
                        Array.Reverse(b);
                    nMACAddress = BitConverter.ToUInt64(b, 0);
                }
                else
                {
                    nStatus = CTRLSTATUS.CSOK;
                }
            }
            catch (Exception ex)
            {
                // Any parse failure, such as a buffer of 8 bytes or fewer, is logged and replaced
                // with a generic received-data message.
                LoggingHelper.ErrorLog(ex);
                throw new Exception(Resources.MES_RECEIVEDDATA_INCORRECT + "\n");
            }
        }
        #endregion

        #region //  パブリックメソッド

        public Byte[] CreateCtrlPacket()
        {
            // The packet is the command byte at 0 followed by the MAC's low six bytes in
            // big-endian order at 1-6; for example, 0x001122334455 is written as 00 11 22 33 44
            // 55.
            Byte[] aryPacket = new Byte[7];
            aryPacket[0] = Convert.ToByte(nCommand);
            Byte[] MACBytes = BitConverter.GetBytes(nMACAddress);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(MACBytes);
            Array.Copy(MACBytes, 2, aryPacket, 1, 6);
            return aryPacket;
        }

        /// <summary>
        /// 状態を返す
        /// </summary>
        public CTRLSTATUS GetStatus()
        {
            return nStatus;
        }
        #endregion
    }
}
