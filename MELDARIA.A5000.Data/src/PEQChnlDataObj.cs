using System;

namespace MELDARIA.A5000.Data {
    /// <summary>
    /// PEQ1ch分のChannelDataの設定ファイルとして、BoxStatusDataの個別アイテムの値を格納する。
    /// </summary>
    [Serializable]
    public class PEQChnlDataObj : EQChnlDataObj {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PEQChnlDataObj(BoxEntity entBox)
            :base(entBox, (entBox.BoxType == BoxType.IN_FILTER) ? 5 : 10)
        { }

    }//エンド クラス PEQChnlDataObj

}//エンド ネームスペース MELDARIA.A5000.Data
