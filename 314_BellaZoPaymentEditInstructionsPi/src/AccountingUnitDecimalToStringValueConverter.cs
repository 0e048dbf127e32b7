/*
 * Formats decimals as strings through an injected accounting unit and parses them back; when no
 * unit was supplied, values pass through unchanged in both directions.
 */
using System.Globalization;
using System.Windows.Data;
using BellaZo.Base.Lib;

namespace BellaZo.Payment.EditInstructionsPipe
{
	[ValueConversion(typeof (decimal), typeof (string))]
	public class AccountingUnitDecimalToStringValueConverter : IValueConverter
	{
		private readonly IAccountingUnit _accountingUnit;

		public AccountingUnitDecimalToStringValueConverter(IAccountingUnit accountingUnit)
		{
			_accountingUnit = accountingUnit;
		}

		public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			if (_accountingUnit != null)
			{
				// Unboxing needs a boxed decimal, so a null value or another numeric type throws
				// here.
				var d = (decimal)value;
				return _accountingUnit.ToString(d);
			}
			// Without a unit, the binding target receives the raw decimal rather than a string.
			return value;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			if (_accountingUnit != null)
			{
				var s = (string)value;
				return _accountingUnit.Parse(s, true);
			}
			return value;
		}
	}
}
