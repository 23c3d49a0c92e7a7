/*
 * Base view model for a signal-processing box's sub and content views. It keeps the box entity
 * from the wrapped data and exposes its channel kind, with controls enabled unless a subclass
 * overrides IsEnabledCtrl. Unlike the box view model, it neither subscribes to events nor logs
 * constructor errors.
 */
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// 信号処理ボックスのサブビュー・コンテンツビューのビューモデル基底クラス
    /// </summary>
    public abstract class SPViewModelBase : DataViewModelBase, IContentsViewModel
    {
        protected SPViewModelBase(IBoxDataObjBase data)
            : base(data as DataModelBase)
        {
            this.BoxEntity = data.BoxEntity;
        }

        /// <summary>
        /// 対象ボックスのエンティティ
        /// </summary>
        public BoxEntity BoxEntity { get; private set; }

        /// <summary>
        /// 対象ボックスの入出力種別
        /// </summary>
        public ChKind ChKind
        {
            get { return this.BoxEntity.ChKind; }
        }

        /// <summary>
        /// ビューの名前
        /// </summary>
        public abstract string ViewName { get; }

        /// <summary>
        /// コントロールの利用可否
        /// </summary>
        public virtual bool IsEnabledCtrl
        {
            get { return true; }
        }
    }
}
