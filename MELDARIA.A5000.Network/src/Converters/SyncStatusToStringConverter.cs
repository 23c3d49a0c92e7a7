/*
 * Maps a CONNECTSTATUS to its localized status text for display. Conversion is one-way, and
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Network.Properties;

namespace MELDARIA.A5000.Network.Converters
{
    sealed class SyncStatusToStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">CONNECTSTATUS , 変換対象オブジェクト</param>
        /// <param name="targetType">変換後の型</param>
        /// <param name="parameter">ConverterParameter</param>
        /// <param name="culture">CultureInfo</param>
        /// <returns>変換後の値 , 変換した文字列</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws for null or for a value of another type, and nothing here
            // catches it, so the exception reaches the binding.
            var syncStatus = (CONNECTSTATUS)value;
            switch (syncStatus)
            {
                case CONNECTSTATUS.Checking:
                    return Resources.CONNECTSTATUS_CHECKING;
                case CONNECTSTATUS.OK:
                    return Resources.CONNECTSTATUS_OK;
                case CONNECTSTATUS.Different:
                    return Resources.CONNECTSTATUS_DIFFERENT;
                case CONNECTSTATUS.Updating:
                    return Resources.CONNECTSTATUS_UPDATING;
                case CONNECTSTATUS.Done:
                    return Resources.CONNECTSTATUS_DONE;
                default:
                    // Any other status is returned unchanged as the enum value itself, so the
                    // bound target gets the enum rather than a resource string.
                    return syncStatus;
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
            // Display only: a two-way binding that writes back through this converter throws here.
            throw new NotImplementedException();
        }
    }
}
