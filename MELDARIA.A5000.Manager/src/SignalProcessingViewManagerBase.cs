/*
 * Base for signal-processing box view managers. It holds a box data object and up to three view
 * models (box, sub, contents) that subclasses create on first read. Dispose releases each view
 * model that exists, nulls its field and drops the data object reference. AttachDataObj disposes
 * the current set and installs a new data object, so the view models are rebuilt over it on the
 * next getter read.
 */
using System;
using System.Windows;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.A5000.SPEQCtrl;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.FBSCtrl;
using MELDARIA.A5000.VolumeCtrl;
using MELDARIA.A5000.PEQCtrl;
using MELDARIA.A5000.MuteCtrl;
using MELDARIA.A5000.MeterCtrl;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// 信号処理BOXのManger基本クラス
    /// </summary>
    /// <remarks>
    /// SPViewのManager、サブビュー、ポップアップビューを取得するメソッドを持つ。
    /// </remarks>
    public abstract class SignalProcessingViewManagerBase : ISPViewManager, IDisposable
    {
        #region << Constructor >>

        /// <summary>コンストラクタ</summary>
        protected SignalProcessingViewManagerBase(IBoxDataObjBase objData)
        {
            try
            {
                // The data object is not checked. ChKind and Channel read through it, so they
                // throw when it is null, including after Dispose.
                this._objData = objData;
                this._IsDisposed = false;
            }
            catch (Exception excep)
            {
                LoggingHelper.ErrorLog(excep);
                throw excep;
            }
        }

        ~SignalProcessingViewManagerBase()
        {
            this.OnDispose(true);
        }
        #endregion


        #region << Method >>


        /// <summary>
        /// Disposing first releases the view models built on the old data; getters then build new
        /// ones over the new object.
        /// </summary>
        public void AttachDataObj(IBoxDataObjBase objData)
        {
            this.Dispose();
            this._objData = objData;
            this._IsDisposed = false;
        }

        #endregion

        #region << Property >>

        public ChKind ChKind
        {
            get { return this._objData.BoxEntity.ChKind; }
        }

        public int Channel
        {
            get { return this._objData.BoxEntity.Channel; }
        }

        /// <summary>
        /// The getters here only return the cached fields. Subclasses override them to build the
        /// model on first read.
        /// </summary>
        public virtual IBoxViewModel BoxViewModel
        {
            get { return this._BoxViewModel; }
        }

        public virtual ISubViewModel SubViewModel
        {
            get { return this._SubViewModel; }
        }

        public virtual IContentsViewModel ContentsViewModel
        {
            get { return this._ContentsViewModel; }
        }

        #endregion

        #region << Declaration >>

        /// <summary>呼ばれた方が破棄すべきデータオブジェクト</summary>
        protected IBoxDataObjBase _objData;

        protected IBoxViewModel _BoxViewModel;

        protected ISubViewModel _SubViewModel;

        protected IContentsViewModel _ContentsViewModel;

        #endregion
        //--------------------------------------------------------------------------------
        // fromRelease13004mainform:オブジェクトのDispose呼び出しが見当たらないので修正 2014/07/16
        //--------------------------------------------------------------------------------

        #region << PrivateVar >>

        protected bool _IsDisposed;

        //--------------------------------------------------------------------------------
        // opeformvolumeeqmeter:Dispose()の修正 2014/08/06
        //--------------------------------------------------------------------------------
        #endregion
        public void Dispose()
        {
            this.OnDispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls find the fields already null and release nothing further.
        /// </summary>
        protected virtual void OnDispose(bool bDisposing)
        {
            if (this._IsDisposed == false)
            {
                if (bDisposing)
                {
                    // Each model is disposed and its field nulled, so the overriding getters build
                    // a fresh one on the next read and a later call does not dispose it twice.
                    if (this._BoxViewModel != null)
                    {
                        this._BoxViewModel.Dispose();
                        this._BoxViewModel = null;
                    }
                    if (this._SubViewModel != null)
                    {
                        this._SubViewModel.Dispose();
                        this._SubViewModel = null;
                    }
                    if (this._ContentsViewModel != null)
                    {
                        this._ContentsViewModel.Dispose();
                        this._ContentsViewModel = null;
                    }

                    // Only the reference is dropped; the data object itself is not disposed here.
                    this._objData = null;

                }
            }
        }

    }

}
