/*
 * Observable model of one device's connection check, holding its IP address, a status that starts
 * as Searching, and a firmware version derived from that status. Because Version is computed from
 * Status, the Status setter raises change notifications for both, so bound views refresh the
 * version whenever the status changes.
 */
using System.Net;
using MELDARIA.A5000.Data;
using static MELDARIA.A5000.Data.DataDynamic;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.Network.Models
{
    /// <summary>
    /// 接続チェック結果を格納するデータモデルクラス
    /// </summary>
    public class ConnectCheckInfo : DataModelBase
    {
        #region //  インスタンス変数

        private ConnectingCommStatus _status;
        #endregion

        #region //  コンストラクタ

        public ConnectCheckInfo(IPAddress ip)
        {
            IPAddress = ip;
            Status = ConnectingCommStatus.Searching;
        }
        #endregion

        #region //  プロパティ

        /// <summary>
        /// 通信先IP情報
        /// </summary>
        public IPAddress IPAddress { get; private set; } 
        /// <summary>
        /// FW情報
        /// </summary>
        public byte[] Version
        {
            get 
            {
                // Version is null while the status is Searching or NotFound. OK and any other
                // status read the first entry of VersionData.GetFirmVersion().
                switch (Status)
                {
                    case ConnectingCommStatus.Searching:
                    case ConnectingCommStatus.NotFound:
                        return null;

                    case ConnectingCommStatus.OK:
                    default:
                        return VersionData.GetFirmVersion()[0];
                }
            }
        }
        /// <summary>
        /// 対象機器の状態
        /// </summary>
        public ConnectingCommStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                OnNotifyPropertyChanged("Status");
                OnNotifyPropertyChanged("Version");
            }
        }
        #endregion
    }
}
