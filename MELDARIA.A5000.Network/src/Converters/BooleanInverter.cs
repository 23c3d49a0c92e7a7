/*
 * Inverts a Boolean in both binding directions, so a bound property reads and writes the opposite
 * value; anything that is not a boxed bool yields UnsetValue instead of an exception.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MELDARIA.A5000.Network.Converters
{
    sealed class BooleanInverter : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">Boolean , 変換対象オブジェクト</param>
        /// <param name="targetType">変換後の型</param>
        /// <param name="parameter">ConverterParameter</param>
        /// <param name="culture">CultureInfo</param>
        /// <returns>変換後の値 , 変換した文字列</returns>

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-bool value makes the unboxing cast throw, and the catch turns that
            // into UnsetValue, which tells WPF the converter produced no value.
            try
            {
                var result = (bool)value;
                return !result;
            }
            catch (Exception)
            {
                return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value">変換後の値 , ConverterParameter</param>
        /// <param name="targetType">オリジナルの型 , 変換後のオブジェクト</param>
        /// <param name="parameter">ConverterParameter</param>
        /// <param name="culture">CultureInfo</param>
        /// <returns>オリジナル値 , 変換後のオブジェクト</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Same negation as Convert, so a two-way binding round-trips: true is shown as
                // false, and writing false back stores true.
                var result = (bool)value;
                return !result;
            }
            catch (Exception)
            {
                return DependencyProperty.UnsetValue;
            }
        }
    }
}
