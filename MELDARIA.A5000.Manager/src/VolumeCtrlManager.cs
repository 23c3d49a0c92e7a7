/*
 * Wraps one VolumeDataObj and hands out the view models that display it. The box view, sub-view
 * and contents view are each created lazily on first access and then reused. ChKind and Channel
 * are read live from the data object's BoxEntity.
 */
using System;

using MELDARIA.A5000.Data;
using MELDARIA.A5000.SubViewCtrl;
using MELDARIA.A5000.VolumeCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Manager
{
    public class VolumeCtrlManager : ISPViewManager
    {
        /// <summary>
        /// Cache fields for the lazily created view models. They are protected, so subclasses can
        /// read or replace them.
        /// </summary>
        protected IBoxViewModel _BoxViewModel;
        protected ISubViewModel _SubViewModel;
        protected IContentsViewModel _ContentsViewModel;

        #region constructor and destructor
        public VolumeCtrlManager(VolumeDataObj objData)
        {
            try
            {
                this.DataObj = objData;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region properties
        public VolumeDataObj DataObj { get; private set; }

        /// <summary>
        /// Reads through DataObj.BoxEntity on each access, so a null DataObj or entity fails here
        /// rather than at construction.
        /// </summary>
        public ChKind ChKind
        {
            get
            {
                return this.DataObj.BoxEntity.ChKind;
            }
        }

        public int Channel
        {
            get
            {
                return this.DataObj.BoxEntity.Channel;
            }
        }

        public IBoxViewModel BoxViewModel
        {
            get
            {
                if (null == this._BoxViewModel)
                {
                    this._BoxViewModel = new VolumeBoxViewModel(this.DataObj);
                }
                return this._BoxViewModel;
            }
        }

        public ISubViewModel SubViewModel
        {
            get
            {
                if (null == this._SubViewModel)
                {
                    // The sub-view and contents view are two separate VolumeSubViewModel instances
                    // over the same data. They differ only in the boolean flag: false here, true
                    // for ContentsViewModel.
                    this._SubViewModel = new VolumeSubViewModel(this.DataObj, false);
                }
                return this._SubViewModel;
            }
        }

        public IContentsViewModel ContentsViewModel
        {
            get
            {
                if (null == this._ContentsViewModel)
                {
                    this._ContentsViewModel = new VolumeSubViewModel(this.DataObj, true);
                }
                return this._ContentsViewModel;
            }
        }
        #endregion
    }
}
