/*
 * Base class for export translators. It builds the text rows of a DATEV export from the format
 * bound by Initialize: a header row marked "EXTF" and built from the base settings, and a row of
 * default field names joined by the format's separator. An empty string field is written as a pair
 * of quotes, and any other empty field as nothing.
 */
namespace BellaZo.IO.Datev.Lib
{
    using System;
    using System.Linq;
    using System.Text;


    public abstract class PluginExportTranslator : PluginDatevBaseTranslator
    {
        #region Protected Methods

        protected static string AddDoubleQuotationMark(string value = null)
        {
            return Util.AddQuotes(value);
        }

        protected static string CreateEmptyInformation(IDatevFieldSpecification fieldSpecification)
        {
            // Empty text fields still carry their quotes, so a reader still sees a string field;
            // fields of other types stay empty.
            return fieldSpecification.TypeCode == DatevTypeCode.String ? AddDoubleQuotationMark() : string.Empty;
        }

        protected string CreateFormatRow()
        {
            // The field count only sets the builder's initial capacity.
            var sb = new StringBuilder(Format.DatevFormatSpecification.GetFieldSpecifications().Count());

            // Last throws when the specification has no fields.
            var last = Format.DatevFormatSpecification.GetFieldSpecifications().Last();
            foreach (var fs in Format.DatevFormatSpecification.GetFieldSpecifications())
            {
                sb.Append(fs.GetDefaultName());
                // The separator goes between names; none follows the spec that equals the last
                // one.
                if (!fs.Equals(last))
                {
                    sb.Append(Format.DatevFormatSpecification.SeparatorFields);
                }
            }
            return sb.ToString();
        }

        protected string CreateHeaderRow()
        {
            // Both overloads build the header the same way; this one uses the header's own
            // defaults for period, currency and purpose.
            var header = new DatevHeader(Format.DatevFormatSpecification.FormatType, BaseSettings, "EXTF");
            return header.GetExportHeaderLine();
        }

        protected string CreateHeaderRow(DateTime accountingDateBegin, DateTime accountingDateEnd, string tagCurrency, string accountingPurpose)
        {
            var header = new DatevHeader(Format.DatevFormatSpecification.FormatType, BaseSettings, "EXTF");
            return header.GetExportHeaderLine(accountingDateBegin, accountingDateEnd, tagCurrency, accountingPurpose);
        }

        #endregion
    }
}
