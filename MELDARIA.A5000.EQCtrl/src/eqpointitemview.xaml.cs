/*
 * Provides the code-behind for the EQ point item view and a base view model that turns one EQ
 * point model into display strings. The strings cover filter number, filter kind, frequency, gain,
 * Q and on/off state. Each text is computed through EQStringHelper on every read, so nothing is
 * cached. When the model reports FilterType, Freq, Gain, QIndex or IsFilterOn, the view model
 * raises change notifications for the matching text. QText is also re-raised when the shared EQ
 * settings report a QDispMode change. EQDragModePopupViewModel adds nothing to the base.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.Windows.Interactivity;

namespace MELDARIA.A5000.EQCtrl
{
    public partial class EQPointItemView : UserControl
    {
        public EQPointItemView()
        {
            InitializeComponent();

        }
    }

    public abstract class EQPointInfoViewModelBase : DataViewModelBase
    {
        public EQPointInfoViewModelBase(EQPointDataObj objEQData)
			: base(objEQData)
        {
            try
            {
                // Subscribes to the shared EQ settings so the Q text is refreshed when the Q
                // display mode changes; the subscription is weak, so the settings object does not
                // keep this view model alive.
                PropertyChangedEventManager.AddHandler(EQSettings.GetInstance(), EQSettings_PropertyChanged, string.Empty);
            }
            catch (Exception except)
            {
                // The failure is logged and rethrown, so a view model whose subscription failed is
                // never handed out.
                LoggingHelper.ErrorLog(except);
                throw except;
            }
        }

        #region Property
        public EQPointDataObj EQDataObj
        {
			get
			{
				return _data as EQPointDataObj;
			}
        }

        /// <summary>
        /// Not virtual and not re-raised by the change handler below, so its binding reads it once
        /// unless something else raises it.
        /// </summary>
        public string FilterNoText 
        {
            get
            {
                return EQStringHelper.GetFilterNoText(EQDataObj);
            }
        }

        public virtual string FilterKindText 
        {
            get
            {
                return EQStringHelper.GetFilterKindText(EQDataObj);
            }
        }

        /// <summary>
        /// Virtual like the other texts, so a derived view model can replace the formatting while
        /// keeping the notifications raised below.
        /// </summary>
        public virtual string FreqText 
        {
            get
            {
                return EQStringHelper.GetFreqText(EQDataObj, true);
            }
        }

        public virtual string GainText 
        {
            get
            {
                return EQStringHelper.GetGainText(EQDataObj, true);
            }
        }

        public virtual string QText 
        {
            get
            {
                // Depends on both the point's QIndex and the shared Q display mode, which is why
                // two different handlers raise it.
                return EQStringHelper.GetQText(EQDataObj);
            }
        }

        public virtual string FilterOnOffText 
        {
            get
            {
                return EQStringHelper.GetFilterOnOffText(EQDataObj);
            }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// プロパティ変更通知を受け取った際の処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント引数</param>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // The base handling runs first; after it, each watched model property maps to
                // exactly one text property, and unlisted names raise nothing extra here.
                base.DataModel_NotifyPropertyChanged(sender, e);

                if (e.PropertyName == "FilterType")
                {
                    OnPropertyChanged("FilterKindText");
                }
                if (e.PropertyName == "Freq")
                {
                    OnPropertyChanged("FreqText");
                }
                if (e.PropertyName == "Gain")
                {
                    OnPropertyChanged("GainText");
                }
                if (e.PropertyName == "QIndex")
                {
                    OnPropertyChanged("QText");
                }
                if (e.PropertyName == "IsFilterOn")
                {
                    OnPropertyChanged("FilterOnOffText");
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        /// <summary>
        /// EQ設定変更通知を受け取った際の処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント引数</param>
        private void EQSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Other settings changes are ignored, since only the Q text is refreshed on a
                // settings change.
                if (e.PropertyName == "QDispMode")
                {
                    OnPropertyChanged("QText");
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
        #endregion
    }

    public class EQDragModePopupViewModel : EQPointInfoViewModelBase
    {
        public EQDragModePopupViewModel(EQPointDataObj eqObject)
            : base(eqObject)
        {
            // なし
        }
    }
}
