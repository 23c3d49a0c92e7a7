/*
 * Drives a volume box whose visibility and enabled state depend on its box type and on the unit's
 * connection state. The constructor takes the unit status object from DataDynamic.Instance and
 * listens for ConnectStatus changes, which re-announce VolumeBoxVisible; Gain changes from the
 * data object re-announce GainText. A VOLUME box is always shown and enabled. Any other box type
 * is disabled and shown only while the unit is online.
 */
using System;
using System.Windows;
using System.ComponentModel;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;


namespace MELDARIA.A5000.VolumeCtrl
{
    /// <summary>
    /// VolumeBoxのViewModel
    /// </summary>
    public class VolumeBoxViewModel : BoxViewModelBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VolumeBoxViewModel(VolumeDataObj objData)
            : base(objData)
        {
            try
            {
                // The status object may be null; in that case non-VOLUME boxes stay Hidden and no
                // connection events are received.
                StatusObj = DataDynamic.Instance.GetUnitStatusObj();
                if (StatusObj != null)
                {
                    StatusObj.PropertyChanged += StatusObj_PropertyChanged;
                }
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// デフォルト画面のViewName
        /// </summary>
        public override string ViewName
        {
            get
            {
                return "VR";
            }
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
        /// Gain(文字列)
        /// </summary>
        public string GainText
        {
            get
            {
                // The text depends on both the fader kind and the gain.
                return M864DStringHelper.GetFaderGainString(DataObj.VRKind, DataObj.Gain);
            }
        }

        private UnitStatusObj StatusObj
        {
            get;
            set;
        }

        public Visibility VolumeBoxVisible
        {
            get
            {
                if (this.BoxType == BoxType.VOLUME)
                {
                    return Visibility.Visible;
                }
                else
                {
                    // Hidden rather than Collapsed, so the box keeps its layout space while it is
                    // not shown.
                    if (StatusObj == null)
                    {
                        return Visibility.Hidden;
                    }
                    switch (StatusObj.ConnectStatus)
                    {
                        case ConnectState.Online:
                            {
                                return Visibility.Visible;
                            }
                        // Offline and any unlisted state are treated alike.
                        case ConnectState.Offline:
                        default:
                            {
                                return Visibility.Hidden;
                            }
                    }
                }
            }
        }
        /// <summary>
        /// 操作の可不可
        /// </summary>
        public override bool IsEnabledCtrl
        {
            get
            {
                if (this.BoxType == BoxType.VOLUME) return true;
                return false;
            }
        }
        /// <summary>
        /// NotifyPropertyChangedイベント
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);
            if (e.PropertyName == "Gain")
            {
                OnPropertyChanged("GainText");
            }
        }

        void StatusObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only connection changes matter; other status properties are ignored, and
                // exceptions are logged without being rethrown.
                if (e.PropertyName == "ConnectStatus")
                {
                    OnPropertyChanged("VolumeBoxVisible");
                }
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
