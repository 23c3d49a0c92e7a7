/*
 * Singleton holding maintenance logs in two lists: real-time logs from the unit and logs read from
 * CSV files. ParseLogData decodes fixed-size binary records. ApplyRecievedFTPData replaces the
 * whole real-time list and raises the refresh event. ApplyStatusDataAsync appends records one at a
 * time and raises a per-record event. Saving and opening show modal Windows Forms file dialogs and
 * block until the user closes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// メンテナンスログ（ユニットのリアルタイムログとCSVファイルのログ）を保持するクラス(シングルトン)
    /// </summary>
    public class DataLog : DispatcherObject
    {
        #region 変数/プロパティ/コンストラクタ

        /// <summary>
        /// Created eagerly when the type is first used, and the private constructor makes this the
        /// only instance.
        /// </summary>
        private static readonly DataLog _Instance = new DataLog();

        public static DataLog Instance
        {
            get { return _Instance; }
        }

        private DataLog()
        {
            this.RealTimeLogs = new List<MaintenanceLogDataObj>();
            this.CSVFileLogs = new List<MaintenanceLogDataObj>();
        }

        /// <summary>
        /// ユニットから受信したログ
        /// </summary>
        public List<MaintenanceLogDataObj> RealTimeLogs { get; private set; }

        /// <summary>
        /// CSVファイルから読み込んだログ
        /// </summary>
        public List<MaintenanceLogDataObj> CSVFileLogs { get; private set; }

        #endregion

        #region 各通知イベント

        /// <summary>
        /// リアルタイムログ全体が入れ替わった
        /// </summary>
        public event EventHandler NotifyRefreshRealTimeLogView;

        /// <summary>
        /// リアルタイムログが1件届いた
        /// </summary>
        public event EventHandler<NotifyRealTimeLogDataUpdatedEventArgs> NotifyRealTimeLogDataUpdated;

        #endregion

        #region public メソッド

        /// <summary>
        /// リアルタイムログの初期化
        /// </summary>
        public void Initialize()
        {
            // Clears the existing list in place, unlike the FTP path, which swaps in a new list;
            // views are told to refresh in both cases.
            this.RealTimeLogs.Clear();
            this.RefreshRealTimeLogView();
        }

        /// <summary>
        /// FTPで受信したログファイル（32byteのログを並べたもの）をリアルタイムログにする
        /// </summary>
        public void ApplyRecievedFTPData(byte[] aryData)
        {
            try
            {
                // Every record in one batch is stamped with this same PC-side time string, in
                // addition to the time field read from the record.
                string strStatusTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                List<MaintenanceLogDataObj> lstLog = new List<MaintenanceLogDataObj>();
                // Only whole records are read. With a record size of 32 and 100 bytes of data,
                // offsets 0, 32 and 64 are parsed and the trailing 4 bytes are dropped.
                for (int nOffset = 0; nOffset + DataConst.M_LOG_DATASIZE <= aryData.Length; nOffset += DataConst.M_LOG_DATASIZE)
                {
                    MaintenanceLogDataObj objLog = ParseLogData(aryData, nOffset, strStatusTime);
                    // 未使用のログ領域は読み飛ばす
                    if (objLog.EventKind != LogEventKind.None)
                    {
                        lstLog.Add(objLog);
                    }
                }

                // Swaps the list reference. If anything above throws, the previous list stays
                // untouched and no refresh is raised.
                this.RealTimeLogs = lstLog;
                this.RefreshRealTimeLogView();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// ステータスポートで受信したリアルタイムログを追加する
        /// </summary>
        public void ApplyStatusDataAsync(List<byte[]> lstData, DataStatusMaster nStatusMaster)
        {
            try
            {
                string strStatusTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                // Each byte array is one record parsed from offset 0. Unlike the FTP path, records
                // whose kind is None are kept here.
                foreach (byte[] aryData in lstData)
                {
                    MaintenanceLogDataObj objLog = ParseLogData(aryData, 0, strStatusTime);
                    this.RealTimeLogs.Add(objLog);

                    // One event is raised per record. An exception midway keeps the records
                    // already added and skips the rest of the batch.
                    if (this.NotifyRealTimeLogDataUpdated != null)
                    {
                        this.NotifyRealTimeLogDataUpdated(this, new NotifyRealTimeLogDataUpdatedEventArgs(objLog));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// リアルタイムログをCSVファイルに保存する
        /// </summary>
        public void SaveRealTimeDataFile()
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "CSV (*.csv)|*.csv";
            saveFileDialog.DefaultExt = "csv";
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Writes one line per log, taken from GetCSVRow, replacing any existing file;
                // exceptions from the write reach the caller.
                File.WriteAllLines(saveFileDialog.FileName, this.RealTimeLogs.Select(objLog => objLog.GetCSVRow()).ToArray());
            }
        }

        /// <summary>
        /// CSVファイルのログを読み込む
        /// </summary>
        /// <returns>読み込んだらtrue</returns>
        public bool OpenDataFile()
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "CSV (*.csv)|*.csv";
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                // Cancelling the dialog leaves CSVFileLogs unchanged.
                return false;
            }

            try
            {
                List<MaintenanceLogDataObj> lstLog = new List<MaintenanceLogDataObj>();
                foreach (string strRow in File.ReadAllLines(openFileDialog.FileName))
                {
                    // Empty lines are skipped, and every other line is split on each comma into
                    // the fields passed to the log constructor.
                    if (strRow.Length > 0)
                    {
                        lstLog.Add(new MaintenanceLogDataObj(strRow.Split(',')));
                    }
                }

                // The list is swapped only after every row has parsed, so a bad row keeps the
                // earlier CSV logs and the method returns false.
                this.CSVFileLogs = lstLog;
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// リアルタイムログ表示を更新させる（単体テスト用）
        /// </summary>
        public void TestMethod()
        {
            this.RefreshRealTimeLogView();
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// 32byteのログ1件を解析する
        /// Time(4) EventKind(1) Contents(19) Counter(4) 予備(4)
        /// </summary>
        private static MaintenanceLogDataObj ParseLogData(byte[] aryData, int nOffset, string strStatusTime)
        {
            // Offsets follow the layout in the summary: time at 0, kind at 4, 19 content bytes at
            // 5 through 23, counter at 24, and bytes 28 to 31 left unread. EndianHelper.Change is
            // applied to each value BitConverter reads in machine order.
            UInt32 unTime = EndianHelper.Change(BitConverter.ToUInt32(aryData, nOffset));
            byte byteKind = aryData[nOffset + 4];
            byte[] aryContents = new byte[19];
            Array.Copy(aryData, nOffset + 5, aryContents, 0, aryContents.Length);
            UInt32 unCounter = EndianHelper.Change(BitConverter.ToUInt32(aryData, nOffset + 24));

            return new MaintenanceLogDataObj(unTime, byteKind, aryContents, unCounter, strStatusTime);
        }

        private void RefreshRealTimeLogView()
        {
            // Nothing happens when no handler is subscribed.
            if (this.NotifyRefreshRealTimeLogView != null)
            {
                this.NotifyRefreshRealTimeLogView(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
