/*
 * Incremental parser for framed status messages taken from a FIFO byte queue. A frame is a 4-byte
 * header (direction byte, command byte, 2-byte contents length) followed by a contents block whose
 * first byte counts fixed-size records. Parsing is called repeatedly as bytes arrive, and
 * _IsWaitContents carries the stage between calls, so a header consumed in one call is completed
 * by a later one. The record size for each command comes from a static table built once. On
 * success the public properties describe the last message, and the next message overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Manager
{
    /// <summary>EQ Analayzerのメッセージをパース・生成するクラス</summary>
    /// <remarks>
    /// パース専用。生成メソッドは未実装。将来的に必要に応じ実装を検討する。
    /// </remarks>
    public class DataStatusMessageParser
    {

        /// <summary>コンストラクタ</summary>
        public DataStatusMessageParser()
        {
            this._IsWaitContents = false;

            
        }


        /* データフォーマット
         * ヘッダ<<<V
         * Direction：1Byte
         * Command：1Byte
         * ContentsLength：2Byte
         * Contents(可変長)
         */

        /// <summary>Direction</summary>
        /// <remarks>EA指示なので’D’(0x44)</remarks>
        public char Direction { get; private set; }

        /// <summary>Command</summary>
        public DataStatusCommand Command { get; private set; }

        /// <summary>ContentsLength</summary>
        public int ContentsLength { get; private set; }

        // Contents
        // EQレポートはコンテンツデータの頭1Byteにデータ件数(N)が入っている。
        // 以降はN件分の、コマンド毎に定義された長さのバイト列列が続く

        /// <summary>コンテンツ内のデータ数</summary>
        public int DataNum { get; private set; }

        /// <summary>Contents内Data部 生データ</summary>
        public List<byte[]> Data { get; private set; }

        /// <summary>コマンド毎のデータ部バイト長</summary>
        private static Dictionary<DataStatusCommand, int> _CommandLengthDictionary;
        
        /// <summary>
        /// Record length in bytes for each command. A command missing from this table makes Parsing
        /// throw KeyNotFoundException when its contents are read, and a zero entry yields empty
        /// records.
        /// </summary>
        static DataStatusMessageParser()
        {
            _CommandLengthDictionary = new Dictionary<DataStatusCommand, int>();
            _CommandLengthDictionary[DataStatusCommand.QueryAlive] = 0;
            _CommandLengthDictionary[DataStatusCommand.ChangePresetNo] = 1;
            _CommandLengthDictionary[DataStatusCommand.NotifyFBSClear] = 3;
            _CommandLengthDictionary[DataStatusCommand.LevelStatus] = 4;
            _CommandLengthDictionary[DataStatusCommand.CompReductionStatus] = 14;
            _CommandLengthDictionary[DataStatusCommand.GateStatus] = 10;
            _CommandLengthDictionary[DataStatusCommand.ContactStatus] = 1;
            _CommandLengthDictionary[DataStatusCommand.UnitStatus] = 9;
            _CommandLengthDictionary[DataStatusCommand.DIPSWStatus] = 2;
            _CommandLengthDictionary[DataStatusCommand.MuteStatus] = 4;
            _CommandLengthDictionary[DataStatusCommand.RealTimeLog] = DataConst.M_LOG_DATASIZE;
            _CommandLengthDictionary[DataStatusCommand.ChangeVolume] = 3;
            _CommandLengthDictionary[DataStatusCommand.ChangeFilter] = 4;

            //フィルター/FBS値通知の追加 2014/07/16
            _CommandLengthDictionary[DataStatusCommand.ChangeFBS] = 3;
            _CommandLengthDictionary[DataStatusCommand.ChangeComp] = 3;
            _CommandLengthDictionary[DataStatusCommand.ChangeGate] = 3;

            //------------------------------------------------------------
            // ミュートの音声レベルメーターの値変更通知追加 2014/08/01
            //------------------------------------------------------------
            _CommandLengthDictionary[DataStatusCommand.ChangeMute] = 3;
            _CommandLengthDictionary[DataStatusCommand.EnableNotifyChangeFBS] = 0;

        }

        /// <summary>
        /// パース処理
        /// </summary>
        /// <param name="fq">パース対象データのキュー</param>
        public bool Parsing(FIFOQueue fq)
        {
            // Returns true only when one whole message has been consumed. False means more bytes
            // are needed, and the stage is kept for the next call.
            var bComplete = false;

            // Nothing is read until all four header bytes are queued, so a partial header stays in
            // the queue.
            if (this._IsWaitContents == false)
            {
                //Contents待ちでない=ヘッダ解析待ち
                if (fq.GetCount() >= 4)
                {
                    //ヘッダ長の4バイト分受信済について
                    byte[] aryRead = fq.Read(4);

                    //Direction：1Byte
                    var sDirection = Encoding.ASCII.GetString(aryRead, 0, 1);
                    this.Direction = sDirection[0];
                    // A wrong direction byte empties the whole queue and then throws, so the next
                    // call starts from an empty queue.
                    if (this.Direction != 'D')
                    {
                        fq.Clear();
                        throw new Exception("Format Error");
                    }

                    //Command：1Byte
                    this.Command = (DataStatusCommand)aryRead[1];

                    //ContentsLength：2Byte
                    this.ContentsLength = EndianHelper.Change(BitConverter.ToInt16(aryRead, 2));

                    // A zero or negative length completes the message with no contents read. Data
                    // and DataNum then still hold the previous message's values.
                    if (this.ContentsLength < 1)
                    {
                        //CotentsDataの無いコマンド ＞＞＞正常終了
                        bComplete = true;
                    }
                    else
                    {
                        //次はCotentsDataが受信できるのを待つ
                        this._IsWaitContents = true;
                    }
                }
            }

            // Checked after the header stage in the same call, so a header and its contents that
            // are both already queued complete in one call.
            if (this._IsWaitContents == true)
            {
                //Contents待ち
                if (fq.GetCount() >= this.ContentsLength)
                {
                    //ContentsLengthの長さの生データ
                    byte[] aryRead = fq.Read(this.ContentsLength);

                    //次はヘッダ解析待ち
                    this._IsWaitContents = false;

                    var oMemory = new MemoryStream(aryRead);
                    var readReader = new BinaryReader(oMemory);

                    //Contents部の解析
                    this.Data = new List<byte[]>();
                    // Example: LevelStatus records are 4 bytes, so ContentsLength 9 holds a count
                    // byte of 2 followed by two 4-byte records.
                    int iNum = readReader.ReadByte();
                    int iCommandLength = _CommandLengthDictionary[this.Command];

                    for (int i = 0; i < iNum; i++)
                    {
                        // ReadBytes returns fewer bytes rather than failing when the contents end
                        // early, so a short record is stored as it is. Bytes beyond the N records
                        // are ignored.
                        this.Data.Add(readReader.ReadBytes(iCommandLength));
                    }

                    this.DataNum = iNum;

                    bComplete = true;
                }
            }

            return bComplete;
        }

        /// <summary>コンテンツデータ部まで受信したかどうか判定するフラグ</summary>
        private bool _IsWaitContents;

    }
}
