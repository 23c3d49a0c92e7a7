/*
 * Presents one mute point's parameters as display text for a mute input panel. Which labels and
 * values appear depends on one test: Mode is Auto and the point's PointNo is 1. When it holds, the
 * texts come from the shared Gate1 data as trigger and release thresholds, and the manual
 * parameter area is hidden. Otherwise they come from the point's own reduction level, hold time
 * and fade-in time. Mode is stored only here, so its setter raises every dependent property, while
 * changes on the mute point data, or on Gate1 for point 1, are forwarded as refreshes of the text
 * properties.
 */
using System;
using System.Windows;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.MuteCtrl
{
    /// <summary>
    /// Input Param ViewModel
    /// </summary>
    public class InputParamViewModel : DataViewModelBase
    {
        /// <summary>
        /// Inputのactive状態
        /// </summary>
        private bool _IsActive;
        /// <summary>
        /// Muteモード
        /// </summary>
        private MuteMode _Mode;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData"></param>
        /// <param name="objGate1Data"></param>
        public InputParamViewModel(MutePointDataObj objData, GateDataObj objGate1Data)
            : base(objData)
        {
            try
            {
                this.Gate1DataObj = objGate1Data;

                // Only point 1 subscribes to Gate1, because only its Auto display reads Gate1
                // values. The null check lets a caller pass no gate data. Without this
                // subscription TextA and TextB would not refresh when the gate threshold changes.
                if ((this.DataObj.PointNo == 1) && (this.Gate1DataObj != null))
                {
                    this.Gate1DataObj.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.Gate1DataObj_PropertyChanged);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Logs and rethrows, so a failed construction still reaches the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Duck機能で使用するGate1のData情報を保持します
        /// </summary>
        private GateDataObj Gate1DataObj
        { get; set; }

        /// <summary>
        /// Data Object
        /// </summary>
        private MutePointDataObj DataObj
        {
            // Cast of the object given to the base constructor; yields null if that object is not
            // a MutePointDataObj.
            get { return this._data as MutePointDataObj; }
        }

        /// <summary>
        /// Inputのactiveを設定/取得
        /// </summary>
        public bool IsActive
        {
            get { return this._IsActive; }
            // Nothing in this class reads IsActive; it only stores the value and notifies the
            // view.
            set { this._IsActive = value; OnPropertyChanged("IsActive"); }
        }

        /// <summary>
        /// Muteモードを設定/取得
        /// </summary>
        public MuteMode Mode
        {
            get { return this._Mode; }
            set
            {
                this._Mode = value;
                // Mode lives only in this view model, so no data notification reports its change.
                // Every getter that tests Mode is notified here, and any new Mode-dependent
                // property must be added to this list.
                OnPropertyChanged("Mode");
                OnPropertyChanged("ModeManualVisible");
                OnPropertyChanged("TextATitleString");
                OnPropertyChanged("TextBTitleString");
                OnPropertyChanged("TextA");
                OnPropertyChanged("TextB");
                OnPropertyChanged("TextC");
            }
        }

        /// <summary>
        /// テキストATitle文字
        /// </summary>
        public string TextATitleString
        {
            // The same Auto-and-point-1 test is repeated in TextBTitleString, TextA, TextB and
            // ModeManualVisible, and they must stay in step so titles match values. For example,
            // Mode Auto on point 2 still shows Reduction Level and Hold Time.
            get
            {
                //input1を表示する場合
                if ((this.Mode == MuteMode.Auto) && (this.DataObj.PointNo == 1))
                {
                    return "Trigger Threshold : ";
                }
                else
                {
                    return "Reduction Level : ";
                }
            }
        }

        /// <summary>
        /// テキストBTitle文字
        /// </summary>
        public string TextBTitleString
        {
            get
            {
                //input1を表示する場合
                if ((this.Mode == MuteMode.Auto) && (this.DataObj.PointNo == 1))
                {
                    return "Release Threshold : ";
                }
                else
                {
                    return "Hold Time : ";
                }
            }
        }

        /// <summary>
        /// テキストA
        /// </summary>
        public string TextA
        {
            get
            {
                //input1を表示する場合
                if ((this.Mode == MuteMode.Auto) && (this.DataObj.PointNo == 1))
                {
                    // In the Auto point-1 case the value is the gate threshold, not a mute point
                    // field.
                    return string.Format("{0} (dB)", this.Gate1DataObj.GateThresh);
                }
                else
                {
                    if (this.DataObj != null)
                    {
                        //input1以外の場合
                        return string.Format("{0} (dB)", this.DataObj.ReductionLevel);
                    }
                }
                // Reached only outside the Auto point-1 case when DataObj is null.
                return string.Empty;
            }
        }

        /// <summary>
        /// テキストB
        /// </summary>
        public string TextB
        {
            get
            {
                //input1を表示する場合
                if ((this.Mode == MuteMode.Auto) && (this.DataObj.PointNo == 1))
                {
                    // The release threshold is not stored; it is derived as 12 dB below the
                    // trigger threshold. For example, a GateThresh of -30 formats as "-42 (dB)".
                    return string.Format("{0} (dB)", this.Gate1DataObj.GateThresh - 12);
                }
                else
                {
                    if (this.DataObj != null)
                    {
                        //input1以外の場合
                        return string.Format("{0} (sec)", this.DataObj.HoldTime);
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// テキストC
        /// </summary>
        public string TextC
        {
            get
            {
                if (this.DataObj != null)
                {
                    // Unlike TextA and TextB, the fade-in time is shown in every mode and for
                    // every point.
                    return string.Format("{0} (sec)", this.DataObj.FadeInTime);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Parameter Manual Visible
        /// </summary>
        public Visibility ModeManualVisible
        {
            get
            {
                //input1を表示する場合
                if ((this.Mode == MuteMode.Auto) && (this.DataObj.PointNo == 1))
                {
                    // Hidden rather than Collapsed, so the manual parameter area keeps its layout
                    // space while not shown.
                    return Visibility.Hidden;
                }
                else
                {
                    return Visibility.Visible;
                }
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
                // Re-raises the data's own property name on this view model. It then refreshes all
                // three texts, whatever the name, since any data change may alter reduction level,
                // hold time or fade-in time. Exceptions are logged and swallowed rather than
                // passed back to the sender.
                this.OnPropertyChanged(e.PropertyName);
                //テキストA
                this.OnPropertyChanged("TextA");
                //テキストB
                this.OnPropertyChanged("TextB");
                //テキストC
                this.OnPropertyChanged("TextC");
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Gate1プロパティの変更通知ハンドラです
        /// </summary>
        /// <param name="sender">発生元</param>
        /// <param name="e">変更したプロパティの情報</param>
        private void Gate1DataObj_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Only TextA and TextB read Gate1; the titles depend on Mode and PointNo alone.
                this.OnPropertyChanged("TextA");
                this.OnPropertyChanged("TextB");
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
