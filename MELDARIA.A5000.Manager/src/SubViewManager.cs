/*
 * Tracks which sub view model a popup should show for the selected box and raises
 * NotifySubViewModelChangedEvent with it. ChangeContents asks the injected delegate for the box's
 * manager and keeps that manager's SubViewModel. It keeps null instead when there is no manager or
 * the box is a fader. It then raises the event only if the PopupSub view state is visible, while
 * ShowPopup raises it unconditionally. BoxEntity always returns null, and ViewName forwards to the
 * held model.
 */
using System;

namespace MELDARIA.A5000.Manager
{
    /// <summary>
    /// ポップアップ用のビュー管理クラス
    /// </summary>
    public class SubViewManager : Data.ISubViewModel, IDisposable
    {

        //--------------------------------------------------
        // private
        //--------------------------------------------------
        #region デリゲート

        /// <summary>
        /// ビュー管理クラスを取得するデリゲート
        /// </summary>
        private Func<Data.BoxEntity, Data.ISPViewManager> m_dlgGetSPVManager;
        #endregion

        //--------------------------------------------------
        // コンストラクタ
        //--------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dlgGetSPVManager"></param>
        public SubViewManager(Func<MELDARIA.A5000.Data.BoxEntity, Data.ISPViewManager> dlgGetSPVManager)
        {
            try
            {
                // The delegate is stored unchecked; a null one fails only later, when
                // ChangeContents invokes it.
                m_dlgGetSPVManager = dlgGetSPVManager;
            }
            catch (Exception e)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
        
        //--------------------------------------------------
        // メソッド
        //--------------------------------------------------
        #region "Dispose"
        /// <summary>
        /// オブジェクトを破棄する
        /// </summary>
        public void Dispose()
        {
            // Nothing is released here beyond what an override of OnDispose does.
            this.OnDispose();
        }

        /// <summary>
        /// オブジェクトを破棄する
        /// </summary>
        protected virtual void OnDispose()
        {
        }
        #endregion

        //--------------------------------------------------
        // public
        //--------------------------------------------------
        #region イベント
        #region Notifyイベント

        /// <summary>
        /// コンテンツが変更されたことを通知するイベント
        /// </summary>
        public event EventHandler<MELDARIA.A5000.Data.NotifySubViewModelChangedEventArgs> NotifySubViewModelChangedEvent;
        #endregion
        #endregion

        #region プロパティ
        /// <summary>
        /// ビューモデルを取得する
        /// </summary>
        public Data.ISubViewModel SubViewModel
        {
            get;
            private set;
        }
        
        /// <summary>
        /// ビュー名を取得する
        /// </summary>
        public string ViewName
        {
            get
            {
                if (this.SubViewModel != null)
                {
                    return this.SubViewModel.ViewName;
                }
                // When no model is held, the name is an empty string rather than null.
                return string.Empty;
            }
        }

        /// <summary>
        /// BOXを取得する
        /// </summary>
        public MELDARIA.A5000.Data.BoxEntity BoxEntity
        {
            get { return null; }
        }

        /// <summary>
        /// popupが可能かを示す値を取得する
        /// </summary>
        private bool IsPopupEnable
        {
            // Read from ViewSettings on every access, so a visibility change takes effect on the
            // next ChangeContents.
            get
            {
                //常時表示時なら、Popupが有効
                return MELDARIA.A5000.Data.ViewSettings.Instance.GetViewStateData(
                        MELDARIA.A5000.Data.ManagedViewKind.PopupSub
                    ).Visible;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// コンテンツを変更する
        /// </summary>
        /// <param name="entBox"></param>
        public void ChangeContents(Data.BoxEntity entBox)
        {
            //CTRL管理クラス取得
            var smgr = m_dlgGetSPVManager.Invoke(entBox);

            //サブビューがある場合
            if (smgr != null)
            {
                if (this.SubViewModel != null)
                {
                    this.SubViewModel = null;
                }

                //フェーダの場合
                if (entBox.BoxType == Data.BoxType.Fader)
                {
                    this.SubViewModel = null;                    
                    // Returning here also skips the visibility check, so selecting a fader never
                    // raises the event even when the popup is visible.
                    return;
                }

                // For managers such as MuteCtrlManager this getter builds the model on its first
                // read.
                this.SubViewModel = smgr.SubViewModel;
            }
            else
            {
                // With no manager the held model is cleared, and listeners still receive null if
                // the popup is visible.
                this.SubViewModel = null;
            }

            if (IsPopupEnable)
            {
                this.ShowPopup();
            }
        }

        /// <summary>
        /// サブビューモデルを通知する
        /// </summary>
        public void ShowPopup()
        {
            // With no subscribers nothing is raised, and the held model is left unchanged.
            if (NotifySubViewModelChangedEvent != null)
            {
                NotifySubViewModelChangedEvent(
                        this, new Data.NotifySubViewModelChangedEventArgs(this.SubViewModel)
                );
            }
        }
        #endregion
    }
}
