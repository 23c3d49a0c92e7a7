/*
 * Holds the raw parameter memory as 1024-byte buffers: index 0 is the edit area, and each further
 * index is one memory number from DataConst.MemoryNoEnumeration. Per-BOXNO send and query flags
 * record pending traffic. Presets move between the buffers by whole-buffer copies. PresetLoad
 * copies a preset into the edit area and raises CurrentDataChanged. Store copies the edit area
 * back out and raises Stored. Parameter objects serialize themselves into a buffer at addresses
 * worked out from BOXNO by the address and length helpers. All buffers and flags are static and
 * shared through the single Instance. FileLoad and FileSave stream the edit area and then each
 * memory in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MELDARIA.WPFHelper;
using System.Windows.Input;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// データパラメーターの実態クラス
    /// </summary>
    public class DataParam
        : DataBase
        , IParamEditData
    {
        #region 内部変数

        /// <summary>
        /// パラメータのデータ領域の配列
        /// </summary>
        static private List<byte[]> _DSPDataList = new List<byte[]>();

        /// <summary>
        /// BOXNOに対応した送信待機中か否かのフラグの集合
        /// </summary>
        /// <remarks>
        /// TOAコンソールの動作上、各BOXNO毎に排他。　→　エディタ周りで変更された際は、そのBOXを送信していいかを保持する。
        /// </remarks>
        static private Dictionary<BOXNO, bool> _SendFlagDictionary = new Dictionary<BOXNO, bool>();

        /// <summary>
        /// BOXNOに対応した受信要求中か否かのフラグの集合
        /// </summary>
        static private Dictionary<BOXNO, bool> _QueryFlagDictionary = new Dictionary<BOXNO, bool>();

        /// <summary>
        /// インスタンス
        /// </summary>
        static private DataParam _Instance = new DataParam();

        /// <summary>
        /// These two events are per instance, while the three below are static; subscribers reach
        /// both kinds through the single Instance.
        /// </summary>
        private EventHandler<NotifyDataParamUpdatedEventArgs> _SendFlagUpdated;
        private EventHandler<NotifyDataParamUpdatedEventArgs> _QueryFlagUpdated;
        private static EventHandler<NotifyStoreRequestEventArgs> _Stored;
        private static EventHandler EditModeChangedEvent;
        private static EventHandler<NotifyChangePresetMemoryEventArgs> _CurrentDataChanged;

        #endregion

        #region 構築
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private DataParam() 
        {
            // Runs from the static initializer of _Instance, which is declared after the buffer
            // list and both flag dictionaries; static fields initialize in textual order, so
            // moving _Instance above them would make these Add calls hit null.
            try
            {
                // DSPデータエリア領域
                _DSPDataList.Add(new byte[1024]);
                foreach (int no in DataConst.MemoryNoEnumeration())
                {
                    _DSPDataList.Add(new byte[1024]);
                }

                // データ送受信フラグリストの構築
                foreach (BOXNO boxNo in DataConst.BOXNOEnumeration())
                {
                    _SendFlagDictionary.Add(boxNo, false);
                    _QueryFlagDictionary.Add(boxNo, false);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so a failure here surfaces as a
                // failed type initialization of DataParam.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion

        public static DataParam Instance
        {
            get
            {
                return _Instance;
            }
        }

        #region IParamEditData メンバ

        /// <summary>
        /// 編集モードか否か
        /// </summary>
        private bool _IsEditing = false;
        /// <summary>
        /// Returns the same singleton as Instance, typed as the editing interface.
        /// </summary>
        public static IParamEditData ParamEditData
        {
            get
            {
                return Instance;
            }
        }

        public bool IsEditing
        {
            get { return _IsEditing; }
            set 
            {
                // Setting the current value again raises nothing.
                if (_IsEditing == value) return;
                _IsEditing = value;
                if (EditModeChangedEvent != null)
                {
                    EditModeChangedEvent(this, new System.EventArgs());
                    // Asks WPF to re-query CanExecute so command-bound controls pick up the new
                    // edit mode. It runs only when a handler is attached.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        public event EventHandler<NotifyDataParamUpdatedEventArgs> SendFlagUpdated
        {
            add { _SendFlagUpdated += value; }
            remove { _SendFlagUpdated -= value; }
        }

        public event EventHandler<NotifyDataParamUpdatedEventArgs> QueryFlagUpdated
        {
            add { _QueryFlagUpdated += value; }
            remove { _QueryFlagUpdated -= value; }
        }

        public static event EventHandler<NotifyStoreRequestEventArgs> Stored
        {
            add { _Stored += value; }
            remove { _Stored -= value; }
        }

        /// <summary>
        /// 編集モード変更イベント
        /// </summary>
        public static event EventHandler EditModeChanged
        {
            add { EditModeChangedEvent += value; }
            remove { EditModeChangedEvent -= value; }
        }

        /// <summary>
        /// カレントのパラメータ情報が変更されたかを通知する
        /// </summary>
        public static event EventHandler<NotifyChangePresetMemoryEventArgs> CurrentDataChanged
        {
            add { _CurrentDataChanged += value; }
            remove { _CurrentDataChanged -= value; }
        }

        /// <summary>
        /// 送受信フラグを全て落とす。
        /// </summary>
        public void Initialize()
        {
            // Only BOXNOs from the enumeration are touched; those are exactly the keys the
            // constructor added.
            foreach (BOXNO boxNo in DataConst.BOXNOEnumeration())
            {
                if (_SendFlagDictionary.ContainsKey(boxNo))
                {
                    _SendFlagDictionary[boxNo] = false;
                }

                if (_QueryFlagDictionary.ContainsKey(boxNo))
                {
                    _QueryFlagDictionary[boxNo] = false;
                }
            }
        }

        #endregion

        #region IDataBase メンバ
        /// <summary>
        /// データのファイルデータをオブジェクトに読み込む（アプリ全体のデータと共用する）
        /// </summary>
        /// <param name="ms">ファイルデータ</param>
        /// <param name="nFileVersion">ファイルバージョン</param>
        public override void FileLoad(Stream ms, uint nFileVersion)
        {
            try
            {
                //まずは旧PRESET1部分をロードする
                using (MemoryStream msBuffer = new MemoryStream())
                {
                    // File layout is the edit area first, then one 1024-byte block per memory
                    // number in enumeration order, matching FileSave.
                    byte[] aryBuffer = new byte[1024];
                    int iReadSize = ms.Read(aryBuffer, 0, aryBuffer.Length);
                    if (iReadSize > 0)
                    {
                        msBuffer.Write(aryBuffer, 0, iReadSize);
                    }

                    //プリセットごとに格納されているものを読み込む（これまでのプリセット+カレント編集中のプリセット）
                    foreach (int nMemoryNo in DataConst.MemoryNoEnumeration())
                    {
                        aryBuffer = new byte[1024];  //サイズが大きいので、適宜確保
                        iReadSize = ms.Read(aryBuffer, 0, aryBuffer.Length);
                        // Stops at end of stream, so a shorter file leaves the remaining buffers
                        // unchanged.
                        if (iReadSize <= 0)
                        {
                            break;
                        }
                        msBuffer.Write(aryBuffer, 0, iReadSize);
                    }

                    //格納する
                    byte[] aryData = msBuffer.ToArray();
                    int dataIndex = 0;
                    int mainIndex = 0;
                    // Bytes are spread across consecutive buffers by position; e.g. 1500 bytes
                    // fill all of buffer 0 and the first 476 bytes of buffer 1.
                    foreach (byte data in aryData)
                    {
                        _DSPDataList[mainIndex][dataIndex] = data;
                        dataIndex += 1;
                        if (dataIndex == 1024)
                        {
                            dataIndex = 0;
                            mainIndex += 1;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                //読み込みエラーの発見
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// データのオブジェクトをファイルに保存する（アプリ全体のデータと共用する）
        /// </summary>
        /// <param name="ms">ファイルデータ</param>
        /// <param name="nFileVersion">ファイルバージョン</param>
        public override void FileSave(Stream ms, uint nFileVersion)
        {
            // Writes every buffer at full length, edit area first, so the output is 1024 bytes
            // times (1 + number of memories).
            ms.Write(_DSPDataList[0], 0, _DSPDataList[0].Length);
            foreach (int nMemoryNo in DataConst.MemoryNoEnumeration())
            {
                ms.Write(_DSPDataList[nMemoryNo], 0, _DSPDataList[nMemoryNo].Length);
            }
        }
        #endregion

        #region プリセットのロード&セーブ

        /// <summary>
        /// プリセットを読み込む
        /// </summary>
        /// <param name="nMemoryArea">プリセットの番号(1～16：プリセット。0：編集エリア)</param>
        /// <remarks>
        /// 編集エリアにプリセットをコピーして、それを購読しているおブジェクトに通知する
        /// </remarks>
        public void PresetLoad(int nMemoryArea, bool bReloadAll)
        {
            // Accepts 0, the edit area itself, as well as presets 1-16.
            if (nMemoryArea < 0 || nMemoryArea > 16)
            {
                LoggingHelper.WriteLogWithTime(string.Format("無効なプリセット番号のロード命令です nMemoryArea={0}", nMemoryArea));
                return;
            }

            //編集エリアへのデータの受け渡しを行う
            System.Array.Copy(_DSPDataList[nMemoryArea], _DSPDataList[0], 1024);

            // Loading preset 0 copies the edit area onto itself and leaves edit mode as it was; a
            // real preset load ends editing.
            if (nMemoryArea != 0)
            {
                IsEditing = false;
            }

            //オブジェクトに通知
            ReadFromDataArray(nMemoryArea);
        }

        /// <summary>
        /// ストアを行う
        /// </summary>
        /// <param name="nMemoryArea">プリセットの番号(1～16)</param>
        /// <remarks>
        /// 編集エリアのデータをプリセットにコピーして、変更を通知する
        /// </remarks>
        public void Store(int nMemoryArea, long nLastUpdate)
        {
            // Area 0 passes this check and would copy the edit area onto itself.
            if (nMemoryArea < 0 || nMemoryArea > 16)
            {
                LoggingHelper.WriteLogWithTime(string.Format("無効なプリセット番号へのストア命令です nMemoryArea={0}", nMemoryArea));
                return;
            }

            //編集エリアの先頭1024(0～1023)までの範囲で保存するプリセットの最終更新時間を変更する
            DataStatic.Instance.SetTimeStamp(nLastUpdate, nMemoryArea);

            //編集エリアのデータを指定したプリセットに上書きコピーする
            System.Array.Copy(_DSPDataList[0], _DSPDataList[nMemoryArea], 1024);

            // Cleared before Stored is raised, so handlers already see the non-editing state.
            IsEditing = false;

            //編集通知を行い、通知を受け取ったGWでX_xCON_RQ_TDAT_WRITEを呼び出す
            if (_Stored != null)
            {
                // Raised with a null sender; handlers get the target area and the same timestamp
                // passed to SetTimeStamp.
                _Stored(null, new NotifyStoreRequestEventArgs(nMemoryArea, nLastUpdate));
            }
        }
        #endregion

        #region TimeStamp
        /// <summary>
        /// 最終更新タイムスタンプのリフレッシュ
        /// </summary>
        public void RefreshTimeStamp()
        {
            //現在日時を最終更新タイムスタンプとして変換する
            DataStatic.Instance.SetAllTimeStamp(DateTime.Now.ToFileTimeUtc());
        }
        #endregion

        #region 引数以外のデータ構造を使用した変数、廃止予定のもの

        public void SetStaticData(byte[] aryData, int AREA)
        {
            // The input must be exactly as long as the target buffer, normally 1024 bytes;
            // otherwise nothing is copied.
            if (_DSPDataList[AREA].Length != aryData.Length)
            {
                throw new System.ArgumentException("サイズが一致しません", "aryData");
            }

            System.Array.Copy(aryData, _DSPDataList[AREA], aryData.Length);

            //カウンタ値を更新し、命令発行
            DataStatic.Instance.SetCounter(AREA, CalcCounter(AREA));
        }

        public byte[] GetStaticData(int AREA)
        {
            // Returns the buffer minus its last 12 bytes, e.g. 1012 of 1024, while SetStaticData
            // demands the full length, so a round trip needs those 12 bytes added back.
            byte[] aryData = new byte[_DSPDataList[AREA].Length - 12];
            System.Array.Copy(_DSPDataList[AREA], aryData, aryData.Length);

            return aryData;
        }

        #endregion

        #region 編集データの作成・適用

        /// <summary>
        /// 保持データからコンソールに送信する編集データを生成し、メモリストリームを格納する。
        /// </summary>
        /// <param name="ms">編集中のメモリーストリーム</param>
        /// <param name="nBoxNo">対象箇所のBOXNO</param>
        public void CreateSendEditData(MemoryStream ms, BOXNO nBoxNo)
        {
            //送信フラグを下げる
            ResetSendFlagMaster(nBoxNo);
        }

        /// <summary>
        /// 通信から受け取った編集データをオブジェクトに反映する
        /// </summary>
        /// <param name="nBoxNo">対象箇所のBOXNO</param>
        /// <param name="lstData">編集データの本体(リスト)</param>
        public void ApplyEditData(BOXNO nBoxNo, List<byte[]> lstData)
        {
        }
        #endregion

        #region 問い合わせデータのやり取り

        /// <summary>
        /// 保持データからコンソールに送信する編集データを生成し、メモリストリームを格納する。
        /// </summary>
        /// <param name="ms">編集中のメモリーストリーム</param>
        /// <param name="nBoxNo">対象箇所のBOXNO</param>
        public void CreateQueryEditData(MemoryStream ms, BOXNO nBoxNo)
        {
            // 問い合わせフラグを下げるだけ
            ResetQueryFlagMaster(nBoxNo);
        }

        /// <summary>
        /// 問い合わせ用フラグをあげる
        /// </summary>
        /// <param name="nBoxNo">対象箇所のBOXNO</param>
        /// <param name="lstData">編集データの本体(リスト)</param>
        public void SetQueryFlag(BOXNO nBoxNo, List<byte[]> lstData)
        {
            // lstData is not used; only the flag is raised and the event fired.
            SetQueryFlagMaster(nBoxNo);
        }
        #endregion

        #region 操作系

        /// <summary>
        /// 問い合わせ用フラグをあげる
        /// </summary>
        /// <param name="nBoxNo">対象箇所</param>
        private void SetQueryFlagMaster(BOXNO nBoxNo)
        {
            // BOXNOの登録をしているかをチェック
            if ((_QueryFlagDictionary.ContainsKey(nBoxNo)) &&
                (!_QueryFlagDictionary[nBoxNo]))
            {
                // Unregistered BOXNOs are ignored here, but the event below still fires for them
                // and for flags that were already set.
                _QueryFlagDictionary[nBoxNo] = true;
            }

            //queryデータ取得後に実行するメソッドを
            //通信スレッド(GWでRecvThread用に受信処理を発生させる
            if (_QueryFlagUpdated != null)
            {
                _QueryFlagUpdated(null, new NotifyDataParamUpdatedEventArgs(nBoxNo));
            }
        }

        /// <summary>
        /// データ送信用フラグをあげる
        /// </summary>
        /// <param name="nBoxNo">対象箇所</param>
        /// <remarks>GUIスレッドから送信させるためのトリガーとして機能させる。</remarks>
        public void SetSendFlagMaster(BOXNO nBoxNo)
        {
            // BOXNOの登録をしているかをチェック
            if ((_SendFlagDictionary.ContainsKey(nBoxNo)) &&
                (!_SendFlagDictionary[nBoxNo]))
            {
                _SendFlagDictionary[nBoxNo] = true;
            }

            // Raised with a null sender; the args carry only the BOXNO, and handlers check the
            // flag through IsSendFlagEmpty.
            if (_SendFlagUpdated != null)
            {
                _SendFlagUpdated(null, new NotifyDataParamUpdatedEventArgs(nBoxNo));
            }
        }

        /// <summary>
        /// 問い合わせフラグを手動で上げる
        /// </summary>
        /// <param name="nBoxNo">対象箇所</param>
        public void SetQueryRawFlag(BOXNO nBoxNo)
        {
            // BOXNOの登録をしているかをチェック
            if ((_QueryFlagDictionary.ContainsKey(nBoxNo)) &&
                (!_QueryFlagDictionary[nBoxNo]))
            {
                // Sets the flag without raising QueryFlagUpdated, unlike SetQueryFlagMaster.
                _QueryFlagDictionary[nBoxNo] = true;
            }
        }

        /// <summary>
        /// 送信フラグを手動で上げる
        /// </summary>
        /// <param name="nBoxNo">対象箇所</param>
        /// <remarks>GUIスレッドから送信させるためのトリガーとして機能させる。</remarks>
        public void SetSendRawFlag(BOXNO nBoxNo)
        {
            // BOXNOの登録をしているかをチェック
            if ((_SendFlagDictionary.ContainsKey(nBoxNo)) &&
                (!_SendFlagDictionary[nBoxNo]))
            {
                // Sets the flag without raising SendFlagUpdated, unlike SetSendFlagMaster.
                _SendFlagDictionary[nBoxNo] = true;
            }
        }

        /// <summary>
        /// すべてのデータ送信フラグをリセットする
        /// </summary>
        public void ResetAllSendFlag()
        {
            // Keys are collected first so the dictionary is not written to while its key
            // collection is being enumerated.
            List<BOXNO> keyList = new List<BOXNO>();
            foreach (BOXNO nBoxNo in _SendFlagDictionary.Keys)
            {
                // BOXNOの登録をしているかをチェック
                if (_SendFlagDictionary.ContainsKey(nBoxNo))
                {
                    keyList.Add(nBoxNo);
                }
            }

            foreach (BOXNO nBoxNo in keyList)
            {
                _SendFlagDictionary[nBoxNo] = false;
            }
        }

        /// <summary>
        /// 問い合わせ用フラグが空かを取得する
        /// </summary>
        /// <param name="nBoxNo">対象箇所</param>
        /// <returns>問い合わせ用フラグが立っていなければtrue</returns>
        public bool IsQueryFlagEmpty(BOXNO nBoxNo)
        {
            // Unregistered BOXNOs report empty (true), same as a registered flag that is cleared.
            return (_QueryFlagDictionary.ContainsKey(nBoxNo) && _QueryFlagDictionary[nBoxNo]) ? false : true;
        }

        /// <summary>
        /// データ送信用フラグが空かを取得する
        /// </summary>
        /// <param name="nBoxNo">対象箇所</param>
        /// <returns>データ送信用フラグが立っていなければtrue</returns>
        public bool IsSendFlagEmpty(BOXNO nBoxNo)
        {
            // Unregistered BOXNOs report empty (true), same as a registered flag that is cleared.
            return (_SendFlagDictionary.ContainsKey(nBoxNo) && _SendFlagDictionary[nBoxNo]) ? false : true;
        }

        /// <summary>
        /// 問い合わせ用フラグを落とす
        /// </summary>
        /// <param name="nBoxNo">対象箇所</param>
        /// <remarks>通信が成功したら呼ばれる</remarks>
        private void ResetQueryFlagMaster(BOXNO nBoxNo)
        {
            // BOXNOの登録をしているかをチェック
            if (_QueryFlagDictionary.ContainsKey(nBoxNo))
            {
                // Resetting an already-clear or unregistered flag is a no-op and raises no event.
                _QueryFlagDictionary[nBoxNo] = false;
            }
        }

        /// <summary>
        /// データ送信用フラグを落とす
        /// </summary>
        /// <param name="nBoxNo">対象箇所</param>
        /// <remarks>通信が成功したら呼ばれる</remarks>
        private void ResetSendFlagMaster(BOXNO nBoxNo)
        {
            // BOXNOの登録をしているかをチェック
            if (_SendFlagDictionary.ContainsKey(nBoxNo))
            {
                _SendFlagDictionary[nBoxNo] = false;
            }
        }
        #endregion

        #region DataArray系操作
        /// <summary>
        /// DataArray上のアドレスを取得する
        /// </summary>
        public static int GetBoxAddress(BOXNO nBoxNo, ChKind nChKind, int nChannel, int nParamOrder)
        {
            // Unmatched BOXNOs fall through and return 0, which cannot be told apart from a real
            // offset of 0. nChKind plays no part in the result.
            int nAdress = 0;
            switch (nBoxNo)
            {
                case BOXNO.BT_IN_FILTER: //: input 0.95,HPF 0,LPF 140
                    //5つ毎のグループでまとめ、その中の順番を引いて求める。
                    nAdress = DataDef.INEQ_EQ_NUM * nChannel + nParamOrder;
                    break;
                case BOXNO.BT_IN_COMP: //input comp 1,-28.5,-2.2,2,100,16
                    //単なるチャンネル数だけで求められる
                    nAdress = DataConst.ADSP_IN_COMP + nChannel;
                    break;
                case BOXNO.BT_GATE: //input gate 1,1,-61.5,61.5,100,10
                    //単なるチャンネル数だけで求められる
                    nAdress = DataConst.ADSP_GATE + nChannel;
                    break;
                case BOXNO.BT_FBS: //feedback cancel 1,0,0,1,0,0,0,0,0,0,0,0,0,-49.2,0,0,0,0,0,0 の20チャンネル
                    //7つ分の要素の中で求められる
                    nAdress = DataConst.ADSP_FBS + DataDef.FBS_EQ_NUM * nChannel + nParamOrder;
                    break;
                case BOXNO.BT_IN_MUTE: //input mute 0
                    //単独で求められる
                    nAdress = DataConst.ADSP_MUTE;
                    break;
                case BOXNO.BT_IN_VR: //input volume 1,-2.3　のみの20チャンネル
                    //ボリュームなしのチャンネル序数で求められる
                    nAdress = DataConst.ADSP_IN_VR + nChannel;

                    break;
                case BOXNO.BT_OUT_FILTER: //output filter 1,0,150 の10チャンネル
                    // Same base-plus-stride layout as BT_FBS, with stride OUTEQ_EQ_NUM.
                    nAdress = DataConst.ADSP_OUT_FILTER + DataDef.OUTEQ_EQ_NUM * nChannel + nParamOrder;
                    break;
                case BOXNO.BT_SP_FILTER: //speaker filter
                    nAdress = DataConst.ADSP_SP_FILTER + DataDef.SP_EQ_NUM * nChannel + nParamOrder;
                    break;
                case BOXNO.BT_RM_VR: //remote volume 
                    //単独で求められる
                    nAdress = DataConst.ADSP_RM_VR;
                    break;
                case BOXNO.BT_MASTER_VR: //master volume 1 -2.3　のみ
                    //単独で求められる
                    nAdress = DataConst.ADSP_MASTER_VR;
                    break;
                default:
                    break;
            }

            return nAdress;
        }

        /// <summary>
        /// 受信データ全体からパラメータ構造体の開始位置を求める。
        /// </summary>
        public static int GetBoxDataParamTopDataAddress(ChKind nChKind, BOXNO nBoxNo)
        {
            // Returns 0 for BOXNOs with no case, including the BT_NOUSE of the unassigned
            // DataAddressInfo; nChKind does not affect the result.
            int nDataAddress = 0;
            switch (nBoxNo)
            {
                case BOXNO.BT_IN_FILTER:
                    nDataAddress = DataConst.PDSP_IN_FILTER;
                    break;
                case BOXNO.BT_IN_COMP:
                    nDataAddress = DataConst.PDSP_IN_COMP;
                    break;
                case BOXNO.BT_GATE:
                    nDataAddress = DataConst.PDSP_GATE;
                    break;
                case BOXNO.BT_FBS:
                    nDataAddress = DataConst.PDSP_FBS;
                    break;
                case BOXNO.BT_IN_MUTE:
                    nDataAddress = DataConst.PDSP_MUTE;
                    break;
                case BOXNO.BT_IN_VR:
                    nDataAddress = DataConst.PDSP_IN_VR;
                    break;
                case BOXNO.BT_OUT_FILTER:
                    nDataAddress = DataConst.PDSP_OUT_FILTER;
                    break;
                case BOXNO.BT_SP_FILTER:
                    nDataAddress = DataConst.PDSP_SP_FILTER;
                    break;
                case BOXNO.BT_RM_VR:
                    nDataAddress = DataConst.PDSP_RM_VR;
                    break;
                case BOXNO.BT_MASTER_VR:
                    nDataAddress = DataConst.PDSP_MASTER_VR;
                    break;
                default:
                    break;
            }
            return nDataAddress;
        }

        /// <summary>
        /// DSP上のアドレスを取得する
        /// </summary>
        public static int GetStartDataAddress(DataAddressInfo daInfo)
        {

            // Only the box number of daInfo decides the start; its area and parameter are ignored.
            return GetBoxDataParamTopDataAddress(ChKind.None, daInfo.BOXNO);
        }

        /// <summary>
        /// 引数のデータアドレス情報から、先頭アドレスからのパラメータサイズを取得する
        /// </summary>
        /// <param name="daInfo">DataAddressInfo</param>
        /// <returns>先頭アドレスからのパラメータサイズ</returns>
        public static int GetDataByteLength(DataAddressInfo daInfo)
        {

            int nLength = 0;
            switch (daInfo.BOXNO)
            {
                case BOXNO.BT_IN_FILTER:
                    // Works out to 320 bytes.
                    nLength = 64 * 5;
                    break;
                case BOXNO.BT_IN_COMP:
                    nLength = DataConst.SDSP_IN_COMP;
                    break;
                case BOXNO.BT_GATE:
                    nLength = DataConst.SDSP_GATE;
                    break;
                case BOXNO.BT_FBS:
                    nLength = DataConst.SDSP_FBS;
                    break;
                case BOXNO.BT_IN_MUTE:
                    // Works out to 25 bytes.
                    nLength = 20 + 1 + 4;
                    break;
                case BOXNO.BT_IN_VR:    //input volume 1,-2.3　のみの20チャンネル
                    // Works out to 52 bytes.
                    nLength = 20 + 20 + 7 + 5;
                    break;
                case BOXNO.BT_OUT_FILTER:
                    // Works out to 160 bytes.
                    nLength = 64 * 2 + 32;
                    break;
                case BOXNO.BT_SP_FILTER:
                    nLength = DataConst.SDSP_SP_FILTER;
                    break;
                case BOXNO.BT_RM_VR:
                    nLength = DataConst.SDSP_RM_VR;
                    break;
                case BOXNO.BT_MASTER_VR:
                    nLength = DataConst.SDSP_MASTER_VR;
                    break;
                default:
                    break;
            }
            // Unmatched BOXNOs give length 0, so GetDataArray returns an empty array for them.
            return nLength;
        }

        /// <summary>
        /// 対象のメモリエリアから指定した箇所の筒中データを取得する
        /// </summary>
        public static byte[] GetDataArray(int nMemoryNo, DataAddressInfo daInfo)
        {
            byte[] aryData = new byte[0];

            int nStartAddress = GetStartDataAddress(daInfo);
            int nLength = GetDataByteLength(daInfo);

            // Start and length both come from the BOXNO alone.
            byte[] aryTemp = GetDataArray(nMemoryNo, nStartAddress, nLength);

            // Concatenating onto the empty array just copies aryTemp. If the memory number is
            // outside 0-16, aryTemp is null and Concat throws ArgumentNullException.
            aryData = aryData.Concat(aryTemp).ToArray();

            return aryData;
        }

        /// <summary>
        /// 開始アドレスから指定した長さだけデータを取得する
        /// </summary>
        static private byte[] GetDataArray(int nMemoryArea, int nAddress, int nLength)
        {
            if (nMemoryArea < 0 || nMemoryArea > 16)
            {
                return null;
            }

            // Wraps the live buffer without copying it; reads come straight from shared state.
            using (MemoryStream ms = new MemoryStream(_DSPDataList[nMemoryArea]))
            {
                ms.Seek(nAddress, SeekOrigin.Begin);
                byte[] aryData = new byte[nLength];
                // A range past the end of the 1024-byte buffer yields a short read; the returned
                // array still has nLength bytes, with the tail left zero.
                ms.Read(aryData, 0, nLength);
                return aryData;
            }
        }

        /// <summary>
        /// DataArrayに辞書にあるオブジェクトすべてを書き込む
        /// </summary>
        public static void WriteToDataArray(Dictionary<DataAddressInfo, List<IParamData>> dicCurrentDataObj, int nMemoryArea)
        {
            if (nMemoryArea < 0 || nMemoryArea > 16)
            {
                return;
            }

            // A MemoryStream over an existing array cannot grow, so any object writing past byte
            // 1023 throws.
            using (MemoryStream ms = new MemoryStream(_DSPDataList[nMemoryArea]))
            {
                foreach (var info in dicCurrentDataObj.Values)
                {
                    foreach (IParamData data in info)
                    {
                        // Each object is positioned at its own DataAddress; where addresses
                        // overlap, the object written later wins, in dictionary iteration order.
                        ms.Seek(data.DataAddress, SeekOrigin.Begin);
                        data.Write(ms);
                    }
                }
            }
        }

        /// <summary>
        /// 編集領域に提示したプリセットデータを扱うデータオブジェクトすべてをコピーする
        /// </summary>
        static private void ReadFromDataArray(int nNewPresetNo)
        {
            // Copies nothing itself; subscribers are expected to re-read their values from the
            // buffers after this notification.
            if (_CurrentDataChanged != null)
            {
                _CurrentDataChanged(null, new NotifyChangePresetMemoryEventArgs(nNewPresetNo));
            }
        }

        /// <summary>
        /// 書き込んでおいたプリセット1に対してすべてのデータオブジェクトを書き込む
        /// </summary>
        public static void InitializeDataArray(Dictionary<DataAddressInfo, List<IParamData>> dicCurrentDataObj)
        {
            // Always writes into the edit area, without the range check that WriteToDataArray
            // does.
            using (MemoryStream ms = new MemoryStream(_DSPDataList[0]))
            {
                foreach (var info in dicCurrentDataObj.Values)
                {
                    foreach (IParamData data in info)
                    {
                        ms.Seek(data.DataAddress, SeekOrigin.Begin);
                        data.Write(ms);
                    }
                }
            }

            //カレント情報をすべてのメモリにコピーしておく
            foreach (int no in DataConst.MemoryNoEnumeration())
            {
                // Every memory starts as a copy of the freshly written edit area.
                System.Array.Copy(_DSPDataList[0], _DSPDataList[no], 1024);
            }
        }
        #endregion

        #region エリア別保留データ、現在は廃止予定
        /// <summary>
        /// 対象データ領域のカウンタ値を計算する
        /// </summary>
        public UInt32 CalcCounter(int presetNo)
        {
            // Reads the 4 bytes at offsets 1016-1019 of the buffer in machine byte order; these
            // lie inside the last 12 bytes that GetStaticData leaves out.
            return BitConverter.ToUInt32(_DSPDataList[presetNo], 1016);
        }
        #endregion
    }
}
