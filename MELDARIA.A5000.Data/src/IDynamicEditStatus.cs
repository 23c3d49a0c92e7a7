using System.Collections.Generic;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// ﾀﾞｲﾅﾐｯｸ編集ｽﾃｰﾀｽのｲﾝﾀｰﾌｪｲｽ
    /// </summary>
    public interface IDynamicEditStatus
    {
        /// <summary>
        /// 編集ｽﾃｰﾀｽを設定する
        /// </summary>
        /// <param name="data">編集ｽﾃｰﾀｽﾃﾞｰﾀ</param>
        void SetEditStatus(List<byte[]> data);

        /// <summary>
        /// 編集ｽﾃｰﾀｽを返す
        /// </summary>
        /// <returns>現在の編集ｽﾃｰﾀｽ</returns>
        bool GetEditStatus();
    }
}
