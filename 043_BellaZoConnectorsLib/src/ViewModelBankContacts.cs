/*
 * Builds the bank contact list model from stored bank contacts, wrapping each one with the current
 * count of existing entries as its position.
 */
using System.Collections.Generic;

namespace BellaZo.Connectors.Lib
{
    public sealed class ViewModelBankContacts : ViewModelBaseList<BankContact, ViewModelBankContact>
    {
        #region Constructors

        public ViewModelBankContacts(IEnumerable<BankContact> bankContacts)
        {
            foreach (BankContact bankContact in bankContacts)
            {
                Add(new ViewModelBankContact(this.Existing.Count, bankContact));
            }
        }

        #endregion Constructors
    }
}
