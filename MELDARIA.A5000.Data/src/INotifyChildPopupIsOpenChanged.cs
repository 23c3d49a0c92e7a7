namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// 親ポップアップが子ポップアップに変更を伝えるときに呼ばれるイベントを持つ
    /// インタフェース
    /// </summary>
    public interface INotifyChildPopupIsOpenChanged
    {
        /// <summary>
        /// イベントを登録する
        /// </summary>
        event ChildPopupIsOpenChangedEventHandler ChildPopupIsOpenChanged;
    }
}
