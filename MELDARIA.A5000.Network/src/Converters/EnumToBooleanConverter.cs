/*
 * Lets a Boolean control, such as a radio button, stand for one member of an enum. The member's
 * name is passed as ConverterParameter. Convert reports whether the bound value equals that
 * member, and ConvertBack returns the member only when the control becomes true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MELDARIA.A5000.Network.Converters
{
    sealed class EnumToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">Enum , 変換対象オブジェクト</param>
        /// <param name="targetType">変換後の型</param>
        /// <param name="parameter">ConverterParameter</param>
        /// <param name="culture">CultureInfo</param>
        /// <returns>変換後の値 , 変換した文字列</returns>

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return false;
            }

            var name = parameter as string;
            // The name lookup is case-sensitive, and a name that is not a member of the bound
            // value's enum type gives UnsetValue. Example: value Color.Red with parameter "Red"
            // returns true, and with "Blue" returns false.
            if (!Enum.IsDefined(value.GetType(), name))
            {
                return DependencyProperty.UnsetValue;
            }

            var attrValue = Enum.Parse(value.GetType(), name);
            var ret = value.Equals(attrValue);
            return ret;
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
            var name = parameter as string;
            if (string.IsNullOrWhiteSpace(name))
            {
                return DependencyProperty.UnsetValue;
            }

            var toEnum = bool.Parse(value.ToString());
            // A false value gives UnsetValue, so unchecking one control does not overwrite the
            // bound enum; only the control that turns true writes its member back.
            if (!toEnum)
            {
                return DependencyProperty.UnsetValue;
            }

            var attrValue = Enum.Parse(targetType, name);
            return attrValue;
        }
    }
}
