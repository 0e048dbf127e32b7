/*
 * Turns an AccountingSide into a short display abbreviation for WPF bindings; converting back is
 * not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib.Properties;

namespace BellaZo.Payment.EditInstructionsPipe
{
	[ValueConversion(typeof (AccountingSide), typeof (string))]
	public sealed class AccountingSideToShortStringValueConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Every value other than Debit gives the credit abbreviation; a null value throws on
			// the unboxing cast.
			return (AccountingSide)value != AccountingSide.Debit ? Resources.AbbrCredit : Resources.AbbrDebit;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
