/*
 * Shared base of import and export records: an Errors builder for messages, a mapped flag, and a
 * register of accounts whose mapping is ambiguous.
 */
using System.Text;

namespace BellaZo.IO.Datev.Lib
{
    public interface IImportExportInformation
    {
        StringBuilder Errors { get; }

        bool AreAccountsMapped { get; set; }
        bool IsAmbiguousAccountMapping(IDatevAccount account);
        void AddAccountAmbiguousMapping(IDatevAccount datevAccount);
    }
}
