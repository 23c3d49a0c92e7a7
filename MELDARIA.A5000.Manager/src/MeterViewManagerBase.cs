/*
 * Base for meter view managers that holds the box entity given at construction and exposes its
 * kind and channel. BoxViewModel is virtual and returns null unless a subclass overrides it.
 * SubViewModel and ContentsViewModel are not virtual and return null here. Unlike the
 * signal-processing base, it implements no Dispose.
 */
using System;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.MeterCtrl;
using MELDARIA.A5000.MonitorView;
using MELDARIA.A5000.VolumeCtrl;
using MELDARIA.A5000.CompCtrl;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// メーター1ch分のManger基本クラス
    /// </summary>
    public abstract class MeterViewManagerBase : ISPViewManager
    {

        #region << Declaration >>

        /// <summary>メーターボックスビュー</summary>
        protected IBoxViewModel _BoxViewModel;
        #endregion

        #region << Constructor >>

        protected MeterViewManagerBase(BoxEntity entBox)
        {
            try
            {
                // The entity is not checked, so a null entity makes ChKind and Channel throw when
                // read.
                this.BoxEntity = entBox;
            }
            catch (Exception excep)
            {
                LoggingHelper.ErrorLog(excep);
                throw excep;
            }
        }

        #endregion

        #region << Property >>

        /// <summary>
        /// The private setter fixes the entity for the manager's lifetime.
        /// </summary>
        public BoxEntity BoxEntity { get; private set; }

        public ChKind ChKind
        {
            get { return this.BoxEntity.ChKind; }
        }

        public int Channel
        {
            get { return this.BoxEntity.Channel; }
        }

        public virtual IBoxViewModel BoxViewModel
        {
            get
            {
                return null;

            }
        }

        public ISubViewModel SubViewModel
        {
            get
            {
                return null;
            }
        }

        public IContentsViewModel ContentsViewModel
        {
            get
            {
                return null;
            }
        }

        #endregion

    }

}
