/*
 * Base view model for a signal-processing box. It wraps the box data object and exposes the box's
 * entity, its protection flag, its copy/paste delegates and a selection command. It also re-raises
 * the "IsActive" change from the box's active-expression object so that bindings refresh. The
 * constructor subscribes to that object's PropertyChanged and OnDispose unsubscribes. Both look
 * the object up again through ActiveObj, so the lookup must return the same instance both times
 * for the handler to be removed. The copy/paste members cast the wrapped data to ICopyPasteData on
 * each access, so they need the data to implement it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// 信号処理ボックスのボックスビューモデル基底クラス
    /// </summary>
    public abstract class BoxViewModelBase : DataViewModelBase, IBoxViewModel, IActiveExpressionViewModel
    {
        private ICommand _BoxSelectCmd;

        protected BoxViewModelBase(IBoxDataObjBase data)
            : base(data as DataModelBase)
        {
            try
            {
                // BoxEntity must be set before ActiveObj is read, because ActiveObj finds the
                // active object by this entity.
                this.BoxEntity = data.BoxEntity;
                if (this.ActiveObj != null)
                {
                    this.ActiveObj.PropertyChanged += new PropertyChangedEventHandler(objActive_PropertyChanged);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // The exception is logged and then rethrown, so construction still fails for the
                // caller.
                throw;
            }
        }

        protected override void OnDispose(bool bDisposing)
        {
            if (this.ActiveObj != null)
            {
                // A freshly built delegate can be removed because delegates compare by target and
                // method. Detaching also stops the shared active object from holding a reference
                // to this view model.
                this.ActiveObj.PropertyChanged -= new PropertyChangedEventHandler(objActive_PropertyChanged);
            }
            base.OnDispose(bDisposing);
        }

        /// <summary>
        /// 対象ボックスのエンティティ
        /// </summary>
        public BoxEntity BoxEntity { get; private set; }

        /// <summary>
        /// ボックスの名前
        /// </summary>
        public abstract string ViewName { get; }

        private ICopyPasteData CopyPasteData
        {
            // _data comes from the base class, and the as-cast yields null when the data does not
            // implement ICopyPasteData.
            get { return _data as ICopyPasteData; }
        }

        #region IBoxViewModel

        public virtual bool IsEnabledCtrl
        {
            get { return true; }
        }

        public bool IsProtected
        {
            get { return this.CopyPasteData.IsProtected; }
        }

        public ICommand BoxSelectCmd
        {
            get
            {
                // The command is built on the first read and the same instance is returned
                // afterwards.
                if (_BoxSelectCmd == null)
                {
                    _BoxSelectCmd = new BoxSelectCommand(this);
                }
                return _BoxSelectCmd;
            }
        }

        public BoxType BoxType
        {
            get { return this.BoxEntity.BoxType; }
        }

        public Func<IDataObject, bool> IsEnablePasteFunc
        {
            get { return this.CopyPasteData.IsEnablePaste; }
        }

        public Func<object> SerializeDataFunc
        {
            // The delegate hands back the wrapped data object itself for serialization.
            get { return () => _data; }
        }

        public Action<object> PasteDataAction
        {
            get { return this.CopyPasteData.PasteData; }
        }

        #endregion

        #region IActiveExpressionViewModel

        public ActiveExpressionObj ActiveObj
        {
            // Nothing is cached: each read asks DataDynamic again for the entity's active object.
            get { return DataDynamic.Instance.GetActiveDataObj(this.BoxEntity); }
        }

        public bool IsActive
        {
            get { return this.ActiveObj.IsActive; }
        }

        #endregion

        /// <summary>
        /// Only the IsActive change is forwarded and other property names are ignored. Exceptions
        /// are logged and swallowed, so they never reach whoever raised the event.
        /// </summary>
        private void objActive_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "IsActive")
                {
                    OnPropertyChanged("IsActive");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
