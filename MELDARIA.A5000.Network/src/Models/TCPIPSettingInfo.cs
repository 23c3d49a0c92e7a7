/*
 * Wraps one unit's TOAIPCFG as an entry of the version-check list. It exposes the unit's address
 * by reading through to that configuration, and adds a status text and a firmware version that
 * raise PropertyChanged when set, so a bound list refreshes. TCPIPSettingCollection is an
 * observable list of these entries.
 */
using System.Collections.ObjectModel;
using System.Net;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.Network.Models
{
    /// <summary>
    /// バージョン確認の対象機器情報
    /// </summary>
    public class TCPIPSettingInfo : DataModelBase
    {
        #region //  インスタンス変数

        private string _statusString = string.Empty;
        private uint _versionNo;
        #endregion

        #region //  コンストラクタ

        /// <summary>
        /// Only the configuration is stored. HostAddress reads meldariaIPCFG on each get instead of
        /// keeping its own copy of the address.
        /// </summary>
        public TCPIPSettingInfo(TOAIPCFG meldariaIPCFG)
        {
            this.meldariaIPCFG = meldariaIPCFG;
        }
        #endregion

        #region //  プロパティ

        /// <summary>
        /// 機器情報
        /// </summary>
        public TOAIPCFG meldariaIPCFG { get; private set; }

        /// <summary>
        /// 機器のIPアドレス
        /// </summary>
        public IPAddress HostAddress
        {
            get { return meldariaIPCFG.HostAddress; }
        }

        /// <summary>
        /// 処理状態の表示文字列
        /// </summary>
        public string StatusString
        {
            get { return _statusString; }
            set
            {
                _statusString = value;
                // No equality check is made, so every set raises PropertyChanged, even when the
                // value is unchanged; the same holds for VersionNo.
                OnNotifyPropertyChanged("StatusString");
            }
        }

        /// <summary>
        /// ファームウェアバージョン
        /// </summary>
        public uint VersionNo
        {
            get { return _versionNo; }
            set
            {
                _versionNo = value;
                OnNotifyPropertyChanged("VersionNo");
            }
        }
        #endregion
    }

    /// <summary>
    /// バージョン確認の対象機器リスト
    /// </summary>
    public class TCPIPSettingCollection : ObservableCollection<TCPIPSettingInfo>
    {
    }
}
