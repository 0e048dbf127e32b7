/*
 * Binding converter that makes an element Visible only when the bound value equals the converter
 * parameter, and Collapsed otherwise.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

namespace BellaZo.Payment.ManageBankingAccounts
{
    public class EnumToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.Equals(parameter) ? Visibility.Visible : Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: visibility is never written back to the source.
            throw new NotSupportedException();
        }
    }
}
