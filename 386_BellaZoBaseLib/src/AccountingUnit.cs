/*
 * Converts between stored integer amounts and decimals using Exponent as the number of decimal
 * places. It also parses user input, including percent forms and forms prefixed with "++" or "--"
 * that are applied to a base value. Output is formatted with a copy of the current UI culture in
 * which the currency symbol is the Abbreviation. Abbreviation and Factor come from the latest
 * data, defaulting to an empty string and one. Factor converts amounts to the default unit, which
 * is the unit whose Id is 1.
 */
using System;
using System.Globalization;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public class AccountingUnit : NumberNameDescriptionObject<AccountingUnitData>, IAccountingUnit
	{
		public AccountingUnit(byte exponent)
		{
			// The cap matches decimal's largest scale of 28, which Convert(int) passes straight to
			// the decimal constructor.
			if (exponent > MAX_EXPONENT)
			{
				throw new ArgumentException("exponent");
			}

			Exponent = exponent;
		}

		public string Abbreviation => FromLastData(d => d.Abbreviation, string.Empty);
		public byte Exponent { get; }
		public decimal Factor => FromLastData(s => s.Factor, decimal.One);
		public bool IsDefault => Id == _DEFAULT;

		public decimal MinStep
		{
			get
			{
				// The result is 10 to the power of minus Exponent; for example, Exponent 2 gives
				// 0.01.
				var result = decimal.One;
				for (var i = 0; i < Exponent; i++)
				{
					result /= 10;
				}

				return result;
			}
		}

		public NumberFormatInfo NumberFormatInfo
		{
			get
			{
				// The culture's format is cloned so that setting the symbol and digit counts
				// changes only this copy.
				var numberFormatInfo = (NumberFormatInfo) CultureInfo.CurrentUICulture.NumberFormat.Clone();
				numberFormatInfo.CurrencySymbol = Abbreviation;
				numberFormatInfo.CurrencyDecimalDigits = Math.Max((byte) 0, Exponent);
				numberFormatInfo.NumberDecimalDigits = Math.Max((byte) 0, Exponent);
				return numberFormatInfo;
			}
		}

		public decimal Convert(int rawAmount)
		{
			var exponent = Exponent > 0 ? Exponent : (byte) 0;
			// The digits are placed with scale Exponent, so rawAmount -1234 with Exponent 2
			// becomes -12.34.
			return new decimal(Math.Abs(rawAmount), 0, 0, rawAmount < 0, exponent);
		}

		public decimal Convert(long rawAmount)
		{
			decimal result = rawAmount;
			for (var i = 0; i < Exponent; i++)
			{
				result /= 10;
			}

			return result;
		}

		/// <summary>
		/// Multiplying by ten Exponent times and then casting drops any remaining fraction toward
		/// zero: 12.345 with Exponent 2 becomes 1234.
		/// </summary>
		public long Convert(decimal amount)
		{
			for (var i = 0; i < Exponent; i++)
			{
				amount *= 10;
			}

			return (long) amount;
		}

		public decimal Parse(string sAmount, bool includesAbbreviation)
		{
			// Input that cannot be parsed yields zero instead of an error.
			return !TryParse(sAmount, includesAbbreviation, out var result) ? decimal.Zero : result;
		}

		public decimal Parse(string sAmount, bool includesAbbreviation, decimal percentBase, decimal arithmeticBase)
		{
			Condition.ArgumentIsNotNull(sAmount, nameof(sAmount));
			var text = sAmount.Trim();
			decimal percent;
			// "10%" with percentBase 200 gives 20; "++5" gives arithmeticBase + 5 and "--5" gives
			// arithmeticBase - 5. Anything else is parsed from the untrimmed original.
			if (text.EndsWith("%") && decimal.TryParse(text.TrimEnd('%'), out percent))
			{
				return percent / 100 * percentBase;
			}

			if (text.StartsWith("++"))
			{
				return arithmeticBase + Parse(text.TrimStart('+'), includesAbbreviation);
			}

			if (text.StartsWith("--"))
			{
				return arithmeticBase - Parse(text.TrimStart('-'), includesAbbreviation);
			}

			return Parse(sAmount, includesAbbreviation);
		}

		public decimal Round(decimal d)
		{
			// Rounds to Exponent places with midpoints away from zero: 2.345 with Exponent 2 gives
			// 2.35.
			return decimal.Round(d, Math.Max((byte) 0, Exponent), MidpointRounding.AwayFromZero);
		}

		public decimal ToDefaultAccountingUnit(decimal amount)
		{
			return Round(amount * Factor);
		}

		/// <summary>
		/// The default unit passes the amount through unchanged. Other units divide by Factor,
		/// round, and clamp to at least one: amount 3, Factor 10, Exponent 0 gives 0.3, rounded to
		/// 0, returned as 1.
		/// </summary>
		public decimal ToQuantity(decimal amount)
		{
			if (IsDefault)
			{
				return amount;
			}

			var result = Round(amount / Factor);
			return result < decimal.One ? decimal.One : result;
		}

		public string ToString(decimal value)
		{
			return value.ToString("c", NumberFormatInfo);
		}

		public string ToStringName()
		{
			if (string.IsNullOrEmpty(Abbreviation))
			{
				return Name;
			}

			return string.IsNullOrEmpty(Name) ? Abbreviation : Name + " " + Abbreviation;
		}

		public bool TryParse(string sAmount, bool includesAbbreviation, decimal percentBase, decimal arithmeticBase, out decimal amount)
		{
			Condition.ArgumentIsNotNull(sAmount, nameof(sAmount));
			var text = sAmount.Trim();
			// Percent forms may carry "++" or "--" before the number, and both apply to
			// percentBase rather than arithmeticBase: with base 200, "++10%" gives 220 and "--10%"
			// gives 180. If the percent text does not parse, the relative and plain forms below
			// are tried.
			if (text.EndsWith("%"))
			{
				var isAddition = false;
				var isSubtraction = false;
				var percentText = text.TrimEnd('%');
				if (percentText.StartsWith("++"))
				{
					percentText = percentText.TrimStart('+');
					isAddition = true;
				}
				else if (percentText.StartsWith("--"))
				{
					percentText = percentText.TrimStart('-');
					isSubtraction = true;
				}

				if (decimal.TryParse(percentText, out var percent))
				{
					amount = percent / 100 * percentBase;
					if (isAddition)
					{
						amount = percentBase + amount;
					}
					else if (isSubtraction)
					{
						amount = percentBase - amount;
					}

					return true;
				}
			}

			if (text.StartsWith("++") && TryParse(text.TrimStart('+'), includesAbbreviation, out amount))
			{
				amount = arithmeticBase + amount;
				return true;
			}

			if (text.StartsWith("--") && TryParse(text.TrimStart('-'), includesAbbreviation, out amount))
			{
				amount = arithmeticBase - amount;
				return true;
			}

			if (TryParse(text, includesAbbreviation, out amount))
			{
				return true;
			}

			// On failure the out value is zero.
			amount = new decimal();
			return false;
		}

		public bool TryParse(string s, bool includesAbbreviation, out decimal amount)
		{
			try
			{
				// The currency style is used only when the text is expected to include the
				// abbreviation.
				var dividend = includesAbbreviation
					? decimal.Parse(s, NumberStyles.Currency, NumberFormatInfo)
					: decimal.Parse(s, NumberFormatInfo);
				// Text without a literal comma is read as whole minor units and scaled down, so
				// "1234" with Exponent 2 gives 12.34, while "12,34" is kept as written.
				if (s.All(c => c != ','))
				{
					for (var i = 0; i < Exponent; i++)
					{
						dividend /= 10;
					}
				}

				amount = dividend;
			}
			catch (Exception)
			{
				amount = new decimal();
				return false;
			}

			return true;
		}

		public const byte MAX_EXPONENT = 28;
		private const int _DEFAULT = 1;
	}

	public class AccountingUnitData : NumberNameDescriptionData
	{
		public AccountingUnitData(IAccountingUnit accountingUnit, string number, string name, string description,
			decimal factor, string abbreviation) : base(number, name, description, true, true)
		{
			Condition.ArgumentIsNotNull(accountingUnit, nameof(accountingUnit));
			AccountingUnit = accountingUnit;
			Factor = factor;
			Abbreviation = abbreviation;
		}

		public string Abbreviation { get; }
		public IAccountingUnit AccountingUnit { get; }
		public decimal Factor { get; }
	}
}
