using System.Collections.Generic;
namespace MELDARIA.A5000.Data{
    /// <summary>
    /// ﾀﾞｲﾅﾐｯｸDIPSWｽﾃｰﾀｽｲﾝﾀｰﾌｪｲｽ
    /// </summary>
    public interface IDynamicDIPSW {
        /// <summary>
        /// DIPSWｽﾃｰﾀｽを設定する
        /// </summary>
        /// <param name="lstData">DIPSWｽﾃｰﾀｽﾃﾞｰﾀ</param>
        void SetDIPSWStatus(List<byte[]> lstData);
    }
}
