/*
 * Four one-way WPF value converters that turn device data (a MAC address number, a connection
 * status, a DHCP mode and a transfer direction) into display text. Each Convert reads the bound
 * value and picks a string by masking bits, switching on an enum or parsing a name, and the status
 * and direction texts come from the localized resources. Each ConvertBack throws, so these
 * converters only work in one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using MELDARIA.A5000.Network.Models;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Network.Converters
{
    // MACアドレスを文字列に変換
    internal sealed class MACAddressToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // ヌルと値0はMACアドレス無効として、ハイフンで表示
                if(((ulong)value) == 0) return "--:--:--:--:--:--";
                // Only the low 48 bits are shown, most significant byte first; for example
                // 0x0000001122334455 gives 00:11:22:33:44:55, and any bits above bit 47 are masked
                // off.
                return String.Format("{0:X02}:{1:X02}:{2:X02}:{3:X02}:{4:X02}:{5:X02}", 
                        (((ulong)value) >> 40) & 0xFF,
                        (((ulong)value) >> 32) & 0xFF,
                        (((ulong)value) >> 24) & 0xFF,
                        (((ulong)value) >> 16) & 0xFF,
                        (((ulong)value) >>  8) & 0xFF,
                        (((ulong)value) >>  0) & 0xFF);
            }
            catch 
            { 
                // A null or non-ulong value makes the unboxing cast throw, so it lands here and
                // shows the same dashes as zero.
                return "--:--:--:--:--:--"; 
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    // 検出Fexユニットの表示情報を文字列に変換
    internal sealed class StatusToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This cast is outside any try, so a null or non-enum value throws instead of showing
            // a fallback text.
            ConnectingCommStatus status = (ConnectingCommStatus)value;
            switch (status)
            {
                case ConnectingCommStatus.OK:
                    return Properties.Resources.OK;
                case ConnectingCommStatus.Searching:
                    return Properties.Resources.MES_CHECKINGCONNECT;
                case ConnectingCommStatus.NotFound:
                    return Properties.Resources.MES_NOTFOUND;
                case ConnectingCommStatus.OlderVersion:
                    return Properties.Resources.IP_MES_OLDVERSION;
                case ConnectingCommStatus.NewerVersion:
                    return Properties.Resources.IP_MES_NEWVERSION;
            }
            // Status values with no matching text are returned as-is, so WPF shows the enum name.
            return status;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    // DHCP種別列挙型を文字列に変換
    internal sealed class DHCPMODEToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DHCPMODE nDHCPMode = (DHCPMODE)value;
            switch (nDHCPMode)
            {
                // These texts are fixed and not localized; DHCP_ON_1 shows as "ON" and DHCP_ON_2
                // as "ON2".
                case DHCPMODE.DHCP_UNSUP:
                    return "UNSUP";
                case DHCPMODE.DHCP_OFF:
                    return "OFF";
                case DHCPMODE.DHCP_ON_1:
                    return "ON";
                case DHCPMODE.DHCP_ON_2:
                    return "ON2";
            }
            // Values with no case are returned as the enum itself, so WPF shows the enum name.
            return nDHCPMode;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    // A-5000配信先機器列挙型を文字列に変換
    internal sealed class DirectionToStringConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return String.Empty;
            }
            string val = value.ToString();

            DIRECTION result;
            // The value is compared by its string form, so strings and enum values both work.
            // Anything that cannot be parsed shows as empty.
            bool parseSuccess = Enum.TryParse<DIRECTION>(val, out result);
            // Enum.TryParse also succeeds for any numeric string, such as "99", even when no
            // member has that value; such values reach the default case below.
            if (parseSuccess == false)
            {
                return String.Empty;
            }

            String strDstName = String.Empty;
            switch (result)
            {
                case DIRECTION.PCtoUNIT:
                    strDstName = Properties.Resources.DIRECTION_PC_TO_UNIT;
                    break;
                case DIRECTION.UNITtoPC:
                    strDstName = Properties.Resources.DIRECTION_UNIT_TO_PC;
                    break;
                // Any parsed value other than the two directions, including undefined numbers,
                // shows the no-direction text.
                default:
                    strDstName= Properties.Resources.DIRECTION_NONE;
                    break;
            }
            return strDstName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
