using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.CreateMandatoryClient
{
    /// <summary>
    /// Reads the rows of a chart-of-accounts template (the SKR04 resource), one account a row, its
    /// fields separated by semicolons: account type number; account number; DATEV account number;
    /// name; split percent (empty: no split account); "x" if the percent is booked but not
    /// calculated; the legal forms the account is for, separated by commas (empty: all).
    /// </summary>
    public class TemplateRawDataTranslator
    {
        private const char _SEPARATOR = ';';

        public IEnumerable<AssistentAccountInformationRow> Translate(List<string> rows)
        {
            Condition.ArgumentIsNotNull(rows, nameof(rows));
            return rows.Select(Translate).ToList();
        }

        private static AssistentAccountInformationRow Translate(string row)
        {
            var fields = row.Split(_SEPARATOR).Select(f => f.Trim()).ToArray();
            if (fields.Length < 4)
            {
                throw new FormatException("Die Zeile der Kontenrahmen-Vorlage hat zu wenige Felder: " + row);
            }
            var percent = fields.Length > 4 && fields[4].Length > 0 ? decimal.Parse(fields[4], CultureInfo.InvariantCulture) : (decimal?)null;
            var notCalculate = fields.Length > 5 && fields[5].Equals("x", StringComparison.OrdinalIgnoreCase);
            var legalForms = fields.Length > 6
                ? fields[6].Split(',').Select(f => f.Trim()).Where(f => f.Length > 0).Select(f => f.Parse<LegalForm>()).ToList()
                : new List<LegalForm>();
            return new AssistentAccountInformationRow(fields[0], fields[1], fields[2].Length > 0 ? fields[2] : null, fields[3], percent, notCalculate, legalForms);
        }
    }
}
