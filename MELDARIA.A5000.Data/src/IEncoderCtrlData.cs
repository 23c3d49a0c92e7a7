using System.ComponentModel;
namespace MELDARIA.A5000.Data{
    /// <summary>
    /// コントロールエンコーダのデータのインタフェース
    /// </summary>
    public interface IEncoderCtrlData : INotifyPropertyChanged {

        /// <summary>
        /// Kickメソッドで+1する方向に回転させたときのデータを決める値
        /// </summary>
        int PosValue { get; set; }

        /// <summary>
        /// 指定時に、有効データを与えられないメソッド（MENU系の制御に利用される）
        /// </summary>
        bool IsPosValueEnable { get; }
    }
}
