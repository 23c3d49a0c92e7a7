using System.Collections.Generic;
namespace MELDARIA.A5000.Data{
    /// <summary>
    /// ﾀﾞｲﾅﾐｯｸﾐｭｰﾄｽﾃｰﾀｽのｲﾝﾀｰﾌｪｲｽ
    /// </summary>
    public interface IDynamicMuteStatus {
        /// <summary>
        /// ミュートステータスを設定する
        /// </summary>
        /// <param name="lstData">ﾐｭｰﾄのｽﾃｰﾀｽ情報</param>
        void SetMuteStatus(List<byte[]> lstData);

        /// <summary>
        /// 指定したﾁｬﾝﾈﾙのﾐｭｰﾄステータスを返す
        /// </summary>
        /// <param name="CHAREA">エリア</param>
        /// <param name="CHNo">ﾁｬﾝﾈﾙ番号</param>
        /// <returns>ﾐｭｰﾄステータス</returns>
        List<byte[]> GetMuteStatus(int CHAREA, int CHNo);

        /// <summary>
        /// 全体のﾐｭｰﾄステータスを返す
        /// </summary>
        /// <returns>全体のﾐｭｰﾄステータス</returns>
        List<byte[]> GetAllMuteStatus();
    }
}
