/*
 * A bank contact extended with import state. It carries flags for main account, importability,
 * validation and completed import, a country code that starts empty, and validation messages
 * accumulated through Add.
 */
using System;
using System.Text;
using BellaZo.Connectors.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public class ImportInformationBankContact : BankContact, IImportInformationBankContact
    {
        public ImportInformationBankContact()
        {
            CountryCode = string.Empty;
        }

        public bool IsMainBankAccount { get; set; }

        public bool CanImport { get; set; }

        public string CountryCode { get; set; }

        public bool WasValidated { get; set; }

        public bool WasImported { get; set; }

        public string ValidationErrors => _errors.ToString();

        public void Add(string validationResult)
        {
            // Null, empty and whitespace-only results are ignored, so they never add blank lines.
            if (string.IsNullOrWhiteSpace(validationResult))
            {
                return;
            }

            // Only messages after the first get a leading newline. Example: adding "A" then "B"
            // gives "A" + newline + "B", with no break at the start or end.
            _errors.Append(string.IsNullOrEmpty(_errors.ToString()) ? validationResult : Environment.NewLine + validationResult);
        }
        
        private readonly StringBuilder _errors = new StringBuilder();
    }
}
