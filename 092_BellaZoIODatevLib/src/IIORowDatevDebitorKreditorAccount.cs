/*
 * Import row for a personal account linked to a Contact. AccountNumber and Contact have no setter,
 * so Set supplies them together with the client. Bank contacts are collected through Add. A
 * separate query returns the savable bank contacts with the main bank account first.
 */
using BellaZo.Connectors.Lib;
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IIORowDatevDebitorKreditorAccount : IIORowDatevAccount
    {
        Contact Contact { get; }

        void Set(IDatevAccountNumber accountNumber, Contact contact, Base.Lib.IMandatoryClient mandatoryClient);
        void Add(ImportInformationBankContact bankContactInformation);
        List<ImportInformationBankContact> GetBankContacts();
        IEnumerable<ImportInformationBankContact> GetSavableBankAccountInformationsMainBankAccountFirst();

        bool CreateAdditionalServiceRecipientAccount { get; set; }
        bool IsOrganisation { get; }
        bool IsPersonalAccountAssigned { get; }
        bool IsIndividual { get; }
        bool IsNameAssigned { get; }
        bool IsCorrespondingPersonalAccountRequested { get; set; }
        bool IsAdditionalAccountServiceRecipientRequested { get; set; }
        bool IsContactAssigned { get; }
        DirectDebitType DirectDebitType { get; set; }
    }
}
