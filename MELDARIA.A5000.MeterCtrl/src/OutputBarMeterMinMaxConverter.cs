/*
 * Same mapping as the input converter over a 0 to 20 range: the value is clamped to -20..0,
 * shifted up by 20, and subtracted from Max + Min to match the reversed bar. ConvertBack always
 * returns 0.
 */
namespace MELDARIA.A5000.MeterCtrl
{
	using System;
	using System.Windows.Data;
	using System.Globalization;

	[ValueConversion(typeof(double), typeof(double))]
	public class OutputBarMeterMinMaxConverter : IValueConverter
	{
		public double Max
		{
			get
			{
				// 最大メーター値
				return 20.0f;
			}
		}

		public double Min
		{
			get
			{
				// 最小メーター値
				return 0.0f;
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// ToInt16 rounds fractional numbers and throws if the value is outside the short
			// range.
			short intData = System.Convert.ToInt16(value);

			// 最小値
			if (intData < -20)   //@@@@@出力メーター固有
			{
				intData = -20;   //@@@@@出力メーター固有
			}
			// 最大値
			if (intData > 0)
			{
				intData = 0;
			}
			// For -5: shifted to 15, result 20 + 0 - 15 = 5; 0 gives 0, and -20 or below gives 20.
			intData += 20;   //@@@@@出力メーター固有

			// バーの逆指定がされているのでそれを表現
			return Max + Min - System.Convert.ToDouble(intData);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return System.Convert.ToDouble(0);

		}
	}
}
