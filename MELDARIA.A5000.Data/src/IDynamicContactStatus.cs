using System.Collections.Generic;
namespace MELDARIA.A5000.Data{
    /// <summary>
    /// ﾀﾞｲﾅﾐｯｸ外部接点ｽﾃｰﾀｽｲﾝﾀｰﾌｪｲｽ
    /// </summary>
    public interface IDynamicContactStatus {
        /// <summary>
        /// 外部接点ｽﾃｰﾀｽを設定する
        /// </summary>
        /// <param name="lstData">外部接点ｽﾃｰﾀｽﾃﾞｰﾀ</param>
        void SetContactStatus(List<byte[]> lstData);
    }
}
