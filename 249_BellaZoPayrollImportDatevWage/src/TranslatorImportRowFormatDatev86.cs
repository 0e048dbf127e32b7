/*
 * Parses raw semicolon-separated lines into format-86 rows. It reads the amount and S/H side from
 * column 0, the wage code from column 2 and a yyyymm period from column 3. The employee number
 * comes from column 7 and an optional name from column 11. Rows are numbered from 1 in input
 * order. The list is built at once, so the first bad line throws here. A bad value throws
 * FormatException or OverflowException, and a line with fewer than eight columns throws
 * IndexOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;

namespace BellaZo.Payroll.ImportDatevWage
{
    public class TranslatorImportRowFormatDatev86
    {
        private const int _COL_AMOUNT = 0;
        private const int _COL_WAGE_CODE = 2;
        private const int _COL_PERIOD = 3;
        private const int _COL_EMPLOYEE_NUMBER = 7;
        private const int _COL_WAGE_ELEMENT_NAME = 11;

        public IEnumerable<ImportRowFormatDatev86> Translate(IEnumerable<string> rawData)
        {
            // The counter is captured by the lambda and ToList runs it exactly once per line, so
            // three lines get numbers 1, 2 and 3.
            var pos = 0;

            return rawData.Select(
                                    row => Translate(row, ++pos)
                                   )
                          .ToList();
        }

        private static AccountingSide ReadAccountingSide(string[] parts)
        {
            // An empty or whitespace-only amount column makes Last throw
            // InvalidOperationException.
            var accountingSideChar = parts[0].Trim().Last();

            if (!"SH".Contains(accountingSideChar))
            {
                throw new FormatException("Betrag falsch formatiert - Text sollte mit S oder H enden.");
            }

            // S maps to Debit and any other accepted character, which can only be H, maps to
            // Credit.
            return ('S' == accountingSideChar)
                       ? AccountingSide.Debit
                       : AccountingSide.Credit;
        }

        private static decimal ReadAmount(string[] parts)
        {
            var text = parts[0].Trim();

            // The last character is cut off before parsing and the rest is read as cents. For
            // example, "12345 S" gives 123.45 and "1234H" gives 12.34. Signs, decimal separators
            // and digit grouping fail to parse. The parse happens before the suffix check, so
            // "12345X" parses and then fails the check.
            var centsVal = uint.Parse(text.Substring(0, text.Length - 1).Trim()) / 100.00M;
            var lastChar = text.Last();

            if (!"SH".Contains(lastChar))
            {
                throw new FormatException("Betrag falsch formatiert - Text sollte mit S oder H enden.");
            }

            return centsVal;
        }

        private static string ReadEmployeeNumber(string[] parts)
        {
            // Quote characters are removed only at the very ends of the raw column and whitespace
            // afterwards, so " '42' " with outer spaces keeps its quotes. An empty result later
            // means no Cost1 account.
            char[] charsToTrim = new [] { '"', '\'' };
            return parts[_COL_EMPLOYEE_NUMBER].TrimStart(charsToTrim).TrimEnd(charsToTrim).Trim();
        }

        private static uint ReadMonth(string[] parts)
        {
            // Reads characters 4 and 5 of the period, so "202403" gives month 3. A period shorter
            // than six characters throws ArgumentOutOfRangeException.
            var month = ReadUint(parts[_COL_PERIOD].Trim(), 4, 2);
            if (1u > month || month > 12u) { throw new FormatException("Monat muss zwischen 1 und 12 liegen."); }

            return month;
        }

        private static string ReadOptionalWageElementName(string[] parts)
        {
            // Returns null when the line has twelve or fewer columns, so a missing name is
            // allowed.
            return
                (parts.Length <= _COL_WAGE_ELEMENT_NAME)
                    ? null
                    : parts[_COL_WAGE_ELEMENT_NAME].Trim();
        }

        private static uint ReadUint(string s, int startIndex, int length)
        {
            // Parses with the current culture; a substring that is not all digits throws
            // FormatException.
            return uint.Parse(s.Substring(startIndex, length));
        }

        private static string ReadWageElementCode(string[] parts)
        {
            string wageElementCode = parts[_COL_WAGE_CODE].Trim();
            if (string.IsNullOrEmpty(wageElementCode)) { throw new FormatException("Code für das Lohnelement darf nicht leer sein."); }

            return wageElementCode;
        }

        private static uint ReadYear(string[] parts)
        {
            // Reads the first four characters of the period, so "202403" gives 2024. "0000" gives
            // 0, which is below DateTime.MinValue.Year and rejected.
            var year = ReadUint(parts[_COL_PERIOD].Trim(), 0, 4);
            if (DateTime.MinValue.Year > year || year > DateTime.MaxValue.Year)
            {
                throw new FormatException(string.Format("Jahr muss zwischen {0} und {1} liegen.", DateTime.MinValue.Year, DateTime.MaxValue.Year));
            }

            return year;
        }

        private static ImportRowFormatDatev86 Translate(string row, int number)
        {
            // A plain split with no quote handling, so a semicolon inside a quoted field shifts
            // every later column.
            var parts = row.Split(';');

            // Arguments are evaluated left to right, so an amount error is reported before a wage
            // code or period error on the same line.
            return
                new ImportRowFormatDatev86(
                    ReadAmount(parts),
                    ReadAccountingSide(parts),
                    ReadWageElementCode(parts),
                    ReadEmployeeNumber(parts),
                    ReadYear(parts),
                    ReadMonth(parts),
                    ReadOptionalWageElementName(parts),
                    (uint) number
                );
        }
    }
}
