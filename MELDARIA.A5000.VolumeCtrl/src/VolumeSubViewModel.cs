/*
 * Sub-panel view model for one volume data object. It exposes the object's gain, fader kind and
 * gain text, plus a child GainIndicatorViewModel that shares the same data object. Its Gain and
 * FaderKind properties carry the names A5000Slider binds to by path, so this model can serve as a
 * slider's data context. Only the MASTER_VR fader is enabled, and the view name is chosen from the
 * fader kind.
 */
using System;
using System.ComponentModel;
using System.Windows;

using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.PartsCtrl;

namespace MELDARIA.A5000.VolumeCtrl
{
    /// <summary>
    /// SubPanelのViewModel
    /// </summary>
    public class VolumeSubViewModel : SPViewModelBase, ISubViewModel
    {
        private GainIndicatorViewModel _GainIndicatorViewModel = null;
        /// <summary>
        /// Set once in the constructor; when true, the gain indicator is collapsed.
        /// </summary>
        private bool _IsContents = false;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VolumeSubViewModel(VolumeDataObj objData, bool bContents) : base(objData)
        {
            try
            {
                _IsContents = bContents;
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        protected override void OnDispose(bool bDisposing)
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
                // Writes go straight to the data object; GainText is refreshed only if the data
                // object then reports a Gain change through DataModel_NotifyPropertyChanged.
                DataObj.Gain = value;
            }
        }
        /// <summary>
        /// FaderKind (A5000Slider reads it for its gain/position conversion)
        /// </summary>
        public VRKind FaderKind
        {
            get
            {
                // Read-only and never re-announced here, so a bound slider picks up a different
                // kind only when its data context changes.
                return DataObj.VRKind;
            }
        }
        /// <summary>
        /// Gain(文字列)
        /// </summary>
        public string GainText
        {
            get
            {
                return M864DStringHelper.GetFaderGainString(DataObj.VRKind, Gain);
            }
        }
        /// <summary>
        /// GainIndicatorViewModel
        /// </summary>
        public GainIndicatorViewModel GainIndicatorViewModel
        {
            get
            {
                if (_GainIndicatorViewModel == null)
                {
                    // Created on first access and cached, so every caller gets the same child
                    // model.
                    _GainIndicatorViewModel = new GainIndicatorViewModel(DataObj);
                }
                return _GainIndicatorViewModel;
            }
        }
        /// <summary>
        /// 操作の可不可
        /// </summary>
        public override bool IsEnabledCtrl
        {
            get
            {
                // Every kind other than MASTER_VR disables the control.
                if (DataObj.VRKind == VRKind.MASTER_VR) return true;
                return false;
            }
        }
        /// <summary>
        /// デフォルト画面のViewName
        /// </summary>
        public override string ViewName
        {
            get
            {
                switch (DataObj.VRKind)
                {
                    case VRKind.IN_VR:
                        return "IN VOL";
                    case VRKind.RM_VR:
                        return "RM VOL";
                    case VRKind.MASTER_VR:
                        return "VOL";
                    default:
                        // Any other kind is named by its channel number; for example, channel 3
                        // gives "VOL 3".
                        return "VOL " + BoxEntity.ChInfo.ChNo.ToString();
                }
            }
        }

        public Visibility IndicatorVisible
        {
            get
            {
                if (_IsContents)
                {
                    // Collapsed rather than Hidden, so the indicator gives up its layout space.
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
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
        BoxEntity ISubViewModel.BoxEntity
        {
            get
            {
                // The explicit interface member hands out the base class's BoxEntity.
                return base.BoxEntity;
            }
        }
    }
}
