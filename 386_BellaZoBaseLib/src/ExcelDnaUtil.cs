/*
 * Removes every run of characters outside an allowed set of letters, digits, umlauts, punctuation
 * and whitespace.
 */
using System;
using System.Text.RegularExpressions;

namespace BellaZo.Base.Lib
{
	public static class ExcelDnaUtil
	{
		public static string RemoveNotSupportedChars(string @string)
		{
            var r = "[^0-9a-zA-ZßäöüÄÖÜ:,.!§&\\{\\}%\\-_;#\\*\\$\\€/()\\[\\]\\s]+";
			return Regex.Replace(@string, r, "");
		}
	}
}
