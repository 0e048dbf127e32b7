/*
 * Describes the shape of contact data: the text fields and the enum fields can be set, while
 * addresses, bank contacts, communications, tags and persons are get-only lists, so callers fill
 * them in place rather than replace them.
 */
using System.Collections.Generic;

namespace BellaZo.Connectors.Lib
{
    public interface IContact
    {
        string AcademicDegree { get; set; }
        List<Address> Addresses { get; }
        List<BankContact> BankContacts { get; }
        List<Communication> Communications { get; }
        List<string> Tags { get; }
        string Forename { get; set; }
        Gender Gender { get; set; }
        string Job { get; set; }
        string Name { get; set; }
        string Note { get; set; }
        string OtherDirectedNumber { get; set; }
        List<Person> Persons { get; }
        string Salutation { get; set; }
        string SalutationLetter { get; set; }
        string Surname { get; set; }
        string TaxIdNumber { get; set; }
        ContactType Type { get; set; }
    }
}
