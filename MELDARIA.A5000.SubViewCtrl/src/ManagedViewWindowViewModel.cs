/*
 * Pairs a managed view's kind with the view model shown in its window. Title is taken from the
 * content's ViewName, and the bounds object is looked up from ViewSettings by kind on every read.
 */
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.SubViewCtrl
{
    /// <summary>
    /// 管理対象ビュー(メンテナンス、レベルモニタ)用ウインドウのViewModelクラス
    /// </summary>
    public class ManagedViewWindowViewModel
    {
        #region コンストラクタ
        /// <summary>
        /// 管理対象ビュー用ウインドウViewModelコンストラクタ
        /// </summary>
        /// <param name="nViewKind">対象View種別</param>
        /// <param name="content">ウインドウに表示するViewModel</param>
        public ManagedViewWindowViewModel(ManagedViewKind nViewKind, ISettingViewModel content)
        {
            // ViewKind also keys RectDataobj, so each read returns whatever ViewSettings holds for
            // this kind at that moment.
            ViewKind = nViewKind;
            Content = content;
        }
        #endregion コンストラクタ

        #region プロパティ
        /// <summary>Viewの種別</summary>
        public ManagedViewKind ViewKind { get; private set; }

        /// <summary>ウインドウに表示するViewModel</summary>
        public ISettingViewModel Content { get; private set; }

        /// <summary>ウインドウのタイトル</summary>
        public string Title { get { return Content.ViewName; } }

        /// <summary>矩形情報格納クラスプロパティ</summary>
        public ViewRectBoundsDataObj RectDataobj { get { return ViewSettings.Instance.GetViewRectData(ViewKind); } }
        #endregion プロパティ
    }
}
