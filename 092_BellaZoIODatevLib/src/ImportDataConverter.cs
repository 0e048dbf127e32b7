/*
 * Turns raw text lines into import lines for a target DATEV format. Only the impersonal-accounts
 * format is handled; any other format yields an empty list. For that format the result starts with
 * a header line of the default field names joined by the field separator, followed by every input
 * line that begins with a digit, rewritten as its leading digits, the separator and the rest of
 * the line.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BellaZo.IO.Datev.Lib
{
    public class ImportDataConverter
    {
        /// <summary>
        ///  Importformat ist das Zielformat.
        /// </summary>
        public IEnumerable<string> ConvertData(
            IEnumerable<string> input,
            IDatevFormat destinationFormat)
        {
            // Other format types get an empty list, not an error.
            if (destinationFormat.DatevFormatSpecification.FormatType == FormatType.ImpersonalAccounts)
            {
                return ConvertToFormatImpersonalAccounts(
                    input, destinationFormat);
            }

            return new List<string>();
        }

        /// <summary>
        /// Konvertiert das Format.
        /// </summary>
        private static IEnumerable<string> ConvertToFormatImpersonalAccounts(
            IEnumerable<string> input,
            IDatevFormat format)
        {
            var importData = new List<string>
            {
                CreateHeadLine(format)
            };
            // Null or empty lines and lines starting with a non-digit, such as headings, are
            // dropped, so only account lines follow the header.
            importData.AddRange(
                input.Where(line => !string.IsNullOrEmpty(line) && char.IsDigit(line[0])).Select(
                    line => SeparateAccountNumberAccountName(line,
                    format.DatevFormatSpecification.SeparatorFields)));

            return importData.ToList();
        }

        private static string SeparateAccountNumberAccountName(
            IEnumerable<char> line,
            char separator)
        {
            StringBuilder sbLine = new StringBuilder();
            // With separator ';', "4400Erlöse" becomes "4400;Erlöse" and a line of only digits
            // "4400" becomes "4400;".
            sbLine.Append(new string(line.TakeWhile(s => char.IsDigit(s)).ToArray()));
            sbLine.Append(separator);
            sbLine.Append(new string(line.SkipWhile(s => char.IsDigit(s)).ToArray()));

            return sbLine.ToString();
        }

        private static string CreateHeadLine(IDatevFormat format)
        {
            var sb = new StringBuilder();
            // The last mapping is fetched so no separator follows the final name; Last throws
            // InvalidOperationException if the format has no field mappings.
            var last = format.GetAvailableFieldMappings().Last();
            foreach (var item in format.GetAvailableFieldMappings())
            {
                sb.Append(item.DatevFieldSpecification.GetDefaultName());
                if (item != last)
                {
                    sb.Append(format.DatevFormatSpecification.SeparatorFields);
                }
            }

            return sb.ToString();
        }
    }
}
