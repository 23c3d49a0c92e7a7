using System.ComponentModel;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// ボックスデータクラスのインタフェース
    /// </summary>
    public interface IBoxDataObjBase:INotifyPropertyChanged
    {
        /// <summary>
        /// ボックスエンティティへの参照を返します
        /// </summary>
        BoxEntity BoxEntity { get; }

        /// <summary>
        /// 保護レベルの解除・保護状態を設定します
        /// </summary>
        ProtectionLevel ProtectionLevel {get;set;}

        /// <summary>
        /// 保護状態を返します
        /// </summary>
        bool IsProtected { get; }
    }
}
