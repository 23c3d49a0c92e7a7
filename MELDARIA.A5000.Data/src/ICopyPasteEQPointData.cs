namespace MELDARIA.A5000.Data {

    /// <summary>
    /// EQ描画点毎のｺﾋﾟｰ＆ﾍﾟｰｽﾄのためのｲﾝﾀｰﾌｪｲｽ
    /// </summary>
    public interface ICopyPasteEQPointData {

        /// <summary>
        /// EQ描画点毎のﾃﾞｰﾀをﾍﾟｰｽﾄする
        /// </summary>
        /// <param name="objSrcPointData">ﾍﾟｰｽﾄする参照元ｵﾌﾞｼﾞｪｸﾄ</param>
        /// <param name="bGroupingAction">グルーピング動作中かどうか</param>
        void PasteEQPointData(ICopyPasteEQPointData objSrcPointData, bool bGroupingAction=false);

        /// <summary>
        /// 初期化処理を行う
        /// </summary>
        void ClearData();
    }
}
