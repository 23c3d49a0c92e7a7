/*
 * Gives the initial-operation screen a title string and a splash image, both read from shared
 * resources, and a flag that decides whether the button starting the initial operation is shown.
 * The constructor turns that flag on, so every new instance shows the button, and any failure is
 * logged and rethrown.
 */
using System;

using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.MainWindowComponents
{
    public class InitialOperationViewModel : ViewModelBase
    {

        #region Private members

        private Boolean _IsInitOpeBtnVisible = false;

        #endregion


        public InitialOperationViewModel()
        {
            try
            {
                // Set through the property rather than the field so that bound views also get the
                // change notification.
                IsInitOpeBtnVisible = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }


        #region Properties

        /// <summary>
        /// 名前
        /// </summary>
        public String ViewName
        {
            get
            {
                return MELDARIA.A5000.Data.Properties.Resources.INITIAL_OPE_TITLE;
            }
        }

        /// <summary>
        /// イメージソース
        /// </summary>
        public System.Windows.Media.ImageSource ImgSource
        {
            get
            {
                // A new image source is converted from the resource on every read; the result is
                // not cached here.
                return ImageHelper.ConvertToBitmapSource(MELDARIA.A5000.Data.Properties.Resources.Splash);
            }
        }


        /// <summary>
        /// 初期操作を起動するボタンの表示状態
        /// </summary>
        public Boolean IsInitOpeBtnVisible
        {
            get
            {
                return _IsInitOpeBtnVisible;
            }
            set
            {
                _IsInitOpeBtnVisible = value;
                this.OnPropertyChanged("IsInitOpeBtnVisible");
            }
        }

        #endregion

        #region Command Methods

        #endregion

        #region Event Handler

        #endregion

        #region Private methods

        #endregion
    }
}
