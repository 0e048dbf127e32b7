using System.Collections.Generic;
using System.Text;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Base of the import and export information of a row: its errors, whether its accounts are
    /// mapped and the DATEV accounts that map to more than one BellaZo account.
    /// </summary>
    public abstract class ImportExportInformation : IImportExportInformation
    {
        private readonly List<IDatevAccount> _ambiguousMappedAccounts = new List<IDatevAccount>();

        public virtual bool AreAccountsMapped { get; set; }

        public abstract StringBuilder Errors { get; }

        public void AddAccountAmbiguousMapping(IDatevAccount datevAccount)
        {
            if (datevAccount != null && !_ambiguousMappedAccounts.Contains(datevAccount))
            {
                _ambiguousMappedAccounts.Add(datevAccount);
            }
        }

        public bool IsAmbiguousAccountMapping(IDatevAccount account) => account != null && _ambiguousMappedAccounts.Contains(account);
    }
}
