/*
 * Loads a table of German banks once, from a semicolon-separated resource, and answers lookups by
 * bank code. The static constructor skips the header row, keeps only rows with exactly 13 fields
 * and reads the code, name and BIC from columns 0, 2 and 7. Each lookup uses the first row whose
 * code matches exactly.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Connectors.Lib.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Connectors.Lib
{
    public class GermanBank
    {
        static GermanBank()
        {
            _Banks = new List<GermanBank>();
            _Banks.AddRange(Resources.blz_2023_03_21_xls
                .Split('\n')
                .Skip(1)
                .Select(row => row.Split(';'))
                .Where(parts => parts.Length == 13)
                .Select(parts => new GermanBank
                {
                    BankCodeNumber = parts[0],
                    Name = parts[2],
                    Bic = parts[7]
                }));
        }

        static readonly List<GermanBank> _Banks;

        public string BankCodeNumber { get; private set; }

        public string Bic { get; private set; }

        /// <summary>
        /// Returns a new list on every call, so callers cannot change the shared table.
        /// </summary>
        public static List<GermanBank> GermanBanks => _Banks.ToList();

        public string Name { get; private set; }

        public static string GetBankNameByBankCodeNumber(string bankCodeNumber)
        {
            return _Banks.FirstOrDefault(b => b.BankCodeNumber == bankCodeNumber).GetIfNotNull(b => b.Name);
        }

        public static string GetBicByBankCodeNumber(string bankCodeNumber)
        {
            // An unknown code yields an empty string rather than null.
            return _Banks.FirstOrDefault(b => b.BankCodeNumber == bankCodeNumber).GetIfNotNull(b => b.Bic, string.Empty);
        }

        public static bool IsKnownBankCodeNumber(string bankCodeNumber)
        {
            return _Banks.Any(bank => bank.BankCodeNumber == bankCodeNumber);
        }
    }
}
