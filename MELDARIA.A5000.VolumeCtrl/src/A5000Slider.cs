/*
 * A vertical fader that edits the gain held by its data context, keeping a position rather than
 * the gain itself. Whenever the data context changes, the slider rebinds its kind to the context's
 * FaderKind and binds its Value two-way to the context's Gain through FaderGainPosConverter, so
 * moving the thumb writes a gain back. Keyboard and track steps are reinterpreted in gain units
 * through FaderPositionTable. Ctrl plus double-click resets the fader to the 0 dB position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.VolumeCtrl
{
    /// <summary>
    /// M864Dのスライダ
    /// </summary>
    public class A5000Slider : Slider
    {
        /// <summary>
        /// Registered with no metadata, so the value is the enum's default until the data-context
        /// binding supplies one.
        /// </summary>
        public static readonly DependencyProperty FaderKindProperty = 
            DependencyProperty.Register(

            "FaderKind",                // プロパティ名
            typeof(VRKind),             // プロパティの型
            typeof(A5000Slider)         // プロパティの所有者の型
        );

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public A5000Slider()
        {
            try
            {
                // Positions run from 0 to 10 and snap to hundredths, so the thumb can rest on only
                // 1001 distinct values.
                this.Maximum = 10;
                this.Minimum = 0;
                this.IsSnapToTickEnabled = true;
                this.TickFrequency = 0.01;
                this.Orientation = Orientation.Vertical;
                this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                // Bindings are built in the data-context handler rather than here, so each new
                // context gets fresh bindings.
                this.DataContextChanged += M864DSlider_DataContextChanged;
                this.MouseDoubleClick += M864DSlider_MouseDoubleClick;
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public VRKind FaderKind
        {
            get
            {
                return (VRKind)this.GetValue(FaderKindProperty);
            }
            set
            {
                this.SetValue(FaderKindProperty, value);
            }
        }

        /// <summary>
        /// データコンテキスト変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M864DSlider_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // The kind binding must come first because FaderKind is copied into
                // ConverterParameter below. That copy stays fixed for the life of the gain
                // binding, so changing only the context's FaderKind does not change the conversion
                // until the data context itself changes again.
                Binding bindingKind = new Binding("FaderKind");
                bindingKind.Mode = BindingMode.OneWay;
                bindingKind.Source = this.DataContext;
                BindingOperations.SetBinding(this, A5000Slider.FaderKindProperty, bindingKind);

                // The converter turns the context's Gain into a position for display, and its
                // ConvertBack turns a thumb move into a gain that is written back to Gain.
                Binding bindingValue = new Binding("Gain");
                bindingValue.Mode = BindingMode.TwoWay;
                bindingValue.Converter = new FaderGainPosConverter();
                bindingValue.ConverterParameter = this.FaderKind;
                bindingValue.Source = this.DataContext;
                BindingOperations.SetBinding(this, A5000Slider.ValueProperty, bindingValue);
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Ctrl+MouseDoubleClickでSliderを0dBに戻す
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void M864DSlider_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Without Ctrl held, the double-click is ignored.
                if ((Keyboard.Modifiers & ModifierKeys.Control) <= 0)
                {
                    return;
                }

                // Setting Value pushes through the two-way binding, so the context's Gain becomes
                // the table's gain for this position.
                this.Value = FaderPositionTable.ToPos(0d);
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region Override Method

        /// <summary>
        /// 値のインクリメント処理
        /// </summary>
        private void ChangeSliderValue(double dStepGain)
        {
            // Steps are taken in gain units: the current position is converted to a gain, shifted
            // by the step, and converted back. For example, a gain of -10 with a step of +1.0
            // becomes ToPos(-9).
            double gain = FaderPositionTable.ToGain(this.Value);

            // A few exact positions combined with a unit step skip that arithmetic and jump
            // straight to a fixed gain; the comparisons use exact double equality on the snapped
            // Value.
            if (this.Value == 0.52 && dStepGain == 1.0)
            {
                this.Value = FaderPositionTable.ToPos(-65);
                return;
            }
            else if (this.Value == 0.64 && dStepGain == 1.0)
            {
                this.Value = FaderPositionTable.ToPos(-61);
                return;
            }
            else if (this.Value == 0.58 && dStepGain == -1.0)
            {
                this.Value = FaderPositionTable.ToPos(-65);
                return;
            }
            else if (this.Value == 0.7 && dStepGain == -1.0)
            {
                this.Value = FaderPositionTable.ToPos(-61);
                return;
            }
            else if (this.Value == 0.83 && dStepGain == -1.0)
            {
                this.Value = FaderPositionTable.ToPos(-57);
                return;
            }

            gain += dStepGain;
            this.Value = FaderPositionTable.ToPos(gain);
        }
        /// <summary>
        /// Large Change
        /// </summary>
        protected override void OnIncreaseLarge()
        {
            // Large changes move the gain by 5 in either direction, in place of Slider's
            // LargeChange, which is measured in position units.
            this.ChangeSliderValue(+5.0);
        }
        /// <summary>
        /// Large Change
        /// </summary>
        protected override void OnDecreaseLarge()
        {
            this.ChangeSliderValue(-5.0);
        }
        /// <summary>
        /// Small Change
        /// </summary>
        protected override void OnIncreaseSmall()
        {
            // Small changes move the gain by 1 in either direction, in place of SmallChange, which
            // is measured in position units.
            this.ChangeSliderValue(+1.0);
        }
        /// <summary>
        /// Small Change
        /// </summary>
        protected override void OnDecreaseSmall()
        {
            this.ChangeSliderValue(-1.0);
        }
        /// <summary>
        /// Maximum ChangeはONにしない
        /// </summary>
        protected override void OnMaximizeValue()
        {
        }
        /// <summary>
        /// Minimum ChangeはONにしない
        /// </summary>
        protected override void OnMinimizeValue()
        {
        }
        #endregion
    }
}
