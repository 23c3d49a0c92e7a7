/*
 * Decodes and builds firmware-update messages in an ASCII text form. A frame has one direction
 * character and the command as two hex digits. Received frames also carry one ACK/NAK character,
 * then data as hex digit pairs and a two-character terminator. The constructor parses a received
 * frame into the properties. CreateMessage builds an outgoing frame without the ACK/NAK field,
 * ending in CR LF. The two ParseOffsetSizeData overloads convert between an Int32 and the four
 * bytes of an Offset/Size field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Manager
{
    public class FirmUpdateMessageParser
    {
        #region << Declaration >>
        /// <summary> 方向識別子(’D’,’E’) </summary>
        public Char Direction { get; private set; }

        /// <summary>　ファームアップ コマンドキー（01～FF）</summary>
        public FirmUpdateCommand Command { get; private set; }

        /// <summary> ACK/NAK（’O’,’E’） </summary>
        public Char AckNak { get; private set; }

        /// <summary>Offset/Sizeデータ（4バイト） もしくは Dataデータ [512バイト or 128バイト] </summary>
        public byte[] Data { get; private set; }
        #endregion

        /// <summary>
        /// Example: "D01O0A1B\r\n" gives Direction 'D', command value 1, AckNak 'O' and Data {0x0A,
        /// 0x1B}. Data pairs start after the 4-byte header and stop before the last two bytes. A
        /// 6-byte frame therefore gives an empty Data, and an odd digit count makes the last pair
        /// take in a terminator byte and throw. Any parse error is logged and rethrown.
        /// </summary>
        public FirmUpdateMessageParser(byte[] aryReceiveData)
        {
            try
            {
                //---------------------------------------------------
                // Direction：方向識別子(1バイト)
                //---------------------------------------------------
                //変数定義
                string sDirection = Encoding.ASCII.GetString(aryReceiveData, 0, 1);
                // Only the first byte is decoded; as ASCII, a byte above 0x7F becomes '?'.
                this.Direction = sDirection[0];

                //---------------------------------------------------
                // Command：ファームアップ コマンドキー（01～FF）（2バイト）
                //---------------------------------------------------
                //変数定義
                string sCommand = Encoding.ASCII.GetString(aryReceiveData, 1, 2);
                //int→変数で受け取るとエラーになったので、Convert.ToInt32で一回受け取り、型キャストして格納
                this.Command = (FirmUpdateCommand)Convert.ToInt32(sCommand,16);

                //---------------------------------------------------
                //  AckNak：ACK/NAK（’O’,’E’）
                //---------------------------------------------------
                //変数定義
                string sAckNak = Encoding.ASCII.GetString(aryReceiveData, 3, 1);
                this.AckNak = sAckNak[0];

                //---------------------------------------------------
                // Data ：データ部（16進数×2以上。最大514バイト）
                //---------------------------------------------------
                //変数定義
                List<Byte> objData = new List<Byte>();

                //トータルデータ送信一バイト目以降のバイト取得
                //header4バイト＋最後の通行符2バイトを除く
                for (int i = 4; i < aryReceiveData.Length - 2; i += 2)
                {

                    //1バイト毎に取得
                    string sOneData = Encoding.ASCII.GetString(aryReceiveData, i, 2);
                    //データを格納
                    objData.Add(Convert.ToByte(sOneData, 16));
                }

                //objData(List型)のデータすべてをData変数に格納
                this.Data = objData.ToArray();
            }
            catch (Exception excep)
            {
                LoggingHelper.ErrorLog(excep);
                throw excep;
            }
        }

        #region << Static Method >>

        /// <summary>
        /// Example: direction 'D', a command whose value is 5 and data {0x00, 0xFF} give the ASCII
        /// bytes of "D0500FF\r\n". Null data sends only the header and terminator. Convert.ToByte
        /// throws OverflowException for a command value above 255.
        /// </summary>
        public static byte[] CreateMessage(Char cDirection, FirmUpdateCommand nCommand, Byte[] aryData)
        {
            StringBuilder objMessage = new StringBuilder(1024);

            //Direction Command
            objMessage.Append(String.Format("{0}{1:X2}", cDirection, Convert.ToByte(nCommand)));

            //Data
            if (aryData != null)
            {
                foreach (Byte nByte in aryData)
                {
                    objMessage.Append(String.Format("{0:X2}", nByte));
                }
            }

            //改行
            objMessage.Append("\r\n");

            //Ascii変換
            var aryMessage = Encoding.ASCII.GetBytes(objMessage.ToString());

            return aryMessage;
        }

        /// <summary>
        /// Reverses the caller's array in place on little-endian machines, so the array passed in
        /// is altered. It needs at least four bytes. Example: {0x00, 0x00, 0x02, 0x00} gives 512.
        /// </summary>
        public static Int32 ParseOffsetSizeData(Byte[] aryOffsetSize)
        {
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(aryOffsetSize);
            }

            return BitConverter.ToInt32(aryOffsetSize, 0);
        }

        /// <summary>データ部の作成</summary>
        public static Byte[] ParseOffsetSizeData(Int32 nData)
        {
            // GetBytes yields native order and the indices are then reversed. On a little-endian
            // machine 512 becomes {0x00, 0x00, 0x02, 0x00}, the form the other overload reads.
            var aryOffsetSize = BitConverter.GetBytes(nData);

            var aryInverse = new Byte[]
            {
                aryOffsetSize[3], 
                aryOffsetSize[2], 
                aryOffsetSize[1], 
                aryOffsetSize[0]
            };

            return aryInverse;
        }

        #endregion

    }//end of class
}//end of namespace
