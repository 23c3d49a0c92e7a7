using System.Collections.Generic;
namespace MELDARIA.A5000.Data{
    /// <summary>
    /// ﾀﾞｲﾅﾐｯｸFBSのｸﾘｱｽﾃｰﾀｽのｲﾝﾀｰﾌｪｲｽ
    /// </summary>
    public interface IDynamicFBSClearStatus {
        /// <summary>
        /// FBSのｸﾘｱｽﾃｰﾀｽを設定する
        /// </summary>
        /// <param name="lstData">FBSのｸﾘｱｽﾃｰﾀｽ情報</param>
        void SetFBSClearStatus(List<byte[]> lstData);

        /// <summary>
        /// 指定したﾁｬﾝﾈﾙのFBSｸﾘｱｽﾃｰﾀｽを返す
        /// </summary>
        /// <param name="CHNO">ﾁｬﾝﾈﾙ番号</param>
        /// <returns>FBSｸﾘｱｽﾃｰﾀｽ</returns>
        List<byte[]> GetFBSClearStatus(int CHNO);

        /// <summary>
        /// 全体のFBSｸﾘｱｽﾃｰﾀｽを返す
        /// </summary>
        /// <returns>全体のFBSｸﾘｱｽﾃｰﾀｽ</returns>
        List<byte[]> GetAllFBSClearStatus();
    }
}
