/*
 * Converts a bool binding value to Visibility: true becomes Visible and false becomes Hidden,
 * which keeps the layout space, unlike Collapsed. ConvertBack maps only Visible to true. A value
 * that cannot be cast, including null, yields DependencyProperty.UnsetValue instead of throwing.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace MELDARIA.A5000.Network.Converters
{
	/// <summary>
	/// Boolean型からVisibility型に変換するコンバーター
	/// </summary>
	internal sealed class BooleanToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				bool isVisible = (bool)value;
				return isVisible ? Visibility.Visible : Visibility.Hidden;
			}
			catch (Exception)
			{
				return DependencyProperty.UnsetValue;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				bool isVisible = ((Visibility)value == Visibility.Visible) ? true : false;
				return isVisible;
			}
			catch (Exception)
			{
				return DependencyProperty.UnsetValue;
			}
		}
	}
}
