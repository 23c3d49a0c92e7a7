using System;

namespace MELDARIA.A5000.Data {
    /// <summary>
    /// 子ポップアップのIsOpen状態を変更するときのイベントで必要なデータ
    /// </summary>
    public delegate void ChildPopupIsOpenChangedEventHandler(Object sender, NotifyChildPopupIsOpenChangedEventArgs e);
}
