/*
 * Turns accounts into DATEV export rows for impersonal accounts. Translate keeps only accounts
 * that have a mapping to an impersonal DATEV account, adds a header row and a format row, then
 * adds one data row per kept account while reporting progress. CreateDataRow looks the mapping up
 * again and builds a row by walking the format's field specifications in order.
 */
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BellaZo.IO.Datev.ExportTranslatorImpersonalAccounts
{
    public sealed class PluginExportTranslatorImpersonalAccounts
        : PluginExportTranslator, IPluginExportTranslatorImpersonalAccounts
    {
        #region translation

        public IEnumerable<IExportInformation> Translate(IEnumerable<Base.Lib.IAccount> accounts)
        {
            var mappings = GetAvailableExportAccountMappings();
            // Accounts without an impersonal mapping are dropped here, so they produce no row at
            // all, not even an unmapped one.
            var accountList = accounts.Where(a => mappings.Any(m => m.AccountBellaZo == a && m.AccountDatev.IsImpersonalAccount)).ToList();
            int max = accountList.Count();
            // The capacity of max + 2 leaves room for the header and format rows.
            List<IExportInformation> exportInformationList = new List<IExportInformation>(max + 2);
            exportInformationList.Add(new ExportInformation { Row = CreateHeaderRow(), IsHeaderRow = true });
            exportInformationList.Add(new ExportInformation { Row = CreateFormatRow(), IsFormatRow = true });
            var count = 0;
            foreach (var account in accountList)
            {
                // Incrementing before dividing makes the last step reach 100; with three accounts,
                // integer division reports 33, 66, 100. An empty list skips the loop, so max is
                // never zero here.
                OnProgressNextIORow(100 * ++count / max);
                exportInformationList.Add(CreateDataRow(account));
            }

            return exportInformationList;
        }

        private IExportInformation CreateDataRow(Base.Lib.IAccount account)
        {
            var exportInformation = new ExportInformationImpersonalAccount { AreAccountsMapped = true };

            // Takes the first mapping for the account to an impersonal account, the same one
            // the filter matched.
            var datevAccountMapping = GetAvailableExportAccountMappings().FirstOrDefault(m => m.AccountBellaZo == account && m.AccountDatev.IsImpersonalAccount);

            // Without a mapping the result is flagged unmapped and its Row is never set.
            if (datevAccountMapping == null)
            {
                exportInformation.AreAccountsMapped = false;
                return exportInformation;
            }
            StringBuilder row = new StringBuilder(Format.DatevFormatSpecification.GetFieldSpecifications().Count());
            var last = Format.DatevFormatSpecification.GetFieldSpecifications().Last();
            foreach (var field in Format.DatevFormatSpecification.GetFieldSpecifications())
            {
                if (field.DatevField == DatevField.AccountNumber)
                {
                    row.Append(datevAccountMapping.AccountDatev.Number);
                }
                else if (field.DatevField == DatevField.ImpersonalAccountName)
                {
                    // The name is cut to the field's MaxLength before quoting.
                    row.Append(AddDoubleQuotationMark(datevAccountMapping.AccountBellaZo.Name.LeftMax((int)field.MaxLength)));
                }
                else if (field.DatevField == DatevField.EuSalesTaxIdentificationNumber)
                {
                    // This field is always given null, so no value from the mapping is exported.
                    row.Append(AddDoubleQuotationMark(null));
                }
                else
                {
                    // Fields not handled above stay empty but still take their place in the row.
                    row.Append(string.Empty);
                }
                // The separator goes between fields only, not after the last one.
                if (field != last)
                {
                    row.Append(Format.DatevFormatSpecification.SeparatorFields);
                }
            }
            exportInformation.Row = row.ToString();
            return exportInformation;
        }

        #endregion translation
    }
}
