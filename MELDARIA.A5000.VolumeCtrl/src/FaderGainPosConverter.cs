/*
 * Converts between a fader gain and a slider position using FaderPositionTable, with two
 * kind-dependent cutoffs applied only in the gain-to-position direction. The single-value
 * converter takes the fader kind from its parameter and is used two-way by A5000Slider. The
 * multi-value form takes gain and kind as bound values and converts in one direction only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Globalization;

using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.PartsCtrl;

namespace MELDARIA.A5000.VolumeCtrl
{
    /// <summary>
    /// FaderGainPosConverter:
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class FaderGainPosConverter : IValueConverter
    {
        public FaderGainPosConverter()
        {
        }

        /// <summary>
        /// Both cutoffs pin the position to 0: an RM_VR fader at gain 0 or above, and any fader at
        /// -70 or below. For example, RM_VR at gain 3 gives 0, MASTER_VR at -75 gives 0, and
        /// MASTER_VR at -20 is looked up in the table.
        /// </summary>
        public static double ToPos(double dGain, VRKind nFaderKind)
        {
            if (nFaderKind == VRKind.RM_VR && dGain >= 0)
            {
                return 0;
            }
            if (dGain <= -70)
            {
                return 0;
            }

            return FaderPositionTable.ToPos(dGain);
        }

        /// <summary>
        /// Gain -> Pos
        /// </summary>
        /// <param name="value">Gain</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">fader kind</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double dGain = System.Convert.ToDouble(value);
            // With no parameter the kind defaults to MASTER_VR, so only the -70 cutoff applies.
            VRKind nFaderKind = VRKind.MASTER_VR;
            if (parameter != null)
            {
                nFaderKind = (VRKind)parameter;
            }

            return ToPos(dGain, nFaderKind);
        }

        /// <summary>
        /// Pos -> Gain
        /// </summary>
        /// <param name="value">position</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The reverse direction ignores the kind and passes the position straight to the
            // table; the value must be a boxed double or the cast throws.
            return FaderPositionTable.ToGain((double)value);
        }
    }

    [ValueConversion(typeof(object[]), typeof(double))]
    public class FaderGainPosMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double dGain = System.Convert.ToDouble(values[0]);
            // values[1] goes through ToInt32, so the kind may arrive as any integer-convertible
            // value.
            VRKind nFaderKind = (VRKind)System.Convert.ToInt32(values[1]);
            return FaderGainPosConverter.ToPos(dGain, nFaderKind);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only Convert is usable, so bindings that use this converter must be one-way.
            throw new NotSupportedException("Not implemented");
        }
    }
}
