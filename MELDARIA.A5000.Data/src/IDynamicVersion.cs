using System.Collections.Generic;
namespace MELDARIA.A5000.Data{
    /// <summary>
    /// ﾌｧｰﾑﾊﾞｰｼﾞｮﾝのｲﾝﾀｰﾌｪｲｽ
    /// </summary>
    public interface IDynamicVersion {
        /// <summary>
        /// ﾌｧｰﾑﾊﾞｰｼﾞｮﾝを設定する
        /// </summary>
        /// <param name="data">順にMAJOR,MINOR,REV,BUILD</param>
        void SetVersion(List<byte[]> data);

        /// <summary>
        /// ﾌｧｰﾑﾊﾞｰｼﾞｮﾝを返す
        /// </summary>
        /// <returns>[順にMAJOR,MINOR,REV,BUILD]</returns>
        List<byte[]> GetFirmVersion();
    }
}
