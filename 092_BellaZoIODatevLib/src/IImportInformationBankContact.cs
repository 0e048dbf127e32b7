/*
 * Import state for one bank contact. Validation results are added as strings through Add, and
 * ValidationErrors is read-only. The contact also has settable flags for main account,
 * importability, validation and import.
 */
namespace BellaZo.IO.Datev.Lib
{
    public interface IImportInformationBankContact
    {
        bool IsMainBankAccount { get; set; }
        bool CanImport { get; set; }
        string CountryCode { get; set; }
        bool WasValidated { get; set; }
        bool WasImported { get; set; }
        string ValidationErrors { get; }

        void Add(string validationResult);
    }
}
