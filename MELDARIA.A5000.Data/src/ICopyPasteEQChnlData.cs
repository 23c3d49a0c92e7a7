namespace MELDARIA.A5000.Data {
    /// <summary>
    /// EQﾁｬﾝﾈﾙのｺﾋﾟｰ＆ﾍﾟｰｽﾄのためのｲﾝﾀｰﾌｪｲｽ
    /// </summary>
    public interface ICopyPasteEQChnlData {
        /// <summary>
        /// EQﾁｬﾝﾈﾙ毎のﾃﾞｰﾀをﾍﾟｰｽﾄする
        /// </summary>
        /// <param name="objSrcChnlData">ﾍﾟｰｽﾄする参照元ｵﾌﾞｼﾞｪｸﾄ</param>
        /// <param name="bGroupingAction">グルーピング動作中かどうか</param>
        void PasteEQChnlData(ICopyPasteEQChnlData objSrcChnlData, bool bGroupingAction=false);
    }
}
