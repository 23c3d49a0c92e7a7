using System.Collections.Generic;
namespace MELDARIA.A5000.Data{
    /// <summary>
    /// ﾀﾞｲﾅﾐｯｸﾀｲﾑｽﾀﾝﾌﾟのｲﾝﾀｰﾌｪｲｽ
    /// </summary>
    public interface IDynamicTimeStamp {
        /// <summary>
        /// 静的ﾃﾞｰﾀのﾀｲﾑｽﾀﾝﾌﾟを設定する
        /// </summary>
        /// <param name="data">静的ﾃﾞｰﾀのﾀｲﾑｽﾀﾝﾌﾟ</param>
        void SetTimeStamp(List<byte[]> data);
        /// <summary>
        /// ﾀｲﾑｽﾀﾝﾌﾟを設定する
        /// </summary>
        /// <param name="data">任意のﾀｲﾑｽﾀﾝﾌﾟ</param>
        /// <param name="AREA">ｴﾘｱ種別</param>
        void SetTimeStamp(long data, int AREA);

        /// <summary>
        /// 指定した同期種別のﾀｲﾑｽﾀﾝﾌﾟを返す
        /// </summary>
        /// <param name="AREA">ｴﾘｱ種別</param>
        /// <returns>指定したｴﾘｱのﾀｲﾑｽﾀﾝﾌﾟ</returns>
        long GetTimeStamp(int AREA);

        /// <summary>
        /// 指定した同期種別のｶｳﾝﾀｰを返す
        /// </summary>
        /// <param name="AREA">ｴﾘｱ種別</param>
        /// <returns>指定したｴﾘｱのｶｳﾝﾀ値</returns>
        uint GetCounter(int AREA);
    }
}
