/*
 * View model for the contents floating window, registered as the Contents view kind so that its
 * visibility and bounds come from the shared view settings. It exposes a collection of contents
 * view models, which is replaced as a whole whenever the change-notification handler receives a
 * new collection.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// ContentsWindowViewModelクラスViewModel
    /// </summary>
    public class ContentsWindowViewModel:FloatingWindowViewModelBase
    {
        #region メンバフィールド
        private ObservableCollection<IContentsViewModel> _ContentsViewModels = new ObservableCollection<IContentsViewModel>();
        #endregion メンバフィールド

        #region コンストラクタ
        /// <summary>
        /// ContentsWindowViewModelコンストラクタ
        /// </summary>
        public ContentsWindowViewModel() : base(ManagedViewKind.Contents)
        {
        }
        #endregion コンストラクタ

        #region プロパティ
        /// <summary>
        /// Contentsコントロールリストプロパティ
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<IContentsViewModel> ContentsViewModels
        {
            get
            {
                return _ContentsViewModels;
            }
            private set
            {
                _ContentsViewModels = value;
                // The collection instance is swapped rather than edited, so this change
                // notification is what makes bindings pick up the new list.
                OnPropertyChanged("ContentsViewModels");
            }
        }
        #endregion プロパティ

        #region パブリックメソッド

        /// <summary>
        /// 外部からのContentsViewModel通知時処理
        /// </summary>
        /// <param name="sender">作成者</param>
        /// <param name="e">ContentsWindow変更通知イベント情報</param>
        public void ContentsViewManager_NotifyContentsWindowChangedEvent(object sender, MELDARIA.A5000.Data.NotifyContentsWindowChangedEventArgs e)
        {
            try
            {
                ContentsViewModels = e.ContentsViewModels;
            }
            //例外が発生した場合
            catch (Exception ex)
            {
                // Errors here are only logged, not rethrown, so a failing notification leaves the
                // previous collection in place.
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion パブリックメソッド

    }
}
