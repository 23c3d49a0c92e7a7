using System;
using System.Windows.Input;
using System.Windows;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// ボックスビューモデルインターフェイス。
    /// ボックスはビューモデルの登録に利用する。
    /// ビューモデルの操作に必要な最低限の要素をここで定義する。
    /// </summary>
    public interface IBoxViewModel:IDisposable
    {
        /// <summary>
        /// PRESET運用でのボックスビューモデルコントロールの状態
        /// trueならコントロールの利用可、falseならコントロールの利用不可になる
        /// </summary>
        bool IsEnabledCtrl { get; }

        /// <summary>
        /// コピー＆ペーストを許可しないときはtrue
        /// </summary>
        bool IsProtected { get; }

        /// <summary>
        /// アクティブ状態を経由したSelectのBindingするためのコマンド
        /// </summary>
        ICommand BoxSelectCmd { get; }

        /// <summary>
        /// ボックスビューのコントロールでラップするボックスデータのボックスタイプを返す
        /// 古いものはBoxNoに置き換わっています。.新しいのはBoxTypeで作ります
        /// </summary>
        BoxType BoxType { get; }

        /// <summary>
        /// ペーストできるかどうかのFuncを返す・設定する
        /// </summary>
        Func<IDataObject,bool> IsEnablePasteFunc { get; }

        /// <summary>
        /// ペースト用にシリアライズするFuncを返す・設定する
        /// </summary>
        Func<Object> SerializeDataFunc { get; }

        /// <summary>
        /// デシリアライズ（ペースト）のActionを返す・設定する
        /// </summary>
        Action<Object> PasteDataAction { get; }
    }
}
