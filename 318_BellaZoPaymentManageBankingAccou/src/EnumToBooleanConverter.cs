/*
 * Binding converter: true when the bound value equals the converter parameter. Converting back
 * yields the parameter for true and Binding.DoNothing otherwise, leaving the source unchanged.
 */
using System;
using System.Globalization;

using System.Windows.Data;

namespace BellaZo.Payment.ManageBankingAccounts
{
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.Equals(parameter);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.Equals(true) ? parameter : Binding.DoNothing;
        }
    }
}
