using System;
using System.Globalization;
using System.Windows.Data;

namespace MELDARIA.A5000.Network.Converters
{
    /// <summary>
    /// Displays a version byte array as three dot-separated numbers.
    /// </summary>
    sealed class VersionToStringConverter : IValueConverter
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
            if (value is byte[])
            {
                var version = (byte[])value;
                // Only the first three bytes are shown, so {1,2,3,4} becomes "1.2.3". The array
                // must hold at least three bytes.
                return string.Format("{0}.{1}.{2}", version[0], version[1], version[2], version[3]);
            }
            // Any value that is not a byte array, null included, shows as a placeholder.
            return "-----";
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
