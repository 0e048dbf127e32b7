/*
 * Wraps a DATEV account number as an immutable int that the constructor requires to lie between 1
 * and 999999999. Static Validate overloads let callers check ints or digit strings beforehand, and
 * CompareTo orders instances by numeric value.
 */
using System;
using System.Linq;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
	public class DatevAccountNumber : IDatevAccountNumber, IComparable
	{
		public const int MAX_VALUE = 999999999;
		public const int MIN_VALUE = 1;

		public DatevAccountNumber(int value)
		{
			if (!Validate(value))
			{
				throw new ArgumentException(string.Format(Properties.Resources.ExceptionMessageDatevNumberInvalid, MIN_VALUE, MAX_VALUE));
			}

			Value = value;
		}

		public int Length
		{
			// Counts decimal digits, e.g. 4711 gives 4.
			get { return Value.ToString().Length; }
		}

		public int Value { get; }

		public static bool Validate(int number)
		{
			return number >= MIN_VALUE && number <= MAX_VALUE;
		}

		public static bool Validate(string number)
		{
			// Rejects signs and whitespace that int.TryParse would otherwise accept, e.g. "-5" or
			// " 12".
			if (number.Any(c => !Char.IsDigit(c)))
			{
				return false;
			}

			int value;
			// Fails on empty input and on digit strings too large for int, such as "99999999999".
			if (!int.TryParse(number, out value))
			{
				return false;
			}

			return Validate(value);
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		public int CompareTo(object obj)
		{
			if (obj == null)
			{
				// A null argument sorts before any instance.
				return 1;
			}

			Condition.ArgumentIs(obj, dan => dan is IDatevAccountNumber, nameof(obj), "");

			return CompareTo((IDatevAccountNumber)obj);
		}

		public int CompareTo(IDatevAccountNumber compareTo)
		{
			Condition.ArgumentIsNotNull(compareTo, nameof(compareTo));

			if (Value < compareTo.Value)
			{
				return -1;
			}

			if (Value == compareTo.Value)
			{
				return 0;
			}

			return 1;
		}
	}
}
