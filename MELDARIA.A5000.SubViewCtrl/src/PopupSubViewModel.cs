/*
 * Holds one popup's state: the sub-view model, replaced through SetItemViewModel, and the open
 * flag. Both raise PropertyChanged so the bound popup updates.
 */
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.SubViewCtrl
{
    /// <summary>
    /// ポップアップ表示するサブビュー用ViewModelクラス
    /// </summary>
    public class PopupSubViewModel : ViewModelBase
    {
        #region メンバフィールド
        /// <summary>ポップアップ表示中かどうか</summary>
        private bool _IsPopupOpen;
        #endregion メンバフィールド

        #region プロパティ
        /// <summary>
        /// ポップアップに表示するサブビューのViewModel
        /// </summary>
        public ISubViewModel ItemViewModel { get; private set; }

        /// <summary>
        /// ポップアップ表示中かどうか
        /// </summary>
        public bool IsPopupOpen
        {
            get { return _IsPopupOpen; }
            set
            {
                // Raised on every set, even when the value is unchanged.
                _IsPopupOpen = value;
                OnPropertyChanged("IsPopupOpen");
            }
        }
        #endregion プロパティ

        #region パブリックメソッド
        /// <summary>
        /// ポップアップに表示するサブビューのViewModelを設定する
        /// </summary>
        /// <param name="vmSub">サブビューのViewModel</param>
        public void SetItemViewModel(ISubViewModel vmSub)
        {
            // Replacing the sub-view leaves IsPopupOpen as it was.
            ItemViewModel = vmSub;
            OnPropertyChanged("ItemViewModel");
        }
        #endregion パブリックメソッド
    }
}
