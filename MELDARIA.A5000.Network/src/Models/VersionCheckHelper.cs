using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Network.Models
{
    /// <summary>
    /// ユニットのファームウェアバージョンとアプリの対応バージョンとの比較結果
    /// </summary>
    public enum VersionComparison
    {
        Supported,
        Newer,
        Older,
    }

    /// <summary>
    /// ユニットのファームウェアバージョンがこのアプリで制御できるかを判定する
    /// </summary>
    public static class VersionCheckHelper
    {
        /// <summary>
        /// The version is compared as a whole (0x01050000 is 1.05.00.00) with
        /// DataConst.SupportedVersionOfUnit: equal is Supported, lower is Older (a firmware update
        /// can bring it up), higher is Newer (this application cannot control it).
        /// </summary>
        public static VersionComparison CheckVersion(uint versionNo)
        {
            if (versionNo < DataConst.SupportedVersionOfUnit)
            {
                return VersionComparison.Older;
            }
            if (versionNo > DataConst.SupportedVersionOfUnit)
            {
                return VersionComparison.Newer;
            }
            return VersionComparison.Supported;
        }
    }
}
