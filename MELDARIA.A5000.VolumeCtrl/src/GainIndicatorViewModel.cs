/*
 * Presents one volume data object's gain as display text, a tooltip and a pop-up edit dialog. Gain
 * reads and writes the data object directly. GainText and ToolTipText are derived from it and are
 * re-announced whenever the data object reports a Gain change. The dialog model is created on
 * first access and closes itself by clearing IsValuePopupOpen.
 */
using System;
using System.Windows;
using System.ComponentModel;

using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.PartsCtrl;

namespace MELDARIA.A5000.VolumeCtrl
{
    /// <summary>
    /// GainIndicatorのViewModel
    /// </summary>
    public class GainIndicatorViewModel : DataViewModelBase
    {
        private bool _IsValuePopupOpen = false;
        /// <summary>
        /// Stays null until ValueViewModel is first read.
        /// </summary>
        private SingleValueViewModelBase _ValueViewModel = null;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GainIndicatorViewModel(VolumeDataObj objData)
            : base(objData)
        {
        }
        /// <summary>
        /// データOBJ
        /// </summary>
        protected VolumeDataObj DataObj
        {
            get
            {
                return _data as VolumeDataObj;
            }
        }
        /// <summary>
        /// ValueView表示切替
        /// </summary>
        public bool IsValuePopupOpen
        {
            get 
            { 
                return _IsValuePopupOpen; 
            }
            set 
            { 
                // The dialog's old-value string is refreshed on every set, whether opening or
                // closing, but only once the dialog model exists; setting the flag before
                // ValueViewModel has been read refreshes nothing.
                if (_ValueViewModel != null)
                {
                    // ダイアログ 値更新
                    _ValueViewModel.RefreshOldValueString();
                }

                _IsValuePopupOpen = value;
                // Raised even when the value has not changed.
                OnPropertyChanged("IsValuePopupOpen");
            }
        }
        /// <summary>
        /// Gain
        /// </summary>
        public double Gain
        {
            get
            {
                return DataObj.Gain;
            }
            set
            {
                DataObj.Gain = value;
            }
        }
        /// <summary>
        /// Gain(文字列)
        /// </summary>
        public string GainText
        {
            get
            {
                // The formatting depends on the fader kind as well as on the gain.
                return M864DStringHelper.GetFaderGainString(DataObj.VRKind, Gain);
            }
        }
        /// <summary>
        /// ツールチップ文字列
        /// </summary>
        public string ToolTipText
        {
            get
            {
                return  DataObj.VRKind.ToStringExt() + " Gain : " + GainText + " (dB)";
            }
        }

        public bool IsGainFocusable
        {
            get
            {
                // Only IN_VR faders refuse focus for the gain; every other kind is focusable.
                if (DataObj.VRKind == VRKind.IN_VR)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// ValueViewModel
        /// </summary>
        public SingleValueViewModelBase ValueViewModel
        {
            get
            {
                if (_ValueViewModel == null)
                {
                    // The close callback clears IsValuePopupOpen through the setter above, so
                    // closing also refreshes the dialog's old value.
                    _ValueViewModel = new GainSingleValueDlgViewModel(DataObj, () => { IsValuePopupOpen = false; });
                }

                return _ValueViewModel;
            }
        }
        /// <summary>
        /// NotifyPropertyChangedイベント
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The base handler runs first; any exception is logged and swallowed here rather
                // than rethrown.
                base.DataModel_NotifyPropertyChanged(sender, e);

                if (e.PropertyName == "Gain")
                {
                    OnPropertyChanged("GainText");
                    OnPropertyChanged("ToolTipText");
                }
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
