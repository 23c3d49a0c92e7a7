/*
 * Turns a SyncItem into display text: the main unit shows its unit name, and preset and static
 * items show a numbered resource string. Conversion is one-way, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Network.Properties;

namespace MELDARIA.A5000.Network.Converters
{
    sealed class SyncItemToStringConveter : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">オリジナル値 , 変換対象オブジェクト</param>
        /// <param name="targetType">変換後の型</param>
        /// <param name="parameter">ConverterParameter</param>
        /// <param name="culture">CultureInfo</param>
        /// <returns>変換後の値 , 変換した文字列</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var syncItem = (SyncItem)value;
            // The unit name object is fetched from DataStatic on each conversion rather than held
            // here.
            if (syncItem == SyncItem.MainUnit)
            {
                var tmpUnitNameObj = DataStatic.Instance.GetUnitNameObj(false);
                return tmpUnitNameObj.NameText;
            }
            else if ((int)SyncItem.Preset1 <= (int)syncItem &&
                (int)syncItem <= (int)SyncItem.Preset16)
            {
                // The number is the 1-based offset from Preset1, so Preset1 shows 1 and, with
                // consecutive members, Preset16 shows 16.
                return string.Format(Resources.COMM_PRESET, (int)syncItem - (int)SyncItem.Preset1 + 1);
            }
            else if ((int)SyncItem.Static1 <= (int)syncItem)
            {
                // This branch is tested after the preset range, so any value at or above Static1
                // is numbered from Static1 in the same way, with no upper bound.
                return string.Format(Resources.COMM_STATIC, (int)syncItem - (int)SyncItem.Static1 + 1);
            }
            else
            {
                // Any other value, which is neither MainUnit nor in either range, gives
                // UnsetValue.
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
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
