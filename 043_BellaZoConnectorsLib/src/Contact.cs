using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// Connector contact
    /// </summary>
    public sealed class Contact : IContact
    {
        /// <summary>
        /// These lists are fixed per instance; callers fill them but never swap them out.
        /// </summary>
        private readonly List<Address> _addresses = new List<Address>();
        private readonly List<BankContact> _bankContacts = new List<BankContact>();
        private readonly List<Communication> _communications = new List<Communication>();
        private readonly List<Person> _persons = new List<Person>();
        private readonly List<string> _tags = new List<string>();

        /// <summary>
        /// Define a new contact
        /// </summary>
        public Contact()
        {
            // A new contact counts as an organisation until Type is changed, so
            // NameTypeIndependent returns Name by default.
            Type = ContactType.Organisation;
            Name = string.Empty;
            Note = string.Empty;
            Salutation = string.Empty;
            SalutationLetter = string.Empty;
            Forename = string.Empty;
            Job = string.Empty;
            OtherDirectedNumber = string.Empty;
            TaxIdNumber = string.Empty;
            Surname = string.Empty;
        }

        /// <summary>
        /// Contact addressor line
        /// </summary>
        public string AddressorLine { get { return new AddressStringBuilder(this).GetAddressLine(); } }

        /// <summary>
        /// Contact first delivery Address
        /// </summary>
        public Address DeliveryAddress
        {
            // Falls back to the first house address when no delivery address exists; the result is
            // null when neither type is present.
            get { return Addresses.FirstOrDefault(a => a.Type == AddressType.Delivery) ?? HouseAddress; }
        }

        /// <summary>
        /// Contact first house Address
        /// </summary>
        public Address HouseAddress { get { return Addresses.FirstOrDefault(a => a.Type == AddressType.House); } }

        /// <summary>
        /// Contact id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Contact is an individual
        /// </summary>
        public bool IsIndividual { get { return Type == ContactType.Individual; } }

        /// <summary>
        /// Contact is an organisation
        /// </summary>
        public bool IsOrganisation { get { return Type == ContactType.Organisation; } }

        /// <summary>
        /// Contact Bank contact
        /// </summary>
        public BankContact MainBankContact { get { return BankContacts.FirstOrDefault(); } }

        /// <summary>
        /// Contact first post address
        /// </summary>
        public Address PostAddress
        {
            // Falls back to the first house address like DeliveryAddress; null when the contact
            // has neither a post nor a house address.
            get { return Addresses.FirstOrDefault(a => a.Type == AddressType.Post) ?? HouseAddress; }
        }

        /// <summary>
        /// Contact post address block
        /// </summary>
        public string RecipientLines { get { return new AddressStringBuilder(this).GetAddressBlock(); } }

        /// <summary>
        /// List of tags
        /// </summary>
        public List<string> Tags { get { return _tags; } }

        /// <summary>
        /// Contact academic degree, <see cref="Person"/> if this is a person
        /// </summary>
        public string AcademicDegree { get; set; }

        /// <summary>
        /// List of <see cref="Address"/>es
        /// </summary>
        public List<Address> Addresses { get { return _addresses; } }

        /// <summary>
        /// List of <see cref="BankContact"/>s
        /// </summary>
        public List<BankContact> BankContacts { get { return _bankContacts; } }

        /// <summary>
        /// List of <see cref="Communication"/>s
        /// </summary>
        public List<Communication> Communications { get { return _communications; } }

        /// <summary>
        /// Contact forename, <see cref="Person"/> if this is a person
        /// </summary>
        public string Forename { get; set; }

        /// <summary>
        /// Contact gender, <see cref="Person"/> if this is a person
        /// </summary>
        public Gender Gender { get; set; }

        /// <summary>
        /// Contact job, <see cref="Person"/> if this is a person
        /// </summary>
        public string Job { get; set; }

        /// <summary>
        /// Contact name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Contact name type independent
        /// </summary>
        public string NameTypeIndependent
        {
            get
            {
                if (IsIndividual)
                {
                    // Individuals read as "Surname, Forename"; with both empty the result is just
                    // ", ".
                    return Surname + ", " + Forename;
                }
                if (IsOrganisation)
                {
                    return Name;
                }
                // Any contact type other than individual or organisation yields an empty name.
                return string.Empty;
            }
        }

        /// <summary>
        /// Contact note
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Other Directed number
        /// </summary>
        public string OtherDirectedNumber { get; set; }

        /// <summary>
        /// List of <see cref="Person"/>s
        /// </summary>
        public List<Person> Persons { get { return _persons; } }

        /// <summary>
        /// Contact salutation, <see cref="Person"/> if this is a person
        /// </summary>
        public string Salutation { get; set; }

        /// <summary>
        /// Contact salutation letter, <see cref="Person"/> if this is a person
        /// </summary>
        public string SalutationLetter { get; set; }

        /// <summary>
        /// Contact surname, <see cref="Person"/> if this is a person
        /// </summary>
        public string Surname { get; set; }

        /// <summary>
        /// Contact tax Id number
        /// </summary>
        public string TaxIdNumber { get; set; }

        /// <summary>
        /// Contact type
        /// </summary>
        public ContactType Type { get; set; }
    }
}
