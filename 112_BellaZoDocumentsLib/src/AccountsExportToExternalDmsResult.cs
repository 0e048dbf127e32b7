/*
 * Holds an export's success flag and a message that starts empty, not null.
 */
namespace BellaZo.Documents.Lib
{
    public class AccountsExportToExternalDmsResult
    {
        public bool Success;
        public string MessageText = string.Empty;
    }
}
