namespace MELDARIA.A5000.Data{
    /// <summary>
    /// ﾀﾞｲﾅﾐｯｸﾃﾞｰﾀのｲﾝﾀｰﾌｪｲｽ
    /// </summary>
    public interface IDynamicData {
        /// <summary>
        /// ﾀﾞｲﾅﾐｯｸﾃﾞｰﾀを初期化する
        /// </summary>
        void ResetStatusData();
    }
}
