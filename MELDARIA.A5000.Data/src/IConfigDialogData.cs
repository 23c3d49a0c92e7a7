using System;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    ///  共通化できる設定ダイアログの持つべきインタフェース
    /// </summary>
    public interface IConfigDialogData : ICloneable {

        /// <summary>
        ///  オブジェクトの持っている内部変数をすべてコピーする
        /// </summary>
        /// <param name="objConfigData">Object参照</param>
        void PasteAllParameters(IConfigDialogData objConfigData);
    }
}
