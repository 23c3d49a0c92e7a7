namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// インタフェースの定義
    /// アクティブオブジェクトを操作するViewModelに対して必要な要素
    /// </summary>
    public interface IActiveExpressionViewModel
    {
        /// <summary>
        /// データに対するアクティブオブジェクトを取得する
        /// </summary>
        ActiveExpressionObj ActiveObj { get; }

        /// <summary>
        /// アクティブオブジェクトがアクティブであるかどうかを返す
        /// </summary>
        bool IsActive { get;}        

    }
}
