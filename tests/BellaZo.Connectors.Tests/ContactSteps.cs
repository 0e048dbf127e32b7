using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Connectors.Lib;
using BellaZo.Tests.Shared;

namespace BellaZo.Connectors.Tests
{
    /// <summary>
    /// Steps on the contacts of the started program: its contact facade (040, with the adapter
    /// BellaZo-Kontakte behind it) and a contact as the contact dialog returns it.
    /// </summary>
    internal static class ContactSteps
    {
        public static IPluginContactFacade Facade => ProgramSteps.Get<IPluginContactFacade>();

        /// <summary>
        /// An organisation with a house address, a bank contact and, if given, a Skype name.
        /// </summary>
        public static Contact NewContact(string name, string taxIdNumber = "", string skype = null)
        {
            var contact = new Contact { Name = name, TaxIdNumber = taxIdNumber };
            contact.Addresses.Add(new Address { Type = AddressType.House, Street = "Hauptstraße 1", ZipCode = "10115", City = "Berlin", Country = "Deutschland" });
            contact.BankContacts.Add(new BankContact { Iban = "DE89370400440532013000", Bic = "COBADEFFXXX", Owner = name });
            if (skype != null)
            {
                contact.Communications.Add(new Communication { Type = CommunicationType.Skype, Data = skype });
            }
            return contact;
        }

        /// <summary>
        /// Creates the contact through the facade and connects it to the account, as the contact
        /// dialog's function does once the dialog is confirmed.
        /// </summary>
        public static Contact CreateFor(IAccount account, Contact contact) => Ui.Run(() =>
        {
            contact.Id = Facade.Create(contact);
            Facade.Connect(contact, account);
            return contact;
        });

        public static Contact CreateFor(IMandatoryClient client, Contact contact) => Ui.Run(() =>
        {
            contact.Id = Facade.Create(contact);
            Facade.Connect(contact, client);
            return contact;
        });
    }
}
