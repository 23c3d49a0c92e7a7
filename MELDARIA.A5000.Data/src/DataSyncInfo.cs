/*
 * Tracks one sync item's timestamps, dates and transfer buffer for binding. Local values come from
 * a buffered timestamp, or from the DataStatic store when none is buffered; remote values come
 * from the DataDynamic store. A timestamp of -1 means no time and shows as DateTime.MaxValue.
 * SetData commits what ClearBuffer reset and what SetDataToBuffer and LocalTimeStampBuffer filled,
 * so those calls must come first. IsDifferent compares the two stores.
 */
using System;
using System.Linq;

using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data {
    /// <summary>
    /// データ同期情報クラス
    /// </summary>
    public class DataSyncInfo : MELDARIA.MVVMHelper.DataModelBase {
        #region 定数

        /// <summary>
        /// Sentinel meaning no time: LocalDate and UnitDate return DateTime.MaxValue for it, and
        /// IsDifferent compares counters when both stores hold it.
        /// </summary>
        const long FILETIME_UNIT = -1;

        #endregion

        #region フィールド
        long _LocalTimeStampBuffer;
        CONNECTSTATUS _status;
        DIRECTION _direction;
        /// <summary>
        /// Always 1024 bytes: SetDataToBuffer copies exactly that many, and ClearBuffer replaces it
        /// with a new zeroed array of the same size.
        /// </summary>
        byte[] _FTPBuffer = new byte[1024];
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataSyncInfo(SyncItem item) {
            SynItem = item;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 同期情報を返す
        /// </summary>
        public SyncItem SynItem { get; private set; }

        /// <summary>
        /// ステータス
        /// </summary>
        public CONNECTSTATUS Status {
            get {
                return _status;
            }
            set {
                _status = value;
                OnNotifyPropertyChanged("Status");
                // UnitDate depends on Status because it returns MinValue while Checking, so bound
                // dates refresh when the status changes.
                OnNotifyPropertyChanged("UnitDate");
            }
        }

        /// <summary>
        /// データの送信か受信かだけを示す
        /// </summary>
        public DIRECTION Direction {
            get {
                return _direction;
            }
            set {
                _direction = value;
                OnNotifyPropertyChanged("Direction");
            }
        }

        /// <summary>
        /// PC側のデータタイムスタンプを返す
        /// </summary>
        public long LocalTimeStamp {
            get {
                // Zero means nothing is buffered, so the value comes from the DataStatic store.
                // This fallback holds after ClearBuffer until LocalTimeStampBuffer is set.
                if (LocalTimeStampBuffer == 0) {
                    return DataStatic.TimeStampData.GetTimeStamp((int)SynItem);
                }
                return LocalTimeStampBuffer;
            }
        }

        /// <summary>
        /// ユニットのデータタイムスタンプを返す
        /// </summary>
        public long RemoteTimeStamp {
            get {
                return DataDynamic.TimeStampData.GetTimeStamp((int)SynItem);
            }
            set {
                DataDynamic.TimeStampData.SetTimeStamp(value, (int)SynItem);
                OnNotifyPropertyChanged("UnitDate");
            }
        }

        /// <summary>
        /// PC側の時間を返す
        /// </summary>
        public DateTime LocalDate {
            get {
                if (SynItem == SyncItem.MainUnit) {
                    return DateTime.MinValue;
                }
                long ts = LocalTimeStamp;
                if (ts != FILETIME_UNIT) {
                    // FromFileTimeUtc reads ts as 100-nanosecond ticks since 1601 UTC. Negative
                    // values other than -1 throw ArgumentOutOfRangeException here.
                    return DateTime.FromFileTimeUtc(ts).ToLocalTime();
                } else {
                    return DateTime.MaxValue;
                }
            }
        }

        /// <summary>
        /// ユニットの時間を返す。設定するとﾌｧｲﾙ時間に変換する
        /// </summary>
        public DateTime UnitDate {
            get {
                if (SynItem == SyncItem.MainUnit) {
                    return DateTime.MinValue;
                }
                if (Status == CONNECTSTATUS.Checking) {
                    return DateTime.MinValue;
                }
                long ts = RemoteTimeStamp;
                if (ts != FILETIME_UNIT) {
                    
                    // An out-of-range value makes FromFileTimeUtc throw. The catch retries once
                    // with EndianHelper.Change applied, and if that also fails the getter returns
                    // MinValue instead of throwing.
                    try {
                        // 取得した値を変換する
                        DateTime dt = DateTime.FromFileTimeUtc(ts).ToLocalTime();
                        return dt;
                    } catch {
                        // 変換できなたったとき（E.g. 異なるｴﾝﾃﾞｨｱﾝ）
                        try {
                            // 取得した値をバイトオーダー変換してから、再度変換する
                            return DateTime.FromFileTimeUtc(EndianHelper.Change((long)ts)).ToLocalTime();
                        } catch {
                            // 変換できなかったとき
                        }
                    }
                    return DateTime.MinValue;
                } else {
                    return DateTime.MaxValue;
                }
            }
            set {
                // ToFileTimeUtc throws for dates before 1601. RemoteTimeStamp's setter already
                // raises UnitDate, so the next line raises it a second time.
                RemoteTimeStamp = value.ToFileTimeUtc();
                OnNotifyPropertyChanged("UnitDate");
            }
        }

        /// <summary>
        /// 送信先のﾌｧｲﾙ名を返す
        /// </summary>
        public string RemoteFileName {
            get {
                if (IsStatic) {
                    // IsStatic is true only for Static1, so this branch yields "static01.dat".
                    // Other items are numbered from Preset1 plus one: Preset1 gives
                    // "preset01.dat", and the item two after it gives "preset03.dat".
                    return string.Format("static{0:D2}.dat", ((int)SynItem - (int)SyncItem.Static1 + 1));
                }
                return string.Format("preset{0:D2}.dat", ((int)SynItem - (int)SyncItem.Preset1 + 1));
            }
        }

        bool IsStatic {
            get {
                SyncItem item = SynItem;
                if (item == SyncItem.Static1) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 取得前のタイムスタンプを返す
        /// </summary>
        public long LocalTimeStampBuffer {
            get {
                return _LocalTimeStampBuffer;
            }
            set {
                _LocalTimeStampBuffer = value;
                OnNotifyPropertyChanged("LocalDate");
            }
        }

        /// <summary>
        /// 同期データバッファを返す
        /// </summary>
        public byte[] FTPBuffer {
            get {
                return _FTPBuffer;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 設定値が異なるかどうかを確認します。
        /// </summary>
        /// <returns>異なるならtrue</returns>
        public bool IsDifferent() {
            // uts is read from the DataStatic store and lts from DataDynamic, both at the item's
            // integer index.
            long uts = DataStatic.TimeStampData.GetTimeStamp((int)SynItem);
            long lts = DataDynamic.TimeStampData.GetTimeStamp((int)SynItem);
            // Timestamps decide only when they are not both -1. If exactly one is -1, they differ
            // and true is returned. When both are -1, the change counters decide.
            if (uts == -1 && lts == -1) {
                long countUts = DataStatic.TimeStampData.GetCounter((int)SynItem);
                long countLts = DataDynamic.TimeStampData.GetCounter((int)SynItem);
                return (countUts != countLts);
            } else {
                return uts != lts;
            }
        }

        /// <summary>
        /// バッファにコピーする
        /// </summary>
        /// <param name="data">コピー元のデータ</param>
        public void SetDataToBuffer(byte[] data) {
            // Copies the first 1024 bytes and ignores any extra. A shorter array throws
            // ArgumentException and null throws ArgumentNullException.
            System.Array.Copy(data, _FTPBuffer, 1024);
        }
        /// <summary>
        /// ユニット上で受け取った同期値を確定させる
        /// </summary>
        public void SetData() {
            if (IsStatic) {
                // Static1 data goes to DataStatic and every other item to DataParam.
                DataStatic.Instance.SetStaticData(_FTPBuffer, (int)SynItem);
            } else {
                DataParam.Instance.SetStaticData(_FTPBuffer, (int)SynItem);
            }
            // Storing the buffered timestamp in DataStatic lets LocalTimeStamp keep reporting it
            // after ClearBuffer sets the buffer back to zero.
            DataStatic.TimeStampData.SetTimeStamp(_LocalTimeStampBuffer, (int)SynItem);

            OnNotifyPropertyChanged("LocalDate");
        }
        /// <summary>
        /// バッファの同期値を返す
        /// </summary>
        public byte[] GetData() {
            if (IsStatic) {
                return DataStatic.Instance.GetStaticData((int)SynItem);
            }
            return DataParam.Instance.GetStaticData((int)SynItem);
        }


        /// <summary>
        /// 要求前初期化
        /// </summary>
        public void ClearBuffer() {
            // A new array is assigned rather than zeroing the old one, so a reference taken
            // earlier from FTPBuffer keeps its bytes. Resetting the timestamp raises no
            // notification.
            _FTPBuffer = Enumerable.Repeat((byte)0, 1024).ToArray();
            _LocalTimeStampBuffer = 0;
        }
        #endregion
    }
}
