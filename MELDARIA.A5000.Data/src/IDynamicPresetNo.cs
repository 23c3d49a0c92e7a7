using System.Collections.Generic;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// ﾀﾞｲﾅﾐｯｸﾌﾟﾘｾｯﾄNo.のｲﾝﾀｰﾌｪｲｽ
    /// </summary>
    public interface IDynamicPresetNo
    {
        /// <summary>
        /// ﾌﾟﾘｾｯﾄNo.を設定する
        /// </summary>
        /// <param name="data">ﾌﾟﾘｾｯﾄNo.情報</param>
        void SetPresetNo(List<byte[]> data);

        /// <summary>
        /// ﾌﾟﾘｾｯﾄNo.を返す
        /// </summary>
        /// <returns>現在のﾌﾟﾘｾｯﾄNo</returns>
        int GetPresetNo();
    }
}
