using System.Collections.Generic;
namespace MELDARIA.A5000.Data{
    /// <summary>
    /// ﾀﾞｲﾅﾐｯｸﾕﾆｯﾄｽﾃｰﾀｽのｲﾝﾀｰﾌｪｲｽ
    /// </summary>
    public interface IDynamicUnitStatus {
        /// <summary>
        /// ﾕﾆｯﾄｽﾃｰﾀｽを設定する
        /// </summary>
        /// <param name="lstData">ﾕﾆｯﾄｽﾃｰﾀｽﾃﾞｰﾀ</param>
        void SetUnitStatus(List<byte[]> lstData);
    }
}
