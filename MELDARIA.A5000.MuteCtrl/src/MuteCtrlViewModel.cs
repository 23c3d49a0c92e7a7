/*
 * Exposes a MuteDataObj's mute mode and the mute flags of its first four mute points to the view.
 * It converts between the bytes stored in the data and MuteMode or bool. Derived display
 * properties are computed on each read: trigger text, indicator visibility and per-input ON/OFF
 * text. They are refreshed when the data reports MuteMode or IsMuted through
 * DataModel_NotifyPropertyChanged. A MuteInputCtrlViewModel is built lazily from the same data and
 * Gate1 data, and is disposed with this object.
 */
using System;
using System.Windows;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.MuteCtrl
{
    /// <summary>
    /// Mute Control View Model
    /// </summary>
    public class MuteCtrlViewModel : DataViewModelBase
    {
        /// <summary>
        /// Created on first read of InputCtrlViewModel and owned here; OnDispose disposes and
        /// clears it.
        /// </summary>
        private MuteInputCtrlViewModel _InputCtrlViewModel;

        public MuteCtrlViewModel(MuteDataObj objData, GateDataObj objGate1Data)
            : base(objData)
        {
            try
            {
                // The Gate1 data is not read here; it is only stored to be passed to the child
                // MuteInputCtrlViewModel.
                this.Gate1DataObj = objGate1Data;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        protected override void OnDispose(bool bDisposing)
        {
            // The _IsDisposed guard keeps a repeated dispose from touching the child again, while
            // base.OnDispose runs on every call.
            if (!this._IsDisposed)
            {
                if (bDisposing)
                {
                    if (this._InputCtrlViewModel != null)
                    {
                        this._InputCtrlViewModel.Dispose();
                        this._InputCtrlViewModel = null;
                    }
                }
            }
            base.OnDispose(bDisposing);
        }

        /// <summary>
        /// Duck機能で使用するGate1のData情報を保持します
        /// </summary>
        private GateDataObj Gate1DataObj
        { get; set; }

        /// <summary>
        /// Data Object
        /// </summary>
        public MuteDataObj DataObj
        {
            get { return this._data as MuteDataObj; }
        }

        /// <summary>
        /// Mute Mode
        /// </summary>
        public MuteMode MuteMode
        {
            // The data stores the mode as a byte, and the cast maps 0, 1 and 2 to Off, Manual and
            // Auto. Setting Auto stores Convert.ToByte(Auto), which is 2.
            get { return (MuteMode)this.DataObj.MuteMode; }
            set { this.DataObj.MuteMode = Convert.ToByte(value); this.OnPropertyChanged("MuteMode"); }
        }

        /// <summary>
        /// ダッキング機能のトリガー条件を表示する文字列
        /// </summary>
        public string MuteTriggerText
        {
            get
            {
                string strWork = string.Empty;
                // Off matches no case and yields an empty string.
                switch (this.MuteMode)
                {
                    case MuteMode.Manual: strWork = "Mute contact"; break;
                    case MuteMode.Auto: strWork = "Input 1 Threshold"; break;
                }
                return strWork;
            }
        }

        /// <summary>
        /// Input1 Mute Flag
        /// </summary>
        public bool IsMuted1
        {
            // Indexes 0 to 3 of MutePointDataObjList stand for Input1 to Input4, so the list must
            // hold at least four points. Any nonzero stored byte reads as muted, and writing true
            // stores 1.
            get { return Convert.ToBoolean(this.DataObj.MutePointDataObjList[0].IsMuted); }
            // Mute1Text is derived from this flag, so it is notified together with it.
            set { this.DataObj.MutePointDataObjList[0].IsMuted = Convert.ToByte(value); this.OnPropertyChanged("IsMuted1"); this.OnPropertyChanged("Mute1Text"); }
        }

        /// <summary>
        /// Input2 Mute Flag
        /// </summary>
        public bool IsMuted2
        {
            get { return Convert.ToBoolean(this.DataObj.MutePointDataObjList[1].IsMuted); }
            set { this.DataObj.MutePointDataObjList[1].IsMuted = Convert.ToByte(value); this.OnPropertyChanged("IsMuted2"); this.OnPropertyChanged("Mute2Text"); }
        }

        /// <summary>
        /// Input3 Mute Flag
        /// </summary>
        public bool IsMuted3
        {
            get { return Convert.ToBoolean(this.DataObj.MutePointDataObjList[2].IsMuted); }
            set { this.DataObj.MutePointDataObjList[2].IsMuted = Convert.ToByte(value); this.OnPropertyChanged("IsMuted3"); this.OnPropertyChanged("Mute3Text"); }
        }

        /// <summary>
        /// Input4 Mute Flag
        /// </summary>
        public bool IsMuted4
        {
            get { return Convert.ToBoolean(this.DataObj.MutePointDataObjList[3].IsMuted); }
            set { this.DataObj.MutePointDataObjList[3].IsMuted = Convert.ToByte(value); this.OnPropertyChanged("IsMuted4"); this.OnPropertyChanged("Mute4Text"); }
        }

        /// <summary>
        /// Input1のMute状態表示色
        /// </summary>
        public Visibility Muted1Visible
        {
            get
            {
                // Auto hides the Input1 indicator; Off and Manual show it.
                if (this.MuteMode == MuteMode.Auto)
                {
                    return Visibility.Hidden;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Mute ModeがOffの場合は状態表示色を消す
        /// </summary>
        public Visibility MuteModeOffVisible
        {
            get
            {
                // Only Off hides the indicators; Manual and Auto show them.
                if (this.MuteMode == MuteMode.Off)
                {
                    return Visibility.Hidden;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Mute Input ViewModel
        /// </summary>
        public MuteInputCtrlViewModel InputCtrlViewModel
        {
            get
            {
                if (this._InputCtrlViewModel == null)
                {
                    // Built on first access, so a view that never binds to it never creates it.
                    this._InputCtrlViewModel = new MuteInputCtrlViewModel(this.DataObj, this.Gate1DataObj);
                }

                return this._InputCtrlViewModel;
            }
        }

        /// <summary>
        /// Input1状態文字
        /// </summary>
        public string Mute1Text
        {
            get
            {
                // Reads through IsMuted1, so a missing first list entry fails here too.
                if (this.IsMuted1)
                    return "Input1 ON";
                else
                    return "Input1 OFF";
            }
        }
        /// <summary>
        /// Input2状態文字
        /// </summary>
        public string Mute2Text
        {
            get
            {
                if (this.IsMuted2)
                    return "Input2 ON";
                else
                    return "Input2 OFF";
            }
        }
        /// <summary>
        /// Input3状態文字
        /// </summary>
        public string Mute3Text
        {
            get
            {
                if (this.IsMuted3)
                    return "Input3 ON";
                else
                    return "Input3 OFF";
            }
        }
        /// <summary>
        /// Input4状態文字
        /// </summary>
        public string Mute4Text
        {
            get
            {
                if (this.IsMuted4)
                    return "Input4 ON";
                else
                    return "Input4 OFF";
            }
        }

        /// <summary>
        /// プロパティの変更通知ハンドラです
        /// </summary>
        /// <param name="sender">発生元</param>
        /// <param name="e">変更したプロパティの情報</param>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // The base handler runs first, so its notifications precede the derived refreshes
                // below.
                base.DataModel_NotifyPropertyChanged(sender, e);

                // The data reports IsMuted without saying which point changed, so all four flags
                // and their texts are refreshed. Other property names add nothing beyond the base
                // handler.
                switch (e.PropertyName)
                {
                    //MUTE MODE変更時
                    case "MuteMode":
                        //ダッキング機能の起動条件を再表示
                        this.OnPropertyChanged("MuteTriggerText");
                        //Input1の起動モード表示を再表示
                        this.OnPropertyChanged("Muted1Visible");
                        //Muteモード用LED色を再表示
                        this.OnPropertyChanged("MuteModeOffVisible");
                        break;

                    //MUTE状態変更時
                    case "IsMuted":
                        //Input1 Muteフラグを再表示
                        this.OnPropertyChanged("IsMuted1");
                        //Input1状態文字を再表示
                        this.OnPropertyChanged("Mute1Text");
                        //Input2 Muteフラグを再表示
                        this.OnPropertyChanged("IsMuted2");
                        //Input2状態文字を再表示
                        this.OnPropertyChanged("Mute2Text");
                        //Input3 Muteフラグを再表示
                        this.OnPropertyChanged("IsMuted3");
                        //Input3状態文字を再表示
                        this.OnPropertyChanged("Mute3Text");
                        //Input4 Muteフラグを再表示
                        this.OnPropertyChanged("IsMuted4");
                        //Input4状態文字を再表示
                        this.OnPropertyChanged("Mute4Text");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so a failure in one refresh does not propagate to the
                // notifying data object.
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
