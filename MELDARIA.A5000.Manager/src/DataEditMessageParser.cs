/*
 * Decodes data-edit replies taken from a FIFOQueue, one message per completed parse, in two phases
 * that may span several calls. The header phase consumes 4 bytes: an ASCII direction byte that
 * must be 'D', a command byte, and a 16-bit contents length passed through EndianHelper.Change.
 * The contents phase waits until that many bytes are queued, then splits them into a record count
 * followed by that many fixed-size records. The record size for each command comes from a static
 * table. _IsWaitContents carries the phase between calls, so callers keep calling Parsing as bytes
 * arrive and read the properties only after it returns true.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Manager
{
    public class DataEditMessageParser
    {
        /// <summary>
        /// True once a header with a positive length has been consumed but its contents have not;
        /// the next Parsing call then skips the header phase so the same header is never read
        /// twice.
        /// </summary>
        bool _IsWaitContents;
        /// <summary>
        /// Shared by all instances; maps a command to the byte size of one record in its contents.
        /// A command byte with no entry here makes the lookup in Parsing throw KeyNotFoundException
        /// once its contents arrive.
        /// </summary>
        static Dictionary<DataEditCommand, int> _CommandLengthDictionary;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataEditMessageParser()
        {
            // A new parser starts in the header phase.
            _IsWaitContents = false;
        }

        /// <summary>
        /// 静的初期化
        /// </summary>
        static DataEditMessageParser()
        {
            _CommandLengthDictionary = new Dictionary<DataEditCommand, int>();
            //QUERY
            _CommandLengthDictionary[DataEditCommand.QueryPCConnection] = 1; 
            _CommandLengthDictionary[DataEditCommand.QueryVersionNo] = 8; 
            _CommandLengthDictionary[DataEditCommand.QueryEditStatus] = 1; 
            _CommandLengthDictionary[DataEditCommand.QueryPresetNo] = 1; 
            _CommandLengthDictionary[DataEditCommand.QueryFBSExecStatus] = 4; 
            _CommandLengthDictionary[DataEditCommand.QueryMuteStatus] = 4; 
            _CommandLengthDictionary[DataEditCommand.QueryContactClosureStatus] = 1; 
            _CommandLengthDictionary[DataEditCommand.QueryUnitStatus] = 9;
            _CommandLengthDictionary[DataEditCommand.QueryDIPSWStatus] = 2;
            _CommandLengthDictionary[DataEditCommand.QueryTotalTime] = 4; 
            //UPDATE
            _CommandLengthDictionary[DataEditCommand.UpdatePCConnection] = 0;
            _CommandLengthDictionary[DataEditCommand.ExecuteStaticStore] = 0;
            _CommandLengthDictionary[DataEditCommand.ExecuteStore] = 1;
            _CommandLengthDictionary[DataEditCommand.UpdatePresetNo] = 1;
            _CommandLengthDictionary[DataEditCommand.ExecuteFBSClear] = 3;
            _CommandLengthDictionary[DataEditCommand.DisableEdit] = 0;
            //QUERY
            _CommandLengthDictionary[DataEditCommand.QueryVolume] = DataConst.DECL_VOLUME;
            _CommandLengthDictionary[DataEditCommand.QueryFilter] = DataConst.DECL_FILTER;
            _CommandLengthDictionary[DataEditCommand.QueryFBS] = DataConst.DECL_FBS;
            _CommandLengthDictionary[DataEditCommand.QueryComp] = DataConst.DECL_COMP;
            _CommandLengthDictionary[DataEditCommand.QueryGate] = DataConst.DECL_GATE;
            _CommandLengthDictionary[DataEditCommand.QueryMute] = DataConst.DECL_MUTE;
            //UPDATE
            _CommandLengthDictionary[DataEditCommand.UpdateVolume] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateFilter] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateFBS] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateComp] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateGate] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateMute] = 0;
            //QUERY
            _CommandLengthDictionary[DataEditCommand.QueryUnitName] = 40;
            _CommandLengthDictionary[DataEditCommand.QueryControlPortNo] = 2;
            _CommandLengthDictionary[DataEditCommand.QueryPrimaryReference] = 1;
            _CommandLengthDictionary[DataEditCommand.QueryChannelName] = 41;
            _CommandLengthDictionary[DataEditCommand.QueryPresetInfo] = 41;
            //UPDATE
            _CommandLengthDictionary[DataEditCommand.UpdateUnitName] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateControlPortNo] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdatePrimaryReference] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateChannelName] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdatePresetInfo] = 0;
            //QUERY
            _CommandLengthDictionary[DataEditCommand.QueryStoreDataFinalUpdateTime] = 13;
            _CommandLengthDictionary[DataEditCommand.QueryStoreDataReadyForRecieve] = 13;
            //NOTIFY
            _CommandLengthDictionary[DataEditCommand.NotifyStoreDataRecieveComplete] = 1;
            _CommandLengthDictionary[DataEditCommand.NotifyStoreDataSendComplete] = 0;
            _CommandLengthDictionary[DataEditCommand.NotifyStoreDataSaveComplete] = 0;
            //QUERY
            _CommandLengthDictionary[DataEditCommand.QueryLogFileDataReadyForRecieve] = 0;
            //NOTIFY
            _CommandLengthDictionary[DataEditCommand.NotifyLogFileDataRecieveComplete] = 0;
        }

        /// <summary>
        /// 送信方向を取り得る
        /// </summary>
        public char Direction
        {
            get;
            private set;
        }


        /// <summary>
        /// コマンドを取得する
        /// </summary>
        public DataEditCommand Command
        {
            get;
            private set;
        }


        /// <summary>
        /// ACK＆NAKを取得する
        /// </summary>
        public char AckNak
        {
            get;
            private set;
        }


        /// <summary>
        /// コンテンツのバイト数を取得する
        /// </summary>
        public int ContentsLength
        {
            get;
            private set;
        }


        /// <summary>
        /// データ件数を取得する
        /// </summary>
        public int DataNum
        {
            get;
            private set;
        }


        /// <summary>
        /// データのリストを取得する
        /// </summary>
        public List<byte[]> Data
        {
            get;
            private set;
        }


        /// <summary>
        /// IPC制御メッセージを解析する
        /// </summary>
        /// <param name="fq">FIFOキュー</param>
        /// <returns>解析が終了したかどうか</returns>
        public bool Parsing(FIFOQueue fq)
        {
            bool IsComp = false;

            // When the length is below 1, the message completes with the header alone, and Data
            // and DataNum keep whatever the previous message set.
            if (_IsWaitContents == false)
            {
                //4byteを満たしていない場合はreturn
                if (fq.GetCount() < 4)
                {
                    return false;
                }

                byte[] ReadHeader = fq.Read(4);

                string Direction_s = Encoding.ASCII.GetString(ReadHeader, 0, 1);
                // Only the first byte is decoded, so Direction is always a single ASCII character.
                Direction = Direction_s[0]; // 先頭1byteはASCIIコードになっている。

                if (Direction != 'D')
                {
                    // The 4 header bytes have already been removed from the queue when this
                    // throws.
                    throw new Exception("Format Error");
                }

                Command = (DataEditCommand)ReadHeader[1]; // 2byte目はコマンドコード
                // Bytes 2–3 are read as a signed Int16, so a result that comes out negative is
                // treated like zero by the test below.
                ContentsLength = EndianHelper.Change(BitConverter.ToInt16(ReadHeader, 2)); // 3～4byte目は内容バイト数

                if (ContentsLength < 1)
                {
                    IsComp = true;
                }
                else
                {
                    _IsWaitContents = true;
                }
            }

            if (_IsWaitContents == true)
            {
                //ContentsLengthに指定された数のバイト数を满たしていない場合はreturn
                if (fq.GetCount() < ContentsLength)
                {
                    // IsComp is still false on this path, so the caller sees "not finished" and
                    // the next call resumes here without rereading the header.
                    return IsComp;
                }

                byte[] ReadContents = fq.Read(ContentsLength);

                BinaryReader Br = new BinaryReader(new MemoryStream(ReadContents));

                Data = new List<byte[]>();

                // Example: a QueryVersionNo reply with ContentsLength 17 and count byte 2 gives
                // two 8-byte records (1 + 2×8 = 17); if the bytes run short, ReadBytes returns
                // shorter arrays, and surplus bytes are ignored.
                int DataNum_Read = (int)Br.ReadByte(); // 先頭の1byteはデータ件数
                int DataLength = _CommandLengthDictionary[Command];

                for (int i = 0; i < DataNum_Read; i++)
                {
                    Data.Add(Br.ReadBytes(DataLength));
                }

                DataNum = DataNum_Read;

                // Returns to the header phase so the next call starts on a new message.
                _IsWaitContents = false;

                IsComp = true;
            }

            return IsComp;
        }
    }
}
