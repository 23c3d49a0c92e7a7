using System.Windows;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// コピー＆ペーストする部品が持つべきインタフェース
    /// </summary>
    public interface ICopyPasteData 
    {
        /// <summary>
        /// ClearData in GateDataObj does nothing when this is true.
        /// </summary>
        bool IsProtected { get; }

        /// <summary>
        /// 現在のデータに対して、指定したデータオブジェクトをペーストする
        /// [入力]objData...ペーストの参照元
        /// </summary>
        void PasteData(object objData);
        /// <summary>
        /// 初期化処理を行う
        /// </summary>
        void ClearData();

        /// <summary>
        /// 各部品のプロテクトレベルを返す・設定する
        /// </summary>
         ProtectionLevel ProtectionLevel { get; set; }

        /// <summary>
        /// ペーストできるかどうかの判断を行う
        /// </summary>
        /// <param name="objData">クリップボードのオブジェクト</param>
        /// <returns>ペーストできるならtrue</returns>
        bool IsEnablePaste(IDataObject objData);
    }
}
